/*
 * Abstract base for attributes placed on enum fields, each exposing one Value.
 */
using System;

namespace Norvedex.Common.HAPI
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Field)]
    public abstract class HapiEnumDecorationAttributeBase : Attribute
    {
        public abstract object Value { get; set; }
    }
}

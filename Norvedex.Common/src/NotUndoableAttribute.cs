using System;

namespace Norvedex.Common 
{
    /// <summary>
    /// Used to describe a field in an undoreflectionhelper undoable struct as non-undoable.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NotUndoableAttribute : Attribute
    {
    }
}

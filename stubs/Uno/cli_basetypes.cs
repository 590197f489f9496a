// Stands in for cli_basetypes.dll of the OpenOffice CLI-UNO bridge: uno.Any, the typed value container of UNO calls.
using System;

namespace uno
{
    public struct Any
    {
        public Any(object value) : this(value == null ? null : value.GetType(), value) { }

        public Any(Type type, object value)
        {
            Type = type;
            Value = value;
        }

        public Type Type { get; }
        public object Value { get; }

        public override string ToString()
        {
            return Value == null ? string.Empty : Value.ToString();
        }
    }
}

namespace Norvedex.Common
{
    public static class CommonExtensions
    {
        /// <summary>
        /// x.In(a, b, c) is true when x equals one of the values (see CollectionHelper.In).
        /// </summary>
        public static bool In<T>(this T value, params T[] list)
        {
            return CollectionHelper.In(value, list);
        }

        /// <summary>
        /// Doubles the single quotes, so the text can go between quotes in a SQL literal.
        /// </summary>
        public static string ForSql(this string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// The enum value's [Name] text (NameAttribute.GetValue); GetName and Name are the same call.
        /// </summary>
        public static string GetValue(this System.Enum value)
        {
            return NameAttribute.GetValue(value);
        }

        public static string GetName(this System.Enum value)
        {
            return NameAttribute.GetValue(value);
        }

        public static string Name(this System.Enum value)
        {
            return NameAttribute.GetValue(value);
        }

        /// <summary>
        /// The value of the TAttribute decoration on the enum value (e.g. GetValue&lt;NameAttribute, string&gt;()).
        /// </summary>
        public static TValue GetValue<TAttribute, TValue>(this System.Enum value) where TAttribute : EnumDecorationAttributeBase
        {
            return EnumValueReader<TValue>.GetValue(typeof(TAttribute), value.GetType(), value);
        }
    }
}

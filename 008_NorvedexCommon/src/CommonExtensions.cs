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
    }
}

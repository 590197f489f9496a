namespace Norvedex.Common.HAPI
{
    public abstract partial class HapiBaseObject<T>
    {
        /// <summary>
        /// Separates the fields of a flat data string such as HapiBillToAddress.DataString.
        /// </summary>
        protected const string ToStringSeparator = "|";

        /// <summary>
        /// Appends value to the accumulated string. A null baseString starts the string, so the
        /// first field has nothing before it; a null value adds an empty field, so each field keeps
        /// its position.
        /// </summary>
        protected static string ToStringCreator(string baseString, string value)
        {
            return baseString == null ? value ?? "" : baseString + ToStringSeparator + value;
        }
    }
}

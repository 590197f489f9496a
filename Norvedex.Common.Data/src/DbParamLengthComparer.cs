using System.Collections;
using System.Data;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Orders provider parameters (IDataParameter) by the length of their names, shortest first, so that
    /// Db.EmbedParametersIntoSQL, walking the list from the end, replaces "@ab" before "@a". A null entry
    /// counts as the shortest.
    /// </summary>
    public class DbParamLengthComparer : IComparer
    {
        public static readonly DbParamLengthComparer StaticInstance = new DbParamLengthComparer();

        public int Compare(object x, object y)
        {
            return NameLength(x).CompareTo(NameLength(y));
        }

        private static int NameLength(object param)
        {
            return param == null ? -1 : ((IDataParameter)param).ParameterName.Length;
        }
    }
}

/*
 * Gives business objects a double identifier, which only the class itself and subclasses can set,
 * and an integer form of it with any fractional part dropped.
 */
using System;
using System.Globalization;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public abstract class NonGenericPmsBusinessBase : Norvedex.Common.BusinessBase, IPmsBusinessBase
    {
        #region protected variables     *****************************************************************************

        protected double _id;

        #endregion protected variables  *****************************************************************************


        #region Public Properties        ****************************************************************************

        public virtual double ID
        {
            get { return _id; }
        }

        public int IdSansPaid
        {
            get
            {
                // Invariant culture keeps the separator as "." whatever the thread culture, so the
                // search below finds it; e.g. 1234.56 gives "1234.56", cut to "1234", parsed as
                // 1234, and -3.5 gives -3.
                string longID = _id.ToString(CultureInfo.InvariantCulture);

                int decimalPoint = longID.IndexOf(".");

                if (decimalPoint >= 0)
                {
                    longID = longID.Substring(0, decimalPoint);
                }

                return int.Parse(longID);
            }
        }
        #endregion public properties     ****************************************************************************

    }
}

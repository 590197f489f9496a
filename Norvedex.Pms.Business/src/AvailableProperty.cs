using System;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    /* Serialized is public so that it can be accessed from C# and legacy VB.net websites.  DO NOT CHANGE IT TO INTERNAL.  */
    [Serializable]
    public class AvailableProperty
    {
        /// <summary>
        /// Portal and price range of a property offered as available; plain get and set with no
        /// checks, so the minimum is not kept below the maximum.
        /// </summary>
        private int _portalId;
        public int PortalId
        {
            get { return _portalId; }
            set { _portalId = value; }
        }

        private decimal _minPrice;
        public decimal MinimumPrice
        {
            get { return _minPrice; }
            set { _minPrice = value; }
        }

        private decimal _maxPrice;
        public decimal MaximumPrice
        {
            get { return _maxPrice; }
            set { _maxPrice = value; }
        }

    }
}

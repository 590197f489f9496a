/*
 * Counts requests per client address for the configured sites and flags addresses that exceed the
 * throttle. Register strips "/LM/" from the request's INSTANCE_META_PATH, and for a site on the
 * list it passes each non-empty, non-whitelisted client address to EventMonitor.RegisterEvent with
 * the tracking interval and throttle. When EventMonitor reports overflow, the address is logged
 * and saved through BlockedIP.Register as a Pending row carrying this machine's name and the site.
 */
using System;
using System.Web;
using Norvedex.Common.Data;

namespace Norvedex.Common.Data
{
    public class BlockIPHandler
    {
        /// <summary>
        /// The defaults (15 * 60 = 900, and 20) are always replaced by the constructor, which is
        /// the only one, and both values go to EventMonitor.RegisterEvent unchanged.
        /// </summary>
        private int _trackingInterval = 15 * 60; 
        private int _throttle = 20; 
        /// <summary>
        /// A null or empty array enables blocking for no site.
        /// </summary>
        private string[] _websites = null;
        private string[] _whiteList = null;

        public BlockIPHandler(int trackingInterval, int throttle, string[] sites, string[] whileList)
        {
            _trackingInterval = trackingInterval;
            _throttle = throttle;
            _websites = sites;
            _whiteList = whileList;
        }

        /// <summary>
        /// Returns true if blocking enabled for this web site
        /// </summary>
        private bool BlockingIPEnabeld(string meta_path)
        {
            if (_websites != null && _websites.Length > 0)
            {
                foreach (string s in _websites)
                {
                    // The match is exact and case-sensitive, so entries must have the same form as
                    // the stripped meta path built in Register.
                    if (s.Equals(meta_path))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Register a request
        /// </summary>
        public void Register(HttpRequest request)
        {
            bool overflow;
            double freq;
            int totcount;

            // "/LM/" is removed wherever it occurs; for example "/LM/W3SVC/1" becomes "W3SVC/1",
            // and that value is what the site list is matched against.
            string meta_path = request.ServerVariables["INSTANCE_META_PATH"].Replace("/LM/", "");

            // The checks short-circuit, so an empty address or a site not on the list never
            // reaches the whitelist or EventMonitor.
            if (!Str.IsEmpty(request.UserHostAddress) && BlockingIPEnabeld(meta_path) && !IsWhiteListed(request.UserHostAddress))
            {
                EventMonitor.RegisterEvent(request.UserHostAddress
                                , _trackingInterval
                                , _throttle
                                , out overflow
                                , out freq
                                , out totcount);

                Log.DebugFormat("BlockIPHandler: registered IP {0}, overflow={1}, freq={2}, tot={3}", request.UserHostAddress, overflow, freq, totcount);
                // Every request that EventMonitor reports as overflowing inserts another row.
                if (overflow)
                {
                    Log.ErrorFormat("Blocking a client IP {0} for {1} web site", request.UserHostAddress, meta_path);
                    BlockedIP.Register(null, request.UserHostAddress, System.Environment.MachineName, meta_path);
                }
            }
        }

        /// <summary>
        /// Returns true if IP is on the white list
        /// </summary>
        private bool IsWhiteListed(string ip)
        {
            // A null list means no address is whitelisted, and the match is exact, as for sites.
            if (_whiteList == null)
                return false;

            foreach (string s in _whiteList)
            {
                if (s.Equals(ip))
                    return true;
            }
            return false;
        }
    }
}

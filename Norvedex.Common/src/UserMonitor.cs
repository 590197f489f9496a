using System;
using System.Web;

namespace Norvedex.Common {

	public static class UserMonitor {

        private static readonly TimeSpan _trackingInterval = new TimeSpan(24, 0, 0);

		public static int ReportEvent(int eventType, int eventTargetID) {

			HttpContext current = HttpContext.Current;
			if (current == null)
			{
                throw new ApplicationException("UserMonitor requires an existing HttpContext");
			}

			// increment the recent frequency for this type of request.
			string cacheKey = GenerateCacheKey(eventType, eventTargetID, current.Request);
			if (!CacheHelper.Exists(cacheKey)) {
                // The first event stores 1 but reports 0, so callers always see the count from
                // before this event.
                CacheHelper.Set(cacheKey, 1, DateTime.Now.Add(_trackingInterval));
				return 0;
			}
			int frequency = (int)CacheHelper.Get(cacheKey, 0);
			int newFrequency = frequency + 1;
            // Every event resets the expiry, so the count only clears after a full 24 hours with
            // no events.
            CacheHelper.Set(cacheKey, newFrequency, DateTime.Now.Add(_trackingInterval));

			return frequency;
		}

		public static int GetRecentEventFrequency(int eventType, int eventTargetID) {

			HttpContext current = HttpContext.Current;
			if (current == null)
			{
                throw new ApplicationException("UserMonitor requires an existing HttpContext");
			}

			// get the number of requests for this type from this user.
			string cacheKey = GenerateCacheKey(eventType, eventTargetID, current.Request);
			if (!CacheHelper.Exists(cacheKey)) {
				return 0;
			}
			return (int)CacheHelper.Get(cacheKey, 0);
		}

		private static string GenerateCacheKey(int eventType, int eventTargetID, HttpRequest request) {
            // Do not include machine name in key, since this has to perform well across machines.
			string cacheKey = "~" + eventType.ToString() + "-" + eventTargetID.ToString() + "-" + request.UserHostAddress + request.UserAgent;
			// Removing spaces means agents differing only in spacing share a count.
			cacheKey = cacheKey.Replace(" ", "");

			// Cache keys cannot be longer than 250 chars.  If this one is too long, 
			// use the hash of the user data rather than the user data itself.
			if (cacheKey.Length > 250) {
				// Keys over 250 characters become the string's hash code, so separate visitors can
				// share a key, and the value can differ between processes or machines, so counts
				// may not match across servers.
				cacheKey = cacheKey.GetHashCode().ToString();
			}

			return cacheKey;
		}
	}
}

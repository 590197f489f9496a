/*
 * Gives each event name one shared EventTracker, created on the first registration. Every
 * registration goes through a single process-wide lock, so the trackers, which have no locking of
 * their own, are updated one call at a time.
 */
using System.Collections.Generic;

namespace Norvedex.Common
{
    public static class EventMonitor
    {
        private static readonly SynchronizedDictionary<string, EventTracker> _trackers = new SynchronizedDictionary<string, EventTracker>(new Dictionary<string, EventTracker>());

        /// <summary>
        /// With these defaults, 101 events arriving within 600 seconds are reported as an overflow.
        /// </summary>
        private static int DEFAULT_TRACKING_INTERVAL = 600; //seconds
        private static int DEFAULT_THROTTLE = 100; //events/#Interval seconds

        public static void RegisterEvent(string eventName, out bool overflow, out double currentFrequency, out int totalCount)
        {
            RegisterEvent(eventName, DEFAULT_TRACKING_INTERVAL, DEFAULT_THROTTLE, out overflow, out currentFrequency, out totalCount);
        }


        /// <summary>
        /// The interval and limit take effect only when the name is first seen. Later calls for the
        /// same name reuse the existing tracker and ignore the values passed.
        /// </summary>
        public static void RegisterEvent(string eventName, int trackingIntervalSeconds, int maxEventsPerInterval, out bool overflow, out double currentFrequency, out int totalCount)
        {
            EventTracker tracker;
            lock(typeof(EventMonitor)){
                if (_trackers.ContainsKey(eventName))
                {
                    tracker = _trackers[eventName];
                }
                else
                {
                    tracker = new EventTracker(eventName, trackingIntervalSeconds, maxEventsPerInterval);
                    _trackers.Add(eventName, tracker);
                }
                tracker.RegisterEvent(out overflow, out currentFrequency);
                totalCount = tracker.TotalCount;
            }
        }
    }
}

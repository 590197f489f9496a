/*
 * Detects bursts of one kind of event using a ring of the last N event times, where N is the
 * per-interval limit. Each call reads the slot it is about to overwrite, which holds the time from
 * N calls earlier. Comparing that time with now tells whether N+1 events fell within the interval.
 * Repeated overflows are then damped so that only the first in each interval is reported.
 */
using System;
using System.Collections;

namespace Norvedex.Common
{
    public class EventTracker
    {
        private int _totalCount;
        private ArrayList _events;        
        private int _currentIndex;
        private string _eventName;
        private int _trackingIntervalSeconds;
        private DateTime _lastOverflow;
        
        public string EventName { get { return _eventName; } }
        public int TotalCount { get { return _totalCount; } }

        public EventTracker(string eventName, int trackingIntervalSeconds, int maxEventsPerInterval)
        {
            if (trackingIntervalSeconds <= 0 || maxEventsPerInterval <= 0)
            {
                throw new ApplicationException("TrackingInterval and MaxEventsPerInterval must be positive integer numbers");
            }
            _eventName = eventName;
            _trackingIntervalSeconds = trackingIntervalSeconds;
            // Filling the list with nulls sets Count to N, so the indexer can write any slot. A
            // null slot marks one not yet used.
            _events = new ArrayList(maxEventsPerInterval);
            for (int i = 0; i < maxEventsPerInterval; i++)
                _events.Add(null);
            _currentIndex = 0;
            // Starting a day in the past lets the first overflow be reported for intervals of up
            // to one day.
            _lastOverflow = DateTime.Now.AddDays(-1);
            _totalCount = 0;
        }

        public void RegisterEvent(out bool overflow, out double currentFrequency)
        {
            _totalCount++;
            overflow = false;
            object eventTime = _events[_currentIndex];
            if (eventTime != null)
            {
                DateTime prevTime = (DateTime)eventTime;
                TimeSpan interval = DateTime.Now.Subtract(prevTime);
                //frequency -events/sec as double
                currentFrequency = Convert.ToDouble(_events.Count * 1000.0 / interval.TotalMilliseconds);
                overflow = (_trackingIntervalSeconds >= interval.TotalSeconds);
                if (overflow)
                {
                    //check overflow for delayed events, so long series of delayed events will not be considered
                    //as overflow
                    TimeSpan overRerlapInterval = DateTime.Now.Subtract(_lastOverflow);
                    if (overRerlapInterval.TotalSeconds >= _trackingIntervalSeconds)
                        _lastOverflow = DateTime.Now; //first overflow in the series of overflows
                    else
                        overflow = false; //Situation - All events are delayed, but sequaliy generated
                }
            }
            else
            {
                if (_currentIndex == 0)
                {
                    currentFrequency = 0;
                }
                else
                {
                    DateTime startTime = (DateTime)_events[(int)0];
                    TimeSpan interval = DateTime.Now.Subtract(startTime);
                    // Before the ring fills, frequency is the number of events since the first
                    // divided by the time since it. For example, the third call arriving 4 seconds
                    // after the first gives 2/4 = 0.5 per second. A zero elapsed time gives
                    // infinity rather than an exception.
                    currentFrequency = Convert.ToDouble(_currentIndex * 1000.0 / interval.TotalMilliseconds);
                }
            }
            _events[_currentIndex] = DateTime.Now;
            _currentIndex++;
            if (_currentIndex >= _events.Count)
            {
                _currentIndex = 0;
            }
        }
    }
}

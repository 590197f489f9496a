/*
 * Captures a pair of readings: a Win32.QueryPerformanceCounter value and DateTime.Now ticks. End
 * subtracts this start pair from a fresh Poll to give the elapsed amount in both units.
 */
using System;
using Norvedex.Common.Interop;

namespace Norvedex.Common
{
    public class TimeStamp
    {
        public long Clocks;
        public long Ticks;

        public static TimeStamp Poll()
        {
            return new TimeStamp()
                                 {
                                     Clocks = Win32.QueryPerformanceCounter(),
                                     Ticks = DateTime.Now.Ticks
                                 };
        }

        public TimeStamp End()
        {
            TimeStamp ts = Poll();

            return new TimeStamp
                        {
                            Clocks = ts.Clocks - this.Clocks,
                            Ticks = ts.Ticks - this.Ticks
                        };
        }

        /// <summary>
        /// Meaningful only on a result of End. A difference of 50,000 ticks gives 5 milliseconds,
        /// since a DateTime tick is 100 nanoseconds.
        /// </summary>
        public TimeSpan TimeSpan()
        {
            return System.TimeSpan.FromTicks(Ticks);
        }
    }
}

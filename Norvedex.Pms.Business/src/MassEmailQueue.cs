/*
 * Keeps scheduled mass emails in a list ordered by Time, with the earliest at the front; items due
 * by a given time are taken off the front together.
 */
using System;
using System.Collections.Generic;

namespace Norvedex.Pms.Business {
    [Serializable]
    public class MassEmailQueue : List<MassEmailQueue.ScheduleInfo> {
        [Serializable] public struct ScheduleInfo {
            public string SelectedFilter;
            public DateTime Time;
            public double TemplateID;
            public string Subject;
        }
        /// <summary>
        /// Inserts before the first later item, so equal times keep their arrival order; the
        /// ordering holds only while items arrive through this method.
        /// </summary>
        public void InserWithPriority(ScheduleInfo info) {
            for (var i = 0; i <= Count; i++) {
                if (i == Count) {
                    Add(info);
                    return;
                }
                if (this[i].Time > info.Time) {
                    Insert(i, info);
                    return;
                }
            }
        }
        /// <summary>
        /// Collects the leading items due by time, stops at the first later item, and then removes
        /// that collected prefix.
        /// </summary>
        public List<ScheduleInfo> GetCurrentScheduled(DateTime time) {
            var result = new List<ScheduleInfo>();
            for (var i = 0; i <= Count; i++) {
                if (i < Count && this[i].Time <= time) {
                    result.Add(this[i]);
                } else {
                    RemoveRange(0, i);
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns MaxValue when the queue is empty.
        /// </summary>
        public DateTime NextSchedule {
            get {
                if (Count > 0 ) {
                    return this[0].Time;
                }
                return DateTime.MaxValue;
            }
            
        }
    }
}

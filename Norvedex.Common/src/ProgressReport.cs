/*
 * Tracks a task's status, a current and maximum progress pair, a message, and an optional
 * exception or failure text. The running task updates these, and callers read them through the
 * properties or ToString.
 */
using System;

namespace Norvedex.Common
{
    /// <summary>
    /// Monitor a task to see how its doing
    /// </summary>
   [Serializable]
    public class ProgressReport
    {
        public ProgressReport() { Reset(); }

        public enum Status { Unstarted, InProgress, Succeeded, Failed }

        /// <summary>
        /// Records between two progress updates at the start of an import step (the importers' ResetCounterUpdateStatistics).
        /// </summary>
        public static class Update
        {
            public const int Units = 1;
            public const int OutOfService = 512;
        }

       public Status status;
       public Exception Exception { get; set; }

        public string failureMessage;

        private int _progress;
        private int _max = 0;

        public int Progress { get { return _progress; } }

        public int Work { get { return _max; } }

        public string message;


        public override string ToString()
        {
            return string.Format("[{0}] [{1}/{2}] {3}", status, _progress, _max, message);
        }
        /// <summary>
        /// Only status and failureMessage are reset; progress, work, message and Exception keep
        /// their values.
        /// </summary>
        public void Reset()
        {
            status = Status.Unstarted;
            failureMessage = null;
        }

        /// <summary>
        /// Adds one through SetProgress, with no check against Work.
        /// </summary>
        public void Tick() { SetProgress(_progress + 1); }

        public void AddRecord(string str, int max)
        {
            _progress = 0;
            _max = max;
            message = str;
        }

        /// <summary>
        /// Both counters become -1, so ToString shows [-1/-1] for a step with no stated size.
        /// </summary>
        public void AddRecord(string str)
        {
            _max = -1;
            _progress = -1;
            message = str;
        }

        public void SetStatus(Status status)
        {
            this.status = status;
        }

        public void SetProgress(int value)
        {
            _progress = value;
        }

        public void SetWork(int maxValue)
        {
            _max = maxValue;
        }
    }
}

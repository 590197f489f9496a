/*
 * Shares the progress of an update between the worker running it and a client polling it. The
 * worker writes the status, appended log text and percent into UpdateProcessMonitor's static
 * dictionary. UpdateProcess, a MarshalByRefObject callable through a remoting proxy, reads them
 * back. Each read signals any pending WaitForNextGetAndThenALittleMore, so the worker can pause
 * until a poller has read.
 */
using System;
using System.Collections.Generic;
using Norvedex.Pms.Business.Properties;
using System.Threading;
using Norvedex.Pms.Business;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class UpdateProcess : MarshalByRefObject
    {
        /// <summary>
        /// Each call returns only the log text added since the previous call, because the read also
        /// clears the log. Once the status is anything other than Running, the percent is reported
        /// as 100.
        /// </summary>
        public UpdaterStatus GetUpdateStatus(out string message, out int currentPercent)
        {
            Dictionary<string, object> status = UpdateProcessMonitor.GetStatusAndClearLog();
            message = (string)status["log"];
            currentPercent = (int)status["percent"];

            UpdaterStatus currentStatus = (UpdaterStatus)status["status"];
            if (currentStatus != UpdaterStatus.Running)
                currentPercent = 100;

            return currentStatus;
        }

        /// <summary>
        /// Returns the live shared dictionary, not a copy, and does not clear the log.
        /// </summary>
        public Dictionary<string, object> GetUpdateStatus() => 
            UpdateProcessMonitor.GetStatus();
    }

    public static class UpdateProcessMonitor
    {
        private static Dictionary<string, object> _status = new Dictionary<string, object>();
        private static EventWaitHandle _waitHandle = null;
        private static object _lock = new object();

        static UpdateProcessMonitor()
        {
            _status["status"] = UpdaterStatus.Running;
            _status["log"] = "";
            _status["percent"] = 0;
        }

        public static Dictionary<string, object> GetStatusAndClearLog()
        {
            lock (_lock)
            {
                // The copy is taken under the lock, so the caller gets a consistent snapshot while
                // the shared log is reset.
                Dictionary<string, object> statusCopy = new Dictionary<string, object>();
                Dictionary<string, object> status = GetStatus();
                foreach (string key in status.Keys)
                    statusCopy[key] = status[key];
                status["log"] = "";
                return statusCopy;
            }
        }

        public static Dictionary<string, object> GetStatus()
        {
            lock (_lock)
            {
                // Releases a worker blocked in WaitForNextGetAndThenALittleMore.
                if (_waitHandle != null)
                    _waitHandle.Set();
            }
            return _status;
        }

        public static void SetCurrentStatus(int status, string message)
        {
            SetCurrentStatus(status, message, (int)_status["percent"]);
        }

        public static void SetCurrentStatus(int status, string message, int currentPercent)
        {
            lock (_lock)
            {
                _status["status"] = status;
                // Messages accumulate, one per line, until the next GetStatusAndClearLog.
                _status["log"] = (string)_status["log"] + message + Environment.NewLine;
                _status["percent"] = currentPercent;
            }
        }

        /// <summary>
        /// Blocks the calling worker until the next status read, or two seconds at most, then
        /// sleeps two seconds more. This gives a poller time to see the current status.
        /// </summary>
        public static void WaitForNextGetAndThenALittleMore()
        {
            lock (_lock)
            {
                _waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
            }
            _waitHandle.WaitOne(2000, false);
            lock (_lock)
            {
                _waitHandle = null;
            }
            Thread.Sleep(2000);
        }
    }
}

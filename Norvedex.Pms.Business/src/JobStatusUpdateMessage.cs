/*
 * A serializable server-status message that carries a status class and a text. It only holds data
 * for display.
 */
using System;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class JobStatusUpdateMessage : IClientMessage
    {
        public JobStatusUpdateMessage(JobStatusClass jobStatusClass, string info)
        {
            _jobStatusClass = jobStatusClass;
            _info = info;
        }

        private JobStatusClass _jobStatusClass;
        public JobStatusClass JobStatusClass
        {
            get { return _jobStatusClass; }
        }

        private string _info;
        public string Info
        {
            get { return _info; }
        }

        #region IClientMessage Members

        /// <summary>
        /// Does nothing when run, so the message only carries data.
        /// </summary>
        public void Execute()
        {
        }

        #endregion

        /// <summary>
        /// Gives the line "Server status changed to", then the status value, a colon and the info
        /// text.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Server status changed to {0}: {1}", _jobStatusClass, _info);
        }
    }
}

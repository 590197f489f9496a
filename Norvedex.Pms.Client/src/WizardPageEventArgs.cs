/*
 * Event data carrying a page name that handlers can cancel through the inherited Cancel flag.
 */
using System.ComponentModel;

namespace Norvedex.Pms.Client
{
    public class WizardPageEventArgs : CancelEventArgs
    {
        #region Properties

        private string _newPage;
        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        public string NewPage
        {
            get { return _newPage; }
            set { _newPage = value; }
        }
        #endregion

    }
}

using System.Diagnostics;

namespace Norvedex.Common
{
    /// <summary>
    /// Data Portal specific configuration settings.
    /// </summary>
    public class DataPortalSettings
    {
        /// <summary>
        /// Private so this holder of static settings is never instantiated.
        /// </summary>
        private DataPortalSettings()
        {

        }

        #region Properties

        /// <summary>
        /// The portal server.
        /// </summary>
        /// <remarks>
        /// Default value is an empty string.
        /// </remarks>
        [DebuggerHidden]
        public static string PortalServer
        {
            set { _portalServer = value; }
            get { return _portalServer; }
            
        }
        /// <summary>
        /// Process-wide static state. It starts as an empty string rather than null, though the
        /// setter stores null if given null.
        /// </summary>
        protected static string _portalServer = string.Empty;

        /// <summary>
        /// Information about the secondary portal server.
        /// </summary>
        /// <remarks>
        /// Default value is an empty string.
        /// </remarks>
        [DebuggerHidden]
        public static string SecondaryPortalServerInfo
        {
            set { _secondaryPortalServerInfo = value; }
            get { return _secondaryPortalServerInfo; }

        }
        /// <summary>
        /// Also shared across the process and empty by default.
        /// </summary>
        protected static string _secondaryPortalServerInfo = string.Empty;
        #endregion

    }
}

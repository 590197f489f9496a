using System;

namespace Norvedex.Pms.ImmediateJobs
{
    [Serializable]
    public class Session
    {
        /// <summary>
        /// These are static and shared by every job in the process, so a later Initialize changes
        /// the settings for all jobs created afterwards.
        /// </summary>
        private static string _portalUrl;
        private static int _norvedexPortalTimeout;

        public static string PortalUrl
        {
            get { return _portalUrl; }
        }

        #region Methods

        /// <summary>
        /// MANDATORY CALL.  At this time there is no enforcement, so the burden of
        /// making sure this is called falls to the programmer.
        /// </summary>
        /// <param name="portalUrl"></param>
        /// <param name="norvedexPortalTimeout"></param>
        public static void Initialize(string portalUrl, int norvedexPortalTimeout)
        {
            _portalUrl = portalUrl;
            _norvedexPortalTimeout = norvedexPortalTimeout;
        }

        /// <summary>
        /// This method instantiates the Web API for a Script Host
        /// </summary>
        /// <returns>An instance of the New PMS Web API</returns>
        public static NorvedexPortalApi.PmsApi GetPortalApi()
        {
            // A new proxy is built per call, reading URL and timeout at that moment. Initialize
            // must run first, or the URL is null and the timeout is 0.
            NorvedexPortalApi.PmsApi norvedexPortalApi = new CustomPortalApi();

            // At this point there is no Validation of the URL.
            norvedexPortalApi.Url = PortalUrl;

            // set the Timeout Value
            norvedexPortalApi.Timeout = _norvedexPortalTimeout;

            return norvedexPortalApi;
        }

        #endregion//Methods

        #region CustomPortalApi

        private class CustomPortalApi : NorvedexPortalApi.PmsApi
        {
            protected override System.Net.WebRequest GetWebRequest(System.Uri uri)
            {
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)base.GetWebRequest(uri);
                // Keep-alive is turned off so each SOAP call opens a new connection and no pooled
                // connection is reused.
                request.KeepAlive = false;
                return request;
            }
        }

        #endregion
    }
}

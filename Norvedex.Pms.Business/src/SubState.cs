/*
 * Captures the token, portal account id, API parameter string, portal URL and timeout, and HAPI
 * accounting values from a State into one serializable object.
 */
using System;
using System.Xml.Serialization;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class SubState
    {
        public int HapiGatewayCount { get; set; }
        public HapiUsage HapiUsage { get; set; }
        public int PortalAccountId { get; set; }
        public string ApiParameterString { get; set; }
        public string PortalUrl { get; set; }
        public int NorvedexPortalTimeout { get; set; }
        public StateToken Token { get; set; }

        /// <summary>
        /// State, state.Token, state.Server and state.Accounting must all be non-null, or a
        /// NullReferenceException is thrown; the int and string properties keep the values read
        /// here.
        /// </summary>
        public SubState(State state)
        {
            this.PortalAccountId = state.Token.PortalAccountId;
            this.ApiParameterString = state.ApiParameterString;
            this.PortalUrl = state.Server.PortalUrl;
            this.NorvedexPortalTimeout = state.Server.NorvedexPortalTimeout;
            this.HapiGatewayCount = state.Accounting.HapiGatewayCount;
            this.HapiUsage = state.Accounting.HapiUsage;
            this.Token = state.Token;
        }
    }
}

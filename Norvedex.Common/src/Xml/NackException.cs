/*
 * A SOAP fault whose code is "Client." followed by the error number, so errorCode 42 becomes the
 * unqualified name "Client.42". The message, actor and optional inner exception pass straight to
 * SoapException.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Web.Services.Protocols;

namespace Norvedex.Common.Xml
{
    [Serializable]
    public class NackException : SoapException
    {
        public const string NackCodePrefix = "Client.";
        public NackException(Int32 errorCode, string message, string actor) : base(
            message, new System.Xml.XmlQualifiedName(NackCodePrefix + errorCode.ToString()), actor)
        {
        }

        public NackException(Int32 errorCode, string message, string actor, Exception inner) : base(
            message, new System.Xml.XmlQualifiedName(NackCodePrefix + errorCode.ToString()), actor, inner)
        {
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// Summary description for InvalidReportTemplateException.
    /// </summary>
    [Serializable]
    public class InvalidReportTemplateException : UserReadableException
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidReportTemplateException()
        {
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="format"></param>
        public InvalidReportTemplateException(TemplateFormat format)
            : base("{0} is not a supported ReportTemplate format.", format)
        {
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="messageArgs"></param>
        public InvalidReportTemplateException(string message, params object[] messageArgs)
            : base(message, messageArgs)
        {
        }

        /// <summary>
        /// Overloaded constructor
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        /// <param name="messageArgs"></param>
        public InvalidReportTemplateException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        {
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public InvalidReportTemplateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}

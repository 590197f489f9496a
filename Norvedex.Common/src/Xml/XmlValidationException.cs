/*
 * Exception type for XML validation failures, carrying a message and optionally the exception that
 * caused it.
 */
using System;

namespace Norvedex.Common.Xml
{
    public class XmlValidationException : Exception
    {
        public XmlValidationException(string message, Exception exception)
            : base(message, exception)
        {
        }

        public XmlValidationException(string message)
            : base(message)
        {
        }
    }
}

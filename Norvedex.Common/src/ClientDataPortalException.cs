using System;
using System.Runtime.Serialization;

namespace Norvedex.Common
{
    /// <summary>
    /// The exception that is thrown in the DataPortal Proxy when an exception
    /// occurs on the server.
    /// </summary>
    [Serializable]
    public class ClientDataPortalException : Exception
    {
        /// <summary>
        /// Typically the business object at it's current state.
        /// </summary>
        private object _businessObject;

        /// <summary>
        /// Text of the server exception's stack trace.
        /// </summary>
        private string _innerStackTrace;

        /// <summary>
        /// The business object from the server,
        /// whose state is likely to have been changed.
        /// </summary>
        public object BusinessObject
        {
            get { return _businessObject; }
        }

        /// <summary>
        /// Includes the stack trace of the server
        /// exception in the stack trace.
        /// </summary>
        public override string StackTrace
        {
            // The server trace comes first, then this exception's own trace, joined by a newline.
            // Built without an inner exception, the first part is empty, so the text starts with a
            // bare newline.
            get { return string.Format("{0}\n{1}", _innerStackTrace, base.StackTrace); }
        }

        /// <summary>
        /// Create a new instance of the object.
        /// </summary>
        /// <param name="message">The message for the exception.</param>
        /// <param name="businessObject">The business object.</param>
        public ClientDataPortalException(string message, object businessObject) : base(message)
        {
            // No server trace exists for this constructor, so StackTrace begins with just the
            // separator.
            _innerStackTrace = string.Empty;
            _businessObject = businessObject;
        }

        /// <summary>
        /// Create a new instance of the object.
        /// </summary>
        /// <param name="message">The message for the exception.</param>
        /// <param name="ex">The inner exception.</param>
        /// <param name="businessObject">The business object.</param>
        public ClientDataPortalException(string message, Exception ex, object businessObject) : base(message, ex)
        {
            // ex is dereferenced, so this constructor needs a non-null inner exception. The trace
            // is captured as text now, so it travels with the exception when serialized.
            _innerStackTrace = ex.StackTrace;
            _businessObject = businessObject;
        }

        #region Serialization

        /// <summary>
        /// Create a new instance of the object.
        /// </summary>
        /// <param name="info">A <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> that holds the serialized object data about the exception being thrown. </param>
        /// <param name="context">A <see cref="T:System.Runtime.Serialization.StreamingContext"></see> that contains contextual information about the source or destination.</param>
        protected ClientDataPortalException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These key names must match the ones written in GetObjectData. Renaming either side
            // breaks reading instances serialized earlier. The business object must itself be
            // serializable for the round trip.
            _businessObject = info.GetValue("_businessObject", typeof (object));
            _innerStackTrace = info.GetString("_innerStackTrace");
        }

        /// <summary>
        /// Serialization function.
        /// </summary>
        /// <param name="info">Holds the serialized data</param>
        /// <param name="context">The source of the serialized stream.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call writes the message, inner exception and base stack trace. The two
            // extra entries follow under the keys read back by the serialization constructor.
            base.GetObjectData(info, context);
            info.AddValue("_businessObject", _businessObject);
            info.AddValue("_innerStackTrace", _innerStackTrace);
        }

        #endregion
    }
}

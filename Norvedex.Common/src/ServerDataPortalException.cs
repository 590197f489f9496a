using System;
#if !NETFX_CORE
using System.Runtime.Serialization;
using System.Security.Permissions;
#endif

namespace Norvedex.Common
{
  /// <summary>
  /// Exception indicating that something has gone wrong on the server.
  /// </summary>
#if !NETFX_CORE
  [Serializable]
#endif
  public class ServerDataPortalException : Exception
  {
    private DataPortalResult _result;
    private string _innerStackTrace;

    /// <summary>
    /// Gets a reference to the DataPortalResult that can be used
    /// to return an object from within the catch block of a
    /// server-side DataPortal method.
    /// </summary>
    public DataPortalResult Result
    { get { return _result; } }

    /// <summary>
    /// Gets the server-side stack trace.
    /// </summary>
    public override string StackTrace
    {
      get
      {
        return string.Format("{0}\n{1}", _innerStackTrace, base.StackTrace);
      }
    }

    /// <summary>
    /// Creates a new instance of the class.
    /// </summary>
    /// <param name="message">
    /// Error message.
    /// </param>
    /// <param name="ex">
    /// The exception that is the cause of the current exception.
    /// </param>
    public ServerDataPortalException(string message, Exception ex)
      : base(message, ex)
    {
      _innerStackTrace = ex.StackTrace;
      _result = new DataPortalResult();
    }

    /// <summary>
    /// Creates a new instance of the class.
    /// </summary>
    /// <param name="message">
    /// Error message.
    /// </param>
    /// <param name="result">
    /// Result to be returned to the caller.
    /// </param>
    public ServerDataPortalException(string message, DataPortalResult result)
      : base(message)
    {
      _innerStackTrace = string.Empty;
      _result = result;
    }

    /// <summary>
    /// Creates a new instance of the class.
    /// </summary>
    /// <param name="message">
    /// Error message.
    /// </param>
    /// <param name="ex">
    /// The exception that is the cause of the current exception.
    /// </param>
    /// <param name="result">
    /// Result to be returned to the caller.
    /// </param>
    public ServerDataPortalException(string message, Exception ex, DataPortalResult result)
      : base(message, ex)
    {
      _innerStackTrace = ex.StackTrace;
      _result = result;
    }

#if !NETFX_CORE
    /// <summary>
    /// Creates a new instance of the class.
    /// </summary>
    /// <param name="info">
    /// SerializationInfo reference.
    /// </param>
    /// <param name="context">
    /// StreamingContext reference.
    /// </param>
    protected ServerDataPortalException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      _result = (DataPortalResult)info.GetValue("_result", typeof(DataPortalResult));
      _innerStackTrace = (string)info.GetString("_innerStackTrace");
    }

    /// <summary>
    /// Gets serialization data for an exception object.
    /// </summary>
    /// <param name="info">
    /// SerializationInfo reference.
    /// </param>
    /// <param name="context">
    /// StreamingContext reference.
    /// </param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("_result", _result);
      info.AddValue("_innerStackTrace", _innerStackTrace);
    }
#endif
  }
}

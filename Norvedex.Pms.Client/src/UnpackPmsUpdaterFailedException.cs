/*
 * Exception for a failed retrieval or unpacking of the system update package, with a default
 * message, formatted messages and a serialization constructor.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
  [Serializable]
  public class UnpackPmsUpdaterFailedException : ApplicationException
  {
    public UnpackPmsUpdaterFailedException()
      : base("The attempt to retrieve and unpack the system update package failed.")
    {
    }

    /// <summary>
    /// message is a composite format string for messageArgs, so a brace it cannot match makes
    /// string.Format throw.
    /// </summary>
    public UnpackPmsUpdaterFailedException(string message, params object[] messageArgs)
      : base(string.Format(message, messageArgs))
    {
    }

    public UnpackPmsUpdaterFailedException(string message, Exception inner, params object[] messageArgs)
      : base(string.Format(message, messageArgs), inner)
    {
    }

    public UnpackPmsUpdaterFailedException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}

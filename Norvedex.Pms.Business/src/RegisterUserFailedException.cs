/*
 * Exception that users can read, raised when registering a user fails. Its constructors pass a
 * formattable message, an optional inner exception and format arguments on to
 * UserReadableException, and one constructor supports serialization.
 */
namespace Norvedex.Pms.Business
{
    using System;

    using Norvedex.Common;

    using System.Runtime.Serialization;


    /// <summary>
    /// The register user failed exception.
    /// </summary>
    [Serializable]
    public class RegisterUserFailedException : UserReadableException
    {
         #region Constructors and Destructors

        public RegisterUserFailedException()
        {
        }

        public RegisterUserFailedException(string message, params object[] messageArgs)
          : base(message, messageArgs)
        {
        }

        public RegisterUserFailedException(string message, Exception inner, params object[] messageArgs)
            : base(message, inner, messageArgs)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, as the [Serializable] attribute requires.
        /// </summary>
        public RegisterUserFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}

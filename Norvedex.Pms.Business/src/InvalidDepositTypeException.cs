#region Imports

using System;

using Norvedex.Common;

#endregion Imports

namespace Norvedex.Pms.Business
{
  /// <summary>
  /// Exception thrown when a required deposit is attempts to reference a non-existent/unsupported <see cref="DepositTypeOption">deposit type option</see>.
  /// </summary>
  [Serializable]
  public class InvalidDepositTypeException : UserReadableException
  {
    #region ~Ctors

    /// <summary>
    /// Instantiates a new <see cref="InvalidDepositTypeException"/>.
    /// </summary>
    public InvalidDepositTypeException ()
    {
    }

    /// <summary>
    /// Instantiates a new <see cref="InvalidDepositTypeException"/> representing an
    /// invalid/unsupported deposit type.
    /// </summary>
    /// <param name="t">The invalid/unsupported deposit type.</param>
    public InvalidDepositTypeException ( DepositTypeOption t )
      : base ( "Deposit type {0} is not supported", t )
    {
    }

    /// <summary>
    /// Instantiates a new <see cref="InvalidDepositTypeException"/>.
    /// </summary>
    /// <param name="message">A message text to be returned by <see cref="Exception.Message"/>.</param>
    /// <param name="messageArgs">Optional arguments for <see paramref="message"/>.</param>
    public InvalidDepositTypeException ( string message, params object[] messageArgs )
      : base ( message, messageArgs )
    {
    }

    /// <summary>
    /// Instantiates a new <see cref="InvalidDepositTypeException"/>.
    /// </summary>
    /// <param name="message">A message text to be returned by <see cref="Exception.Message"/>.</param>
    /// <param name="inner">An inner exception to be included.</param>
    /// <param name="messageArgs">Optional arguments for <see paramref="message"/>.</param>
    public InvalidDepositTypeException ( string message, Exception inner, params object[] messageArgs )
      : base ( message, inner, messageArgs )
    {
    }

    /// <summary>
    /// Instantiates a new <see cref="InvalidDepositTypeException"/> using the <see cref="System.Runtime.Serialization.ISerializable"/> interface.
    /// </summary>
    /// <param name="info">Serialized info.</param>
    /// <param name="context">Deserialization context.</param>
    public InvalidDepositTypeException ( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
      : base ( info, context )
    {
    }

    #endregion ~Ctors
  }
}

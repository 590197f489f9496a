using System;

namespace log4net.Core
{
	/// <summary>
	/// Appenders may delegate their error handling to an <see cref="IErrorHandler" />.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Error handling is a particularly tedious to get right because by 
	/// definition errors are hard to predict and to reproduce.
	/// </para>
	/// </remarks>
	public interface IErrorHandler
	{
		/// <summary>
		/// Handles the error and information about the error condition.
		/// </summary>
		/// <param name="message">The message associated with the error.</param>
		/// <param name="e">The <see cref="Exception"/> being logged.</param>
		/// <param name="errorCode">The error code associated with the error.</param>
		/// <remarks>
		/// <para>
		/// Handles the error and information about the error condition.
		/// </para>
		/// </remarks>
		void Error(string message, Exception e, ErrorCode errorCode);

		/// <summary>
		/// Handles the error and information about the error condition.
		/// </summary>
		/// <param name="message">The message associated with the error.</param>
		/// <param name="e">The <see cref="Exception"/> being logged.</param>
		/// <remarks>
		/// <para>
		/// Handles the error and information about the error condition.
		/// </para>
		/// </remarks>
		void Error(string message, Exception e);

		/// <summary>
		/// Handles the error and information about the error condition.
		/// </summary>
		/// <param name="message">The message associated with the error.</param>
		/// <remarks>
		/// <para>
		/// Handles the error and information about the error condition.
		/// </para>
		/// </remarks>
		void Error(string message);
	}
}

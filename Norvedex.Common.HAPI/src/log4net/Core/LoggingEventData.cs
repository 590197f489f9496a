using System;
using System.Security.Principal;

using log4net.Core;

using log4net.Util;
using log4net.Repository;

namespace log4net.Core
{
	/// <summary>
	/// A data structure that is used to store the information logged for
	/// rendering by layouts.
	/// </summary>
	public struct LoggingEventData
	{
		/// <summary>
		/// The Logger name.
		/// </summary>
		public string		LoggerName;
		
		/// <summary>
		/// Level of logging event.
		/// </summary>
		public Level		Level;
		
		/// <summary>
		/// The application supplied message.
		/// </summary>
		public string		Message;

		/// <summary>
		/// The name of thread in which this logging event was generated
		/// </summary>
		public string		ThreadName;

		/// <summary>
		/// The time the event was logged
		/// </summary>
		/// <remarks>
		/// <para>
		/// The TimeStamp is stored in the local time zone for this computer.
		/// </para>
		/// </remarks>
		public DateTime		TimeStamp;

		/// <summary>
		/// Location information for the caller.
		/// </summary>
		public LocationInfo	LocationInfo;

		/// <summary>
		/// String representation of the user's windows name,
		/// like DOMAIN\username
		/// </summary>
		public string		UserName;

		/// <summary>
		/// String representation of the current user.
		/// </summary>
		public string		Identity;

		/// <summary>
		/// String representation of the exception
		/// </summary>
		public string		ExceptionString;

		/// <summary>
		/// String representation of the AppDomain that the event 
		/// was generated in.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This field can be set in the constructor if the 
		/// <c>domain</c> parameter is set to <c>null</c>, the
		/// value will be substituted by the current domain.
		/// </para>
		/// </remarks>
		public string		Domain;

		/// <summary>
		/// Additional event specific properties
		/// </summary>
		public PropertiesDictionary Properties;
	}
}

using System;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Exception thrown while importing a database. It means that the database server is
	/// not supprted. For example, the user was trying to import an SQL Server - based
	/// database but the database was Access-based.
	/// </summary>
	[Serializable()]
	public class UnexpectedDatabaseSourceException : UserReadableException
	{
		/// <summary>
		/// Call constructor of the base class - UserReadableException.
		/// </summary>
		public UnexpectedDatabaseSourceException(): base()	{}

		/// <summary>
		/// Derives exception message from type name.
		/// </summary>
		/// <param name="t">Type of unexpected database source.</param>
		public UnexpectedDatabaseSourceException(Type t) : 
			base("{0} is not a supported source for a MelleRix GT database import.", t.FullName)
		{}
		
		/// <summary>
		/// Call constructor of the base class - UserReadableException.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="messageArgs"></param>
		public UnexpectedDatabaseSourceException(string message, params object[] messageArgs): 
			base(message, messageArgs)	{}

		/// <summary>
		/// Call constructor of the base class - UserReadableException.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="inner"></param>
		/// <param name="messageArgs"></param>
		public UnexpectedDatabaseSourceException(string message, Exception inner, params object[] messageArgs): 
			base(message, inner, messageArgs)	{}

		/// <summary>
		/// Call constructor of the base class - UserReadableException.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public UnexpectedDatabaseSourceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context):
			base(info, context){}
	}
}

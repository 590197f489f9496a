/*
 * Defines exceptions derived from UserReadableException for several business-layer failures, such
 * as an unhandled filter conditional, a database schema version mismatch and a DbUpdater
 * registered twice. Each type has the [Serializable] attribute and a (SerializationInfo,
 * StreamingContext) constructor, so an instance can be rebuilt after it crosses a serialization
 * boundary. The specialised constructors build a fixed format string and pass their own values to
 * the base class as message arguments.
 */
using System;
using System.Runtime.Serialization;

namespace Norvedex.Pms.Business
{
	#region UnexpectedConditionalException
	[Serializable()]
	public class UnexpectedConditionalException : UserReadableException 
	{

		public UnexpectedConditionalException() : base(){}
		/// <summary>
		/// The conditional is passed as the single message argument and fills the {0} placeholder.
		/// Filter templates throw this when asked for a conditional they do not handle.
		/// </summary>
		public UnexpectedConditionalException(Conditional cond) : base("Unexpected conditional {0}",cond)
		{}

		public UnexpectedConditionalException(string message, params object[] messageArgs) : base(message, messageArgs){}
		public UnexpectedConditionalException(string message, System.Exception inner, params object[] messageArgs) : base(message, inner, messageArgs){}
		/// <summary>
		/// The base class needs this constructor to rebuild the exception when it is deserialized.
		/// Without it, the [Serializable] attribute alone is not enough.
		/// </summary>
		public UnexpectedConditionalException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	#endregion

	#region TooManyDatabaseInstancesException
	[Serializable()]
	public class TooManyDatabaseInstancesException : UserReadableException 
	{

		public TooManyDatabaseInstancesException() : base(){}

		public TooManyDatabaseInstancesException(string message, params object[] messageArgs) : base(message, messageArgs){}
		public TooManyDatabaseInstancesException(string message, System.Exception inner, params object[] messageArgs) : base(message, inner, messageArgs){}
		public TooManyDatabaseInstancesException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	#endregion
	#region InvalidDatabaseSchemaVersionException
	[Serializable()]
	public class InvalidDatabaseSchemaVersionException : UserReadableException 
	{

		public InvalidDatabaseSchemaVersionException() : base(){}
		/// <summary>
		/// The parameters arrive as (dbVersion, codeVersion) but are passed in the reverse order.
		/// This is because the message names the required version in {0} and the database's version
		/// in {1}.
		/// </summary>
		public InvalidDatabaseSchemaVersionException(int dbVersion,int codeVersion) : 
			base("The database schema version is out of date.  The application requires version {0}, but the database is at version {1}.",codeVersion,dbVersion)
			{}

		public InvalidDatabaseSchemaVersionException(string message, params object[] messageArgs) : base(message, messageArgs){}
		public InvalidDatabaseSchemaVersionException(string message, System.Exception inner, params object[] messageArgs) : base(message, inner, messageArgs){}
		public InvalidDatabaseSchemaVersionException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	#endregion
}
namespace Norvedex.Pms.Business
{
	#region TypeNotSerializableEntityException
	[Serializable()]
	public class TypeNotSerializableEntityException : UserReadableException 
	{
		public TypeNotSerializableEntityException() : base(){}
		public TypeNotSerializableEntityException(Type t) : base("{0} does not implement {1}, and cannot be passed through serialization.",t.GetType().FullName,typeof(ISerializableEntity).Name)
			{}

		public TypeNotSerializableEntityException(string message, params object[] messageArgs) : base(message, messageArgs){}
		public TypeNotSerializableEntityException(string message, System.Exception inner, params object[] messageArgs) : base(message, inner, messageArgs){}
		public TypeNotSerializableEntityException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	#endregion
	#region DuplicateDbUpdateException
	[Serializable()]
	public class DuplicateDbUpdateException : UserReadableException 
	{
		public DuplicateDbUpdateException() : base(){}
		/// <summary>
		/// The updater's name fills {0}, and no other argument is passed.
		/// </summary>
		public DuplicateDbUpdateException(string name) : base("DbUpdater {0} was registered more than once.",name)
		{}
		public DuplicateDbUpdateException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	#endregion
}

/*
 * Signals that a type or table name has no EntityTypeMap registration, formatting the type's full
 * name or the table name into the message.
 */
using System;


namespace Norvedex.Pms.Business
{
  [Serializable]
  public class EntityTypeMapException : UserReadableException
  {
    public EntityTypeMapException() : base() { }

    /// <summary>
    /// A null t throws NullReferenceException before the base constructor runs.
    /// </summary>
    public EntityTypeMapException(Type t)
      : base("Type {0} is not registered in EntityTypeMap.", t.FullName)
    {

    }
    public EntityTypeMapException(string tableName)
      : base("Table {0} is not registered in EntityTypeMap", tableName)
    {

    }
    public EntityTypeMapException(
    System.Runtime.Serialization.SerializationInfo info,
    System.Runtime.Serialization.StreamingContext context)
      : base(info, context) { }

  }
}

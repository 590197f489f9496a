/*
 * Base class for read-only objects. Its create, update and delete data-portal methods always throw
 * NotSupportedException, and fetch throws unless a subclass overrides it. Clone makes a deep copy
 * by binary-serializing the object into memory and deserializing it, with
 * SerializationNotification calls around each step. The ISerializationNotification members pass
 * each notification on to child objects found by reflection in the instance's fields.
 */
using System;
using System.Reflection;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Norvedex.Common
{
  /// <summary>
  /// This is a base class from which readonly objects
	/// can be derived.
  /// </summary>
  [Serializable()]
  public abstract class ReadOnlyBase: ICloneable, ISerializationNotification
  {
    #region Insert, Update and Delete

		private void DataPortal_Create(object criteria)
    {
      throw new NotSupportedException("Invalid operation - create not allowed");
    }

    private void DataPortal_Update()
    {
      throw new NotSupportedException("Invalid operation - update not allowed");
    }

		private void DataPortal_Delete(object criteria)
    {
      throw new NotSupportedException("Invalid operation - delete not allowed");
    }

    /// <summary>
    /// Only fetch is virtual, so a subclass that loads data must override it; this version throws.
    /// </summary>
    protected virtual void DataPortal_Fetch(object criteria)
    {
      throw new NotSupportedException("Invalid operation - fetch not allowed");
    }

    #endregion

    #region DataPortal Events

    protected virtual void DataPortal_OnDataPortalInvoke(DataPortalEventArgs e)
    {
    }
    protected virtual void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs e)
    { }

    #endregion

    #region Clone

    public object Clone()
    {
      // serialize the current business object
      MemoryStream buffer = new MemoryStream();
      // BinaryFormatter copies the graph reachable through the object's serialized fields, so the
      // copy does not share those references with this instance.
      BinaryFormatter formatter = new BinaryFormatter();
      // Serializing and Serialized notices bracket the write, and the Deserialized notice goes to
      // the copy, not to this instance.
      SerializationNotification.OnSerializing(this);
      formatter.Serialize(buffer, this);
      SerializationNotification.OnSerialized(this);

      // deserialize it and return the copy
      buffer.Position = 0;
      // The stream was rewound to position 0, so deserialization reads from the start of what was
      // just written.
      object result = formatter.Deserialize(buffer);
      SerializationNotification.OnDeserialized(result);
      return result;
    }

		#endregion

    #region Serialization Notification

    /// <summary>
    /// These explicit interface members route to the protected virtual methods, so subclass
    /// overrides receive the notifications.
    /// </summary>
    void ISerializationNotification.Deserialized()
    {
      this.Deserialized();
    }

    /// <summary>
    /// Override this method to be notified when your object
    /// is deserialized.
    /// </summary>
    protected virtual void Deserialized()
    {
      // With these flags, GetFields does not return private fields declared in base classes, so
      // those are not visited.
      FieldInfo[] fields = this.GetType().GetFields(
        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

      foreach (FieldInfo field in fields)
      {
        // Value-type fields and fields marked NotUndoableAttribute are skipped; a null field fails
        // the is check and is passed over.
        if (!field.FieldType.IsValueType && !Attribute.IsDefined(field, typeof(NotUndoableAttribute)))
        {
          object obj = field.GetValue(this);
          if (obj is ISerializationNotification)
            ((ISerializationNotification)obj).Deserialized();
        }
      }
    }

    void ISerializationNotification.Serialized()
    {
      this.Serialized();
    }

    /// <summary>
    /// Override this method to be notified after your object
    /// is serialized.
    /// </summary>
    protected virtual void Serialized()
    {
      // Same field walk as Deserialized, forwarding the after-serialization notice to child
      // objects.
      FieldInfo[] fields = this.GetType().GetFields(
        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

      foreach (FieldInfo field in fields)
      {
        if (!field.FieldType.IsValueType && !Attribute.IsDefined(field, typeof(NotUndoableAttribute)))
        {
          object obj = field.GetValue(this);
          if (obj is ISerializationNotification)
            ((ISerializationNotification)obj).Serialized();
        }
      }
    }

    void ISerializationNotification.Serializing()
    {
      this.Serializing();
    }

    /// <summary>
    /// Override this method to be notified before your object
    /// is serialized.
    /// </summary>
    protected virtual void Serializing()
    {
      // Same field walk, forwarding the before-serialization notice, so child objects can prepare
      // before the formatter writes them.
      FieldInfo[] fields = this.GetType().GetFields(
        BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

      foreach (FieldInfo field in fields)
      {
        if (!field.FieldType.IsValueType && !Attribute.IsDefined(field, typeof(NotUndoableAttribute)))
        {
          object obj = field.GetValue(this);
          if (obj is ISerializationNotification)
            ((ISerializationNotification)obj).Serializing();
        }
      }
    }

    #endregion
  }
}

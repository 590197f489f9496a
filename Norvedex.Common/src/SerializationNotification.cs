namespace Norvedex.Common
{
    /// <summary>
    /// Serves as a placeholder for additional types of serialization not covered by the.net framework.
    /// </summary>
    /// <remarks>Serves as a placeholder for additional types of serialization not covered by the.net framework.  
    /// This class, and <see cref="ISerializationNotification"/>,
    /// define a way for any object to opt-in to receiving serialization notifications.
    /// </remarks>
    public class SerializationNotification
    {
        /// <summary>
        /// Raise the Serializing method on the target object if it 
        /// implements ISerializationNotification.
        /// </summary>
        /// <param name="target">Target object.</param>
        public static void OnSerializing(object target)
        {
            // Objects that do not implement ISerializationNotification are skipped silently,
            // including null.
            if (target is ISerializationNotification)
            {
                ((ISerializationNotification)target).Serializing();
            }
        }
        /// <summary>
        /// Raise the Serialized method on the target object if it 
        /// implements ISerializationNotification.
        /// </summary>
        /// <param name="target">Target object.</param>
        public static void OnSerialized(object target)
        {
            // Silently ignores targets that do not opt in, as OnSerializing does.
            if (target is ISerializationNotification)
            {
                ((ISerializationNotification)target).Serialized();
            }
        }
        /// <summary>
        /// Raise the Deserialized method on the target object if it 
        /// implements ISerializationNotification.
        /// </summary>
        /// <param name="target">Target object.</param>
        public static void OnDeserialized(object target)
        {
            // Silently ignores targets that do not opt in, as OnSerializing does.
            if (target is ISerializationNotification)
            {
                ((ISerializationNotification)target).Deserialized();
            }
        }
    }
}

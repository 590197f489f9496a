namespace Norvedex.Common
{
	/// <summary>
	/// Lets an object hear about its own (de)serialization; raised through
	/// <see cref="SerializationNotification"/>.
	/// </summary>
	public interface ISerializationNotification
	{
		void Serializing();
		void Serialized();
		void Deserialized();
	}
}

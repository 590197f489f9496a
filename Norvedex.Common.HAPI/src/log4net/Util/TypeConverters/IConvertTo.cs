using System;

namespace log4net.Util.TypeConverters
{
	/// <summary>
	/// Support conversion to a type
	/// </summary>
	/// <remarks>
	/// <para>
	/// Used when converting an object to another one.
	/// </para>
	/// </remarks>
	public interface IConvertTo
	{
		#region Methods

		/// <summary>
		/// Is the target type supported by this object
		/// </summary>
		/// <param name="targetType">the type to convert to</param>
		/// <returns>true if the conversion is possible</returns>
		/// <remarks>
		/// <para>
		/// Returns <c>true</c> if the <paramref name="targetType"/> is supported.
		/// </para>
		/// </remarks>
		bool CanConvertTo(Type targetType);

		/// <summary>
		/// Converts the given object to the type supported by this object
		/// </summary>
		/// <param name="source">the object to convert</param>
		/// <param name="targetType">the type that the source object should be converted into</param>
		/// <returns>the converted object</returns>
		/// <remarks>
		/// <para>
		/// Converts the <param name="source"/> object to an object of type <paramref name="targetType"/>.
		/// </para>
		/// </remarks>
		object ConvertTo(object source, Type targetType);

		#endregion Methods
	}
}

using System;

namespace log4net.Util.TypeConverters
{
	/// <summary>
	/// Support conversion from a type
	/// </summary>
	/// <remarks>
	/// <para>
	/// Used when converting an object to another one.
	/// </para>
	/// </remarks>
	public interface IConvertFrom
	{
		#region Methods

		/// <summary>
		/// Can the sourceType be converted to the type supported by this object
		/// </summary>
		/// <param name="sourceType">the type to convert</param>
		/// <returns>true if the conversion is possible</returns>
		/// <remarks>
		/// <para>
		/// Test if the <paramref name="sourceType"/> can be converted to the
		/// type supported by this converter.
		/// </para>
		/// </remarks>
		bool CanConvertFrom(Type sourceType);

		/// <summary>
		/// Convert the source object to the type supported by this object
		/// </summary>
		/// <param name="source">the object to convert</param>
		/// <returns>the converted object</returns>
		/// <remarks>
		/// <para>
		/// Converts the <paramref name="source"/> to the type supported
		/// by this converter.
		/// </para>
		/// </remarks>
		object ConvertFrom(object source);

		#endregion Methods
	}
}

using System;
using System.IO;

namespace log4net.DateFormatter
{
  /// <summary>
  /// Render a <see cref="System.DateTime"/> as a string.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Interface to abstract the rendering of a <see cref="System.DateTime"/>
  /// instance to a string.
  /// </para>
  /// </remarks>
	public interface IDateFormatter
	{
    /// <summary>
    /// Formats the specified date as a string.
    /// </summary>
    /// <param name="dateToFormat">The date to format.</param>
    /// <param name="writer">The writer to write to.</param>
    /// <remarks>
    /// <para>
    /// Format the date as a string.
    /// </para>
    /// </remarks>
		void FormatDate(DateTime dateToFormat, TextWriter writer);
	}
}

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Norvedex.Common.UI.Win
{
	/// <summary>
	/// A picker for time instants. Derived from the <see cref="RichTimePicker"/> control.
	/// </summary>
	[ToolboxBitmap(typeof(DateTimePicker))]
	public class XTimePicker: RichTimePicker
	{
		/// <summary>
		/// Adds nothing to RichTimePicker; it exists to give the toolbox its own entry with the
		/// DateTimePicker bitmap.
		/// </summary>
		public XTimePicker()
		{
		}
	}

}

using System.Windows.Forms;
using System.Drawing;

namespace Norvedex.Common.UI.Win
{
	/// <summary>
	/// A picker for dates. Derived from the <see cref="RichDatePicker"/> control.
	/// </summary>
	[ToolboxBitmap(typeof(DateTimePicker))]
	public class XDateTimePicker : RichDatePicker
	{
	}
}

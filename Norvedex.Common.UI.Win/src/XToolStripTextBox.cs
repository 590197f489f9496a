using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace Norvedex.Common.UI.Win
{
	/// <summary>
	/// A <see cref="ToolStripItem"/> for allowing a <see cref="XTextBox"/> to be placed on a <see cref="ToolStrip"/>.
	/// </summary>
	public class XToolStripTextBox: ToolStripControlHost
	{
		/// <summary>
		/// The hosted control, cast once in the constructor so the members below need no cast on
		/// every call.
		/// </summary>
		private XTextBox txt;

		/// <summary>
		/// Constructs a default <see cref="XToolStripTextBox"/> instance.
		/// </summary>
		public XToolStripTextBox(): base(new XTextBox())
		{
			// Control is the XTextBox passed to the base constructor, so this cast always
			// succeeds.
			txt = (XTextBox)Control;
		}

		/// <summary>
		/// Reading this creates the text box's window handle if it does not yet exist.
		/// </summary>
		public IntPtr Handle
		{
			get
			{
				return txt.Handle;
			}
		}

		public int SelectionStart
		{
			get
			{
				return txt.SelectionStart;
			}
			set
			{
				txt.SelectionStart = value;
			}
		}

		/// <summary>
		/// Passed straight through to the hosted text box; this host adds no Escape handling of its
		/// own.
		/// </summary>
		public bool IsHandlingEscape
		{
			get
			{
				return txt.IsHandlingEscape;
			}
			set
			{
				txt.IsHandlingEscape = value;
			}
		}

		/// <summary>
		/// Gets or sets the text of this <see cref="XTextBox"/>.
		/// </summary>
		public string Text
		{
			get
			{
				return txt.Text;
			}
			set
			{
				txt.Text = value;
			}
		}

		/// <summary>
		/// Handles key down events for the <see cref="XTextBox"/> instances.
		/// </summary>
		/// <param name="e">The event data.</param>
		public void HandleKeyDown(KeyEventArgs e)
		{
			// Key handling is forwarded so the ToolStrip owner can route keys into the text box
			// explicitly.
			txt.HandleKeyDown(e);
		}

		/// <summary>
		/// Handles key press events for the <see cref="XTextBox"/> instances.
		/// </summary>
		/// <param name="e">The event data.</param>
		public void HandleKeyPress(KeyPressEventArgs e)
		{
			txt.HandleKeyPress(e);
		}

		/// <summary>
		/// Handles key up events for the <see cref="XTextBox"/> instances.
		/// </summary>
		/// <param name="e">The event data.</param>
		public void HandleKeyUp(KeyEventArgs e)
		{
			txt.HandleKeyUp(e);
		}
	}
}

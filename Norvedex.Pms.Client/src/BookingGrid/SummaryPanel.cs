/*
 * Shows a bordered list of radio buttons, one for each available package in the assigned
 * PackagesGroup, and keeps the group's selected item in step with the checked button. Assigning
 * Packages builds the buttons. An availability change on any SummaryItem re-enables and relabels
 * the buttons. Checking a button writes its item back as the group's SelectedItem and raises
 * PackageChanged with that item's Package.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.BookingGrid
{
	public class SummaryPanel : UserControl
	{
		/// <summary>
		/// One black pen, created once in the static constructor, draws the border for every
		/// instance.
		/// </summary>
		public static readonly System.Drawing.Pen SummaryBorder;
		private PackagesGroup _packages;

		static SummaryPanel() {
			SummaryBorder = new System.Drawing.Pen(System.Drawing.Brushes.Black);
		}

		protected override void OnPaintBackground(PaintEventArgs e) {
			base.OnPaintBackground(e);
			// Width and height are reduced by 1 because DrawRectangle covers one extra pixel on
			// the right and bottom, which would fall outside the area.
			e.Graphics.DrawRectangle(SummaryBorder, e.ClipRectangle.X, e.ClipRectangle.Y, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1);
		}
		public delegate void SelectedPackageChanged(Package package);

		#region properites
		public PackagesGroup Packages
		{
			get { return _packages; }
			set
			{
				_packages = value;
				// Every assignment rebuilds the radio buttons from the new group.
				ResizePanel();
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Occurs when [resizing].
		/// </summary>
		public EventHandler Resizing;

		//Occurs when the selected package changed.
		public event SelectedPackageChanged PackageChanged = (package) => { };
		#endregion

		#region private functions
		private void ResizePanel()
		{
			this.SuspendLayout();
			int y = 3;
			// The loop walks backwards because, with DockStyle.Top, the control added last docks
			// topmost. For items A, B, C, the order C, B, A puts A at the top.
			for (int i = _packages.AvailablePackages.Count - 1; i >= 0; i--)
			{
				RadioButton rb = new RadioButton();
				SummaryItem availablPackage = _packages.AvailablePackages[i];
				availablPackage.AvailablilityChanged += new SummaryItem.StateChanged(SummaryPanel_AvailablilityChanged);
				rb.Text = availablPackage.Text;
				rb.Dock = DockStyle.Top;
				rb.Padding = new Padding(3);
				// Starting at 3, each button's height is added, and the panel height becomes y +
				// 2.
				y += rb.Height;
				rb.Tag = availablPackage;
				// A button is enabled only if its item has a Container, except the first item,
				// which is always enabled.
				rb.Enabled = availablPackage.Container != null || i == 0;
				// The selected item is checked before CheckedChanged is attached, so this initial
				// check does not raise PackageChanged.
				if (availablPackage == _packages.SelectedItem) rb.Checked = true;
				rb.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
				this.Controls.Add(rb);
				rb.AutoEllipsis = true;
			}
			this.Padding = new Padding(1);
			this.Height = y + 2;
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Items with a Package get their enabled state and text refreshed. Items without one are
		/// re-checked if they are the group's selected item.
		/// </summary>
		private void SummaryPanel_AvailablilityChanged() {
			foreach (Control ctrl in this.Controls) {
				var summaryItem = ctrl.Tag as SummaryItem;
				if (summaryItem.Package != null) {
					ctrl.Enabled = summaryItem.Container != null;
					ctrl.Text = summaryItem.Text;
				} else if (this.Packages.SelectedItem == summaryItem) {
					(ctrl as RadioButton).Checked = true;
				}
			}
		}

		//Handles the CheckedChanged event of the rb control.
		private void rb_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			// CheckedChanged fires on both the button losing the check and the one gaining it.
			// Only the newly checked one updates the selection, so PackageChanged fires once for
			// each change.
			if (rb.Checked)
			{
				_packages.SelectedItem = rb.Tag as SummaryItem;
				PackageChanged(_packages.SelectedItem.Package);
			}
		}
		#endregion

	}
}

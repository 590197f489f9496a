/*
 * Turns the generic add/edit/delete toolbar into an invoice toolbar by replacing its Add button
 * with Add Reservation and Add Retail Sale buttons; each relays its click through a public event
 * and exposes its enabled state as a property.
 */
using System;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
	public class InvoicesAddEditDeletePanel : AddEditDeletePanel
	{
		private void _addResBtn_Click(object sender, EventArgs e)
		{
			// With no subscriber, the click is ignored.
			if(AddReservationClick != null)
			{
				AddReservationClick(sender, e);
			}
		}

		private void _addRetailBtn_Click(object sender, EventArgs e)
		{
			if(AddRetailSaleClick != null)
			{
				AddRetailSaleClick(sender, e);
			}
		}

		protected XToolStripButton _addResBtn;
		protected XToolStripButton _addRetailBtn;
		public event EventHandler AddReservationClick;
		public event EventHandler AddRetailSaleClick;

		public bool AddReservationEnabled
		{
			get{	return _addResBtn.Enabled;   }
			set{	_addResBtn.Enabled = value;  }
		}

		public bool AddRetailEnabled
		{
			get{	return _addRetailBtn.Enabled;   }
			set{	_addRetailBtn.Enabled = value;  }
		}

		public InvoicesAddEditDeletePanel() : base()
		{
			InitializeComponent();

			//Let's hide the 'Add' button.
			Items.Remove(_addButton);
		}

		private void InitializeComponent()
		{
			this._addResBtn = new Norvedex.Common.UI.Win.XToolStripButton();
			this._addRetailBtn = new Norvedex.Common.UI.Win.XToolStripButton();

			this.Items.Insert(0, _addResBtn);
			this.Items.Insert(1, _addRetailBtn);
			this._addResBtn.Image = this._addButton.Image;
			this._addResBtn.ImageTransparentColor = this._addButton.ImageTransparentColor;
			this._addResBtn.Name = "_addResBtn";
			this._addResBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this._addResBtn.Size = new System.Drawing.Size(46, 22);
			this._addResBtn.Text = "Add Reservation";
			this._addResBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this._addResBtn.Click += new System.EventHandler(this._addResBtn_Click);

			this._addRetailBtn.Image = this._addButton.Image;
			this._addRetailBtn.ImageTransparentColor = this._addButton.ImageTransparentColor;
			this._addRetailBtn.Name = "_addRetailBtn";
			this._addRetailBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this._addRetailBtn.Size = new System.Drawing.Size(46, 22);
			this._addRetailBtn.Text = "Add Retail Sale";
			this._addRetailBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this._addRetailBtn.Click += new System.EventHandler(this._addRetailBtn_Click);
		}
	}
}

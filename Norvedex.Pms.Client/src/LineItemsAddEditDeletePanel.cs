/*
 * Replaces the base panel's plain Add button with an Add drop-down menu offering seven kinds of
 * line item, from rooms to gratuities. Each menu item's click goes to a private handler that
 * raises a matching public event, so a host form subscribes to those events and never touches the
 * items directly. Public properties pass enabled and visible flags straight through to single
 * items or to the whole drop-down.
 */
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client {
	public class LineItemsAddEditDeletePanel : AddEditDeletePanel {
		/// <summary>
		/// The drop-down that takes the place of the base Add button; the seven fields below are
		/// its menu items.
		/// </summary>
		protected System.Windows.Forms.ToolStripDropDownButton _addDdBtn;
		protected Norvedex.Common.UI.Win.XToolStripMenuItem _addRoomBtn;
		protected Norvedex.Common.UI.Win.XToolStripMenuItem _addExtraBtn;
		protected Norvedex.Common.UI.Win.XToolStripMenuItem _addAddOnPackageBtn;
		protected Norvedex.Common.UI.Win.XToolStripMenuItem _addGCBtn;
		protected Norvedex.Common.UI.Win.XToolStripMenuItem _addPrePaidAcctBtn;
		protected Norvedex.Common.UI.Win.XToolStripMenuItem _addDiscountBtn;
		protected Norvedex.Common.UI.Win.XToolStripMenuItem _addGratuityBtn;
		
		/// <summary>
		/// Raised when the drop-down button itself is clicked, apart from the per-item events
		/// below.
		/// </summary>
		public event System.EventHandler AddMenuClick;
		public event System.EventHandler AddRoomClick;
		public event System.EventHandler AddExtraClick;
		public event System.EventHandler AddAddOnPackageClick;
		public event System.EventHandler AddGiftCertificateClick;
		public event System.EventHandler AddPrePaidAccountClick;
		public event System.EventHandler AddDiscountClick;
		public event System.EventHandler AddGratuityClick;

		/// <summary>
		/// Each of these Enabled properties reads or writes one menu item, so a caller can grey out
		/// one option while the rest of the menu stays usable.
		/// </summary>
		public bool AddRoomEnabled {
			get {
				return _addRoomBtn.Enabled;
			}
			set {
				_addRoomBtn.Enabled = value;
			}
		}

		public bool AddExtraEnabled {
			get {
				return _addExtraBtn.Enabled;
			}
			set {
				_addExtraBtn.Enabled = value;
			}
		}

		public bool AddAddOnPackageEnabled {
			get {
				return _addAddOnPackageBtn.Enabled;
			}
			set {
				_addAddOnPackageBtn.Enabled = value;
			}
		}

		public bool AddGCEnabled {
			get {
				return _addGCBtn.Enabled;
			}
			set {
				_addGCBtn.Enabled = value;
			}
		}

		public bool AddPrePaidAcctEnabled {
			get {
				return _addPrePaidAcctBtn.Enabled;
			}
			set {
				_addPrePaidAcctBtn.Enabled = value;
			}
		}

		public bool AddDiscountEnabled {
			get {
				return _addDiscountBtn.Enabled;
			}
			set {
				_addDiscountBtn.Enabled = value;
			}
		}

		/// <summary>
		/// Every handler forwards the original sender and args, and with no subscriber the click is
		/// simply ignored.
		/// </summary>
		private void _addDdBtn_Click(object sender, System.EventArgs e) {
			if(AddMenuClick != null) {
				AddMenuClick(sender, e);
			}
		}

		private void _addRoomBtn_Click(object sender, System.EventArgs e) {
			if(AddRoomClick != null) {
				AddRoomClick(sender, e);
			}
		}

		private void _addExtraBtn_Click(object sender, System.EventArgs e) {
			if(AddExtraClick != null) {
				AddExtraClick(sender, e);
			}
		}

		private void _addAddOnPackageBtn_Click(object sender, System.EventArgs e) {
			if(AddAddOnPackageClick != null) {
				AddAddOnPackageClick(sender, e);
			}
		}

		private void _addGCBtn_Click(object sender, System.EventArgs e) {
			if(AddGiftCertificateClick != null) {
				AddGiftCertificateClick(sender, e);
			}
		}

		private void _addPrePaidAcctBtn_Click(object sender, System.EventArgs e) {
			if(AddPrePaidAccountClick != null) {
				AddPrePaidAccountClick(sender, e);
			}
		}

		private void _addDiscountBtn_Click(object sender, System.EventArgs e) {
			if(AddDiscountClick != null) {
				AddDiscountClick(sender, e);
			}
		}

		private void _addGratuityBtn_Click(object sender, System.EventArgs e) {
			if(AddGratuityClick != null) {
				AddGratuityClick(sender, e);
			}
		}

		/// <summary>
		/// Only the room item exposes visibility; hiding it leaves the other items in place.
		/// </summary>
		public bool AddRoomVisible {
			get {
				return _addRoomBtn.Visible;
			}
			set {
				_addRoomBtn.Visible = value;
			}
		}

		/// <summary>
		/// Overridden because the base Add button is removed, so callers switching Add on or off
		/// act on the drop-down instead.
		/// </summary>
		public override bool AddEnabled {
			get {
				return _addDdBtn.Enabled;
			}
			set {
				_addDdBtn.Enabled = value;
			}
		}

		/// <summary>
		/// InitializeComponent must run first: it copies the image and transparent color from the
		/// base Add button before that button is removed, leaving the drop-down at index 0 as the
		/// only Add control.
		/// </summary>
		public LineItemsAddEditDeletePanel() {
			InitializeComponent();

			Items.Remove(_addButton);
		}

		private void InitializeComponent() {
			this._addDdBtn = new System.Windows.Forms.ToolStripDropDownButton();
			this._addRoomBtn = new Norvedex.Common.UI.Win.XToolStripMenuItem();
			this._addExtraBtn = new Norvedex.Common.UI.Win.XToolStripMenuItem();
			this._addAddOnPackageBtn = new Norvedex.Common.UI.Win.XToolStripMenuItem();
			this._addGCBtn = new Norvedex.Common.UI.Win.XToolStripMenuItem();
			this._addPrePaidAcctBtn = new Norvedex.Common.UI.Win.XToolStripMenuItem();
			this._addDiscountBtn = new Norvedex.Common.UI.Win.XToolStripMenuItem();
			this._addGratuityBtn = new Norvedex.Common.UI.Win.XToolStripMenuItem();
			// 
			// LineItemsAddEditDeletePanel
			// 
			this.Items.Insert(0, this._addDdBtn);
			// 
			// _addDdBtn
			// 
			this._addDdBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._addRoomBtn,
            this._addExtraBtn,
            this._addAddOnPackageBtn,
            this._addGCBtn,
            this._addPrePaidAcctBtn,
            this._addDiscountBtn,
						this._addGratuityBtn});
			this._addDdBtn.Image = base._addButton.Image;
			this._addDdBtn.ImageTransparentColor = base._addButton.ImageTransparentColor;
			this._addDdBtn.Name = "_addDdBtn";
			this._addDdBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this._addDdBtn.Size = new System.Drawing.Size(46, 22);
			this._addDdBtn.Text = "Add";
			this._addDdBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this._addDdBtn.Click += new System.EventHandler(this._addDdBtn_Click);
			// 
			// _addRoomBtn
			// 
			this._addRoomBtn.Name = "_addRoomBtn";
			this._addRoomBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this._addRoomBtn.Text = "Add Room";
			this._addRoomBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this._addRoomBtn.Click += new System.EventHandler(this._addRoomBtn_Click);
			// 
			// _addExtraBtn
			// 
			this._addExtraBtn.Name = "_addExtraBtn";
			this._addExtraBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this._addExtraBtn.Text = "Add Extra";
			this._addExtraBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this._addExtraBtn.Click += new System.EventHandler(this._addExtraBtn_Click);
			// 
			// _addAddOnPackageBtn
			// 
			this._addAddOnPackageBtn.Name = "_addAddOnPackageBtn";
			this._addAddOnPackageBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this._addAddOnPackageBtn.Text = "Add Add-On Package";
			this._addAddOnPackageBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this._addAddOnPackageBtn.Click += new System.EventHandler(this._addAddOnPackageBtn_Click);
			// 
			// _addGCBtn
			// 
			this._addGCBtn.Name = "_addGCBtn";
			this._addGCBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this._addGCBtn.Text = "Add Gift Certificate";
			this._addGCBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this._addGCBtn.Click += new System.EventHandler(this._addGCBtn_Click);
			// 
			// _addPrePaidAcctBtn
			// 
			this._addPrePaidAcctBtn.Name = "_addPrePaidAcctBtn";
			this._addPrePaidAcctBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this._addPrePaidAcctBtn.Text = "Add Prepaid Account";
			this._addPrePaidAcctBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this._addPrePaidAcctBtn.Click += new System.EventHandler(this._addPrePaidAcctBtn_Click);
			// 
			// _addDiscountBtn
			// 
			this._addDiscountBtn.Name = "_addDiscountBtn";
			this._addDiscountBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this._addDiscountBtn.Text = "Add Discount";
			this._addDiscountBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this._addDiscountBtn.Click += new System.EventHandler(this._addDiscountBtn_Click);
			// 
			// _addGratuityBtn
			// 
			this._addGratuityBtn.Name = "_addGratuityBtn";
			this._addGratuityBtn.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this._addGratuityBtn.Text = "Add Gratuity";
			this._addGratuityBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			this._addGratuityBtn.Click += new System.EventHandler(this._addGratuityBtn_Click);
		}
	}
}

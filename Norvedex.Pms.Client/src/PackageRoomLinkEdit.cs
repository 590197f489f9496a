/*
 * Shows a modal dialog that links rooms to a package with a rate adjustment. The static entry
 * points begin an edit on the parent collection, show the form, and then apply or cancel that edit
 * depending on the dialog result. Setting Rooms and SelectedLink each calls AddBindings, which
 * fills the fields from the link once both values are present. On OK, the inputs are validated,
 * then UpdateLink writes the room and adjustment into the link and saves it, once per room when
 * all rooms are chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	public partial class PackageRoomLinkEdit : PmsForm
	{
		#region Properties

		/// <summary>
		/// Assigning a different link re-runs AddBindings, while assigning the same reference does
		/// nothing.
		/// </summary>
		public Business.PackageRoomLink SelectedLink
		{
			get { return this._link; }
			set
			{
				if (this._link != value)
				{
					this._link = value;
					this.AddBindings();
				}
			}
		}

		public Business.RoomCollection Rooms
		{
			get { return this._rooms; }
			set
			{
				if (this._rooms != value)
				{
					this._rooms = value;
					this.AddBindings();
				}
			}
		}

		#endregion

		#region Constructors

		public PackageRoomLinkEdit()
		{
			// Design
			InitializeComponent();

			// Load form positions
			this.LoadFormPositions("PackageRoomLinkEditPositions", Session.UserSettings);
		}

		#endregion

		#region Events Handling

		#region General Form Evants

		/// <summary>
		/// The listRooms binding count guards the first block, so the enable bindings and the
		/// apply-type list are set up only on the first call; AddBindings runs on every property
		/// set, and adding a second binding to the same property would throw.
		/// </summary>
		private void AddBindings()
		{
			// Rooms List and Adjustments Box
			if (this.listRooms.DataBindings.Count == 0)
			{
				this.listRooms.DataBindings.Add("Enabled", this.rbSelectRoom, "Checked");
				this.txtPerc.DataBindings.Add("Enabled", this.rbAdjustPerc, "Checked");
				this.updnPerc.DataBindings.Add("Enabled", this.rbAdjustPerc, "Checked");
				this.txtFixed.DataBindings.Add("Enabled", this.rbAdjustFixed, "Checked");
				this.updnFixed.DataBindings.Add("Enabled", this.rbAdjustFixed, "Checked");
				this.txtNightly.DataBindings.Add("Enabled", this.rbAdjustNightly, "Checked");
				this.ddlNightlyApply.DataBindings.Add("Enabled", this.rbAdjustNightly, "Checked");

				this.ddlNightlyApply.DisplayMember = "Value";
				this.ddlNightlyApply.ValueMember = "Key";
				var adjustTypes = new Dictionary<AmountType, string>();
				adjustTypes.Add(AmountType.FixedAfterTax, Norvedex.Common.NameAttribute.GetValue(AmountType.FixedAfterTax));
				adjustTypes.Add(AmountType.FixedBeforeTax, Norvedex.Common.NameAttribute.GetValue(AmountType.FixedBeforeTax));
				this.ddlNightlyApply.DataSource = adjustTypes;
			}

			// List
			if (this._rooms != null && this._link != null)
			{
				// Select the form's room in the list
				this.listRooms.DisplayMember = "Name";
				this.listRooms.ValueMember = "ID";
				this.listRooms.DataSource = this._rooms;
				// When the link's room is found, it is preselected and the all-rooms option is
				// disabled, so an existing link is edited for that one room only.
				Room room = this._rooms.GetByID(this._link.ProductId);
				if (room != null)
				{
					this.listRooms.SelectedItem = room;
					this.rbAllRooms.Enabled = false;
					this.rbSelectRoom.Checked = true;
				}

				// Adjustments
				switch (this._link.AdjustmentType)
				{
					case AmountType.PercentageAdjust:
						this.rbAdjustPerc.Checked = true;
						// Adjustment is stored as a signed fraction: 0.15 shows as "+" and
						// "15.00". Zero shows "-", because only a positive value selects "+".
						this.updnPerc.SelectedItem = (this._link.Adjustment > 0) ? "+" : "-";
						this.txtPerc.Text = (Math.Abs(this._link.Adjustment) * 100M).ToString("F2");
						break;
					case AmountType.FixedAdjust:
						this.rbAdjustFixed.Checked = true;
						this.updnFixed.SelectedItem = (this._link.Adjustment > 0) ? "+" : "-";
						this.txtFixed.Text = Math.Abs(this._link.Adjustment).ToString("F2");
						break;
					case AmountType.FixedBeforeTax:
					case AmountType.FixedAfterTax:
						this.rbAdjustNightly.Checked = true;
						// A nightly rate carries no sign selector; its apply type is the
						// AmountType itself.
						this.txtNightly.Text = this._link.Adjustment.ToString("F2");
						this.ddlNightlyApply.SelectedValue = this._link.AdjustmentType;
						break;
				}
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Validate
			if (!this.ValidateChildren(ValidationConstraints.Enabled | ValidationConstraints.Visible))
			{
				ShowFormValidationError("Some data entered is incorrect.");
				// Setting None keeps the dialog open, since btnOK's own DialogResult of OK would
				// otherwise close it.
				this.DialogResult = DialogResult.None;
				return;
			}

			// Check if all rooms
			if (this.rbAllRooms.Checked)
			{
				// Every room except the last gets a fresh link added to the same collection after
				// its own is saved. With three rooms, link A takes room 1, then new links B and C
				// take rooms 2 and 3.
				foreach (Room room in this._rooms)
				{
					this.UpdateLink(room.ID);

					// Add a new link if not last room
					if (room != this._rooms[this._rooms.Count - 1])
					{
						this._link = ((PackageRoomLinkCollection)this._link.Parent).AddNew(Session.State.Token, this._link.PackageId);
					}
				}
			}
			else
			{
				// SelectedValue is the room ID, because ValueMember is "ID".
				this.UpdateLink((double)this.listRooms.SelectedValue);
			}
		}

		private void UpdateLink(double roomId)
		{
			this._link.ProductId = roomId;

			if (this.rbAdjustPerc.Checked)
			{
				this._link.AdjustmentType = AmountType.PercentageAdjust;
				// The entered percent is turned into a fraction, so "15" becomes 0.15, negated
				// when the sign shows "-".
				this._link.Adjustment = decimal.Parse(this.txtPerc.Text) / 100;
				if (this.updnPerc.Text == "-")
				{
					this._link.Adjustment *= -1;
				}
			}
			else if (this.rbAdjustFixed.Checked)
			{
				this._link.AdjustmentType = AmountType.FixedAdjust;
				this._link.Adjustment = decimal.Parse(this.txtFixed.Text);
				if (this.updnFixed.Text == "-")
				{
					this._link.Adjustment *= -1;
				}
			}
			else
			{
				// SelectedValue is the dictionary key, an AmountType of either FixedAfterTax or
				// FixedBeforeTax.
				this._link.AdjustmentType = (AmountType)this.ddlNightlyApply.SelectedValue;
				this._link.Adjustment = decimal.Parse(this.txtNightly.Text);
			}

			Save(this._link);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Cancel(this._link);
		}

		#endregion

		#region Particular Components Events

		private void PackageRoomLinkEdit_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Any close that leaves DialogResult as Cancel, the Cancel button included, reverts
			// the link.
			if (this.DialogResult == DialogResult.Cancel)
			{
				Cancel(this._link);
			}
		}

		private void AdjustmentAmount_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ValidateDecimalText(sender, e);
		}

		private static DialogResult ShowPackageRoomLinkEditForm(Business.PackageRoomLink link, Business.RoomCollection rooms, Control owner)
		{
			// Abort is returned only if ShowDialog never assigns a result.
			System.Windows.Forms.DialogResult result = DialogResult.Abort;

			// Apply or cancel the parent's edit only if there is a parent
			bool nested = (link.Parent != null);

			// Show form
			owner.Cursor = Cursors.WaitCursor;
			using (PackageRoomLinkEdit frm = new PackageRoomLinkEdit())
			{
				frm.Rooms = rooms;
				frm.SelectedLink = link;
				result = frm.ShowDialog(owner);

				// Save/cancel
				if (result == DialogResult.OK && nested == true)
				{
					// OK applies the parent edit; any other result cancels it, and both happen
					// only when a parent exists.
					link.Parent.ApplyEdit();
				}
				else if (nested)
				{
					link.Parent.CancelEdit();
				}
			}
			owner.Cursor = Cursors.Default;

			return result;
		}

		#endregion

		#endregion

		#region Static Properties

		public static DialogResult ShowPackageRoomLinkAdd(Business.PackageRoomLinkCollection roomLinks, double packageId, Business.RoomCollection rooms, Control owner)
		{
			// Start new edit for room link
			roomLinks.BeginEdit();

			// Add the link
			Business.PackageRoomLink link = roomLinks.AddNew(Session.State.Token, packageId);

			// Show custom dlg
			return ShowPackageRoomLinkEditForm(link, rooms, owner);
		}

		public static DialogResult ShowPackageRoomLinkEdit(Business.PackageRoomLink link, Business.RoomCollection rooms, Control owner)
		{
			// Start new edit for room link
			if (link.Parent != null)
			{
				// An edit is begun only when a parent exists, matching the nested check that later
				// applies or cancels it.
				link.Parent.BeginEdit();
			}

			// Show custom dlg
			return ShowPackageRoomLinkEditForm(link, rooms, owner);
		}

		#endregion
	}
}

/*
 * Shows the bookable items for one room as a stack of row controls. Each AddItemRow overload picks
 * the row control from the booking form's rate management option: QuickBookingRoomItem for rates
 * by room, QuickBookingRoomTypeItem otherwise. It docks the row at the bottom. Both overloads
 * share one first-row flag.
 */
using System.Windows.Forms;
using System.Data;

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.QuickBooking
{
	public class QuickBookingRoomPanel : UserControl
	{
		public enum ItemType { RateType, Package }
		
		
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.IContainer components = null;
		private QuickBookingForm _bookingForm;
		/// <summary>
		/// True until the first row is added by either overload, so exactly one row is initialised
		/// as the first.
		/// </summary>
		private bool _isFirstRow;
		/// <summary>
		/// Only stored and returned through RoomId.
		/// </summary>
		private double _roomId;



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(739, 25);
			this.panel1.TabIndex = 11;
			// 
			// QuickBookingResultPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.panel1);
			this.Name = "QuickBookingResultPanel";
			this.Size = new System.Drawing.Size(739, 25);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The booking form is kept so that each later row can read its RmoType and be given the
		/// form in InitItem.
		/// </summary>
		public QuickBookingRoomPanel(QuickBookingForm bookingForm, double roomId)
		{
			InitializeComponent();

			_isFirstRow = true;
			_bookingForm = bookingForm;
			_roomId = roomId;
		}

		public double RoomId
		{
			get { return _roomId; }
		}

		/// <summary>
		/// Passes the item kind to the row, which builds itself from a data row.
		/// </summary>
		public void AddItemRow(DataRow row, ItemType type)
		{
			if (_bookingForm.RmoType == QuickBookingForm.RateManagementOption.RatesByRoomInfoByRoom)
			{
				QuickBookingRoomItem item = new QuickBookingRoomItem();
				item.InitItem(_isFirstRow, row, _bookingForm, type);
				item.Dock = DockStyle.Bottom;
				this.Controls.Add(item);
			}
			else
			{
				QuickBookingRoomTypeItem item = new QuickBookingRoomTypeItem();
				item.InitItem(_isFirstRow, row, _bookingForm, type);
				item.Dock = DockStyle.Bottom;
				this.Controls.Add(item);
			}
			
			if (_isFirstRow)
			{
				_isFirstRow = false;
			}
		}

		/// <summary>
		/// Builds the row from a package and its room-rate data row; no ItemType is passed.
		/// </summary>
		public void AddItemRow(Package package, DataRow drRoomRate)
		{
			if (_bookingForm.RmoType == QuickBookingForm.RateManagementOption.RatesByRoomInfoByRoom)
			{
				QuickBookingRoomItem item = new QuickBookingRoomItem();
				item.InitItem(_isFirstRow, package, drRoomRate, _bookingForm);
				item.Dock = DockStyle.Bottom;
				this.Controls.Add(item);
			}
			else
			{
				QuickBookingRoomTypeItem item = new QuickBookingRoomTypeItem();
				item.InitItem(_isFirstRow, package, drRoomRate, _bookingForm);
				item.Dock = DockStyle.Bottom;
				this.Controls.Add(item);
			}

			if (_isFirstRow)
			{
				_isFirstRow = false;
			}
		}
	}
}

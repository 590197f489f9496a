/*
 * Provides a report filter with a booking-date picker, an optional "any booking date" checkbox,
 * and an arrival range whose from and to pickers the designer links through a range controller.
 * The properties read the pickers as date-only values. AllowNullBookingDate decides whether the
 * checkbox can make the booking date null. getFormDefaults and setFormDefaults round-trip all
 * three dates through one dash-separated string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	/// <summary>
	///  Reusable control for common filter options for PMS report screens:
	///	 - Booking Date
    /// </summary>
    public partial class ReportBookingFilter : PmsUserControl
	{

        public System.Nullable<System.DateTime> BookDate
        {
            get 
            {
                // Null only when nulls are allowed and the box is ticked; with nulls disallowed a
                // ticked box is ignored.
                if (_allowNullBookingDate && ckNoBookingDate.Checked)
                {
                    return null;
                }
                else
                {
                    return dateBookedBy.Value.Date;
                }
            }
            set
            {
                if (value == null && _allowNullBookingDate)
                {
                    ckNoBookingDate.Checked = true;
                    dateBookedBy.Enabled = false;
                    // The hidden picker is reset to today so a later untick starts from a current
                    // date.
                    dateBookedBy.Value = DateTime.Now.Date;
                }
                else
                {
                    ckNoBookingDate.Checked = false;
                    dateBookedBy.Enabled = true;
                    dateBookedBy.Value = value.Value;
                }
            }
        }

        public bool AllowNullBookingDate
        {
            get { return _allowNullBookingDate; }
            set
            {
                _allowNullBookingDate = value;
                // The box is hidden when false, since BookDate would ignore it.
                ckNoBookingDate.Visible = value;
            }
        }

		public DateTime StartDate
		{
			get { return dateFrom.Value.Date; }
			set { dateFrom.Value = value; }
		}

		public DateTime EndDate
		{
			get { return dateTo.Value.Date; }
			set { dateTo.Value = value.Date; }
		}

		public DatePair Dates
		{
			// Built fresh on each read.
			get { return new DatePair() { StartDate = this.StartDate, EndDate = this.EndDate }; }
		}

		public bool _allowNullBookingDate = true;

		public ReportBookingFilter()
		{
			InitializeComponent();
		}

		public ReportBookingFilter(IContainer container)
		{
			
			container.Add(this);
			InitializeComponent();
		}

		public string getFormDefaults()
		{
			// An empty first field means any booking date, e.g. "-9/5/2006-9/12/2006".
			return (ckNoBookingDate.Checked ? "" : dateBookedBy.Value.ToShortDateString()) 
                + "-" + dateFrom.Value.ToShortDateString() + "-" + dateTo.Value.ToShortDateString();
		}

		public void setFormDefaults(string defaults)
		{
			string[] parts = defaults.Split(new char[] { '-' });
            DateTime? bookingDate = null;
            DateTime start = DateTime.Parse(parts[1]);
            DateTime end = DateTime.Parse(parts[2]);
            dateFrom.Value = start.Date;
            dateTo.Value = end.Date;
            if (parts[0] == "")
            {
                // A change to Checked raises CheckedChanged, which disables the picker. The picker
                // is set two months before the arrival start, e.g. 9/5/2006 gives 7/5/2006.
                ckNoBookingDate.Checked = true;
                dateBookedBy.Value = start.AddMonths(-2);
            }
            else
            {
                bookingDate = DateTime.Parse(parts[0]);
                ckNoBookingDate.Checked = false;
                dateBookedBy.Value = bookingDate.Value.Date;
            }
		}

        private void ckNoBookingDate_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the picker enabled exactly while the box is unticked.
            dateBookedBy.Enabled = !ckNoBookingDate.Checked;
        }
       
	}
}

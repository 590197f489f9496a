namespace Norvedex.Pms.Client
{
	partial class ReportBookingFilter
	{
		private System.ComponentModel.IContainer components;
		private Norvedex.Common.UI.Win.XTableLayoutPanel tblFilter;
		private Norvedex.Common.UI.Win.XLabel lblBookedBy;
		private Norvedex.Common.UI.Win.XDateTimePicker dateBookedBy;
		private Norvedex.Common.UI.Win.XLabel lblDateFrom;
		private Norvedex.Common.UI.Win.XDateTimePicker dateFrom;
		private Norvedex.Common.UI.Win.XLabel lblDateTo;
		private Norvedex.Common.UI.Win.XDateTimePicker dateTo;
		private Norvedex.Common.UI.Win.DateRangeController dateRangeController;
		private System.Windows.Forms.CheckBox ckNoBookingDate;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tblFilter = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			this.lblBookedBy = new Norvedex.Common.UI.Win.XLabel();
			this.dateBookedBy = new Norvedex.Common.UI.Win.XDateTimePicker();
			this.lblDateFrom = new Norvedex.Common.UI.Win.XLabel();
			this.dateFrom = new Norvedex.Common.UI.Win.XDateTimePicker();
			this.lblDateTo = new Norvedex.Common.UI.Win.XLabel();
			this.dateTo = new Norvedex.Common.UI.Win.XDateTimePicker();
			this.dateRangeController = new Norvedex.Common.UI.Win.DateRangeController(this.components);
			this.ckNoBookingDate = new System.Windows.Forms.CheckBox();
			this.tblFilter.SuspendLayout();
			this.SuspendLayout();
			// 
			// tblFilter
			// 
			this.tblFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tblFilter.ColumnCount = 4;
			this.tblFilter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 99F));
			this.tblFilter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 116F));
			this.tblFilter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this.tblFilter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
			this.tblFilter.Controls.Add(this.lblBookedBy, 0, 0);
			this.tblFilter.Controls.Add(this.dateBookedBy, 1, 0);
			this.tblFilter.Controls.Add(this.lblDateFrom, 0, 1);
			this.tblFilter.Controls.Add(this.dateFrom, 1, 1);
			this.tblFilter.Controls.Add(this.lblDateTo, 2, 1);
			this.tblFilter.Controls.Add(this.dateTo, 3, 1);
			this.tblFilter.Controls.Add(this.ckNoBookingDate, 2, 0);
			this.tblFilter.Location = new System.Drawing.Point(0, 0);
			this.tblFilter.Margin = new System.Windows.Forms.Padding(0);
			this.tblFilter.Name = "tblFilter";
			this.tblFilter.RowCount = 2;
			this.tblFilter.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblFilter.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblFilter.Size = new System.Drawing.Size(360, 54);
			this.tblFilter.TabIndex = 0;
			// 
			// lblBookedBy
			// 
			this.lblBookedBy.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblBookedBy.AutoSize = true;
			this.lblBookedBy.Location = new System.Drawing.Point(0, 7);
			this.lblBookedBy.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblBookedBy.Name = "lblBookedBy";
			this.lblBookedBy.Size = new System.Drawing.Size(73, 13);
			this.lblBookedBy.TabIndex = 0;
			this.lblBookedBy.Text = "Booked as of:";
			this.lblBookedBy.UseMnemonic = false;
			this.lblBookedBy.UseTransparentPainting = false;
			// 
			// dateBookedBy
			// 
			this.dateBookedBy.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.dateBookedBy.BackColor = System.Drawing.Color.White;
			this.dateBookedBy.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dateBookedBy.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this.dateBookedBy.CalendarMonthBackground = System.Drawing.Color.White;
			this.dateBookedBy.CalendarTitleBackColor = System.Drawing.Color.FromArgb(210, 210, 255);
			this.dateBookedBy.CalendarTitleForeColor = System.Drawing.Color.Black;
			this.dateBookedBy.CalendarTrailingForeColor = System.Drawing.Color.Blue;
			this.dateBookedBy.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateBookedBy.Location = new System.Drawing.Point(102, 3);
			this.dateBookedBy.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dateBookedBy.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dateBookedBy.Name = "dateBookedBy";
			this.dateBookedBy.RangeSelect = false;
			this.dateBookedBy.Size = new System.Drawing.Size(104, 21);
			this.dateBookedBy.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
			this.dateBookedBy.TabIndex = 0;
			this.dateBookedBy.Text = "9/5/2006";
			this.dateBookedBy.Value = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
			// 
			// lblDateFrom
			// 
			this.lblDateFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblDateFrom.AutoSize = true;
			this.lblDateFrom.Location = new System.Drawing.Point(0, 34);
			this.lblDateFrom.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDateFrom.Name = "lblDateFrom";
			this.lblDateFrom.Size = new System.Drawing.Size(89, 13);
			this.lblDateFrom.TabIndex = 0;
			this.lblDateFrom.Text = "Arriving between:";
			this.lblDateFrom.UseMnemonic = false;
			this.lblDateFrom.UseTransparentPainting = false;
			// 
			// dateFrom
			// 
			this.dateFrom.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.dateFrom.BackColor = System.Drawing.Color.White;
			this.dateFrom.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dateFrom.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this.dateFrom.CalendarMonthBackground = System.Drawing.Color.White;
			this.dateFrom.CalendarTitleBackColor = System.Drawing.Color.FromArgb(210, 210, 255);
			this.dateFrom.CalendarTitleForeColor = System.Drawing.Color.Black;
			this.dateFrom.CalendarTrailingForeColor = System.Drawing.Color.Blue;
			this.dateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateFrom.Location = new System.Drawing.Point(102, 30);
			this.dateFrom.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dateFrom.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dateFrom.Name = "dateFrom";
			this.dateFrom.RangeSelect = false;
			this.dateFrom.Size = new System.Drawing.Size(104, 21);
			this.dateFrom.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
			this.dateFrom.TabIndex = 0;
			this.dateFrom.Text = "9/5/2006";
			this.dateFrom.Value = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
			// 
			// lblDateTo
			// 
			this.lblDateTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblDateTo.AutoSize = true;
			this.lblDateTo.Location = new System.Drawing.Point(215, 34);
			this.lblDateTo.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblDateTo.Name = "lblDateTo";
			this.lblDateTo.Size = new System.Drawing.Size(25, 13);
			this.lblDateTo.TabIndex = 2;
			this.lblDateTo.Text = "and";
			this.lblDateTo.UseMnemonic = false;
			this.lblDateTo.UseTransparentPainting = false;
			// 
			// dateTo
			// 
			this.dateTo.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.dateTo.BackColor = System.Drawing.Color.White;
			this.dateTo.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dateTo.CalendarForeColor = System.Drawing.SystemColors.ControlText;
			this.dateTo.CalendarMonthBackground = System.Drawing.Color.White;
			this.dateTo.CalendarTitleBackColor = System.Drawing.Color.FromArgb(210, 210, 255);
			this.dateTo.CalendarTitleForeColor = System.Drawing.Color.Black;
			this.dateTo.CalendarTrailingForeColor = System.Drawing.Color.Blue;
			this.dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTo.Location = new System.Drawing.Point(253, 30);
			this.dateTo.MaxDate = new System.DateTime(2096, 5, 22, 0, 0, 0, 0);
			this.dateTo.MinDate = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
			this.dateTo.Name = "dateTo";
			this.dateTo.RangeSelect = false;
			this.dateTo.Size = new System.Drawing.Size(104, 21);
			this.dateTo.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
			this.dateTo.TabIndex = 1;
			this.dateTo.Text = "9/5/2006";
			this.dateTo.Value = new System.DateTime(2006, 9, 5, 0, 0, 0, 0);
			// 
			// dateRangeController
			// 
			this.dateRangeController.AutoSlave = -1;
			this.dateRangeController.DateRange = 32767;
			this.dateRangeController.MasterDatePicker = this.dateFrom;
			this.dateRangeController.SlaveDatePicker = this.dateTo;
			// 
			// ckNoBookingDate
			// 
			this.ckNoBookingDate.AutoSize = true;
			this.tblFilter.SetColumnSpan(this.ckNoBookingDate, 2);
			this.ckNoBookingDate.Location = new System.Drawing.Point(218, 3);
			this.ckNoBookingDate.Name = "ckNoBookingDate";
			this.ckNoBookingDate.Size = new System.Drawing.Size(112, 17);
			this.ckNoBookingDate.TabIndex = 3;
			this.ckNoBookingDate.Text = "Any Booking Date";
			this.ckNoBookingDate.UseVisualStyleBackColor = true;
			this.ckNoBookingDate.CheckedChanged += new System.EventHandler(this.ckNoBookingDate_CheckedChanged);
			// 
			// ReportBookingFilter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoSize = true;
			this.Controls.Add(this.tblFilter);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ReportBookingFilter";
			this.Size = new System.Drawing.Size(360, 54);
			this.tblFilter.ResumeLayout(false);
			this.tblFilter.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Norvedex.Common;
using System.ComponentModel;
using System.Drawing;
using Norvedex.Common.Reporting;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.Client.ReportManagement.Controls;
using Norvedex.Pms.UI.Win;
using Log = Norvedex.Common.Log;

namespace Norvedex.Pms.Client 
{
	/// <summary>
	/// Reservation Report Form
	/// </summary>
	public partial class ReportReservation : ReportFormBase 
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private XRadioGroupBox grpSortBy;
		private XTableLayoutPanel tblSortBy;
		private XRadioButton rbGuest;
		private XRadioButton rbRoom;
		private XRadioButton rbStatus;
		private XRadioGroupBox grpGroupBy;
		private XTableLayoutPanel tblGroupBy;
		private XRadioButton rbMonth;
		private XRadioButton rbYear;
		private XGroupBox grpFilter;
		private XTableLayoutPanel tblButtons;
		private PmsTemplateButton btnOk;
		private XButton btnCancel;
		private ReportTypeRadioGroup reportTypes;
		private readonly List<TemplateType> _standardReports = new List<TemplateType>(new[] { 
       TemplateType.Report_Rez_Forecast, TemplateType.Report_Rez_ByArrivalStatus, TemplateType.Report_Rez_ByPaymentStatus, 
			 TemplateType.Report_Rez_ByBookingDateSum, TemplateType.Report_Rez_ByBookingDateDetail, TemplateType.Report_Rez_Group, TemplateType.Report_Rez_Balance});
		private readonly List<TemplateType> _comparisonReports = new List<TemplateType>(new[] { 
			 TemplateType.Report_Rez_Forecast, TemplateType.Report_Rez_ByBookingDateSum, TemplateType.Report_Rez_ByBookingDateDetail });
        
		private XRadioButton rbGroupName;
		private GroupBox grpReportType;
		private TableLayoutPanel tblReportType;
		private RadioButton rbStandard;
		private RadioButton rbComparison;


		
		private ReportFilterList filterStatus;
		private ReportDateFilter dateFilter;
		private ReportDateFilter comparisonDateFilter;
		private TableLayoutPanel tblPayInFull;
		private RadioButton rbNoBalanceDue;
		private RadioButton rbBalanceDue;
		private Label lblPayInFull;
		private RadioButton rbAll;


		/// <summary>
		/// Construct the form, setup initial data
		/// </summary>
		public ReportReservation() 
		{
			_intializing = true;

			InitializeComponent();

			this.reportTypes.ReportTypes = _standardReports.ToArray();

			this.reportTypes.Text = "Choose reports";
			this.dateFilter.StartDate = Common.Lib.GetThisMonthStart(DateTime.Now);
			this.dateFilter.EndDate = Common.Lib.GetThisMonthEnd(DateTime.Now);
			this.filterStatus.Text = "Status:";
			if (IsReallyDesignMode)
			{
				return;
			}
			grpSortBy.Enabled = false;
			filterStatus.SetFilters<string>(null);
			filterStatus.Enabled = false;
			btnOk.TemplateType = TemplateType.Report_Rez_Forecast;

			rbGuest.Tag = ReservationReportBase.SortBy.Guest;
			rbRoom.Tag = ReservationReportBase.SortBy.Room;
			rbStatus.Tag = ReservationReportBase.SortBy.Status;
			reportTypes.PropertyChanged += ReportTypesPropertyChanged;

			LoadFormPositions("ReportResevationPositions", Session.UserSettings);

			if (reportTypes.SelectedTemplate == TemplateType.None)
			{
				reportTypes.SelectedTemplate = TemplateType.Report_Rez_ByArrivalStatus;
				rbStandard.Checked = true;
			}

			_currentTemplate = reportTypes.SelectedTemplate;

			this._dateSave1 = this.dateFilter.EndDate;
			this._quickPick1 = this.dateFilter.QuickPick;
			this._dateSave2 = this.comparisonDateFilter.EndDate;
			this._quickPick2 = this.comparisonDateFilter.QuickPick;

			_intializing = false;
		}

		private DateTime _dateSave1;
		private string _quickPick1;
		private DateTime _dateSave2;
		private string _quickPick2;
		private readonly bool _intializing;
		private TemplateType _currentTemplate;

		private void ReportTypesPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			rbGroupName.Visible = false;
			rbGroupName.Enabled = false;
			if (e.PropertyName == "SelectedTemplate")
			{
				SetReportType();
			}
		}

		/// <summary>
		/// Set report type action
		/// </summary>
		private void SetReportType()
		{
			TemplateType t = reportTypes.SelectedTemplate;
			if (t == TemplateType.None)
			{
				t = TemplateType.Report_Rez_ByArrivalStatus;
			}

			if (_currentTemplate == TemplateType.Report_Rez_Balance && t != TemplateType.Report_Rez_Balance)
			{
				this.dateFilter.EndDate = this._dateSave1;
				this.dateFilter.QuickPick = this._quickPick1;
				this.comparisonDateFilter.EndDate = this._dateSave2;
				this.comparisonDateFilter.QuickPick = this._quickPick2;
				this.ResizeFilterGroup();
			}
			else if (_currentTemplate != TemplateType.Report_Rez_Balance && t == TemplateType.Report_Rez_Balance)
			{
				this._dateSave1 = this.dateFilter.EndDate;
				this._quickPick1 = this.dateFilter.QuickPick;
				this._dateSave2 = this.comparisonDateFilter.EndDate;
				this._quickPick2 = this.comparisonDateFilter.QuickPick;
				this.ResizeFilterGroup();
			}

			_currentTemplate = t;

			rbGroupName.Visible = false;
			rbGroupName.Enabled = false;
			
			switch (t)
			{
				case TemplateType.Report_Rez_ByArrivalStatus:
					grpSortBy.Enabled = true;
					grpGroupBy.Enabled = false;
					rbMonth.Text = "Month";
					rbYear.Text = "Year";
					filterStatus.SetFilters<Enum>(NameAttribute.GetValues(typeof(ReservationByStatus.Status)));
					filterStatus.Enabled = true;
					btnOk.TemplateType = TemplateType.Report_Rez_ByArrivalStatus;
					dateFilter.StartDateEnable = true;
					break;

				case TemplateType.Report_Rez_ByPaymentStatus:
					grpSortBy.Enabled = true;
					grpGroupBy.Enabled = false;
					rbMonth.Text = "Month";
					rbYear.Text = "Year";
					filterStatus.Enabled = true;
					filterStatus.SetFilters<Enum>(NameAttribute.GetValues(typeof(ReservationByPaymentStatus.Status)));
					btnOk.TemplateType = TemplateType.Report_Rez_ByPaymentStatus;
					dateFilter.StartDateEnable = true;
					break;

				case TemplateType.Report_Rez_Forecast:
					grpSortBy.Enabled = false;
					grpGroupBy.Enabled = false;
					rbMonth.Text = "Month";
					rbYear.Text = "Year";
					filterStatus.Enabled = false;
					filterStatus.SetFilters<string>(null);
					btnOk.TemplateType = TemplateType.Report_Rez_Forecast;
					dateFilter.StartDateEnable = true;
					break;

				case TemplateType.Report_Rez_ByBookingDateSum:
					grpSortBy.Enabled = false;
					grpGroupBy.Enabled = true;
					rbMonth.Text = "Month";
					rbYear.Text = "Year";
					filterStatus.Enabled = false;
					filterStatus.SetFilters<string>(null);
					btnOk.TemplateType = TemplateType.Report_Rez_ByBookingDateSum;
					dateFilter.StartDateEnable = true;
					break;

				case TemplateType.Report_Rez_ByBookingDateDetail:
					grpSortBy.Enabled = false;
					grpGroupBy.Enabled = true;
					rbMonth.Text = "Month";
					rbYear.Text = "Year";
					filterStatus.Enabled = false;
					filterStatus.SetFilters<string>(null);
					btnOk.TemplateType = TemplateType.Report_Rez_ByBookingDateDetail;
					dateFilter.StartDateEnable = true;
					break;

				case TemplateType.Report_Rez_Balance:
					if (!rbNoBalanceDue.Checked && !rbBalanceDue.Checked)
					{
						rbAll.Checked = true;
					}
					grpSortBy.Enabled = false;
					grpGroupBy.Enabled = true;
					rbGroupName.Visible = true;
					rbGroupName.Enabled = true;
					rbMonth.Text = "Status";
					rbYear.Text = "Month";
					rbGroupName.Text = "None";
					filterStatus.Enabled = true;
					filterStatus.SetFilters<Enum>(NameAttribute.GetValues(typeof(ReservationBalance.Status)), false);
					btnOk.TemplateType = TemplateType.Report_Rez_Balance;
					dateFilter.StartDateEnable = true;
					dateFilter.EndDate = DateTime.Now.Date;
					dateFilter.StartDate = DateTime.Now.Date.AddYears(-1);
					break;

				case TemplateType.Report_Rez_Group:
					grpSortBy.Enabled = false;
					grpGroupBy.Enabled = true;
					rbMonth.Text = "Month";
					rbYear.Text = "Year";
					rbGroupName.Visible = true;
					rbGroupName.Enabled = true;
					filterStatus.Enabled = false;
					filterStatus.SetFilters<string>(null);
					btnOk.TemplateType = TemplateType.Report_Rez_Group;
					dateFilter.StartDateEnable = true;
					break;

				default:
					throw new SwitchCaseNotFoundException(t);
			}
		}

		/// <summary>
		/// Take action on ok event
		/// </summary>
		private void BtnOkActivated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
		{
			try
			{
				PmsReportBase r;
				DatePair[] dates= rbStandard.Checked ? this.dateFilter.DateArray : new DatePair[] { this.dateFilter.Dates,  this.comparisonDateFilter.Dates};
				List<ReservationByStatus.Status> reservationStatusKeys;
				List<ReservationByPaymentStatus.Status> reservationPaymentStatusKeys;
				switch (reportTypes.SelectedTemplate)
				{
					case TemplateType.Report_Rez_ByArrivalStatus:
						if (!GetKeysFromFilter<ReservationByStatus.Status>(filterStatus, out reservationStatusKeys, false))
						{
							return;
						}
						ShowWordInformation();
						r = new ReservationByStatus(Session.State, dates, (ReservationReportBase.SortBy)grpSortBy.SelectedValue, reservationStatusKeys);
						break;

					case TemplateType.Report_Rez_ByPaymentStatus:
						if (!GetKeysFromFilter<ReservationByPaymentStatus.Status>(filterStatus, out reservationPaymentStatusKeys, false))
						{
							return;
						}
						ShowWordInformation();
						r = new ReservationByPaymentStatus(Session.State, dates, (ReservationReportBase.SortBy)grpSortBy.SelectedValue, reservationPaymentStatusKeys);
						break;

					case TemplateType.Report_Rez_Forecast:
						ShowWordInformation();
						r = new ReservationForecast(Session.State, dates);
						break;

					case TemplateType.Report_Rez_ByBookingDateSum:
						ShowWordInformation();
						r = new ReservationByBookingDateSummary(Session.State, dates, rbMonth.Checked);
						break;

					case TemplateType.Report_Rez_ByBookingDateDetail:
						ShowWordInformation();
						r = new ReservationByBookingDateDetail(Session.State, dates, rbMonth.Checked);
						break;

					case TemplateType.Report_Rez_Balance:
						List<ReservationBalance.Status> reservationBalanceKeys;
						if (!GetKeysFromFilter(filterStatus, out reservationBalanceKeys, false))
						{
							return;
						}
						ShowWordInformation();
						r = new ReservationBalance(Session.State, this.dateFilter.StartDate, this.dateFilter.EndDate, reservationBalanceKeys, this.rbNoBalanceDue.Checked? ReservationBalance.Filter.NoBalanceDue: this.rbBalanceDue.Checked? ReservationBalance.Filter.BalanceDue: ReservationBalance.Filter.All, this.rbYear.Checked?ReservationBalance.BalanceGrouping.ByMonth: this.rbMonth.Checked? ReservationBalance.BalanceGrouping.ByStatus: ReservationBalance.BalanceGrouping.None);
						break;

					case TemplateType.Report_Rez_Group:
						ShowWordInformation();
						ReservationByGroup.Grouping grouping = rbMonth.Checked ? ReservationByGroup.Grouping.Month : ReservationByGroup.Grouping.Year;
						if (rbGroupName.Checked)
						{
							grouping = ReservationByGroup.Grouping.Name;
						}
						r = new ReservationByGroup(Session.State, dates, grouping);
						break;
					default:
						throw new NorvedexReportTemplateTypeNotSupportedException(reportTypes.SelectedTemplate);
				}
				var template = e.Args.Template[TemplateFormat.Rtf];
				GenerateReport(r, template, r);
			}
			catch (ReportUtils.OfficeNotInstalledException ex)
			{
				Log.Error("Problem launching Word to view a report", ex);
				PmsForm.ShowError(this, Messages.GenericErrorTitle, Messages.WordNotInstalledForReportMessage);
			}
			catch (NorvedexReportTemplateTypeNotSupportedException ex)
			{
				Log.Error("Attempt to run unsupported report type", ex);
				PmsForm.ShowMessage(this, ex.Message);
			}
			catch (NorvedexReportException ex)
			{
				Log.Error("Problem while running report", ex);
				string message = string.Format("Attempt to run report failed because of a problem with the report definition.\nA trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.\n\nThe message returned from the report was: {0}", ex.Message);
				PmsForm.ShowMessage(this, message);
			}
			catch (Exception ex)
			{
				Log.Error("Problem while running report", ex);
				PmsForm.ShowMessage(this, "Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support.");
			}
		}

		public override void GenerateSample(Template template, params object[] list)
		{
			if (template == null)
			{

				Log.Debug(" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
				throw new ArgumentException(" Sample Report Not Available");
			}
			try
			{
				TemplateType type = (TemplateType)list[0];
				reportTypes.SelectedTemplate = type;
				DoShowWordInformation = false;
				ReportTemplateTag tag = new ReportTemplateTag();
				tag.Index = 0;
				tag.Template = template;
				BtnOkActivated(null, new ReportMgmtEventArgs<ReportTemplateTag>(tag));
			}
			catch(Exception ex)
			{
				Log.Debug("An error occured while generating ReservationReport "+ex.Message);
				throw new ArgumentException(" A Template Object must be passed as paramter to generate the Sample Report");
			}
		}
		/// <summary>
		/// Get default values
		/// </summary>
		public override SerializableDictionary getFormDefaults()
		{
			var fd = new SerializableDictionary();

			fd["reportType"] = reportTypes.SelectedTemplate.ToString();
			fd["date"] = dateFilter.GetFormDefaults();
			IList<string> selected = this.filterStatus.GetSelectedValues();
			string[] ss = new string[selected.Count];
			selected.CopyTo(ss, 0);
			fd["standard"] = this.rbStandard.Checked;
			fd["comparison"] = this.rbComparison.Checked;
			fd["comparisonDateFilter"] = this.comparisonDateFilter.GetFormDefaults();
			fd["filters"] = string.Join(",", ss);
			fd["groupBy"] = grpGroupBy.SelectedIndex;
			fd["sortBy"] = grpSortBy.SelectedIndex;
			fd["noBalanceDue"] = this.rbNoBalanceDue.Checked;
			fd["balanceDue"] = this.rbBalanceDue.Checked;
			fd["balanceAll"] = this.rbAll.Checked;
			return fd;
		}

		/// <summary>
		/// Set defaulkt values
		/// </summary>
		public override void setFormDefaults(SerializableDictionary defaults)
		{
			foreach (KeyValuePair<string, object> item in defaults.Data)
			{
				string key = item.Key;
				object value = item.Value;
				switch (key)
				{
					case "reportType":
						reportTypes.SelectedTemplate = (TemplateType)Enum.Parse(typeof(TemplateType), (string)value);
						SetReportType();
						break;
					case "date":
						dateFilter.SetFormDefaults((string)value);
						break;
					case "filters":
						filterStatus.SetSelectedValues(((string)value).Split(','));
						break;
					case "groupBy":
						grpGroupBy.SelectedIndex = (int)value;
						break;
					case "sortBy":
						grpSortBy.SelectedIndex = (int)value;
						break;
					case "standard":
						this.rbStandard.Checked = (bool)value;
						break;
					case "comparison":
						this.rbComparison.Checked = (bool)value;
						break;
					case "noBalanceDue":
						this.rbNoBalanceDue.Checked = (bool)value;
						break;
					case "balanceDue":
						this.rbBalanceDue.Checked = (bool)value;
						break;
					case "balanceAll":
						this.rbAll.Checked = (bool)value;
						break;
					case "comparisonDateFilter":
						this.comparisonDateFilter.SetFormDefaults((string)value);
						break;
				}
			}

			if (!rbBalanceDue.Checked && !rbNoBalanceDue.Checked)
			{
				rbAll.Checked = true;
			}
		}

		private void RbCheckedChanged(object sender, EventArgs e)
		{
			ResizeFilterGroup();
		}

		protected override void OnShown(EventArgs e)
		{
			ResizeFilterGroup();
			base.OnShown(e);
		}

		private void TusrnOnComparision(bool turnOn, bool force)
		{
			if (this._intializing)
			{
				return;
			}
			if (turnOn)
			{
				this.reportTypes.EnableSelectRadioButtons(_comparisonReports);
				if (!this.comparisonDateFilter.Visible)
				{
					this.comparisonDateFilter.Visible = true;
					this.comparisonDateFilter.StartDate = this.dateFilter.StartDate.AddYears(-1);
					this.comparisonDateFilter.EndDate = this.dateFilter.EndDate.AddYears(-1); 
					this.grpFilter.Height += this.comparisonDateFilter.Height;
					Size s = new Size(this.Width, this.Height + this.comparisonDateFilter.Height);
					this.MaximumSize = s;
					this.Size = s;
					this.MinimumSize = s;
				}
			}
			else
			{
				this.reportTypes.EnableSelectRadioButtons(this._standardReports);
				if (this.comparisonDateFilter.Visible && !this._intializing || force)
				{
					this.comparisonDateFilter.Visible = false;
					this.grpFilter.Height -= this.comparisonDateFilter.Height;
					Size s = new Size(this.Width, this.Height - this.comparisonDateFilter.Height);
					this.MinimumSize = s;
					this.Size = s;
					this.MaximumSize = s;
				}
			}
		}

		/// <summary>
		/// make the Pay in full Visible
		/// </summary>
		private void PasidInFullVisible(bool makeVisible, bool force)
		{
			if (this._intializing)
			{
				return;
			}
			if (!makeVisible)
			{
				if (this.tblPayInFull.Visible && !this._intializing || force)
				{
					this.tblPayInFull.Visible = false;
					this.grpFilter.Height -= this.tblPayInFull.Height;
					Point p = this.dateFilter.Location;
					p.Y -= this.tblPayInFull.Height;
					this.dateFilter.Location = p;
					Size s = new Size(this.Width, this.Height - this.tblPayInFull.Height);
					this.MinimumSize = s;
					this.Size = s;
					this.MaximumSize = s;
				}
			}
			if (makeVisible && !this.tblPayInFull.Visible)
			{
				this.tblPayInFull.Visible = true;
				this.grpFilter.Height += this.tblPayInFull.Height;
				Point p = this.dateFilter.Location;
				p.Y += this.tblPayInFull.Height;
				this.dateFilter.Location = p;
				Size s = new Size(this.Width, this.Height + this.tblPayInFull.Height);
				this.MaximumSize = s;
				this.Size = s;
				this.MinimumSize = s;
			}
		}

		private void ResizeFilterGroup()
		{
			if (_intializing)
			{
				return;
			}

			bool balanceDueReport = this.reportTypes.SelectedTemplate == TemplateType.Report_Rez_Balance;
			bool comparisonChosen = this.rbComparison.Checked;
			
			//size to a known size
			Point p = new Point(12, 14);
			
			//Set the visible items and while resetting the locations.
			//pay in full
			this.tblPayInFull.Visible = balanceDueReport;
			if (balanceDueReport)
			{
				this.tblPayInFull.Location = p;
				p.Y += this.tblPayInFull.Height + 7;
			}

			//Standard
			this.dateFilter.Location = p;
			p.Y += this.dateFilter.Height + 7;

			//Comparison
			this.comparisonDateFilter.Visible = comparisonChosen;
			if (comparisonChosen)
			{
				this.comparisonDateFilter.Location = p;
				p.Y += this.comparisonDateFilter.Height + 7;
				//Turn on the comparison reports
				this.reportTypes.EnableSelectRadioButtons(_comparisonReports);
			}
			else
			{
				this.reportTypes.EnableSelectRadioButtons(_standardReports);
			}

			//filter list
			this.filterStatus.Location = p;
			p.Y += this.filterStatus.Height + 7;

			int change = p.Y - this.grpFilter.Height;
			Size s = new Size(this.Width, this.Height + change);
			//Adjust the form size if necessary
			if (change < 0)
			{
				this.MinimumSize = s;
				this.MaximumSize = s;
				this.Size = s;
			}
			else if (change > 0)
			{
				this.MaximumSize = s;
				this.MinimumSize = s;
				this.Size = s;
			}
		}
	}
}

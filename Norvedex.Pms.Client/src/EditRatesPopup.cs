/*
 * Dialog that applies one set of changes to a list of rate-matrix selections: a rate change, a
 * minimum-stay change, a blackout status and, unless rates are managed by room, an availability
 * change, limited to a date range and chosen weekdays. ShowEditRatesPopup sets _fullselection
 * before Selections, because the Selections setter runs AddDataBindings, which reads that flag to
 * blank the date pickers. Radio buttons switch their paired inputs on and off through
 * _radioControls. On OK, control validation, the date check and TestAdjustedValues run in order,
 * and only then does a long operation build one RateMatrix.UpdateCriteria per selection and pass
 * each to RateMatrix.UpdateRates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class EditRatesPopup : PmsForm
    {
		/// <summary>
		/// Resolves to the name of the declaring class when the type is initialized.
		/// </summary>
		private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
		/// <summary>
		/// Lowest "Set to" amount allowed once any selection's rate type is available on the net
		/// rate.
		/// </summary>
		private static readonly decimal _minAmountForNetRate = 10M;
		/// <summary>
		/// For each layout panel, maps a radio button to the inputs that are enabled only while it
		/// is checked. Every panel whose radios are wired to RateRadio_CheckedChanged needs an
		/// entry, or the lookup there throws.
		/// </summary>
		private Dictionary<Panel, Dictionary<RadioButton, List<Control>>> _radioControls;
		private List<RateMatrixSelection> _selections;
        /// <summary>
        /// Current rates of the selected cells. When non-null, TestAdjustedValues checks decreases
        /// against each of them.
        /// </summary>
        private List<decimal> _selectedAdjustedValues;
		/// <summary>
		/// When true, the minimum rate comes from the EvdaRiaMinimumRoomRate distribution setting
		/// instead of zero.
		/// </summary>
		private bool _bbwebRate = false;
		/// <summary>
		/// When true, AddDataBindings blanks both date pickers, and OK is refused until each has
		/// been opened or given a full date.
		/// </summary>
		protected bool _fullselection = false;
		/// <summary>
		/// Culture used to parse typed dates; taken from the current culture on first use.
		/// </summary>
		private System.Globalization.CultureInfo _info = null;

		/// <summary>
		/// Setting this binds the grid and widens the date pickers, so set it once and after
		/// _fullselection.
		/// </summary>
		public List<RateMatrixSelection> Selections
		{
			get
			{
				return _selections;
			}
			set
			{
				_selections = value;
				AddDataBindings();
			}
		}

        public bool IsBBWebRate
        {
            get { return _bbwebRate; }
            set { _bbwebRate = value; }
        }

        public List<decimal> SelectedAdjustedValues
        {
            get { return _selectedAdjustedValues; }
            set { _selectedAdjustedValues = value; }
        }

		public EditRatesPopup()
		{
			InitializeComponent();
			gridSelection.User = Session.UserSettings;
			gridSelection.ParentForm = Name;

			// Fixes visual studio save issue for the domain updown control
			updnRateAdjustFixed.SelectedIndex = 0;
			updnRateAdjustPerc.SelectedIndex = 0;

            // The object cast compares by reference, skipping any overloaded == on the user type.
            if ((object)Session.ActiveUser != null)
            {
                LoadFormPositions("EditRatesPopupPositions", Session.UserSettings);
            }
			// By-room mode hides availability, stretches the blackout group across the freed width
			// and puts its three radios on one row. grpAvailability.Right still gives the designer
			// bounds after hiding.
			if (Session.State.Server.RateManagementType == ManagementType.ByRoom)
			{
				// Hide the Availability Box
				grpAvailability.Visible = false;
				flowBlackout.FlowDirection = FlowDirection.LeftToRight;

				// Resize and move the Blackout control
				grpBlackout.Width = grpAvailability.Right - grpBlackout.Left;
				flowBlackout.SetFlowBreak(rbBlackout, false);
				flowBlackout.SetFlowBreak(rbBlackoutNoChange, false);
				flowBlackout.SetFlowBreak(rbBlackoutOpen, false);
			}
			else
			{
				// Fixed size keeps the blackout group level with the availability group beside it.
				grpBlackout.AutoSize = false;
			}
			// Fits the form to the bottom of the blackout group plus the title bar, the OK button
			// and 24 pixels of margin.
			Height = grpBlackout.Bottom + SystemInformation.CaptionHeight + btnOK.Height + 24;

			_radioControls = new Dictionary<Panel, Dictionary<RadioButton, List<Control>>>();
			Dictionary<RadioButton, List<Control>> radioControls = new Dictionary<RadioButton, List<Control>>();
			radioControls.Add(rbRateSet, new List<Control>(new Control[] { updnRateAmount }));
			radioControls.Add(rbRateAdjustPerc, new List<Control>(new Control[] { updnRateAdjustPerc, txtRateAdjustPerc }));
			radioControls.Add(rbRateAdjustFixed, new List<Control>(new Control[] { updnRateAdjustFixed, txtRateAdjustFixed }));
			_radioControls.Add(tblUpdateRate, radioControls);

			radioControls = new Dictionary<RadioButton, List<Control>>();
			radioControls.Add(rbMinStayAdjust, new List<Control>(new Control[] { updnMinStayAdjust }));
			_radioControls.Add(tblMinStay, radioControls);

			radioControls = new Dictionary<RadioButton, List<Control>>();
			radioControls.Add(rbAvailabilityFixed, new List<Control>(new Control[] { updnAvailailityFixed }));
			_radioControls.Add(tblAvailability, radioControls);

			// The designer checks the "No change" radios before attaching handlers, so one call
			// per panel disables the inputs of the unchecked radios.
			RateRadio_CheckedChanged(this.rbRateNoChange, new EventArgs());
			RateRadio_CheckedChanged(this.rbMinStayNoChange, new EventArgs());
			RateRadio_CheckedChanged(this.rbAvailabilityNoChange, new EventArgs());
		}

		/// <summary>
		/// Shares the current selections with form controls
		/// </summary>
		private void AddDataBindings()
		{
			gridSelection.AutoGenerateColumns = false; // the designer's columns only
			gridSelection.DataSource = _selections;
			bool anyNetRate = false;
			// The designer starts dateFrom at 9998-12-31 and dateTo at 1753-01-01, so the first
			// selection moves both. Selections Jan 3–9 and Jan 1–5 end with From = Jan 1 and To =
			// Jan 9. The bound is set before Value so the value stays in range.
			foreach (RateMatrixSelection selection in _selections)
			{
				if (selection.StartDate < dateFrom.Value)
				{
					dateFrom.MinDate = selection.StartDate;
					dateFrom.Value = selection.StartDate;
				}
				if (selection.EndDate > dateTo.Value)
				{
					dateTo.MaxDate = selection.EndDate;
					dateTo.Value = selection.EndDate;
				}
				if (selection.RateType.IsAvailableOnNetRate)
				{
					anyNetRate = true;
				}
			}
			// Each picker's bound follows the other's value, keeping From no later than To while
			// the user edits.
			dateFrom.DataBindings.Add("MaxDate", dateTo, "Value");
			dateTo.DataBindings.Add("MinDate", dateFrom, "Value");

			// Disable days of week checkboxes if narrow range < one week
			if (dateTo.Value.Date.Subtract(dateFrom.Value.Date).Days < 7)
			{
				// This disables the whole group, pickers included. A range of Jan 1 to Jan 6 (5
				// days) lands here.
				grpNarrowSel.Enabled = false;
			}

			// A custom format of one space shows an empty picker. DropDown or a fully typed date
			// restores the short format.
			if (_fullselection)
			{
				dateTo.Format = DateTimePickerFormat.Custom;
				dateTo.CustomFormat = " ";
				dateTo.ExpandCalendarPreview += DropDown;
				dateTo.TextChanged += TextChanged;
				dateFrom.Format = DateTimePickerFormat.Custom;
				dateFrom.CustomFormat = " ";
				dateFrom.ExpandCalendarPreview += DropDown;
				dateFrom.TextChanged += TextChanged;
			}

			updnMinStayAdjust.Maximum = Session.State.Distribution.MaxLengthOfStay;

			if (anyNetRate)
				updnRateAmount.Minimum = _minAmountForNetRate;
		}

		/// <summary>
		/// Parses the text exactly against the culture's short date pattern. Only a complete date
		/// sets Value and restores normal display, so partly typed text leaves the picker
		/// blank-formatted.
		/// </summary>
		private void TextChanged(object sender, System.EventArgs e)
		{
			XDateTimePicker picker = sender as XDateTimePicker;
			if (picker.CustomFormat != null)
			{
				if (_info == null)
				{
					_info = System.Globalization.CultureInfo.CurrentCulture;
				}

				System.DateTime dateTime;
				if (System.DateTime.TryParseExact(picker.Text, _info.DateTimeFormat.ShortDatePattern, _info, System.Globalization.DateTimeStyles.AssumeLocal, out dateTime))
				{
					picker.Value = dateTime;
					DropDown(sender);
					picker.TextChanged -= TextChanged;
				}
			}
		}

		/// <summary>
		/// The CustomFormat check makes this act once. It restores the Short format, which is what
		/// lets btnOk_Click pass its date check, and detaches both handlers.
		/// </summary>
		private void DropDown(object sender)
		{
			XDateTimePicker picker = sender as XDateTimePicker;
			if (picker.CustomFormat != null)
			{
				picker.CustomFormat = null;
				picker.Format = DateTimePickerFormat.Short;
				picker.ExpandCalendarPreview -= DropDown;
				picker.TextChanged -= TextChanged;
			}
		}

		/// <summary>
		/// Any failed check leaves the dialog open with a message. Only a completed update sets
		/// DialogResult to OK.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			string error;
			Cursor = Cursors.WaitCursor;
			// Assigned inside the delegate and read after BeginLongOperation returns.
			RateType RackRate = null;

			// Only enabled, visible controls are validated, so inputs of unchecked radios and the
			// hidden availability group skip their Validating handlers.
			if (!ValidateChildren(ValidationConstraints.Enabled | ValidationConstraints.Visible))
			{
				error = "Some data entered is incorrect.";
				MessageBox.Show(error, "Validation failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else if (dateTo.Format == DateTimePickerFormat.Custom || dateFrom.Format == DateTimePickerFormat.Custom)
			{
				error = "Please select a date range.";
				MessageBox.Show(error, "Validation failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            else 
            {
                if (_selectedAdjustedValues != null)
                {
                    string validationText = TestAdjustedValues();
                    if (!string.IsNullOrEmpty(validationText))
                    {
                        ShowFormValidationError(validationText);
                        Cursor = Cursors.Default;
                        return;
                    }
                }

				ThreadStart start = delegate()
				{
					// The value decides the weekday/weekend split: null means none, and true means
					// the weekday pass of a revert.
					Dictionary<RateMatrixSelection, bool?> selectedRates = new Dictionary<RateMatrixSelection, bool?>();
					foreach (RateMatrixSelection selection in _selections)
					{
						selectedRates.Add(selection, rbRateRevert.Checked ? (bool?)true : null);
					}
					// If the revert option is selected, set the starting rate to false...
					if (rbRateRevert.Checked)
					{
						// A revert sends each selection twice: true for weekdays with the weekday
						// base rate, and false on a clone for weekend days with the weekend rate.
						// The clone gives the dictionary a second key.
						foreach (RateMatrixSelection selection in _selections)
						{
							selectedRates.Add(selection.Clone(), false);
						}
					}
					foreach (RateMatrixSelection selection in selectedRates.Keys)
					{
						// NOTE: The applied date range cannot exceed selection range
						DateTime fromDate = selection.StartDate < dateFrom.Value ? dateFrom.Value : selection.StartDate;
						DateTime toDate = selection.EndDate > dateTo.Value ? dateTo.Value : selection.EndDate;

						RateMatrix.UpdateCriteria criteria = new RateMatrix.UpdateCriteria(Session.State.Token, fromDate, toDate, selection.RoomType.ID, selection.RateType.ID);
						SetSelectedDays(criteria, selectedRates[selection]);
						SetRateChange(criteria, selection.BaseRate, selectedRates[selection]);
						SetMinStayChange(criteria, selection);
						SetBlackoutChange(criteria);
						// Hidden availability (by-room mode) leaves availability out of the
						// criteria.
						if (grpAvailability.Visible)
						{
							SetAvailabilityChange(criteria);
						}
						RateMatrix.UpdateRates(criteria);
						// Keeps the first rack rate type seen, for the message shown after the
						// update.
						if (RackRate == null && selection.RateType.IsRackRate)
						{
							RackRate = selection.RateType;
						}
					}
				};

				BeginLongOperation(start);

				if (RackRate != null && RateType.IsNetRateEnabled)
				{
					InfoBoxWithMemory.ShowDialog(this, "Rack Rate changed", "If this rate change also applies to BedandBreakfast.com Online Reservations, please make sure to copy your changes to your BedandBreakfast.com rate.", "ShowEvdaRiaRate", Session.UserSettings, MessageBoxButtons.OK);
				}

				DialogResult = DialogResult.OK;
			}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Returns an empty string when the change is allowed, or an error message when not. "Set
		/// to" is compared directly. Only "-" adjustments are checked against each current value,
		/// so increases, revert and no change never fail.
		/// </summary>
		private string TestAdjustedValues()
		{
            bool testFailure = false;
			string errorText = "";
			decimal testValue, minRate;

			if (_bbwebRate)
			{
				// Ensure is called with a 10.00 default before Get reads the setting.
				MetaAttribute.Ensure(Session.State.Token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate", 10.00M);
				minRate = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate").NumberValue.Value;
			}
			// otherwise the minimum rate must be 0 or greater
			else
			{
				minRate = 0;
			}

			if (rbRateSet.Checked)
			{
				if (updnRateAmount.Value < minRate)
				{
					testFailure = true;
				}
			}
			else if (rbRateAdjustPerc.Checked)
			{
				if (updnRateAdjustPerc.Text == "-")
				{
					// "15" with "-" gives -0.15, so a current 100 tests as 100 + 100 × -0.15 = 85.
					testValue = decimal.Parse(txtRateAdjustPerc.Text) / 100 * -1;
					foreach (decimal adjustedValue in _selectedAdjustedValues)
					{
						if ((adjustedValue + adjustedValue * testValue) < minRate)
						{
							testFailure = true;
							break;
						}
					}
				}
			}
			else if (rbRateAdjustFixed.Checked)
			{
				if (updnRateAdjustFixed.Text == "-")
				{
					// "20" with "-" tests a current 100 as 100 - 20 = 80.
					testValue = decimal.Parse(txtRateAdjustFixed.Text);
					foreach (decimal adjustedValue in _selectedAdjustedValues)
					{
						if ((adjustedValue - testValue) < minRate)
						{
							testFailure = true;
							break;
						}
					}
				}
			}

			if(testFailure) 
			{
				if(_bbwebRate) 
				{
					// The minimum is shown as "$#0.00", so 10 becomes "$10.00".
					errorText = String.Format(Messages.AdjustedRatesBelowEvdaRiaError, minRate.ToString("$#0.00"));
				}
				else 
				{
					errorText = Messages.AdjustedRatesTooLowError;
				}
			}

			return errorText;
		}
	
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Cancel();
		}

		/// <summary>
		/// Both the radio being unchecked and the one being checked raise this. Each call
		/// recomputes the whole panel, enabling each mapped input only while its radio is checked.
		/// Senders outside a Panel are ignored.
		/// </summary>
		private void RateRadio_CheckedChanged(object sender, EventArgs e)
		{
			Panel parent = ((RadioButton)sender).Parent as Panel;
			if (parent == null)
				return;
			Dictionary<RadioButton, List<Control>> radioControls = _radioControls[parent];
			foreach (RadioButton radio in radioControls.Keys)
			{
				foreach (Control control in radioControls[radio])
					control.Enabled = radio.Checked;
			}
		}

		private void SetSelectedDays(RateMatrix.UpdateCriteria criteria, bool? filterOutWeekends)
		{
			// Starts empty and ORs in one flag per checked weekday box.
			criteria.ApplyToDays = DaysInWeek.None;
			if (cbMonday.Checked)
				criteria.ApplyToDays |= DaysInWeek.Monday;
			if (cbTuesday.Checked)
				criteria.ApplyToDays |= DaysInWeek.Tuesday;
			if (cbWednesday.Checked)
				criteria.ApplyToDays |= DaysInWeek.Wednesday;
			if (cbThursday.Checked)
				criteria.ApplyToDays |= DaysInWeek.Thursday;
			if (cbFriday.Checked)
				criteria.ApplyToDays |= DaysInWeek.Friday;
			if (cbSaturday.Checked)
				criteria.ApplyToDays |= DaysInWeek.Saturday;
			if (cbSunday.Checked)
				criteria.ApplyToDays |= DaysInWeek.Sunday;

			// With WeekendDays Sat|Sun and WeekdayDays Mon–Fri, true keeps only the checked
			// weekdays and false keeps only the checked Saturday and Sunday.
			if (filterOutWeekends != null)
			{
				if (filterOutWeekends.Value)
				{
					criteria.ApplyToDays = (criteria.ApplyToDays ^ Session.State.Property.WeekendDays) & Session.State.Property.WeekdayDays;
				}
				else
				{
					criteria.ApplyToDays = (criteria.ApplyToDays ^ Session.State.Property.WeekdayDays) & Session.State.Property.WeekendDays;
				}
			}
		}

		/// <summary>
		/// Percent input is stored as a fraction and "-" makes the amount negative: "15" becomes
		/// -0.15, and a fixed "20" becomes -20. Revert needs a non-null useWeekdayRate, which
		/// btnOk_Click supplies only when revert is checked.
		/// </summary>
		private void SetRateChange(RateMatrix.UpdateCriteria criteria, BaseRate baseRate, bool? useWeekdayRate)
		{
			if (rbRateSet.Checked)
			{
				criteria.RateChange = RateMatrix.RateChange.Fixed;
				criteria.RateAmount = updnRateAmount.Value;
			}
			else if (rbRateAdjustPerc.Checked)
			{
				criteria.RateChange = RateMatrix.RateChange.AdjustPercent;
				criteria.RateAmount = decimal.Parse(txtRateAdjustPerc.Text) / 100;
				if (updnRateAdjustPerc.Text == "-")
				{
					criteria.RateAmount *= -1;
				}
			}
			else if (rbRateAdjustFixed.Checked)
			{
				criteria.RateChange = RateMatrix.RateChange.AdjustFixed;
				criteria.RateAmount = decimal.Parse(txtRateAdjustFixed.Text);
				if (updnRateAdjustFixed.Text == "-")
				{
					criteria.RateAmount *= -1;
				}
			}
			else if (rbRateRevert.Checked)
			{
				criteria.RateChange = RateMatrix.RateChange.Fixed;
				criteria.RateAmount = useWeekdayRate.Value ? baseRate.WeekdayRate : baseRate.WeekendRate;
			}
			else
			{
				criteria.RateChange = RateMatrix.RateChange.None;
			}
		}

		private void SetMinStayChange(RateMatrix.UpdateCriteria criteria, RateMatrixSelection selection)
		{
			if (rbMinStayAdjust.Checked)
			{
				criteria.MinimumStayChange = RateMatrix.MinimumStayChange.Fixed;
				// The cast truncates any fraction in the spinner value.
				criteria.MinimumStayAmount = (int)updnMinStayAdjust.Value;
			}
			else if (rbMinStayRevert.Checked)
			{
				criteria.MinimumStayChange = RateMatrix.MinimumStayChange.Fixed;
				// Revert takes the minimum stay from the selection's own base rate.
				criteria.MinimumStayAmount = selection.BaseRate.MinimumStay;
			}
			else
			{
				criteria.MinimumStayChange = RateMatrix.MinimumStayChange.None;
			}
		}

		/// <summary>
		/// Maps the blackout radios to the status change, with "No change" as None.
		/// </summary>
		private void SetBlackoutChange(RateMatrix.UpdateCriteria criteria)
		{
			if (this.rbBlackout.Checked)
			{
				criteria.StatusChange = RateMatrix.StatusChange.Blackout;
			}
			else if (this.rbBlackoutOpen.Checked)
			{
				criteria.StatusChange = RateMatrix.StatusChange.Open;
			}
			else
			{
				criteria.StatusChange = RateMatrix.StatusChange.None;
			}
		}

		/// <summary>
		/// "All Rooms Available" maps to MaxAvailable, a fixed count to Fixed with the spinner
		/// value.
		/// </summary>
		private void SetAvailabilityChange(RateMatrix.UpdateCriteria criteria)
		{
			if (rbAvailabilityFixed.Checked)
			{
				criteria.AvailableChange = RateMatrix.AvailableChange.Fixed;
				criteria.AvailableAmount = (int)updnAvailailityFixed.Value;
			}
			else if (rbAvailabilityAll.Checked)
			{
				criteria.AvailableChange = RateMatrix.AvailableChange.MaxAvailable;
			}
			else
			{
				criteria.AvailableChange = RateMatrix.AvailableChange.None;
			}
		}

		/// <summary>
		/// Both adjustment boxes use ValidateDecimalText, which the later decimal.Parse calls rely
		/// on.
		/// </summary>
		private void txtRateAdjustPerc_Validating(object sender, CancelEventArgs e)
		{
			ValidateDecimalText(sender, e);
		}

		private void txtRateAdjustFixed_Validating(object sender, CancelEventArgs e)
		{
			ValidateDecimalText(sender, e);
		}

		private void rbBlackout_CheckedChanged(object sender, EventArgs e)
		{
			// Blacking out disables the availability choices.
			grpAvailability.Enabled = !rbBlackout.Checked;
		}

		/// <summary>
		/// _fullselection is set before Selections because the setter reads it. The dialog is
		/// disposed before the owner's cursor is restored.
		/// </summary>
		public static DialogResult ShowEditRatesPopup(List<RateMatrixSelection> selection, Control owner, List<decimal> selectedValues, bool isBBWebRate, bool fullselection)
		{
			DialogResult result = DialogResult.Abort;
			owner.Cursor = Cursors.WaitCursor;
			using (EditRatesPopup popup = new EditRatesPopup())
			{
				popup._fullselection = fullselection;
				popup.Selections = selection;
                popup.SelectedAdjustedValues = selectedValues;
				popup.IsBBWebRate = isBBWebRate;
				result = popup.ShowDialog(owner);
			}
			owner.Cursor = Cursors.Default;
			return result;
		}
		
	}
}

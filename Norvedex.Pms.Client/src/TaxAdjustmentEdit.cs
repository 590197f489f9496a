/*
 * Shows a modal dialog for adding or editing one rate period of a Tax. A period has an amount (a
 * percentage or a fixed value with a calculation type) and optional start and end dates.
 * ShowTaxAdjustmentEdit builds the form and sets Tax and then TaxRate; each setter runs
 * DefaultSettings to fill the controls. It then shows the dialog and hands back DatePair when the
 * result is OK. On OK, btnOK_Click reads the amount through GetAmountType and builds nullable
 * dates. It asks about reset or overlap, then replaces the edited rate on the Tax by deleting it
 * and adding the new period.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Entities;
using Norvedex.Pms.UI.Win;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    public class TaxAdjustmentEdit : PmsForm
    {
        /// <summary>
        /// The tax whose periods are changed. btnOK_Click calls it without a null check on every
        /// path except both-bounds-open, so it must be set before the user clicks OK.
        /// </summary>
        private Tax _tax;

        public Tax Tax
        {
            get { return _tax; }
            set
            {
                // Each setter reapplies all defaults. ShowTaxAdjustmentEdit sets Tax first and
                // TaxRate second, so an edited rate's values replace the tax's base amounts.
                _tax = value;
                DefaultSettings();
            }
        }

        /// <summary>
        /// Filled only in btnOK_Click, and only when a rate is added or replaced;
        /// ShowTaxAdjustmentEdit passes it back to the caller on OK.
        /// </summary>
        private readonly DatePair _datePair = new DatePair();
        public DatePair DatePair { get { return _datePair; } }


        /// <summary>
        /// Null means add mode. Otherwise it is the rate being edited; it is deleted and replaced
        /// on save if any value changed.
        /// </summary>
        private TaxRateInformation _taxRate;
        public TaxRateInformation TaxRate
        {
            get { return _taxRate; }
            set
            {
                _taxRate = value;
                DefaultSettings();
            }
        }

        /// <summary>
        /// DefaultSettings is not called here, so the amount and date controls keep their designer
        /// values until Tax or TaxRate is assigned.
        /// </summary>
        public TaxAdjustmentEdit()
        {
            InitializeComponent();
            LoadFormPositions( "TaxAdjustmentEditPositions", Session.UserSettings );
        }


        /// <summary>
        /// Fills every control from _taxRate if one is set, else from _tax's base values, else from
        /// fixed defaults. With no rate, both date bounds are set to specific dates (today and
        /// tomorrow); with a rate, each bound is open or set to match that rate.
        /// </summary>
        private void DefaultSettings()
        {
            //Initialize Fixed Tax Amount Selections
            rbFixed.Tag = AmountType.FixedAdjust;
            rbPercent.Tag = AmountType.PercentageAdjust;
            ddlFixedType.DisplayMember = "Value";
            ddlFixedType.ValueMember = "Key";
            // The data source is reassigned on every call, which resets the list's selection;
            // SetTaxAmount later in this method selects the calculation again.
            ddlFixedType.DataSource = NameAttribute.GetValues( typeof (TaxCalculation) );

            // DefaultSettings runs from both the Tax and TaxRate setters. Adding these bindings a
            // second time would throw, because a property can be bound only once.
            if (!_alreadyBound)
            {
                _alreadyBound = true;
                txtPercent.DataBindings.Add("Enabled", rbPercent, "Checked");
                txtFixed.DataBindings.Add("Enabled", rbFixed, "Checked");
                ddlFixedType.DataBindings.Add("Enabled", rbFixed, "Checked");
            }

            //Set defaults for add and edit
            if (_taxRate == null)
            {
                // Add mode with no tax: a 2% percentage with TaxCalculation.Once, shown as
                // "2.0000" in the percent box.
                if (_tax == null)
                {
                    // With no tax and no rate, a new rate defaults to 2% after lodging.
                    SetTaxAmount(AmountType.PercentageAdjust, 0.02m, TaxCalculation.Once);
                }
                else
                {
                    // Add mode for an existing tax starts from that tax's base amount, type and
                    // calculation.
                    SetTaxAmount(_tax.BaseAmountType, _tax.BaseAmount, _tax.BaseCalculation);
                }

                // A new period defaults to today through tomorrow, both as specific dates rather
                // than open bounds.
                dateStart.Value = DateTime.Now.Date;
                rbStartDate.Checked = true;
                dateEnd.Value = DateTime.Now.Date.AddDays(1);
                rbEndDate.Checked = true;
            }
            else
            {
                // Edit mode shows the rate's own amount, type and calculation, then mirrors each
                // date bound: a null date checks the open option.
                SetTaxAmount(_taxRate.AmountType, _taxRate.Amount, _taxRate.Calculation);

                if (TaxRate.StartDate != null)
                {
                    dateStart.Value = (DateTime)TaxRate.StartDate;
                    rbStartDate.Checked = true;
                }
                else
                {
                    // When the bound is open, the hidden picker is still preset to a future date.
                    // If the user later picks a date, the start then falls before the end preset
                    // on line 107.
                    dateStart.Value = DateTime.Now.Date.AddDays(1);
                    rbStartofTime.Checked = true;
                }

                if (TaxRate.EndDate != null)
                {
                    dateEnd.Value = (DateTime)TaxRate.EndDate;
                    rbEndDate.Checked = true;
                }
                else
                {
                    // The preset sits one day after the open-start preset of tomorrow, so picking
                    // "This date" on both sides starts with a one-day gap.
                    dateEnd.Value = DateTime.Now.Date.AddDays(2);
                    rbEndofTime.Checked = true;
                }
            }
        }

        /// <summary>
        /// Writes one amount into both boxes and selects the calculation and radio button. Example:
        /// 12.5 fixed shows "12.50" in the fixed box and "1250.0000" in the percent box; -0.02
        /// shows as "2.0000".
        /// </summary>
        private void SetTaxAmount(AmountType amountType, decimal amount, TaxCalculation calculation)
        {
            // This reverses the division in GetAmountType, so 0.02 shows as "2.0000". Both boxes
            // are filled so that switching the radio button shows the same amount. Math.Abs drops
            // any sign.
            txtPercent.Text = (Math.Abs(amount)*100).ToString( "F4" );
            txtFixed.Text = Math.Abs(amount).ToString("F2");
            // Both SelectedItem and SelectedValue are set, so the selection can match either the
            // item or its key in the bound list.
            ddlFixedType.SelectedItem = calculation;
            ddlFixedType.SelectedValue = calculation;
            // Any AmountType other than the two handled leaves both radio buttons as they were.
            switch (amountType)
            {
                case AmountType.PercentageAdjust:
                    rbPercent.Checked = true;
                    break;
                case AmountType.FixedAdjust:
                    rbFixed.Checked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Validates the input, asks for confirmation of a reset or overlap, and applies the change
        /// to _tax. Any accumulated message keeps the dialog open with a validation error instead
        /// of saving.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal amount;
            AmountType amountType;
            TaxCalculation calculation;
            // The message is empty on success, or holds error text that ends with a space so the
            // confirmation messages below can be appended.
            string message = GetAmountType(out amount, out amountType, out calculation);
            // Date drops any time part. A null bound means the period is open on that side
            // ("Earliest date" or "Indefinitely").
            DateTime? startDate = rbStartofTime.Checked ? null: (DateTime?)dateStart.Value.Date;
            DateTime? endDate = rbEndofTime.Checked ? null: (DateTime?)dateEnd.Value.Date;

            // When both bounds are open, the whole tax is reset. If the user answers No, the
            // appended message blocks the save and the dialog stays open.
            if (startDate == null && endDate == null)
            {
                // The reset warning replaces the overlap check; with both bounds open,
                // DoesTaxPeriodOverlap is not called.
                if (ShowDefaultYesNoWarning("Reset all Taxes",
                    "Selecting no From or Through date resets tax completely (including base amounts)."
                    + "  Is this what you want?") == DialogResult.No)
                    message += "Set a start or through date.";
            }
            else if (_tax.DoesTaxPeriodOverlap(startDate, endDate, amount, amountType, calculation, _taxRate != null))
            {
                // Answering No adds to the message instead of returning, so any amount error from
                // GetAmountType is shown in the same validation error.
                if(ShowDefaultYesNoWarning("Tax Period Overlaps","The dates selected will overwrite other tax rate periods.  Is this what you want?") == DialogResult.No)
                    message += "Tax Dates Overlaps.";
            }


            // A failed parse or a No answer to either warning leaves the message non-empty and
            // stops the save here.
            if (!String.IsNullOrEmpty(message))
            {
                ShowFormValidationError(message);
                // None cancels the close that clicking OK would otherwise cause, so the user can
                // correct the input.
                DialogResult = DialogResult.None;
            }
            else
            {
                // A rate is replaced only when some value differs from the edited one. If nothing
                // changed, the dialog still closes with OK, but no rate is touched and DatePair
                // keeps its null start and end.
                if (_taxRate == null
                    || _taxRate.Amount != amount
                    || _taxRate.AmountType != amountType
                    || _taxRate.Calculation != calculation
                    || _taxRate.StartDate != startDate
                    || _taxRate.EndDate != endDate)
                {
                    // Edit mode: the old period and the new one are merged into one range for
                    // DatePair before the old rate is removed.
                    if (_taxRate != null)
                    {
                        //Range of the new period is the combined range of both the new and the old rates.
                        DateTime? previousDateStart = null;
                        // The reported range is the union of the old and new periods, so the
                        // caller can refresh every day either one covered. Example: old 1 Mar–10
                        // Mar and new 5 Mar–20 Mar give 1 Mar–20 Mar. If either side is open, that
                        // bound stays null, meaning unbounded.
                        if (startDate != null && _taxRate.StartDate != null)
                            previousDateStart = startDate < _taxRate.StartDate ? startDate : _taxRate.StartDate;

                        // Same rule for the end: the later of the two ends, or null if either end
                        // is open. Example: ends of 10 Mar and 20 Mar give 20 Mar.
                        DateTime? previousDateEnd = null;
                        if (endDate != null && _taxRate.EndDate != null)
                            previousDateEnd = endDate > _taxRate.EndDate ? endDate : _taxRate.EndDate;

                        // The old rate is deleted before the new period is added, so the new
                        // period is not added while the rate it replaces is still present.
                        _tax.DeleteTaxRate( _taxRate );
                        // Edit mode reports the merged range, so a caller refreshing from DatePair
                        // covers days the old rate held that the new one no longer does.
                        DatePair.StartDate = previousDateStart;
                        DatePair.EndDate = previousDateEnd;
                    }
                    else
                    {
                        // Add mode reports just the new period's bounds.
                        DatePair.StartDate = startDate;
                        DatePair.EndDate = endDate;
                    }

                    // This runs for both add and edit, after DatePair is set. In the edit case,
                    // DatePair holds the combined range, not the new period's own range.
                    _tax.AddTaxPeriod(startDate, endDate, amount, amountType, calculation);
                }
                // Setting OK here closes the dialog, because btnOK has no DialogResult of its own
                // in the designer code.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Reads the checked amount box and returns an error message, or an empty string when the
        /// parse succeeds. The amount is a fraction for a percentage and the entered value for a
        /// fixed amount. The calculation comes from the drop-down only for a fixed amount.
        /// </summary>
        private string GetAmountType(out decimal amount, out AmountType amountType, out TaxCalculation calculation)
        {
            amount = 0;
            string message ="";
            // A percentage always uses PercentageAfterLodging. Only the fixed amount takes its
            // calculation from the drop-down.
            calculation = TaxCalculation.Once;
            // amountType comes from the radio group's selected value, not from which radio button
            // is checked.
            amountType = (AmountType)grpAmount.SelectedValue;

            if (rbPercent.Checked)
            {
                // decimal.TryParse uses the current culture and sets amount to 0 on failure; the
                // message then carries the error.
                if (!decimal.TryParse(txtPercent.Text, out amount))
                {
                    message = "The percentage entered is invalid. ";
                }
                else
                {
                    // A percentage keeps TaxCalculation.Once, the same value assigned at the start
                    // of this method.
                    calculation = TaxCalculation.Once;
                }
                // The percent box holds a whole percent, and the stored amount is a fraction.
                // Example: "2.5" becomes 0.025. This line also runs after a failed parse, when
                // amount is 0.
                amount = amount/100;
            }
            else
            {
                // The fixed amount is stored as entered, with no scaling. Example: "12.50" gives
                // 12.50.
                if (!decimal.TryParse(txtFixed.Text, out amount))
                {
                    message = "The amount entered is invalid. ";
                }
                else
                {
                    // SelectedValue is the item's Key member (ValueMember is set in
                    // DefaultSettings), cast back to TaxCalculation.
                    calculation = (TaxCalculation) ddlFixedType.SelectedValue;
                }
            }

            return message;
        }


        /// <summary>
        /// tax must not be null, because it is used to build the title. A null rate opens the
        /// dialog in add mode.
        /// </summary>
        public static DialogResult ShowTaxAdjustmentEdit(Tax tax, TaxRateInformation rate, Control owner, out DatePair dates)
        {
            // The returned value is whatever ShowDialog returns. dates stays null unless the
            // result is OK.
            DialogResult dialogResult = DialogResult.Abort;
            // The owner shows a wait cursor while the form is built and while the dialog is open;
            // it is reset after the using block disposes the form.
            owner.Cursor = Cursors.WaitCursor;
            dates = null;
            using (TaxAdjustmentEdit frm = new TaxAdjustmentEdit())
            {
                frm.Tax = tax;
                frm.TaxRate = rate;
                // Example: a tax named "City" in edit mode gives "Edit  Adjustment - City Tax",
                // with two spaces after the mode word.
                frm.Text = string.Format("{0}  Adjustment - {1} Tax", rate == null ? "Add" : "Edit", tax.Name);
                dialogResult = frm.ShowDialog(owner);
                // DatePair is read before the using block disposes the form. When an edit changed
                // nothing, its bounds are both null.
                if (dialogResult == DialogResult.OK)
                    dates = frm.DatePair;
            }
            owner.Cursor = Cursors.Default;
            return dialogResult;
        }

        /// <summary>
        /// Makes the percent box the only editable amount input. The data bindings added in
        /// DefaultSettings tie the same Enabled properties to the radio buttons' Checked state.
        /// </summary>
        private void rbPercent_CheckedChanged(object sender, EventArgs e)
        {
            txtFixed.Enabled = false;
            ddlFixedType.Enabled = false;
            txtPercent.Enabled = true;
        }

        /// <summary>
        /// Mirror of the percent handler: enables the fixed amount and its calculation list and
        /// disables the percent box.
        /// </summary>
        private void rbFixed_CheckedChanged(object sender, EventArgs e)
        {
            txtFixed.Enabled = true;
            ddlFixedType.Enabled = true;
            txtPercent.Enabled = false;
        }

        /// <summary>
        /// While the start is open, the "Indefinitely" option is disabled, and the end handlers do
        /// the same in reverse. The UI therefore cannot select both open bounds, and the check in
        /// btnOK_Click covers values loaded with both open.
        /// </summary>
        private void rbStartofTime_CheckedChanged(object sender, EventArgs e)
        {
            // The Enabled state of the other group's open option is recomputed from Checked in
            // both handlers, so it stays correct whichever one the check change fires first.
            dateStart.Enabled = false;
            rbEndofTime.Enabled = !rbStartofTime.Checked;
        }

        private void rbStartDate_CheckedChanged(object sender, EventArgs e)
        {
            // Choosing a specific start date re-enables the picker, and "Indefinitely" becomes
            // available again.
            dateStart.Enabled = true;
            rbEndofTime.Enabled = !rbStartofTime.Checked;
        }

        private void rbEndofTime_CheckedChanged(object sender, EventArgs e)
        {
            // An open end disables the end picker; while it stays checked, "Earliest date" cannot
            // be chosen.
            dateEnd.Enabled = false;
            rbStartofTime.Enabled = !rbEndofTime.Checked;
        }

        private void rbEndDate_CheckedChanged(object sender, EventArgs e)
        {
            // Choosing a specific end date re-enables the end picker and, since "Indefinitely" is
            // no longer checked, "Earliest date" too.
            dateEnd.Enabled = true;
            rbStartofTime.Enabled = !rbEndofTime.Checked;
        }

        #region XDesignerCode
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here; the controls themselves
            // are disposed by the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.grpAmount = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.tblAmount = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbPercent = new Norvedex.Common.UI.Win.XRadioButton();
            this.txtPercent = new Norvedex.Common.UI.Win.XTextBox();
            this.lblPerc = new Norvedex.Common.UI.Win.XLabel();
            this.rbFixed = new Norvedex.Common.UI.Win.XRadioButton();
            this.txtFixed = new Norvedex.Common.UI.Win.XTextBox();
            this.ddlFixedType = new Norvedex.Common.UI.Win.XComboBox();
            this.menuContext = new Norvedex.Common.UI.Win.XContextMenuStrip();
            this.dateRangeController = new Norvedex.Common.UI.Win.DateRangeController(this.components);
            this.dateStart = new Norvedex.Common.UI.Win.RichDatePicker();
            this.dateEnd = new Norvedex.Common.UI.Win.RichDatePicker();
            this.grpEffectiveDate = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.pnlStart = new System.Windows.Forms.Panel();
            this.tblStart = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbStartDate = new System.Windows.Forms.RadioButton();
            this.rbStartofTime = new System.Windows.Forms.RadioButton();
            this.lblStart = new System.Windows.Forms.Label();
            this.pnlEnd = new System.Windows.Forms.Panel();
            this.tblEnd = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbEndDate = new System.Windows.Forms.RadioButton();
            this.rbEndofTime = new System.Windows.Forms.RadioButton();
            this.lblEnd = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpAmount.SuspendLayout();
            this.tblAmount.SuspendLayout();
            this.grpEffectiveDate.SuspendLayout();
            this.pnlStart.SuspendLayout();
            this.tblStart.SuspendLayout();
            this.pnlEnd.SuspendLayout();
            this.tblEnd.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(376, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(295, 200);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpAmount
            // 
            this.grpAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAmount.AutoSize = true;
            this.grpAmount.Columns = 1;
            this.grpAmount.Controls.Add(this.tblAmount);
            this.grpAmount.Location = new System.Drawing.Point(9, 2);
            this.grpAmount.Name = "grpAmount";
            this.grpAmount.SelectedIndex = -1;
            this.grpAmount.SelectedValue = null;
            this.grpAmount.Size = new System.Drawing.Size(442, 92);
            this.grpAmount.TabIndex = 2;
            this.grpAmount.TabStop = false;
            this.grpAmount.Text = "Tax Amount";
            // 
            // tblAmount
            // 
            this.tblAmount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblAmount.AutoSize = true;
            this.tblAmount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblAmount.ColumnCount = 3;
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tblAmount.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblAmount.Controls.Add(this.rbPercent, 0, 0);
            this.tblAmount.Controls.Add(this.txtPercent, 1, 0);
            this.tblAmount.Controls.Add(this.lblPerc, 2, 0);
            this.tblAmount.Controls.Add(this.rbFixed, 0, 1);
            this.tblAmount.Controls.Add(this.txtFixed, 1, 1);
            this.tblAmount.Controls.Add(this.ddlFixedType, 2, 1);
            this.tblAmount.Location = new System.Drawing.Point(7, 20);
            this.tblAmount.Name = "tblAmount";
            this.tblAmount.RowCount = 2;
            this.tblAmount.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAmount.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblAmount.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblAmount.Size = new System.Drawing.Size(388, 53);
            this.tblAmount.TabIndex = 0;
            // 
            // rbPercent
            // 
            this.rbPercent.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbPercent.AutoSize = true;
            this.rbPercent.Checked = true;
            this.rbPercent.Location = new System.Drawing.Point(3, 4);
            this.rbPercent.Name = "rbPercent";
            this.rbPercent.Size = new System.Drawing.Size(65, 17);
            this.rbPercent.TabIndex = 0;
            this.rbPercent.TabStop = true;
            this.rbPercent.Text = "Percent:";
            this.rbPercent.UseVisualStyleBackColor = true;
            this.rbPercent.CheckedChanged += new System.EventHandler(this.rbPercent_CheckedChanged);
            // 
            // txtPercent
            // 
            this.txtPercent.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtPercent.Location = new System.Drawing.Point(100, 3);
            this.txtPercent.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtPercent.MaxLength = 10;
            this.txtPercent.Name = "txtPercent";
            this.txtPercent.Size = new System.Drawing.Size(97, 20);
            this.txtPercent.TabIndex = 2;
            this.ruleValidationProvider.SetValidateRules(this.txtPercent, true);
            // 
            // lblPerc
            // 
            this.lblPerc.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPerc.AutoSize = true;
            this.lblPerc.Location = new System.Drawing.Point(200, 6);
            this.lblPerc.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblPerc.Name = "lblPerc";
            this.lblPerc.Size = new System.Drawing.Size(15, 13);
            this.lblPerc.TabIndex = 4;
            this.lblPerc.Text = "%";
            this.lblPerc.UseMnemonic = false;
            this.lblPerc.UseTransparentPainting = false;
            // 
            // rbFixed
            // 
            this.rbFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbFixed.AutoSize = true;
            this.rbFixed.Location = new System.Drawing.Point(3, 31);
            this.rbFixed.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.rbFixed.Name = "rbFixed";
            this.rbFixed.Size = new System.Drawing.Size(97, 17);
            this.rbFixed.TabIndex = 1;
            this.rbFixed.TabStop = true;
            this.rbFixed.Text = "Fixed Amount: $";
            this.rbFixed.UseVisualStyleBackColor = true;
            this.rbFixed.CheckedChanged += new System.EventHandler(this.rbFixed_CheckedChanged);
            // 
            // txtFixed
            // 
            this.txtFixed.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtFixed.Location = new System.Drawing.Point(100, 29);
            this.txtFixed.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtFixed.MaxLength = 10;
            this.txtFixed.Name = "txtFixed";
            this.txtFixed.Size = new System.Drawing.Size(97, 20);
            this.txtFixed.TabIndex = 3;
            this.ruleValidationProvider.SetValidateRules(this.txtFixed, true);
            // 
            // ddlFixedType
            // 
            this.ddlFixedType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ddlFixedType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlFixedType.FormattingEnabled = true;
            this.ddlFixedType.Location = new System.Drawing.Point(203, 29);
            this.ddlFixedType.Name = "ddlFixedType";
            this.ddlFixedType.Size = new System.Drawing.Size(182, 21);
            this.ddlFixedType.TabIndex = 5;
            this.ruleValidationProvider.SetValidateRules(this.ddlFixedType, true);
            // 
            // menuContext
            // 
            this.menuContext.Name = "menuContext";
            this.menuContext.Size = new System.Drawing.Size(61, 4);
            // 
            // dateRangeController
            // 
            this.dateRangeController.AutoSlave = -1;
            this.dateRangeController.DateRange = 32767;
            this.dateRangeController.MasterDatePicker = this.dateStart;
            this.dateRangeController.SlaveDatePicker = this.dateEnd;
            // 
            // dateStart
            // 
            this.dateStart.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateStart.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateStart.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateStart.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.dateStart.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateStart.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateStart.Location = new System.Drawing.Point(285, 3);
            this.dateStart.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dateStart.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dateStart.Name = "dateStart";
            this.dateStart.RangeSelect = false;
            this.dateStart.Size = new System.Drawing.Size(88, 21);
            this.dateStart.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateStart.TabIndex = 9;
            this.dateStart.Text = "11/12/2009";
            this.ruleValidationProvider.SetValidateRules(this.dateStart, true);
            this.dateStart.Value = new System.DateTime(2009, 11, 12, 0, 0, 0, 0);
            // 
            // dateEnd
            // 
            this.dateEnd.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateEnd.CalendarForeColor = System.Drawing.SystemColors.ControlText;
            this.dateEnd.CalendarMonthBackground = System.Drawing.Color.White;
            this.dateEnd.CalendarTitleBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.dateEnd.CalendarTitleForeColor = System.Drawing.Color.Black;
            this.dateEnd.CalendarTrailingForeColor = System.Drawing.Color.Blue;
            this.dateEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateEnd.Location = new System.Drawing.Point(285, 3);
            this.dateEnd.MaxDate = new System.DateTime(2099, 7, 30, 0, 0, 0, 0);
            this.dateEnd.MinDate = new System.DateTime(2009, 11, 12, 0, 0, 0, 0);
            this.dateEnd.Name = "dateEnd";
            this.dateEnd.RangeSelect = false;
            this.dateEnd.Size = new System.Drawing.Size(88, 21);
            this.dateEnd.Style = Norvedex.Common.UI.Win.RichDatePicker.DatePickerStyle.Normal;
            this.dateEnd.TabIndex = 9;
            this.dateEnd.Text = "11/12/2009";
            this.ruleValidationProvider.SetValidateRules(this.dateEnd, true);
            this.dateEnd.Value = new System.DateTime(2009, 11, 12, 0, 0, 0, 0);
            // 
            // grpEffectiveDate
            // 
            this.grpEffectiveDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpEffectiveDate.Columns = 1;
            this.grpEffectiveDate.Controls.Add(this.pnlStart);
            this.grpEffectiveDate.Controls.Add(this.pnlEnd);
            this.grpEffectiveDate.Location = new System.Drawing.Point(9, 100);
            this.grpEffectiveDate.Name = "grpEffectiveDate";
            this.grpEffectiveDate.SelectedIndex = -1;
            this.grpEffectiveDate.SelectedValue = null;
            this.grpEffectiveDate.Size = new System.Drawing.Size(439, 93);
            this.grpEffectiveDate.TabIndex = 3;
            this.grpEffectiveDate.TabStop = false;
            this.grpEffectiveDate.Text = "Effective Dates";
            // 
            // pnlStart
            // 
            this.pnlStart.Controls.Add(this.tblStart);
            this.pnlStart.Location = new System.Drawing.Point(10, 19);
            this.pnlStart.Name = "pnlStart";
            this.pnlStart.Size = new System.Drawing.Size(419, 32);
            this.pnlStart.TabIndex = 2;
            // 
            // tblStart
            // 
            this.tblStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblStart.AutoSize = true;
            this.tblStart.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblStart.ColumnCount = 4;
            this.tblStart.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblStart.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblStart.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblStart.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblStart.Controls.Add(this.rbStartDate, 2, 0);
            this.tblStart.Controls.Add(this.rbStartofTime, 1, 0);
            this.tblStart.Controls.Add(this.dateStart, 3, 0);
            this.tblStart.Controls.Add(this.lblStart, 0, 0);
            this.tblStart.Location = new System.Drawing.Point(3, 3);
            this.tblStart.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.tblStart.Name = "tblStart";
            this.tblStart.RowCount = 2;
            this.tblStart.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblStart.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblStart.Size = new System.Drawing.Size(376, 27);
            this.tblStart.TabIndex = 1;
            // 
            // rbStartDate
            // 
            this.rbStartDate.AutoSize = true;
            this.rbStartDate.Location = new System.Drawing.Point(191, 3);
            this.rbStartDate.Name = "rbStartDate";
            this.rbStartDate.Size = new System.Drawing.Size(72, 17);
            this.rbStartDate.TabIndex = 7;
            this.rbStartDate.TabStop = true;
            this.rbStartDate.Text = "This date:";
            this.rbStartDate.UseVisualStyleBackColor = true;
            this.rbStartDate.CheckedChanged += new System.EventHandler(this.rbStartDate_CheckedChanged);
            // 
            // rbStartofTime
            // 
            this.rbStartofTime.AutoSize = true;
            this.rbStartofTime.Location = new System.Drawing.Point(97, 3);
            this.rbStartofTime.Name = "rbStartofTime";
            this.rbStartofTime.Size = new System.Drawing.Size(83, 17);
            this.rbStartofTime.TabIndex = 6;
            this.rbStartofTime.TabStop = true;
            this.rbStartofTime.Text = "Earliest date";
            this.rbStartofTime.UseVisualStyleBackColor = true;
            this.rbStartofTime.CheckedChanged += new System.EventHandler(this.rbStartofTime_CheckedChanged);
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(3, 3);
            this.lblStart.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(88, 13);
            this.lblStart.TabIndex = 8;
            this.lblStart.Text = "Apply starting on:";
            // 
            // pnlEnd
            // 
            this.pnlEnd.Controls.Add(this.tblEnd);
            this.pnlEnd.Location = new System.Drawing.Point(10, 49);
            this.pnlEnd.Name = "pnlEnd";
            this.pnlEnd.Size = new System.Drawing.Size(419, 32);
            this.pnlEnd.TabIndex = 2;
            // 
            // tblEnd
            // 
            this.tblEnd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblEnd.AutoSize = true;
            this.tblEnd.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tblEnd.ColumnCount = 4;
            this.tblEnd.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblEnd.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblEnd.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblEnd.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tblEnd.Controls.Add(this.rbEndDate, 2, 0);
            this.tblEnd.Controls.Add(this.rbEndofTime, 1, 0);
            this.tblEnd.Controls.Add(this.dateEnd, 3, 0);
            this.tblEnd.Controls.Add(this.lblEnd, 0, 0);
            this.tblEnd.Location = new System.Drawing.Point(3, 3);
            this.tblEnd.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.tblEnd.Name = "tblEnd";
            this.tblEnd.RowCount = 2;
            this.tblEnd.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEnd.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblEnd.Size = new System.Drawing.Size(376, 27);
            this.tblEnd.TabIndex = 1;
            // 
            // rbEndDate
            // 
            this.rbEndDate.AutoSize = true;
            this.rbEndDate.Location = new System.Drawing.Point(191, 3);
            this.rbEndDate.Name = "rbEndDate";
            this.rbEndDate.Size = new System.Drawing.Size(72, 17);
            this.rbEndDate.TabIndex = 7;
            this.rbEndDate.TabStop = true;
            this.rbEndDate.Text = "This date:";
            this.rbEndDate.UseVisualStyleBackColor = true;
            this.rbEndDate.CheckedChanged += new System.EventHandler(this.rbEndDate_CheckedChanged);
            // 
            // rbEndofTime
            // 
            this.rbEndofTime.AutoSize = true;
            this.rbEndofTime.Location = new System.Drawing.Point(97, 3);
            this.rbEndofTime.Name = "rbEndofTime";
            this.rbEndofTime.Size = new System.Drawing.Size(75, 17);
            this.rbEndofTime.TabIndex = 6;
            this.rbEndofTime.TabStop = true;
            this.rbEndofTime.Text = "Indefinitely";
            this.rbEndofTime.UseVisualStyleBackColor = true;
            this.rbEndofTime.CheckedChanged += new System.EventHandler(this.rbEndofTime_CheckedChanged);
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(3, 3);
            this.lblEnd.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(75, 13);
            this.lblEnd.TabIndex = 8;
            this.lblEnd.Text = "Apply through:";
            // 
            // TaxAdjustmentEdit
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(460, 238);
            this.Controls.Add(this.grpEffectiveDate);
            this.Controls.Add(this.grpAmount);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximumSize = new System.Drawing.Size(468, 265);
            this.MinimizeBox = true;
            this.MinimumSize = new System.Drawing.Size(468, 265);
            this.Name = "TaxAdjustmentEdit";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftToRight);
            this.Text = "Add/Edit Tax";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpAmount.ResumeLayout(false);
            this.grpAmount.PerformLayout();
            this.tblAmount.ResumeLayout(false);
            this.tblAmount.PerformLayout();
            this.grpEffectiveDate.ResumeLayout(false);
            this.pnlStart.ResumeLayout(false);
            this.pnlStart.PerformLayout();
            this.tblStart.ResumeLayout(false);
            this.tblStart.PerformLayout();
            this.pnlEnd.ResumeLayout(false);
            this.pnlEnd.PerformLayout();
            this.tblEnd.ResumeLayout(false);
            this.tblEnd.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Set on the first DefaultSettings call so the Enabled bindings are added only once,
        /// although the Tax and TaxRate setters each call DefaultSettings.
        /// </summary>
        private bool _alreadyBound;
        #region Control Declarations
        private System.ComponentModel.IContainer components;
        private XButton btnCancel;
        private XButton btnOK;
        /// <summary>
        /// Its SelectedValue is cast to AmountType in GetAmountType to decide whether the amount is
        /// a percentage or fixed.
        /// </summary>
        private XRadioGroupBox grpAmount;
        private XTableLayoutPanel tblAmount;
        private XRadioButton rbPercent;
        private XRadioButton rbFixed;
        private XTextBox txtPercent;
        private XTextBox txtFixed;
        private XLabel lblPerc;
        private XComboBox ddlFixedType;
        private XContextMenuStrip menuContext;
        private DateRangeController dateRangeController;
        private XRadioGroupBox grpEffectiveDate;
        private XTableLayoutPanel tblStart;
        private System.Windows.Forms.RadioButton rbStartDate;
        private System.Windows.Forms.RadioButton rbStartofTime;
        private System.Windows.Forms.Label lblStart;
        private RichDatePicker dateStart;
        private System.Windows.Forms.Panel pnlStart;
        private XTableLayoutPanel tblEnd;
        private System.Windows.Forms.RadioButton rbEndDate;
        private System.Windows.Forms.RadioButton rbEndofTime;
        private System.Windows.Forms.Label lblEnd;
        private RichDatePicker dateEnd;
        private System.Windows.Forms.Panel pnlEnd;
        #endregion
    }
}

/*
 * A dialog that lets the user pick one of three reports (house gift certificates, third-party gift
 * certificates or prepaid accounts), filter it by date and status, choose a sort key, and build
 * it. The selected template drives SetReportType, which resets the status boxes, relabels the five
 * sort buttons and sets their Tags to the matching SortBy enum. btnOk_Activated later builds the
 * report object for the template carried in its event args, after checking the status boxes.
 * getFormDefaults and setFormDefaults save and restore the control state as a dictionary, and the
 * report type must be restored first because SetReportType resets the other controls.
 * GenerateSample runs the same build path without user input.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using static Norvedex.Common.Reporting.ReportUtils;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Reporting;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.Client.ReportManagement.Controls;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public class ReportGiftCertificates : ReportFormBase
    {
        /// <summary>
        /// Holds designer-created components and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// btnOk_Activated casts its SelectedValue to a SortBy enum, and getFormDefaults stores its
        /// SelectedIndex.
        /// </summary>
        private XRadioGroupBox grpSortBy;
        private XTableLayoutPanel tblSortBy;
        private XRadioButton rbSort1;
        private XGroupBox grpFilter;
        private ReportDateFilter dateFilter;
        /// <summary>
        /// Offers the three templates listed in InitializeComponent, and its PropertyChanged event
        /// drives SetReportType.
        /// </summary>
        private ReportTypeRadioGroup reportTypes;
        private XTableLayoutPanel tblButtons;
        private PmsTemplateButton btnOk;
        private XButton btnCancel;
        private XRadioButton rbSort5;
        private XRadioButton rbSort4;
        private XRadioButton rbSort2;
        private XRadioButton rbSort3;
        private XLabel lblExpirationStatus;
        private XLabel lblRedemptionStatus;
        private XCheckBox cbRedeemedNone;
        private XCheckBox cbRedeemedPart;
        private XCheckBox cbRedeemedFull;
        private XCheckBox cbExpirationExpired;
        private XCheckBox cbExpirationValid;

        public ReportGiftCertificates()
        {
            // Must run first, because it creates every control that the lines below dereference.
            InitializeComponent();

            // setup controls here
            btnOk.TemplateType = TemplateType.Report_GC_HouseGC;
            // These replace the designer's placeholder dates with the start of the current year
            // through the end of today.
            dateFilter.StartDate = Lib.GetThisYearStart(DateTime.Now);
            dateFilter.EndDate = Lib.GetEndOfDay(DateTime.Now);
            // The designer sets SelectedTemplate before it subscribes PropertyChanged, so the
            // handler never ran for that value. This call runs it once by hand, with a null
            // sender, so the labels, Tags and enabled states match the initial template.
            reportTypes_PropertyChanged(null, new PropertyChangedEventArgs("SelectedTemplate"));
            // Saved control positions are loaded last, after the template-dependent setup has run.
            LoadFormPositions("ReportGCPositions", Session.UserSettings);
        }

        /// <summary>
        /// The handler never reads sender, so the null sender passed from the constructor is
        /// harmless.
        /// </summary>
        private void reportTypes_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this exact, case-sensitive name triggers setup, and other property changes
            // leave the form alone.
            if (e.PropertyName.Equals("SelectedTemplate"))
            {
                SetReportType();
            }
        }

        private void SetReportType()
        {
            // Every change of template puts all status boxes back to checked and the sort back to
            // the first option. This wipes whatever the user or saved defaults had chosen, so
            // restored values must be applied after this runs.
            cbExpirationExpired.Checked = cbExpirationValid.Checked =
            cbRedeemedFull.Checked = cbRedeemedNone.Checked = cbRedeemedPart.Checked = true;
            rbSort1.Checked = true;

            // Setup the controls on the form based on the selected report template
            btnOk.TemplateType = reportTypes.SelectedTemplate;
            // There is no default case, so any template other than these three keeps the previous
            // labels, Tags and enabled states.
            switch (reportTypes.SelectedTemplate)
            {
                case TemplateType.Report_GC_HouseGC:
                case TemplateType.Report_GC_PrePaid:
                    // Gift certificates and prepaid accounts share the GCHouse sort keys. For
                    // prepaid, the status boxes are disabled but stay checked from the line above,
                    // so btnOk_Activated still sends every redemption status unless restored
                    // defaults unchecked some.
                    bool GC = reportTypes.SelectedTemplate == TemplateType.Report_GC_HouseGC;
                    // In this single chained assignment, the enabled state of all five status
                    // boxes and the visibility of the fifth sort button follow GC. For a prepaid
                    // report the boxes are disabled and the expiration-date sort is hidden, which
                    // leaves four sort choices.
                    cbExpirationExpired.Enabled = cbExpirationValid.Enabled =
                    cbRedeemedFull.Enabled = cbRedeemedNone.Enabled = cbRedeemedPart.Enabled =
                    rbSort5.Visible = GC;
                    // For example, a house report shows "Gift certificate number" and a prepaid
                    // report shows "Prepaid account number", but both get the same GCNumber Tag.
                    rbSort1.Text = GC ? "Gift certificate number" : "Prepaid account number";
                    // The Tag type set in each case must match the SortBy enum that
                    // btnOk_Activated casts grpSortBy.SelectedValue to for the same template. A
                    // mismatch fails with an invalid cast when the report is created.
                    rbSort1.Tag = GCHouse.SortBy.GCNumber;
                    rbSort2.Text = "Purchaser";
                    rbSort2.Tag = GCHouse.SortBy.Purchaser;
                    rbSort3.Text = "Date of sale";
                    rbSort3.Tag = GCHouse.SortBy.SaleDate;
                    rbSort4.Text = GC ? "Last redemption date" : "Last Date Used";
                    rbSort4.Tag = GCHouse.SortBy.RedemptionDate;
                    rbSort5.Text = "Expiration date";
                    rbSort5.Tag = GCHouse.SortBy.ExpirationDate;
                    // House and prepaid reports take only dateFilter.EndDate, so the start date is
                    // locked. The third-party report takes the full DateArray range, so it unlocks
                    // the start date.
                    dateFilter.StartDateEnable = false;
                    break;
                case TemplateType.Report_GC_ThirdPartyGC:
                    // The boxes stay checked from the reset above, but the third-party build in
                    // btnOk_Activated reads none of them.
                    cbExpirationExpired.Enabled = cbExpirationValid.Enabled =
                    cbRedeemedFull.Enabled = cbRedeemedNone.Enabled = cbRedeemedPart.Enabled = false;
                    rbSort1.Text = "Gift certificate number";
                    rbSort1.Tag = GCThirdParty.SortBy.GCNumber;
                    rbSort2.Text = "Issuer";
                    rbSort2.Tag = GCThirdParty.SortBy.Issuer;
                    rbSort3.Text = "Redeemed by";
                    rbSort3.Tag = GCThirdParty.SortBy.RedeemedBy;
                    rbSort4.Text = "Redemption date";
                    rbSort4.Tag = GCThirdParty.SortBy.RedemptionDate;
                    rbSort5.Text = "Sale confirmation number";
                    rbSort5.Tag = GCThirdParty.SortBy.ConfirmationNumber;
                    // This must be set again here because the prepaid case may have hidden this
                    // button.
                    rbSort5.Visible = true;
                    dateFilter.StartDateEnable = true;
                    break;
            }
        }

        /// <summary>
        /// The report is built according to the template type passed in the event args, not
        /// reportTypes.SelectedTemplate. GenerateSample relies on this when it supplies its own
        /// template.
        /// </summary>
        private void btnOk_Activated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
        {
            try
            {
                // Each case that does not return or throw assigns this variable, so it is
                // definitely assigned before it is used below.
                PmsReportBase report;

                // The switch reads the template type from the event args rather than from
                // reportTypes, so the sort Tags must already match this type, or the cast below
                // fails.
                switch (e.Args.Template.Type)
                {
                    case TemplateType.Report_GC_HouseGC:
                        // The list follows the order of these checks, not the order on screen. For
                        // example, with Full and Partial checked and None unchecked, the list is
                        // [Full, Partial].
                        List<GCHouse.RedemptionStatus> redemption = new List<GCHouse.RedemptionStatus>();
                        if (cbRedeemedFull.Checked) redemption.Add(GCHouse.RedemptionStatus.Full);
                        if (cbRedeemedNone.Checked) redemption.Add(GCHouse.RedemptionStatus.None);
                        if (cbRedeemedPart.Checked) redemption.Add(GCHouse.RedemptionStatus.Partial);

                        // An empty status list would produce a report with no rows, so the user
                        // must tick at least one box before anything is created.
                        if (redemption.Count == 0)
                        {
                            ShowMessage("You must select at least one Redemption Status in order to generate this report.");
                            return;
                        }
                        List<GCHouse.ExpirationStatus> expiration = new List<GCHouse.ExpirationStatus>();
                        if (cbExpirationExpired.Checked) expiration.Add(GCHouse.ExpirationStatus.Expired);
                        if (cbExpirationValid.Checked) expiration.Add(GCHouse.ExpirationStatus.Valid);
                        // The same rule applies to expiration status. It is checked only for house
                        // certificates, because prepaid reports take no expiration filter.
                        if (expiration.Count == 0)
                        {
                            ShowMessage("You must select at least one Expiration Status in order to generate this report.");
                            return;
                        }

                        // A house report gets only the end date, together with both status lists.
                        report = new Norvedex.Pms.Business.Reporting.GCHouse(Session.State, dateFilter.EndDate,
                            (GCHouse.SortBy)grpSortBy.SelectedValue, redemption, expiration);
                        break;
                    case TemplateType.Report_GC_ThirdPartyGC:
                        // A third-party report gets the whole date range and a sort key, and takes
                        // no status filter.
                        report = new GCThirdParty(Session.State, dateFilter.DateArray,
                            (GCThirdParty.SortBy)grpSortBy.SelectedValue);
                        break;
                    case TemplateType.Report_GC_PrePaid:
                        // This reuses the redemption variable declared in the house case, because
                        // both cases share the scope of the switch block.
                        redemption = new List<GCHouse.RedemptionStatus>();
                        if (cbRedeemedFull.Checked) redemption.Add(GCHouse.RedemptionStatus.Full);
                        if (cbRedeemedNone.Checked) redemption.Add(GCHouse.RedemptionStatus.None);
                        if (cbRedeemedPart.Checked) redemption.Add(GCHouse.RedemptionStatus.Partial);

                        if (redemption.Count == 0)
                        {
                            ShowMessage("You must select at least one Redemption Status in order to generate this report.");
                            return;
                        }

                        // A prepaid report reuses the GCHouse sort and redemption types but takes
                        // no expiration list.
                        report = new PrePaid(Session.State, dateFilter.EndDate,
                            (GCHouse.SortBy)grpSortBy.SelectedValue, redemption);
                        break;
                    default:
                        // This exception has no catch of its own, so the final Exception handler
                        // reports it as a generic failure unless it derives from one of the types
                        // caught above.
                        throw new SwitchCaseNotFoundException(e.Args.Template.Type);
                }
                // This runs only after validation has passed, so a missing status selection
                // returns before any Word notice is shown.
                ShowWordInformation();

                // Only the RTF-format entry of the chosen template is used to render the report.
                ReportTemplate template = e.Args.Template[TemplateFormat.Rtf];
                GenerateReport(report, template, report);
            }
            catch (OfficeNotInstalledException ex)
            {
                // Catch clauses are tried in order, and none of them rethrows. Report failures end
                // here as a logged message and do not propagate to callers such as GenerateSample.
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
                string msg = string.Format(
                    "Attempt to run report failed because of a problem with the report definition.\n" +
                    "A trace of the problem has been saved to your PMS logs.\nPlease contact MelleRix GT support." +
                    "\n\nThe message returned from the report was: {0}", ex.Message);
                PmsForm.ShowMessage(this, msg);
            }
            catch (Exception ex)
            {
                // This also catches the SwitchCaseNotFoundException thrown by the default case
                // above.
                Log.Error("Problem while running report", ex);
                PmsForm.ShowMessage(this, "Attempt to run report failed.  A trace of the problem has been saved to your PMS logs.\n" +
                                          "Please contact MelleRix GT support.");
            }
        }
        /// <summary>
        /// list[0] must be a TemplateType. If it is missing or of another type, the error is caught
        /// below and turned into an ArgumentException. A null template is rejected before any form
        /// state changes.
        /// </summary>
        public override void GenerateSample(Template template, params object[] list)
        {
            if (template == null)
            {
                Log.Debug(" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
                throw new ArgumentException(" Sample Report Not Available");
            }
            try
            {
                // If list is null or empty, or its first item is not a TemplateType, this line
                // throws inside the try block.
                TemplateType type = (TemplateType)list[0];
                // The sort choice and status boxes are then read from the form as they stand, so
                // the sample uses whatever the form currently holds for them.
                reportTypes.SelectedTemplate = type;
                // This is set before the report runs so that btnOk_Activated, called directly
                // here, reaches GenerateReport without waiting on the user.
                DoShowWordInformation = false;
                // btnOk_Activated reads only the tag's Template, so Index has no effect on the
                // report it builds.
                ReportTemplateTag tag = new ReportTemplateTag();
                tag.Index = 0;
                tag.Template = template;
                // A null sender is passed, which the handler never reads.
                btnOk_Activated(null, new ReportMgmtEventArgs<ReportTemplateTag>(tag));
            }
            catch (Exception ex)
            {
                Log.Debug("An error occured while generating ReservationReport " + ex.Message);
                throw new ArgumentException(" A Template Object must be passed as paramter to generate the Sample Report");
            }
        }
        /// <summary>
        /// Sort1 to Sort5 and sortBy both record the sort choice. On restore, sortBy comes later in
        /// the order, so its index is the one that finally stands.
        /// </summary>
        public override SerializableDictionary getFormDefaults()
        {
            // Each value is a string, bool or int, and setFormDefaults casts it back to exactly
            // that type.
            SerializableDictionary defaults = new SerializableDictionary();
            // ToString writes the enum name, which Enum.Parse in setFormDefaults turns back into
            // the value.
            defaults["reportType"] = reportTypes.SelectedTemplate.ToString();
            defaults["date"] = dateFilter.GetFormDefaults();
            defaults["Sort1"] = rbSort1.Checked;
            defaults["Sort2"] = rbSort2.Checked;
            defaults["Sort3"] = rbSort3.Checked;
            defaults["Sort4"] = rbSort4.Checked;
            defaults["Sort5"] = rbSort5.Checked;
            defaults["RedeemedNone"] = cbRedeemedNone.Checked;
            defaults["RedeemedPart"] = cbRedeemedPart.Checked;
            defaults["RedeemedFull"] = cbRedeemedFull.Checked;
            defaults["ExpirationExpired"] = cbExpirationExpired.Checked;
            defaults["ExpirationValid"] = cbExpirationValid.Checked;
            // An index is stored rather than a Tag, so it stays meaningful across templates whose
            // Tags belong to different SortBy enums.
            defaults["sortBy"] = grpSortBy.SelectedIndex;
            return defaults;
        }

        /// <summary>
        /// Keys not listed here are ignored. Every value is cast directly, so a stored value of the
        /// wrong type throws an InvalidCastException and stops the restore at that key.
        /// </summary>
        public override void setFormDefaults(SerializableDictionary defaults)
        {
            // The entries are applied one by one, and a later key overwrites whatever an earlier
            // key set on the same control.
            foreach (KeyValuePair<string, object> entry in defaults.Data)
            {
                string key = entry.Key;
                object value = entry.Value;

                switch (key)
                {
                    case "reportType":
                        // SetReportType resets the status boxes and the sort choice, so this key
                        // must be handled before the others. getFormDefaults writes it first, and
                        // the loop depends on the dictionary giving keys back in that order.
                        // Enum.Parse throws on a name that is no longer a TemplateType.
                        reportTypes.SelectedTemplate = (TemplateType)Enum.Parse(typeof(TemplateType), (string)value);
                        // SetReportType is called directly, so the reset runs here whether or not
                        // setting SelectedTemplate raised PropertyChanged.
                        SetReportType();
                        break;
                    case "date":
                        // The date filter parses its own stored string, which getFormDefaults
                        // obtained from it.
                        dateFilter.SetFormDefaults((string)value);
                        break;
                    case "Sort1":
                        rbSort1.Checked = (bool)value;
                        break;
                    case "Sort2":
                        rbSort2.Checked = (bool)value;
                        break;
                    case "Sort3":
                        rbSort3.Checked = (bool)value;
                        break;
                    case "Sort4":
                        rbSort4.Checked = (bool)value;
                        break;
                    case "Sort5":
                        rbSort5.Checked = (bool)value;
                        break;
                    case "RedeemedNone":
                        cbRedeemedNone.Checked = (bool)value;
                        break;
                    case "RedeemedPart":
                        cbRedeemedPart.Checked = (bool)value;
                        break;
                    case "RedeemedFull":
                        cbRedeemedFull.Checked = (bool)value;
                        break;
                    case "ExpirationExpired":
                        cbExpirationExpired.Checked = (bool)value;
                        break;
                    case "ExpirationValid":
                        cbExpirationValid.Checked = (bool)value;
                        break;
                    case "sortBy":
                        grpSortBy.SelectedIndex = (int)value;
                        break;
                }
            }
        }
        /// <summary>
        /// This disposes the designer container, if InitializeComponent created one, before base
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This builds and lays out every control. The placeholder sort labels ("One" to "Five"),
        /// the dates and the None template type of btnOk set here are all replaced later by the
        /// constructor and SetReportType.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportGiftCertificates));
            this.grpSortBy = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.tblSortBy = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbSort5 = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbSort4 = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbSort2 = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbSort1 = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbSort3 = new Norvedex.Common.UI.Win.XRadioButton();
            this.grpFilter = new Norvedex.Common.UI.Win.XGroupBox();
            this.cbExpirationExpired = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbExpirationValid = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbRedeemedNone = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbRedeemedPart = new Norvedex.Common.UI.Win.XCheckBox();
            this.cbRedeemedFull = new Norvedex.Common.UI.Win.XCheckBox();
            this.lblExpirationStatus = new Norvedex.Common.UI.Win.XLabel();
            this.lblRedemptionStatus = new Norvedex.Common.UI.Win.XLabel();
            this.dateFilter = new Norvedex.Pms.Client.ReportDateFilter();
            this.reportTypes = new Norvedex.Pms.Client.ReportTypeRadioGroup();
            this.tblButtons = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.btnOk = new Norvedex.Pms.Client.ReportManagement.Controls.PmsTemplateButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpSortBy.SuspendLayout();
            this.tblSortBy.SuspendLayout();
            this.grpFilter.SuspendLayout();
            this.tblButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSortBy
            // 
            this.grpSortBy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpSortBy.Columns = 1;
            this.grpSortBy.Controls.Add(this.tblSortBy);
            this.grpSortBy.Location = new System.Drawing.Point(12, 352);
            this.grpSortBy.Name = "grpSortBy";
            this.grpSortBy.Padding = new System.Windows.Forms.Padding(0);
            this.grpSortBy.SelectedIndex = -1;
            this.grpSortBy.SelectedValue = null;
            this.grpSortBy.Size = new System.Drawing.Size(370, 131);
            this.grpSortBy.TabIndex = 8;
            this.grpSortBy.TabStop = false;
            this.grpSortBy.Text = "3. Sort by";
            // 
            // tblSortBy
            // 
            this.tblSortBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblSortBy.ColumnCount = 1;
            this.tblSortBy.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblSortBy.Controls.Add(this.rbSort5, 0, 4);
            this.tblSortBy.Controls.Add(this.rbSort4, 0, 3);
            this.tblSortBy.Controls.Add(this.rbSort2, 0, 1);
            this.tblSortBy.Controls.Add(this.rbSort1, 0, 0);
            this.tblSortBy.Controls.Add(this.rbSort3, 0, 2);
            this.tblSortBy.Location = new System.Drawing.Point(8, 16);
            this.tblSortBy.Margin = new System.Windows.Forms.Padding(0);
            this.tblSortBy.Name = "tblSortBy";
            this.tblSortBy.RowCount = 4;
            this.tblSortBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblSortBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblSortBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblSortBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblSortBy.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblSortBy.Size = new System.Drawing.Size(344, 98);
            this.tblSortBy.TabIndex = 0;
            // 
            // rbSort5
            // 
            this.rbSort5.AutoSize = true;
            this.rbSort5.Location = new System.Drawing.Point(0, 68);
            this.rbSort5.Margin = new System.Windows.Forms.Padding(0);
            this.rbSort5.Name = "rbSort5";
            this.rbSort5.Size = new System.Drawing.Size(45, 17);
            this.rbSort5.TabIndex = 4;
            this.rbSort5.Text = "Five";
            this.rbSort5.UseVisualStyleBackColor = true;
            // 
            // rbSort4
            // 
            this.rbSort4.AutoSize = true;
            this.rbSort4.Location = new System.Drawing.Point(0, 51);
            this.rbSort4.Margin = new System.Windows.Forms.Padding(0);
            this.rbSort4.Name = "rbSort4";
            this.rbSort4.Size = new System.Drawing.Size(46, 17);
            this.rbSort4.TabIndex = 3;
            this.rbSort4.Text = "Four";
            this.rbSort4.UseVisualStyleBackColor = true;
            // 
            // rbSort2
            // 
            this.rbSort2.AutoSize = true;
            this.rbSort2.Location = new System.Drawing.Point(0, 17);
            this.rbSort2.Margin = new System.Windows.Forms.Padding(0);
            this.rbSort2.Name = "rbSort2";
            this.rbSort2.Size = new System.Drawing.Size(46, 17);
            this.rbSort2.TabIndex = 1;
            this.rbSort2.Text = "Two";
            this.rbSort2.UseVisualStyleBackColor = true;
            // 
            // rbSort1
            // 
            this.rbSort1.AutoSize = true;
            this.rbSort1.Checked = true;
            this.rbSort1.Location = new System.Drawing.Point(0, 0);
            this.rbSort1.Margin = new System.Windows.Forms.Padding(0);
            this.rbSort1.Name = "rbSort1";
            this.rbSort1.Size = new System.Drawing.Size(45, 17);
            this.rbSort1.TabIndex = 0;
            this.rbSort1.TabStop = true;
            this.rbSort1.Text = "One";
            this.rbSort1.UseVisualStyleBackColor = true;
            // 
            // rbSort3
            // 
            this.rbSort3.AutoSize = true;
            this.rbSort3.Location = new System.Drawing.Point(0, 34);
            this.rbSort3.Margin = new System.Windows.Forms.Padding(0);
            this.rbSort3.Name = "rbSort3";
            this.rbSort3.Size = new System.Drawing.Size(53, 17);
            this.rbSort3.TabIndex = 2;
            this.rbSort3.Text = "Three";
            this.rbSort3.UseVisualStyleBackColor = true;
            // 
            // grpFilter
            // 
            this.grpFilter.AutosizeWidth = true;
            this.grpFilter.Controls.Add(this.cbExpirationExpired);
            this.grpFilter.Controls.Add(this.cbExpirationValid);
            this.grpFilter.Controls.Add(this.cbRedeemedNone);
            this.grpFilter.Controls.Add(this.cbRedeemedPart);
            this.grpFilter.Controls.Add(this.cbRedeemedFull);
            this.grpFilter.Controls.Add(this.lblExpirationStatus);
            this.grpFilter.Controls.Add(this.lblRedemptionStatus);
            this.grpFilter.Controls.Add(this.dateFilter);
            this.grpFilter.Location = new System.Drawing.Point(12, 101);
            this.grpFilter.Name = "grpFilter";
            this.grpFilter.Padding = new System.Windows.Forms.Padding(0);
            this.grpFilter.Size = new System.Drawing.Size(368, 244);
            this.grpFilter.TabIndex = 1;
            this.grpFilter.TabStop = false;
            this.grpFilter.Text = "2. Filter";
            // 
            // cbExpirationExpired
            // 
            this.cbExpirationExpired.Checked = true;
            this.cbExpirationExpired.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbExpirationExpired.Location = new System.Drawing.Point(30, 198);
            this.cbExpirationExpired.Name = "cbExpirationExpired";
            this.cbExpirationExpired.Size = new System.Drawing.Size(61, 17);
            this.cbExpirationExpired.TabIndex = 7;
            this.cbExpirationExpired.Text = "Expired";
            this.cbExpirationExpired.UseVisualStyleBackColor = true;
            // 
            // cbExpirationValid
            // 
            this.cbExpirationValid.Checked = true;
            this.cbExpirationValid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbExpirationValid.Location = new System.Drawing.Point(30, 179);
            this.cbExpirationValid.Name = "cbExpirationValid";
            this.cbExpirationValid.Size = new System.Drawing.Size(49, 17);
            this.cbExpirationValid.TabIndex = 6;
            this.cbExpirationValid.Text = "Valid";
            this.cbExpirationValid.UseVisualStyleBackColor = true;
            // 
            // cbRedeemedNone
            // 
            this.cbRedeemedNone.Checked = true;
            this.cbRedeemedNone.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRedeemedNone.Location = new System.Drawing.Point(30, 136);
            this.cbRedeemedNone.Name = "cbRedeemedNone";
            this.cbRedeemedNone.Size = new System.Drawing.Size(98, 17);
            this.cbRedeemedNone.TabIndex = 5;
            this.cbRedeemedNone.Text = "Not Redeemed";
            this.cbRedeemedNone.UseVisualStyleBackColor = true;
            // 
            // cbRedeemedPart
            // 
            this.cbRedeemedPart.Checked = true;
            this.cbRedeemedPart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRedeemedPart.Location = new System.Drawing.Point(30, 117);
            this.cbRedeemedPart.Name = "cbRedeemedPart";
            this.cbRedeemedPart.Size = new System.Drawing.Size(117, 17);
            this.cbRedeemedPart.TabIndex = 4;
            this.cbRedeemedPart.Text = "Partially Redeemed";
            this.cbRedeemedPart.UseVisualStyleBackColor = true;
            // 
            // cbRedeemedFull
            // 
            this.cbRedeemedFull.Checked = true;
            this.cbRedeemedFull.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRedeemedFull.Location = new System.Drawing.Point(30, 98);
            this.cbRedeemedFull.Name = "cbRedeemedFull";
            this.cbRedeemedFull.Size = new System.Drawing.Size(102, 17);
            this.cbRedeemedFull.TabIndex = 3;
            this.cbRedeemedFull.Text = "Fully Redeemed";
            this.cbRedeemedFull.UseVisualStyleBackColor = true;
            // 
            // lblExpirationStatus
            // 
            this.lblExpirationStatus.Location = new System.Drawing.Point(8, 160);
            this.lblExpirationStatus.Margin = new System.Windows.Forms.Padding(0);
            this.lblExpirationStatus.Name = "lblExpirationStatus";
            this.lblExpirationStatus.Size = new System.Drawing.Size(87, 13);
            this.lblExpirationStatus.TabIndex = 9;
            this.lblExpirationStatus.Text = "Expiration status:";
            this.lblExpirationStatus.UseMnemonic = false;
            this.lblExpirationStatus.UseTransparentPainting = false;
            // 
            // lblRedemptionStatus
            // 
            this.lblRedemptionStatus.Location = new System.Drawing.Point(8, 79);
            this.lblRedemptionStatus.Margin = new System.Windows.Forms.Padding(0);
            this.lblRedemptionStatus.Name = "lblRedemptionStatus";
            this.lblRedemptionStatus.Size = new System.Drawing.Size(98, 13);
            this.lblRedemptionStatus.TabIndex = 8;
            this.lblRedemptionStatus.Text = "Redemption status:";
            this.lblRedemptionStatus.UseMnemonic = false;
            this.lblRedemptionStatus.UseTransparentPainting = false;
            // 
            // dateFilter
            // 
            this.dateFilter.AutoSize = true;
            this.dateFilter.EndDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
            this.dateFilter.FreezePainting = false;
            this.dateFilter.Location = new System.Drawing.Point(6, 17);
            this.dateFilter.Margin = new System.Windows.Forms.Padding(0);
            this.dateFilter.Name = "dateFilter";
            this.dateFilter.QuickPick = "";
            this.dateFilter.ShowQuickPicker = true;
            this.dateFilter.ShowTimePicker = false;
            this.dateFilter.Size = new System.Drawing.Size(360, 60);
            this.dateFilter.StartDate = new System.DateTime(2010, 1, 1, 0, 0, 0, 0);
            this.dateFilter.StartDateEnable = false;
            this.dateFilter.TabIndex = 2;
            this.dateFilter.TextLabelDateFrom = "Date range:";
            this.dateFilter.TextLabelDateTo = "through";
            this.dateFilter.TextLabelTimeFrom = "Time range:";
            this.dateFilter.TextLabelTimeTo = "through";
            this.dateFilter.TimeOfDayEnabled = false;
            // 
            // reportTypes
            // 
            this.reportTypes.AutoSize = true;
            this.reportTypes.Columns = 1;
            this.reportTypes.FreezePainting = false;
            this.reportTypes.Location = new System.Drawing.Point(12, 7);
            this.reportTypes.Name = "reportTypes";
            this.reportTypes.ReportTypes = new Norvedex.Pms.Business.TemplateType[] {
        Norvedex.Pms.Business.TemplateType.Report_GC_HouseGC,
        Norvedex.Pms.Business.TemplateType.Report_GC_ThirdPartyGC,
        Norvedex.Pms.Business.TemplateType.Report_GC_PrePaid};
            this.reportTypes.SelectedTemplate = Norvedex.Pms.Business.TemplateType.Report_GC_HouseGC;
            this.reportTypes.Size = new System.Drawing.Size(372, 87);
            this.reportTypes.TabIndex = 0;
            this.reportTypes.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.reportTypes_PropertyChanged);
            // 
            // tblButtons
            // 
            this.tblButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tblButtons.ColumnCount = 2;
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblButtons.Controls.Add(this.btnOk, 0, 0);
            this.tblButtons.Controls.Add(this.btnCancel, 1, 0);
            this.tblButtons.Location = new System.Drawing.Point(10, 493);
            this.tblButtons.Margin = new System.Windows.Forms.Padding(0);
            this.tblButtons.Name = "tblButtons";
            this.tblButtons.RowCount = 1;
            this.tblButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblButtons.Size = new System.Drawing.Size(370, 29);
            this.tblButtons.TabIndex = 9;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.FolioSubTypes = null;
            this.btnOk.Location = new System.Drawing.Point(198, 6);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(97, 23);
            this.btnOk.TabIndex = 9;
            this.btnOk.TemplateType = Norvedex.Pms.Business.TemplateType.None;
            this.btnOk.Text = "Create Report";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Activated += new System.EventHandler<Norvedex.Pms.Client.ReportManagement.ReportMgmtEventArgs<Norvedex.Pms.Client.ReportManagement.ReportTemplateTag>>(this.btnOk_Activated);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(295, 6);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ReportGiftCertificates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 537);
            this.Controls.Add(this.grpSortBy);
            this.Controls.Add(this.grpFilter);
            this.Controls.Add(this.reportTypes);
            this.Controls.Add(this.tblButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximumSize = new System.Drawing.Size(398, 562);
            this.MinimumSize = new System.Drawing.Size(398, 562);
            this.Name = "ReportGiftCertificates";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.Custom);
            this.Text = "Create Gift Certificate / PrePaid Report";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpSortBy.ResumeLayout(false);
            this.tblSortBy.ResumeLayout(false);
            this.tblSortBy.PerformLayout();
            this.grpFilter.ResumeLayout(false);
            this.grpFilter.PerformLayout();
            this.tblButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

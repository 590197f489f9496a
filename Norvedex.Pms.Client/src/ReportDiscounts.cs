/*
 * Collects a date range, a summary-or-detail choice and a grouping, then builds a discount report
 * and passes it to the base class with the RTF form of the chosen template. The constructor sets
 * the runtime defaults and stores a template type or grouping value in each radio button's Tag.
 * Later handlers read the user's choice back from those Tags. Report building runs through
 * btnOk_Activated, which GenerateSample also calls directly after turning off the Word information
 * display. getFormDefaults and setFormDefaults save and restore the same four keys.
 */
using System;
using System.Windows.Forms;

using Norvedex.Pms.Business;
using Norvedex.Common;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.Client.ReportManagement.Controls;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class ReportDiscounts : ReportFormBase
    {
        public ReportDiscounts()
        {
            InitializeComponent();
            //save original Height to dialogHeight, so changes can be applied later
            this.dialogHeight = this.Height;

            // In design mode the method stops here, so the dates, tags and saved positions below
            // are set only at run time.
            if (this.IsReallyDesignMode)
            {
                return;
            }

            // The default range is the whole previous calendar month.
            this.dateFilter.StartDate = Norvedex.Common.Lib.GetPreviousMonthStart();
            this.dateFilter.EndDate = Norvedex.Common.Lib.GetPreviousMonthEnd();

            // rbSummary_CheckedChanged later replaces this with the Tag of whichever radio button
            // becomes checked, so those Tags must hold TemplateType values for its cast to
            // succeed.
            this.btnOk.TemplateType = TemplateType.Report_Disc_DiscountSummary;
            this.rbDetails.Tag = TemplateType.Report_Disc_DiscountDetail;
            this.rbSummary.Tag = TemplateType.Report_Disc_DiscountSummary;

            this.rbSource.Tag = DiscountGrouping.Source;
            this.rbYear.Tag = DiscountGrouping.Year;
            this.rbName.Tag = DiscountGrouping.Name;
            this.rbType.Tag = DiscountGrouping.Type;
            this.rbMonth.Tag = DiscountGrouping.Month;

            base.LoadFormPositions("ReportDiscountsPositions", Session.UserSettings);
        }

        private void btnOk_Activated(object sender, ReportMgmtEventArgs<ReportTemplateTag> e)
        {
            this.ShowWordInformation();

            DatePair[] datesToQueryOn = dateFilter.DateArray;

            PmsReportBase report = null;

            // Both report types take the same session state, date pairs and grouping; only the
            // summary radio button decides which one is built.
            if (rbSummary.Checked)
            {
                report = new DiscountSummary(Session.State,
                    datesToQueryOn,
                    (DiscountGrouping)grpGroupBy.SelectedValue);
            }
            else
            {
                report = new DiscountsDetail(Session.State,
                    datesToQueryOn,
                    (DiscountGrouping)grpGroupBy.SelectedValue);
            }

            // Only the RTF variant of the template is used, whatever other formats the tag
            // carries.
            ReportTemplate template = e.Args.Template[TemplateFormat.Rtf];
            base.GenerateReport(report, template, report);
        }

        public override void GenerateSample(Template template, params object[] list)
        {
            // A null template is logged and then rejected with an ArgumentException before any
            // report is built.
            if (template == null)
            {
                Log.Debug(" A Template Object must be passed as paramter to generate the Occupancy Sample Report");
                throw new ArgumentException(" Sample Report Not Available");
            }

            this.DoShowWordInformation = false;

            ReportTemplateTag args = new ReportTemplateTag();
            args.Index = 0;
            args.Template = template;

            // The call passes a null sender and a tag with index 0, since no button was actually
            // pressed.
            btnOk_Activated(null, new ReportMgmtEventArgs<ReportTemplateTag>(args));
        }

        public override SerializableDictionary getFormDefaults()
        {
            SerializableDictionary d = new SerializableDictionary();
            d["date"] = dateFilter.GetFormDefaults();
            d["details"] = rbDetails.Checked;
            d["summary"] = rbSummary.Checked;
            // The grouping is saved as a position rather than a value, so restoring it relies on
            // the items keeping the same order.
            d["groupBy"] = grpGroupBy.SelectedIndex;
            return d;
        }

        public override void setFormDefaults(SerializableDictionary defaults)
        {
            // Unknown keys are ignored, and each value is cast directly, so a stored value of the
            // wrong type throws InvalidCastException.
            foreach (var thisDictionaryEntry in defaults.Data)
            {
                string key = thisDictionaryEntry.Key;
                object value = thisDictionaryEntry.Value;
                switch (key)
                {
                    case "date":
                        dateFilter.SetFormDefaults((string)value);
                        break;
                    case "groupBy":
                        grpGroupBy.SelectedIndex = (int)value;
                        break;
                    case "details":
                        rbDetails.Checked = (bool)value;
                        break;
                    case "summary":
                        rbSummary.Checked = (bool)value;
                        break;
                    default:
                        break;
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }


        private void btnOk_Activated(object sender)
        {

        }

        private void rbSummary_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Unchecking a button also raises CheckedChanged, so only the newly checked button
            // updates the template type.
            if (rb != null && rb.Checked)
            {
                btnOk.TemplateType = (TemplateType)rb.Tag;
            }
        }
    }
}

/*
 * Copies the rates of one rate type to another, optionally scaled. The two static ShowRatesCopy
 * methods open the dialog either with a fixed source and target, which locks both combo boxes, or
 * with a collection the user picks from. form_Shown fills the combos and a default date range.
 * btnOK_Click turns the chosen option into a multiplier, resolves the two rate types and runs
 * CopyRateTypes. That method first rewrites the target's base rates, then copies only the dated
 * matrix entries that differ from the source's base rates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SourceLibrary.Windows.Forms;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client;

namespace Norvedex.Pms.Client
{
    public partial class RatesCopy : PmsForm
    {
        private RateType _fromRateType;
        private RateType _toRateType;
        private RateTypeCollection _rateTypes;

        /// <summary>
        /// Set before ShowDialog; a null FromRateType tells form_Shown to let the user choose from
        /// RateTypes instead.
        /// </summary>
        public RateType FromRateType
        {
            get { return _fromRateType; }
            set { _fromRateType = value; }
        }

        public RateType ToRateType
        {
            get { return _toRateType; }
            set { _toRateType = value; }
        }

        public RateTypeCollection RateTypes
        {
            get { return _rateTypes; }
            set { _rateTypes = value; }
        }

        public RatesCopy()
        {
            InitializeComponent();
        }

        private void AddBindings()
        {
        }

        /// <summary>
        /// Fixed-pair mode: both rate types are given and RateTypes is null, so form_Shown shows
        /// their names in disabled combos.
        /// </summary>
        public static void ShowRatesCopy(RateType fromRateType, RateType toRateType, Control owner)
        {
            owner.Cursor = Cursors.WaitCursor;

            using (RatesCopy ratesCopy = new RatesCopy())
            {
                ratesCopy.FromRateType = fromRateType;
                ratesCopy.ToRateType = toRateType;
                ratesCopy.RateTypes = null;
                ratesCopy.ShowDialog(owner);
            }

            owner.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Selection mode: the pair is left null, so form_Shown fills both combos from rateTypes.
        /// </summary>
        public static void ShowRatesCopy(Norvedex.Pms.Business.RateTypeCollection rateTypes, Control owner)
        {
            owner.Cursor = Cursors.WaitCursor;

            using (RatesCopy ratesCopy = new RatesCopy())
            {
                ratesCopy.FromRateType = null;
                ratesCopy.ToRateType = null;
                ratesCopy.RateTypes = rateTypes;
                ratesCopy.ShowDialog(owner);
            }

            owner.Cursor = Cursors.Default;
        }

        private void form_Shown(object sender, EventArgs e)
        {
            if (this.FromRateType == null)
            {
                // A copy needs two different rate types; with zero or one available the dialog
                // closes as soon as it is shown.
                if (RateTypes.Count <= 1)
                {
                    this.Close();
                    return;
                }

                foreach (RateType rt in RateTypes)
                {
                    cmboFromRateType.Items.Add(rt.Name);
                    cmboToRateType.Items.Add(rt.Name);
                }

                // The first two entries are preselected so that source and target start out
                // different.
                cmboFromRateType.Text = RateTypes[0].Name;
                cmboToRateType.Text = RateTypes[1].Name;
            }
            else
            {
                cmboFromRateType.Text = _fromRateType.Name;
                cmboFromRateType.Enabled = false;
                cmboToRateType.Text = _toRateType.Name;
                cmboToRateType.Enabled = false;
            }

            dtpFromDate.Value = DateTime.Now;
            // The end date defaults to today plus the server's MatrixPopulationInterval in days,
            // e.g. an interval of 365 gives one year ahead.
            dtpToDate.Value = DateTime.Now.AddDays(Session.State.Server.MatrixPopulationInterval);

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Rate types are compared by displayed name; picking the same one twice does nothing
            // and leaves the dialog open.
            if (cmboFromRateType.Text == cmboToRateType.Text)
                return;

            // Multiplier applied to every copied amount; 1 means the "Do not adjust rate" option.
            decimal adjustment = 1;
            if (this.rbAdjustBnB.Checked)
            {
                // Removes the net-rate markup, e.g. a markup of 0.15 gives 1 / 1.15 ≈ 0.8696, so a
                // rate of 100 becomes about 86.96.
                adjustment = 1 / (decimal)(1 + Session.State.Distribution.EvdaRiaNetRateMarkupRate);

            }
            else if (this.rbAdjustPercent.Checked)
            {
                if (!decimal.TryParse(this.tbnPercent.Text, out adjustment))
                {
                    MessageBox.Show("Percentage of rate is not in a understandable format", "Validation failure");
                    return;
                }
                // Converts the entered percentage to a multiplier, e.g. 80 becomes 0.8.
                adjustment = adjustment / 100;
            }

            // In fixed-pair mode the supplied rate types are used; otherwise they are looked up by
            // name in RateTypes.
            RateType fromRateType = this.FromRateType ?? GetRateType(this.cmboFromRateType.Text);
            RateType toRateType = this.ToRateType ?? GetRateType(this.cmboToRateType.Text);

            // Only informs the user about rack-rate targets; the copy still goes ahead.
            if (toRateType.IsRackRate)
            {
                MessageBox.Show(this, string.Format("The \"{0}\" rate will keep the current rates for any missing base rate in the \"{1}\" type.", toRateType.Name, fromRateType.Name), "Copy Rates", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            bool copyMinimunStay = this.cbMinimumStay.Checked;

            // Both buttons are disabled so the copy cannot be started a second time or cancelled
            // partway through.
            this.btnOK.Enabled = false;
            this.btnCancel.Enabled = false;

            BeginLongGuiOperation(delegate()
            {
                CopyRateTypes(fromRateType, toRateType, adjustment, copyMinimunStay, this.dtpFromDate.Value, this.dtpToDate.Value, false);
            });

            // Setting DialogResult closes the modal dialog.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Base rates are copied first; the same source base-rate collection is then used to decide
        /// which dated entries need their own copy.
        /// </summary>
        public static void CopyRateTypes(RateType fromRateType, RateType toRateType, decimal adjustment, bool copyMinimunStay, DateTime startDate, DateTime endDate, bool createBaseRates)
        {
            BaseRateCollection FromBaseRates = BaseRateCollection.GetRateType(fromRateType.ID);

            CopyBaseRates(fromRateType, toRateType, FromBaseRates, adjustment, copyMinimunStay,createBaseRates);
            CopyRatesAdjustments(fromRateType, toRateType, FromBaseRates, adjustment, copyMinimunStay, startDate, endDate);
        }

        private static void CopyRatesAdjustments(RateType fromRateType, RateType toRateType, BaseRateCollection FromBaseRates, decimal adjustment, bool copyMinimunStay, DateTime startDate, DateTime endDate)
        {
            // Loads the source rate type's matrix entries for each date and product in the range.
            RateMatrix fromRates = RateMatrix.Get(startDate, endDate, fromRateType.ID);

            foreach (EffectiveRateSubsetInfo rate in fromRates)
            {
                // Entries that equal the base rate are already carried by the copied base rates,
                // so only overriding entries are written as fixed values.
                if (RateIsDifferentFromBaseRate(rate, FromBaseRates))
                {
                    RateMatrix.UpdateCriteria changes = new RateMatrix.UpdateCriteria(Session.State.Token, rate.Date, rate.Date, rate.ProductId, toRateType.ID);
                    if (copyMinimunStay)
                    {
                        changes.MinimumStayChange = RateMatrix.MinimumStayChange.Fixed;
                        changes.MinimumStayAmount = rate.MinimumStay;
                    }
                    changes.RateChange = RateMatrix.RateChange.Fixed;
                    // The entry is written for a single day, e.g. a rate of 120 with a multiplier
                    // of 0.8 stores 96 on that date.
                    changes.RateAmount = rate.Rate * adjustment;

                    RateMatrix.UpdateRates(changes);
                }
            }
        }

        /// <summary>
        /// Finds the base rate for the entry's rate type and product. A different minimum stay
        /// counts as a difference; otherwise the entry is compared with the weekday or the weekend
        /// rate, depending on whether its day falls in the property's WeekdayDays. An entry with no
        /// matching base rate counts as not different and is not copied.
        /// </summary>
        private static bool RateIsDifferentFromBaseRate(EffectiveRateSubsetInfo rate, BaseRateCollection baseRates)
        {
            foreach (BaseRate eachRate in baseRates)
            {
                if (eachRate.RateTypeID == rate.RateTypeId && eachRate.ProductID == rate.ProductId)
                {
                    if (rate.MinimumStay != eachRate.MinimumStay)
                        return true;

                    if (EnumHelper.IsDayOfWeekInDaysInWeek(rate.Date.DayOfWeek, Session.State.Property.WeekdayDays))
                        return rate.Rate != eachRate.WeekdayRate;

                    return rate.Rate != eachRate.WeekendRate;
                }
            }

            return false;
        }

        /// <summary>
        /// Target base rates are matched to source ones by product and overwritten with the scaled
        /// amounts; a source product with no target base rate is skipped unless createBaseRates is
        /// set, in which case a new one is added.
        /// </summary>
        private static void CopyBaseRates(RateType fromRateType, RateType toRateType, BaseRateCollection FromBaseRates, decimal adjustment, bool copyMinimunStay, bool createBaseRates)
        {
            BaseRateCollection ToBaseRates = BaseRateCollection.GetRateType(toRateType.ID);
            foreach (BaseRate fromRate in FromBaseRates)
            {
                BaseRate toRate = FindMatchingBaseRate(fromRate, ToBaseRates);

                if (toRate == null)
                {
                    if (!createBaseRates) continue;
                    toRate = ToBaseRates.AddNew(Session.State.Token);
                    toRate.ProductID = fromRate.ProductID;
                    toRate.RateTypeID = toRateType.ID;
                    
                }

                toRate.ExtraAdultFee = fromRate.ExtraAdultFee * adjustment;
                toRate.ExtraChildFee = fromRate.ExtraChildFee * adjustment;
                if (copyMinimunStay)
                    toRate.MinimumStay = fromRate.MinimumStay;
                toRate.Status = fromRate.Status;
                toRate.Type = toRateType;
                toRate.WeekdayRate = fromRate.WeekdayRate * adjustment;
                toRate.WeekendRate = fromRate.WeekendRate * adjustment;
            }

            // For a target that is not a rack rate, base rates for products absent from the source
            // are removed so the target mirrors the source; a rack-rate target keeps them, as the
            // message in btnOK_Click tells the user.
            if (!toRateType.IsRackRate)
            {
                // Removals are collected first because removing items while enumerating
                // ToBaseRates would invalidate the enumeration.
                List<BaseRate> toRemove = new List<BaseRate>();
                foreach (BaseRate toRate in ToBaseRates)
                {
                    BaseRate fromRate = FindMatchingBaseRate(toRate, FromBaseRates);
                    if (fromRate == null)
                    {
                        toRemove.Add(toRate);
                    }
                }

                foreach (BaseRate removeBaseRate in toRemove)
                {
                    ToBaseRates.Remove(removeBaseRate);
                }
                
            }

            // A single save persists the additions, edits and removals together.
            ToBaseRates.Save();
        }

        /// <summary>
        /// Matches on ProductID only, since each collection passed in is loaded for a single rate
        /// type; returns the first match, or null if there is none.
        /// </summary>
        private static BaseRate FindMatchingBaseRate(BaseRate fromBaseRate, BaseRateCollection BaseRates)
        {
            foreach (BaseRate rate in BaseRates)
            {
                if (rate.ProductID == fromBaseRate.ProductID) return rate;
            }
            return null;
        }


        /// <summary>
        /// Exact, case-sensitive name match; returns null when no rate type has that name.
        /// </summary>
        private RateType GetRateType(string rateTypeName)
        {
            foreach (RateType rateType in this.RateTypes)
            {
                if (rateTypeName == rateType.Name) return rateType;
            }
            return null;
        }


        private void rbAdjustPercent_CheckedChanged(object sender, EventArgs e)
        {
            // The percentage box can only be edited while its option is selected.
            this.tbnPercent.Enabled = this.rbAdjustPercent.Checked;
        }
        
    }
}

/*
 * Extends the tax and rate matrices one day at a time up to a horizon a set number of days ahead,
 * copying values from records that already exist. DoExecute works out the horizon from the
 * server's matrix population interval, runs DoTheWork, and then reschedules the job for a day
 * later. If an exception is thrown, it logs the exception and returns Failure without
 * rescheduling. DoTheWork loads the MaxDateInMatrixes server setting into a field that
 * AddRateMatrixRecords updates, then fills taxes before rates. Each tax copies its latest dated
 * entry forward, while each rate copies the entry for the same weekday one year earlier.
 */
using System;
using Norvedex.Pms.Business;
using Norvedex.Common.Data;
using Norvedex.Common;

namespace Norvedex.Pms.Jobs
{
    public class PopulateRatesAndTaxes : JobProcessorBase
    {
        private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Overrides the base class's auto-retry delay with 60 * 60 = 3600 seconds, one hour.
        /// </summary>
        protected override int AutoRetrySeconds
        {
            get
            {
                return (60 * 60);
            }
        }

        protected override Job.JobExecutionResult DoExecute(Job job)
        {
            try
            {
                // The horizon is midnight today plus the interval plus one day. With an interval
                // of 30, both matrices are filled through today + 31 days inclusive.
                DateTime populateThrough = DateTime.Now.Date.AddDays(Session.State.Server.MatrixPopulationInterval + 1);
                DoTheWork(Session.State.Token, populateThrough);
                // Rescheduling happens only on this success path; an exception jumps to the catch,
                // which returns Failure.
                ReSchedule(job);
                return Job.JobExecutionResult.Success;
            }
            catch (Exception e)
            {
                Log.Info("PopulateRatesAndTaxes caught and is eating exception.", e);
                return Job.JobExecutionResult.Failure;
            }
        }

        public void DoTheWork(StateToken token, DateTime populateThrough)
        {
            // The setting is loaded here so AddRateMatrixRecords can store the new end date. That
            // method loads the setting itself if it is called directly while the field is still
            // null.
            _maMaxDateInMatrixes = MetaAttribute.Get(token, MetaCategory.ServerSettings, "MaxDateInMatrixes");        
            AddTaxMatrixRecords(token, populateThrough);
            AddRateMatrixRecords(token, populateThrough);
        }

        internal static void ReSchedule(Job job)
        {
            // The next run is exactly 24 hours from now, so it keeps the current time of day.
            job.ChangeStatusAndReschedule(Job.JobStatus.Scheduled, DateTime.Now.AddDays(1), Session.State.Token);
        }

        /// <summary>
        /// This field is shared across the rate-type loop. Every rate type that is not skipped
        /// overwrites and saves it, so the last such rate type decides the stored value.
        /// </summary>
        MetaAttribute _maMaxDateInMatrixes = null;

        public void AddRateMatrixRecords(StateToken token, DateTime populateThrough)
        {
            Log.Info("AddRateMatrixRecords is called.");

            if (_maMaxDateInMatrixes == null)
	        {
                _maMaxDateInMatrixes = MetaAttribute.Get(token, MetaCategory.ServerSettings, "MaxDateInMatrixes");        
            } 

            //If there is no existing record in Ratematrix, exit this function gracefully
            string selectStatement = "SELECT count(*) FROM RateMatrix WHERE Status <> 'Deleted'";
            // If the table has no non-deleted rows, there is no rate data to extend, so no rate
            // type is processed.
            if (Db.SelectInteger(selectStatement) == 0)
            {
                Log.Info("AddRateMatrixRecords is quitting because there are no existing records in RateMatrix");
                return;
            }

            //Get all rateTypes: RateTypeCollection
            RateTypeCollection rateTypes = RateTypeCollection.Get(token);
            
            foreach (RateType rateType in rateTypes)
            {
                Log.Info("AddRateMatrixRecords starting updating dates for " + rateType.Name + ".");

                BaseRateCollection baseRates = BaseRateCollection.Get(rateType);
                // A rate type without base rates gets no new matrix days.
                if (baseRates == null || baseRates.Count == 0)
                {
                    Log.InfoFormat("Not making a ratematrix for ratetype:{0} because this has no base rates!", rateType.ID);
                    continue;
                }

                //BaseDate = max(EndDate of latest RateMatrix with the current rateTypeId)
                selectStatement = "SELECT max(Date) FROM RateMatrix where RateTypeId=" + rateType.ID;
                // New days start the day after the latest RateMatrix date for this rate type,
                // counting rows of any status because the query has no status filter. For example,
                // if the latest date is day D, filling starts at D+1.
                DateTime startDate = Db.SelectDateTime(selectStatement).AddDays(1);

                DateTime endDate = populateThrough;

                // The matrix already reaches past the horizon. The stored max date becomes
                // startDate, one day past the latest existing date, and no days are added for this
                // rate type.
                if (endDate < startDate)
                {
                    _maMaxDateInMatrixes.DateTimeValue = startDate;
                    _maMaxDateInMatrixes.Save();
                    Log.Info("AddRateMatrixRecords is quitting for " + rateType.Name + " because EndDate < StartDate (" + endDate.ToShortDateString() + ", " + startDate.ToShortDateString() + "). This may be Ok if the innkeeper adjusted the time settings.");
                    continue;
                }

                // The end date is saved before any day is written, so the setting holds the target
                // end even if some days find no source data.
                _maMaxDateInMatrixes.DateTimeValue = endDate;
                _maMaxDateInMatrixes.Save();
                // The loop includes both ends: with a latest date D and a horizon E, it fills E -
                // D days, from D+1 through E.
                for (DateTime date = startDate; date <= endDate; date = date.AddDays(1))
                {
                    PopulateRateMatrixForDate(date, rateType, token);
                }

                Log.Info("AddRateMatrixRecords finished updating dates for " + rateType.Name + " from " + startDate.ToShortDateString() + " to " + endDate.ToShortDateString() + ".");
            }
        }

        ///Get EffectiveRates matching the given the target date using looking at the last year value
        ///Update RateMatrix for the rates matching the date/productid
        private static void PopulateRateMatrixForDate(DateTime date, RateType rateType, StateToken token)
        {
            Log.Info("PopulateRateMatrixForDate invoked with Date=" + date.ToShortDateString() + " and RateType=" + rateType.Name + "(#" + rateType.ID + ").");

            // The source day lies about one year back and falls on the same weekday, so a weekend
            // day copies weekend values.
            DateTime lastYearDate = FindClosestLastYearDateWithSameDayOfWeek(date);

            RateMatrix rateMatrix = RateMatrix.Get(lastYearDate, lastYearDate, null, rateType.ID);
            // If there is no source data, only this day is skipped; the caller's loop moves on to
            // the next date.
            if (rateMatrix == null || rateMatrix.Count == 0)
            {
                Log.Info("PopulateRateMatrixForDate is quitting because the previous year rate information is not available");
                return;
            }
            // Each source row gives one product's rate for the rate type on the source day, and
            // that rate is re-applied to the new date.
            foreach (EffectiveRateSubsetInfo rate in rateMatrix)
            {
                ProductType currentProduct = ProductType.Get(rate.ProductId);
                BaseRate baseRate = BaseRate.Get(currentProduct.ID, rateType.ID);
                // A product whose base rate for this rate type is missing or not Active is skipped
                // for this day.
                if (baseRate == null || baseRate.Status != Status.Active)
                {
                    Log.InfoFormat("Not making a ratematrix for product:{0}, ratetype:{1} because this combo lacks a base rate!", currentProduct.ID, rateType.ID);
                    continue;
                }
                Log.Debug("RateMatrix passes baserate validation");

                // The criteria cover a single day (date to date) for the source row's product and
                // rate type.
                RateMatrix.UpdateCriteria criteria = new RateMatrix.UpdateCriteria(token, date, date, rate.ProductId, rate.RateTypeId);
                // Availability is not copied from the source row; it is reset to the product's
                // maximum availability.
                criteria.AvailableAmount = currentProduct.GetMaxAvailability();
                // The Fixed change modes apply the availability, minimum stay and rate as given
                // values, and the day is set Active and Open.
                criteria.AvailableChange = RateMatrix.AvailableChange.Fixed;
                criteria.IncludeInserts = true;
                criteria.MinimumStayAmount = rate.MinimumStay;
                criteria.MinimumStayChange = RateMatrix.MinimumStayChange.Fixed;
                criteria.RateAmount = rate.Rate;
                criteria.RateChange = RateMatrix.RateChange.Fixed;
                criteria.RateStatus = RateStatus.Active;
                criteria.StatusChange = RateMatrix.StatusChange.Open;
                // All seven weekday flags are set, so the single target day is included whatever
                // its weekday.
                criteria.ApplyToDays = DaysInWeek.None | DaysInWeek.Sunday | DaysInWeek.Monday | DaysInWeek.Tuesday | DaysInWeek.Wednesday | DaysInWeek.Thursday | DaysInWeek.Friday | DaysInWeek.Saturday;
                RateMatrix.UpdateRates(criteria);
            }


            // The count logged is the number of source rows, including any that were skipped for
            // lacking a base rate.
            Log.Info("PopulateRateMatrixForDate successfully created " + rateMatrix.Count + " records.");
        }

        private static DateTime FindClosestLastYearDateWithSameDayOfWeek(DateTime date)
        {
            // 365 days is 52 weeks plus one day, so this date falls one weekday earlier than the
            // input date.
            DateTime lastYear = date.AddDays(-365);

            if (date.DayOfWeek == lastYear.DayOfWeek)
            {
                return lastYear;
            }

            DateTime closestIsEarlier = DateTime.MinValue;
            // The earlier window runs from six days before lastYear through lastYear. These seven
            // consecutive days hold exactly one of each weekday, so this loop always finds a
            // match.
            for (DateTime earlier = lastYear.AddDays(-6); earlier <= lastYear; earlier = earlier.AddDays(1))
            {
                if (earlier.DayOfWeek == date.DayOfWeek)
                {
                    closestIsEarlier = earlier;
                    break;
                }
            }

            DateTime closestIsLater = DateTime.MinValue;
            // The later window covers the six days after lastYear.
            for (DateTime later = lastYear.AddDays(+1); later <= lastYear.AddDays(+6); later = later.AddDays(1))
            {
                if (later.DayOfWeek == date.DayOfWeek)
                {
                    closestIsLater = later;
                    break;
                }
            }
            // Ties go to the later date. Trace for a Wednesday: 365 days back is a Tuesday. The
            // earlier match is 6 days before that Tuesday and the later match is 1 day after, so 6
            // < 1 is false and the result is the Wednesday 364 days back.
            if ((lastYear.Subtract(closestIsEarlier)) < (closestIsLater.Subtract(lastYear)))
            {
                return closestIsEarlier;
            }

            return closestIsLater;
        }


        /// <summary>
        /// For each tax that already has non-deleted TaxMatrix rows, this copies the entry from its
        /// latest date onto every following day up to the horizon. Unlike the rate pass, it does
        /// not touch MaxDateInMatrixes.
        /// </summary>
        private static void AddTaxMatrixRecords(StateToken token, DateTime populateThrough)
        {
            Log.Info("AddTaxMatrixRecords is called.");
            
            //Get taxes: TaxCollection
            TaxCollection taxes = TaxCollection.Get(token);
            //If there are no taxes, exit this function gracefully
            if (taxes == null || taxes.Count == 0)
            {
                Log.Info("AddTaxMatrixRecords is quitting because there are no taxes.");
                return;
            }
            
            foreach (Tax tax in taxes)
            {
                Log.Info("AddRateMatrixRecords started updating dates for " + tax.Name + ".");
                //If there is no existing record in Tax matrix for this tax, skip it
                if (Db.SelectInteger("SELECT COUNT(*) FROM TaxMatrix WHERE Status <> 'Deleted' And TaxID = " + tax.ID) == 0)
                {
                    Log.Info("AddTaxMatrixRecords is quitting for " + tax.Name + " because there are no existing records in TaxMatrix");
                    continue;
                }
                //BaseDate = max(Date) of TaxMatrix with the current TaxID 
                string selectStatement = "SELECT MAX(Date) FROM TaxMatrix WHERE TaxID =" + tax.ID;
                // The base date is the latest TaxMatrix date for this tax, taken over rows of any
                // status.
                DateTime baseDate = Db.SelectDateTime(selectStatement);

                DateTime startDate = baseDate.AddDays(1);

                DateTime endDate = populateThrough;

                // If the tax is already filled to the horizon, it gets no new days.
                if (endDate < startDate)
                {
                    Log.Info("AddTaxMatrixRecords is quitting for " + tax.Name + " because EndDate < StartDate (" + endDate.ToShortDateString() + ", " + startDate.ToShortDateString() + "). This may be Ok if the innkeeper adjusted the time settings.");
                    continue;
                }

                //Look into TaxMatrix for bseDate with the given TaxID to get base tax details
                TaxMatrix taxMatrix = TaxMatrix.Get(baseDate, baseDate, tax.ID);
                if (taxMatrix == null || taxMatrix.Count == 0)
                {
                    Log.Info("AddTaxMatrixRecords is quitting for " + tax.Name + " because there are no taxes populated for the current date (" + baseDate.ToShortDateString() + ") and tax " + tax.Name + " (#" + tax.ID + ").");
                    continue;
                }
                else // Create matrix entries for each day
                {
                    //Add tax matrix records until the new end date for each date within (basedate: or [date1, date2) ) using the basedate tax matrix records
                    for (DateTime date = startDate; date <= endDate; date = date.AddDays(1))
                    {
                        // Only the first entry from the base day is copied, into each date from
                        // baseDate+1 through populateThrough inclusive.
                        PopulateTaxesForDate(token, date, tax, (EffectiveTaxSubsetInfo)taxMatrix[0]);
                    }
                }
                Log.Info("AddRateMatrixRecords finished updating dates for " + tax.Name + " from " + startDate.ToShortDateString() + " to " + endDate.ToShortDateString() + ".");
            }
        }

        /// <summary>
        /// Writes a one-day TaxMatrix entry for the tax, using the amount, amount type and
        /// calculation of the base entry.
        /// </summary>
        private static void PopulateTaxesForDate(StateToken token, DateTime date, Tax tax, EffectiveTaxSubsetInfo baseTax)
        {
            Log.Info("PopulateTaxesForDate invoked with Date=" + date.ToShortDateString() + " and tax #" + baseTax.ID + ".");

            TaxMatrix.UpdateCriteria criteria = new TaxMatrix.UpdateCriteria(token, date, date, tax.ID);
            criteria.Amount = baseTax.Amount;
            criteria.AmountType = baseTax.AmountType;
            // All seven weekday flags are set, so the single target day is included whatever its
            // weekday.
            criteria.ApplyToDays = DaysInWeek.None | DaysInWeek.Sunday | DaysInWeek.Monday | DaysInWeek.Tuesday | DaysInWeek.Wednesday | DaysInWeek.Thursday | DaysInWeek.Friday | DaysInWeek.Saturday;
            criteria.Calculation = baseTax.Calculation;
            criteria.IncludeInserts = true;
            // The tax ID is taken from the base entry rather than from the tax argument.
            criteria.TaxId = baseTax.TaxId;

            TaxMatrix.UpdateTaxes(criteria);
        }



    }
}

/*
 * Brings a database up to the current data version. ApplyUpdates reads the stored "DataVersion"
 * server setting, creating it as 1 when absent. It then runs each numbered update whose number is
 * above that version, in ascending order, each inside its own log context. Each update makes its
 * change and then writes its own number back to "DataVersion", so a run that stops partway resumes
 * at the first step whose number is still above the stored version. Adding a step means writing a
 * new DataUpdateVnnn that sets its number, plus a matching guarded call at the end of
 * ApplyUpdates.
 */
using System;
using Norvedex.Common;
using System.Data;
using System.Collections.Generic;

namespace Norvedex.Pms.Business
{  
    public class DataUpdates
    {
        public static void ApplyUpdates(StateToken token)
        {
            int dataVersion;

            using (Log.PushContext("ApplyUpdates"))
            {
                // The version is read once here, and later steps are decided against this value
                // rather than the one each step writes. Example: a stored 11 runs steps 12, 13 and
                // 14, while a database with no setting gets 1 and runs every step from 2 to 14.
                dataVersion = MetaAttribute.Ensure(token, MetaCategory.ServerSettings, "DataVersion", 1).NumberValueInt;
                Log.InfoFormat("Retrieved DataVersion {0}", dataVersion);

                // The guard sits inside the using, so the log context is pushed even when the step
                // is skipped.
                using (Log.PushContext("ApplyUpdates-002"))
                    if (dataVersion < 2) DataUpdateV002(token);
                using (Log.PushContext("ApplyUpdates-003"))
                    if (dataVersion < 3) DataUpdateV003(token);
                using (Log.PushContext("ApplyUpdates-004"))
                    if (dataVersion < 4) DataUpdateV004(token);
                using (Log.PushContext("ApplyUpdates-005"))
                    if (dataVersion < 5) DataUpdateV005(token);
                using (Log.PushContext("ApplyUpdates-006"))
                    if (dataVersion < 6) DataUpdateV006(token);
                using (Log.PushContext("ApplyUpdates-007"))
                    if (dataVersion < 7) DataUpdateV007(token);
                using (Log.PushContext("ApplyUpdates-008"))
                    if (dataVersion < 8) DataUpdateV008(token);
                using (Log.PushContext("ApplyUpdates-009"))
                    if (dataVersion < 9) DataUpdateV009(token);
                using (Log.PushContext("ApplyUpdates-010"))
                    if (dataVersion < 10) DataUpdateV010(token);
                using (Log.PushContext("ApplyUpdates-011"))
                    if (dataVersion < 11) DataUpdateV011(token);
                using (Log.PushContext("ApplyUpdates-012"))
                    if (dataVersion < 12) DataUpdateV012(token);
                using (Log.PushContext("ApplyUpdates-013"))
                    if (dataVersion < 13) DataUpdateV013(token);
                using (Log.PushContext("ApplyUpdates-014"))
                    if (dataVersion < 14) DataUpdateV014(token);
            }
        }

        /// <summary>
        /// Recalculates availability across all base rates and raises the database maximum server
        /// memory config to int.MaxValue, then records version 2.
        /// </summary>
        public static void DataUpdateV002(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 2");
            RefreshAvailability(token);
            DbHelper.UpdateDatabaseConfigValue(DbConfig.MaxServerMemory, int.MaxValue.ToString());

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 2);            
        }

        public static void DataUpdateV003(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 3");

            // Need to update all invoice status, LineItems to !HasPaidInFull, DatePaid = null
            // To check for HasPaidInFull, call invoice.AssignDatePaid

            InvoiceCollection icol = InvoiceCollection.Get(new InvoiceCollection.Criteria(token));

            // For each invoice, clears DatePaid on its line items and saves them. Only then does
            // it call AssignDatePaid, so the invoice is re-evaluated against the cleared items.
            foreach (Invoice invoice in icol)
            {
                // GetLineItemsUsingInvoiceIds takes a list, so a one-element list holds the
                // current invoice's ID.
                List<double> invoiceIds = new List<double>();
                invoiceIds.Add(invoice.ID);
                LineItemCollection liCol = LineItemCollection.GetLineItemsUsingInvoiceIds(token, invoiceIds);
                foreach (LineItem li in liCol)
                {
                    li.DatePaid = null;
                }

                liCol.Save();
                invoice.AssignDatePaid();
            }

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 3); 
        }

        public static void DataUpdateV004(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 4");

            // New service fee type called cancellation fee.
            // This will make sure that the new extra is active.
            double extraId = SpecialEntities.CancellationFeeExtra.Get(token).Value;
            // Looks up the extra by the ID held for the cancellation fee entity and sets it
            // active.
            Extra cancelExtra = Extra.Get(extraId);
            cancelExtra.Status = Status.Active;
            cancelExtra.Save();

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 4);
        }

        /// <summary>
        /// Makes no data change and only advances the version to 5.
        /// </summary>
        public static void DataUpdateV005(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 5");
            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 5);
        }

        public static void DataUpdateV006(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 6");

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 6);

            // Ensure supplies 10.00 only when the setting is absent, so an existing value is kept.
            MetaAttribute.Ensure(token, MetaCategory.DistributionSettings, "EvdaRiaMinimumRoomRate", 10.00m);
        }

        public static void DataUpdateV007(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 7");

            // Each Ensure writes its default only when the setting is missing, so values already
            // configured survive.
            MetaAttribute.Ensure(token, MetaCategory.CommerceSettings, "QuickBooksAppId", "YOUR_QUICKBOOKS_APP_ID");
            MetaAttribute.Ensure(token, MetaCategory.CommerceSettings, "QuickBooksAppLogin", "YOUR_QUICKBOOKS_APP_LOGIN");
            MetaAttribute.Ensure(token, MetaCategory.CommerceSettings, "QuickBooksUrl", "https://merchantaccount.quickbooks.com/j/sdkconnection/connectionList?appid=YOUR_QUICKBOOKS_APP_ID&sessionEnabled=false");

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 7);
        }

        public static void DataUpdateV008(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 8");

            MetaAttribute.Ensure(token, MetaCategory.PropertySettings, "PreviewEmailEnabled", false);

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 8);
        }

        public static void DataUpdateV009(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 9");

            MetaAttribute.Ensure(token, MetaCategory.DistributionSettings, "BeLinkToCalendar", false);

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 9);
        }

        public static void DataUpdateV010(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 10");

            DataTable dt = new DataTable();
            // The job is created only when no jobschedule row with the queried name exists.
            Norvedex.Common.Data.Db.Select(dt, "select name from jobschedule where name='PurgeDuplicatedJobSchedule'");

            if (dt.Rows.Count == 0)
            {
                Job job = Job.New(token);
                job.Name = Job.PmsJobs.PurgePmsJobsScheduledTooManyTimes.ToString();
                job.Type = Job.JobType.PmsOnly;
                // Formats today's date as text and parses it back with " 11:45 PM" appended,
                // giving today at 11:45 PM in the current culture.
                job.ExecuteDate = DateTime.Parse(DateTime.Today.ToShortDateString()  + " 11:45 PM");
                job.Save();
            }

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 10);
        }

        public static void DataUpdateV011(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 11");

            DataTable dt = new DataTable();
            // Same pattern as step 10: a job is created only when this select returns no rows.
            Norvedex.Common.Data.Db.Select(dt, "select name from jobschedule where name='ReEncryptCreditCards'");

            if (dt.Rows.Count == 0)
            {
                Job job = Job.New(token);
                job.Name =Job.PmsJobs.ReEncryptCreditCards.ToString();
                job.Type = Job.JobType.PmsOnly;
                job.ExecuteDate = DateTime.Parse(DateTime.Today.ToShortDateString() + " 11:45 PM");
                job.Save();
            }

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 11);
        }


        public static void DataUpdateV012(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 12");

            // Ensure creates each setting if missing and Set then overwrites it. Every database
            // therefore ends this step with NeverDelete and both day counts at 0, whatever was
            // configured before.
            MetaAttribute.Ensure(token, MetaCategory.PropertySettings, "DeleteCardSetting", DeleteCardSettingType.NeverDelete);
            MetaAttribute.Set(token, MetaCategory.PropertySettings, "DeleteCardSetting", DeleteCardSettingType.NeverDelete);

            MetaAttribute.Ensure(token, MetaCategory.PropertySettings, "DeleteCardDaysAfterProcessed", 0);
            MetaAttribute.Set(token, MetaCategory.PropertySettings, "DeleteCardDaysAfterProcessed", 0);

            MetaAttribute.Ensure(token, MetaCategory.PropertySettings, "DeleteCardDaysAfterDeparture", 0);
            MetaAttribute.Set(token, MetaCategory.PropertySettings, "DeleteCardDaysAfterDeparture", 0);

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 12);
        }

        public static void DataUpdateV013(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 13");

            MetaAttribute.Ensure(token, MetaCategory.AccountingSettings, "QbmsMerchantAccountNumber", "");
            // Likewise forces the merchant account number to an empty string, even if one was
            // already stored.
            MetaAttribute.Set(token, MetaCategory.AccountingSettings, "QbmsMerchantAccountNumber", "");

            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 13);
        }
        public static void DataUpdateV014(StateToken token)
        {
            Log.InfoFormat("Starting DataUpdate 14");
            // Adds the property code setting with an empty default and keeps any existing value.
            MetaAttribute.Ensure(token, MetaCategory.DistributionSettings, "GdsPropertyCode", "");
            MetaAttribute.Set(token, MetaCategory.ServerSettings, "DataVersion", 14);
        }    


        /// <summary>
        /// For every base rate, asks RateMatrix to update rates over the full small-datetime range
        /// for that rate's product and rate type. Availability is set to the maximum, and
        /// IncludeInserts is turned off.
        /// </summary>
        public static void RefreshAvailability(StateToken token)
        {
            BaseRateCollection baseRateCollection = BaseRateCollection.Get(token);
            foreach (BaseRate baseRate in baseRateCollection)
            {                
                RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(token, Norvedex.Common.Data.Db.GetSmallDateTimeMinValue(), Norvedex.Common.Data.Db.GetSmallDateTimeMaxValue(), baseRate.ProductID, baseRate.RateTypeID)
                {
                    AvailableChange = RateMatrix.AvailableChange.MaxAvailable,                    
                    IncludeInserts = false
                });
            }
        }

    }
}

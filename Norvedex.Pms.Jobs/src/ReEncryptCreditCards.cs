/*
 * Runs as a daily job with three steps. First it gives the loaded Company a new GUID card
 * encryption key once the last recorded change is about a year old. Then it wipes stored card
 * numbers according to the DeleteCardSetting property setting. Finally it reschedules itself one
 * day ahead. PurgeCreditCards picks which transactions to purge, and PurgePaymentAccounts wipes
 * the credit cards on them.
 */
using System;
using Norvedex.Common;
using Norvedex.Pms.Business;
using System.Net.Mail;

namespace Norvedex.Pms.Jobs
{
	public class ReEncryptCreditCards : JobProcessorBase
	{
		private static readonly string LogContext = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

		protected override Job.JobExecutionResult DoExecute(Job job)
		{
			Company company = Company.Get(Session.State.Token);
			// With no recorded change, this year-1000 fallback makes the age test below true, so
			// the first run gives the company a new key.
			DateTime lastChangedDate = DateTime.Parse("1/1/1000");

			if (company.CreditCardEncryptionKeyLastChanged != null)
			{
				lastChangedDate = company.CreditCardEncryptionKeyLastChanged.Value;
			}

			Log.Info("Cards Last Re-Encrypted On " + lastChangedDate.ToShortDateString());

			// Selected time is a year (less a day, to be safe)
			if (lastChangedDate.AddDays(365.0 - 1.0) < DateTime.Now)
			{
				// The test is lastChanged plus 364 days earlier than now. For example, a key
				// changed on day 0 is replaced on the first run after day 364.
				Log.Info("Time for the annual credit card re-encryption!");
				company.CreditCardEncryptionKey = Guid.NewGuid().ToString();
			}

			// Purging runs on every execution, whether or not the key was just replaced.
			PurgeCreditCards();

			ReSchedule(job);
			return Job.JobExecutionResult.Success;
		}

		internal static void ReSchedule(Job job)
		{
			job.ChangeStatusAndReschedule(Job.JobStatus.Waiting, DateTime.Now.AddDays(1), Session.State.Token);
		}

		public void PurgeCreditCards()
		{
			// The setting string is compared with the enum member names. A value that matches none
			// of them purges nothing.
			string deleteCCSetting = MetaAttribute.Get(MetaCategory.PropertySettings, 
                "DeleteCardSetting").StringValue;
			if(deleteCCSetting == DeleteCardSettingType.NeverDelete.ToString())
				return;

			if (deleteCCSetting == DeleteCardSettingType.AfterProcessed.ToString())
			{
				DeleteAfterProcessed(0);
				return;
			}
			if (deleteCCSetting == DeleteCardSettingType.DaysAfterDeparture.ToString())
			{
				DeleteAfterDeparture();
				return;
			}
			if (deleteCCSetting == DeleteCardSettingType.DaysAfterProcessed.ToString())
			{
				int days = (int)MetaAttribute.Get(MetaCategory.PropertySettings, 
					"DeleteCardDaysAfterProcessed").NumberValue.Value;
				DeleteAfterProcessed(days);
				return;
			}
		}

		private void DeleteAfterProcessed(int numDays)
		{
			// cutoff is today minus numDays plus one day. With numDays 0 (AfterProcessed) it is
			// tomorrow; with numDays 3 it is two days before today.
			DateTime cutoff = DateTime.Today.AddDays(numDays * -1 + 1);
			TransactionCollection transColl = TransactionCollection.Get(new TransactionCollection.Criteria(cutoff));
			PurgePaymentAccounts(transColl);
		}

		private void DeleteAfterDeparture()
		{
			// Delete credit cards N days after departure
			int days = (int)MetaAttribute.Get(MetaCategory.PropertySettings, 
				"DeleteCardDaysAfterDeparture").NumberValue.Value;
			// Uses the same cutoff formula as DeleteAfterProcessed. The loop then gathers only the
			// credit-card transactions of each selected invoice into one collection.
			DateTime cutoff = DateTime.Today.AddDays(days * -1 + 1);
			InvoiceCollection invColl = InvoiceCollection.Get(new InvoiceCollection.Criteria(cutoff));
			TransactionCollection transColl = new TransactionCollection();

			foreach (Invoice inv in invColl)
			{
				TransactionCollection invTransColl = TransactionCollection.Get(inv.ID, "Invoices");
				foreach (Transaction trans in invTransColl)
				{
					if(trans.PaymentAccount.Type == PaymentAccountBase.PaymentAccountType.CreditCard)
						transColl.Add(trans);
				}
			}
			PurgePaymentAccounts(transColl);
		}
		private void PurgePaymentAccounts(TransactionCollection transColl)
		{
			Company company = Company.Get(Session.State.Token);
			string key = company.CreditCardEncryptionKey;

			foreach (Transaction trans in transColl)
			{
				if (trans.PaymentAccount is CreditCardAccount)
				{
					CreditCardAccount card = (CreditCardAccount)trans.PaymentAccount;

					if (!card.IsHapi)
					{
						// The company's current key is set on the card before IsAccountNumberWiped
						// is read.
						card.EncryptionKey = key;

						// In theory the database shouldn't even contain anything that was wiped,
						// but we'll try with exception handling anyway, since this was 
						// causing a crash in a live environment.
						bool alreadyWiped = false;
						try
						{
							// touch it to check
							alreadyWiped = card.IsAccountNumberWiped;
						}
						catch
						{
							// This would only be called for top-level users who hacked the Archive page
							// to archive an account with the same ID as an invoice.
							card.AccountNumber = "XXXXXXXXXXXXXXXXX";
						}

						// If reading the flag threw, alreadyWiped is still false, so the card with
						// the placeholder number is wiped and saved anyway.
						if (!alreadyWiped)
						{
							card.Wipe();
							card.SuppressMarkAsChild();
							card.Save();
						}
					}
				}
			}
		}


	}
}

/*
 * Holds a list of payment accounts that can be of mixed subtypes. The list is filled through the
 * client data portal from one of four criteria classes and saved inside one transaction.
 * DataPortal_Fetch picks a SELECT by the criteria's runtime type and turns each row into an
 * account with PaymentAccountBase.Get. Update first writes removed items with status Deleted, then
 * saves the remaining ones. MagicSort reorders the list in place by the text value of a named
 * property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Norvedex.Common;
using Norvedex.Common.Data;
using static Norvedex.Pms.Business.Model;
using DbParam = global::Norvedex.Common.Data.DbParam;

namespace Norvedex.Pms.Business
{
	[Serializable]
	public class PaymentAccountCollection : PmsBusinessCollectionBase<PaymentAccountBase>
	{
		/// <summary>
		/// Will save the record set to the database and remove all deleted records from the list as well.
		/// </summary>
		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			// Removed accounts are not deleted from the database; they are saved with status
			// Deleted, and the list is cleared so a later Update does not write them again.
			foreach (PaymentAccountBase item in deletedList)
			{
				item.Status = AccountStatus.Deleted;
				item.Update(saveEntityHistory, ignoreCascade, trans);
			}
			deletedList.Clear();

			foreach (PaymentAccountBase item in List)
			{
				item.Update(saveEntityHistory, ignoreCascade, trans);
			}
		}

		#region Magic Sort

		/// <summary>
		/// Pairs the text value of the sort property with the account's position before sorting, so
		/// the sorted order can be mapped back to the accounts.
		/// </summary>
		private struct SortRecord
		{
			public int value;
			public string key;

			public SortRecord(string k, int v)
			{
				this.value = v;
				this.key = k;
			}
		}

		/// <summary>
		/// The comparison looks only at the key text, using Lib.MagicSortCompare. Array.Sort is not
		/// stable, so accounts whose keys compare equal may change their relative order.
		/// </summary>
		private static Comparison<SortRecord> MagicSortByComparer =
            delegate(SortRecord a, SortRecord b)
            {
                return Lib.MagicSortCompare(a.key, b.key);
            };

		/// <summary>
		/// Sorts the collection using the specified property name, with a temporary
		/// data transfer type.
		/// </summary>
		/// <param name="property">The name of the property to sort on</param>
		/// <param name="direction">The direction to sort</param>
		public void MagicSort(string property, ListSortDirection direction)
		{
			IList<PaymentAccountBase> list = this;
			int count = list.Count;

			// key = the string value of the property (using ToString)
			// value = the index of the payment account
			SortRecord[] sorting = new SortRecord[count];

			// this array holds a copy of the payment accounts (this way we don't lose references
			// when we assign values in the collection)
			PaymentAccountBase[] accounts = new PaymentAccountBase[count];


			// The property is looked up on each account's runtime type, and null values become an
			// empty string so they sort as empty text.
			for (int i = 0; i < count; ++i)
			{
				// The accounts are copied first because the loops below overwrite list positions
				// that later iterations still read from.
				PaymentAccountBase account = accounts[i] = list[i];
				System.Reflection.PropertyInfo prop = account.GetType().GetProperty(property);
				object value = prop.GetValue(account, null);
				if (value == null) value = "";
				sorting[i] = new SortRecord(value.ToString(), i);
			}

			// now that we've build our DTO records, we can easily sort
			Array.Sort(sorting, MagicSortByComparer);

			if (direction == ListSortDirection.Ascending)
			{
				for (int i = 0; i < count; i++)
				{
					// copy from the "real" list to the "sorted" list
					list[i] = accounts[sorting[i].value];
				}
			}
			else
			{
				// Descending order reverses the ascending result: the i-th smallest key goes to
				// position count - i - 1, so with three accounts the smallest ends at index 2.
				for (int i = 0; i < count; ++i)
				{
					list[count - i - 1] = accounts[sorting[i].value];
				}
			}
		}

		#endregion

		#region Factory Methods

		private PaymentAccountCollection() { }

		public static PaymentAccountCollection New()
		{
			return new PaymentAccountCollection();
		}

		#region Criteria Get

		[Serializable]
		public class Criteria
		{
			public double? ReferenceID;
			public PaymentAccountBase.PaymentAccountType? AccountType;
			public List<AccountStatus> Statuses = new List<AccountStatus>();

			public string SubType;

			public List<double> AccountIds = null;

			/// <summary>
			/// Explicit statuses switch OnlyActive off; with none given, the list is seeded with
			/// Active alone. Either way Statuses is non-empty, so the fetch uses the IN-list
			/// filter.
			/// </summary>
			public Criteria(double referenceId, PaymentAccountBase.PaymentAccountType accountType, params AccountStatus[] statuses)
			{
				this.ReferenceID = referenceId;
				this.AccountType = accountType;
				if (statuses != null && statuses.Length > 0)
				{
					Statuses.AddRange(statuses);
					OnlyActive = false;
				}
				else
				{
					Statuses.Add(AccountStatus.Active);
					OnlyActive = true;
				}
			}

			/// <summary>
			/// This constructor and the next one leave Statuses empty, so at fetch time the
			/// OnlyActive flag decides whether only Active accounts are returned.
			/// </summary>
			public Criteria(PaymentAccountBase.PaymentAccountType accountType)
			{
				this.AccountType = accountType;
			}

			public Criteria(List<double> accountIds)
			{
				this.AccountIds = accountIds;
			}
			public bool OnlyPositiveBalance = false;
			public Criteria()
			{ }

			public bool OnlyActive = true;
		}

		[Serializable]
		public class CriteriaForUser
		{
			public double Id;

			public CriteriaForUser(User user)
			{
				Id = user.ID;
			}
		}

		[Serializable]
		public class Criteria4WipingPmsCards
		{
			public int SerialNumber;
			public Criteria4WipingPmsCards()
			{
			}

		}

		/// <summary>
		/// Вit criteria of selecting payment accounts
		/// </summary>
		[Serializable]
		public class CriteriaForPaid
		{
			public int Paid;
			public PaymentAccountBase.PaymentAccountType? AccountType;

			public CriteriaForPaid(int paid)
			{
				Paid = paid;
				AccountType = null;
			}

			public CriteriaForPaid(int paid, PaymentAccountBase.PaymentAccountType accountType)
			{
				Paid = paid;
				AccountType = accountType;
			}
		}

		public static PaymentAccountCollection Get(double referenceId, PaymentAccountBase.PaymentAccountType accountType, params AccountStatus[] statuses)
		{
			return (PaymentAccountCollection)ClientDataPortal.Fetch(new Criteria(referenceId, accountType, statuses));
		}
		public static PaymentAccountCollection Get(User user)
		{
			return (PaymentAccountCollection) ClientDataPortal.Fetch(new CriteriaForUser(user));
		}
		/// <summary>
		/// The criteria built here has no status list, so onlyActive alone controls the status
		/// filter.
		/// </summary>
		public static PaymentAccountCollection Get(List<double> accountIds, bool onlyActive)
		{
			return (PaymentAccountCollection)ClientDataPortal.Fetch(new Criteria(accountIds) { OnlyActive = onlyActive });
		}
		#endregion
		public static PaymentAccountCollection Get(Criteria criteria)
		{
			return (PaymentAccountCollection)ClientDataPortal.Fetch(criteria);
		}
		public static PaymentAccountCollection Get(Criteria4WipingPmsCards criteria)
		{
			return (PaymentAccountCollection)ClientDataPortal.Fetch(criteria);
		}
		public static PaymentAccountCollection Get(CriteriaForUser criteria)
		{
			return (PaymentAccountCollection)ClientDataPortal.Fetch(criteria);
		}

		public static PaymentAccountCollection Get(CriteriaForPaid criteria)
		{
			return (PaymentAccountCollection)ClientDataPortal.Fetch(criteria);
		}

		#endregion

		#region DataPortal Methods

		protected override void DataPortal_Fetch(object criteria)
		{
			PaymentAccountsDataTable table = new PaymentAccountsDataTable();
			DbParamHelper dph = new DbParamHelper();
			if (criteria is Criteria)
			{
				Criteria c = (Criteria)criteria;
				// include either the list of statuses or just the ones for "only active"
				if (c.Statuses != null && c.Statuses.Count > 0)
				{
					// Statuses are written into the SQL as quoted text, for example Status in
					// ('Active','Closed').
					dph.Add(true, "Status in (" + Str.CommaSeparatedList(c.Statuses, "'") + ")");
				}
				else
				{
					dph.Add(c.OnlyActive, "Status = @Active", DbParam.StringIn("@Active", Status.Active.ToString()));
				}
				dph.Add(c.OnlyPositiveBalance, "Balance > 0");

				dph.Add(c.ReferenceID.HasValue, "ReferenceID = @ReferenceID", DbParam.DoubleIn("@ReferenceID", c.ReferenceID));
				// When no type is set, the empty string only fills the parameter; the Type filter
				// itself is left out.
				dph.Add(c.AccountType.HasValue, "Type = @Type", DbParam.StringIn("@Type", c.AccountType.HasValue ? c.AccountType.Value.ToString() : ""));
				if (c.SubType != null)
				{
					// SubType is filtered only when an account type is also set.
					dph.Add(c.AccountType.HasValue, "SubType = @SubType", DbParam.StringIn("@SubType", c.SubType));
				}
				if (c.AccountIds != null)
				{
					// An empty ID list gets a 0 added so that the IN clause is still valid SQL,
					// giving ID IN (0); the 0 is added to the list the criteria holds.
					if (c.AccountIds.Count == 0)
					{
						c.AccountIds.Add(0);
					}
					dph.Add(c.AccountIds.Count > 0, "ID IN (" + Str.CommaSeparatedList(c.AccountIds) + ")");
				}
				// LastUsed is the latest insert date among the account's transactions, computed
				// per row by the subquery.
				Db.Select(table, @"SELECT ID, Status, Type, Role, ReferenceID, ReferenceTable, Name, AccountNumber, DisplayAccountNumber, 
                      NameOnAccount, ExpirationDate, AddrStreet1, AddrStreet2, AddrCity, AddrState, AddrZip, AddrCountry, BankName, BankPhone, 
                      RoutingNumber, MetaXml, Balance, SubType, ProductID, (SELECT MAX(InsertDate) FROM Transactions as T WHERE T.PaymentAccountID = PA.ID) as LastUsed
                    FROM PaymentAccounts as PA " + dph.FiltersWithWHERE, dph.DbParams);
			}
			else if (criteria is Criteria4WipingPmsCards)
			{
				// Selects credit-card accounts whose IDs are among at most ten distinct record IDs
				// in entity history after the given serial number, ordered by PAID and ID;
				// LastUsed is simply the current time here.
				Db.Select(table, @"SELECT ID, Status, Type, Role, ReferenceID, ReferenceTable, Name, AccountNumber, DisplayAccountNumber, 
                    NameOnAccount, ExpirationDate, AddrStreet1, AddrStreet2, AddrCity, AddrState, AddrZip, AddrCountry, BankName, BankPhone, 
                    RoutingNumber, MetaXml, Balance, SubType, ProductID, getdate() as LastUsed
					FROM PaymentAccounts WHERE Type = 'CreditCard' AND ID in( SELECT distinct top 10 RecordID from EntityHistory where 
                    SerialNumber > @Serial and ID > 0 and TableName = 'PaymentAccounts' and PAID > 0 )
                    ORDER BY PAID, ID",
								  DbParam.IntegerIn("@Serial", (criteria as Criteria4WipingPmsCards).SerialNumber)
					);
			}
			else if (criteria is CriteriaForUser)
			{
				// Returns every account that references the user, whatever its status.
				Db.Select(table, @"SELECT ID, Status, Type, Role, ReferenceID, ReferenceTable, Name, AccountNumber, DisplayAccountNumber, 
                    NameOnAccount, ExpirationDate, AddrStreet1, AddrStreet2, AddrCity, AddrState, AddrZip, AddrCountry, BankName, BankPhone, 
                    RoutingNumber, MetaXml, Balance, SubType, ProductID, getdate() as LastUsed
					FROM PaymentAccounts
                    WHERE ReferenceTable = 'Users' AND ReferenceId = @ReferenceId",
				  DbParam.DoubleIn("@ReferenceId", (criteria as CriteriaForUser).Id));
			}
			else if (criteria is CriteriaForPaid)
			{
				var crit = criteria as CriteriaForPaid;
				// The account type is an optional second filter on top of the Paid value.
				if (crit.AccountType.HasValue)
				{
					Db.Select(table, @"SELECT ID, Status, Type, Role, ReferenceID, ReferenceTable, Name, AccountNumber, DisplayAccountNumber, 
                    NameOnAccount, ExpirationDate, AddrStreet1, AddrStreet2, AddrCity, AddrState, AddrZip, AddrCountry, BankName, BankPhone, 
                    RoutingNumber, MetaXml, Balance, SubType, ProductID, getdate() as LastUsed
					FROM PaymentAccounts
                    WHERE Paid = @Paid AND Type = @AccountType",
				  DbParam.DoubleIn("@Paid", crit.Paid),
					  DbParam.StringIn("@AccountType", crit.AccountType.ToString())
				  );
				}
				else
				{
					Db.Select(table, @"SELECT ID, Status, Type, Role, ReferenceID, ReferenceTable, Name, AccountNumber, DisplayAccountNumber, 
                    NameOnAccount, ExpirationDate, AddrStreet1, AddrStreet2, AddrCity, AddrState, AddrZip, AddrCountry, BankName, BankPhone, 
                    RoutingNumber, MetaXml, Balance, SubType, ProductID, getdate() as LastUsed
					FROM PaymentAccounts
                    WHERE Paid = @Paid",
				  DbParam.DoubleIn("@Paid", crit.Paid));
				}
			}
			else
			{
				// Any criteria object other than the four handled types is rejected with an
				// exception.
				throw new Exception("Criteria object cannot be recognized: " + criteria);
			}

			foreach (PaymentAccountsRow row in table)
			{
				List.Add(PaymentAccountBase.Get(row));
			}
		}

		protected override void DataPortal_Update(object criteria)
		{
			// All items are written in one transaction that is committed only after the whole
			// Update finishes; if an item throws, the commit is skipped and the using block
			// disposes the uncommitted transaction.
			UpdateCriteriaBase c = (UpdateCriteriaBase)criteria;
			using (IDbTransaction trans = Db.BeginTransaction())
			{
				Update(c.SaveEntityHistory, c.IgnoreCascadeOperations, trans);
				Db.CommitTransaction(trans);
			}
		}

		#endregion
	}
}

using System;
using System.Data.SqlClient;
using System.Data;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// This class is designed to update the database instance tied to a client
	/// upon Dll version update and server restart.
	/// 
	/// Follow the style below to add to the update process:
	///		create a 'override void AddToThis(StateToken token)' method
	///		then call that method within the override ApplyUpdate below
	/// </summary>
	public class DbUpdateV049 : DbUpdateBase
    {
        public DbUpdateV049(int schemaVersion)
       		: base(schemaVersion)
       	{}

		/// <summary>
		/// Makes update here only when the current schema version for this object is
		/// stale.  For example, if the latest schema version is 53 and this number
		/// is 48, then update occurs.  Updates should only step up by one (53 => 54)
		/// unless multiple versions are absolutely necessary.
		///
		/// If multiple version steps must occur, a timeout will have to be relinated up
		/// at the server's startup and each instance process will take longer than
		/// usual to start up for that particular server.
		/// 
		/// Multistep updates are not expected.
		/// </summary>
		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
		{
			// Create defaut MetaAttributes used by software
			CreateQuickBooksMetaAttributes(stateToken);

            // Runs outside the transaction passed to ApplyUpdate, and its errors are logged, not
            // thrown.
            UpdateMetaAttributesForGrid(stateToken);
		}

		private void CreateQuickBooksMetaAttributes(StateToken stateToken)
		{
			Log.Debug("Adding QuickBooks MetaAttributes.");
			// Failures are logged and swallowed, so the schema update continues even if some
			// settings are not created.
			try
			{
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcAR", "Accounts Receivable");
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcDeposits", "Advance Deposits");
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcCash", "Cash");
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcChecks", "Checks");
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcCards", "Credit Cards");
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcGCPayments", "Third Party GCs");
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcDirDeposits", "Direct Deposit");
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcOther", "Other");
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcBank", "Bank Acct");
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcGCLiab", "GC Liability");
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcPrepaidLiab", "Pre-Paid Liability");
				// Added as a boolean value, unlike the text defaults above.
				MetaAttribute.Ensure(stateToken, MetaCategory.AccountingSettings, "QuickBooksAccountWcUseCcNames", false);
			}
			catch (Exception ex)
			{
				Log.ErrorFormat(ex, "Failed to save QB Wc Account Setting!");
			}
		}

        public static void UpdateMetaAttributesForGrid(StateToken state)
        {
            Log.Debug("Fixing grid Metaattributes so they are owned by paid.");
			try
			{ 
                // Rows are deleted in batches of 30, and the loop ends when the select finds no
                // row.
                while (true)
                {
                    // A new reader is opened on each pass and closed before the delete runs.
                    IDataReader dr = Db.ExecuteReader(
                        "SELECT top 30 ID FROM EntityHistory "
                        + "WHERE TableName = 'MetaAttributes' "
                        + "AND PAID = 0"
                        );
                    bool found;
                    try
                    {
                        found = dr.Read();
                    }
                    finally
                    {
                        dr.Close();
                    }
                    if (!found)
                        break;

                    Db.Run(
                        "DELETE FROM EntityHistory "
                        + "WHERE ID IN (SELECT top 30 ID FROM EntityHistory "
                        + "WHERE TableName = 'MetaAttributes' "
                        + "AND PAID = 0)"
                        );
                }
                // Runs only after the history rows are gone.
                Db.Run(
                    "DELETE FROM MetaAttributes"
                    + " WHERE Name LIKE 'grid%'"
                    + " AND PAID = 0"
                    );
                Db.Run("DELETE FROM Sequences WHERE ClientId = 0");
			}
			catch (Exception ex)
			{
				Log.ErrorFormat(ex, "Failed to update Metaattributes!");
			}
        }
    }
}

/*
 * Schema update step that, for invoices and packages whose status is Deleted, loads their
 * dependent link records and saves them back emptied. ApplyUpdate runs the invoice pass first,
 * then the package pass. Each pass reads matching ids with a parameterized query and works through
 * the reader row by row.
 */
using System;
using System.Data;
using System.Reflection;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV024 : DbUpdateBase
    {        
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        public DbUpdateV024(int versionSerialNumber) : base(versionSerialNumber)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            FixOrphanedTransactionRecords(trans);
            FixOrphanedProductLinkRecords(trans);
        }

        private static void FixOrphanedProductLinkRecords(IDbTransaction trans)
        {
            Log.Debug("Fixing orphaned records in PackageProductLink from deleted packages.");
            // Only products whose Type is Package and whose Status is Deleted are selected; both
            // values are passed as string parameters.
            IDataReader reader = Db.ExecuteReader(  "select id from Products " + 
                                                    "where Type=@Package and Status=@Deleted",
                                                    DbParam.StringIn("@Deleted", Status.Deleted), 
                                                    DbParam.StringIn("@Package", ProductBaseType.Package));
            if (reader != null)
            {
                while (reader.Read())
                {
                    // The id column is read as a double, matching the double ids the link
                    // collections take.
                    double packageId = reader.GetDouble(0);
                    PackageRoomLinkCollection roomLinks = PackageRoomLinkCollection.Get(packageId);
                    // Each package's room links and extra links are cleared and saved separately,
                    // one collection at a time.
                    roomLinks.Clear();
                    roomLinks.Save();

                    PackageExtraLinkCollection extraLinks = PackageExtraLinkCollection.Get(packageId);
                    extraLinks.Clear();
                    extraLinks.Save();
                }
            }
        }

        private static void FixOrphanedTransactionRecords(IDbTransaction trans)
        {
            Log.Debug("Fixing orphaned records in Transactions from deleted invoices.");
            IDataReader reader =
                Db.ExecuteReader("select id from invoices where status=@Deleted", DbParam.StringIn("@Deleted",
                                                                                                   Status.Deleted));
            if (reader != null)
            {
                while (reader.Read())
                {
                    double invoiceId = reader.GetDouble(0);

                    // Transactions are looked up by the invoice id together with the "Invoices"
                    // reference name, and the emptied collection is then saved.
                    TransactionCollection collection = TransactionCollection.Get(invoiceId, "Invoices");
                    collection.Clear();
                    collection.Save();
                }
            }
        }
    }
}

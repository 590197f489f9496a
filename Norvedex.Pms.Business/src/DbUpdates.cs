/*
 * Declares plain field-only holders for imported guest, reservation, payment, room, tax, discount
 * and package data, and two schema updates that run against a transaction. DbUpdateV002 drops
 * obsolete tables and columns. DbUpdateV013 first migrates Containers: it adds an AuxInfo blob
 * column, pages through the rows by ID to turn their comma-separated rate strings into AuxInfo
 * bytes, and then drops the three legacy columns. After that it widens address, phone and code
 * columns in four tables to NVARCHAR. The batch hooks share the _auxInfoRecords list and the ID
 * cursor, so each batch must run as a fetch, then its rows, then Execute, in that order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using Norvedex.Common;

using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using System.Resources;
using System.Drawing.Imaging;
using System.Xml.Serialization;

using Norvedex.Pms.ImmediateJobs;


namespace Norvedex.Pms.Business
{
    internal class ImportedUser
    {
        public string Name;
        public string Last;
        public string Address1;
        public string Address2;
        public string City;
        public string State;
        public string Country;
        public string Dayphone;
        public string Eveningphone;
        public string Cellphone;
        public string Email;
        public string ZipCode;
        public Boolean Marketing;
        public string AdditionalGuests;
    }

    internal class ImportedResDetails
    {
        public DateTime Bookdate;
        public DateTime Arrival;
        public DateTime Departure;
        public string Time;
        public Int32 Adults;
        public Int32 Children;
        public string Specialneeds;
        public string Why;
    }

    internal class ImportedPaymentDetail
    {
        public string Paytype;
        public string Ccname;
        public string Cctype;
        public string Ccnumber;
        public Int32 Expmonth;
        public Int32 Expyear;
        public decimal Amount;
    }

    internal class ImportedRoom
    {
        public string RoomID;
        public string Roomname;
        public int Nights;
        public string Package;
        public string Rates;
    }

    internal class TaxPlanInfo
    {
        public string PlanID;
        public DateTime Date;
        /// <summary>
        /// Starts as an empty list, so taxes can be added to a new plan without a null check.
        /// </summary>
        public List<TaxInfo> Taxes = new List<TaxInfo>();
    }

    internal class TaxInfo
    {
        public string TaxID;
        public DateTime TaxDate;
        public string Name;
        public decimal TaxedAmount;
        public decimal Rate;
        public decimal Amount;
    }

    public class DiscountElement
    {
        public DateTime Date;
        public string Name;
        public decimal Rate;
        public Int32 Quantity;
        public decimal Amount;
    }

    public class PackageElement
    {
        public DateTime Date;
        public string Name;
        public decimal Rate;
        public Int32 Quantity;
        public decimal Amount;
    }

    class DbUpdateV002 : DbUpdateBase
    {
        public DbUpdateV002(int schemaVersion)
            : base(schemaVersion)
        {
        }

        /// <summary>
        /// Every statement is given the caller's transaction, so all the drops belong to that one
        /// transaction.
        /// </summary>
        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            Db.Run(trans, "DROP TABLE LockCounters");
            Db.Run(trans, "DROP TABLE Geopoli");
            Db.Run(trans, "DROP TABLE PostalCodes");
            Db.Run(trans, "DROP TABLE UserPermissionLink");
            Db.Run(trans, "DROP TABLE GroupPermissionLink");
            Db.Run(trans, "DROP TABLE Permissions");
            Db.Run(trans, "ALTER TABLE Invoices DROP COLUMN Name");
            // The foreign key constraint on LineItems.TaxID goes first, because the database will
            // not drop a column while a constraint still references it.
            Db.Run(trans, "ALTER TABLE LineItems DROP CONSTRAINT Taxes_LineItems_FK1");
            Db.Run(trans, "ALTER TABLE LineItems DROP COLUMN TaxID");
            Db.Run(trans, "ALTER TABLE PaymentAccounts DROP COLUMN SecurityCode");
            Db.Run(trans, "ALTER TABLE Users DROP COLUMN Photo");
            Db.Run(trans, "ALTER TABLE Users DROP COLUMN Url");
            Db.Run(trans, "ALTER TABLE Invoices DROP COLUMN NumberOfAdults");
            Db.Run(trans, "ALTER TABLE Invoices DROP COLUMN NumberOfKids");
        }
    }

    public class DbUpdateV013 : DbUpdateBase
    {
        /// <summary>
        /// One pending write for the current batch: the row's ID and the AuxInfo bytes built from
        /// its legacy columns.
        /// </summary>
        class AuxInfoRecord
        {
            public byte[] AuxInfo;
            public double ID;
        }

        /// <summary>
        /// Holds only the current batch: FetchNextBatch clears it, ReadRow appends to it and
        /// Execute writes it out.
        /// </summary>
        List<AuxInfoRecord> _auxInfoRecords = new List<AuxInfoRecord>();

        public DbUpdateV013(int schemaVersion)
            : base(schemaVersion)
        {
        }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            UpdateContainers(stateToken, trans);

            Db.Run(trans, "ALTER Table Users ALTER COLUMN Prefix NVARCHAR(30)");
            Db.Run(trans, "ALTER Table Users ALTER COLUMN AddrState NVARCHAR(100)");
            Db.Run(trans, "ALTER Table Users ALTER COLUMN AddrZip NVARCHAR(100)");
            Db.Run(trans, "ALTER Table Users ALTER COLUMN AddrCountry NVARCHAR(100)");
            Db.Run(trans, "ALTER Table Users ALTER COLUMN Addr2State NVARCHAR(100)");
            Db.Run(trans, "ALTER Table Users ALTER COLUMN Addr2Zip NVARCHAR(100)");
            Db.Run(trans, "ALTER Table Users ALTER COLUMN Addr2Country NVARCHAR(100)");

            Db.Run(trans, "ALTER Table PaymentAccounts ALTER COLUMN AddrState NVARCHAR(100)");
            Db.Run(trans, "ALTER Table PaymentAccounts ALTER COLUMN AddrZip NVARCHAR(100)");
            Db.Run(trans, "ALTER Table PaymentAccounts ALTER COLUMN AddrCountry NVARCHAR(100)");
            Db.Run(trans, "ALTER Table PaymentAccounts ALTER COLUMN BankPhone NVARCHAR(30)");

            Db.Run(trans, "ALTER Table Companies ALTER COLUMN AddrState NVARCHAR(100)");
            Db.Run(trans, "ALTER Table Companies ALTER COLUMN AddrZip NVARCHAR(100)");
            Db.Run(trans, "ALTER Table Companies ALTER COLUMN AddrCountry NVARCHAR(100)");

            Db.Run(trans, "ALTER Table Products ALTER COLUMN Code NVARCHAR(30)");
        }

        private void UpdateContainers(StateToken stateToken, IDbTransaction trans)
        {
            try
            {
                Db.Run("ALTER Table Containers ADD AuxInfo IMAGE NULL");
            }
            catch
            {
                // swallow it intentionally because some machines already have these columns...
            }

            // Order matters here. The AuxInfo column must exist before the rows are written into
            // it, and the legacy columns may only be dropped after every row has been read from
            // them.
            ProcessRows();
            Db.Run("ALTER Table Containers DROP COLUMN ReducedRateMatrixIds, OldRates, OverrideRates");
        }

        /// <summary>
        /// Splits a comma-separated list and parses each non-empty piece, as a decimal when T is
        /// decimal and as a double otherwise, and null gives an empty list. For example "12.5,,30"
        /// yields 12.5 and 30 and skips the empty piece between the commas. Parsing uses the
        /// current culture and throws on any piece that is not a number.
        /// </summary>
        private List<T> ParseLegacyString<T>(string str)
        {
            List<T> list = new List<T>();
            string element;

            foreach (string s in (str ?? "").Split(','))
            {
                element = s;
                if (element.Length == 0) continue;

                if (typeof(T) == typeof(decimal))
                {
                    list.Add((T)(object)decimal.Parse(element));
                }
                else
                {
                    list.Add((T)(object)double.Parse(element));
                }
            }

            return list;
        }

        /// <summary>
        /// Pages through Containers in ID order. A null cursor starts at the lowest ID; otherwise
        /// the query takes only IDs greater than the last one read. The row count is written into
        /// the SQL text as TOP n, so with amount 100 and cursor 57.1 the next page holds up to 100
        /// rows with an ID above 57.1.
        /// </summary>
        protected override IDataReader FetchNextBatch(int amount, ref object cursor)
        {
            // Clearing here keeps rows from the previous batch from being written again by
            // Execute.
            _auxInfoRecords.Clear();

            if (cursor == null)
                return Db.ExecuteReader("SELECT TOP " + amount + " ID, ReducedRateMatrixIds, OldRates, OverrideRates FROM containers ORDER BY ID",
                        DbParam.IntegerIn("@amount", amount));

            return Db.ExecuteReader("SELECT TOP " + amount + " ID, ReducedRateMatrixIds, OldRates, OverrideRates FROM containers WHERE ID > @cursor ORDER BY ID",
                DbParam.IntegerIn("@amount", amount),
                DbParam.DoubleIn("@cursor", (double)cursor));                
        }

        protected override void ReadRow(IDataReader reader, ref object cursor)
        {
            var record = new AuxInfoRecord();
            _auxInfoRecords.Add(record);

            record.ID = reader.GetDouble(0);
            // Moving the cursor on each row leaves it at the highest ID of the batch, which is
            // where the next fetch resumes.
            cursor = record.ID;

            // A NULL column is read as an empty string, which ParseLegacyString turns into an
            // empty list.
            string pUnused = reader.IsDBNull(1) ? ""
                                                : reader.GetString(1);

            string pOldRates = reader.IsDBNull(2) ? ""
                                                  : reader.GetString(2);

            string pOverrideRates = reader.IsDBNull(3) ? ""
                                                       : reader.GetString(3);

            List<double> pUnusedIds = ParseLegacyString<double>(pUnused);
            List<decimal> oldRates = ParseLegacyString<decimal>(pOldRates);
            List<decimal> overrideRates = ParseLegacyString<decimal>(pOverrideRates);

            // AuxInfo is built from the old and override rate lists, each kept in its stored
            // order.
            record.AuxInfo = Container.GenerateAuxInfo_v0(oldRates, overrideRates);
        }

        /// <summary>
        /// Issues one UPDATE per row read in the current batch and matches on the double ID that
        /// ReadRow stored.
        /// </summary>
        protected override void Execute()
        {
            foreach (AuxInfoRecord record in _auxInfoRecords)
            {
                Db.Run("UPDATE Containers SET AuxInfo = @AuxInfo WHERE ID = @ID",
                    DbParam.BlobIn("@AuxInfo", record.AuxInfo),
                    DbParam.DoubleIn("@ID", record.ID)
                );
            }
        }
    }
}

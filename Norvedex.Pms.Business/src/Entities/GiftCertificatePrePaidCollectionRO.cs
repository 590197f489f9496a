/*
 * Loads gift certificate and prepaid payment accounts with one filtered SQL query and stores each
 * row as a packed byte blob. The blob is only unpacked when a property of the record is first
 * read. DataPortal_Fetch builds the query with SetupBasicQueryBuilder and adds filters only for
 * FilterCriteria. SetFields writes each row's columns through a BinaryWriter, and the info
 * struct's Deserialize reads them back with a BinaryReader, so the two must keep the same field
 * order and types. QuickSearchFilter builds a new collection from decoded clones of the records
 * that match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.IO;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business.Entities
{
    /// <summary>
    ///     Object containing all the GiftCertificate/ PrePaid Account  Info.
    /// </summary>
    [Serializable()]
    public class GiftCertificatePrePaidCollectionRO : PmsReadOnlyCollectionBase<GiftCertificatePrePaidCollectionRO.GiftCertificatePrePaidCollectionROInfo>
    {
        /// <summary>
        ///     Information Object containing all the needed information related
        ///     to a signle GiftCertificate / PrePaid record.
        /// </summary>
        [Serializable()]
        public struct GiftCertificatePrePaidCollectionROInfo
        {

            /// <summary>
            /// Packed row bytes produced by SetFields. It is the only field not marked
            /// NonSerialized, so it is all that serialization keeps. It is null once decoded, and
            /// in structs built by Clone or by default, where the getters just return the fields.
            /// </summary>
            private byte[] _blob;

            /// <summary>
            ///     The GiftCertificate/PrepAid Account ID.
            /// </summary>
            [NonSerialized()]
            private double _id;
            /// <summary>
            ///     the GiftCertificate/PrepAid ProductID.
            /// </summary>
            [NonSerialized()]
            private double _productId;
            /// <summary>
            ///     the GiftCertificate/PrepAid InvoiceID.
            /// </summary>
            [NonSerialized()]
            private double _invoiceId;
            /// <summary>
            ///     the Number of the GiftCertificate/PrepAid Account.
            /// </summary>
            [NonSerialized()]
            private string _number;
            /// <summary>
            ///     the Type of the Account.
            /// </summary>
            [NonSerialized()]
            private string _type;
            /// <summary>
            ///     the Face value of the GiftCertficated/PrePaid account. This represents
            ///     the original amount that this paymentAccount held.
            /// </summary>
            [NonSerialized()]
            private decimal _faceValue;
            /// <summary>
            ///     The Balance the GiftCertificate/PrepAid Account holds.
            /// </summary>
            [NonSerialized()]
            private decimal _balance;
            /// <summary>
            ///     the Sale Price of the GiftCertificate.
            /// </summary>
            [NonSerialized()]
            private decimal _salePrice;
            /// <summary>
            ///     The Redemption Status
            /// </summary>
            [NonSerialized()]
            private string _redemptionStatus;
            /// <summary>
            ///     Expiration date, i.e. when the PrepAid /GiftCertficateAccount has to be used by.
            /// </summary>
            [NonSerialized()]
            private DateTime? _expirationDate;
            /// <summary>
            ///     The ExpirationStatus. Either Expired or Valid.
            /// </summary>
            [NonSerialized()]
            private string _expirationStatus;
            /// <summary>
            ///     The Person that bought this account.
            /// </summary>
            [NonSerialized()]
            private string _purchasedBy;
            /// <summary>
            ///     the InvoiceNumber this GiftCertificate/PrePaid account is attached to.
            /// </summary>
            [NonSerialized()]
            private string _invoiceNumber;
            /// <summary>
            ///     the Dates the account was sold.
            /// </summary>
            [NonSerialized()]
            private DateTime? _dateSold;

            /// <summary>
            /// Recipient text decoded from the blob; SetFields takes it from column 12 of the row.
            /// </summary>
            [NonSerialized()]
            private string _to;
            /// <summary>
            ///     From Meta Attributes..
            /// </summary>
            [NonSerialized()]
            private string _from;
            /// <summary>
            ///     the Message.
            /// </summary>
            [NonSerialized()]
            private string _message;
            /// <summary>
            ///     Value message
            /// </summary>
            [NonSerialized()]
            private string _faceValueDetails;

            /// <summary>
            /// Notes text decoded from the blob; SetFields takes it from column 18 without a
            /// DB-null check.
            /// </summary>
            [NonSerialized()]
            private string _notes;

            /// <summary>
            /// Decoded from column 20; it becomes an empty string when that column is DB null.
            /// </summary>
            [NonSerialized()]
            private string _usedBy;

            /// <summary>
            /// Null when the stored string is empty, which is how SetFields encodes a DB-null
            /// column 19.
            /// </summary>
            [NonSerialized()]
            private DateTime? _lastUsedDate;

            /// <summary>
            ///     the GiftCertificate/PrepAid account ID.
            /// </summary>
            public double ID { get { Deserialize(); return _id; } }
            /// <summary>
            ///     the ProductID.
            /// </summary>
            public double ProductID { get { Deserialize(); return _productId; } }
            /// <summary>
            ///     the InvoiceID.
            /// </summary>
            public double InvoiceID { get { Deserialize(); return _invoiceId; } }
            /// <summary>
            ///     the GiftCertificate/PrepAid account Number.
            /// </summary>
            public string Number { get { Deserialize(); return _number; } }
            /// <summary>
            ///     the GiftCertificate/PrePaid account Type.
            /// </summary>
            public string Type { get { Deserialize(); return _type; } }
            /// <summary>
            ///     The InvoiceNumber.
            /// </summary>
            public string InvoiceNumber { get { Deserialize(); return _invoiceNumber; } }
            /// <summary>
            ///     The Expiration Status
            /// </summary>
            public string ExpirationStatus { get { Deserialize(); return _expirationStatus; } }
            /// <summary>
            ///     The Redemption status
            /// </summary>
            public string RedemptionStatus { get { Deserialize(); return _redemptionStatus; } }
            /// <summary>
            ///     the Name the payment Account was purchased to..
            /// </summary>
            public string To { get { Deserialize(); return _to; } }
            /// <summary>
            ///     the From the payment account was purchased..
            /// </summary>
            public string From { get { Deserialize(); return _from; } }
            /// <summary>
            ///     The Purchased By.
            /// </summary>
            public string PurchasedBy { get { Deserialize(); return _purchasedBy; } }
            /// <summary>
            ///     Used By
            /// </summary>
            public string UsedBy { get { Deserialize(); return _usedBy; } }
            /// <summary>
            ///     The Message.
            /// </summary>
            public string Message { get { Deserialize(); return _message; } }
            /// <summary>
            ///     The Face Value.
            /// </summary>
            public string FaceValue { get { Deserialize(); return _faceValue.ToString("C2"); } }
            /// <summary>
            ///     Value Message.
            /// </summary>
            public string FaceValueDetails { get { Deserialize(); return _faceValueDetails; } }
            /// <summary>
            ///     The Balance of the PrePaid/GiftCertificate account.
            /// </summary>
            public string Balance { get { Deserialize(); return _balance.ToString("C2"); } }
            /// <summary>
            ///     The Sale Price.
            /// </summary>
            public string SalePrice { get { Deserialize(); return _salePrice.ToString("C2"); } }
            /// <summary>
            ///     The Sold Date.
            /// </summary>
            public DateTime? DateSold { get { Deserialize(); return _dateSold; } }
            /// <summary>
            ///     The Expiration date.
            /// </summary>
            public DateTime? ExpirationDate { get { Deserialize(); return _expirationDate; } }
            /// <summary>
            ///     The date the account was last used.
            /// </summary>
            public DateTime? LastUsedDate { get { Deserialize(); return _lastUsedDate; } }
            /// <summary>
            ///     The Note Attached.
            /// </summary>
            public string Notes { get { Deserialize(); return _notes; } }


            /// <summary>
            ///     Constructor
            /// </summary>
            /// <param name="blob"></param>
            public GiftCertificatePrePaidCollectionROInfo(byte[] blob)
            {
                // Assigning a fresh default value to this sets every field to zero or null, which
                // a struct constructor must do before it returns; only the blob is then set.
                this = new GiftCertificatePrePaidCollectionROInfo();
                this._blob = blob;
            } 
            /// <summary>
            ///     Copy this object.
            /// </summary>
            /// <returns></returns>
            public GiftCertificatePrePaidCollectionROInfo Clone()
            {
                // The copy starts with a null blob, so its getters skip decoding and return the
                // values copied below.
                var newOne = new GiftCertificatePrePaidCollectionROInfo();
                // Decoding first is required because the fields stay at their defaults until the
                // blob has been read; without it the copy would hold zeros and nulls.
                Deserialize();
                newOne._id = this._id;
                newOne._productId = this._productId;
                newOne._invoiceId = this._invoiceId;
                newOne._number = this._number;
                newOne._type = this._type;
                newOne._invoiceNumber = this._invoiceNumber;
                newOne._expirationStatus = this._expirationStatus;
                newOne._redemptionStatus = this._redemptionStatus;
                newOne._to = this._to;
                newOne._from = this._from;
                newOne._purchasedBy = this._purchasedBy;
                newOne._usedBy = this._usedBy;
                newOne._message = this._message;
                newOne._faceValue = this._faceValue;
                newOne._faceValueDetails = this._faceValueDetails;
                newOne._balance = this._balance;
                newOne._salePrice = this._salePrice;
                newOne._dateSold = this._dateSold;
                newOne._expirationDate = this._expirationDate;
                newOne._lastUsedDate = this._lastUsedDate;
                newOne._notes = this._notes;
                return newOne;
            }
            /// <summary>
            /// Reads the values back in exactly the order SetFields wrote them. BinaryReader
            /// strings carry a length prefix, so a single mismatched read type or position shifts
            /// every later value. Each getter calls this, so the blob is decoded on the first
            /// property read of a given struct value.
            /// </summary>
            private void Deserialize()
            {
                // A null blob means this value has already been decoded or never had one, so the
                // current fields are returned as they are.
                if (_blob == null)
                {
                    return;
                }

                using (MemoryStream memReader = new MemoryStream(_blob))
                {
                    using (BinaryReader reader = new BinaryReader(memReader))
                    {
                        this._id = reader.ReadDouble();
                        this._productId = reader.ReadDouble();
                        this._number = reader.ReadString();
                        this._purchasedBy = reader.ReadString();
                        this._balance = reader.ReadDecimal();
                        // No empty-string check here, because SetFields always writes an encoded
                        // date for column 5.
                        this._dateSold = Lib.DecodeDate(reader.ReadString());
                        this._salePrice = reader.ReadDecimal();
                        this._invoiceId = reader.ReadDouble();
                        this._invoiceNumber = reader.ReadString();
                        this._type = reader.ReadString();
                        this._expirationStatus = reader.ReadString();
                        this._redemptionStatus = reader.ReadString();
                        this._to = reader.ReadString();
                        this._from = reader.ReadString();
                        this._message = reader.ReadString();
                        this._faceValue = reader.ReadDecimal();
                        this._faceValueDetails = reader.ReadString();

                        // An empty string is the marker SetFields writes when the expiration
                        // column is DB null; it maps back to a null date.
                        var expDate = reader.ReadString();
                        if (String.IsNullOrEmpty(expDate))
                        {
                            this._expirationDate = null;
                        }
                        else
                        {
                            this._expirationDate = Lib.DecodeDate(expDate);

                        }
                        this._notes = reader.ReadString();
                        // Same empty-string marker as the expiration date, for column 19.
                        var lastUsedDate = reader.ReadString();
                        if (String.IsNullOrEmpty(lastUsedDate))
                        {
                            this._lastUsedDate = null;
                        }
                        else
                        {
                            this._lastUsedDate = Lib.DecodeDate(lastUsedDate);
                        }
                        this._usedBy = reader.ReadString();
                    }
                }
                // Clearing the blob makes later getter calls on this struct value skip decoding.
                // Copies taken before this point still hold their own blob and decode again on
                // their own.
                _blob = null;
            }
        }
        /// <summary>
        ///   Class/Filter selecion criteria.
        /// </summary>
        [Serializable()]
        public class Criteria : CriteriaBase
        {
            /// <summary>
            ///     Constructor
            /// </summary>
            public Criteria()
                : base(typeof(GiftCertificatePrePaidCollectionRO))
            {
            }
        }

        /// <summary>
        /// Packs one result row into the writer by fixed column ordinal, so the generated SELECT
        /// must put these columns in these positions. Only columns 17, 19 and 20 are checked for DB
        /// null; the other GetString, GetDecimal and GetDateTime calls expect a value.
        /// </summary>
        private void SetFields(BinaryWriter writer, System.Data.IDataReader reader)
        {
            writer.Write(reader.GetDouble(0)); // id
            writer.Write(reader.GetDouble(1)); // Product ID.
            writer.Write(reader.GetString(2)); // number
            writer.Write(reader.GetString(3)); // purchased by
            writer.Write(reader.GetDecimal(4)); // Balance
            writer.Write(Lib.EncodeDate(reader.GetDateTime(5))); // Date Sold
            writer.Write(reader.GetDecimal(6)); // sale price
            writer.Write(reader.GetDouble(7)); // invoice id
            writer.Write(reader.GetString(8)); // invoice number
            writer.Write(reader.GetString(9)); // type
            writer.Write(reader.GetString(10)); // expiration status
            writer.Write(reader.GetString(11)); // redemptionstatus
            writer.Write(reader.GetString(12)); // to
            writer.Write(reader.GetString(13)); // from
            writer.Write(reader.GetString(14)); // messge
            writer.Write(reader.GetDecimal(15)); // facevalue
            writer.Write(reader.GetString(16)); // value message.
            // DB null is written as an empty string, which Deserialize turns back into a null
            // expiration date.
            if (reader.IsDBNull(17))
                writer.Write(""); //expirationDate
            else
                writer.Write(Lib.EncodeDate(reader.GetDateTime(17))); //expirationDate
            writer.Write(reader.GetString(18)); //notes.
            // Empty string again marks a missing last-used date for Deserialize.
            if (reader.IsDBNull(19))
                writer.Write(""); //lastUsedDate.
            else
                writer.Write(Lib.EncodeDate(reader.GetDateTime(19)));
            // Column 20 is the used-by name; an empty string stands for DB null, and Deserialize
            // keeps it as an empty string.
            if (reader.IsDBNull(20))
                writer.Write("");
            else
                writer.Write(reader.GetString(20));
        }
        /// <summary>
        ///     To Meta Attributes Query.
        /// </summary>
        public static string QueryToClause = "ISNULL(MA_TO.ma_to,'')"; 
        /// <summary>
        ///     From Clause.
        /// </summary>
        public static string QueryFromClause = "ISNULL(MA_FROM.ma_from,'')"; 
        /// <summary>
        ///     Message clause.
        /// </summary>
        public static string QueryMessageClause = "ISNULL(MA_MESSAGE.ma_message,'')"; 
        /// <summary>
        ///     Face Value Clause.
        /// </summary>
        public static string QueryFaceValueClause = "ISNULL(MA_FACEVAL.ma_faceval,0.0)"; 
        /// <summary>
        ///     Value Message.
        /// </summary>
        public static string QueryValueMessageClause = "ISNULL(MA_VALMESSAGE.ma_valmessage,'')";
        /// <summary>
        ///     Notes Clause.
        /// </summary>
        public static string QueryNotesClause = "ISNULL(MA_NOTES.ma_notes,'')";

        /// <summary>
        ///     Exemption Status.
        /// </summary>
        public static string QueryExemptionStatusClause = @"CASE WHEN ExpirationDate IS NULL OR ExpirationDate > GetDate() OR ExpirationDate <  '1900-1-1' " +
                                                          @"THEN 'Valid' ELSE 'Expired' END";
        /// <summary>
        ///     Redemption status..
        /// </summary>
        public static string QueryRedemptionStatusClause = String.Format(@"CASE WHEN Balance = 0 THEN 'Fully{{0}}Redeemed' WHEN Balance < {0} THEN 'Partially{{0}}Redeemed' " +
                                                                              @"ELSE 'Not{{0}}Redeemed' END", QueryFaceValueClause);



        /// <summary>
        /// Builds the select over PaymentAccounts. The LineItems and Invoices subqueries are inner
        /// joins, so an account with no line item matching its ProductID, or no invoice matching
        /// that line item, is left out. The MetaAttributes subqueries are left joins keyed on the
        /// account ID, so missing attributes come back as NULL and the ISNULL clauses turn them
        /// into '' or 0.0.
        /// </summary>
        private static FilteredQueryBuilder SetupBasicQueryBuilder(DbParamCollection dbparams)
        {
            var queryBuilder = new FilteredQueryBuilder("PaymentAccounts");
            // The handle for the ID column is kept as the join key for every MetaAttributes
            // subquery below.
            var baseId = queryBuilder.AddDisplayField("ID");
            var baseProductId = queryBuilder.AddDisplayField("ProductID");

            queryBuilder.AddNonNullDisplayField("Name", typeof(string));
            // A Type of 'GiftCertificate' is shown as 'Gift Certificate'; any other value,
            // including NULL, is shown as 'PrePaid Account'.
            queryBuilder.AddComplexComputedDisplayField("CASE WHEN Type = 'GiftCertificate' THEN 'Gift Certificate' ELSE 'PrePaid Account' END", "Type");
            // An expiration date that is NULL, later than the server's current time, or earlier
            // than 1900-1-1 gives 'Valid'. A date of yesterday gives 'Expired'.
            queryBuilder.AddComplexComputedDisplayField(QueryExemptionStatusClause, "ExpirationStatus");
            // QueryRedemptionStatusClause keeps a literal {0} because its braces were doubled when
            // it was formatted. This call fills that {0} with a space. With face value 50, a
            // balance of 0 gives 'Fully Redeemed', 20 gives 'Partially Redeemed' and 50 gives 'Not
            // Redeemed'. A missing face value counts as 0.0, so any positive balance reads 'Not
            // Redeemed'.
            queryBuilder.AddComplexComputedDisplayField(String.Format(QueryRedemptionStatusClause, " "), "RedemptionStatus");
            queryBuilder.AddComplexComputedDisplayField(QueryToClause, "To");
            queryBuilder.AddComplexComputedDisplayField(QueryFromClause, "From");
            queryBuilder.AddNonNullDisplayField("NameOnAccount", typeof(string));
            queryBuilder.AddComplexComputedDisplayField(QueryMessageClause, "Message");
            queryBuilder.AddComplexComputedDisplayField(QueryFaceValueClause, "FaceValue");
            queryBuilder.AddComplexComputedDisplayField(QueryValueMessageClause, "ValueMessage");
            queryBuilder.AddNonNullDisplayField("Balance", typeof(decimal));
            // Dates before 1900-1-1 are returned as NULL, matching the status clause above, which
            // also treats them as having no expiration.
            queryBuilder.AddComplexComputedDisplayField("CASE WHEN ExpirationDate IS NULL OR ExpirationDate < '1900-1-1' THEN NULL ELSE ExpirationDate END", "ExpirationDate");
            queryBuilder.AddComplexComputedDisplayField(QueryNotesClause, "Notes");
            // Latest transaction insert time for this account, or NULL when it has no
            // transactions.
            queryBuilder.AddComplexComputedDisplayField("SELECT MAX(InsertDate) from transactions where PaymentAccountID = PaymentAccounts.ID", "LastDateUssd");
            // First and last name of the primary contact on the invoice of the most recent
            // invoice-linked transaction for this account; NULL when there is none.
            queryBuilder.AddComplexComputedDisplayField("SELECT TOP 1 U.FirstName + ' ' + U.LastName from transactions T Join Invoices I ON T.PaymentAccountID = PaymentAccounts.ID AND T.ReferenceTable = 'INVOICES' AND T.ReferenceID = I.ID JOIN Users U ON I.PrimaryContactID = U.ID ORDER BY T.InsertDate DESC", "LastUsedBy");
            


            // this select statement should susbstitute LineItems Table..
            var selectBaseInvoiceInfo = "SELECT Date AS DateSold, Amount AS SalePrice, InvoiceID, ProductID FROM LineItems";
            // Inner join from the account's ProductID to LineItems, which supplies the sale date,
            // amount and invoice ID.
            queryBuilder.AddSubQueryJoin(selectBaseInvoiceInfo, FilteredQueryBuilder.JoinType.Inner, "LineItemJoin", baseProductId, "ProductID");
            queryBuilder.AddJoinedDisplayField("LineItemJoin", "DateSold");
            queryBuilder.AddJoinedDisplayField("LineItemJoin", "SalePrice");
            // The InvoiceID handle is kept as the key for the Invoices join that follows.
            var invoiceIdField = queryBuilder.AddJoinedDisplayField("LineItemJoin", "InvoiceID");

            var selectBaseInvoiceNumber = "SELECT ID, ConfirmationNumber AS InvoiceNumber FROM Invoices";
            // Inner join to Invoices on the line item's InvoiceID, exposing ConfirmationNumber as
            // InvoiceNumber.
            queryBuilder.AddSubQueryJoin(selectBaseInvoiceNumber, FilteredQueryBuilder.JoinType.Inner, "InvoiceJoin", invoiceIdField, "ID");
            queryBuilder.AddNonNullJoinedDisplayField("InvoiceJoin", "InvoiceNumber", typeof(string));

            var selectAllTo = "Select RecordID,StringValue as ma_to from MetaAttributes where Category='PaymentAccounts' and Name='To'";
            // The alias MA_TO must match the table name used in QueryToClause; the same holds for
            // the other MetaAttributes aliases.
            queryBuilder.AddSubQueryJoin(selectAllTo, FilteredQueryBuilder.JoinType.Left, "MA_TO", baseId, "RecordID");

            var selectAllFrom = "Select RecordID,StringValue as ma_from from MetaAttributes where Category='PaymentAccounts' and Name='From'";
            queryBuilder.AddSubQueryJoin(selectAllFrom, FilteredQueryBuilder.JoinType.Left, "MA_FROM", baseId, "RecordID");

            var selectAllMessage = "Select RecordID,StringValue as ma_message from MetaAttributes where Category='PaymentAccounts' and Name='Message'";
            queryBuilder.AddSubQueryJoin(selectAllMessage, FilteredQueryBuilder.JoinType.Left, "MA_MESSAGE", baseId, "RecordID");

            var selectAllValueMessage = "Select RecordID,StringValue as ma_valmessage from MetaAttributes where Category='PaymentAccounts' and Name='ValueMessage'";
            queryBuilder.AddSubQueryJoin(selectAllValueMessage, FilteredQueryBuilder.JoinType.Left, "MA_VALMESSAGE", baseId, "RecordID");
            //notes.

            var selecAllNotes = "Select RecordID,StringValue as ma_notes from MetaAttributes where Category='PaymentAccounts' and Name='Notes'";
            queryBuilder.AddSubQueryJoin(selecAllNotes, FilteredQueryBuilder.JoinType.Left, "MA_NOTES", baseId, "RecordID");

            //this is for the face value
            var selecAllFaceValue = "Select RecordID,(CAST(COALESCE(NumberValue,0.0) AS DECIMAL(10,2))) as ma_faceval from MetaAttributes where Category='PaymentAccounts' " + 
                                    "and Name='FaceValue'";            
            // NumberValue is cast to DECIMAL(10,2) with NULL turned into 0.0, so the face value
            // column is decimal and matches the GetDecimal read in SetFields.
            queryBuilder.AddSubQueryJoin(selecAllFaceValue, FilteredQueryBuilder.JoinType.Left, "MA_FACEVAL", baseId, "RecordID");
            // The query is returned without a WHERE; DataPortal_Fetch adds the filters.
            return queryBuilder;
        }
        /// <summary>
        ///     Base query.
        /// </summary>
        /// <param name="criteria"></param>
        protected override void DataPortal_Fetch(object criteria)
        {
            // Unlocks the read-only collection so rows can be added during the fetch; it is locked
            // again once the reader is done.
            locked = false; // unlock it.
            var dbparams = new DbParamCollection();
            var query = SetupBasicQueryBuilder(dbparams);
            // Only FilterCriteria adds filter-only fields and WHERE clauses. Any other criteria,
            // such as the one built by the parameterless Get, fetches every matching account.
            if (criteria is FilterCriteria)
            {
                var fcriteria = criteria as FilterCriteria;
                query.AddFilterOnlyFields(fcriteria);
                query.AddFilterCriteriaWheres(fcriteria, dbparams);
            }

            Log.Debug("List: Beginning query");
            // dbparams now holds any values added by AddFilterCriteriaWheres, passed alongside the
            // generated SQL.
            using (IDataReader reader = Db.ExecuteReader(query.GenerateSelect(), dbparams.ToArray()))
            {
                while (reader.Read())
                {
                    // new object
                    using (MemoryStream memWriter = new MemoryStream())
                    {
                        // A new stream and writer are used for each row, so each record gets its
                        // own blob.
                        using (BinaryWriter writer = new BinaryWriter(memWriter))
                        {
                            // Writes the whole row into memWriter before its bytes are taken on
                            // the next line.
                            SetFields(writer, reader);
                            // The record keeps only the bytes; decoding waits until a property is
                            // read.
                            var info = new GiftCertificatePrePaidCollectionROInfo(memWriter.ToArray());
                            this.InnerList.Add(info);
                        }
                    }
                }
            }
            Log.Debug("List: Query done");
            // Locks the collection again so callers see it as read-only.
            locked = true;
        }

        /// <summary>
        ///     Returns a new list holding copies of the records whose From, To, Purchased By,
        ///     Number or Invoice Number contain the given text (case insensitive).
        /// </summary>
        /// <param name="lookFor"></param>
        /// <returns></returns>
        public GiftCertificatePrePaidCollectionRO QuickSearchFilter(string lookFor)
        {
            // The search text is trimmed and lower-cased once. A null lookFor throws, and an empty
            // or all-space one matches every record, because Contains("") is true. For example, "
            // ab12 " becomes "ab12" and matches Number "AB123".
            var search = lookFor.Trim().ToLowerInvariant();
            // Uses the private constructor, so the result is a fresh collection that is not
            // fetched from the database.
            var filtered = new GiftCertificatePrePaidCollectionRO();
            // Reading each property through the loop variable decodes that copy of the struct; the
            // element stored in InnerList keeps its blob.
            foreach (GiftCertificatePrePaidCollectionROInfo info in this.InnerList)
            {
                if ((info.From ?? "").ToLowerInvariant().Contains(search) ||
                    (info.To ?? "").ToLowerInvariant().Contains(search) ||
                    (info.PurchasedBy ?? "").ToLowerInvariant().Contains(search) ||
                    (info.Number ?? "").ToLowerInvariant().Contains(search) ||
                    (info.InvoiceNumber ?? "").ToLowerInvariant().Contains(search))
                {
                    // Clone decodes and copies every field, so each match in the new list is
                    // already unpacked.
                    filtered.InnerList.Add(info.Clone());
                }
            }
            return filtered;
        }

        /// <summary>
        ///     Get the list of GiftCertificate/PrePaid accounts.
        /// </summary>
        public static GiftCertificatePrePaidCollectionRO Get()
        {
            // Fetches with a plain Criteria; DataPortal_Fetch adds filters only when the criteria
            // is a FilterCriteria.
            CriteriaBase criteria = new Criteria();
            return (GiftCertificatePrePaidCollectionRO)ClientDataPortal.Fetch(criteria);
        }

        /// <summary>
        ///     Get a filtered list of GiftCertificate/PrePaid accounts.
        /// </summary>
        /// <param name="criteria"></param>
        /// <returns></returns>
        public static GiftCertificatePrePaidCollectionRO Get(CriteriaBase criteria)
        {
            // A null criteria falls back to the unfiltered fetch.
            if (criteria == null)
                return Get();
            return (GiftCertificatePrePaidCollectionRO)ClientDataPortal.Fetch(criteria);
        }
        
        /// <summary>
        /// Private, so instances come only from Get, QuickSearchFilter or the data portal; it
        /// enables find support.
        /// </summary>
        private GiftCertificatePrePaidCollectionRO()
            : base()
        {
            AllowFind = true;
        }        
    }
}

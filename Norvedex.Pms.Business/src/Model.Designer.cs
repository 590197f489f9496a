#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Norvedex.Pms.Business {
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class Model : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataRow delegate for the BaseRatesDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void BaseRatesRowChangeEventHandler(object sender, BaseRatesRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the CompaniesDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void CompaniesRowChangeEventHandler(object sender, CompaniesRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the ContainersDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void ContainersRowChangeEventHandler(object sender, ContainersRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the EntityHistoryDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void EntityHistoryRowChangeEventHandler(object sender, EntityHistoryRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the InvoicesDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void InvoicesRowChangeEventHandler(object sender, InvoicesRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the JobScheduleDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void JobScheduleRowChangeEventHandler(object sender, JobScheduleRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the LineItemsDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void LineItemsRowChangeEventHandler(object sender, LineItemsRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the LinkerDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void LinkerRowChangeEventHandler(object sender, LinkerRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the MetaAttributesDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void MetaAttributesRowChangeEventHandler(object sender, MetaAttributesRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the PackageProductLinkDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void PackageProductLinkRowChangeEventHandler(object sender, PackageProductLinkRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the PaymentAccountsDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void PaymentAccountsRowChangeEventHandler(object sender, PaymentAccountsRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the ProductsDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void ProductsRowChangeEventHandler(object sender, ProductsRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the RateMatrixDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void RateMatrixRowChangeEventHandler(object sender, RateMatrixRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the RateTypesDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void RateTypesRowChangeEventHandler(object sender, RateTypesRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the RevenueAccountsDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void RevenueAccountsRowChangeEventHandler(object sender, RevenueAccountsRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the SeasonsDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void SeasonsRowChangeEventHandler(object sender, SeasonsRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the TaxMatrixDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void TaxMatrixRowChangeEventHandler(object sender, TaxMatrixRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the TaxPlansDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void TaxPlansRowChangeEventHandler(object sender, TaxPlansRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the TaxPlansTaxesLinkDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void TaxPlansTaxesLinkRowChangeEventHandler(object sender, TaxPlansTaxesLinkRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the TaxesDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void TaxesRowChangeEventHandler(object sender, TaxesRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the TemplatesDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void TemplatesRowChangeEventHandler(object sender, TemplatesRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the TransactionsDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void TransactionsRowChangeEventHandler(object sender, TransactionsRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the UserLinksDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void UserLinksRowChangeEventHandler(object sender, UserLinksRowChangeEvent e);
        
        /// <summary>
        ///Represents the strongly named DataRow delegate for the UsersDataTable table.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
        public delegate void UsersRowChangeEventHandler(object sender, UsersRowChangeEvent e);
    }


    /// <summary>
    /// UserCollectionRO
    /// </summary>
    [Serializable]
    public class UserCollectionRO : PmsReadOnlyCollectionBase<UserCollectionRO.UserCollectionROInfo>
    {
        #region Business Methods

        private UserCollectionRO()
        { /* require use of factory methods */
            this.AllowFind = true;
        }

        #endregion Business Methods

        #region Factory Methods

        /// <summary>
        /// GET: List
        /// </summary>
        /// <returns></returns>
        public static UserCollectionRO Get()
        {
            return (UserCollectionRO)Norvedex.Common.ClientDataPortal.Fetch(new Criteria());
        }

        /// <summary>
        /// GET: List
        /// </summary>
        /// <param name="criteria"></param>
        /// <returns></returns>
        public static UserCollectionRO Get(Norvedex.Common.CriteriaBase criteria)
        {
            if (criteria == null) return new UserCollectionRO();
            else return (UserCollectionRO)Norvedex.Common.ClientDataPortal.Fetch(criteria);
        }

        #endregion Factory Methods

        #region Server-Side Code

        /// <summary>
        /// DataPortal_Fetch
        /// </summary>
        /// <param name="criteria"></param>
        protected override void DataPortal_Fetch(object criteria)
        {
            this.locked = false;

            // Setup DbParams and QueryBuilder instance.
            Norvedex.Common.Data.DbParamCollection dbparams = new Norvedex.Common.Data.DbParamCollection();
            FilteredQueryBuilder queryBuilder = SetupBasicQueryBuilder(dbparams, criteria);

            if (criteria is FilterCriteria)
            {
                // Add filter-only fields, filter subqueries, and then ultimate filter statements at the end.
                FilterCriteria fc = criteria as FilterCriteria;
                queryBuilder.AddFilterOnlyFields(fc.Filters);
                AddFilterSubQueries(queryBuilder, fc.Filters, dbparams);
                queryBuilder.AddFilterCriteriaWheres(fc, dbparams);
            }

            // Execute the query.
            Norvedex.Common.Log.Debug("List: Beginning query");
            using (IDataReader reader = Norvedex.Common.Data.Db.ExecuteReader(queryBuilder.GenerateSelect(), dbparams.ToArray()))
            {
                while (reader.Read())
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        using (BinaryWriter writer = new BinaryWriter(stream))
                        {
                            SetFields(writer, reader);
                            UserCollectionROInfo info = new UserCollectionROInfo(stream.ToArray());
                            this.InnerList.Add(info);
                        }
                    }
                }
            }
            Norvedex.Common.Log.Debug("List: Query done");

            this.locked = true;
        }

        #region Filters

        /// <summary>
        /// Add as many subqueries (special joins) as needed
        /// based on whether filters have certain fields in their template.
        /// </summary>
        /// <param name="queryBuilder"></param>
        /// <param name="filters"></param>
        /// <param name="dbparams"></param>
        private static void AddFilterSubQueries(FilteredQueryBuilder queryBuilder, IEnumerable<Business.Filter> filters, Norvedex.Common.Data.DbParamCollection dbparams)
        {
            // CF, CB, and Occasion boolean flags.
            bool cfJoined = false, cbJoined = false, occJoined = false;

            // Create a string array AFTER doing the most basic filter screening check with the FilterTemplate.ContainsFieldName method.
            // Then test with combination of .Contains + .Exists for individual items in the array.
            foreach (Business.Filter filter in filters)
            {
                string[] fieldNames = new string[filter.Template.FieldNames.Count];
                filter.Template.FieldNames.CopyTo(fieldNames, 0);

                if (!cfJoined)
                {
                    cfJoined = Array.Exists(fieldNames, (string check) => check.ToLower().Contains("customfields"));
                    if (cfJoined)
                    {
                        for (int i = 0; i <= 5; i++)
                        {
                            var cfParams = new Dictionary<string, Norvedex.Common.Data.DbParam>
                            {
                                { "Category", dbparams.CreateStringParameter("@CfCategory" + i, "Users") },
                                { "Name", dbparams.CreateStringParameter("@CfName" + i, "CustomFields") },
                                { "Status", dbparams.CreateStringParameter("@CfStatus" + i, Status.Active) },
                                { "NumberValue", dbparams.CreateIntegerParameter(i) }
                            };
                            queryBuilder.AddJoin(FilteredQueryBuilder.JoinType.Left, "MetaAttributes", "CustomFields", queryBuilder.GetField("Users.ID"), "RecordID", cfParams);
                        }
                    }
                }

                if (!cbJoined)
                {
                    cbJoined = Array.Exists(fieldNames, (string check) => check.ToLower().Contains("custombools"));
                    if (cbJoined)
                    {
                        for (int i = 0; i <= 5; i++)
                        {
                            var cbParams = new Dictionary<string, Norvedex.Common.Data.DbParam>
                            {
                                { "Category", dbparams.CreateStringParameter("@CbCategory" + i, "Users") },
                                { "Name", dbparams.CreateStringParameter("@CbName" + i, "CustomBooleans") },
                                { "Status", dbparams.CreateStringParameter("@CbStatus" + i, Status.Active) },
                                { "NumberValue", dbparams.CreateIntegerParameter(i) }
                            };
                            queryBuilder.AddJoin(FilteredQueryBuilder.JoinType.Left, "MetaAttributes", "CustomBools", queryBuilder.GetField("Users.ID"), "RecordID", cbParams);
                        }
                    }
                }

                if (!occJoined)
                {
                    occJoined = Array.Exists(fieldNames, (string check) => { return check.ToLower().Contains("occasion"); });
                    if (occJoined)
                    {
                        queryBuilder.AddJoin(FilteredQueryBuilder.JoinType.Left, "MetaAttributes", "Occasions", queryBuilder.GetField("Users.ID"), "RecordID", null);
                    }
                }
            }
        }

        #endregion Filters

        #region Query Shortcuts

        /// <summary>
        /// Sets up a basic query builder for both the filter case and non-filter-criteria case.
        /// 
        /// Should make it easier to update query select and join attributes in the future.
        /// </summary>
        /// <param name="dbparams"></param>
        /// <returns></returns>
        private static FilteredQueryBuilder SetupBasicQueryBuilder(Norvedex.Common.Data.DbParamCollection dbparams, object criteria)
        {
            // Setup parameters for SQL filters.
            dbparams.CreateStringParameter("@Active", Status.Active);
            dbparams.CreateStringParameter("@System", UserType.System);
            dbparams.CreateStringParameter("@Innkeeper", UserType.Innkeeper);

            // Query Builder
            FilteredQueryBuilder queryBuilder = new FilteredQueryBuilder("Users");

            // Display fields.
            FilteredQueryBuilder.Field idField = queryBuilder.AddDisplayField("ID");
            FilteredQueryBuilder.Field lastNameField = queryBuilder.AddNonNullDisplayField("LastName", typeof(string));
            FilteredQueryBuilder.Field firstNameField = queryBuilder.AddNonNullDisplayField("FirstName", typeof(string));
            queryBuilder.AddNonNullDisplayField("OtherNames", typeof(string));
            FilteredQueryBuilder.Field typeField = queryBuilder.AddNonNullDisplayField("Type", typeof(string));
            queryBuilder.AddNonNullDisplayField("Phone1", typeof(string));
            queryBuilder.AddNonNullDisplayField("Phone2", typeof(string));
            queryBuilder.AddNonNullDisplayField("Phone3", typeof(string));
            queryBuilder.AddNonNullDisplayField("Email1", typeof(string));
            queryBuilder.AddNonNullDisplayField("Email2", typeof(string));
            queryBuilder.AddNonNullDisplayField("AddrStreet1", typeof(string));
            queryBuilder.AddNonNullDisplayField("AddrStreet2", typeof(string));
            queryBuilder.AddNonNullDisplayField("AddrCity", typeof(string));
            queryBuilder.AddNonNullDisplayField("AddrState", typeof(string));
            queryBuilder.AddNonNullDisplayField("AddrZip", typeof(string));
            queryBuilder.AddNonNullDisplayField("AddrCountry", typeof(string));
            queryBuilder.AddNonNullDisplayField("Source", typeof(string));
            queryBuilder.AddNonNullDisplayField("Notes", typeof(string));
            queryBuilder.AddNonNullDisplayField("CompanyName", typeof(string));

            // Add EntityHistory subquery join (determines 'date created').
            queryBuilder.AddSubQueryJoin("SELECT RecordID, MIN(LocalTime) Created, MAX(LocalTime) Updated FROM EntityHistory WHERE TableName = 'Users' GROUP BY RecordId", FilteredQueryBuilder.JoinType.Inner, "EhJoin", idField, "RecordID");
            queryBuilder.AddJoinedDisplayField("EhJoin", "Created");

            // Add invoice info subquery join
            queryBuilder.AddSubQueryJoin("select INV.PrimaryContactID, count(distinct INV.ID) as InvoiceCount, SUM (LI.Amount+LI.Tax)TotalSpent \r\n\t            " +
            "from Invoices as INV Join LineItems LI on INV.ID = LI.InvoiceID and LI.Status = 'Active' \r\n\t            " + 
            "where INV.PrimaryContactID  is not NULL and INV.Status not in ('Deleted','Cancelled') group by INV.PrimaryContactID", FilteredQueryBuilder.JoinType.Left, "InvCount", idField, "PrimaryContactID");
            queryBuilder.AddNonNullJoinedDisplayField("InvCount", "InvoiceCount", typeof(int));
            queryBuilder.AddNonNullJoinedDisplayField("InvCount", "TotalSpent", typeof(decimal));

            // Possible Duplicate Fields
            // If this type of search is conducted a temporary table with User.IDs and an associated vector of found duplicates, which
            // can be joined below. NOTE: this can be quite expensive on large databases. Also, more detailed comparison than what
            // is shown below can be included, such as comparing first names (on last name only matches), removing matches that are excluded
            // by checking a dupExempt ID, etc.
            String potentialDupQuery;
            if (CriteriaFindsDuplicates(criteria))
            {
                potentialDupQuery = DupUserQuery;
            }
            else
            {
                potentialDupQuery = NoDupUserQuery;
            }
            queryBuilder.AddSubQueryJoin(potentialDupQuery, FilteredQueryBuilder.JoinType.Left, "DupUsers", idField, "ID");
            queryBuilder.AddNonNullJoinedDisplayField("DupUsers", "PossibleDuplicates", typeof(int));

            // Filter-only fields.
            FilteredQueryBuilder.Field statusField = queryBuilder.AddFilterOnlyField("Status");
            queryBuilder.AddFilterOnlyField("MarketingPermission");

            // Default exclusion statements.
            queryBuilder.AddWhere(statusField, FilteredQueryBuilder.Operator.Equals, "@Active");
            queryBuilder.AddWhere(typeField, FilteredQueryBuilder.Operator.NotEquals, "@System");
            queryBuilder.AddWhere(typeField, FilteredQueryBuilder.Operator.NotEquals, "@Innkeeper");

            // Order-by fields.
            queryBuilder.AddOrderBy(lastNameField, FilteredQueryBuilder.Order.Asc);
            queryBuilder.AddOrderBy(firstNameField, FilteredQueryBuilder.Order.Asc);
            queryBuilder.AddOrderBy(idField, FilteredQueryBuilder.Order.Asc);

            return queryBuilder;
        }

        private static bool CriteriaFindsDuplicates(object criteria)
        {
            return criteria is FilterCriteria && ((FilterCriteria)criteria).Filters[0].Template.FieldNames[0] == "PossibleDuplicates";
        }

        #endregion Query Shortcuts

        /// <summary>
        /// Quick Search
        /// </summary>
        /// <param name="lookFor"></param>
        /// <returns></returns>
        public UserCollectionRO QuickSearchFilter(string lookFor)
        {
            string searchString = lookFor.Trim();
            UserCollectionRO filteredCollection = new UserCollectionRO();

            //  Traverse the collection
            foreach (UserCollectionROInfo collectionItem in this.InnerList)
            {
                //  Check if any property matches
                if ((collectionItem.LastName ?? "").Trim().StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)
                    || (collectionItem.FullName ?? "").Trim().StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)
                    || (collectionItem.OtherNames ?? "").Trim().StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)
                    || (collectionItem.CompanyName ?? "").Trim().StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)
                    || (collectionItem.AddrStreet1 ?? "").Trim().StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)
                    || (collectionItem.AddrCity ?? "").Trim().StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)
                    || (collectionItem.AddrState ?? "").Trim().StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)
                    || ((object)collectionItem.GuestType).ToString().ToLower().Trim().Contains(lookFor.ToLower())
                    || (collectionItem.Phone1 ?? "").Trim().StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)
                    || (collectionItem.Phone2 ?? "").Trim().StartsWith(searchString, StringComparison.CurrentCultureIgnoreCase)
                    || (collectionItem.Email1 ?? "").Trim().ToLower().Contains(searchString.ToLower())
                    || (collectionItem.Email2 ?? "").ToLower().Trim().Contains(searchString.ToLower())
                    || collectionItem.Created.ToShortDateString().ToLower().Trim().Contains(lookFor.ToLower()))
                {
                    //  Add this item to the filtered collection
                    filteredCollection.InnerList.Add(collectionItem.Clone());
                }

            }
            return filteredCollection;
        }

        #region Convert Data Table to User Info

        private static void SetFields(System.IO.BinaryWriter writer, IDataReader reader)
        {
            // ID
            writer.Write((double)reader.GetDouble(0));
            // LastName
            writer.Write((string)reader.GetString(1));
            // FirstName
            writer.Write((string)reader.GetString(2));
            // OtherNames
            writer.Write((string)reader.GetString(3));
            // Type
            writer.Write((string)reader.GetString(4));
            // Phone1
            writer.Write((string)reader.GetString(5));
            // Phone2
            writer.Write((string)reader.GetString(6));
            // Phone3
            writer.Write((string)reader.GetString(7));
            // Email1
            writer.Write((string)reader.GetString(8));
            // Email2
            writer.Write((string)reader.GetString(9));
            // AddrStreet1
            writer.Write((string)reader.GetString(10));
            // AddrStreet2
            writer.Write((string)reader.GetString(11));
            // AddrCity
            writer.Write((string)reader.GetString(12));
            // AddrState
            writer.Write((string)reader.GetString(13));
            // AddrZip
            writer.Write((string)reader.GetString(14));
            // AddrCountry
            writer.Write((string)reader.GetString(15));
            // Source
            writer.Write((string)reader.GetString(16));
            // Notes
            writer.Write((string)reader.GetString(17));
            // CompanyName
            writer.Write((string)reader.GetString(18));
            // Created
            writer.Write(Norvedex.Common.Lib.EncodeDate(reader.GetDateTime(19)));
            // Number of Invoices
            writer.Write((int)reader.GetInt32(20));
            // Total Spent
            writer.Write((decimal)reader.GetDecimal(21));
            // Possible Duplicates
            writer.Write(reader.GetInt32(22));
        }
        #endregion Convert Data Table to User Info

        #endregion Server-Side Code

        /// <summary>
        /// Information Class
        /// </summary>
        [Serializable]
        public struct UserCollectionROInfo
        {
            #region Business Properties

            byte[] _blob;

            [NonSerialized]
            private double _id;
            /// <summary>
            /// Id
            /// </summary>
            public double ID
            {
                get { Deserialize(); return this._id; }
            }

            [NonSerialized]
            private string _lastName;

            [NonSerialized]
            private string _firstName;

            [NonSerialized]
            private string _otherNames;

            [NonSerialized]
            private UserType _type;
            /// <summary>
            /// Type
            /// </summary>
            public UserType Type
            {
                get { Deserialize(); return this._type; }
            }

            [NonSerialized]
            private string _phone1;

            [NonSerialized]
            private string _phone2;

            [NonSerialized]
            private string _phone3;

            [NonSerialized]
            private string _email1;
            /// <summary>
            /// Email1
            /// </summary>
            public string Email1
            {
                get { Deserialize(); return this._email1; }
            }

            [NonSerialized]
            private string _email2;
            /// <summary>
            /// Email2
            /// </summary>
            public string Email2
            {
                get { Deserialize(); return this._email2; }
            }

            /// <summary>
            /// FullName
            /// </summary>
            public string FullName
            {
                get { Deserialize(); if (string.IsNullOrEmpty(this._firstName)) { if (string.IsNullOrEmpty(this._lastName)) return ""; else return this._lastName; } else if (string.IsNullOrEmpty(this._lastName)) { return this._firstName; } else { return this._firstName + " " + this._lastName; } }
            }

            /// <summary>
            /// FirstName
            /// </summary>
            public string FirstName
            {
                get { Deserialize(); return this._firstName; }
            }

            /// <summary>
            /// LastName
            /// </summary>
            public string LastName
            {
                get { Deserialize(); return this._lastName; }
            }

            /// <summary>
            /// OtherNames
            /// </summary>
            public string OtherNames
            {
                get { Deserialize(); return this._otherNames; }
            }

            [NonSerialized]
            private string _addrStreet1;
            /// <summary>
            /// Street1
            /// </summary>
            public string AddrStreet1
            {
                get { Deserialize(); return this._addrStreet1; }
            }

            [NonSerialized]
            private string _addrStreet2;
            /// <summary>
            /// Street2
            /// </summary>
            public string AddrStreet2
            {
                get { Deserialize(); return this._addrStreet2; }
            }

            [NonSerialized]
            private string _addrCity;
            /// <summary>
            /// City
            /// </summary>
            public string AddrCity
            {
                get { Deserialize(); return this._addrCity; }
            }

            [NonSerialized]
            private string _addrState;
            /// <summary>
            /// State
            /// </summary>
            public string AddrState
            {
                get { Deserialize(); return this._addrState; }
            }

            [NonSerialized]
            private string _addrZip;
            /// <summary>
            /// Zip
            /// </summary>
            public string AddrZip
            {
                get { Deserialize(); return this._addrZip; }
            }

            [NonSerialized]
            private string _addrCountry;
            /// <summary>
            /// Country
            /// </summary>
            public string AddrCountry
            {
                get { Deserialize(); return this._addrCountry; }
            }

            [NonSerialized]
            private string _source;
            /// <summary>
            /// Source
            /// </summary>
            public string Source
            {
                get { Deserialize(); return this._source; }
            }

            [NonSerialized]
            private string _notes;
            /// <summary>
            /// Notes
            /// </summary>
            public string Notes
            {
                get { Deserialize(); return this._notes; }
            }

            /// <summary>
            /// Full Address
            /// </summary>
            public string FullAddress
            {
                get { Deserialize(); return Norvedex.Common.Str.LinearAddressConcatenate(null, null, this._addrCity, this._addrState, this._addrZip); }
            }

            /// <summary>
            /// Phone1
            /// </summary>
            public string Phone1
            {
                get { Deserialize(); return this._phone1; }
            }

            /// <summary>
            /// Phone2
            /// </summary>
            public string Phone2
            {
                get { Deserialize(); return this._phone2; }
            }

            /// <summary>
            /// Phone3
            /// </summary>
            public string Phone3
            {
                get { Deserialize(); return this._phone3; }
            }

            [NonSerialized]
            private DateTime _created;
            /// <summary>
            /// Created
            /// </summary>
            public DateTime Created
            {
                get { Deserialize(); return this._created; }
            }

            public GuestType GuestType
            {
                get
                {
                    Deserialize(); switch (this._invoiceCount)
            {
                    case (0):
                        return GuestType.Inquiry;
                    case (1):
                        return GuestType.New;
                    default:
                        return GuestType.Repeat;
                }
                }
            }

            [NonSerialized]
            private int _possibleDuplicates;
            /// <summary>
            /// Possible Duplicates based on Last Name + any of Email1 through Phone2, case insensitive.
            /// </summary>
            public int PossibleDuplicates
            {
                get { Deserialize(); return _possibleDuplicates; }
            }

            [NonSerialized]
            string _companyName;
            public string CompanyName
            {
                get { Deserialize(); return this._companyName; }
            }
            [NonSerialized]
            private int _invoiceCount;
            /// <summary>
            /// Invoice Count
            /// </summary>
            public int InvoiceCount
            {
                get { Deserialize(); return _invoiceCount; }
            }

            [NonSerialized]
            private decimal _totalspent;
            /// <summary>
            /// TotalSpent
            /// </summary>
            public decimal TotalSpent
            {
                get { Deserialize(); return _totalspent; }
            }
            #endregion Business Properties

            #region Business Methods

            /// <summary>
            /// UserCollectionROInfo
            /// </summary>
            /// <param name="blob"></param>
            public UserCollectionROInfo(byte[] blob)
            {
                _blob = blob;
                this._id = 0;
                this._lastName = null;
                this._firstName = null;
                this._otherNames = null;
                this._type = Norvedex.Pms.Business.UserType.Guest;
                this._phone1 = null;
                this._phone2 = null;
                this._phone3 = null;
                this._email1 = null;
                this._email2 = null;
                this._addrStreet1 = null;
                this._addrStreet2 = null;
                this._addrCity = null;
                this._addrState = null;
                this._addrZip = null;
                this._addrCountry = null;
                this._source = null;
                this._notes = null;
                this._created = DateTime.MinValue;
                this._invoiceCount = 0;
                this._totalspent = 0;
                this._possibleDuplicates = 0;
                this._companyName = null;
            }

            /// <summary>
            /// Clone
            /// </summary>
            /// <returns></returns>
            public UserCollectionROInfo Clone()
            {
                UserCollectionROInfo info = new UserCollectionROInfo();
                this.Deserialize();
                info._id = this._id;
                info._lastName = this._lastName;
                info._firstName = this._firstName;
                info._otherNames = this._otherNames;
                info._phone3 = this._phone3;
                info._source = this._source;
                info._notes = this._notes;
                info._type = this._type;
                info._phone1 = this._phone1;
                info._phone2 = this._phone2;
                info._email1 = this._email1;
                info._email2 = this._email2;
                info._addrStreet1 = this._addrStreet1;
                info._addrStreet2 = this._addrStreet2;
                info._addrCity = this._addrCity;
                info._addrState = this._addrState;
                info._addrZip = this._addrZip;
                info._addrCountry = this._addrCountry;
                info._created = this._created;
                info._invoiceCount = this._invoiceCount;
                info._possibleDuplicates = this._possibleDuplicates;
                info._companyName = this._companyName;
                info._totalspent = this._totalspent;
                return info;
            }

            private void Deserialize()
            {
                if (_blob == null) return;

                using (MemoryStream stream = new MemoryStream(_blob))
                {
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        this._id = reader.ReadDouble();
                        this._lastName = reader.ReadString();
                        this._firstName = reader.ReadString();
                        this._otherNames = reader.ReadString();
                        this._type = Norvedex.Common.Str.ToEnum<UserType>(reader.ReadString());
                        this._phone1 = reader.ReadString();
                        this._phone2 = reader.ReadString();
                        this._phone3 = reader.ReadString();
                        this._email1 = reader.ReadString();
                        this._email2 = reader.ReadString();
                        this._addrStreet1 = reader.ReadString();
                        this._addrStreet2 = reader.ReadString();
                        this._addrCity = reader.ReadString();
                        this._addrState = reader.ReadString();
                        this._addrZip = reader.ReadString();
                        this._addrCountry = reader.ReadString();
                        this._source = reader.ReadString();
                        this._notes = reader.ReadString();
                        this._companyName = reader.ReadString();
                        this._created = Norvedex.Common.Lib.DecodeDate(reader.ReadString());
                        this._invoiceCount = reader.ReadInt32();
                        this._totalspent = reader.ReadDecimal();
                        this._possibleDuplicates = reader.ReadInt32();
                    }
                }

                _blob = null;
            }

            #endregion Business Methods

        } // End UserCollectionROInfo

        #region Criteria Class

        /// <summary>
        /// Criteria Class
        /// </summary>
        [Serializable]
        public class Criteria : Norvedex.Common.CriteriaBase
        {
            /// <summary>
            /// </summary>
            public Criteria() : base(typeof(UserCollectionRO)) { }
        }

        #endregion Criteria Class

        #region Data Access

        private const string DupUserQuery = @"SELECT
    ID,
    (SELECT
      COALESCE((
               SELECT COUNT(*)
                 FROM Users U1 JOIN Users U2
                     ON U1.ID = UX.ID AND U1.ID != U2.ID AND U1.LastName = U2.LastName AND U1.Status != 'Deleted' AND U2.Status != 'Deleted' AND
                              ((U1.Email1 != '' AND U1.Email1 = U2.Email1)
                                                            OR 
                               (U1.Email1 != '' AND U1.Email1 = U2.Email2)
                                                            OR 
                               (U1.Email2 != '' AND U1.Email2 = U2.Email1)
                                                            OR 
                               (U1.Email2 != '' AND U1.Email2 = U2.Email2)
                                                            OR 
                               (U1.Phone1 != '' AND U1.Phone1 = U2.Phone1)
                                                            OR 
                               (U1.Phone1 != '' AND U1.Phone1 = U2.Phone2)
                                                            OR 
                               (U1.Phone2 != '' AND U1.Phone2 = U2.Phone1)
                                                          OR 
                               (U1.Phone2 != '' AND U1.Phone2 = U2.Phone2))
                 GROUP BY U1.ID
               ), 0)
      FROM
          DUAL
    ) AS PossibleDuplicates
  FROM
      USERS UX";

        private const string NoDupUserQuery = @"SELECT ID, 0 AS PossibleDuplicates From USERS";

        #endregion

    } // End UserCollectionRO
} // End Namespace :: Norvedex.Pms.Business

#pragma warning restore 1591

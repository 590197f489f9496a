/*
 * Holds MetaAttribute entries loaded from the MetaAttributes table through the client data portal
 * and saves them back through their own Update calls. The type of Criteria passed to
 * DataPortal_Fetch selects the query. A SettingsCriteria returns active rows in one category,
 * optionally limited to rows whose EntityHistory shows a change since a given date. Any other
 * Criteria builds a filtered, ordered query from whichever fields are set. Saving writes removed
 * items as Deleted first, then renumbers ordinals within each RecordID, Category and Name group
 * before updating the remaining items. ByCategoryByName builds a category-and-name index on first
 * read, and AddNew adds to it after that.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Data;
using System.Text;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Xml;
using System.Collections;
using Norvedex.Pms.ImmediateJobs;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// TypedList used for updates (which may include deletes...) 
	/// and a regular list for fetchin
	/// </summary>
	[Serializable]
	public class MetaAttributeCollection : PmsBusinessCollectionBase<MetaAttribute>
	{
        /// <summary>
        /// When true, SaveList replaces every item's Ordinal with its position inside its group.
        /// When false, the ordinals already on the items are kept.
        /// </summary>
        private bool _autoGenOrdinal = true;

        /// <summary>
        /// This stays null until ByCategoryByName is first read. Until then
        /// RegisterInCategoryNameLookup does nothing, because the first read scans every item
        /// anyway.
        /// </summary>
        private Dictionary<MetaCategory, Dictionary<string, MetaAttribute>> _categoryNameLookup;

        public bool AutoGenerateOrdinalsOnSave
        {
            get { return _autoGenOrdinal; }
            set { _autoGenOrdinal = value;}
        }
        
        /// <summary>
        /// a category name lookup dictionary, lazy loaded.  
        /// it should be checked for accuracy whenever anything adds
        /// </summary>
        public Dictionary<MetaCategory, Dictionary<string, MetaAttribute>> ByCategoryByName
        {
            get 
            {
                string myMetaCategory = string.Empty;
                string myMetaAttributeName = string.Empty;
                try
                {
                    if (_categoryNameLookup == null)
                    {
                        _categoryNameLookup = new Dictionary<MetaCategory, Dictionary<string, MetaAttribute>>();
                        foreach (MetaAttribute item in this)
                        {
                            this.RegisterInCategoryNameLookup(item);
                        }
                    }
                }
                catch (Exception)
                {
                    Log.ErrorFormat("Problem in MetaAttributeCollection.ByCategoryByName. MetaCategory: {0}. MetaAttribute: {1}.",
                        myMetaCategory, myMetaAttributeName);
                    throw;
                }
                return _categoryNameLookup; 
            } 
        }

        private void RegisterInCategoryNameLookup(MetaAttribute attribute)
        {
            if (_categoryNameLookup == null) return;
            //concerned about speed
            MetaCategory category = Str.ToEnum<MetaCategory>(attribute.Category);
            if (!_categoryNameLookup.ContainsKey(category))
                _categoryNameLookup.Add(category, new Dictionary<string, MetaAttribute>());
            // If one category holds the same name twice, the first item registered wins and later
            // ones are not indexed.
            if (!_categoryNameLookup[category].ContainsKey(attribute.Name))
                _categoryNameLookup[category].Add(attribute.Name, attribute);
        }

        /// <summary>
        /// This will return a new list with the specified items from the original list taking up the number of elements 
        /// specified in count, with the default value for the positions that have no matching item.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="count"></param>
        /// <param name="defaultValue"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public IList<T> SortAndPadCustomValues<T>(int count, T defaultValue, IList<T> list)
        {
            List<T> newList = new List<T>();
            for (int i = 0; i < count; i++)
            {
                int listIndex = GetIndexValueForNumberValue(i);
                if (listIndex >= 0 && listIndex < list.Count)
                {
                    newList.Add(list[listIndex]);
                }
                else
                {
                    newList.Add(defaultValue);
                }
            }
            return newList;
        }

        public int GetIndexValueForNumberValue(int numberValue)
        {
            // This returns the first match in collection order, or -1 when no attribute has that
            // NumberValue.
            foreach (MetaAttribute attribute in this)
            {
                if (attribute.NumberValue == numberValue)
                {
                    return attribute.Ordinal;

                }
            }
            return -1;
        }

        public int GetNumberValueForIndex(int index)
        {
            foreach (MetaAttribute attribute in this)
            {
                if (attribute.Ordinal == index)
                {
                    // A matching ordinal whose NumberValue is null is skipped, and the search
                    // continues. The method throws if no match with a value is found.
                    if (attribute.NumberValue != null)
                    {
                        return (int)attribute.NumberValue;
                    }
                }
            }

            throw new ArgumentOutOfRangeException("index", index, "The custom field passed was greater than the number of controls.");
        }

        [Serializable]
        public class Criteria
        {
            /// <summary>
            /// When left null, the plain fetch adds no PAID filter.
            /// </summary>
            public int? Paid = null;
            public double? RecordID;
            public string Category;
            public string Name;
            public decimal? NumberValue;
            /// <summary>
            /// This text is appended unparameterised after ORDER BY in DataPortal_Fetch.
            /// </summary>
            public string OrderBy = "Ordinal, StringValue";
            public string[] Categories = null;
            /// <summary>
            /// When true, the fetch accepts Inactive rows as well as Active ones.
            /// </summary>
            public bool IncludeInactive = false;

            [Obsolete("This is a dangerous method. If the recordid is " + 
                        "null, there is no statetoken information to restrict the " + 
                        "selection. Please fix me up")]
            public Criteria(bool includeInactive, 
                            double? recordId, 
                            string category, 
                            string name)
            {
                // This constructor takes no token, so Paid stays null and the query is not limited
                // to one account.
                RecordID = recordId;
                Category = category;
                Name = name;
                IncludeInactive = includeInactive;
            }

            public Criteria(StateToken token, MetaCategory category, string name)
            {
                Category = category.ToString();
                Name = name;
                Paid = token.PortalAccountId;
            }

            public Criteria(StateToken token, MetaCategory category, Enum name)
            {
                Category = category.ToString();
                Name = name.ToString();                
                Paid = token.PortalAccountId;
            }

            public Criteria(StateToken token, MetaCategory category, double recordId)
            {
                RecordID = recordId;
                Category = category.ToString();
                Paid = token.PortalAccountId; 
            }

            /// <summary>
            /// Each category becomes a parameter in an IN list. Category and Name stay null, so
            /// only Paid and the list filter the rows.
            /// </summary>
            public Criteria(StateToken token, params MetaCategory[] listOfCategories)
            {
                Categories = new string[listOfCategories.Length];
                int i = 0;

                foreach (MetaCategory category in listOfCategories)
                {
                    Categories[i] = category.ToString();
                    i++;
                }
                Paid = token.PortalAccountId;
            }

            public Criteria(MetaCategory category, string name, int numberValue)
            {
                Category = category.ToString();
                Name = name;
                Paid = 0;
                // The numberValue argument is stored in RecordID, so the fetch filters on RecordID
                // and PAID 0, not on NumberValue.
                RecordID = numberValue;
            }

            [Obsolete("This is a dangerous method. If the recordid is " +
                        "null, there is no statetoken information to restrict the " +
                        "selection. Please fix me up")]
            public Criteria(double? recordId, string category, string name)
            {
                RecordID = recordId;
                Category = category;
                Name = name;
            }

            [Obsolete("This is a dangerous method. If the recordid is " +
                        "null, there is no statetoken information to restrict the " +
                        "selection. Please fix me up")]
            public Criteria(double? recordId, MetaCategory category, string name)
                : this(recordId, category.ToString(), name)
            { }
        }

        [Serializable]
        public class MultipleCriterias : Criteria
        {
            /// <summary>
            /// Base Name is set to names[0], so Name is non-empty and DataPortal_Fetch takes the IN
            /// branch that uses this array. At least one name is needed, or names[0] throws.
            /// </summary>
            public string[] Names;
            public MultipleCriterias(StateToken token, MetaCategory category, params string[] names)
                : base(token, category, names[0])
            {
                this.Names = names;
            }

            public MultipleCriterias(StateToken token, MetaCategory category, params Enum[] names)
                : base(token, category, names[0])
            {
                this.Names = new string[names.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    this.Names[i] = names[i].ToString();
                }
            }
        }

        /// <summary>
        /// Selecting this type makes DataPortal_Fetch use the active-only settings query instead of
        /// the general filter.
        /// </summary>
        [Serializable]
        private class SettingsCriteria : Criteria
        {
            /// <summary>
            /// This filter applies only when the value is later than Db.GetMinimumDate().
            /// </summary>
            public DateTime Since;
            /// <summary>
            /// When set, it limits rows to RecordID equal to this value.
            /// </summary>
            public double? UserID;

            public SettingsCriteria(string category, DateTime since, StateToken token)
                : base(null, category, null)
            {
                Since = since;
                Paid = token.PortalAccountId; 
            }
        }

		protected MetaAttributeCollection() : base()
		{
        }


		#region Queries

		/// <summary>
		/// Find MetaAttribute by category, name and clientID
		/// </summary>
		/// <param name="clientID"></param>
		/// <param name="category"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public MetaAttribute FindByCategoryAndName(int clientID, MetaCategory category, string name)
		{
			// The category is compared as its enum name and the client is taken from the ID
			// through PmsIDGenerator.GetClientID. Both string comparisons are ordinal and
			// case-sensitive, and null is returned when nothing matches.
			for (int i = 0; i < List.Count; i++)
			{
				MetaAttribute metaAttribute = (MetaAttribute)List[i];
				if (metaAttribute.Category.Equals(category.ToString()) &&
					metaAttribute.Name.Equals(name) &&
					PmsIDGenerator.GetClientID(metaAttribute.ID) == clientID)
				{
					return metaAttribute;
				}
			}
			return null;
		}

		#endregion


		#region Factory Methods

		public static MetaAttributeCollection New()
		{
			return new MetaAttributeCollection();
		}

        public static MetaAttributeCollection Get(Criteria criteria)
		{
            return (MetaAttributeCollection) ClientDataPortal.Fetch(criteria);
		}

        internal static MetaAttributeCollection GetSettings(string category, DateTime since, StateToken token)
		{
			SettingsCriteria criteria = new SettingsCriteria(category, since, token);
            return (MetaAttributeCollection)ClientDataPortal.Fetch(criteria);
		}

        /// <summary>
        /// Gets the setting updated since _since for a particular UserID
        /// </summary>
        /// <param name="category"></param>
        /// <param name="since"></param>
        /// <param name="userID"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static MetaAttributeCollection GetSettings(string category, DateTime since, double userID, StateToken token)
        {
            // The criteria is built with StateToken.Static, but Paid is then overwritten with the
            // caller's account. Only the account ID of the token argument is used.
            SettingsCriteria criteria = new SettingsCriteria(category, since, StateToken.Static);
            criteria.UserID = userID;
            criteria.Paid = token.PortalAccountId;
            return (MetaAttributeCollection)ClientDataPortal.Fetch(criteria); 
        }
        #endregion


        #region Methods

        public MetaAttribute AddNew(StateToken state, MetaCategory category, string name)
        {
            MetaAttribute ma = AddNew(state);
            ma.Category = category.ToString();
            ma.Name = name;
            // This keeps ByCategoryByName current once it has been built.
            this.RegisterInCategoryNameLookup(ma);
            return ma;
        }

        protected override void DataPortal_Update(object criteria)
        {
            UpdateCriteriaBase theCriteria = (UpdateCriteriaBase) criteria;
            // Every delete and update runs in one transaction. The commit is reached only if
            // SaveList completes without throwing.
            using (IDbTransaction trans = Db.BeginTransaction())
            {
                SaveList(theCriteria.SaveEntityHistory, theCriteria.IgnoreCascadeOperations, trans);
                Norvedex.Common.Data.Db.CommitTransaction(trans);
            }
		}

		/// <summary>
		/// This uses the caller's transaction and does not commit, so the caller owns the commit.
		/// </summary>
		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			SaveList(saveEntityHistory, ignoreCascade, trans);
		}

		private void SaveList(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans)
		{
			// Removed items are written first as Deleted with Ordinal 0, and the pending-delete
			// list is then cleared so they are not written again.
			foreach (MetaAttribute ma in this.deletedList)
			{
				ma.Status = Status.Deleted;
				ma.Ordinal = 0;
				ma.Update(saveEntityHistory, ignoreCascade, trans);
			}
			this.deletedList.Clear();

			// Ordinals count from 0 within each key. For example, three items with the same
			// RecordID, category and name "Color" get 0, 1 and 2, while an item named "Size"
			// starts again at 0. The key joins the parts without a separator.
			Dictionary<string, int> ordinal = new Dictionary<string, int>();
			for (int i = 0; i < List.Count; i++)
			{
				MetaAttribute ma = (MetaAttribute)List[i];
				string key = ma.RecordID.ToString() + ma.Category + ma.Name;
				if (!ordinal.ContainsKey(key)) ordinal.Add(key, -1);
				ordinal[key]++;
				ma.Ordinal = this._autoGenOrdinal ? ordinal[key] : ma.Ordinal;
				ma.Update(saveEntityHistory, ignoreCascade, trans);
			}
		}

        private static string ParameterList(string prefix, string[] values, List<DbParam> parameters)
        {
            string[] names = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                names[i] = prefix + i;
                parameters.Add(DbParam.StringIn(names[i], values[i]));
            }
            return string.Join(", ", names);
        }

		protected override void DataPortal_Fetch(object criteria)
        {
            Criteria myCriteria = (Criteria)criteria;

            Model.MetaAttributesDataTable dt = new Model.MetaAttributesDataTable();

            if (myCriteria is SettingsCriteria)
            {
                Log.Debug("DataPortal_Fetch is called with SettingsCriteria c=" + myCriteria.ToString());

                SettingsCriteria myCriteria2 = (SettingsCriteria)myCriteria;
                DbParamHelper helper = new DbParamHelper();
                helper.Add("MA.Status = @Active", 
                        DbParam.StringIn("@Active", Status.Active));
                helper.Add("MA.Category = @Category", 
                        DbParam.StringIn("@Category", myCriteria2.Category));
                // Without Paid, the settings query is not limited to one account.
                if (myCriteria2.Paid.HasValue) 
                {
                    helper.Add("PAID = @ClientID", 
                        DbParam.IntegerIn("@ClientID", myCriteria2.Paid.Value)); 
                }
                helper.Add(myCriteria2.UserID.HasValue, 
                        "RecordID = @UserID", 
                        DbParam.DoubleIn("@UserID", myCriteria2.UserID));
		        // The history check finds any EntityHistory entry for the row at or after Since,
		        // so rows changed since that moment are returned.
		        helper.Add((myCriteria2.Since > Db.GetMinimumDate()),
                        "EXISTS( SELECT * FROM EntityHistory EH " + 
                            " WHERE EH.RecordID = MA.ID AND EH.TableName = 'MetaAttributes' AND EH.LocalTime >= @Since )",
				        DbParam.DateTimeIn("@Since", myCriteria2.Since));
		        // The MA alias is required by the correlated EXISTS subquery.
		        Db.Select(dt,
		        @"SELECT MA.ID, MA.RecordID, MA.Category, MA.Status, MA.Name, MA.Ordinal, MA.NumberValue, MA.StringValue, MA.BlobValue, MA.DateValue, MA.XmlValue 
                            FROM MetaAttributes MA " + helper.FiltersWithWHERE, helper.DbParams);
            }
            else
            {
                Log.Debug("DataPortal_Fetch is called with Criteria c=" + myCriteria.ToString());

                string extraSql = "";
                DbParamHelper helper = new DbParamHelper();
                List<DbParam> listParams = new List<DbParam>();
                StringBuilder sql = new StringBuilder(
                        @"SELECT ID, RecordID, Category, Status, Name, Ordinal, NumberValue, 
                    StringValue, BlobValue, DateValue, XmlValue FROM MetaAttributes ");

                // Each helper.Add with a condition adds the filter and its parameter only when the
                // condition is true.
                helper.Add(myCriteria.RecordID.HasValue,
                        "RecordID = @RecordID",
                        DbParam.DoubleIn("@RecordID", myCriteria.RecordID));
                helper.Add(!string.IsNullOrEmpty(myCriteria.Category),
                        "Category = @Category",
                        DbParam.StringIn("@Category", myCriteria.Category));
                helper.Add(myCriteria.Paid.HasValue,
                        "PAID = @ClientID",
                        DbParam.IntegerIn("@ClientID", myCriteria.Paid));
                helper.Add(myCriteria.NumberValue.HasValue,
                        "NumberValue = @NumberValue",
                        DbParam.DecimalIn("@NumberValue", myCriteria.NumberValue));

                if (!Str.IsEmpty(myCriteria.Name))
                {
                    // A MultipleCriterias matches any of its Names through an IN list. Other
                    // criteria match the single Name exactly.
                    if (myCriteria is MultipleCriterias)
                    {
                        extraSql = " AND Name in( " + ParameterList("@Names", ((MultipleCriterias)myCriteria).Names, listParams) + " ) ";

                    }
                    else
                    {
                        helper.Add(!Str.IsEmpty(myCriteria.Name),
                            "Name = @Name",
                            DbParam.StringIn("@Name", myCriteria.Name));
                    }
                }

                sql.Append(helper.FiltersWithWHERE);
                // The status list is always added. It holds 'Active', or 'Active', 'Inactive' when
                // IncludeInactive is set.
                sql.AppendFormat(" AND Status in( '{0}' {1} )",
                    Status.Active.ToString(),
                    myCriteria.IncludeInactive ? ", '" + Status.Inactive.ToString() + "'" : "");

                if (myCriteria.Categories != null)
                {
                    sql.Append(" AND Category in( " + ParameterList("@Categories", myCriteria.Categories, listParams) + " )");
                }

                // The Names IN clause is appended after the Categories clause, and both use
                // parameters from listParams.
                if (extraSql != "") sql.Append(extraSql);

                sql.Append(" ORDER BY ").Append(myCriteria.OrderBy);

                // The helper's parameters and the IN-list parameters are merged, so every
                // placeholder in the built SQL has a value.
                List<DbParam> allParams = new List<DbParam>(helper.DbParams);
                allParams.AddRange(listParams);
                Db.Select(dt, sql.ToString(), allParams.ToArray());
            }

            // Rows are added in query order, which is the order OrderBy gives on the plain path.
            foreach (Model.MetaAttributesRow row in dt)
            {
                List.Add(MetaAttribute.Get(row));
            }
        }

        #endregion

        #region XML converters

        internal XmlDocument ToXml()
        {
            // Each item's XML root element is imported under a single "mac" root.
            XmlDocument document = XmlHelper.New("mac");
            foreach (MetaAttribute item in this)
            {
                XmlDocument myDoc = item.ToXml();
                document.DocumentElement.AppendChild(document.ImportNode(myDoc.DocumentElement, true));
            }
            return document;
        }

        internal static MetaAttributeCollection FromXml(XmlDocument doc)
        {
            MetaAttributeCollection maCol = new MetaAttributeCollection();
            // Each "ma" element is copied into its own document because MetaAttribute.FromXml
            // reads a whole document.
            foreach (XmlNode node in doc.SelectNodes("/mac/ma"))
            {
                XmlDocument myDoc = new XmlDocument();
                XmlNode newNode = myDoc.ImportNode(node, true);
                myDoc.AppendChild(newNode);
                maCol.Add(MetaAttribute.FromXml(myDoc));
            }
            return maCol;
        }
        #endregion
    }


	
}

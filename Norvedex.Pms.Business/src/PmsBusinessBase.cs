using System;
using System.Data;
using System.Globalization;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Threading;
using System.Linq;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Xml;

namespace Norvedex.Pms.Business {
	#region PmsBusinessBase

	/// <summary>
	/// This is the base class from which all PMS business objects should
	/// be derived.
	/// </summary>
	/// <typeparam name="T">Name of the business object.</typeparam>
	[Serializable()]
	public abstract class PmsBusinessBase<T> : NonGenericPmsBusinessBase, IDisposable, ISerializableEntity {
		protected abstract DbParam[] CreateParameters();
		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;


		/// <summary>
		/// This is the base class from which all PMS business objects should
		/// be derived.
		/// </summary>
		protected  PmsBusinessBase() {
		}

        #region Methods

					
		/// <summary>
		/// This method allows you to use PmsBusinessProxy's (and other factory
		/// designed objects) without violating the guarantee that every PmsBusinessBase
		/// object will have a unique ID.  HOWEVER, the large caveat to this
		/// function is that you must be 100% confident in the uniqueness of
		/// the ID.
		/// 
		/// <para>An Example:   PmsBusinessProxy.NewPmsBusiness();</para>
		/// </summary>
		/// <param name="newID"></param>
		public void OverrideID(double newID) {
			this._id = newID;
		}


		//############# Serialization ###################

		#region StateToken and IDGenerator

		[NonSerialized]
		private StateToken? _token = null;

		/// <summary>
		/// Gets the state token assigned to this entity.
		/// 
		/// <para>The state token is a mechanism for distinguishing two entities
		/// from each other iff they are the same entity. The state token takes
		/// into account the locale and whether the token was created by the client
		/// or the server.</para>
		/// </summary>
		public StateToken StateToken {
			get {
				if(!this._token.HasValue) {
					if(this._id == 0) {
						throw new NullReferenceException("StateToken must be assigned via the DataPortal_Create method.");
					} else {
						this._token = new StateToken(PmsIDGenerator.GetClientID(_id), PmsIDGenerator.GenerationDirection);
					}
				}
				return this._token.Value;
			}
		}

		#endregion

		#region Date Info

		private DateTime _creationDate = DateTime.MinValue;
		private DateTime _lastUpdateDate = DateTime.MinValue;

		public virtual DateTime CreationDate {
			get {
				if(_creationDate == DateTime.MinValue) {
					_creationDate = GetCreationDate();
				}
				return _creationDate;
			}
		}

		public virtual DateTime LastUpdateDate {
			get {
				if(_lastUpdateDate == DateTime.MinValue) {
					_lastUpdateDate = GetLastUpdateDate();
				}
				return _lastUpdateDate;
			}
		}

		#endregion

		#region Meta Property Info

		private Dictionary<string, MetaAttributeCollection> _meta = new Dictionary<string, MetaAttributeCollection>();

		private bool _isMetaDirty = false;
		
		public virtual bool IsMetaDirty {
			get { return _isMetaDirty; }
		}

		protected void MarkMetaDirty() {
			_isMetaDirty = true;
			OnIsMetaDirtyChanged();
		}

		private void MarkMetaClean() {
			_isMetaDirty = false;
			OnIsMetaDirtyChanged();
		}

		public event EventHandler IsMetaDirtyChanged {
			add {
				if (value.Method.IsPublic && (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic)) _serializableHandlers += value;
				else _nonSerializableHandlers += value;
			}
			// The add and remove accessors must sort a handler the same way, or removing it leaves
			// it attached. Public handlers whose declaring type is serializable, or that are
			// static, go to the serializable list; all others go to the non-serializable list.
			remove {
				if (value.Method.IsPublic && (value.Method.DeclaringType.IsSerializable || value.Method.IsStatic)) _serializableHandlers -= value;
				else _nonSerializableHandlers -= value;
			}
		}

		protected virtual void OnIsMetaDirtyChanged() {
			EventHandler eh = _nonSerializableHandlers;
			if(eh != null) eh(this, EventArgs.Empty);
			eh = _serializableHandlers;
			if(eh != null) eh(this, EventArgs.Empty);
		}
		
		protected override void MarkOld() {
			base.MarkOld();
			this.MarkMetaClean();
		}
		
		void ISerializableEntity.MarkOld() {
			MarkOld();
		}

		void ISerializableEntity.MarkDirty() {
			base.MarkDirty();
		}

		protected void SetCustomMetaPropertyArray<K>(string propertyName, System.Collections.IList values) {
			if (!_meta.ContainsKey(propertyName)) {
				_meta[propertyName] = MetaAttributeCollection.New();
			}
			int previousNumberOfNonEmptyValue = _meta[propertyName].Count;
			int currentMetaValueIndex = 0;
			for (int indexInValuesList = 0; indexInValuesList < values.Count; indexInValuesList++) {
				// Only true booleans and non-empty strings are stored, so false and empty entries
				// take no meta slot. Each stored slot keeps the value and, as its number, the
				// entry's position in the caller's list.
				if ((typeof(K) == typeof(bool) && (bool)values[indexInValuesList])
				|| (typeof(K) == typeof(string) && !string.IsNullOrEmpty((string)values[indexInValuesList]))) {
					SetMetaProperty(propertyName, currentMetaValueIndex, (K)values[indexInValuesList]);
					// The second call writes the original list index into the number field of the
					// same slot. For input [false, true, false, true], slot 0 holds index 1 and
					// slot 1 holds index 3.
					SetMetaProperty(propertyName, currentMetaValueIndex, indexInValuesList);
					currentMetaValueIndex++;
				}
			}
			// Slots left over from an earlier, longer write get position -1 rather than being
			// removed, so readers skip them and the collection never shrinks.
			for (int indexToDelete = currentMetaValueIndex; indexToDelete < previousNumberOfNonEmptyValue; indexToDelete++) {
				SetMetaProperty(propertyName, indexToDelete, -1);
			}
		}

		/// <summary>
		/// Rebuilds the sparse list written by SetCustomMetaPropertyArray. Gaps are filled with
		/// false or null up to the highest stored position. With stored positions 1 and 3 the
		/// result is [false, true, false, true].
		/// </summary>
		protected List<K> GetCustomMetaPropertyArray<K>(string propertyName) {
			if (!_meta.ContainsKey(propertyName)) {
				_meta[propertyName] = MetaAttributeCollection.New();
				return new List<K>();
			}
			MetaAttributeCollection customMetaPropertyCollection = _meta[propertyName];
			Dictionary<int, int> indexesOfNotNull = new Dictionary<int, int>();
			int maximalPosition = -1;
			for (int i = 0; i < customMetaPropertyCollection.Count; i++) {
				int position = customMetaPropertyCollection[i].NumberValueInt;
				// A position of -1 marks a slot that a later write emptied.
				if (position != -1) {
					indexesOfNotNull[position] = i;
					maximalPosition = Math.Max(maximalPosition, position);
				}
			}
			List<K> customValues = new List<K>();
			// Entries after the highest stored position are not rebuilt, so trailing false or
			// empty values are dropped.
			for (int i = 0; i <= maximalPosition; i++) {
				if (indexesOfNotNull.ContainsKey(i)) {
					MetaAttribute currentMetaAttribute = customMetaPropertyCollection[indexesOfNotNull[i]];
					if (typeof(K) == typeof(bool))
						customValues.Add((K)(object)currentMetaAttribute.BoolValue);
					else
						customValues.Add((K)(object)currentMetaAttribute.StringValue);
				} else {
					if (typeof(K) == typeof(bool))
						customValues.Add((K)(object)false);
					else
						customValues.Add((K)(object)null);
				}
			}
			return customValues;
		}

		/// <summary>
		/// Sets a meta property.
		/// <para>Throws an Exception if you try to set an IList or an Array</para>
		/// </summary>
		/// <typeparam name="K">Type of meta property to set.  Make sure this is
		/// the correct type</typeparam>
		/// <param name="propertyName">Name of the property just as it is recorded
		/// in the database.</param>
		/// <param name="value">Value to set.</param>
		protected virtual void SetMetaProperty<K>(string propertyName, K value) {
			System.Collections.IList list = value as System.Collections.IList;
			// A byte array is an IList but is stored as a single blob, so it is let through. Every
			// other list or array is rejected.
			if (list != null && list.GetType() != typeof(byte[])) {
				throw new ArgumentException("IList and arrays must be set using the SetMetaPropertyArray<T> method");
			}
            SetMetaProperty(propertyName, 0, value);
		}

		private void SetMetaPropertyLongString(string propertyName, string value) {
			SetMetaProperty<string>(propertyName, 0, value, true);
		} // SetMetaPropertyLongString

		/// <summary>
		/// Sets all meta properties specified by propertyName to be
		/// equal to the collection or list contained passed in as value.
		/// 
		/// <para>This can be used to set repeating meta properties, or to
		/// replace all repeating meta properties</para>
		/// </summary>
		/// <typeparam name="K">Type of the data to be added into the meta properties</typeparam>
		/// <param name="propertyName">Name of the property to replace.</param>
		/// <param name="value">The </param>
		protected virtual void SetMetaPropertyArray<K>(string propertyName, System.Collections.IList value) {
			if (value == null) return;
			if (_meta.ContainsKey(propertyName)) {
				_meta[propertyName].Clear();
				MarkMetaDirty();
				base.MarkDirty();
			}
			for (int i=0;i<value.Count;i++) {
				SetMetaProperty<K>(propertyName, i, (K)value[i]);
			}
		}

		private void SetMetaProperty<K>(string propertyName, int ordinal, K value) {
			SetMetaProperty(propertyName, ordinal, value, false);
		}
		
		private void SetMetaProperty<K>(string propertyName, int ordinal, K value, bool forceStringIntoXml) {
			MetaAttributeCollection mc;
			MetaAttribute ma = null;
			
			// check if our collection already has a place for this meta property
			if(!_meta.ContainsKey(propertyName)) {
				// new meta collection
				if(value == null || value.Equals(default(K))) return; // dont insert a new blank meta property
				mc = MetaAttributeCollection.New();
				_meta.Add(propertyName, mc);
			} else {
				mc = _meta[propertyName];
			}

			// An ordinal at or past the end, or below zero, appends a new attribute rather than
			// failing. An array write therefore grows the collection one item at a time.
			if(ordinal >= mc.Count || ordinal < 0) {
				ma = mc.AddNew(this.StateToken);
				ma.RecordID = _id;
				ma.Category = EntityTypeMap.GetTableNameByEntityType(this.GetType());
				ma.Name = propertyName;
			} else {
				ma = mc[ordinal];
			}

			// Rules, change notification and dirty flags run only when the stored value actually
			// changed.
			if(SetMetaAttributeValue(ma, value, forceStringIntoXml)) {
				BrokenRules.CheckRules(propertyName);
				NotifyPropertyChanged(propertyName);
				MarkMetaDirty();
				MarkDirty();
			}

		} // SetMetaProperty

		private bool SetMetaAttributeValue<K>(MetaAttribute meta, K value, bool forceStringIntoXml) {
			bool metaChanged = false;
			object objValue = value;

			if(typeof(K) == typeof(string)) {
				string tmpValue = (string)objValue;
				// Long notes go into the XML field instead of the string field, so they are not
				// bound by the string column's length.
				if (forceStringIntoXml) {
					if (meta.XmlValue != tmpValue) {
						meta.XmlValue = tmpValue;
						metaChanged = true;
					}
				} else {
					if (meta.StringValue != tmpValue) {
						meta.StringValue = tmpValue;
						metaChanged = true;
					}
				}
			} else if(typeof(K) == typeof(int) || typeof(K) == typeof(int?)) {
				int? tmpValue = (int?)objValue;
				if(meta.NumberValue != tmpValue) {
					meta.NumberValue = tmpValue;
					metaChanged = true;
				}
			} else if(typeof(K) == typeof(double) || typeof(K) == typeof(double?)) {
				double? tmpValue = (double?)objValue;
				// A null double? would throw in the cast to double here. Doubles are stored as
				// decimals, so values outside the decimal range also throw.
				if(meta.NumberValue != (decimal)(double)tmpValue) {
					meta.NumberValue = (decimal?)(double)tmpValue;
					metaChanged = true;
				}
			} else if(typeof(K) == typeof(decimal) || typeof(K) == typeof(decimal?)) {
				decimal? tmpValue = (decimal?)objValue;
				if(meta.NumberValue != tmpValue) {
					meta.NumberValue = tmpValue;
					metaChanged = true;
				}
			} else if(typeof(K) == typeof(byte[])) {
				byte[] tmpValue = (byte[])objValue;
				if(meta.BlobValue != tmpValue) {
					meta.BlobValue = tmpValue;
					metaChanged = true;
				}
			} else if(typeof(K) == typeof(DateTime) || typeof(K) == typeof(DateTime?)) {
				DateTime? tmpValue = (DateTime?)objValue;
				// Assigns when exactly one side has a value, or when the stored value is set and
				// differs. A null stored value never counts as changed against a null input.
				if((meta.DateTimeValue != tmpValue) && (meta.DateTimeValue.HasValue != tmpValue.HasValue) || (meta.DateTimeValue.HasValue && meta.DateTimeValue != tmpValue)) {
					meta.DateTimeValue = tmpValue;
					metaChanged = true;
				}
			} else if(typeof(K) == typeof(bool) || typeof(K) == typeof(bool?)) {
				bool? tmpValue = (bool?)objValue;
				string strValue = null;
				// Booleans are stored as "Y" or "N" in the string field. A null bool? stores null.
				if(tmpValue.HasValue && tmpValue.Value) {
					strValue = "Y";
				} else if(tmpValue.HasValue && !tmpValue.Value) {
					strValue = "N";
				}
				if(meta.StringValue != strValue) {
					meta.StringValue = strValue;
					metaChanged = true;
				}
			} else if(typeof(K) == typeof(XmlDocument)) {
				XmlDocument tmpValue = (XmlDocument)objValue;
				string strValue = tmpValue.OuterXml;
				if(meta.XmlValue != strValue) {
					meta.XmlValue = strValue;
					metaChanged = true;
				}
			} else if(typeof(K).IsEnum) {
				string strValue = objValue.ToString();
				if (meta.StringValue != strValue) {
					meta.StringValue = strValue;
					metaChanged = true;
				}
			}
			
			return metaChanged;
		} // SetMetaAttributeValue
		

		
		/// <summary>
		/// A null or empty string leaves the current meta unchanged. Any other string replaces all
		/// meta with the collections under /mx/mac, keyed by their "p" attribute.
		/// </summary>
		protected virtual void SetMetaXml(string xmlString) {
			if(!string.IsNullOrEmpty(xmlString)) {
				_meta = new Dictionary<string, MetaAttributeCollection>();
				XmlDocument xmlIn = new XmlDocument();
				// Clearing the resolver stops the parser from loading external entities or DTDs.
				xmlIn.XmlResolver = null;
				xmlIn.LoadXml(xmlString);
				foreach (XmlNode node in xmlIn.SelectNodes("/mx/mac")) {
					XmlDocument tmpDocument = new XmlDocument();
					XmlNode importedNode = tmpDocument.ImportNode(node, true);
					tmpDocument.AppendChild(importedNode);
					// If two mac nodes share the same "p" name, Add throws.
					_meta.Add(node.Attributes["p"].Value, MetaAttributeCollection.FromXml(tmpDocument));
				}
			}
		}
		
		/// <summary>
		/// Gets a meta property specified by type K.
		/// 
		/// <para>It will throw a NullReferenceException if the
		/// property has not been initialized.</para>
		/// 
		/// <para>It will throw an ArgumentOutOfBounds exception
		/// if ordinal is greater than the number of items stored
		/// in this collection.</para>
		/// </summary>
		/// <typeparam name="K">Type of the Meta value to get</typeparam>
		/// <param name="propertyName">Name of the property</param>
		/// <returns></returns>
		protected virtual K GetMetaProperty<K>(string propertyName) {
			return GetMetaProperty<K>(propertyName, 0);
		
		} // GetMetaProperty

		/// <summary>
		/// Gets a meta property specified by type T.
		/// 
		/// <para>This method will gather all available meta properties
		/// for a specified property name and convert them to type T.
		/// Thus, if your meta property list contains 5 items, a call
		/// to this method will create a list of 5 items, each of
		/// type T. If the list is empty, an empty List is returned.</para>
		/// 
		/// </summary>
		/// <typeparam name="K">Type of the Meta value to get</typeparam>
		/// <param name="propertyName">Name of the property</param>
		/// <returns></returns>
		protected virtual List<K> GetMetaPropertyArray<K>(string propertyName) {
			// Reading a name that has no collection adds an empty collection for it as a side
			// effect.
			if(_meta.ContainsKey(propertyName)) {
				List<K> returnValue = new List<K>();
				MetaAttributeCollection mc = _meta[propertyName];
				for (int i=0;i<mc.Count;i++) {
					returnValue.Add(GetMetaProperty<K>(propertyName, i));
				}
				return returnValue;
			} else {
				_meta.Add(propertyName, MetaAttributeCollection.New());
				return new List<K>();
			}
		}


		private K GetMetaProperty<K>(string propertyName, int ordinal) {
			object returnValue = default(K);

			// A name with no collection returns default(K) without throwing. An existing name with
			// a bad ordinal throws.
			if (_meta.ContainsKey(propertyName)) {
				MetaAttributeCollection mc = _meta[propertyName];
				if (ordinal < 0 || ordinal > mc.Count - 1) {
					throw new IndexOutOfRangeException(string.Format("The ordinal specified {0} is out of range.", ordinal));
				}
				if (typeof(K) == typeof(string)) {
					returnValue = mc[ordinal].StringValue;
				} else if (typeof(K) == typeof(int) || typeof(K) == typeof(int?)) {
					// decimal.ToInt32 drops the fraction and throws if the value is outside the
					// int range.
					if (mc[ordinal].NumberValue.HasValue)
						returnValue = (int?)decimal.ToInt32(mc[ordinal].NumberValue.Value);
				} else if (typeof(K) == typeof(double) || typeof(K) == typeof(double?)) {
					returnValue = (double?)mc[ordinal].NumberValue;
				} else if (typeof(K) == typeof(decimal) || typeof(K) == typeof(decimal?)) {
					returnValue = mc[ordinal].NumberValue;
				} else if (typeof(K) == typeof(byte[])) {
					returnValue = mc[ordinal].BlobValue;
				} else if (typeof(K) == typeof(DateTime) || typeof(K) == typeof(DateTime?)) {
					returnValue = mc[ordinal].DateTimeValue;
				} else if (typeof(K) == typeof(bool) || typeof(K) == typeof(bool?)) {
					returnValue = mc[ordinal].StringValue;
					// Any stored text other than "Y" or "N" reads back as null. For a non-nullable
					// bool, the cast at the end then throws.
					if ("Y".Equals((string)returnValue)) {
						returnValue = true;
					} else if ("N".Equals((string)returnValue)) {
						returnValue = false;
					} else {
						returnValue = null;
					}
				} else if (typeof(K) == typeof(XmlDocument)) {
					string xml = mc[ordinal].XmlValue;
					if (!string.IsNullOrEmpty(xml)) {
						XmlDocument tmpXmlDoc = new XmlDocument();
						tmpXmlDoc.XmlResolver = null;
						tmpXmlDoc.LoadXml(xml);
						returnValue = tmpXmlDoc;
					}
				} else if (typeof(K).IsEnum) {
					if (!string.IsNullOrEmpty(mc[ordinal].StringValue)) {
						returnValue = Enum.Parse(typeof(K), mc[ordinal].StringValue);
					}
				} else {
					returnValue = default(K);
				}
			}
			return (K)returnValue;
		}
		
		protected virtual string GetMetaXml() {
			if(_meta.Count > 0) {
				// The XML layout written here, mx > mac with a "p" attribute, must match what
				// SetMetaXml reads.
				XmlDocument xmlDoc = XmlHelper.New("mx");
				foreach (KeyValuePair<string, MetaAttributeCollection> kvp in _meta) {
					XmlDocument tmpXmlDoc = kvp.Value.ToXml();
					XmlAttribute xa = tmpXmlDoc.CreateAttribute("p");
					xa.Value = kvp.Key;
					tmpXmlDoc.DocumentElement.Attributes.Append(xa);
					xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(tmpXmlDoc.DocumentElement, true));
				}
				return xmlDoc.OuterXml;
			} else {
				return null;
			}
		}
		
		protected virtual void SaveMeta(IDbTransaction trans) {
			foreach(MetaAttributeCollection mc in _meta.Values) {
				for (int i=0;i<mc.Count;i++) {
					// Ordinals are renumbered 0..n-1 before saving, so positions follow the
					// current collection order.
					mc[i].Ordinal = i;
				}
				mc.Update(true, false, trans);
			}
		}
		#endregion
		#region Misc
		public delegate void NotesTruncated(string message);
		public static event NotesTruncated NotifyOnNotesTruncated;
		#endregion

		#endregion


		/// <summary>
		/// Set by an entity whose plain Save() must write no EntityHistory row.
		/// </summary>
		protected bool _suppressEntityHistory;

		public override BusinessBase Save() {
			// Entity history is written unless it has been suppressed, and cascades are not
			// skipped.
			return Save(!this._suppressEntityHistory, false);
		}

        public BusinessBase Save(DateTime? entityHistoryDate) {
            return Save(!this._suppressEntityHistory, false, entityHistoryDate);
        }


        public BusinessBase Save(bool saveEntityHistory, bool ignoreCascade) {
            return Save(saveEntityHistory, ignoreCascade, null);
        }

	    public BusinessBase Save(bool saveEntityHistory, bool ignoreCascade, DateTime? entityHistoryDate)
	    {
	        // Child objects are saved only through their parent's save.
	        if(this.IsChild) {
				throw new NotSupportedException("Can not directly save a child object");
			}
			if(this.EditLevel > 0) {
				throw new ObjectStateNotValidForSaveException(string.Format("The {0} {1} is still being edited and cannot be saved.", this.GetType(), this.ID));
			}
			if(!this.IsValid) {
				throw new ObjectStateNotValidForSaveException(string.Format("The {0} {1} is not valid and can not be saved. {2}", this.GetType(), this.ID, this.BrokenRulesString));
			}
			// A clean object is returned as it is, with no round trip to the data portal.
			if(this.IsDirty) {
				UpdateCriteriaBase criteria = new UpdateCriteriaBase(saveEntityHistory, ignoreCascade);
                criteria.EntityHistoryDate = entityHistoryDate;
				return (Norvedex.Common.BusinessBase)Norvedex.Common.ClientDataPortal.Update(this, criteria);
			} else {
				return this;
			}
	    }


		#region DataPortal methods
		#region class CreateCriteriaBase
		/// <summary>
		/// Default implementation of the CreateCriteria for PMS business objects.
		/// </summary>
		[Serializable()]
		internal class CreateCriteriaBase : CriteriaBase {
			public PmsIDGenerator IDGenerator;
			public StateToken StateToken;
			
			public CreateCriteriaBase(StateToken token) : this(token, typeof(T)) {
			}
			
			public CreateCriteriaBase(StateToken token, Type type) : base(type) {
				// IDs come from the global sequence for the token's portal account, so the account
				// of each new ID matches the token.
				this.IDGenerator = PmsIDGenerator.Get(Sequence.Global.ToString(), token.PortalAccountId);
				this.StateToken = token;
			}
		}
		#endregion

		protected override void DataPortal_Create(object criteria) {
			CreateCriteriaBase createCriteria = (CreateCriteriaBase)criteria;
			// This is the only place in this class that gives an ID and token to a new object.
			// Until it runs, StateToken throws while the ID is 0.
			this._id = createCriteria.IDGenerator.GetNextID();
			this._token = createCriteria.StateToken;
		}

		#region Update

		protected override void DataPortal_Update(object criteria) {
			UpdateCriteriaBase updateCriteria = (UpdateCriteriaBase)criteria;

			// special Transaction phase here. To save, an entity must begin a transaction
			using (IDbTransaction trans = Db.BeginTransaction()) {
                // The connection is checked both before and after Update. A null connection after
                // Update means the transaction was ended while it ran, and committing then would
                // fail.
                if (trans.Connection == null)
                {
                    throw new TransactionWithoutConnectionException();
                }
                this.Update(updateCriteria.SaveEntityHistory, updateCriteria.IgnoreCascadeOperations,
                    null, trans, updateCriteria.EntityHistoryDate);
                if (trans.Connection == null)
                {
                    throw new TransactionWithoutConnectionException();
                }
                Db.CommitTransaction(trans);
			} // using



		}

		internal virtual void Update(bool saveEntityHistory, bool ignoreCascades, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate) {
			// Forces the en-US culture on the current thread, so numbers and dates are formatted
			// the same way in the history XML and SQL. The change is never undone and stays on the
			// thread.
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
			if(this.IsMetaDirty) {
				SaveMeta(trans);

			}
			if(saveEntityHistory) {
				SaveEntityHistory(parameters, trans, entityHistoryDate);
			}
		}

		void ISerializableEntity.Update(bool saveEntityHistory, bool ignoreCascades, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate) {
			Update(saveEntityHistory, ignoreCascades, parameters, trans, entityHistoryDate);
		}

		DbParam[] ISerializableEntity.CreateParameters() {
			return CreateParameters();
		}

		internal void ForceMarkAsChild() {
			this.MarkAsChild();
		}


		protected virtual void SaveEntityHistory(DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate) {
			EntityHistory entityHistory = EntityHistory.New(this.StateToken, this, entityHistoryDate.HasValue ? entityHistoryDate.Value : DateTime.Now);
			Log.Debug("Generated Entity ID=" + entityHistory.ID + " for " + this.GetType().Name + " #" + this._id);
			// The first history entry in a transaction gives its ID as the batch ID. Later entries
			// in the same transaction reuse that batch ID.
			if (!Db.GetTransactionID(trans).HasValue) {
				Db.SetTransactionID(trans, entityHistory.ID);
			}
			entityHistory.BatchID = Db.GetTransactionID(trans).Value;
			entityHistory.Entity = CreateEntityHistoryXml(parameters);
			entityHistory.Update(false, false, null, trans, entityHistoryDate);
		}

		protected string CreateEntityHistoryXml(DbParam[] parameters) {
			return CreateEntityHistoryXml(parameters, this.IsNew);
		}

		/// <summary>
		/// Creates an XML string that represents the data specified in
		/// the parameters collection.
		/// </summary>
		/// <param name="parameters">Collection of DbParams to be serialized into XML.</param>
		/// <param name="isNew">Flag to mark this resulting xml data as "new". This should always
		/// be TRUE when saving an Insert and FALSE when saving an Update.</param>
		/// <returns></returns>
		public static string CreateEntityHistoryXml(DbParam[] parameters, bool isNew) {
            using (Log.PushContext(MethodInfo.GetCurrentMethod().Name))
            {
                if (parameters == null || parameters.Length == 0)
                {
                    //should never happen
                    throw new InvalidOperationException("CreateEntityHistoryXml called with no DbParams.");
                }
                string xml;


                XmlDocument doc = XmlHelper.New("eh");
                XmlHelper.AppendNode(doc, doc.DocumentElement, "new", isNew.ToString());
                XmlElement fieldList = doc.CreateElement("fields");
                doc.DocumentElement.AppendChild(fieldList);

                foreach (DbParam param in parameters)
                {
                    try
                    {
                        xml = param.ToXml();
                        // Characters 0x0B and 0x10 are not allowed in XML 1.0, so they are
                        // replaced with spaces before being appended as inner XML.
                        if (xml.IndexOf("\x0b") > -1) xml = xml.Replace("\x0b", " ");
                        if (xml.IndexOf("\x10") > -1) xml = xml.Replace("\x10", " ");
                        // Each parameter's XML is parsed in place. A parse failure is logged
                        // together with the param index and the XML built so far, then thrown
                        // again.
                        fieldList.InnerXml += xml;
                    }
                    catch (Exception ex)
                    {
                        Norvedex.Common.Log.Warn(
                             String.Format(
                                 "Error converting DBParam to XML. Probably an invalid character in a value. param: [{2}] `{0}` {1}. xml thus far: {3}",
                                 param.Name, param.Value, Array.FindIndex(parameters, p => (object) p == (object) param), doc.OuterXml),
                             ex);
                        throw;
                    }
                }

                return doc.OuterXml;

            }
        }



		/// <summary>
		/// Converts the EntityHistory.Entity blob from Xml to a dictionary
		/// object mapping the Field Names to Object Values.
		/// </summary>
		/// <param name="entityHistory">An EntityHistory Object</param>
		/// <returns></returns>
		public static Dictionary<string, object> DeserializeFieldValues(EntityHistory entityHistory) {
			DbParam[] parameters = DeserializeParameters(entityHistory.Entity);
			Dictionary<string, object> returnValue = new Dictionary<string, object>();
			foreach(DbParam param in parameters) {
				// "@" and ":" prefixes are stripped from names, so keys are plain field names. If
				// two names match after stripping, Add throws.
				returnValue.Add(param.Name.Replace("@", "").Replace(":", ""), param.Value);
			}
			return returnValue;
		}

		/// <summary>
		/// Deserializes the EntityHistory.Entity blob from Xml to a dictionary
		/// of object values and then instantiates the entity defined in
		/// the EntityHistory.EntityTableName property. The resulting object
		/// is then saved into the database.
		/// </summary>
		/// <param name="entityHistory">An EntityHistory Object</param>
		public static void DeserializeAndSave(EntityHistory entityHistory, int PAID) {
			DeserializeAndSave(entityHistory, null, false, false, PAID);
		}

		/// <summary>
		/// Deserializes the EntityHistory.Entity blob from Xml to a dictionary
		/// of object values and then instantiates the entity defined in
		/// the EntityHistory.EntityTableName property. The resulting object
		/// is then saved into the database.
		/// </summary>
		/// <param name="entityHistory">An EntityHistory Object</param>
		/// <param name="trans"></param>
		public static void DeserializeAndSave(EntityHistory entityHistory, IDbTransaction trans, bool skipChangingTheRecord, bool skipSavingEntityHistory, int PAID) {
            // PA enforcment rules
            if (entityHistory == null) throw new ArgumentNullException("entityHistory");
            // The history ID and record ID must both belong to the given portal account before
            // anything is replayed.
            if ((PmsIDGenerator.GetClientID(entityHistory.ID) != PAID) 
                || (PmsIDGenerator.GetClientID(entityHistory.RecordID) != PAID)) {
                    throw new PortalAccountIDMismatchException(PAID, entityHistory.ID, entityHistory.RecordID);
            }

			if(!skipChangingTheRecord) {
				XmlDocument ehXml = new XmlDocument();
				ehXml.XmlResolver = null;
				ehXml.LoadXml(entityHistory.Entity);

				DbParam[] parameters = DeserializeParameters(ehXml);

                // PA enforcment rules
                foreach (DbParam param in parameters) {                
                    // The parameter named ID gets the same account check, so history cannot write
                    // a record into another account.
                    if(param.Name.Replace("@", "").Replace(":", "").ToUpper() == "ID") {
                        if (PmsIDGenerator.GetClientID((double) param.Value) != PAID) {
                            throw new PortalAccountIDMismatchException(PAID, entityHistory.EntityTableName, (double) param.Value);
                        }
                    }
                }


				Type entityType = EntityTypeMap.GetEntityTypeByTableName(entityHistory.EntityTableName);

				// Create an instance of the entity type of our serializable base
				// We cannot use the BusinessProxy by design. The BusinessProxy
				// only gives access to BusinessObjects. BusinessObjects cannot
				// call XmlDocument.OuterXml because it is not Serializable.
				ISerializableEntity targetEntity = Activator.CreateInstance(entityType, true) as ISerializableEntity;
				if(targetEntity == null) {
					throw new TypeNotSerializableEntityException(entityType);
				}

				XmlNode newRecord = ehXml.SelectSingleNode("/eh/new");
				// If the history says the record was an existing one, the entity is marked old and
				// dirty so that it is saved as an update rather than an insert.
				if(!Boolean.Parse(newRecord.ChildNodes[0].Value)) {
					targetEntity.MarkOld();
					targetEntity.MarkDirty();
				}
				// Values from history override the entity's default parameters with the same name.
				// Parameters missing from history keep the entity's defaults.
				parameters = MergeParameters(targetEntity.CreateParameters(), parameters);
				// The entity is saved without writing a new history entry, and cascades are
				// skipped.
				targetEntity.Update(false, true, parameters, trans, null);

			}

			if(!skipSavingEntityHistory) {
				// The history entry is saved even though it was loaded, so that it is written
				// within this transaction.
				entityHistory.ForceEntityHistoryPersistency();
				entityHistory.Update(false, true, null, trans, null);
			}
		}

		/// <summary>
		/// Parameters from history replace object parameters by exact name. History parameters with
		/// no matching object parameter are dropped. Set entries in objectParams to null during the
		/// merge; the caller's array is changed in place.
		/// </summary>
		public static DbParam[] MergeParameters(DbParam[] objectParams, DbParam[] ehParameters) {

			Dictionary<string, DbParam> mergedParams = new Dictionary<string, DbParam>();

			// Find the matching parameters and remove them from the List
			foreach(DbParam ehParam in ehParameters) {
				for(int i = (objectParams.Length - 1); i >= 0; i--) {
					if(objectParams[i] != null && objectParams[i].Name == ehParam.Name) {
						mergedParams.Add(ehParam.Name, ehParam);
						objectParams[i] = null;
						break;
					}
				}
			}
			// Add the remaining parameters to the Dictionary of params
			foreach(DbParam objParam in objectParams) {
				if(objParam != null) {
					mergedParams.Add(objParam.Name, objParam);
				}
			}
			DbParam[] returnValue = new DbParam[mergedParams.Count];
			mergedParams.Values.CopyTo(returnValue, 0);
			return returnValue;
		}

		/// <summary>
		/// This method is used solely to deserialize parameters that
		/// were serialized during a save.  These are not generic serializers
		/// and there are no complimentary Serialize methods to complete
		/// generic serialization functionality.
		/// </summary>
		/// <param name="paramXml"></param>
		/// <returns></returns>
		internal static DbParam[] DeserializeParameters(string paramXml) {
			XmlDocument ehXml = new XmlDocument();
			ehXml.XmlResolver = null;
			ehXml.LoadXml(paramXml);
			return DeserializeParameters(ehXml);
		}

		/// <summary>
		/// This method is used solely to deserialize parameters that
		/// were serialized during a save.  These are not generic serializers
		/// and there are no complimentary Serialize methods to complete
		/// generic serialization functionality.
		/// </summary>
		/// <param name="ehXml"></param>
		/// <returns></returns>
		public static DbParam[] DeserializeParameters(XmlDocument ehXml) {
			try {
				XmlNodeList fields = ehXml.SelectNodes("/eh/fields/p");
				DbParam[] parameters = new DbParam[fields.Count];
				for(int i = 0; i < fields.Count; i++) {
					parameters[i] = DbParam.FromXml(fields[i]);
				}
				return parameters;
			} catch(Exception ex) {
				//this messages end up in the processing history table as the reason records could not be processed.
				throw new ApplicationException("Problem deserializing these parameters: " + ehXml.OuterXml, ex);
			}
		}

		#endregion
		#endregion


		#region IDisposable

		public override void Dispose() {
			//do nothing.  We don't need to do anything when we get disposed.
		}

		#endregion

		#region Notes and Title
		protected string GetNotes(string currentShortValue, int limit, string longMetaPropertyName) {
			string value = currentShortValue;
			// A short value that is exactly the limit length marks a truncated note, and the full
			// text is read from the long meta property.
			if (value != null && value.Length == limit)
				return GetMetaProperty<string>(longMetaPropertyName);
			else
				return value;
		} // GetNotes

		/// <summary>
		/// This method helps determine what to store in the database according to the max DB varchar limits. The backend database uses Nvarchar in some tables, and that has a limit of 4000.
		/// </summary>
		/// <param name="value">value to be set</param>
		/// <param name="currentShortValue">currentValue in the property</param>
		/// <param name="shortPropertyName">name of notes property</param>
		/// <param name="limit">max number of characters, based on correspnding database schema</param> MAX = nvarchar(4000)
		/// <param name="longMetaPropertyName">name of the meta property in event that you need something longer than the relevant database limit</param>
		protected void SetNotes(string value, ref string currentShortValue, string shortPropertyName, int limit,string longMetaPropertyName) {
			string storedValue = currentShortValue;
			// A stored value of exactly the limit length means the full text is in the long meta
			// property. If the new value will not be truncated, that copy is cleared.
			bool valueWasTruncated = storedValue != null && storedValue.Length == limit;
			bool valueNeedsTruncation = value != null && value.Length == limit;
			if (valueWasTruncated && !valueNeedsTruncation) {
				SetMetaPropertyLongString(longMetaPropertyName, null);
			}
			if(value!=null)
			{
				SetProperty(shortPropertyName, ref currentShortValue, value);
				// The short column keeps the first limit characters of a note at or over the
				// limit. Shorter notes are stored whole, so a stored value of exactly the limit
				// length acts as the truncation marker read by GetNotes.
				if (value.Length >= limit)
				{
					string notifyMeString = " You have exceeded the " + limit + " character limited.  Any text over this limit will be automatically truncated";

					if (NotifyOnNotesTruncated != null)
					{
						NotifyOnNotesTruncated(notifyMeString);
					}

					SetMetaPropertyLongString(longMetaPropertyName, value);
					SetProperty(shortPropertyName, ref currentShortValue, Str.Left(value, limit));
				}
				else
				{
					SetProperty(shortPropertyName, ref currentShortValue, value);
				}
			}
		} // SetNotes
		
		#endregion

		#region Property Helpers
		protected delegate X GetDualEntityCallback<X>(double id);
		protected void SetDualID<X>(ref X entity, string propname, ref double idfield, double idvalue) where X : NonGenericPmsBusinessBase {
			this.SetProperty<double>(propname, ref idfield, idvalue);
			// Changing the ID discards the cached entity, so the next GetDualEntity loads it
			// again.
			entity = default(X);
		} // SetDualID
		protected void SetDualID<X>(ref X entity, string propname, ref double? idfield, double? idvalue) where X : NonGenericPmsBusinessBase {
			this.SetProperty<double?>(propname, ref idfield, idvalue);
			entity = default(X);
		} // SetDualID
		protected X GetDualEntity<X>(ref X entity, string propname, ref double idvalue, GetDualEntityCallback<X> getter) where X : NonGenericPmsBusinessBase {
            if (entity == null)
            {
				// The getter is called with any ID, including 0. A getter that returns null is
				// called again on the next read.
				entity = getter(idvalue);
			}
			return entity;
		} // GetDualEntity
		protected X GetDualEntity<X>(ref X entity, string propname, ref double? idvalue, GetDualEntityCallback<X> getter) where X : NonGenericPmsBusinessBase {
			if (entity == null && idvalue != null) {
				entity = getter(idvalue.Value);
			}
			return entity;
		} // GetDualEntity
		protected void SetDualEntity<X>(ref X entity, string propname, ref double idfield, X value) where X : NonGenericPmsBusinessBase {
			if (value == null) 
				throw new ArgumentNullException("value", propname + " cannot be set to null");            
			this.SetDualID<X>(ref entity, propname, ref idfield, value.ID);
			entity = value;
		} // SetDualEntity
		protected void SetDualEntity<X>(ref X entity, string propname, ref double? idfield, X value) where X : NonGenericPmsBusinessBase {
			if(value == null) {
				this.SetDualID<X>(ref entity, propname, ref idfield, null);
			} else {
				this.SetDualID<X>(ref entity, propname, ref idfield, value.ID);
			}
			entity = value;
		} // SetDualEntity
		#endregion

		#region Date Retrieval Methods

		public DateTime GetCreationDate() {
			if(this.IsNew) {
				return DateTime.Now;
			} else {
				// The creation date is the earliest history time for this record and table. New
				// objects report the current time.
				return (DateTime)ClientDataPortal.Invoke(this, "DataPortal_GetCreationDate", new object[]{});
			}
		}
		
		protected DateTime DataPortal_GetCreationDate() {
			return Db.SelectDateTime(
				"SELECT MIN(LocalTime) FROM EntityHistory H1 WHERE H1.RecordID = @EID AND H1.TableName = @EhType",
				DbParam.DoubleIn("@EID", this.ID),
                DbParam.StringIn("@EhType", EntityTypeMap.GetTableNameByEntityType(this.GetType()))
			);
		} // DataPortal_GetCreationDate
		
		public DateTime GetLastUpdateDate() {
			if(this.IsNew) {
				return DateTime.Now;
			} else {
				return (DateTime)ClientDataPortal.Invoke(this, "DataPortal_GetLastUpdateDate", new object[]{});
			}
		}
		public DateTime GetUpdatedDate() {
			if(this.IsNew) {
				return DateTime.Now;
			} else {
				return (DateTime)ClientDataPortal.Invoke(this, "DataPortal_GetUpdatedDate", new object[]{});
			}
		}
		
		
		protected DateTime DataPortal_GetLastUpdateDate() 
		{
			return Db.SelectDateTime(
				"SELECT MAX(LocalTime) FROM EntityHistory H1 WHERE H1.RecordID = @EID AND H1.TableName = @EhType",
				DbParam.DoubleIn("@EID", this.ID),
                DbParam.StringIn("@EhType", EntityTypeMap.GetTableNameByEntityType(this.GetType()))
			);
		} // DataPortal_GetLastUpdateDate

		
		protected DateTime DataPortal_GetUpdatedDate() {
			return Db.SelectDateTime(
				"SELECT MAX(LocalTime) FROM EntityHistory H1 WHERE H1.RecordID = @EID AND H1.TableName = @EhType",
				DbParam.DoubleIn("@EID", this.ID),
                DbParam.StringIn("@EhType", EntityTypeMap.GetTableNameByEntityType(this.GetType()))
			);
		} // DataPortal_GetUpdatedDate
		#endregion
		#region object overrides
		public bool Equals(T obj) {
			return Object.Equals(this, obj);
		}

		/// <summary>
		/// Two nulls compare as not equal here, unlike Object.Equals.
		/// </summary>
		public static new bool Equals(object objA, object objB) {
			return objA != null && objB != null && Object.Equals(objA, objB);
		}
		public override string ToString() {
			return this._id.ToString();
		}
		public override int GetHashCode() {
			// The hash depends only on the ID, so it changes after OverrideID or
			// DataPortal_Create. Objects used as dictionary keys should already have their ID.
			return String.Format("BusinessObject.{0}", this._id).GetHashCode();
		}
		#endregion
	}
	#endregion
}

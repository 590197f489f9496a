using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using static Norvedex.Pms.Business.Model;
using Norvedex.Common;
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business {
	/// <summary>
	/// A reservation container on an invoice holding line items, adult and child guest links, and
	/// per-day old and override rates.
	/// </summary>
	[Serializable()]
	public class Container : PmsBusinessBase<Container> {

		#region Type Enums

		public enum ContainerType {
			Package,
			Lodging,
			Extra
		}

		#endregion

		private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		internal static QueryBuilder QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(Container)));

		LineItem.LineItemStatus _status;
        UserLinkContainer _adultLinks;
        UserLinkContainer _childLinks;
        List<decimal> _oldRates = new List<decimal>();
        List<decimal> _overrideRates = new List<decimal>();
		double _invoiceID;
		double? _packageID;
		ContainerType _type;
		LineItemCollection _lineItems;

		int _childCount;
		int _adultCount;
		GuestAssignmentMode _guestAssignment = GuestAssignmentMode.ByNumber;
		RateAdjustmentType _rateAdjustment;
		decimal? _rateAdjustmentValue;
		double? _rateTypeId = null;
		string _name;
		string _description;

		/// <summary>
		/// Column list drives the generated select, insert and update statements; it must match the
		/// parameter names in CreateParameters.
		/// </summary>
		static Container() {
			QueryBuilder.AddSimpleFields("ID", "Status", "Type", "InvoiceID", "PackageID", "Name", "Description", "MetaXml", // MetaXml is the xml storage column in the database
				"GuestAssignment", "AuxInfo", "AdultCount", "ChildCount", "RateAdjustmentType", "RateAdjustmentValue", "RateTypeID");
			QueryBuilder.Generate();
		}

		/// <summary>
		///  Allow this class to Auto Manage Users in the container
		///  we will add the primary contact as an adult in some conditions
		/// </summary>
		public void SetPrimaryContact(double? id) {

			// we do not want this to run on Extras - since we want to
			// assign those individually
			if (_type == ContainerType.Extra) {
				return;
			}

			if (GuestAssignment != GuestAssignmentMode.ByNumber) {
				return;
			}

			// A null id clears every adult on the container, not just the lead.
			if (id.HasValue) {
				// as a special rule - add primary as lead - if no other leads are there.
				if (this.AdultIds.Count == 0) {
					this.AdultIds.Add(id.Value);
				}
			} else { // sloppy- but setting to null removes everyone on the container
				// if caller actually wants to remove leads only- we should expose a different function
				// that removes just leads: note primarycontact should also be changed to use it.
				this.AdultIds.Clear();
			}

			// extras in lodging should be assigned to the primary - we will get these from the package
			if (_type == ContainerType.Package) {
				// Assumes a package container always has a PackageID; a null value throws here.
				Package pkg = Package.Get((double)_packageID.Value);
				if (pkg.PackageType == Package.PackageTypes.Lodging) {
					// Extras in a package of type Par follow the primary contact, so clearing the
					// contact also unassigns them.
					foreach (LineItem li in LineItems) { // changing to LineItems.ForEach results in a concurrency error.
						if (li.Type == LineItem.LineItemType.Extra) {
							li.AssignedToUserID = id;
						}
					}
				}
			}
		}

		/// <summary>
		/// Is this container from a package of type lodging?
		/// If it is, then this container is a package container
		/// in lodging
		/// </summary>
		public bool IsLodgingPackage {
			get {
				if (_type != ContainerType.Package) {
					return false;
				}

				Package currentPackage = Package.Get((double)this._packageID);
				return currentPackage.PackageType == Package.PackageTypes.Lodging;
			}
		}

		/// <summary>
		/// Pads both rate lists with zeros up to numdays; lists already that long or longer are
		/// left as they are.
		/// </summary>
		public void SetLodgingDefaults(int numdays) {

			// init old and new rates
			List<decimal> list = this.OldRates;
			for (int i = list.Count; i < numdays; i++)
				list.Add(0);
			// Assigning back goes through the setter so the container is marked dirty.
			this.OldRates = list;

			list = this.OverrideRates;
			for (int i = list.Count; i < numdays; i++)
				list.Add(0);
			this.OverrideRates = list;
		}

		#region Properties

		/// <summary>
		/// Guest Assignment
		/// </summary>
		public GuestAssignmentMode GuestAssignment {
			get { return _guestAssignment; }
			set { SetProperty<GuestAssignmentMode>("GuestAssignment", ref _guestAssignment, value); }
		}

		/// <summary>
		/// Rate Adjustment
		/// </summary>
		public RateAdjustmentType RateAdjustment {
			get { return _rateAdjustment; }
			set { SetProperty<RateAdjustmentType>("RateAdjustment", ref _rateAdjustment, value); }
		}

		/// <summary>
		/// Rate Adjustment Value
		/// </summary>
		public decimal RateAdjustmentValue {
			get { return _rateAdjustmentValue ?? 0; }
			set { SetProperty<decimal?>("RateAdjustmentValue", ref _rateAdjustmentValue, value); }
		}

		/// <summary>
		/// Rate Type ID
		/// </summary>
		public double RateTypeID {
			// Throws when no rate type is stored and no lodging line item carries a rate; check
			// HasRateType first to avoid this.
			get {
				double id = GetRateTypeId();

				if (id == 0)
					throw new ContainerRateIDMissingException(this.ID);

				return id;
			}
			set { SetProperty<double?>("RateTypeID", ref _rateTypeId, value); }
		}

		public bool HasRateType {
			get {
				return GetRateTypeId() != 0;
			}
		}

		/// <summary>
		/// This method is needed for the Line Item
		/// Rate Type sync requirement
		/// </summary>
		/// <returns></returns>
		private double GetRateTypeId() {
			double id = 0;
			if (_rateTypeId.HasValue) {
				id = _rateTypeId.Value;
			} else {
				// Falls back to the rate of the last lodging line item that has one, in collection
				// order.
				foreach (LineItem li in this.LineItems) {
					if (li.Type == LineItem.LineItemType.Room && li.RateID != null)
						id = li.RateID.Value;
				}
			}
			return id;
		}

		/// <summary>
		/// Line Items
		/// </summary>
		public LineItemCollection LineItems {
			get {
				if (_lineItems != null)
					return _lineItems;
				// Lazily loaded once and cached; later changes to ID or InvoiceID do not reload
				// it.
				return _lineItems = LineItemCollection.GetFromContainer(this.ID, this.InvoiceID);
			}
		}

		/// <summary>
		/// Type
		/// </summary>
		public ContainerType Type {
			get { return _type; }
			set { SetProperty<ContainerType>("Type", ref _type, value); }
		}

		/// <summary>
		/// ArrayList of guests with relation to adults
		/// </summary>
		public List<double> AdultIds {
			get {
				if (_adultLinks == null) {
          _adultLinks = UserLinkContainer.Get(StateToken, this.ID, UserLink.UserLinkType.ContainerAdults);
				}
				return _adultLinks.ChildIds;
			}
		}

		/// <summary>
		/// ArrayList of guests with relation to children
		/// </summary>
		public List<double> ChildIds {
			get {
				if (_childLinks == null) {
          _childLinks = UserLinkContainer.Get(StateToken, this.ID, UserLink.UserLinkType.ContainerChildren);
				}
				return _childLinks.ChildIds;
			}
		}

		/// <summary>
		/// Adult Count
		/// </summary>
		public int AdultCount {
			get { return _adultCount; }
			set { SetProperty<int>("AdultCount", ref _adultCount, value); }
		}

		/// <summary>
		/// Child Count
		/// </summary>
		public int ChildCount {
			get { return _childCount; }
			set { SetProperty<int>("ChildCount", ref _childCount, value); }
		}

		/// <summary>
		/// The result can hold duplicates when a guest is linked and also assigned to a line item.
		/// </summary>
		public List<double> GetAllAssignedGuestIds() {
			List<double> allAssignedIds = new List<double>();

			allAssignedIds.AddRange(this.AdultIds);
			allAssignedIds.AddRange(this.ChildIds);

			// carry through line items
			foreach (LineItem li in this.LineItems) {
				if (li.AssignedToUserID.HasValue) {
					allAssignedIds.Add(li.AssignedToUserID.Value);
				}
			}

			return allAssignedIds;
		}

		/// <summary>
		/// Invoice ID
		/// </summary>
		public double InvoiceID {
			get { return _invoiceID; }
			set {
				SetProperty<double>("InvoiceID", ref _invoiceID, value);
				// Keeps every line item on the same invoice as its container; this loads the line
				// items if not yet loaded.
				foreach (LineItem li in this.LineItems) {
					li.InvoiceID = value;
				}
			}
		}

		/// <summary>
		/// Package ID
		/// </summary>
		public double? PackageID {
			get { return _packageID; }
			set { SetProperty<double?>("PackageID", ref _packageID, value); }
		}

		/// <summary>
		/// Status
		/// </summary>
		public LineItem.LineItemStatus Status {
			get { return _status; }
			set { SetProperty<LineItem.LineItemStatus>("Status", ref _status, value); }
		}

		/// <summary>
		/// Name
		/// </summary>
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 100)]
		public string Name {
			get { return _name; }
			set { SetProperty<string>("Name", ref _name, value); }
		}

		/// <summary>
		/// Description
		/// </summary>
		[LengthRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "TextLengthInvalid", 1000)]
		public string Description {
			get { return _description; }
			set { SetProperty<string>("Description", ref _description, value); }
		}
		#endregion

		#region Data

		/// <summary>
		/// Layout: an int, then a count that is always written as zero, then each rate list as a
		/// count followed by its decimals. Size allows 16 bytes per decimal plus 16 for the three
		/// ints.
		/// </summary>
		public static byte[] GenerateAuxInfo_v0(IList<decimal> oldRates, IList<decimal> overrideRates) {
			int size = ((oldRates.Count * 16) + (overrideRates.Count * 16)) + 16;
			byte[] info = new byte[size];

			using (MemoryStream stream = new MemoryStream(info)) {
				BinaryWriter writer = new BinaryWriter(stream);
				// ParseAuxInfo reads this first int and does not use it.
				writer.Write(0);

				// This zero is the count that ParseAuxInfo reads for a list of doubles it skips,
				// so nothing is written for that list.
				writer.Write(0);
				writer.Write(oldRates.Count);
				foreach (decimal d in oldRates)
					writer.Write(d);

				writer.Write(overrideRates.Count);
				foreach (decimal d in overrideRates)
					writer.Write(d);

				writer.Flush();
			}
			return info;
		}

		public byte[] GenerateAuxInfo() {
			return GenerateAuxInfo_v0(_oldRates, _overrideRates);
		}

		/// <summary>
		/// Must read fields in the same order GenerateAuxInfo_v0 writes them; both rate lists are
		/// replaced, not merged.
		/// </summary>
		public void ParseAuxInfo(byte[] info) {
			using (MemoryStream stream = new MemoryStream(info)) {
				BinaryReader reader = new BinaryReader(stream);
				int id = reader.ReadInt32();
				// process v0 format
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++) {
					// idRate
					reader.ReadDouble();
				}

				count = reader.ReadInt32();
				_oldRates.Clear();
				for (int i = 0; i < count; i++)
					_oldRates.Add(reader.ReadDecimal());

				count = reader.ReadInt32();
				_overrideRates.Clear();
				for (int i = 0; i < count; i++)
					_overrideRates.Add(reader.ReadDecimal());
			}
		}

		public List<decimal> OldRates {
			get { return _oldRates; }
			set {
				_oldRates = value;
				MarkDirty();
			}
		}

		public List<decimal> OverrideRates {
			get { return _overrideRates; }
			set {
				_overrideRates = value;
				MarkDirty();
			}
		}
		#endregion

		#region Business Methods

		/// <summary>
		/// Calculate Total Amount before Tax and Markup Fees
		/// </summary>
		public decimal TotalAmountBeforeTaxAndMarkup {
			get {
				decimal subTotal = 0;
				foreach (LineItem li in this.LineItems) {
					// Only product line item types count, and cancelled items are left out; taxes
					// below include every non-cancelled item of any type.
					if (CollectionHelper.In(li.Type, LineItem.ProductLineItemTypes) && li.Status != LineItem.LineItemStatus.Cancelled)
						subTotal += li.Amount;
				}
				return subTotal;
			}
		}

		public decimal TotalTaxes {
			get {
				decimal tax = 0;
				foreach (LineItem li in this.LineItems) {
					if (li.Status != LineItem.LineItemStatus.Cancelled)
						tax += li.Tax;
				}
				return tax;
			}
		}

		#endregion

		#region Data Access

		[Serializable()]
		private class Criteria {
			public double ID;

			public Criteria(double ID) {
				this.ID = ID;
			}
		}

		private Container() { /* force use of factory */ }

		/// <summary>
		/// Create a new Container that is an empty wrapper for a specific package need
		/// </summary>
		public static Container New(StateToken token, ContainerType containerType) {

			Container container = (Container)ClientDataPortal.Create(new PmsBusinessBase<Container>.CreateCriteriaBase(token));
			container.Type = containerType;
			return container;
		}

		/// <summary>
		/// Retrieves Container with the specified ID
		/// </summary>
		public static Container Get(double id) {
			Container container = (Container)ClientDataPortal.Fetch(new Criteria(id));
			// A fetch that finds no row leaves the object new, which is reported to the caller as
			// null.
			if (container.IsNew)
				container = null;
			return container;
		}

		/// <returns>True if this object or any of the following: LineItems, UserLinks.
		/// Returns false when this and all the latter mentioned are not dirty.</returns>
		public override bool IsDirty {
			get {
				// Lazily loaded children count only once loaded; unloaded ones cannot have
				// changes.
				return base.IsDirty || (_adultLinks != null && _adultLinks.IsDirty) || (_childLinks != null && _childLinks.IsDirty) || (_lineItems != null && _lineItems.IsDirty);
			}
		}

		/// <summary>
		/// Gets a Container from the database
		/// </summary>
		protected override void DataPortal_Fetch(object criteria) {
			Criteria c = (Criteria)criteria;

			using (ContainersDataTable table = new ContainersDataTable()) {

				Db.Select(table, QueryBuilder.Select("ID = @ID"), new DbParam[] { DbParam.DoubleIn("@ID", c.ID) });
				if (table.Rows.Count > 0) {
					SetFields(this, table[0]);
					MarkOld();
				}
			}
		}

		// update root
		internal void Update(bool saveEntityHistory, bool ignoreCascade, IDbTransaction trans) {
			Update(saveEntityHistory, ignoreCascade, null, trans, null);
		}

		internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate) {

			// Nothing is written, including children, when neither the container nor its loaded
			// children changed.
			if (!this.IsDirty)
				return;

			parameters = parameters ?? CreateParameters();

			base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

			// IsNew is read after the base update, so the base update must leave it unchanged for
			// the insert path to run.
			if (base.IsNew)
				Db.Run(trans, RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.INSERT, QueryBuilder.Insert()), parameters);
			else
				Db.Run(trans, RowLockActivator.AddRowLock(QueryBuilder.Table, RowLockActivator.QueryTypes.UPDATE, QueryBuilder.Update("ID = @ID")), parameters);

			// Deleting a container also empties its line items and guest links so the child
			// updates below remove them.
			if (Status == LineItem.LineItemStatus.Deleted && !ignoreCascade) {
				((CollectionBase)LineItems).Clear();
				AdultIds.Clear();
				ChildIds.Clear();
			}

			// update child objects
			if (_lineItems != null)
				_lineItems.Update(saveEntityHistory, ignoreCascade, trans);
			if (_adultLinks != null)
				_adultLinks.Update(saveEntityHistory, ignoreCascade, trans);
			if (_childLinks != null)
				_childLinks.Update(saveEntityHistory, ignoreCascade, trans);

			// Marked old only after children are saved, so a failure part way leaves the container
			// dirty.
			this.MarkOld();
		}

		/// <summary>
		/// Loads a Container from a DataRow
		/// </summary>
		internal static Container Get(ContainersRow row) {
			// Rows loaded through a parent become child objects saved by that parent, not on their
			// own.
			Container container = new Container();
			SetFields(container, row);
			container.MarkOld();
			container.MarkAsChild();
			return container;
		}

		/// <returns>Table with all the parameters set to their values from the corresponding fields.</returns>
		protected override DbParam[] CreateParameters() {
			return new DbParam[]{
                DbParam.DoubleIn("@ID", this._id),
                DbParam.StringIn("@Status", _status.ToString()),
                DbParam.StringIn("@Type", _type.ToString()),
                DbParam.DoubleIn("@InvoiceID", this._invoiceID),
                DbParam.DoubleIn("@PackageID", this._packageID),
                DbParam.StringIn("@Name", _name),
                DbParam.StringIn("@Description", _description),
                DbParam.StringIn("@MetaXml", this.GetMetaXml()),
                DbParam.StringIn("@GuestAssignment", _guestAssignment),
                DbParam.IntegerIn("@AdultCount", _adultCount),
                DbParam.IntegerIn("@ChildCount", _childCount),
                DbParam.StringIn("@RateAdjustmentType", _rateAdjustment),
                DbParam.DecimalIn("@RateAdjustmentValue", _rateAdjustmentValue),
                DbParam.DoubleIn("@RateTypeID", _rateTypeId),
                DbParam.BlobIn("@AuxInfo", this.GenerateAuxInfo())
                };
		}

		/// <summary>
		/// sets fields from a data row
		/// </summary>
		static private void SetFields(Container container, ContainersRow row) {
			container._id = row.ID;
			container._status = row.Status.ToEnum<LineItem.LineItemStatus>();
			container._type = row.Type.ToEnum<ContainerType>();
			container._invoiceID = row.InvoiceID;
			if (!row.IsPackageIDNull())
				container._packageID = row.PackageID;
			if (!row.IsNameNull())
				container._name = row.Name;
			if (!row.IsDescriptionNull())
				container._description = row.Description;
			if (!row.IsMetaXmlNull())
				container.SetMetaXml(row.MetaXml);
			if (!row.IsGuestAssignmentNull())
				container._guestAssignment = row.GuestAssignment.ToEnum<GuestAssignmentMode>();
			container._adultCount = row.AdultCount;
			container._childCount = row.ChildCount;
			if (!row.IsRateAdjustmentTypeNull())
				container._rateAdjustment = row.RateAdjustmentType.ToEnum<RateAdjustmentType>();
			if (!row.IsRateAdjustmentValueNull())
				container._rateAdjustmentValue = row.RateAdjustmentValue;
			if (!row.IsRateTypeIDNull())
				container._rateTypeId = row.RateTypeID;
			// AuxInfo is parsed with no null check, so the column is expected to always hold data.
			container.ParseAuxInfo(row.AuxInfo);

			// Rules are checked after load so stored values breaking length rules show as broken
			// at once.
			container.BrokenRules.CheckRules();
		}
		#endregion

		#region Utility

		/// <summary>
		/// Distinct lodging item names in first-seen order, joined with commas.
		/// </summary>
		public string GetRoomNames() {
			List<string> list = new List<string>();
			foreach (LineItem li in this.LineItems) {
				if (li.Type == LineItem.LineItemType.Room && !list.Contains(li.Name))
					list.Add(li.Name);
			}

			return Str.CommaSeparatedList(list);
		}

		public DateTime? GetFirstLodgingDate() {
			DateTime firstDate = DateTime.MaxValue;
			foreach (LineItem li in this.LineItems) {
				if (li.Type == LineItem.LineItemType.Room && li.Date < firstDate)
					firstDate = li.Date;
			}

			// MaxValue marks that no lodging item was found, giving null for an empty container.
			return firstDate == DateTime.MaxValue ? (DateTime?)null : firstDate;
		}

		public DateTime? GetLastLodgingDate() {

			DateTime lastDate = DateTime.MinValue;
			foreach (LineItem li in this.LineItems) {
				if (li.Type == LineItem.LineItemType.Room && li.Date > lastDate)
					lastDate = li.Date;
			}

			return lastDate == DateTime.MinValue ? (DateTime?)null : lastDate;
		}

		public DateTime? GetFirstDate() {

			DateTime firstDate = DateTime.MaxValue;
			foreach (LineItem li in this.LineItems) {
				if (li.Date < firstDate)
					firstDate = li.Date;
			}

			return firstDate == DateTime.MaxValue ? (DateTime?)null : firstDate;
		}

		public DateTime? GetLastDate() {

			DateTime lastDate = DateTime.MinValue;
			foreach (LineItem li in this.LineItems) {
				if (li.Date > lastDate)
					lastDate = li.Date;
			}

			return lastDate == DateTime.MinValue ? (DateTime?)null : lastDate;
		}

		#endregion
	}
}

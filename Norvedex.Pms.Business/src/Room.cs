/*
 * A room product that stores its phone extension, disabled state, dirty timestamp and housekeeper
 * as meta properties, and keeps availability counts in step when the room is saved. Room.New,
 * Room.Get and GetRow record IsDisabled in _originalIsDisabled. AssignProductType records the
 * previous type in _originalRoomTypeId. Update compares these recorded values with the current
 * state, adjusts availability through RateMatrix.UpdateRates and then resets them. The usage
 * checks run through ClientDataPortal.Invoke, which calls the DataPortal_ methods by their name
 * strings.
 */
using System;
using System.Data;
using System.Xml.Serialization;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

using Norvedex.Pms.Business.Resources;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Room is a sub-class of a RoomType, but is preceded somewhat differently
	/// than simply offering the RoomType.
    /// Product Base = Room
	/// </summary>
    [Serializable]
	public class Room : ProductBase, IRelatedEntity
	{
        #region Constructors

        /// <summary>
        /// Previous product type, set only by AssignProductType when rates apply and the type
        /// actually changes; Update uses it to take availability off the old type and then clears
        /// it.
        /// </summary>
        private double? _originalRoomTypeId;
        public string PhotoThumbnailFileName;
        /// <summary>
        /// IsDisabled as it was when loaded, created or last saved; Update compares it with the
        /// current value to decide whether availability goes up, goes down or stays the same.
        /// </summary>
        private bool _originalIsDisabled = false;

        #endregion

        #region Properties

        public string PhoneExtension
        {
            get { return GetMetaProperty<string>("PhoneExtension"); }
            set { SetMetaProperty("PhoneExtension", value); }
        }


        public bool IsDisabled
        {
            get { return GetMetaProperty<bool>("IsDisabled"); }
            set { SetMetaProperty("IsDisabled", value); }
        }

     

         
        public DateTime IsRoomDirty
        {
            get
            {
                // An unset value reads back as DateTime.MinValue and is reported as
                // DateTime.MaxValue instead, so an unset room compares later than any real date.
                DateTime result = GetMetaProperty<DateTime>("IsRoomDirty");
                if (result == DateTime.MinValue) result = DateTime.MaxValue;
                return result;
            }
            set { SetMetaProperty("IsRoomDirty", value); }
        }

        public bool IsEnabled
        {
            // Shares the IsDisabled meta property and stores its negation, so setting IsEnabled to
            // true writes IsDisabled as false.
            get { return GetMetaProperty<bool>("IsDisabled") == false; }
            set { SetMetaProperty<bool>("IsDisabled", value == false); }
        }

        public string Housekeeper
        {
            get
            {
                // A missing value is returned as an empty string rather than null.
                return GetMetaProperty<string>("Housekeeper") ?? "";
            }
            set { SetMetaProperty<string>("Housekeeper", value); }
        }
        #endregion

        #region Protected Constructors

        private Room()
		{
			// A new room starts with two standard adults and a capacity of two until these are
			// changed.
			_stdAdults = 2;
			_maxCapacity = 2;
        }

		#endregion

		#region Properties

        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "RoomNameRequired")]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Taken from the room type; a room that is its own type (rooms managed one by one) carries its own.
        /// </summary>
        public override double? RevenueAccountID
        {
            get
            {
                // When ProductTypeID equals the room's own ID, the room is its own type and keeps
                // its own account; otherwise the room type's account is used.
                return ProductTypeID == ID ? base.RevenueAccountID : ProductType.RevenueAccountID;
            }
        }

        public override RevenueAccount RevenueAccount
        {
            get
            {
                // Loaded on first read and cached in _revenueAccount; later reads return the
                // cached object.
                if (_revenueAccount == null)
                    _revenueAccount = RevenueAccount.Get(this.RevenueAccountID.Value);
                return _revenueAccount;
            }
        }


		#endregion
        #region Public Creation Methods

        public static Room New(StateToken state)
        {
            Room result = (Room)ClientDataPortal.Create(new CreateCriteria(state, typeof(Room), ProductBaseType.Room));
            result._originalIsDisabled = false;

            return result;
        }

		public static Room Get(double roomId)
		{
            Room result = (Room)ClientDataPortal.Fetch(new Criteria(roomId, typeof(Room)));
			// An object still marked new after the fetch is returned as null; otherwise its
			// disabled state is recorded as the baseline that Update compares against.
			if (result.IsNew)
			{
				result = null;
			}
			else
			{
				result._originalIsDisabled = result.IsDisabled;
			}
            return result;
		}

		internal static Room GetRow(Model.ProductsRow row)
		{
			Room result = new Room();
            SetFields(result, row);

			// Marked old so that a later save updates the row rather than inserting it, and marked
			// as a child object.
			result.MarkOld();
			result.MarkAsChild();
			result._originalIsDisabled = result.IsDisabled;

			return result;
		}

        #endregion

        #region Protected Instance Methods

        public string GetIsInUseMessage()
        {
            // Runs DataPortal_GetUsageMessage by method name, so renaming that method breaks this
            // call; the result is null when the room is unused.
            return (string)ClientDataPortal.Invoke(this, "DataPortal_GetUsageMessage", this.ID);
        }

        public string GetRelatedLineItemsCount()
        {
            return (string)ClientDataPortal.Invoke(this, "DataPortal_GetRelatedLineItemsCount", this.ID);
        }

        protected string DataPortal_GetUsageMessage(double id)
        {
            string result = null;

            // Counts distinct invoices that have live line items for this room, excluding
            // out-of-service items. For example, three such invoices produce the reservations
            // message with n = 3. Package links are checked only when this count is zero, so at
            // most one message comes back.
            int n = Db.SelectInteger(@"SELECT COUNT(DISTINCT InvoiceID) FROM LineItems WHERE Status <> @Deleted AND Type <> @OutOfService AND ProductID = @ID",
                DbParam.DoubleIn("@ID", id), DbParam.StringIn("@Deleted", Status.Deleted.ToString()), DbParam.StringIn("@OutOfService", LineItem.LineItemType.OutOfService.ToString()));

            if (n > 0)
            {
                result = string.Format(Messages.RoominUseforReservations, n, Str.Pluralize(n));
            }
            else
            {
                // Counts non-deleted package links to the room; a null result means neither
                // reservations nor packages use it.
                int m = Db.SelectInteger(@"SELECT COUNT(*) FROM PackageProductLink WHERE Status <> @Deleted AND ProductID = @ID",
                       DbParam.DoubleIn("@ID", id), DbParam.StringIn("@Deleted", Status.Deleted.ToString()));

                if (m > 0)
                {
                    result = string.Format(Messages.RoomInUseMessage, m, Str.Pluralize(m));
                }
            }

            return result;
        }

        protected string DataPortal_GetRelatedLineItemsCount(double id)
        {
            string result = null;

            // Unlike the usage check, this counts every non-deleted line item, including
            // out-of-service ones, and it counts line items rather than invoices.
            int n = Db.SelectInteger(@"SELECT COUNT(*) FROM LineItems WHERE Status <> @Deleted AND ProductID = @ID",
                DbParam.DoubleIn("@ID", id), DbParam.StringIn("@Deleted", Status.Deleted.ToString()));

            if (n > 0)
                result = string.Format(" Current Room is has {0} Active Reservations", n);

            return result;
            #endregion
        }

        internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
        {
            // Captured before base.Update so that the branch below knows whether this save
            // inserted the room.
            bool isNew = IsNew;
            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

            // When cascading is suppressed, availability is not adjusted and the recorded original
            // values are left unchanged.
            if (ignoreCascade == false)
            {
                // Signed change applied to availability under _extendedRateID: 1 adds a room, -1
                // removes one and 0 leaves it alone.
                int updateRateType = 0;
                if (isNew)
                {
                    // When the ID equals _extendedRateID, the product type creates or deletes the
                    // base rates for this ID instead of adjusting availability.
                    if (ID == _extendedRateID)
                    {
                        ProductType.CreateRackBaseRate(StateToken, this.ID, saveEntityHistory, trans);
                    }
                    else
                    {
                        if (!IsDisabled) updateRateType = 1;
                    }
                }
                else
                {
                    if (Status == Status.Deleted)
                    {
                        if (ID == _extendedRateID)
                        {
                            ProductType.DeleteAllRates(StateToken, this.ID, saveEntityHistory, trans);
                        }
                        else
                        {
                            // A deleted room removes availability only if it was enabled before;
                            // deleting a room that was already disabled changes nothing.
                            if (!_originalIsDisabled) updateRateType = -1;
                        }
                    }
                    else
                    {
                        // On a type change, an enabled room is taken off the old type with
                        // AvailableAmount -1, and it adds 1 under _extendedRateID if it is enabled
                        // now. For example, an enabled room moved off type A gives A -1 and +1; if
                        // it is also disabled in the same save, only A -1 applies.
                        if (ID != _extendedRateID && _originalRoomTypeId.HasValue)
                        {
                            if (!_originalIsDisabled)
                            {
                                RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(StateToken, DateTime.MinValue, DateTime.MinValue, _originalRoomTypeId.Value, (double)SpecialEntities.RackRate.Get(StateToken, trans).Value)
                                    {
                                        AvailableChange = RateMatrix.AvailableChange.AdjustFixed,
                                        IncludeInserts = false,
                                        AvailableAmount = -1,
                                        IncludeEveryRateType = true
                                    }, trans);
                            }
                            if (!IsDisabled) updateRateType = 1;
                        }
                        else if (_originalIsDisabled != IsDisabled)
                        {
                            // With the same type but a toggled state, disabling gives -1 and
                            // enabling gives +1.
                            updateRateType = IsDisabled ? -1 : 1;
                        }
                    }
                }
                if (updateRateType != 0)
                {
                    RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(StateToken, DateTime.MinValue, DateTime.MinValue, _extendedRateID, (double)SpecialEntities.RackRate.Get(StateToken, trans).Value)
                        {
                            AvailableChange = RateMatrix.AvailableChange.AdjustFixed,
                            IncludeInserts = false,
                            AvailableAmount = updateRateType,
                            IncludeEveryRateType = true
                        }, trans);
                }
                // The recorded values are reset after a cascading save, so saving again without
                // changes applies no further adjustment.
                _originalRoomTypeId = null;
                _originalIsDisabled = IsDisabled;
            }
        }

        public override void AssignProductType(ProductType productType, bool appliesToAttributes, bool appliesToRates)
        {
            if (appliesToRates)
            {
                // Only a real type change with rates applying records the old type; assignments
                // that affect attributes only leave availability untouched.
                if (productType.ID != this.ProductTypeID)
                {
                    _originalRoomTypeId = ProductTypeID;
                }
            }
            base.AssignProductType(productType, appliesToAttributes, appliesToRates);
        }
    }
}

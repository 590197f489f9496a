/*
 * Represents a room type, a product that rooms and other products point to through ExtendedRateID,
 * with required-name and revenue-account rules and default capacity. Several operations call
 * ClientDataPortal.Invoke with the name of a DataPortal_ method that runs the SQL, so those
 * strings must match the method names. GetAvailableRoomOfType assigns a concrete room for one
 * night and records assignments per date in a dictionary shared across calls, which lets a night's
 * choice prefer the previous night's room. Saving a new room type creates its rack base rate, and
 * saving a deleted one removes its base rates.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using Norvedex.Pms.Business.Resources;
using Norvedex.Common;
using Norvedex.Common.Data;


namespace Norvedex.Pms.Business
{
    /// <summary>
    /// The only purpose here seems to be to wrap a ProductBase and add a few additional business rules
    /// </summary>
    [Serializable]
    public class ProductType : ProductBase, IRelatedEntity
    {
        #region Properties

        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "RevenueAccountRequired")]
        public override double? RevenueAccountID
        {
            // The getter turns a null base value into 0, so callers never get null from this
            // property even when no account is set.
            get { return base.RevenueAccountID ?? 0; }
            set { base.RevenueAccountID = value; }
        }

        /// <summary>
        /// The override exists only to attach the RequiredRule for the room type name.
        /// </summary>
        [RequiredRule("Norvedex.Pms.Business.Resources.Messages", "Norvedex.Pms.Business", "RoomTypeNameRequired")]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        #endregion

        #region Factory & Construction

        /// <summary>
        /// Private constructor to encourage the use of New and Get factory methods.
        /// </summary>
        private ProductType()
        {
            // Instances built through this constructor start with two standard adults and a
            // maximum capacity of two.
            _stdAdults = 2;
            _maxCapacity = 2;
            
        }

        /// <summary>
        /// Fills in default information for a new entity and returns it.
        /// </summary>
        public static ProductType New(StateToken state)
        {
            return (ProductType)ClientDataPortal.Create(
                new CreateCriteria(state, typeof (ProductType), ProductBaseType.ProductType));
        }

        /// <summary>
        /// Fetches a room type from the DB by its id.
        /// </summary>
        public static ProductType Get(double productTypeID)
        {
            ProductType product = (ProductType)ClientDataPortal.Fetch(
                new Criteria(productTypeID, typeof(ProductType)));
            
            // As in Package.Get, a result still flagged IsNew means not found and becomes null.
            if (product.IsNew)
                product = null;

            return product;
        }

        /// <summary>
        /// Used to create an instance as a child of a collection.
        /// </summary>
        internal static ProductType GetRow(Model.ProductsRow row)
        {
            ProductType product = new ProductType();
            SetFields(product, row);
            product.MarkOld();
            product.MarkAsChild();
            return product;
        }
        #endregion

        public int GetMaxAvailability()
        {
            // Routes through the data portal by method name. The private method then calls the
            // static overload without a transaction.
            return (int)ClientDataPortal.Invoke(this, "DataPortal_GetMaxAvailability");
        }

        private int DataPortal_GetMaxAvailability()
        {
            return GetMaxAvailability(null, ID);
        }

        public static int GetMaxAvailability(IDbTransaction trans, double productTypeId)
        {
            // Counts Active products attached through ExtendedRateID, excluding other room types.
            // Type and status are compared as the enum names passed as strings.
            const string query = @"SELECT COUNT(ID) FROM Products " +
                                 @"WHERE ExtendedRateID = @ProductID AND Type <> @ProductType AND Status = @Active";

            return Db.SelectInteger(trans, query,
                DbParam.DoubleIn("@ProductID", productTypeId),
                DbParam.StringIn("@ProductType", ProductBaseType.ProductType.ToString()),
                DbParam.StringIn("@Active", Status.Active.ToString()));
        }

        /// <summary>
        /// Gets the available room of this roomType
        /// </summary>
        /// <param name="thisDate"></param>
        /// <returns></returns>
        public double GetAvailableRoomOfType(DateTime startDate, DateTime endDate, DateTime thisDate, Dictionary<DateTime, string> usedRoomList)
        {
            // usedRoomList maps each date to the rooms already assigned that night, kept as IDs
            // wrapped in '|' such as "|12.5|13.5|". The server-side method appends the chosen room
            // to the entry for thisDate.
            return (double)ClientDataPortal.Invoke(this, "DataPortal_GetAvailableRoomOfType", new object[] { ID, startDate, endDate, thisDate, usedRoomList });
        }
        /// <summary>
        /// Chooses in three stages and records each choice in usedRoomList before returning it. It
        /// tries a room used the previous night, then a room free for the whole stay, then a room
        /// free only tonight. If none qualify, the room type's own id is returned instead of a room
        /// id.
        /// </summary>
        protected double DataPortal_GetAvailableRoomOfType(double id, DateTime startDate, DateTime endDate, DateTime thisDate, Dictionary<DateTime, string> usedRoomList)
        {
            DbParam[] parms = null;
            string query = null;
            DataTable rooms = null;
            string currRoomIds = "";
            // currRoomIds holds rooms already handed out for thisDate. Each stage skips those
            // rooms by searching for "|" + id + "|", so the delimiters stop 2 from matching inside
            // 12.
            if (usedRoomList.ContainsKey(thisDate)) { currRoomIds = usedRoomList[thisDate]; }

            // Continuity pass: a room from the previous night is reused if nobody has taken it
            // tonight, it has no active line item on thisDate, and it still belongs to this room
            // type.
            if (usedRoomList.ContainsKey(thisDate.AddDays(-1)))
            {
                string[] prevRoomIds = usedRoomList[thisDate.AddDays(-1)].Split('|');

                foreach (string prevRoomId in prevRoomIds)
                {
                    if (!string.IsNullOrEmpty(prevRoomId))
                    {
                        if (string.IsNullOrEmpty(currRoomIds) || currRoomIds.IndexOf("|" + prevRoomId + "|") <= -1)
                        {
                            parms = new DbParam[] {
                                DbParam.DoubleIn("@ProductId", double.Parse(prevRoomId)), DbParam.DateTimeIn("@RoomDate", thisDate)
                            };

                            // coalesce turns "no active line item" into 0, which the check below
                            // reads as free.
                            query = @"select coalesce((select ID from LineItems where ProductID=@ProductId and Date=@RoomDate and Status not in ('Deleted', 'Cancelled')), 0) as ID";

                            double roomLineItemId = Db.SelectDouble(query, parms);
                            if (roomLineItemId == 0 && Db.SelectInteger("select count(ID) from Products where ID=@ProductId and ExtendedRateID=@RoomTypeId",
                                DbParam.DoubleIn("@ProductId", double.Parse(prevRoomId)), DbParam.DoubleIn("@RoomTypeId", id)) > 0)
                            {
                                if (usedRoomList.ContainsKey(thisDate))
                                {
                                    // Appending prevRoomId plus '|' keeps the wrapped format:
                                    // "|12.5|" becomes "|12.5|13.5|".
                                    usedRoomList[thisDate] += prevRoomId + "|";
                                }
                                else
                                {
                                    usedRoomList.Add(thisDate, "|" + prevRoomId + "|");
                                }
                                return double.Parse(prevRoomId);
                            }
                        }
                    }
                }
            }

            //Search in the same room type
            string idStr = id.ToString(CultureInfo.InvariantCulture);
            // RoomPAID is the part of the id's invariant string after the decimal point, so 1234.7
            // gives "7" and then 7. With no decimal point IndexOf returns -1, Substring(0) keeps
            // the whole string, and 1234 gives 1234.
            int dotIdx = idStr.IndexOf(".");
            idStr = idStr.Substring(dotIdx + 1);
            int RoomPAID = int.Parse(idStr);
            parms = new DbParam[] {
                DbParam.DoubleIn("@RoomTypeId", id), DbParam.DateTimeIn("@StartDate", startDate), DbParam.DateTimeIn("@EndDate", endDate), DbParam.IntegerIn("@PAID", RoomPAID)
            };

            // First choice is a room of this type that is free for the whole stay, from startDate
            // to endDate inclusive. Deleted rooms and rooms flagged IsDisabled = 'Y' in MetaAttributes
            // are skipped.
            query = @"
SELECT
    ID
  FROM
      Products
  WHERE
      ExtendedRateID = @RoomTypeId
    AND
      ID NOT IN
        (
        SELECT
            ProductID
          FROM
            LineItems
          WHERE
              ProductID IN
                (
                SELECT
                    ID
                FROM
                    Products
                WHERE
                    Type = 'Room'
                  AND
                    ExtendedRateID = @RoomTypeId
                AND
                  PAID = @PAID
                )
              AND
                Date >= @StartDate
              AND
                Date <= @EndDate
              AND
                PAID = @PAID
              AND
                Status NOT IN ('Deleted', 'Cancelled')
        )
    AND
      Type = 'Room'
    AND
      Status <> 'Deleted'
    AND
      ID NOT IN
        (
        SELECT
              RecordID
          FROM
              MetaAttributes
          WHERE
              RecordID IN
              (
              SELECT
                  ID
              FROM
                  Products
              WHERE
                  ExtendedRateID = @RoomTypeID
                AND
                  PAID = @PAID
              )
        AND
          Category = 'Products'
        AND
          Name = 'IsDisabled'
        AND
          StringValueShort = 'Y'
        AND
          PAID = @PAID
        )";

            rooms = new DataTable();
            Db.Select(rooms, query, parms);

            //Pick up a free room
            if (rooms.Rows.Count > 0)
            {
                double roomId = 0;
                // Rows are taken in the order the database returns them, since the query has no
                // ORDER BY. The first room not already assigned tonight wins.
                foreach (DataRow row in rooms.Rows)
                {
                    roomId = (double)row[0];
                    if (string.IsNullOrEmpty(currRoomIds) || currRoomIds.IndexOf("|" + row[0].ToString() + "|") <= -1)
                    {
                        if (usedRoomList.ContainsKey(thisDate))
                        {
                            usedRoomList[thisDate] += roomId + "|";
                        }
                        else
                        {
                            usedRoomList.Add(thisDate, "|" + roomId + "|");
                        }
                        return roomId;
                    }
                }
            }

            //Pick up a room that has no checkout or checkin on this date
            parms = new DbParam[] {
                DbParam.DoubleIn("@RoomTypeId", id), DbParam.DateTimeIn("@ThisDate", thisDate), DbParam.IntegerIn("@PAID", RoomPAID)
            };

            // Fallback when no room is free for the whole stay: take any room free on this single
            // night. Like the first query, this one skips deleted and disabled rooms.
            query = @"select * from Products where ExtendedRateID=@RoomTypeId and ID not in (select ProductID from LineItems where Paid=@PAID and ProductID in (select ID from Products where Type='Room' and ExtendedRateId=@RoomTypeID) and Date=@ThisDate and Status not in ('Deleted', 'Cancelled')) and Type='Room'"
                + " and Status <> 'Deleted' and ID not in (select RecordID from MetaAttributes where Category='Products' and Name='IsDisabled' and StringValueShort='Y' and PAID=@PAID)";

            rooms = new DataTable();
            Db.Select(rooms, query, parms);

            if (rooms.Rows.Count > 0)
            {
                double roomId = 0;
                // Same selection and recording as the whole-stay pass, applied to the single-night
                // result.
                foreach (DataRow row in rooms.Rows)
                {
                    roomId = (double)row[0];
                    if (string.IsNullOrEmpty(currRoomIds) || currRoomIds.IndexOf("|" + row[0].ToString() + "|") <= -1)
                    {
                        if (usedRoomList.ContainsKey(thisDate))
                        {
                            usedRoomList[thisDate] += roomId + "|";
                        }
                        else
                        {
                            usedRoomList.Add(thisDate, "|" + roomId + "|");
                        }
                        return roomId;
                    }
                }
            }

            //Get the roomtype itself.
            return id;
        }

        #region IsInUse

        public string GetIsInUseMessage()
        {
            return (string)ClientDataPortal.Invoke(this, "DataPortal_GetUsageMessage", new object[] { ID });
        }

        /// <summary>
        /// Returns null when nothing uses the room type. Otherwise it returns the resource message
        /// filled with the count of non-deleted, non-room-type products that refer to this one
        /// through ExtendedProductID or ExtendedRateID, plus Str.Pluralize of that count.
        /// </summary>
        protected string DataPortal_GetUsageMessage(double id)
        {
            DbParam[] parms = new DbParam[] { 
                DbParam.DoubleIn("@ID", id), 
                DbParam.StringIn("@ProductType", ProductBaseType.ProductType.ToString()), 
                DbParam.StringIn("@Deleted", Status.Deleted.ToString()) };

            const string query = @"SELECT COUNT(*) FROM Products " +
                                 @"WHERE Status <> @Deleted AND Type <> @ProductType " +
                                 @"AND (ExtendedProductID = @ID OR ExtendedRateID = @ID)";

            int result = Db.SelectInteger(query, parms);

            string msg = null;
            if (result > 0)
            {
                msg = string.Format(Messages.RoomTypeInUseMessage, result, Str.Pluralize(result));
            }
            return msg;
        }

        #endregion

        #region DataPortal_Update
        internal override void Update(bool saveEntityHistory, bool ignoreCascade, DbParam[] parameters, IDbTransaction trans, DateTime? entityHistoryDate)
        {
            // IsNew is captured before base.Update, so the branch below reflects the state before
            // this save.
            bool updateBaseRate = this.IsNew;
            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);

            // Allow the caller to ignore sccade. This is important because Setting RoomType as "inactive" via updateMetaAttribute will result in a recursive stack overflow otherwise.
            if (!ignoreCascade)
            {
                // Create rack-rate base-type if necessary
                if (updateBaseRate)
                {
                    // A new room type gets its rack base rate and returns at once, so the delete
                    // branch is not reached on the same save.
                    CreateRackBaseRate(this.StateToken, ID, saveEntityHistory, trans);
                    return;
                }

                // If deleted, delete all base rates, extended rates and rate adjustments that refer to this product
                if (this.Status == Status.Deleted)
                {
                    // Deleting the room type removes its base rates in the same transaction.
                    ProductType.DeleteAllRates(this.StateToken, ID, saveEntityHistory, trans);
                }
            }
        }

        internal static void CreateRackBaseRate(StateToken token, double productId, bool saveEntityHistory, IDbTransaction trans)
        {
            // The rack rate is looked up in the caller's transaction, and rackRate.Value throws
            // InvalidOperationException if no id comes back. The new base rate uses a minimum stay
            // of 1 and is saved with cascade enabled.
            double? rackRate = SpecialEntities.RackRate.Get(token, trans).Value;
            BaseRate defaultRateType = BaseRate.New(token);
            defaultRateType.RateTypeID = rackRate.Value;
            defaultRateType.ProductID = productId;
            defaultRateType.MinimumStay = 1;

            defaultRateType.Update(saveEntityHistory, false, trans);
        }

        internal static void DeleteAllRates(StateToken token, double productId, bool saveEntityHistory, IDbTransaction trans)
        {
            // Loads every base rate for the product, clears the collection and saves it in the
            // caller's transaction. This is the same clear-then-update pattern Package.Update uses
            // for its links.
            BaseRateCollection rates = BaseRateCollection.Get(productId);
            rates.Clear();

            rates.Update(saveEntityHistory, false, trans);
        }
        #endregion
    }
}

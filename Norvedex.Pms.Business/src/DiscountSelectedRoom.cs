/*
 * Represents one selectable room for a discount: its ID, its display name and whether it is
 * checked. Property changes raise PropertyChanged so bound views can follow them. A chosen set of
 * rooms is stored as a string of IDs separated by semicolons. SelectedRooms turns that string back
 * into the full room list and marks the stored IDs as checked, and RoomList builds the string from
 * the checked entries. The rooms come from GetAvailableRooms, which is called by name through
 * ClientDataPortal.Invoke. RequireRMO3Config decides which product type that query lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using Norvedex;
using Norvedex.Common;
using Norvedex.Common.Data;
using System.Data;
using System.Web;
using System.Web.Caching;
using System.Xml.Schema;


namespace Norvedex.Pms.Business
{
    [Serializable]
    public class DiscountSelectedRoom : INotifyPropertyChanged
    {              
        #region Members

        private bool _checked;
        private string _roomName;
        private double _ID;

        #endregion


        #region Properties

        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                RaisePropertyChanged("Checked");
            }
        }

        public string RoomName
        {
            get { return _roomName; }
            set
            {
                _roomName = value;               
                RaisePropertyChanged("RoomName");
            }
        }

        public double ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                RaisePropertyChanged("ID");
            }
        }      

        #endregion

               
        #region Constructors

        #endregion

        #region Events
        /// <summary>
        /// If the class changes one of its properties, this PropertyChanged event will be raised
        /// </summary>
        [field: NonSerialized]
        [field: NotUndoable]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Manages firing the PropertyChanged event.
        /// </summary>
        /// <param name="property"></param>
        public void RaisePropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public static string RoomList(List<DiscountSelectedRoom> roomlist)
        {
            StringBuilder room = new StringBuilder("");
            foreach (DiscountSelectedRoom r in roomlist)
            {
                if (r.Checked)
                {
                    // IDs are doubles, so double's default ToString formats them here, and
                    // SelectedRooms compares against r.ID.ToString() in the same way. For example,
                    // checked IDs 5 and 12 build "5;12;".
                    room.Append(r.ID + ";");
                }
            }

            // This strips the trailing separator, so "5;12;" becomes "5;12". When nothing is
            // checked the result is an empty string.
            if(room.Length>0)
                room.Remove(room.Length-1, 1);

            return room.ToString();
        }

        public static List<DiscountSelectedRoom> SelectedRooms(StateToken token, string roomlist)
        {           
            // This is null when the account has no active rooms, and the null is passed straight
            // back to the caller.
            List<DiscountSelectedRoom> lstRooms = GetAllRooms(token);
                // An empty or null roomlist returns the full list with every entry unchecked.
                if (lstRooms != null && !String.IsNullOrEmpty(roomlist))
                {    
                  List<string> arrRooms = new List<string>(roomlist.Split(new char[] { ';' }));
                
                  foreach (DiscountSelectedRoom r in lstRooms)
                  {
                      // The match is on exact string form, so "5" matches ID 5 but "5.0" does not.
                      if (arrRooms.Contains(r.ID.ToString()))
                      {
                          r.Checked = true;
                      }
                  }
                }            

            return lstRooms;
        }

        private static List<DiscountSelectedRoom> GetAllRooms(StateToken token)
        {   
            List<DiscountSelectedRoom> lst = (List<DiscountSelectedRoom>)ClientDataPortal.Invoke(new DiscountSelectedRoom(), "GetAvailableRooms", new object[] { token });
            // An empty result becomes null, so callers must test for null rather than for an empty
            // list.
            if (lst.Count <= 0)
            { return null; }
            return lst;
        }
            
        protected List<DiscountSelectedRoom> GetAvailableRooms(StateToken token)
        {
            // When the account uses the room-type rate and info option, products of type
            // ProductType are listed; otherwise products of type Room are listed.
            ProductBaseType roomType = (RequireRMO3Config(token) ? ProductBaseType.ProductType : ProductBaseType.Room);
            List<DiscountSelectedRoom> lst = new List<DiscountSelectedRoom>();
            using (IDataReader rd = Db.ExecuteReader(
                "select ID,Name,Code from Products where Type=@Room and Status=@Active and PAID=@PAID order by Name",
                 DbParam.StringIn("@Room", roomType),
                 DbParam.StringIn("@Active", Status.Active),
                 DbParam.IntegerIn("@PAID", token.PortalAccountId)))
            {
                while (rd.Read())
                { 
                    double id = rd.GetDouble(0);
                    string name = rd.GetString(1);
                    string code = null;
                    if (!rd.IsDBNull(2))
                        code = rd.GetString(2);
                    // The product code, when present, is appended to the name. Name "Suite" with
                    // code "S1" gives "Suite (S1)".
                    name = string.IsNullOrEmpty(code) ? name : (name + " (" + code + ")");
                    DiscountSelectedRoom d = new DiscountSelectedRoom()
                    {
                        ID = id,                        
                        RoomName = name 
                    };                    
                    lst.Add(d);
                }
            }
            return lst;
        }

        #endregion

        /// <summary>
        /// A null token leaves the query without a PAID filter, so settings of every account are
        /// considered.
        /// </summary>
        public static bool RequireRMO3Config(StateToken? token)
        {
            try
            {
                int? rmoStatus;
                
                // The CASE maps the pair of RateManagementType and RoomManagementType values to 1,
                // 2 or 3. Any other pair yields NULL, and rows where either value is empty are
                // excluded.
                string sql = @"SELECT 
                    ( CASE
	                    WHEN m1.StringValue = 'ByRoom' AND m2.StringValue = 'ByRoom'  THEN 1
	                    WHEN m1.StringValue = 'ByRoomType' AND m2.StringValue = 'ByRoom'  THEN 2
	                    WHEN m1.StringValue = 'ByRoomType' AND m2.StringValue = 'ByRoomType'  THEN 3
	                    END ) as RMO
                    FROM MetaAttributes m1 
	                    INNER JOIN 
		                    (SELECT PAID, StringValue
		                    FROM MetaAttributes 
		                    WHERE Category='ServerSettings' 
		                    AND [Name]='RoomManagementType' )
		                    as m2 on m1.PAID = m2.PAID
                    WHERE Category='ServerSettings' 
                    AND m1.[Name]='RateManagementType' 
                    AND LEN(m1.StringValue) >0 AND LEN(m2.StringValue) >0 ";
                    
                if (token != null)
                {

                   sql += "AND m1.PAID = @PAID ";                    
                   rmoStatus = Db.SelectInteger(sql, DbParam.IntegerIn("@PAID", token.Value.PortalAccountId));                                                   
                }
                else
                { rmoStatus = Db.SelectInteger(sql); }

                // Only the value equal to RatesByRoomTypeInfoByRoomType gives true. NULL and every
                // other value give false.
                return (rmoStatus == (int)Company.RateManagementOption.RatesByRoomTypeInfoByRoomType) ? true : false;                
            }
            catch
            {
                // Any exception from the query or the conversion is swallowed and treated as
                // false.
                return false;
            }

        }


    }
}

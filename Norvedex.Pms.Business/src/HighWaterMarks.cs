/*
 * Keeps one EntityHistory serial number per PAID and per event type in the HighWaterMarks table.
 * Reads return either a PAID's largest stored serial or the smallest of the per-PAID largest
 * serials across all PAIDs. Writes update a row when one exists for the pair and insert one
 * otherwise. GetHighWaterMark seeds a missing row from the PAID's earliest EntityHistory serial,
 * and GetHighWaterMarkTarget returns the newest EntityHistory serial of all.
 */
using System;
using System.Data;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class HighWaterMarks : PmsBusinessBase<Activity>
    {
        #region Methods
        /// <summary>
        /// A stored mark above zero is returned at once. If no row exists, one is seeded one below
        /// the PAID's smallest EntityHistory serial, so every existing history row of that PAID
        /// lies above it. Example: a PAID whose history starts at serial 120 is stored and returned
        /// as 119. If a row exists but its largest value is zero or less, that value is returned
        /// unchanged.
        /// </summary>
        public int GetHighWaterMark( int paid, HighWaterMarkEvent activityEvent )
        {
            int high = GetHighWaterMarkOrZero( paid, activityEvent );

            if ( high > 0 )
            {
                return high;
            }

            string sql = "SELECT count(*) FROM HighWaterMarks WHERE Type=@Event AND Paid=@PAID";
            int count = Db.SelectInteger( sql
                , DbParam.StringIn( "@Event", activityEvent )
                , DbParam.IntegerIn( "@PAID", paid ) );
            if ( count == 0 )
            {
                DbParam[] prms = new DbParam[] 
                {
                    DbParam.IntegerIn( "@PAID", paid ),
                };
                sql = "select min(serialnumber) as serialnumber from entityhistory where paid=@PAID";
                high = Db.SelectInteger( sql, prms ) - 1;
                Db.Run( "INSERT HighWaterMarks (PAID, Type, SerialNumber, LastActivityDate) VALUES (@PAID,  @Event, @SerialNumber, getdate())",
                    DbParam.StringIn( "@Event", activityEvent ),
                    DbParam.IntegerIn( "@PAID", paid ),
                    DbParam.IntegerIn( "@SerialNumber", high )
                );
            }

            return high;
        }


        public int GetHighWaterMarkOrZero( int paid, HighWaterMarkEvent activityEvent )
        {
            // COALESCE makes the query return one row even when no mark exists, so Read and
            // GetInt32 have a value, and 0 then stands for no mark.
            string sql = "SELECT COALESCE(MAX(SerialNumber), 0) FROM HighWaterMarks WHERE Type=@Event AND Paid=@PAID";

            using ( IDataReader reader = Db.ExecuteReader( sql
                        , DbParam.StringIn( "@Event", activityEvent )
                        , DbParam.IntegerIn( "@PAID", paid ) ) )
            {
                reader.Read();
                return reader.GetInt32( 0 );
            }
        }

        public int GetHighWaterMarkTarget()
        {
            string sql = "SELECT MAX(SerialNumber) AS SerialNumber FROM EntityHistory";
            return Db.SelectInteger( sql );
        }

        /// <summary>
        /// Takes each PAID's largest mark for the event and returns the smallest of them, which is
        /// the mark of the PAID furthest behind. Example: PAID 1 at 500 and PAID 2 at 320 give 320.
        /// </summary>
        public int GetHighWaterMark( HighWaterMarkEvent activityEvent )
        {
            string sql = "SELECT MIN(SerialNumber) AS SerialNumber FROM (SELECT MAX(SerialNumber) AS SerialNumber, PAID FROM HighWaterMarks Where Type = @EVENT GROUP BY paid) X";
            using ( IDataReader reader = Db.ExecuteReader( sql
                        , DbParam.StringIn( "@Event", activityEvent ) ) )
            {
                reader.Read();
                return reader.GetInt32( 0 );
            }
        }
        /// <summary>
        /// Applies the same idea only to PAIDs with an active, non-empty ExpediaAccountId
        /// distribution setting and an active net-rate rate type. Each such PAID contributes its
        /// largest mark, and the ascending sort with TOP 1 keeps the smallest. Several matching
        /// RateTypes rows repeat a PAID's marks but leave its MAX unchanged.
        /// </summary>
        public int GetHighWaterMarkForExpediaProperties( HighWaterMarkEvent activityEvent )
        {
            string sql =
                @"
SELECT TOP 1 MAX(HWM.SerialNumber) AS SerialNumber From MetaAttributes MA
    JOIN RateTypes RT 
      ON RT.PAID = MA.PAID AND RT.NetRate = 1 AND RT.Status = 'Active'
    JOIN HighWaterMarks HWM ON HWM.PAID = MA.PAID AND HWM.Type = @EVENT
  WHERE MA.Category = 'DistributionSettings'
    AND MA.Status = 'Active' 
    AND MA.Name = 'ExpediaAccountId'
    AND MA.StringValue <> ''
  GROUP BY MA.PAID
  ORDER BY SerialNumber";

            using ( IDataReader reader = Db.ExecuteReader( sql
                        , DbParam.StringIn( "@Event", activityEvent ) ) )
            {
                reader.Read();
                return reader.GetInt32( 0 );
            }
        }


        /// <summary>
        /// Copies the highest mark that any PAID holds for this type onto this PAID, or 0 when no
        /// PAID has one.
        /// </summary>
        public void SetHighWaterMarkToMaxForType(int paid, HighWaterMarkEvent type)
        {
            string sql = "SELECT COALESCE((select max(SerialNumber) FROM HighWaterMarks WHERE Type=@Type), 0) as SerialNumber";
            int maxSerNum = Db.SelectInteger(sql, DbParam.StringIn("@Type", type));

            SetHighWaterMark(paid, type, maxSerNum);
        }

        /// <summary>
        /// Probes with -1 as the no-row value, then updates every row for the type and PAID, or
        /// inserts a new row. One parameter array serves both statements, and the type goes in as
        /// its member name via ToString.
        /// </summary>
        public void SetHighWaterMark( int paid, HighWaterMarkEvent type, int serialNumber )
        {
            string sql = "SELECT COALESCE((select top 1 SerialNumber FROM HighWaterMarks WHERE Type=@Type and Paid=@PAID), -1) as SerialNumber";
            int n = Db.SelectInteger( sql
                    , DbParam.StringIn( "@Type", type )
                    , DbParam.IntegerIn( "@PAID", paid ) );
            
            DbParam[] prms = new DbParam[] 
            {
                DbParam.IntegerIn( "@PAID", paid ),
                DbParam.StringIn( "@Type", type.ToString() ),
                DbParam.IntegerIn( "@SerialNumber", serialNumber )
            };
            
            if ( n > -1 )
            {
                Db.Run( "UPDATE HighWaterMarks SET SerialNumber=@SerialNumber, LastActivityDate=getdate() " +
                    "WHERE Type=@Type AND PAID=@PAID", prms );
            }
            else
            {
                Db.Run( "Insert HighWaterMarks (PAID, Type, SerialNumber, LastActivityDate) values (@PAID, @Type, @SerialNumber, getdate())", prms );
            }
        }

        /// <summary>
        /// Removes every row for the pair, so a later GetHighWaterMark call seeds it again from
        /// EntityHistory.
        /// </summary>
        public void DeleteHighWaterMark(int paid, HighWaterMarkEvent type)
        {
            DbParam[] prms = new DbParam[] 
            {
                DbParam.IntegerIn( "@PAID", paid ),
                DbParam.StringIn( "@Type", type.ToString() ),
            };
            Db.Run("Delete From HighWaterMarks WHERE Type=@Type AND PAID=@PAID", prms);
        }

        /// <summary>
        /// -1 stands for no rows, so a PAID whose largest stored mark is itself -1 also reports
        /// false.
        /// </summary>
        public bool HasHighwaterMark( int paid, HighWaterMarkEvent activityEvent )
        {
            string sql = "SELECT COALESCE((select MAX(SerialNumber) FROM HighWaterMarks WHERE Type=@Event AND Paid=@PAID), -1) as SerialNumber";
            using ( IDataReader reader = Db.ExecuteReader( sql
                    , DbParam.StringIn( "@Event", activityEvent )
                    , DbParam.IntegerIn( "@PAID", paid ) ) )
            {
                reader.Read();
                int n = reader.GetInt32( 0 );
                if ( n == -1 )
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Private Data

        private int _paid;
        private HighWaterMarkEvent _type;
        private int _serialNumber;
        private DateTime _lastActivityDate;

        #endregion

        #region PmsBusinessBase Overrides

        /// <summary>
        /// Hands no parameters to PmsBusinessBase, since every query in this class builds its own
        /// parameters.
        /// </summary>
        protected override DbParam[] CreateParameters()
        {
            return new DbParam[0];
        }

        #endregion

        #region HighWaterMarkEvent enumeration
        /// <summary>
        /// SetHighWaterMark and DeleteHighWaterMark store and match the member name as the Type
        /// value, so renaming a member stops existing rows from matching.
        /// </summary>
        public enum HighWaterMarkEvent
        {
            SynchWebervations,
            SynchGds,
            SynchEvdaRia,
            ExpediaUploadDC,
            ExpediaUploadPropDetailsDC,
            SynchDistributionChannels,

            QuickbooksWcTaxes,
            QuickbooksWcUsers,
            QuickbooksWcRevenueAccounts,
            QuickbooksWcProducts,
            QuickbooksWcInvoices,
            QuickbooksWcPayments,
            QuickbooksWcRefunds,
            QuickbooksWcNotApplicable,
        }
        #endregion

    }
}

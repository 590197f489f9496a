/*
 * Maps rows of the BlockedIPs table to BlockedIP objects and writes new and changed rows. Each
 * read builds a SELECT over _SqlFieldList and goes through Load, which opens a reader with
 * Db.ExecuteReader, turns it into an array in LoadFromReader and disposes it. LoadOne keeps only
 * the first row of that array. Register inserts rows with status Pending and an ID from the
 * BLOCKEDIPS_SEQ sequence, and SetStatus changes the status later. LoadExpired selects only Active
 * rows for a machine that are older than a given number of days. STATUS is stored as text and
 * parsed back into BlockedIPStatus by name.
 */
using System.Collections.Generic;
using System.Data;

namespace Norvedex.Common.Data
{
    public class BlockedIP
    {
        /// <summary>
        /// The INSERT in Register lists its VALUES in this column order (ID, STATUS, INSERTDATE,
        /// IP, MACHINENAME, SITE), so reordering this list means reordering those values too.
        /// </summary>
        private static string _SqlFieldList = "ID, STATUS, INSERTDATE, IP, MACHINENAME, SITE";

        private int _Id;
        private BlockedIPStatus _Status;
        private System.DateTime _InsertDate;
        private string _IP;
        private string _MachineName;
        private string _Site;

        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public BlockedIPStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public System.DateTime InsertDate
        {
            get { return _InsertDate; }
            set { _InsertDate = value; }
        }

        public string IP
        {
            get { return _IP; }
            set { _IP = value; }
        }

        public string MachineName
        {
            get { return _MachineName; }
            set { _MachineName = value; }
        }

        public string Site
        {
            get { return _Site; }
            set { _Site = value; }
        }

        /// <summary>
        /// Returns null when no row has the ID.
        /// </summary>
        public static BlockedIP LoadById(int Id)
        {
            string sql = string.Format("SELECT {0} FROM BlockedIPs WHERE ID = @ID", _SqlFieldList);

            return LoadOne(sql
                , DbParam.IntegerIn("@ID", Id)
            );
        }

        public static BlockedIP[] LoadByMachine(string machineName, BlockedIPStatus status)
        {
            // Status is matched as the enum's name text, which is the same form that
            // LoadFromReader parses.
            string sql = string.Format("SELECT {0} FROM BlockedIPs WHERE MachineName = @MachineName and Status = @Status", _SqlFieldList);
            return Load(sql
                                , DbParam.StringIn("@MachineName", machineName)
                                , DbParam.StringIn("@Status", status.ToString())
                        );
        }

        public static BlockedIP[] LoadExpired(string machineName, int days)
        {
            // Adding a number to a date adds days, so with days = 7 a row inserted 10 days ago is
            // returned and one inserted 3 days ago is not.
            string sql = string.Format("SELECT {0} FROM BlockedIPs WHERE MachineName = @MachineName and Status = @Status and InsertDate + @Days < sysdate", _SqlFieldList);
            return Load(sql
                                , DbParam.StringIn("@MachineName", machineName)
                                , DbParam.StringIn("@Status", BlockedIPStatus.Active)
                                , DbParam.IntegerIn("@Days", days)
                        );
        }

        /// <summary>
        /// Returns an empty array, not null, when the reader has no rows; each column is looked up
        /// by name, so column order in the SELECT does not matter here.
        /// </summary>
        private static BlockedIP[] LoadFromReader(IDataReader reader)
        {
            List<BlockedIP> blockedIPs = new List<BlockedIP>();

            while (reader.Read())
            {
                BlockedIP blockedIP = new BlockedIP();
                blockedIP.Id = reader.GetInt32(reader.GetOrdinal("ID"));
                // Enum.Parse is case-sensitive and throws when STATUS does not hold a
                // BlockedIPStatus name.
                blockedIP.Status = (BlockedIPStatus)System.Enum.Parse(typeof(BlockedIPStatus), reader.GetString(reader.GetOrdinal("STATUS")));
                blockedIP.InsertDate = reader.GetDateTime(reader.GetOrdinal("INSERTDATE"));
                blockedIP.IP = reader.GetString(reader.GetOrdinal("IP"));
                blockedIP.MachineName = reader.GetString(reader.GetOrdinal("MACHINENAME"));
                blockedIP.Site = reader.GetString(reader.GetOrdinal("SITE"));
                blockedIPs.Add(blockedIP);
            }

            return blockedIPs.ToArray();
        }

        private static BlockedIP LoadOne(string sql, params DbParam[] parameters)
        {
            BlockedIP[] blockedIPs = Load(sql, parameters);
            // An empty result gives null, and further rows are ignored.
            if (blockedIPs != null && blockedIPs.Length > 0)
                return blockedIPs[0];

            return null;
        }

        private static BlockedIP[] Load(string sql, params DbParam[] parameters)
        {
            // The using block disposes the reader once the array is built, and also when mapping a
            // row throws.
            using (IDataReader reader = Db.ExecuteReader(sql, parameters))
            {
                return LoadFromReader(reader);
            }
        }

        public static void Register(IDbTransaction trans, string ip, string machineName, string site)
        {
            // InsertDate comes from this process's local clock, while LoadExpired compares it with
            // the database's sysdate, so a difference between the two clocks shifts when a row
            // counts as expired.
            Db.Run(trans, string.Format("INSERT INTO BlockedIPs ({0}) VALUES (BLOCKEDIPS_SEQ.NEXTVAL, @Status, @InsertDate, @IP, @MachineName, @Site)", _SqlFieldList)
                , DbParam.StringIn("@Status", BlockedIPStatus.Pending)
                , DbParam.DateTimeIn("@InsertDate", System.DateTime.Now)
                , DbParam.StringIn("@IP", ip)
                , DbParam.StringIn("@MachineName", machineName)
                , DbParam.StringIn("@Site", site)
           );
        }

        public static void SetStatus(IDbTransaction trans, int id, BlockedIPStatus status)
        {
            // Only the status column changes.
            Db.Run(trans, "UPDATE BlockedIPs SET Status = @Status WHERE ID=@ID"
                , DbParam.StringIn("@Status", status)
                , DbParam.IntegerIn("@ID", id)
           );
        }
    }


}

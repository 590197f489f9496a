/*
 * Runs a schema update step that visits every product whose Type is 'Room', loads each one as a
 * Room, and removes the out-of-service line items of rooms that are deleted or disabled. Rooms for
 * which Room.Get returns null are skipped.
 */
using System;
using System.Data;
using System.IO.Compression;
using CmnLib = Norvedex.Common.Lib;
using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV050 : DbUpdateBase
    {
        public DbUpdateV050(int schemaVersion) : base(schemaVersion) { }

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            // The transaction argument is not passed on; the step runs through the static helper
            // below.
            MakeOutOfserviceForDeleteDisabledRoomsDeleted(stateToken);
        }

        public static void MakeOutOfserviceForDeleteDisabledRoomsDeleted(StateToken stateToken)
        {
            IDataReader reader = Norvedex.Common.Data.Db.ExecuteReader("SELECT ID FROM Products WHERE Type = 'Room'");
            while (reader.Read())
            {
                double roomId = reader.GetDouble(0);
                Room room = Room.Get(roomId);
                if (room != null)
                {
                    // Either condition is enough, so a room that is disabled but still active also
                    // loses its out-of-service items.
                    if (room.Status == Status.Deleted || room.IsDisabled)
                    {
                        LineItemCollection.RemoveOutOfServiceForRoom(stateToken, roomId);
                    }
                }
            }
        }
    }
}

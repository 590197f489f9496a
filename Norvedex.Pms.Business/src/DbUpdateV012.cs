using System;
using System.Collections.Generic;
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV012 : DbUpdateBase
    {
        public DbUpdateV012(Int32 schemaVersion) : base(schemaVersion) { }

        private Int32 currentSerial;

        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            // Any failure is swallowed so the update can run again after the column exists.
            try { Db.Run("ALTER Table EntityHistory ADD EntityBlob IMAGE NULL"); }
            catch
            { // table already has the column
            }

            currentSerial = 0;
            Boolean allDone;
            // Repeats until a pass reads no rows. The old columns are dropped only after every row
            // has been converted.
            do
            {
                UpdateNextBatch(out allDone);
            }
            while (!allDone);

            // Drop the Entity and EntityXml columns (IMAGE datatype)
            Db.Run("ALTER Table EntityHistory DROP COLUMN Entity, EntityXml");
        }

        private void UpdateNextBatch(out Boolean allDone)
        {
            Int32 processed = 0;
            // Adding the same ID twice within one batch would throw.
            Dictionary<Double, byte[]> updateBatch = new Dictionary<Double, byte[]>();

            // All rows are read and the reader is closed before any update is issued.
            using (IDataReader reader = Db.ExecuteReader(
                        "SELECT TOP 100 ID, Entity, EntityXml FROM EntityHistory WHERE SerialNumber > @Serial ORDER BY SerialNumber",
                        DbParam.IntegerIn("@Serial", currentSerial)))
            {
                while (reader.Read())
                {
                    ++processed;
                    // Id is the first value, technically redundant in the WHERE clause, except that an IMAGE
                    // can't be used in a WHERE clause
                    Double id = reader.GetDouble(0);
                    Byte[] entityBlob = null;

                    // The Entity and EntityXml columns are both xml columns, strongly serialized
                    String entityXmlData;
                    // Entity takes precedence over EntityXml. A row with both null gets no blob
                    // and is left NULL.
                    if (!reader.IsDBNull(1))
                    {
                        entityXmlData = reader.GetString(1);
                        entityBlob = EntityHistory.GenerateEntityBlob(entityXmlData);
                    }
                    // Conditional is just in case
                    else if (!reader.IsDBNull(2))
                    {
                        entityXmlData = reader.GetString(2);
                        entityBlob = EntityHistory.GenerateEntityBlob(entityXmlData);
                    }

                    if (entityBlob != null)
                    {
                        updateBatch.Add(id, entityBlob);
                    }
                }
            }

            // The window moves on by a fixed 100 serial numbers, not by the last serial read.
            currentSerial += 100;
            // Detect the end of the table while we are not attempting to write to it
            allDone = processed == 0;

            // Write changes to the database
            foreach (var blobPair in updateBatch)
            {
                Db.Run("Update EntityHistory SET EntityBlob = @EntityBlob WHERE ID = @ID",
                        DbParam.DoubleIn("@ID", blobPair.Key),
                        DbParam.BlobIn("EntityBlob",  blobPair.Value));
            }
        }
    }
}

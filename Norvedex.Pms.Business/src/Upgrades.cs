/*
 * Schema upgrade steps, each carrying the version serial number it belongs to and applied inside a
 * caller's transaction. The base class offers a batch loop: a subclass fetches rows after a
 * cursor, reads each row (moving the cursor and queuing work), then writes the queued work.
 * DbUpdateV016 uses that loop twice to rewrite zipped history blobs, swapping one type-name prefix
 * for another. DbUpdateV005 runs fixed SQL that adds two PaymentAccounts columns and fills one of
 * them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Reflection;
using System.Linq;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
    public abstract class DbUpdateBase : Norvedex.Common.BaseReflectedInfo
    {
        public int VersionSerialNumber
        {
            get { return _versionSerialNumber; }
        }
        
        private int _versionSerialNumber;

        public DbUpdateBase(int versionSerialNumber)
        {
            _versionSerialNumber = versionSerialNumber;
        }

        public abstract void ApplyUpdate(StateToken stateToken, IDbTransaction trans);

        /// <summary>
        /// Each pass opens a batch reader, reads every row, disposes the reader and then calls
        /// Execute. The loop ends at the first batch with no rows, after which Execute is not
        /// called. The cursor is a local passed by ref, so each call starts with a null cursor, and
        /// ReadRow's last assignment tells FetchNextBatch where to resume.
        /// </summary>
        protected void ProcessRows(int batchSize)
        {
            object cursor = null;

            while (true)
            {
                using (IDataReader rows = FetchNextBatch(batchSize, ref cursor))
                {
                    int count = 0;

                    while (rows.Read())
                    {
                        count++;
                        ReadRow(rows, ref cursor);
                    }

                    if (count == 0)
                    {
                        break;
                    }
                }

                // Execute runs only after the using block has closed the batch's reader, so the
                // writes never share the transaction with an open reader.
                Execute();
            }
        }

        protected virtual IDataReader FetchNextBatch(int amount, ref object cursor)
        {
            return null;
        }

        protected virtual void ReadRow(IDataReader reader, ref object cursor)
        {
        }

        protected virtual void Execute()
        {
        }

        /// <summary>
        /// Default batch size of 100 rows.
        /// </summary>
        protected void ProcessRows()
        {
            ProcessRows(100);
        }
    }

    public class DbUpdateV016 : DbUpdateBase
    {
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// 0 selects history rows of templates, 1 selects those of template-type property meta
        /// attributes; ApplyUpdate sets it before each pass and both FetchNextBatch and ReadRow
        /// branch on it.
        /// </summary>
        Int32 mode = 0;

        IDbTransaction _trans;
        
        // change from Report_Reservation to Report_Rez in templatehistory
        List<Update> updates = new List<Update>();

        /// <summary>
        /// A history row ID paired with its rebuilt blob, queued by ReadRow and written by Execute.
        /// </summary>
        private class Update
        {
            public double ID;
            public byte[] NewBlob;

            public Update(double id, byte[] newBlob)
            {
                ID = id;
                NewBlob = newBlob;
            }
        }


        public DbUpdateV016(Int32 schemaVersion) : base(schemaVersion)
        {
        }

        /// <summary>
        /// The passes run in order, and each ProcessRows call starts from a null cursor, so the
        /// second pass again scans from the lowest ID.
        /// </summary>
        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            _trans = trans;
            // Fetch all history records of the templates
            mode = 0;
            ProcessRows();

            // Fetch all history records of the template type properties
            mode = 1;
            ProcessRows();
        }

        protected override IDataReader FetchNextBatch(int amount, ref object cursor)
        {
            // Clearing here drops nothing, because ProcessRows has already passed the previous
            // batch's queue to Execute.
            updates.Clear();
            String query;
            if (mode==0)
            {
                query = @"select id from templates";
            }
            else
            {
                query = @"select id from metaattributes where category = 'TemplateTypeProperties'";                
            }

            // The first batch has no lower bound, while later ones use keyset paging on ID: with a
            // batch size of 100, a first batch ending at ID 100 leaves the cursor at 100 and the
            // next query asks for ID > 100. Ordering by ID keeps the pages from overlapping.
            if (cursor == null)
            {
                return Db.ExecuteReader(_trans, @"SELECT TOP " + amount.ToString() + 
                    @" ID, EntityBlob from EntityHistory where recordID in (" + query + " ) order by ID");
            }

            string sql = @"SELECT TOP " + amount.ToString() + @" ID, EntityBlob from EntityHistory where recordID in ( " + query + 
                               ") and ID > @cursor ORDER BY ID";
            return Db.ExecuteReader(_trans, sql, 
                DbParam.DoubleIn("@cursor", (double?) cursor));
        }

        protected override void Execute()
        {
            foreach (Update u in updates)
            {
                Db.Run(_trans, "update entityhistory set EntityBlob = @EntityBlob where id = @id",
                       DbParam.BlobIn("@EntityBlob", u.NewBlob),
                       DbParam.DoubleIn("@ID", u.ID));
            }
        }

        protected override void ReadRow(IDataReader reader, ref object cursor)
        {
            double id = reader.GetDouble(0);
            cursor = id;

            // With a null buffer GetBytes returns the field's full length, which sizes the array
            // that the second call fills.
            byte[] bytes = new byte[reader.GetBytes(1, 0, null, 0, Int32.MaxValue)];
            reader.GetBytes(1, 0, bytes, 0, bytes.Length);

            String xmlData = EntityHistory.UnzipEntityBlob(bytes);

            string source = xmlData;

            // Mode 0 rewrites the prefix only in the @Type property's value, while mode 1 rewrites
            // it in any string value.
            if (mode==0)
            {
                xmlData = xmlData.Replace("<p><n>@Type</n><v t=\"String\"><![CDATA[Report_Reservation_",
                                      "<p><n>@Type</n><v t=\"String\"><![CDATA[Report_Rez_");
            }
            else
            {
                xmlData = xmlData.Replace("<v t=\"String\"><![CDATA[Report_Reservation_",
                                      "<v t=\"String\"><![CDATA[Report_Rez_");
            }

            Norvedex.Common.Log.Debug(source);

            // Only rows whose XML changed are re-zipped and queued, but the cursor has already
            // moved past every row read.
            if (xmlData != source)
            {
                updates.Add(new Update(id, EntityHistory.GenerateEntityBlob(xmlData)));
            }
        }
    }

    public class DbUpdateV005 : DbUpdateBase
    {
        public DbUpdateV005(Int32 schemaVersion) : base(schemaVersion)
        {
            
        }

        /// <summary>
        /// Each column is added before any statement that refers to it. Credit-card rows take
        /// SubType from the CardType meta attribute whose RecordID matches their ID; the subquery
        /// gives NULL where none matches. Balance is added without values.
        /// </summary>
        public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            Db.Run(trans, "alter table PaymentAccounts add SubType varchar(30)");

            Db.Run(trans, "update PaymentAccounts set SubType = (select M.StringValue from MetaAttributes M where M.Category = 'PaymentAccounts' and M.Name = 'CardType' and M.RecordID = PaymentAccounts.ID) where Type = 'CreditCard'");
            Db.Run(trans, "alter table PaymentAccounts add Balance money");
        }
    }
}

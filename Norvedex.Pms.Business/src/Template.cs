/*
 * Stores a document template as a database row and keeps one compressed blob per TemplateFormat in
 * MetaAttribute records linked by the template's id. Blob entries are created up front by New, or
 * fetched lazily through EnsureBlobMeta for loaded templates. Each SetFormatData call recomputes
 * Hash from all three formats and marks the template dirty, which lets Update save the row and
 * then every blob in the same transaction. ZipArchive defines the blob layout: an 8-byte header
 * with the uncompressed and compressed lengths, then deflated data. LoadBlobsFrom and the indexer
 * read that layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Serialization;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class Template : PmsBusinessBase<Template>
    {
        #region fields

        private Status _status;
        private TemplateType _type;
        private string _name;
        private string _hash;
        private int _revision;
        private decimal _code;
        private bool _isBuiltin;
        /// <summary>
        /// One MetaAttribute per format; entries are created by New or filled lazily by
        /// EnsureBlobMeta.
        /// </summary>
        private Dictionary<TemplateFormat, MetaAttribute> _blobs = new Dictionary<TemplateFormat, MetaAttribute>();

        #endregion

        #region static fields
        /// <summary>
        /// A single shared hasher; SetFormatData locks it, because one instance is not safe for
        /// concurrent ComputeHash calls.
        /// </summary>
        private static System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
        private static QueryBuilder QueryBuilder;
        #endregion

        #region properties

        public Status Status
        {
            get { return _status; }
            set { SetProperty("Status", ref _status, value); }
        }

        public TemplateType Type
        {
            get { return _type; }
            set { SetProperty("TemplateType", ref _type, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }

        /// <summary>
        /// Read-only; the value is derived in SetFormatData or loaded from the row in SetFields.
        /// </summary>
        public string Hash
        {
            get { return _hash; }
        }

        public int Revision
        {
            get { return _revision; }
            set { SetProperty("Revision", ref _revision, value); }
        }

        public decimal Code
        {
            get { return _code; }
            set { SetProperty("Code", ref _code, value); }
        }

        public bool IsBuiltin
        {
            get { return _isBuiltin; }
            set { SetProperty("IsBuiltin", ref _isBuiltin, value); }
        }

        #endregion

        #region compatibility functions for pre-db templates

        /// <summary>
        /// Returns the stored compressed bytes for the format, or null when it has none; the bytes
        /// are not inflated here.
        /// </summary>
        public byte[] GetFormatData(TemplateFormat format)
        {
            EnsureBlobMeta(format);
            return _blobs.ContainsKey(format) ? _blobs[format].BlobValue : null;
        }

        public void SetFormatData(TemplateFormat format, byte[] data)
        {
            EnsureBlobMeta(format);
            // Each format is hashed separately and the three SHA1 digests are XORed together, so
            // the hash changes when any format changes; a missing format is hashed as 20 zero
            // bytes.
            _blobs[format].BlobValue = data;
            lock (sha1)
            {
                _hash = Str.BytesToHexString(
                    Lib.Xor(
                        sha1.ComputeHash(GetFormatData(TemplateFormat.Doc) ?? new byte[20]),
                        sha1.ComputeHash(GetFormatData(TemplateFormat.Html) ?? new byte[20]),
                        sha1.ComputeHash(GetFormatData(TemplateFormat.Rtf) ?? new byte[20])
                    )
                );
            }
            // Marking dirty is what makes Update write the blobs, since Update returns at once
            // when the template is not dirty.
            MarkDirty();
        }

        /// <summary>
        /// The offsets in entry are relative to the stream position when the method is called; each
        /// blob is copied still compressed, and the position is restored to that starting point
        /// afterwards.
        /// </summary>
        public void LoadBlobsFrom(TemplateArchiveDirectoryEntry entry, System.IO.Stream stream)
        {
            long zero = stream.Position;

            stream.Position = zero + entry.doc;
            // Each SetFormatData call recomputes the hash, so the final Hash reflects all three
            // formats only after the Rtf load.
            SetFormatData(TemplateFormat.Doc, (byte[])ZipArchive.ZipFetch(stream));

            stream.Position = zero + entry.html;
            SetFormatData(TemplateFormat.Html, (byte[])ZipArchive.ZipFetch(stream));

            stream.Position = zero + entry.rtf;
            SetFormatData(TemplateFormat.Rtf, (byte[])ZipArchive.ZipFetch(stream));

            stream.Position = zero;
        }

        private void EnsureBlobMeta(TemplateFormat format)
        {
            if (!_blobs.ContainsKey(format) || _blobs[format] == null)
            {
                // Looks up the blob by this template's id, the TemplateBlob category and the
                // format name; an entry that is missing or null is fetched again.
                _blobs[format] = MetaAttribute.Get(_id, MetaCategory.TemplateBlob.ToString(), format.ToString());
            }
        }

        /// <summary>
        /// Builds a report template from stored data: Html blobs deserialize to the document object
        /// itself, and Rtf blobs deserialize to a byte array that is decoded as ASCII text; Doc is
        /// rejected.
        /// </summary>
        public ReportTemplate this[TemplateFormat format]
        {
            get
            {
                if (format == TemplateFormat.Doc)
                {
                    throw new InvalidReportTemplateException("Cannot generate a ReportTemplate for .doc files");
                }
                else if (format == TemplateFormat.Html)
                {
                    return ReportTemplate.CreateTemplateFromDocument(ZipArchive.ZipDeserialize(GetFormatData(format)));
                }
                else if (format == TemplateFormat.Rtf)
                {
                    return ReportTemplate.CreateTemplateFromDocument(
                        Encoding.ASCII.GetString((byte[])ZipArchive.ZipDeserialize(GetFormatData(format)))
                    );
                }
                throw new InvalidReportTemplateException("Unexpected TemplateFormat");
            }
        }

        /// <summary>
        /// Compressed blob format: an int with the uncompressed length, an int with the
        /// compressed length, followed by the deflated data.
        /// </summary>
        public static class ZipArchive
        {
            /// <summary>
            /// Copies the array into a MemoryStream and compresses it through the stream overload;
            /// unlike that overload, null input throws instead of returning null.
            /// </summary>
            public static byte[] Zip(byte[] stuff)
            {
                if (stuff == null)
                {
                    throw new ArgumentNullException("stuff", "Expecting a non-empty data buffer");
                }
                MemoryStream source = new MemoryStream(stuff.Length);
                BinaryWriter sourceWriter = new BinaryWriter(source);
                sourceWriter.Write(stuff, 0, stuff.Length);
                return Zip(source);
            }

            public static byte[] Zip(MemoryStream inStream)
            {
                if (inStream == null)
                {
                    return null;
                }

                MemoryStream output = new MemoryStream((int)inStream.Length);
                BinaryWriter header = new BinaryWriter(output);
                // The second int is written as 0 and overwritten once the compressed size is
                // known.
                header.Write((int)inStream.Length);
                header.Write(0);
                header.Flush();

                // leaveOpen is true so output stays usable after the DeflateStream is disposed,
                // and disposing it flushes the last compressed block before Length is read.
                using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
                {
                    // GetBuffer with Length reads the contents from offset 0, so the stream's
                    // current Position does not matter.
                    deflate.Write(inStream.GetBuffer(), 0, (int)inStream.Length);
                    deflate.Flush();
                }

                // Rewinds to the second header int and stores the compressed size. For example,
                // 100 input bytes that deflate to 40 give a 48-byte array whose header holds 100
                // and 40.
                output.Position = 4;
                header.Write((int)output.Length - 8);
                header.Flush();
                return output.ToArray();
            }

            public static byte[] ZipSerialize(object obj)
            {
                if (obj == null)
                {
                    return null;
                }
                // Serializes the object in binary form, then compresses it in the blob layout.
                return Zip(Lib.BinarySerialize(obj));
            }

            public static object ZipDeserialize(byte[] obj)
            {
                if (obj == null)
                {
                    return null;
                }
                return Lib.BinaryDeserialize(Unzip(obj));
            }

            public static byte[] Unzip(byte[] stuff)
            {
                if (stuff == null)
                {
                    return null;
                }

                MemoryStream input = new MemoryStream(stuff);
                BinaryReader header = new BinaryReader(input);
                int length = header.ReadInt32();
                // The compressed length is not needed here, because the rest of the array is the
                // deflated data.
                header.ReadInt32();

                return Inflate(input, length);
            }

            /// <summary>
            /// Inflates length bytes from the stream, reading until they are all there or the
            /// stream ends.
            /// </summary>
            private static byte[] Inflate(Stream input, int length)
            {
                DeflateStream inflate = new DeflateStream(input, CompressionMode.Decompress);
                byte[] result = new byte[length];
                int read = 0;
                // Read can return fewer bytes than asked, so it loops; if the stream ends early,
                // the unread tail of the result stays zero.
                while (read < length)
                {
                    int n = inflate.Read(result, read, length - read);
                    if (n == 0) break;
                    read += n;
                }
                return result;
            }

            /// <summary>
            /// Copies one blob, header included and still compressed, by reading the compressed
            /// length and then rewinding 8 bytes; the stream must be seekable, and it ends up just
            /// past the blob.
            /// </summary>
            public static byte[] ZipFetch(Stream instream)
            {
                BinaryReader header = new BinaryReader(instream);
                header.ReadInt32();
                int compressedLength = header.ReadInt32();

                byte[] chunk = new byte[compressedLength + 8];
                instream.Position -= 8;
                instream.Read(chunk, 0, chunk.Length);
                return chunk;
            }

            public static object ZipDeserialize(Stream instream)
            {
                BinaryReader header = new BinaryReader(instream);
                int length = header.ReadInt32();
                int compressedLength = header.ReadInt32();
                long dataStart = instream.Position;

                byte[] data = Inflate(instream, length);
                // DeflateStream can read past the end of the compressed block, so the position is
                // set explicitly to the byte after this blob.
                instream.Position = dataStart + compressedLength;

                BinaryFormatter formatter = new BinaryFormatter();
                return formatter.Deserialize(new MemoryStream(data));
            }
        }

        #endregion

        #region static methods

        static Template()
        {
            // Each field named here has a matching @-parameter in CreateParameters.
            QueryBuilder = new QueryBuilder(EntityTypeMap.GetTableNameByEntityType(typeof(Template)));
            QueryBuilder.AddSimpleFields("ID", "Status", "Type", "Name");
            QueryBuilder.AddSimpleFields("Hash", "Revision", "Code", "IsBuiltin");
            QueryBuilder.Generate();
        }

        [Serializable]
        private class Criteria
        {
            public double id;
            public Criteria(double id)
            {
                this.id = id;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Copies type and the compressed bytes of all three formats into a fresh template with
        /// revision 1 that is not built in; SetFormatData recomputes its hash. Code and Status are
        /// left as New sets them.
        /// </summary>
        public Template Duplicate(StateToken token, string name)
        {
            Template dup = New(token);
            dup.Revision = 1;
            dup.Name = name;
            dup.Type = this.Type;
            dup.IsBuiltin = false;

            dup.SetFormatData(TemplateFormat.Doc, this.GetFormatData(TemplateFormat.Doc));
            dup.SetFormatData(TemplateFormat.Rtf, this.GetFormatData(TemplateFormat.Rtf));
            dup.SetFormatData(TemplateFormat.Html, this.GetFormatData(TemplateFormat.Html));

            return dup;
        }

        public static Template New(StateToken token)
        {
            Template template = (Template) ClientDataPortal.Create(new CreateCriteriaBase(token));
            // A blob entry is created for every TemplateFormat value and linked by RecordID to the
            // new id, so EnsureBlobMeta never has to fetch for a new template.
            foreach (TemplateFormat format in (TemplateFormat[]) Enum.GetValues(typeof(TemplateFormat)))
            {
                MetaAttribute blob = MetaAttribute.New(token);
                blob.Category = MetaCategory.TemplateBlob.ToString();
                blob.RecordID = template._id;
                blob.Name = format.ToString();
                template._blobs[format] = blob;
            }
            return template;
        }

        public static Template Get(double id)
        {
            Template template = (Template) ClientDataPortal.Fetch(new Criteria(id));
            // Fetch calls MarkOld only when a row exists, so a template that is still new means
            // the id was not found, and null is returned.
            if (template.IsNew) template = null;
            return template;
        }

        #endregion

        #region child/portal methods

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria myCriteria = ((Criteria) criteria);
            using (Model.TemplatesDataTable table = new Model.TemplatesDataTable())
            {
                Norvedex.Common.Data.Db.Select(table,
                    QueryBuilder.Select("ID = @ID"),
                    DbParam.DoubleIn("@ID", myCriteria.id)
                );

                if (table.Rows.Count > 0)
                {
                    MarkOld();
                    SetFields(this, (Model.TemplatesRow) table.Rows[0]);
                }
            }
        }

        /// <summary>
        /// Updates the database assuming that it is not a child object
        /// </summary>
        internal void Update(bool saveEntityHistory, bool ignoreCascade, System.Data.IDbTransaction trans)
        {
            Update(saveEntityHistory, ignoreCascade, null, trans, null);
        }

        /// <summary>
        /// Writes nothing unless the template is dirty; IsNew chooses between insert and update,
        /// the blob attributes are saved in the same transaction, and MarkOld makes the next save
        /// an update.
        /// </summary>
        internal override void Update(bool saveEntityHistory, bool ignoreCascade, Norvedex.Common.Data.DbParam[] parameters, System.Data.IDbTransaction trans, DateTime? entityHistoryDate)
        {
            if (!IsDirty) return;

            // Callers may pass their own parameters; otherwise the template's current field values
            // are used.
            parameters = parameters ?? CreateParameters();
            base.Update(saveEntityHistory, ignoreCascade, parameters, trans, entityHistoryDate);
            if (IsNew)
            {
                Norvedex.Common.Data.Db.Run(trans, QueryBuilder.Insert(), parameters);
            }
            else
            {
                Norvedex.Common.Data.Db.Run(trans, QueryBuilder.Update("ID = @ID"), parameters);
            }
            foreach (MetaAttribute att in _blobs.Values)
            {
                att.Update(saveEntityHistory, ignoreCascade, trans);
            }
            MarkOld();
        }

        protected override Norvedex.Common.Data.DbParam[] CreateParameters()
        {
            return new DbParam[] {
                DbParam.DoubleIn("@ID", this._id),
                DbParam.StringIn("@Status", this._status.ToString()),
                DbParam.StringIn("@Type", this._type),
                DbParam.StringIn("@Name", this._name),
                DbParam.StringIn("@Hash", this._hash),
                DbParam.IntegerIn("@Revision", this._revision),
                DbParam.DecimalIn("@Code", this._code),
                DbParam.BooleanIn("@IsBuiltin", this._isBuiltin)
            };
        }

        private static void SetFields(Template template, Model.TemplatesRow row)
        {
            template._id = row.ID;
            // Enum.Parse throws ArgumentException when the stored text is not a defined name of
            // the enum.
            template._status = (Status) Enum.Parse(typeof(Status), row.Status);
            template._type = (TemplateType) Enum.Parse(typeof(TemplateType), row.Type);
            template._name = row.Name;
            template._hash = row.Hash;
            template._revision = row.Revision;
            template._code = row.Code;
            template._isBuiltin = row.IsBuiltin;

            template.BrokenRules.CheckRules();
        }

        /// <summary>
        /// Builds a template from a row that has already been selected, marked as a saved child
        /// object; its blobs are loaded later, when a format is first read.
        /// </summary>
        internal static Template Get(Model.TemplatesRow row)
        {
            Template template = new Template();
            SetFields(template, row);
            template.MarkOld();
            template.MarkAsChild();
            return template;
        }

        #endregion
    }
}

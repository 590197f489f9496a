/*
 * Defines two typed ADO.NET tables nested in the Model dataset: a job schedule table and a table
 * of per-record meta attributes that hold number, string, binary, date or XML values. A fresh
 * table builds its columns and constraints in InitClass. After cloning or deserialization,
 * InitVars looks up those columns again by name so the typed column fields point at the right
 * instance. NewRowFromBuilder makes every row the table creates a typed row, which lets the
 * overridden On* methods cast e.Row and pass it on to typed event handlers after the base
 * DataTable event has run. GetTypedTableSchema gives XML serialization the table's schema and
 * registers the dataset schema in the set only when no matching copy is found there.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Norvedex.Pms.Business
{
    partial class Model
    {

        public partial class JobScheduleDataTable
        {
            /// <summary>
            /// Subscriptions are kept in ct, and OnRowDeleting invokes ct while the row is still
            /// present and readable.
            /// </summary>
            public event JobScheduleRowChangeEventHandler JobScheduleRowDeleting
            {
                add { ct += value; }
                remove { ct -= value; }
            }

            /// <summary>
            /// Subscriptions are kept in cu, and OnRowDeleted invokes cu once the row is already
            /// marked deleted.
            /// </summary>
            public event JobScheduleRowChangeEventHandler JobScheduleRowDeleted
            {
                add { cu += value; }
                remove { cu -= value; }
            }

            /// <summary>
            /// Rows.Add checks the row against the table's constraints, so a duplicate ID or a null
            /// required column throws and the row is not added.
            /// </summary>
            public void AddJobScheduleRow(JobScheduleRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// The array order must match the order in which InitClass adds the columns: ID,
            /// Status, Type, ExecuteDate, Name. Length limits apply when the values are assigned,
            /// so a 31-character Status throws before Rows.Add is reached.
            /// </summary>
            public JobScheduleRow AddJobScheduleRow(double ID, string Status, string Type, DateTime ExecuteDate, string Name)
            {
                JobScheduleRow row = (JobScheduleRow)NewRow();
                row.ItemArray = new object[] { ID, Status, Type, ExecuteDate, Name };
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// base.Clone copies the schema into a fresh instance from CreateInstance. InitVars
            /// then points the column fields at the clone's own columns, found by name.
            /// </summary>
            public override DataTable Clone()
            {
                JobScheduleDataTable table = (JobScheduleDataTable)base.Clone();
                table.InitVars();
                return table;
            }

            /// <summary>
            /// Returning the typed class means base operations such as Clone produce a
            /// JobScheduleDataTable rather than a plain DataTable, which the cast in Clone relies
            /// on.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new JobScheduleDataTable();
            }

            /// <summary>
            /// Columns[name] returns null when no column has that name, so a table whose schema
            /// lacks a column is left with a null field for it rather than an error.
            /// </summary>
            internal void InitVars()
            {
                columnID = Columns["ID"];
                columnStatus = Columns["Status"];
                columnType = Columns["Type"];
                columnExecuteDate = Columns["ExecuteDate"];
                columnName = Columns["Name"];
            }

            /// <summary>
            /// The order of the Columns.Add calls sets the column order, and with it the positions
            /// that AddJobScheduleRow's ItemArray depends on.
            /// </summary>
            private void InitClass()
            {
                columnID = new DataColumn("ID", typeof(double), null, MappingType.Element);
                Columns.Add(columnID);
                columnStatus = new DataColumn("Status", typeof(string), null, MappingType.Element);
                Columns.Add(columnStatus);
                columnType = new DataColumn("Type", typeof(string), null, MappingType.Element);
                Columns.Add(columnType);
                columnExecuteDate = new DataColumn("ExecuteDate", typeof(DateTime), null, MappingType.Element);
                Columns.Add(columnExecuteDate);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                // The false argument makes this a unique constraint on ID without making ID the
                // primary key.
                Constraints.Add(new UniqueConstraint("JobScheduleKey1", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
                columnStatus.AllowDBNull = false;
                // MaxLength is checked when a value is assigned: Status and Type accept at most 30
                // characters and Name at most 100.
                columnStatus.MaxLength = 30;
                columnType.AllowDBNull = false;
                columnType.MaxLength = 30;
                columnExecuteDate.AllowDBNull = false;
                columnName.AllowDBNull = false;
                columnName.MaxLength = 100;
            }

            public JobScheduleRow NewJobScheduleRow()
            {
                return (JobScheduleRow)NewRow();
            }

            /// <summary>
            /// DataTable.NewRow calls this, so every row the table creates is a JobScheduleRow,
            /// which keeps the casts in NewJobScheduleRow and the event overrides valid.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new JobScheduleRow(builder);
            }

            /// <summary>
            /// Tells the base DataTable which row class to use when it creates arrays of rows.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(JobScheduleRow);
            }

            /// <summary>
            /// The base call runs first, so plain RowChanged subscribers see the change before the
            /// typed handlers in cs do.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (cs != null)
                {
                    cs(this, new JobScheduleRowChangeEvent((JobScheduleRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Changing handlers run before the change is committed, so an exception from base
            /// subscribers or from cq stops the change.
            /// </summary>
            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (cq != null)
                {
                    cq(this, new JobScheduleRowChangeEvent((JobScheduleRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// By now the row's state is Deleted, so a handler that reads its current values gets
            /// an exception and must ask for the original version instead.
            /// </summary>
            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (cu != null)
                {
                    cu(this, new JobScheduleRowChangeEvent((JobScheduleRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Runs before the row is marked deleted, so handlers in ct can still read its current
            /// values.
            /// </summary>
            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (ct != null)
                {
                    ct(this, new JobScheduleRowChangeEvent((JobScheduleRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Remove takes the row out of the collection entirely instead of leaving it in Deleted
            /// state, so there is no pending deletion left for a later update to act on.
            /// </summary>
            public void RemoveJobScheduleRow(JobScheduleRow row)
            {
                Rows.Remove(row);
            }

            /// <summary>
            /// The complex type is built from a sequence of any element from the XML Schema
            /// namespace (zero or more, for an inline schema), then one required diffgram element,
            /// plus fixed namespace and tableTypeName attributes. The dataset schema is then added
            /// to xs unless the comparison below finds a copy already there.
            /// </summary>
            public static XmlSchemaComplexType GetTypedTableSchema(XmlSchemaSet xs)
            {
                XmlSchemaComplexType type = new XmlSchemaComplexType();
                XmlSchemaSequence sequence = new XmlSchemaSequence();
                // A throwaway Model is created only to read its Namespace and its serializable
                // schema.
                Model dataSet = new Model();

                XmlSchemaAny anySchema = new XmlSchemaAny();
                anySchema.Namespace = "http://www.w3.org/2001/XMLSchema";
                anySchema.MinOccurs = 0m;
                anySchema.MaxOccurs = decimal.MaxValue;
                anySchema.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(anySchema);

                XmlSchemaAny anyDiffgram = new XmlSchemaAny();
                anyDiffgram.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                anyDiffgram.MinOccurs = 1m;
                anyDiffgram.ProcessContents = XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(anyDiffgram);

                XmlSchemaAttribute namespaceAttribute = new XmlSchemaAttribute();
                namespaceAttribute.Name = "namespace";
                namespaceAttribute.FixedValue = dataSet.Namespace;
                type.Attributes.Add(namespaceAttribute);

                XmlSchemaAttribute tableTypeAttribute = new XmlSchemaAttribute();
                tableTypeAttribute.Name = "tableTypeName";
                tableTypeAttribute.FixedValue = "JobScheduleDataTable";
                type.Attributes.Add(tableTypeAttribute);

                type.Particle = sequence;

                XmlSchema dataSetSchema = dataSet.GetSchemaSerializable();
                // Only schemas with the same target namespace are candidates. The expected schema
                // is written once, and each candidate is written into the reused actual stream and
                // compared with it.
                if (xs.Contains(dataSetSchema.TargetNamespace))
                {
                    using (MemoryStream expected = new MemoryStream())
                    using (MemoryStream actual = new MemoryStream())
                    {
                        dataSetSchema.Write(expected);
                        foreach (XmlSchema schema in xs.Schemas(dataSetSchema.TargetNamespace))
                        {
                            // The actual stream is reused for every candidate, so it is truncated
                            // first and each write starts empty.
                            actual.SetLength(0L);
                            schema.Write(actual);
                            // Different lengths skip the byte comparison: for example, 1200 bytes
                            // against 1180 moves on at once.
                            if (expected.Length != actual.Length)
                            {
                                continue;
                            }

                            // Writing left both streams at their end, so both are rewound before
                            // reading byte by byte.
                            expected.Position = 0L;
                            actual.Position = 0L;
                            // The loop reads one byte from each stream and keeps going while they
                            // agree. It exits once expected.Position reaches expected.Length, or
                            // after the first pair that differs.
                            while (expected.Position != expected.Length && expected.ReadByte() == actual.ReadByte())
                            {
                            }

                            // An expected stream that has been read to its end counts as already
                            // present in the set, so the type is returned without adding anything.
                            if (expected.Position == expected.Length)
                            {
                                return type;
                            }
                        }
                    }
                }

                // Reached when the namespace is absent or no candidate passed the comparison. The
                // dataset schema is registered so the returned type can be resolved.
                xs.Add(dataSetSchema);
                return type;
            }
        }

        [Serializable]
        [XmlSchemaProvider("GetTypedTableSchema")]
        public partial class MetaAttributesDataTable : TypedTableBase<MetaAttributesRow>
        {
            /// <summary>
            /// Set by InitClass for a new table and by InitVars after cloning or deserialization.
            /// The *Column properties below read them.
            /// </summary>
            private DataColumn columnID;
            private DataColumn columnRecordID;
            private DataColumn columnCategory;
            private DataColumn columnStatus;
            private DataColumn columnName;
            private DataColumn columnOrdinal;
            private DataColumn columnNumberValue;
            private DataColumn columnStringValue;
            private DataColumn columnBlobValue;
            private DataColumn columnDateValue;
            private DataColumn columnXmlValue;

            /// <summary>
            /// Column and constraint setup runs between BeginInit and EndInit, and TableName is set
            /// before it.
            /// </summary>
            public MetaAttributesDataTable()
            {
                TableName = "MetaAttributes";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only table-level settings, not columns or rows. CaseSensitive, Locale and
            /// Namespace are set only where they differ from the source's DataSet, so otherwise
            /// they are left as they are. The source table must belong to a DataSet, because its
            /// DataSet properties are read without a check.
            /// </summary>
            internal MetaAttributesDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    CaseSensitive = table.CaseSensitive;
                }
                // Locales are compared by their name strings, not by reference.
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    Namespace = table.Namespace;
                }
                Prefix = table.Prefix;
                MinimumCapacity = table.MinimumCapacity;
            }

            /// <summary>
            /// The base constructor restores the columns from the serialized data, and InitVars
            /// then binds the typed column fields to them.
            /// </summary>
            protected MetaAttributesDataTable(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
                InitVars();
            }

            public DataColumn IDColumn
            {
                get { return columnID; }
            }

            public DataColumn RecordIDColumn
            {
                get { return columnRecordID; }
            }

            public DataColumn CategoryColumn
            {
                get { return columnCategory; }
            }

            public DataColumn StatusColumn
            {
                get { return columnStatus; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn OrdinalColumn
            {
                get { return columnOrdinal; }
            }

            public DataColumn NumberValueColumn
            {
                get { return columnNumberValue; }
            }

            public DataColumn StringValueColumn
            {
                get { return columnStringValue; }
            }

            public DataColumn BlobValueColumn
            {
                get { return columnBlobValue; }
            }

            public DataColumn DateValueColumn
            {
                get { return columnDateValue; }
            }

            public DataColumn XmlValueColumn
            {
                get { return columnXmlValue; }
            }

            [Browsable(false)]
            public int Count
            {
                get { return Rows.Count; }
            }

            /// <summary>
            /// The index goes straight to Rows, so an index outside 0 to Count minus 1 throws
            /// there, and the cast relies on NewRowFromBuilder.
            /// </summary>
            public MetaAttributesRow this[int index]
            {
                get { return (MetaAttributesRow)Rows[index]; }
            }

            /// <summary>
            /// Field-like events: MetaAttributesRowChanged and MetaAttributesRowChanging are raised
            /// from the OnRowChanged and OnRowChanging overrides below, each with the row cast to
            /// MetaAttributesRow.
            /// </summary>
            public event MetaAttributesRowChangeEventHandler MetaAttributesRowChanged;
            public event MetaAttributesRowChangeEventHandler MetaAttributesRowChanging;
            public event MetaAttributesRowChangeEventHandler MetaAttributesRowDeleting;
            public event MetaAttributesRowChangeEventHandler MetaAttributesRowDeleted;

            public void AddMetaAttributesRow(MetaAttributesRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Values follow the InitClass column order from ID to XmlValue. For example, a
            /// StringValue of 5001 characters, or a Name of 31 characters, throws on assignment.
            /// </summary>
            public MetaAttributesRow AddMetaAttributesRow(double ID, double RecordID, string Category, string Status, string Name, int Ordinal, decimal NumberValue, string StringValue, byte[] BlobValue, DateTime DateValue, string XmlValue)
            {
                MetaAttributesRow row = (MetaAttributesRow)NewRow();
                row.ItemArray = new object[] { ID, RecordID, Category, Status, Name, Ordinal, NumberValue, StringValue, BlobValue, DateValue, XmlValue };
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// As in the job schedule table, InitVars binds the column fields to the clone's own
            /// columns.
            /// </summary>
            public override DataTable Clone()
            {
                MetaAttributesDataTable table = (MetaAttributesDataTable)base.Clone();
                table.InitVars();
                return table;
            }

            protected override DataTable CreateInstance()
            {
                return new MetaAttributesDataTable();
            }

            internal void InitVars()
            {
                columnID = Columns["ID"];
                columnRecordID = Columns["RecordID"];
                columnCategory = Columns["Category"];
                columnStatus = Columns["Status"];
                columnName = Columns["Name"];
                columnOrdinal = Columns["Ordinal"];
                columnNumberValue = Columns["NumberValue"];
                columnStringValue = Columns["StringValue"];
                columnBlobValue = Columns["BlobValue"];
                columnDateValue = Columns["DateValue"];
                columnXmlValue = Columns["XmlValue"];
            }

            private void InitClass()
            {
                columnID = new DataColumn("ID", typeof(double), null, MappingType.Element);
                Columns.Add(columnID);
                columnRecordID = new DataColumn("RecordID", typeof(double), null, MappingType.Element);
                Columns.Add(columnRecordID);
                columnCategory = new DataColumn("Category", typeof(string), null, MappingType.Element);
                Columns.Add(columnCategory);
                columnStatus = new DataColumn("Status", typeof(string), null, MappingType.Element);
                Columns.Add(columnStatus);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnOrdinal = new DataColumn("Ordinal", typeof(int), null, MappingType.Element);
                Columns.Add(columnOrdinal);
                columnNumberValue = new DataColumn("NumberValue", typeof(decimal), null, MappingType.Element);
                Columns.Add(columnNumberValue);
                columnStringValue = new DataColumn("StringValue", typeof(string), null, MappingType.Element);
                Columns.Add(columnStringValue);
                columnBlobValue = new DataColumn("BlobValue", typeof(byte[]), null, MappingType.Element);
                Columns.Add(columnBlobValue);
                columnDateValue = new DataColumn("DateValue", typeof(DateTime), null, MappingType.Element);
                Columns.Add(columnDateValue);
                columnXmlValue = new DataColumn("XmlValue", typeof(string), null, MappingType.Element);
                Columns.Add(columnXmlValue);
                // Unique on ID without making it the primary key, so two rows with the same ID
                // cannot both be in the table.
                Constraints.Add(new UniqueConstraint("MetaAttributesKey11", new DataColumn[] { columnID }, false));
                columnID.AllowDBNull = false;
                columnID.Unique = true;
                columnCategory.AllowDBNull = false;
                columnCategory.MaxLength = 30;
                columnStatus.AllowDBNull = false;
                columnStatus.MaxLength = 30;
                columnName.AllowDBNull = false;
                columnName.MaxLength = 30;
                columnOrdinal.AllowDBNull = false;
                // The value columns keep the default AllowDBNull of true, so any of them may be
                // left null. XmlValue's limit of int.MaxValue leaves it in practice unbounded,
                // while StringValue stops at 5000 characters.
                columnStringValue.MaxLength = 5000;
                columnXmlValue.MaxLength = int.MaxValue;
            }

            public MetaAttributesRow NewMetaAttributesRow()
            {
                return (MetaAttributesRow)NewRow();
            }

            /// <summary>
            /// Makes NewRow and NewMetaAttributesRow produce MetaAttributesRow instances, which the
            /// indexer and the event casts rely on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new MetaAttributesRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(MetaAttributesRow);
            }

            /// <summary>
            /// The base event runs first, and MetaAttributesRowChanged is raised only when it has
            /// subscribers.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (MetaAttributesRowChanged != null)
                {
                    MetaAttributesRowChanged(this, new MetaAttributesRowChangeEvent((MetaAttributesRow)e.Row, e.Action));
                }
            }

            /// <summary>
            /// Runs before the change is committed, so an exception from base subscribers or from a
            /// MetaAttributesRowChanging subscriber stops the change.
            /// </summary>
            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (MetaAttributesRowChanging != null)
                {
                    MetaAttributesRowChanging(this, new MetaAttributesRowChangeEvent((MetaAttributesRow)e.Row, e.Action));
                }
            }
        }
    }
}

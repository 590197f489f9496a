/*
 * Defines a typed DataSet with two tables whose rows read columns by DataColumn through the shared
 * Typed helper, which SettingsModel's rows also use. TimeLine rows are read-only, while
 * TimeLineItem rows can be read and written, and all but two of their columns refuse nulls. Each
 * table overrides the row-factory methods, so rows made by NewRow, Fill or Clone are the typed row
 * classes and the index and row casts hold. A row getter throws instead of returning DBNull, so
 * nullable columns must be checked with their Is*Null method before reading.
 */
using System;
using System.Data;

namespace Norvedex.Common.Data
{
    /// <summary>
    /// Typed DataSet of the Timeline table (written in the form of the designer code): TimeLine holds the
    /// rows Timeline reads, TimeLineItem the rows TimelineItem reads and saves (plus UserName from User_Class).
    /// Only the columns the code reads are declared; Fill adds any other selected column untyped.
    /// </summary>
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    public partial class TrackerModel : DataSet
    {
        public partial class TimeLineDataTable : DataTable
        {
            /// <summary>
            /// Kept as fields so the row getters index by column object rather than by name; the
            /// row classes read them through their table.
            /// </summary>
            internal DataColumn columnInsertDate, columnReferenceID, columnEventCode, columnComments;

            public TimeLineDataTable()
            {
                this.TableName = "TimeLine";
                // The declared CLR types must match the casts in TimeLineRow: a DateTime column
                // read through (DateTime), an int through (int), so changing a type here means
                // changing its getter too.
                columnInsertDate = Columns.Add("InsertDate", typeof(DateTime));
                columnReferenceID = Columns.Add("ReferenceID", typeof(int));
                columnEventCode = Columns.Add("EventCode", typeof(string));
                columnComments = Columns.Add("Comments", typeof(string));
            }

            public int Count { get { return this.Rows.Count; } }

            /// <summary>
            /// The cast always succeeds, because NewRowFromBuilder makes every row of this table a
            /// TimeLineRow.
            /// </summary>
            public TimeLineRow this[int index] { get { return (TimeLineRow)this.Rows[index]; } }

            /// <summary>
            /// Without these overrides, NewRow and Clone would produce plain DataRow and DataTable
            /// objects, and the indexer's cast would throw InvalidCastException.
            /// </summary>
            protected override DataTable CreateInstance() { return new TimeLineDataTable(); }
            protected override Type GetRowType() { return typeof(TimeLineRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TimeLineRow(builder); }
        }

        public partial class TimeLineRow : DataRow
        {
            private TimeLineDataTable tableTimeLine;

            /// <summary>
            /// The builder belongs to this typed table, so the cast of Table holds for every row it
            /// creates.
            /// </summary>
            internal TimeLineRow(DataRowBuilder rb) : base(rb) { tableTimeLine = (TimeLineDataTable)this.Table; }

            /// <summary>
            /// TimeLine has no Is*Null helpers, so a NULL value in any of these columns makes its
            /// getter throw.
            /// </summary>
            public DateTime InsertDate { get { return (DateTime)Typed(this, tableTimeLine.columnInsertDate); } }
            public int ReferenceID { get { return (int)Typed(this, tableTimeLine.columnReferenceID); } }
            public string EventCode { get { return (string)Typed(this, tableTimeLine.columnEventCode); } }
            public string Comments { get { return (string)Typed(this, tableTimeLine.columnComments); } }
        }

        public partial class TimeLineItemDataTable : DataTable
        {
            internal DataColumn columnID, columnTableName, columnRecordID, columnEventCode, columnInsertDate,
                columnComments, columnReferenceID, columnUserName;

            public TimeLineItemDataTable()
            {
                this.TableName = "TimeLineItem";
                columnID = NotNull(Columns.Add("ID", typeof(int)));
                columnTableName = NotNull(Columns.Add("TableName", typeof(string)));
                columnRecordID = NotNull(Columns.Add("RecordID", typeof(int)));
                columnEventCode = NotNull(Columns.Add("EventCode", typeof(string)));
                columnInsertDate = NotNull(Columns.Add("InsertDate", typeof(DateTime)));
                columnComments = Columns.Add("Comments", typeof(string));
                columnReferenceID = NotNull(Columns.Add("ReferenceID", typeof(int)));
                columnUserName = Columns.Add("UserName", typeof(string));
            }

            /// <summary>
            /// With AllowDBNull false, Rows.Add throws NoNullAllowedException for a row that still
            /// holds DBNull in such a column.
            /// </summary>
            private static DataColumn NotNull(DataColumn column)
            {
                column.AllowDBNull = false;
                return column;
            }

            public int Count { get { return this.Rows.Count; } }

            public TimeLineItemRow this[int index] { get { return (TimeLineItemRow)this.Rows[index]; } }

            /// <summary>
            /// The new row is detached with every column DBNull; set ID, TableName, RecordID,
            /// EventCode, InsertDate and ReferenceID before adding it.
            /// </summary>
            public TimeLineItemRow NewTimeLineItemRow() { return (TimeLineItemRow)this.NewRow(); }

            /// <summary>
            /// This throws if any NotNull column is still unset; Comments and UserName may stay
            /// DBNull.
            /// </summary>
            public void AddTimeLineItemRow(TimeLineItemRow row) { this.Rows.Add(row); }

            protected override DataTable CreateInstance() { return new TimeLineItemDataTable(); }
            protected override Type GetRowType() { return typeof(TimeLineItemRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TimeLineItemRow(builder); }
        }

        public partial class TimeLineItemRow : DataRow
        {
            private TimeLineItemDataTable tableTimeLineItem;

            internal TimeLineItemRow(DataRowBuilder rb) : base(rb) { tableTimeLineItem = (TimeLineItemDataTable)this.Table; }

            public int ID
            {
                get { return (int)Typed(this, tableTimeLineItem.columnID); }
                set { this[tableTimeLineItem.columnID] = value; }
            }

            public string TableName
            {
                get { return (string)Typed(this, tableTimeLineItem.columnTableName); }
                set { this[tableTimeLineItem.columnTableName] = value; }
            }

            public int RecordID
            {
                get { return (int)Typed(this, tableTimeLineItem.columnRecordID); }
                set { this[tableTimeLineItem.columnRecordID] = value; }
            }

            public string EventCode
            {
                get { return (string)Typed(this, tableTimeLineItem.columnEventCode); }
                set { this[tableTimeLineItem.columnEventCode] = value; }
            }

            public DateTime InsertDate
            {
                get { return (DateTime)Typed(this, tableTimeLineItem.columnInsertDate); }
                set { this[tableTimeLineItem.columnInsertDate] = value; }
            }

            /// <summary>
            /// Nullable column: read it only after IsCommentsNull returns false, or the getter
            /// throws StrongTypingException.
            /// </summary>
            public string Comments
            {
                get { return (string)Typed(this, tableTimeLineItem.columnComments); }
                set { this[tableTimeLineItem.columnComments] = value; }
            }

            public int ReferenceID
            {
                get { return (int)Typed(this, tableTimeLineItem.columnReferenceID); }
                set { this[tableTimeLineItem.columnReferenceID] = value; }
            }

            public string UserName
            {
                get { return (string)Typed(this, tableTimeLineItem.columnUserName); }
                set { this[tableTimeLineItem.columnUserName] = value; }
            }

            /// <summary>
            /// Call this before the Comments getter; it is the only way to test for NULL without
            /// catching an exception.
            /// </summary>
            public bool IsCommentsNull() { return this.IsNull(tableTimeLineItem.columnComments); }

            public bool IsUserNameNull() { return this.IsNull(tableTimeLineItem.columnUserName); }
        }

        /// <summary>
        /// The value of a typed column; a DBNull value throws StrongTypingException, as in designer code.
        /// </summary>
        internal static object Typed(DataRow row, DataColumn column)
        {
            // Reads the row's current version of the value.
            object value = row[column];
            // For example, a TimeLineItem row filled with Comments NULL throws here with "The
            // value for column 'Comments' in table 'TimeLineItem' is DBNull."
            if (value == DBNull.Value)
                throw new StrongTypingException("The value for column '" + column.ColumnName + "' in table '" + row.Table.TableName + "' is DBNull.", null);
            return value;
        }
    }
}

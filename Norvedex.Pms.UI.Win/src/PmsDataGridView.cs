using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using UserSettings = Norvedex.Pms.Business.Settings.User;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// The client's grid. With User and ParentForm set, and SaveColumnFormatData on, each user's
    /// column widths and order are stored under "&lt;ParentForm&gt;.&lt;Name&gt;Columns" when the grid
    /// goes away and restored when it is shown again. It can remember its scroll and selection across a
    /// rebind, and shows FilterName when it has no rows.
    /// </summary>
    public class PmsDataGridView : XDataGridView
    {
        private const string IdColumn = "colID";

        private readonly int _defaultRowHeight;
        private int _rememberedFirstRow = -1;
        private List<int> _rememberedRows = new List<int>();
        private string _storedColumns;

        public PmsDataGridView()
        {
            SaveColumnFormatData = true;
            _defaultRowHeight = RowTemplate.Height;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserSettings User { get; set; }

        /// <summary>The name of the form or panel the grid is on, which keys its stored columns.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ParentForm { get; set; }

        [DefaultValue(true)]
        public bool SaveColumnFormatData { get; set; }

        /// <summary>The text shown in the grid while it has no rows, such as "No reservations found.".</summary>
        public string FilterName { get; set; }

        /// <summary>The row height the grid was made with.</summary>
        public int DefaultRowHeight
        {
            get { return _defaultRowHeight; }
        }

        /// <summary>Selects only the row at the index and makes it current.</summary>
        public void SelectSingleRow(int index)
        {
            ClearSelection();
            if (index < 0 || index >= Rows.Count)
                return;
            foreach (DataGridViewCell cell in Rows[index].Cells)
            {
                if (cell.Visible)
                {
                    CurrentCell = cell;
                    break;
                }
            }
            Rows[index].Selected = true;
        }

        /// <summary>Notes the first shown row and the selected rows, for RestoreRememberedPosition.</summary>
        public void RememberPosition()
        {
            _rememberedFirstRow = FirstDisplayedScrollingRowIndex;
            _rememberedRows = new List<int>();
            foreach (DataGridViewRow row in SelectedRows)
                _rememberedRows.Add(row.Index);
        }

        /// <summary>Scrolls back and reselects the remembered rows that still exist.</summary>
        public void RestoreRememberedPosition()
        {
            if (Rows.Count == 0)
                return;
            if (_rememberedRows.Count > 0)
            {
                ClearSelection();
                foreach (int index in _rememberedRows)
                    if (index < Rows.Count)
                        Rows[index].Selected = true;
            }
            if (_rememberedFirstRow >= 0)
                FirstDisplayedScrollingRowIndex = Math.Min(_rememberedFirstRow, Rows.Count - 1);
        }

        /// <summary>The IDs of the selected rows, top to bottom: the colID column's value, or the
        /// bound item's ID.</summary>
        public List<T> GetSelectedIds<T>()
        {
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in SelectedRows)
                rows.Add(row);
            rows.Sort((a, b) => a.Index.CompareTo(b.Index));

            List<T> ids = new List<T>();
            foreach (DataGridViewRow row in rows)
            {
                object id = Columns.Contains(IdColumn)
                    ? row.Cells[IdColumn].Value
                    : TypeDescriptor.GetProperties(row.DataBoundItem)["ID"].GetValue(row.DataBoundItem);
                ids.Add((T)Convert.ChangeType(id, typeof(T), CultureInfo.InvariantCulture));
            }
            return ids;
        }

        #region Column format

        private string ColumnSetting
        {
            get { return ParentForm + "." + Name + "Columns"; }
        }

        private bool StoresColumns
        {
            get { return SaveColumnFormatData && User != null && !string.IsNullOrEmpty(ParentForm); }
        }

        /// <summary>Stored as "name:width:displayIndex" per column, separated by ';'.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!StoresColumns)
                return;
            try
            {
                _storedColumns = User.GetSetting(ColumnSetting);
                if (string.IsNullOrEmpty(_storedColumns))
                    return;
                foreach (string entry in _storedColumns.Split(';'))
                {
                    string[] parts = entry.Split(':');
                    int width, displayIndex;
                    if (parts.Length != 3 || !Columns.Contains(parts[0])
                        || !int.TryParse(parts[1], out width) || !int.TryParse(parts[2], out displayIndex))
                        continue;
                    DataGridViewColumn column = Columns[parts[0]];
                    if (column.AutoSizeMode != DataGridViewAutoSizeColumnMode.Fill && width > 0)
                        column.Width = width;
                    if (displayIndex >= 0 && displayIndex < Columns.Count)
                        column.DisplayIndex = displayIndex;
                }
            }
            catch (Exception ex)
            {
                Norvedex.Common.Log.Error("Could not restore the columns of " + ColumnSetting, ex);
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (StoresColumns && !RecreatingHandle)
            {
                try
                {
                    List<string> entries = new List<string>();
                    foreach (DataGridViewColumn column in Columns)
                        entries.Add(column.Name + ":" + column.Width + ":" + column.DisplayIndex);
                    string columns = string.Join(";", entries.ToArray());
                    if (columns != _storedColumns)
                        User.UpdateSetting(ColumnSetting, columns);
                    _storedColumns = columns;
                }
                catch (Exception ex)
                {
                    Norvedex.Common.Log.Error("Could not store the columns of " + ColumnSetting, ex);
                }
            }
            base.OnHandleDestroyed(e);
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Rows.Count == 0 && !string.IsNullOrEmpty(FilterName))
            {
                int top = ColumnHeadersVisible ? ColumnHeadersHeight : 0;
                Rectangle area = new Rectangle(0, top, ClientSize.Width, Math.Max(0, ClientSize.Height - top));
                TextRenderer.DrawText(e.Graphics, FilterName, Font, area, SystemColors.GrayText,
                                      TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// The booking calendar of the add-room dialog: one row per room or package, one column per
    /// night, each night showing its price. The owner supplies the content through GetRowContent,
    /// GetRoomNightContent and GetRowTooltip. The user picks one room per night (picking a night in
    /// another room gives that night up), or one package, whose first night spans the stay.
    /// </summary>
    public class AddRoomGrid : XCalendarView
    {
        public class RowContent
        {
            public string Name { get; set; }
            public decimal Total { get; set; }
            public bool IsPackage { get; set; }
        }

        public class RoomNightContent
        {
            public RoomNightContent()
            {
                IsRateDisplayed = true;
            }

            public decimal Amount { get; set; }
            public bool IsAvailable { get; set; }
            public bool IsRateDisplayed { get; set; }
        }

        private bool _readOnly;

        public AddRoomGrid()
        {
            HeaderColumnWidth = 200;
            ColumnWidth = 60;
        }

        public Func<int, string> GetRowTooltip { get; set; }
        public Func<int, RowContent> GetRowContent { get; set; }
        public Func<int, int, RoomNightContent> GetRoomNightContent { get; set; }

        /// <summary>The number of grid rows, headers included.</summary>
        public int RowCount
        {
            get { return Grid.RowsCount; }
        }

        protected override bool UsesSharedHeaderBehaviors
        {
            get { return false; }
        }

        /// <summary>The user can no longer change the selection; the owner still can.</summary>
        public void MakeReadOnly()
        {
            _readOnly = true;
        }

        public void Initialize(DateTime startDate, int days, int rows)
        {
            RowHeight = 2 * Font.Height + 6;
            PrepareGrid(rows, startDate, startDate.AddDays(days - 1), HeaderColumnWidth, ColumnWidth);
            for (int r = HeaderRows; r < Grid.RowsCount; r++)
                Grid.Cells[r, 0].Behaviors.Add(new ConditionalTooltip(p => GetRowTooltip == null ? null : GetRowTooltip(p.Row - HeaderRows)));
        }

        protected override void ApplyCellType(CalendarCell cell, CalendarCell.Type type)
        {
            base.ApplyCellType(cell, type);
            if (_readOnly)
                cell.Behaviors.Clear();
        }

        /// <summary>Selects the room's available nights, or the package.</summary>
        public void SelectRoom(int row)
        {
            Grid.Selection.Clear();
            for (int c = HeaderColumns; c < Grid.ColumnsCount; c += Grid.Cells[row + HeaderRows, c].ColumnSpan)
                AddToSelection(new Position(row + HeaderRows, c));
            OnSelectionChanged();
        }

        public void SelectRoomNight(int row, int day)
        {
            AddToSelection(new Position(row + HeaderRows, day + HeaderColumns));
            OnSelectionChanged();
        }

        private bool IsPackageRow(int cellRow)
        {
            return GetRowContent != null && GetRowContent(cellRow - HeaderRows).IsPackage;
        }

        protected override bool CanSelect(Position cell)
        {
            return base.CanSelect(cell)
                && (GetRoomNightContent == null || GetRoomNightContent(cell.Row - HeaderRows, cell.Column - HeaderColumns).IsAvailable);
        }

        /// <summary>A package replaces the whole selection; a night replaces any package and the
        /// same night in other rooms.</summary>
        protected override void AddToSelection(Position cell)
        {
            if (!CanSelect(cell))
                return;
            bool package = IsPackageRow(cell.Row);
            foreach (Position selected in new System.Collections.Generic.List<Position>(Grid.Selection))
            {
                if (package || IsPackageRow(selected.Row) || (selected.Column == cell.Column && selected.Row != cell.Row))
                    Grid.Selection.Remove(selected);
            }
            Grid.Selection.Add(cell);
        }

        /// <summary>The name (italic for a package) and, at the right, the row's total.</summary>
        protected override void PaintHeaderCell(Position position, PaintEventArgs e, Rectangle rectangle)
        {
            if (position.Row < HeaderRows || position.Column >= HeaderColumns || GetRowContent == null)
            {
                base.PaintHeaderCell(position, e, rectangle);
                return;
            }
            RowContent content = GetRowContent(position.Row - HeaderRows);
            PaintEmptyBackground(null, position, e, rectangle, SystemColors.Control, SystemColors.Control);
            Rectangle text = Rectangle.Inflate(rectangle, -3, 0);
            using (Font font = new Font(Font, content.IsPackage ? FontStyle.Italic : FontStyle.Regular))
                TextRenderer.DrawText(e.Graphics, content.Name, font, new Rectangle(text.X, text.Y, text.Width - 70, text.Height), ForeColor,
                                      TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            TextRenderer.DrawText(e.Graphics, content.Total.ToString("C2"), Font, text, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
        }

        /// <summary>The night's price; a night that cannot be booked is gray.</summary>
        protected override void PaintDayCell(Position position, PaintEventArgs e, Rectangle rectangle)
        {
            RoomNightContent content = GetRoomNightContent == null ? null : GetRoomNightContent(position.Row - HeaderRows, position.Column - HeaderColumns);
            if (content != null && !content.IsAvailable)
                PaintEmptyBackground(null, position, e, rectangle, SystemColors.ControlLight, SystemColors.ControlLight);
            else
                base.PaintDayCell(position, e, rectangle);
            if (content != null && content.IsRateDisplayed)
            {
                Color color = Grid.Selection.Contains(position) ? SystemColors.HighlightText : content.IsAvailable ? ForeColor : SystemColors.GrayText;
                TextRenderer.DrawText(e.Graphics, content.Amount.ToString("C2"), Font, rectangle, color,
                                      TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
            }
            PaintBorder(null, position, e, rectangle);
        }
    }
}

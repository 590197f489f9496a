using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using SourceGrid2;
using SourceGrid2.BehaviorModels;
using SourceGrid2.VisualModels;
using Cell = SourceGrid2.Cells.Real.Cell;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// A calendar: one row per room (or room type, package …), one column per day. The grid has two
    /// header rows, the months (row 0) and the days (row 1), and one header column with the row
    /// names. Logical positions count rows and days from 0, so cell (row 2, column 1) is logical
    /// (0, 0): the first row's first day; the header row and column are -1.
    /// </summary>
    public class XCalendarView : PmsUserControl
    {
        #region Nested types

        public class CalendarCell : Cell
        {
            public enum Type
            {
                /// <summary>A day cell the user can select.</summary>
                Empty,
                Reservation,
                OutOfService,
                Disabled
            }

            private readonly XCalendarView _view;
            private Type _type;

            internal CalendarCell(XCalendarView view)
            {
                _view = view;
            }

            /// <summary>Setting it clears the cell's behaviors, look and tooltip, and lets the view's
            /// ApplyCellType give them again.</summary>
            public Type CellType
            {
                get { return _type; }
                set
                {
                    _type = value;
                    Behaviors.Clear();
                    VisualModel = null;
                    ToolTipText = null;
                    Focusable = true;
                    _view.ApplyCellType(this, value);
                    _view.Grid.Invalidate();
                }
            }
        }

        /// <summary>The grid of a calendar, whose cells are CalendarCells.</summary>
        public class CalendarGrid : Grid
        {
            private readonly XCalendarView _view;
            private Position _hover = Position.Empty;

            internal CalendarGrid(XCalendarView view)
            {
                _view = view;
                Cells = new CalendarCells(this);
            }

            public new CalendarCells Cells { get; private set; }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                // Without high-resolution events a hovering mouse is reported once per cell.
                Position position = PositionAtPoint(e.Location);
                if (!_view.EnableHighResolutionMoveEvents && e.Button == MouseButtons.None && position == _hover)
                    return;
                _hover = position;
                base.OnMouseMove(e);
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                _hover = Position.Empty;
                base.OnMouseLeave(e);
            }
        }

        public class CalendarCells
        {
            private readonly Grid _grid;
            internal CalendarCells(Grid grid) { _grid = grid; }

            public CalendarCell this[int row, int column]
            {
                get { return _grid.Cells[row, column] as CalendarCell; }
                set { _grid.Cells[row, column] = value; }
            }

            public CalendarCell this[Position position]
            {
                get { return _grid.Cells[position] as CalendarCell; }
            }
        }

        /// <summary>Selected days of one row, logical: days Col0 to Col1 of row Row.</summary>
        public class SelectionRowRange
        {
            public SelectionRowRange(int row, int col0, int col1)
            {
                Row = row;
                Col0 = col0;
                Col1 = col1;
            }

            public int Row { get; private set; }
            public int Col0 { get; private set; }
            public int Col1 { get; private set; }
        }

        /// <summary>One selected day, logical.</summary>
        public class SelectionCell
        {
            public SelectionCell(int row, int col)
            {
                Row = row;
                Col = col;
            }

            public int Row { get; private set; }
            public int Col { get; private set; }
        }

        /// <summary>Behaviors and looks shared by every calendar.</summary>
        public static class Models
        {
            public static class Behavior
            {
                /// <summary>Of the day header cells.</summary>
                public static readonly BehaviorModel DateHeader = new BehaviorModel();
                /// <summary>Of the row header cells.</summary>
                public static readonly BehaviorModel RowHeader = new BehaviorModel();
                /// <summary>Shows the cell's ToolTipText.</summary>
                public static readonly IBehaviorModel ToolTipText = new ConditionalTooltip(null);
            }

            public static class Visual
            {
                /// <summary>A hatched gray day.</summary>
                public static readonly IVisualModel OutOfService = new VisualModel(
                    (cell, position, e, rectangle) => PaintGradient(e.Graphics, rectangle, Color.Gainsboro, Color.DarkGray, LinearGradientMode.Vertical, true),
                    PaintBorder, null);
            }
        }

        /// <summary>The line colours of the day cells.</summary>
        public static class Colors
        {
            public static readonly Color DayBorder = Color.Gainsboro;
            /// <summary>The line before today.</summary>
            public static readonly Color CurrentDayBorder = Color.Orange;
            public static readonly Color RoomBorder = Color.Silver;
            public static readonly Color ReservationEdge = Color.DimGray;
        }

        /// <summary>Hands a cell's painting to a method of the view.</summary>
        private class ViewVisual : IVisualModel
        {
            private readonly Action<Position, PaintEventArgs, Rectangle> _paint;
            public ViewVisual(Action<Position, PaintEventArgs, Rectangle> paint) { _paint = paint; }
            public void DrawCell(ICellVirtual cell, Position position, PaintEventArgs e, Rectangle rectangle) { _paint(position, e, rectangle); }
        }

        /// <summary>Selects days with the left button: a click selects the day, Ctrl adds it, a drag
        /// along the row selects the days passed over. The right button reports the day.</summary>
        private class SelectionBehavior : IBehaviorModel
        {
            private readonly XCalendarView _view;
            private Position _anchor = Position.Empty;
            private List<Position> _before;

            public SelectionBehavior(XCalendarView view) { _view = view; }

            public void OnMouseDown(PositionMouseEventArgs e)
            {
                if (e.MouseEventArgs.Button != MouseButtons.Left) return;
                if ((Control.ModifierKeys & Keys.Control) == 0) _view.Grid.Selection.Clear();
                _before = new List<Position>(_view.Grid.Selection);
                _anchor = e.Position;
                _view.AddToSelection(e.Position);
                _view.OnSelectionChanged();
            }

            public void OnMouseMove(PositionMouseEventArgs e)
            {
                if (e.MouseEventArgs.Button != MouseButtons.Left || _anchor.IsEmpty()) return;
                Position to = e.Grid.PositionAtPoint(e.MouseEventArgs.Location);
                if (to.IsEmpty() || to.Row != _anchor.Row || to.Column < _view.HeaderColumns) return;
                _view.Grid.Selection.Clear();
                foreach (Position p in _before) _view.Grid.Selection.Add(p);
                for (int c = Math.Min(_anchor.Column, to.Column); c <= Math.Max(_anchor.Column, to.Column); c++)
                    _view.AddToSelection(new Position(_anchor.Row, c));
                _view.OnSelectionChanged();
            }

            public void OnMouseUp(PositionMouseEventArgs e)
            {
                if (e.MouseEventArgs.Button == MouseButtons.Right)
                    _view.OnCellRightClick(e.Position);
                _anchor = Position.Empty;
            }

            public void OnMouseLeave(PositionEventArgs e) { }
            public void OnContextMenuPopUp(PositionContextMenuEventArgs e) { }
        }

        #endregion

        private static readonly Color WeekendColor = Color.FromArgb(238, 238, 245);
        private static readonly Color TodayColor = Color.FromArgb(255, 236, 170);

        private readonly CalendarGrid _grid;
        private readonly IVisualModel _headerVisual, _dayVisual, _disabledVisual;
        private readonly SelectionBehavior _selectionBehavior;
        private DaysInWeek _weekDays = DaysInWeek.All;
        private Func<Position, Color?> _headerColorInfo;

        public XCalendarView()
        {
            _headerVisual = new ViewVisual(PaintHeaderCell);
            _dayVisual = new ViewVisual(PaintDayCell);
            _disabledVisual = new VisualModel((cell, p, e, r) => PaintEmptyBackground(cell, p, e, r, SystemColors.ControlLight, SystemColors.ControlLight), PaintBorder, null);
            _selectionBehavior = new SelectionBehavior(this);
            _grid = new CalendarGrid(this) { Dock = DockStyle.Fill, FixedRows = HeaderRows, FixedColumns = HeaderColumns };
            Controls.Add(_grid);
            ColumnWidth = 30;
            RowHeight = 20;
            HeaderColumnWidth = 100;
            StartDate = DateTime.Today;
        }

        public event PaintCellDelegate AdditionalHeaderPainting;
        public event EventHandler SelectionChanged;

        public CalendarGrid Grid
        {
            get { return _grid; }
        }

        public int HeaderRows
        {
            get { return 2; }
        }

        public int HeaderColumns
        {
            get { return 1; }
        }

        /// <summary>The first day; set it before PrepareGrid, which sets it again.</summary>
        public DateTime StartDate { get; set; }

        /// <summary>The last day shown.</summary>
        public DateTime EndDate
        {
            get { return StartDate.AddDays(ColCount - 1); }
        }

        /// <summary>The number of days shown.</summary>
        public int ColCount
        {
            get { return Math.Max(0, Grid.ColumnsCount - HeaderColumns); }
        }

        /// <summary>The width of a day, applied by SizeGrid.</summary>
        public int ColumnWidth { get; set; }

        /// <summary>The height of a row, applied by SizeGrid.</summary>
        public int RowHeight { get; set; }

        /// <summary>The width of the row-name column, applied by SizeGrid.</summary>
        public int HeaderColumnWidth { get; set; }

        /// <summary>The week days; the other days are shaded as weekend.</summary>
        public DaysInWeek WeekDays
        {
            get { return _weekDays; }
            set
            {
                _weekDays = value;
                Grid.Invalidate();
            }
        }

        /// <summary>Row names to show in the designer.</summary>
        public IList<string> RoomNames
        {
            get { return new[] { "Room 1", "Room 2", "Room 3" }; }
        }

        /// <summary>Whether mouse moves over the same cell are reported too, not only the first.</summary>
        public bool EnableHighResolutionMoveEvents { get; set; }

        /// <summary>False in calendars that must not get the shared header behaviors of Models.</summary>
        protected virtual bool UsesSharedHeaderBehaviors
        {
            get { return true; }
        }

        #region Positions

        public Position PositionCellToLogical(Position cell)
        {
            return cell.IsEmpty() ? cell : new Position(cell.Row - HeaderRows, cell.Column - HeaderColumns);
        }

        public void PositionLogicalToCell(ref Position position)
        {
            if (!position.IsEmpty())
                position = new Position(position.Row + HeaderRows, position.Column + HeaderColumns);
        }

        public bool IsColumnToday(int column)
        {
            return column >= HeaderColumns && StartDate.AddDays(column - HeaderColumns).Date == DateTime.Today;
        }

        #endregion

        #region Building

        /// <summary>
        /// Builds the grid for rowCount rows and the days from start to end: the month and day
        /// headers, empty row headers and Empty day cells, sized by SizeGrid.
        /// </summary>
        public void PrepareGrid(int rowCount, DateTime startDate, DateTime endDate, int headerColumnWidth, int columnWidth)
        {
            StartDate = startDate.Date;
            int days = Math.Max(0, (endDate.Date - StartDate).Days + 1);
            int columns = days + HeaderColumns;
            Grid.Selection.Clear();
            Grid.Redim(rowCount + HeaderRows, columns);

            for (int r = 0; r < HeaderRows; r++)
                Grid.Cells[r, 0] = HeaderCell(null);
            for (int c = HeaderColumns; c < columns; c += Grid.Cells[0, c].ColumnSpan)
            {
                DateTime day = StartDate.AddDays(c - HeaderColumns);
                CalendarCell month = HeaderCell(day.ToString("MMMM yyyy"));
                month.ColumnSpan = Math.Min(DateTime.DaysInMonth(day.Year, day.Month) - day.Day + 1, columns - c);
                Grid.Cells[0, c] = month;
            }
            for (int c = HeaderColumns; c < columns; c++)
            {
                CalendarCell dayHeader = HeaderCell(StartDate.AddDays(c - HeaderColumns));
                if (UsesSharedHeaderBehaviors) dayHeader.Behaviors.Add(Models.Behavior.DateHeader);
                Grid.Cells[HeaderRows - 1, c] = dayHeader;
            }
            for (int r = HeaderRows; r < Grid.RowsCount; r++)
            {
                CalendarCell rowHeader = HeaderCell(null);
                if (UsesSharedHeaderBehaviors) rowHeader.Behaviors.Add(Models.Behavior.RowHeader);
                Grid.Cells[r, 0] = rowHeader;
                for (int c = HeaderColumns; c < columns; c++)
                {
                    CalendarCell day = new CalendarCell(this);
                    Grid.Cells[r, c] = day;
                    day.CellType = CalendarCell.Type.Empty;
                }
            }
            SizeGrid(headerColumnWidth, columnWidth);
        }

        private CalendarCell HeaderCell(object value)
        {
            return new CalendarCell(this) { Value = value, Focusable = false, VisualModel = _headerVisual };
        }

        /// <summary>Names the rows; the tooltips, when given, show over the names.</summary>
        public void PopulateRowHeaders(IList<string> names, IList<string> toolTips)
        {
            for (int i = 0; i < names.Count && i + HeaderRows < Grid.RowsCount; i++)
            {
                CalendarCell header = Grid.Cells[i + HeaderRows, 0];
                header.Value = names[i];
                if (toolTips != null && i < toolTips.Count)
                {
                    header.ToolTipText = toolTips[i];
                    header.Behaviors.Add(Models.Behavior.ToolTipText);
                }
            }
            Grid.Invalidate();
        }

        /// <summary>Sizes the name column, every day column and every row (header rows to the font).</summary>
        public void SizeGrid(int headerColumnWidth, int columnWidth)
        {
            HeaderColumnWidth = headerColumnWidth;
            ColumnWidth = columnWidth;
            for (int c = 0; c < Grid.ColumnsCount; c++)
                Grid.Columns[c].Width = c < HeaderColumns ? headerColumnWidth : columnWidth;
            for (int r = 0; r < Grid.RowsCount; r++)
                Grid.Rows[r].Height = r == 0 ? Font.Height + 6 : r < HeaderRows ? 2 * Font.Height + 6 : RowHeight;
        }

        /// <summary>Resizes one row (a cell row), as a preview while the user drags.</summary>
        public void SizeRowGrid(int height, int row)
        {
            if (row >= 0 && row < Grid.RowsCount) Grid.Rows[row].Height = height;
        }

        /// <summary>Resizes one column (a cell column), as a preview while the user drags.</summary>
        public void SizeColumnGrid(int width, int column)
        {
            if (column >= 0 && column < Grid.ColumnsCount) Grid.Columns[column].Width = width;
        }

        /// <summary>The colour of a row header cell, or null for the usual one.</summary>
        public void SetHeaderColorInfo(Func<Position, Color?> headerColorInfo)
        {
            _headerColorInfo = headerColorInfo;
            Grid.Invalidate();
        }

        /// <summary>Gives a day cell the behaviors and look of its type.</summary>
        protected virtual void ApplyCellType(CalendarCell cell, CalendarCell.Type type)
        {
            switch (type)
            {
                case CalendarCell.Type.Empty:
                    cell.VisualModel = _dayVisual;
                    cell.Behaviors.Add(_selectionBehavior);
                    break;
                case CalendarCell.Type.Reservation:
                    cell.VisualModel = _dayVisual;
                    cell.Behaviors.Add(Models.Behavior.ToolTipText);
                    break;
                case CalendarCell.Type.OutOfService:
                    cell.Focusable = false;
                    cell.ToolTipText = "Out of Service";
                    cell.VisualModel = Models.Visual.OutOfService;
                    cell.Behaviors.Add(Models.Behavior.ToolTipText);
                    break;
                default:
                    cell.Focusable = false;
                    cell.VisualModel = _disabledVisual;
                    break;
            }
        }

        #endregion

        #region Selection

        /// <summary>Whether the user may select the day cell.</summary>
        protected virtual bool CanSelect(Position cell)
        {
            CalendarCell day = Grid.Cells[cell];
            return day != null && cell.Row >= HeaderRows && cell.Column >= HeaderColumns && day.CellType == CalendarCell.Type.Empty;
        }

        /// <summary>Adds the day cell to the selection when it may be selected.</summary>
        protected virtual void AddToSelection(Position cell)
        {
            if (CanSelect(cell))
                Grid.Selection.Add(cell);
        }

        protected void OnSelectionChanged()
        {
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>Called when the right button is released over a day cell.</summary>
        protected virtual void OnCellRightClick(Position cell)
        {
        }

        /// <summary>The selected days, logical, by row then day; a spanning cell counts for each day it covers.</summary>
        public IList<SelectionCell> GetSelectionCells()
        {
            List<SelectionCell> cells = new List<SelectionCell>();
            foreach (Position p in Grid.Selection)
            {
                Cell cell = Grid.Cells[p];
                for (int k = 0; k < (cell == null ? 1 : cell.ColumnSpan); k++)
                    cells.Add(new SelectionCell(p.Row - HeaderRows, p.Column - HeaderColumns + k));
            }
            cells.Sort((a, b) => a.Row != b.Row ? a.Row.CompareTo(b.Row) : a.Col.CompareTo(b.Col));
            return cells;
        }

        /// <summary>The selected days as runs of consecutive days per row, by row then first day.</summary>
        public IList<SelectionRowRange> GetSelectionRowRanges()
        {
            List<SelectionRowRange> ranges = new List<SelectionRowRange>();
            SelectionRowRange open = null;
            foreach (SelectionCell cell in GetSelectionCells())
            {
                if (open != null && open.Row == cell.Row && open.Col1 + 1 >= cell.Col)
                {
                    open = new SelectionRowRange(open.Row, open.Col0, Math.Max(open.Col1, cell.Col));
                    ranges[ranges.Count - 1] = open;
                }
                else
                {
                    open = new SelectionRowRange(cell.Row, cell.Col, cell.Col);
                    ranges.Add(open);
                }
            }
            return ranges;
        }

        #endregion

        #region Painting

        private bool IsWeekend(DateTime day)
        {
            return !day.DayOfWeek.IsDayOfWeekInDaysInWeek(WeekDays);
        }

        /// <summary>Paints the header cells: months, days (then AdditionalHeaderPainting), row names.</summary>
        protected virtual void PaintHeaderCell(Position position, PaintEventArgs e, Rectangle rectangle)
        {
            Cell cell = Grid.Cells[position];
            Color back = SystemColors.Control;
            if (position.Column < HeaderColumns && position.Row >= HeaderRows && _headerColorInfo != null)
                back = _headerColorInfo(position) ?? back;
            string text = cell == null || cell.Value == null ? null : cell.Value.ToString();
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.Left;
            if (position.Row == HeaderRows - 1 && position.Column >= HeaderColumns)
            {
                DateTime day = StartDate.AddDays(position.Column - HeaderColumns);
                back = IsColumnToday(position.Column) ? TodayColor : IsWeekend(day) ? WeekendColor : back;
                text = day.ToString("ddd") + "\n" + day.Day;
                flags = TextFormatFlags.Top | TextFormatFlags.HorizontalCenter;
            }
            PaintEmptyBackground(cell, position, e, rectangle, back, back);
            if (position.Row == HeaderRows - 1 && position.Column >= HeaderColumns && AdditionalHeaderPainting != null)
                AdditionalHeaderPainting(cell, position, e, rectangle);
            if (text != null)
                TextRenderer.DrawText(e.Graphics, text, Font, Rectangle.Inflate(rectangle, -3, 0), ForeColor, flags);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
        }

        /// <summary>Paints a day cell: highlighted when selected, shaded on weekends.</summary>
        protected virtual void PaintDayCell(Position position, PaintEventArgs e, Rectangle rectangle)
        {
            Color back = Grid.Selection.Contains(position) ? SystemColors.Highlight
                : IsWeekend(StartDate.AddDays(position.Column - HeaderColumns)) ? WeekendColor : Color.White;
            PaintEmptyBackground(null, position, e, rectangle, back, back);
            PaintBorder(null, position, e, rectangle);
        }

        public static void PaintEmptyBackground(ICellVirtual cell, Position position, PaintEventArgs e, Rectangle rectangle)
        {
            PaintEmptyBackground(cell, position, e, rectangle, Color.White, Color.White);
        }

        /// <summary>Fills the rectangle, fading from the back colour at the top to the fore colour.</summary>
        public static void PaintEmptyBackground(ICellVirtual cell, Position position, PaintEventArgs e, Rectangle rectangle, Color backColor, Color foreColor)
        {
            PaintGradient(e.Graphics, rectangle, backColor, foreColor, LinearGradientMode.Vertical, false);
        }

        /// <summary>Draws the day's right and bottom lines.</summary>
        public static void PaintBorder(ICellVirtual cell, Position position, PaintEventArgs e, Rectangle rectangle)
        {
            using (Pen day = new Pen(Colors.DayBorder), room = new Pen(Colors.RoomBorder))
            {
                e.Graphics.DrawLine(day, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
                e.Graphics.DrawLine(room, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
            }
        }

        public static void PaintVGradient(Graphics graphics, Rectangle rectangle, Color top, Color bottom)
        {
            PaintGradient(graphics, rectangle, top, bottom, LinearGradientMode.Vertical, false);
        }

        /// <summary>Fills the rectangle with the gradient, then, when hatched, lays a gray diagonal
        /// hatch over it (the out-of-service mark).</summary>
        public static void PaintGradient(Graphics graphics, Rectangle rectangle, Color color1, Color color2, LinearGradientMode mode, bool hatched)
        {
            if (rectangle.Width <= 0 || rectangle.Height <= 0) return;
            if (color1 == color2)
            {
                using (Brush brush = new SolidBrush(color1))
                    graphics.FillRectangle(brush, rectangle);
            }
            else
            {
                using (Brush brush = new LinearGradientBrush(rectangle, color1, color2, mode))
                    graphics.FillRectangle(brush, rectangle);
            }
            if (hatched)
            {
                using (Brush hatch = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(128, Color.Gray), Color.Transparent))
                    graphics.FillRectangle(hatch, rectangle);
            }
        }

        #endregion
    }
}

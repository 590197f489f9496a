// Stands in for SourceGrid 2.x's Grid (SourceGrid2.dll, not on NuGet): a scrollable, owner-painted
// grid of Cells.Real.Cell with fixed header rows and columns, column spans, a selection, tooltips and
// cell context menus, with the members that Norvedex.Pms.UI.Win's calendar grids and the client call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.BehaviorModels;
using Cell = SourceGrid2.Cells.Real.Cell;

namespace SourceGrid2
{
    public class Grid : Control
    {
        private readonly HScrollBar _hScroll = new HScrollBar();
        private readonly VScrollBar _vScroll = new VScrollBar();
        private readonly ToolTip _toolTip = new ToolTip();
        private Cell[,] _cells = new Cell[0, 0];
        private Position _mouseDownPosition = Position.Empty;
        private Position _lastMovePosition = Position.Empty;

        public Grid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Rows = new GridRows(this);
            Columns = new GridColumns(this);
            Cells = new GridCells(this);
            Selection = new GridSelection(this);
            BackColor = SystemColors.Window;
            _hScroll.Dock = DockStyle.Bottom;
            _vScroll.Dock = DockStyle.Right;
            _hScroll.Scroll += delegate { Invalidate(); };
            _vScroll.Scroll += delegate { Invalidate(); };
            _hScroll.ValueChanged += delegate { Invalidate(); };
            _vScroll.ValueChanged += delegate { Invalidate(); };
            Controls.Add(_hScroll);
            Controls.Add(_vScroll);
        }

        #region Layout

        public GridRows Rows { get; private set; }
        public GridColumns Columns { get; private set; }
        public GridCells Cells { get; private set; }
        public GridSelection Selection { get; private set; }

        /// <summary>Rows at the top that do not scroll vertically.</summary>
        public int FixedRows { get; set; }

        /// <summary>Columns at the left that do not scroll horizontally.</summary>
        public int FixedColumns { get; set; }

        public ContextMenuStyle ContextMenuStyle { get; set; }

        public int RowsCount
        {
            get { return Rows.Count; }
            set { Redim(value, ColumnsCount); }
        }

        public int ColumnsCount
        {
            get { return Columns.Count; }
            set { Redim(RowsCount, value); }
        }

        /// <summary>Resizes the grid, keeping the cells that still fit.</summary>
        public void Redim(int rows, int columns)
        {
            Cell[,] cells = new Cell[rows, columns];
            for (int r = 0; r < Math.Min(rows, _cells.GetLength(0)); r++)
                for (int c = 0; c < Math.Min(columns, _cells.GetLength(1)); c++)
                    cells[r, c] = _cells[r, c];
            _cells = cells;
            Rows.Resize(rows);
            Columns.Resize(columns);
            Selection.Clear();
            UpdateScrollBars();
        }

        internal Cell GetCell(int row, int column)
        {
            return row >= 0 && column >= 0 && row < _cells.GetLength(0) && column < _cells.GetLength(1) ? _cells[row, column] : null;
        }

        internal void SetCell(int row, int column, Cell cell)
        {
            _cells[row, column] = cell;
            Invalidate();
        }

        private int FixedWidth { get { return Columns.Count == 0 || FixedColumns == 0 ? 0 : Columns[Math.Min(FixedColumns, Columns.Count) - 1].Right; } }
        private int FixedHeight { get { return Rows.Count == 0 || FixedRows == 0 ? 0 : Rows[Math.Min(FixedRows, Rows.Count) - 1].Bottom; } }
        private int TotalWidth { get { return Columns.Count == 0 ? 0 : Columns[Columns.Count - 1].Right; } }
        private int TotalHeight { get { return Rows.Count == 0 ? 0 : Rows[Rows.Count - 1].Bottom; } }

        /// <summary>The client area without the scroll bars.</summary>
        private Rectangle DisplayArea
        {
            get
            {
                return new Rectangle(0, 0, ClientSize.Width - (_vScroll.Visible ? _vScroll.Width : 0),
                                     ClientSize.Height - (_hScroll.Visible ? _hScroll.Height : 0));
            }
        }

        internal void UpdateScrollBars()
        {
            bool h = TotalWidth > ClientSize.Width, v = TotalHeight > ClientSize.Height;
            h = h || (v && TotalWidth > ClientSize.Width - _vScroll.Width);
            v = v || (h && TotalHeight > ClientSize.Height - _hScroll.Height);
            _hScroll.Visible = h;
            _vScroll.Visible = v;
            Rectangle area = DisplayArea;
            SetScrollRange(_hScroll, h ? TotalWidth - FixedWidth : 0, Math.Max(1, area.Width - FixedWidth), Columns.Count > FixedColumns ? Columns[Columns.Count - 1].Width : 1);
            SetScrollRange(_vScroll, v ? TotalHeight - FixedHeight : 0, Math.Max(1, area.Height - FixedHeight), Rows.Count > FixedRows ? Rows[Rows.Count - 1].Height : 1);
            Invalidate();
        }

        private static void SetScrollRange(ScrollBar bar, int content, int page, int line)
        {
            bar.Minimum = 0;
            bar.Maximum = Math.Max(0, content - 1);
            bar.LargeChange = page;
            bar.SmallChange = Math.Max(1, line);
            bar.Value = Math.Max(0, Math.Min(bar.Value, MaxScroll(bar)));
        }

        private static int MaxScroll(ScrollBar bar)
        {
            return Math.Max(0, bar.Maximum - bar.LargeChange + 1);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        #endregion

        #region Scrolling

        /// <summary>The scroll offset: zero or negative, as the distance the content has moved.</summary>
        public Point CustomScrollPosition
        {
            get { return new Point(-_hScroll.Value, -_vScroll.Value); }
            set
            {
                _hScroll.Value = Math.Max(0, Math.Min(-value.X, MaxScroll(_hScroll)));
                _vScroll.Value = Math.Max(0, Math.Min(-value.Y, MaxScroll(_vScroll)));
                Invalidate();
            }
        }

        public Point CurrentPosition
        {
            get { return CustomScrollPosition; }
        }

        public void CustomScrollLineLeft()
        {
            _hScroll.Value = Math.Max(0, _hScroll.Value - _hScroll.SmallChange);
        }

        /// <summary>Scrolls as little as needed to bring the cell into view.</summary>
        public void ShowCell(Position position)
        {
            if (position.IsEmpty() || position.Row >= Rows.Count || position.Column >= Columns.Count)
                return;
            Rectangle area = DisplayArea;
            if (position.Column >= FixedColumns)
            {
                int left = Columns[position.Column].Left - FixedWidth, right = Columns[position.Column].Right - FixedWidth;
                int view = area.Width - FixedWidth;
                if (left < _hScroll.Value) _hScroll.Value = Math.Min(left, MaxScroll(_hScroll));
                else if (right > _hScroll.Value + view) _hScroll.Value = Math.Max(0, Math.Min(right - view, MaxScroll(_hScroll)));
            }
            if (position.Row >= FixedRows)
            {
                int top = Rows[position.Row].Top - FixedHeight, bottom = Rows[position.Row].Bottom - FixedHeight;
                int view = area.Height - FixedHeight;
                if (top < _vScroll.Value) _vScroll.Value = Math.Min(top, MaxScroll(_vScroll));
                else if (bottom > _vScroll.Value + view) _vScroll.Value = Math.Max(0, Math.Min(bottom - view, MaxScroll(_vScroll)));
            }
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollBar bar = _vScroll.Visible ? (ScrollBar)_vScroll : _hScroll;
            bar.Value = Math.Max(0, Math.Min(bar.Value - Math.Sign(e.Delta) * bar.SmallChange * 3, MaxScroll(bar)));
        }

        #endregion

        #region Geometry

        /// <summary>Turns a point of the control into the grid's own coordinates: the scroll offset is
        /// added outside the fixed rows and columns.</summary>
        public Point PointRelativeToAbsolute(Point point)
        {
            return new Point(point.X < FixedWidth ? point.X : point.X + _hScroll.Value,
                             point.Y < FixedHeight ? point.Y : point.Y + _vScroll.Value);
        }

        /// <summary>The cell under a point of the control, or Position.Empty.</summary>
        public Position PositionAtPoint(Point point)
        {
            if (!DisplayArea.Contains(point)) return Position.Empty;
            Point abs = PointRelativeToAbsolute(point);
            int row = Rows.IndexAt(abs.Y), column = Columns.IndexAt(abs.X);
            if (row < 0 || column < 0) return Position.Empty;
            // A point on a cell covered by a span belongs to the spanning cell.
            for (int c = column; c >= 0; c--)
            {
                Cell cell = GetCell(row, c);
                if (cell != null && c + cell.ColumnSpan > column) return new Position(row, c);
            }
            return new Position(row, column);
        }

        /// <summary>Where the cell is drawn in the control, span included.</summary>
        internal Rectangle DisplayRectangle(int row, int column, int span)
        {
            int right = Columns[Math.Min(Columns.Count - 1, column + span - 1)].Right;
            Rectangle r = new Rectangle(Columns[column].Left, Rows[row].Top, right - Columns[column].Left, Rows[row].Height);
            if (column >= FixedColumns) r.X -= _hScroll.Value;
            if (row >= FixedRows) r.Y -= _vScroll.Value;
            return r;
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle area = DisplayArea;
            int fw = Math.Min(FixedWidth, area.Width), fh = Math.Min(FixedHeight, area.Height);
            // Scrolling cells first, then the fixed bands over them, the corner last.
            PaintRegion(e, Rectangle.FromLTRB(fw, fh, area.Right, area.Bottom), FixedRows, Rows.Count, FixedColumns, Columns.Count);
            PaintRegion(e, Rectangle.FromLTRB(fw, 0, area.Right, fh), 0, FixedRows, FixedColumns, Columns.Count);
            PaintRegion(e, Rectangle.FromLTRB(0, fh, fw, area.Bottom), FixedRows, Rows.Count, 0, FixedColumns);
            PaintRegion(e, Rectangle.FromLTRB(0, 0, fw, fh), 0, FixedRows, 0, FixedColumns);
        }

        private void PaintRegion(PaintEventArgs e, Rectangle region, int row0, int row1, int col0, int col1)
        {
            if (region.Width <= 0 || region.Height <= 0) return;
            Rectangle clip = Rectangle.Intersect(region, e.ClipRectangle);
            if (clip.IsEmpty) return;
            e.Graphics.SetClip(clip);
            for (int r = Math.Max(0, row0); r < Math.Min(row1, Rows.Count); r++)
            {
                int c = Math.Max(0, col0);
                while (c < Math.Min(col1, Columns.Count))
                {
                    Cell cell = GetCell(r, c);
                    int span = cell == null ? 1 : Math.Min(cell.ColumnSpan, col1 - c);
                    Rectangle rect = DisplayRectangle(r, c, span);
                    if (rect.Bottom >= clip.Top && rect.Top <= clip.Bottom && rect.Right >= clip.Left && rect.Left <= clip.Right)
                        PaintCell(e, cell, new Position(r, c), rect);
                    c += span;
                }
            }
            e.Graphics.ResetClip();
        }

        private void PaintCell(PaintEventArgs e, Cell cell, Position position, Rectangle rect)
        {
            if (cell != null && cell.VisualModel != null)
            {
                cell.VisualModel.DrawCell(cell, position, e, rect);
                return;
            }
            bool header = position.Row < FixedRows || position.Column < FixedColumns;
            using (Brush back = new SolidBrush(header ? SystemColors.Control : Selection.Contains(position) ? SystemColors.Highlight : BackColor))
                e.Graphics.FillRectangle(back, rect);
            if (cell != null && cell.Value != null)
                TextRenderer.DrawText(e.Graphics, cell.Value.ToString(), Font, rect, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
        }

        #endregion

        #region Mouse and behaviors

        public Cursor GridCursor
        {
            get { return Cursor; }
            set { Cursor = value; }
        }

        /// <summary>The tooltip shown over the grid; null or empty hides it.</summary>
        public string ToolTipText
        {
            get { return _toolTip.GetToolTip(this); }
            set
            {
                if (ToolTipText != (value ?? ""))
                    _toolTip.SetToolTip(this, value ?? "");
            }
        }

        private IEnumerable<IBehaviorModel> BehaviorsAt(Position position)
        {
            Cell cell = position.IsEmpty() ? null : GetCell(position.Row, position.Column);
            return cell == null ? new IBehaviorModel[0] : cell.Behaviors.ToArray();
        }

        private PositionMouseEventArgs MouseArgs(Position position, MouseEventArgs e)
        {
            return new PositionMouseEventArgs(position, position.IsEmpty() ? null : GetCell(position.Row, position.Column), this, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            _mouseDownPosition = PositionAtPoint(e.Location);
            foreach (IBehaviorModel b in BehaviorsAt(_mouseDownPosition))
                b.OnMouseDown(MouseArgs(_mouseDownPosition, e));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Position position = e.Button != MouseButtons.None && !_mouseDownPosition.IsEmpty() ? _mouseDownPosition : PositionAtPoint(e.Location);
            if (position != _lastMovePosition)
            {
                LeaveCell();
                _lastMovePosition = position;
            }
            foreach (IBehaviorModel b in BehaviorsAt(position))
                b.OnMouseMove(MouseArgs(position, e));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Position position = _mouseDownPosition.IsEmpty() ? PositionAtPoint(e.Location) : _mouseDownPosition;
            _mouseDownPosition = Position.Empty;
            foreach (IBehaviorModel b in BehaviorsAt(position))
                b.OnMouseUp(MouseArgs(position, e));
            if (e.Button == MouseButtons.Right && ContextMenuStyle == ContextMenuStyle.CellContextMenu)
                ShowCellContextMenu(PositionAtPoint(e.Location), e.Location);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            LeaveCell();
            _lastMovePosition = Position.Empty;
        }

        private void LeaveCell()
        {
            if (_lastMovePosition.IsEmpty()) return;
            PositionEventArgs args = new PositionEventArgs(_lastMovePosition, GetCell(_lastMovePosition.Row, _lastMovePosition.Column), this);
            foreach (IBehaviorModel b in BehaviorsAt(_lastMovePosition))
                b.OnMouseLeave(args);
        }

        private void ShowCellContextMenu(Position position, Point location)
        {
            if (position.IsEmpty()) return;
            PositionContextMenuEventArgs args = new PositionContextMenuEventArgs(position, GetCell(position.Row, position.Column), this);
            foreach (IBehaviorModel b in BehaviorsAt(position))
                b.OnContextMenuPopUp(args);
            if (args.ContextMenu.Count > 0)
                new System.Windows.Forms.ContextMenu(args.ContextMenu.ToArray()).Show(this, location);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing) _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>The cells of a grid, by row and column.</summary>
    public class GridCells
    {
        private readonly Grid _grid;
        internal GridCells(Grid grid) { _grid = grid; }

        public Cell this[int row, int column]
        {
            get { return _grid.GetCell(row, column); }
            set { _grid.SetCell(row, column, value); }
        }

        public Cell this[Position position]
        {
            get { return this[position.Row, position.Column]; }
            set { this[position.Row, position.Column] = value; }
        }
    }

    /// <summary>One row or column: its size, and its offset from the grid's top or left.</summary>
    public class GridLine
    {
        internal int Offset;
        internal int Size;
        internal GridLine(int size) { Size = size; }
    }

    public class GridRow : GridLine
    {
        private readonly GridRows _rows;
        internal GridRow(GridRows rows, int height) : base(height) { _rows = rows; }
        public int Top { get { return Offset; } }
        public int Bottom { get { return Offset + Size; } }
        public int Height { get { return Size; } set { Size = Math.Max(0, value); _rows.Relayout(); } }
    }

    public class GridColumn : GridLine
    {
        private readonly GridColumns _columns;
        internal GridColumn(GridColumns columns, int width) : base(width) { _columns = columns; }
        public int Left { get { return Offset; } }
        public int Right { get { return Offset + Size; } }
        public int Width { get { return Size; } set { Size = Math.Max(0, value); _columns.Relayout(); } }
    }

    public abstract class GridLines<T> where T : GridLine
    {
        protected readonly Grid Grid;
        private readonly List<T> _lines = new List<T>();
        protected GridLines(Grid grid) { Grid = grid; }
        protected abstract T Create();

        public int Count { get { return _lines.Count; } }
        public T this[int index] { get { return _lines[index]; } }

        internal void Resize(int count)
        {
            while (_lines.Count > count) _lines.RemoveAt(_lines.Count - 1);
            while (_lines.Count < count) _lines.Add(Create());
            Relayout();
        }

        internal void Relayout()
        {
            int offset = 0;
            foreach (T line in _lines)
            {
                line.Offset = offset;
                offset += line.Size;
            }
            Grid.UpdateScrollBars();
        }

        /// <summary>The line at an offset in grid coordinates, or -1.</summary>
        internal int IndexAt(int offset)
        {
            for (int i = 0; i < _lines.Count; i++)
                if (offset >= _lines[i].Offset && offset < _lines[i].Offset + _lines[i].Size) return i;
            return -1;
        }
    }

    public class GridRows : GridLines<GridRow>
    {
        internal GridRows(Grid grid) : base(grid) { }
        protected override GridRow Create() { return new GridRow(this, 20); }
    }

    public class GridColumns : GridLines<GridColumn>
    {
        internal GridColumns(Grid grid) : base(grid) { }
        protected override GridColumn Create() { return new GridColumn(this, 50); }
    }

    /// <summary>The selected cells. With ConstrainToRow, AddRange keeps a range within its first row.</summary>
    public class GridSelection : IEnumerable<Position>
    {
        private readonly Grid _grid;
        private readonly HashSet<Position> _positions = new HashSet<Position>();
        internal GridSelection(Grid grid) { _grid = grid; }

        public bool ConstrainToRow { get; set; }
        public event EventHandler SelectionChange;
        public int Count { get { return _positions.Count; } }

        public bool Contains(Position position) { return _positions.Contains(position); }

        public void Add(Position position)
        {
            if (_positions.Add(position)) Changed();
        }

        public void Remove(Position position)
        {
            if (_positions.Remove(position)) Changed();
        }

        /// <summary>Adds every cell of the rectangle between two cells, or only those in the first
        /// cell's row when ConstrainToRow is set.</summary>
        public void AddRange(Position from, Position to)
        {
            int row1 = ConstrainToRow ? from.Row : to.Row;
            bool added = false;
            for (int r = Math.Min(from.Row, row1); r <= Math.Max(from.Row, row1); r++)
                for (int c = Math.Min(from.Column, to.Column); c <= Math.Max(from.Column, to.Column); c++)
                    added |= _positions.Add(new Position(r, c));
            if (added) Changed();
        }

        public void Clear()
        {
            if (_positions.Count == 0) return;
            _positions.Clear();
            Changed();
        }

        private void Changed()
        {
            _grid.Invalidate();
            if (SelectionChange != null) SelectionChange(_grid, EventArgs.Empty);
        }

        public IEnumerator<Position> GetEnumerator() { return _positions.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

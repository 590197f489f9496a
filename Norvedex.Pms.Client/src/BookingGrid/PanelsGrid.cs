/*
 * Draws a scrollable grid into an off-screen buffer and shows that buffer as the control's
 * background. The grid has one fixed header row and one row for each visible room. PrePaint draws
 * each row that falls in the scroll window into its own bitmap and stacks those bitmaps in the
 * buffer, then draws the header last so it stays on top. The row under the mouse is added as a
 * real child control at its drawn position so it can respond to input, and CleanUpFormer removes
 * it again. A single currency text box sits over a cell while that cell is edited, and ApplyEdit
 * writes its value back. CreatePanel must run before SetupScrolls or the parameterless PrePaint,
 * because both use columnRow and panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Windows.Forms;
using System.Drawing;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using System.Drawing.Drawing2D;

namespace Norvedex.Pms.Client.BookingGrid
{
    public partial class PanelsGrid : UserControl
    {
        /// <summary>
        /// Off-screen image of the whole visible grid. The PrePaint methods draw into it and
        /// OnPaintBackground renders it; ReSizeBuffer replaces it when the size changes.
        /// </summary>
        BufferedGraphics _myBuffer;
        /// <summary>
        /// One text box is reused for every cell edit and is moved over whichever cell is being
        /// edited.
        /// </summary>
        private XCurrencyMaskTextBox _editTextBox;
        /// <summary>
        /// Cell whose value the text box is editing, or null when no edit is open; ApplyEdit and
        /// Escape set it back to null.
        /// </summary>
        private EditCell _editedcell;
        private HScrollBar _HScroll;
        private VScrollBar _VScroll;

        /// <summary>
        /// Pixel offsets of the scrolled content. A row's on-screen Y is its RowLocation.Y minus
        /// _VScrollValue.
        /// </summary>
        protected int _HScrollValue = 0;
        protected int _VScrollValue = 0;
        /// <summary>
        /// Thickness of each scroll bar: 18 while the bar is shown, otherwise 0. It is subtracted
        /// from the control size to get the visible area.
        /// </summary>
        protected int _HScrollSize = 0;
        protected int _VScrollSize = 0;

        /// <summary>
        /// Total content height, made of the header height plus the height of every row in panels.
        /// </summary>
        private int _panelHeight = 0;

        /// <summary>
        /// Header row. It is also panels[0], and PrePaint draws it last so it stays fixed at the
        /// top.
        /// </summary>
        private ColumnRow columnRow;
        private List<BaseRow> panels;
        private bool _showPackages;

        /// <summary>
        /// False while CreatePanel is rebuilding the rows, so CleanUpFormer does not repaint or
        /// remove a half-built row.
        /// </summary>
        private bool panelCreated = false;

        public PanelsGrid()
        {
            BufferedGraphicsContext currentContext = BufferedGraphicsManager.Current;
            // The buffer is sized to the display rectangle at construction time; OnResize
            // reallocates it at the new size.
            _myBuffer = currentContext.Allocate(this.CreateGraphics(),
                this.DisplayRectangle);
            _myBuffer.Graphics.Clear(this.BackColor);
            _editTextBox = new XCurrencyMaskTextBox();
            _editTextBox.KeyDown += new KeyEventHandler(_editTextBox_KeyDown);
            _editTextBox.Visible = false;
        }

        public override bool AutoScroll
        {
            get { return false; }
            set
            {
                if (value)
                {
                    // Only false is accepted, because the grid positions its own scroll bars and
                    // offsets.
                    throw new Exception("Auto Scroll not supported in this control");
                }
                base.AutoScroll = false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // Any open edit is committed and the hovered row removed before the layout changes,
            // because both are positioned for the old size.
            ApplyEdit();
            if (_editTextBox.Visible)
            {
                _editTextBox.Visible = false;
            }
            this.CleanUpFormer();
            
            base.OnResize(e);
            
            // panels is null until CreatePanel runs, and SetupScrolls reads columnRow without a
            // null check.
            if (panels != null)
            {
                this.SetupScrolls();
            }
            ReSizeBuffer();
        }

        public bool EnableEditMode
        {
            // AvailableEdit is a static member of EditCell, so this setting applies to every
            // EditCell, not only to the cells of this grid.
            get { return EditCell.AvailableEdit; }
            set
            {
                EditCell.AvailableEdit = value;
                if (!value && _editTextBox.Visible)
                {
                    ApplyEdit();
                    _editTextBox.Visible = false;
                }
            }
        }
        
        /// <summary>
        /// True while the text box is open. OnMouseMove keeps the hovered row in place, and
        /// OnMouseDown commits the edit.
        /// </summary>
        protected bool Editing { get; set; }
        
        private void ResizePanels(int width, int height)
        {
            // When the content no longer fills the view past the current offset, the offset is
            // pulled back. Example: RowWidth 1000, width 600, offset 500 and _HScrollSize 18 give
            // 1100 > 1000, so the offset drops by Min(100, 482) = 100 to 400.
            if (columnRow.RowWidth < _HScrollValue + width && _HScrollValue > 0)
            {
                _HScrollValue -= Math.Min(_HScrollValue + width - columnRow.RowWidth, _HScrollValue - _HScrollSize);
            }
            if (_panelHeight < _VScrollValue + height && _VScrollValue > 0)
            {
                _VScrollValue -= Math.Min(_VScrollValue + height - _panelHeight, _VScrollValue - _VScrollSize);
            }
            foreach (BaseRow row in panels)
            {
                // Only rows whose visible width changed are measured again.
                if (row.VisibleWidth != width)
                {
                    row.VisibleWidth = width;
                    row.MeassureArrangements();
                }
            }
        }

        private void Scrolled()
        {
            // Scrolling moves every row on screen, so the edit is committed and the hovered row,
            // which was placed for the old offset, is removed before the buffer is redrawn.
            ApplyEdit();
            if (_editTextBox.Visible)
            {
                _editTextBox.Visible = false;
            }
            this.CleanUpFormer();
            if (panels != null)
            {
                this.PrePaint();
            }
            this.Invalidate();
        }

        private void ReSizeBuffer()
        {
            BufferedGraphicsContext currentContext = BufferedGraphicsManager.Current;
            if (_myBuffer != null)
            {
                // The old buffer is disposed before a new one is allocated at the current
                // DisplayRectangle.
                _myBuffer.Dispose();  
            }
            _myBuffer = currentContext.Allocate(this.CreateGraphics(),
                    this.DisplayRectangle);
            _myBuffer.Graphics.Clear(this.BackColor);

            if (panels != null)
            {
                PrePaint();
            }
            this.Invalidate();
        }

        public int Days { get; set; }

        public bool ShowPackages
        {
            get { return _showPackages; }
            set
            {
                if (_editTextBox.Visible)
                {
                    ApplyEdit();
                    _editTextBox.Visible = false;
                }
                _showPackages = value;
                if (panels != null)
                {
                    CleanUpFormer();
                    // The vertical position is kept as a fraction of the content height. Example:
                    // offset 300 of 1200 gives 0.25; if the new height is 1600, the bar is set to
                    // 400.
                    double ratio = (double)_VScrollValue / (double)_panelHeight;
                    // Row heights change with ShowPackages, so the rows are stacked again starting
                    // just below the header.
                    _panelHeight = columnRow.Height;
                    foreach (BaseRow row in panels)
                    {
                        if (row is PanelRow)
                        {
                            ((PanelRow)row).ShowPackages = value;
                            row.RowLocation = new Point(0, _panelHeight);
                            _panelHeight += row.Height;
                        }
                    }
                    if (panels != null)
                    {
                        this.SetupScrolls();
                        if (_VScroll != null)
                        {
                            // Setting Value raises ValueChanged when the value differs, and the
                            // handler clamps and stores _VScrollValue.
                            _VScroll.Value = (int)(ratio * (double)_panelHeight);
                        }
                        this.PrePaint();
                    }
                    this.Invalidate();
                }
            }
        }

        public int CellWidth
        {
            get { return BaseCell.CELLSWIDTH; }
            set 
            {
                // Out-of-range values are ignored. The width is a static member of BaseCell and is
                // shared by all cells.
                if (value >= 70 && value <= 100)
                {
                    BaseCell.CELLSWIDTH = value;
                }
            }
        }

        public int CellHeight
        {
            get { return BaseCell.CELLSHEIGHT; }
            set {
                // Only heights from 25 to 50 are stored; any other value leaves the current height
                // in place.
                if (value >= 25 && value <= 50)
                {
                    BaseCell.CELLSHEIGHT = value;
                }
            }
        }

        public void CreatePanel(ColumnRowInfo column, List<RoomRowInfo> rooms)
        {
            panelCreated = false;
            // Resets the offsets and clears the child controls and the buffer before the new rows
            // are built.
            CleanUP();
            panels = new List<BaseRow>();
            columnRow = new ColumnRow(0);
            columnRow.StartDate = DateTime.Now;
            columnRow.GenerateHeaderData(column);
            columnRow.MeassureArrangements();
            
            _panelHeight = 0;
            columnRow.RowLocation = new Point(0, _panelHeight);
            panels.Add(columnRow);
            // Content height starts with the header, and each visible room row is stacked below
            // it.
            _panelHeight += columnRow.Height;
            for (int index = 0; index < rooms.Count; index++)
            {
                // Row numbers start at 1 because position 0 belongs to the header.
                PanelRow row = new PanelRow(index + 1);

                row.TurnOff += new ComboBoxCell.TurnRowOff(showPanel1_TurnOff);
                row.GenerateRowData(rooms[index]);
                row.MeassureArrangements();
                row.RowLocation = new Point(0, _panelHeight);

                row.RowSelectionChanged += new PanelRow.RowSelection(showPanel1_RowSelectionChanged);
                row.CellEdited += new EditCell.EditCellCommand(showPanel1_CellEdited);
                // Hidden rooms are not added to panels, and their height is not added to
                // _panelHeight, so the scroll extent leaves them out.
                if (rooms[index].Visible)
                {
                    panels.Add(row);
                    _panelHeight += row.Height;
                }
            }
            // Scroll bars can only be sized once _panelHeight holds its final value.
            this.SetupScrolls();
            panelCreated = true;
        }

        void showPanel1_TurnOff()
        {
            // Removes the hovered row when the row reports that it has turned off.
            this.CleanUpFormer();
        }

        public void ShowGrid()
        {
            this.PrePaint();
            this.Invalidate();
        }

        private void CleanUP()
        {
            _VScrollValue = 0;
            _HScrollValue = 0;
            _panelHeight = 0;
            _showPackages = false;
            columnRow = null;
            panels = null;
            this.Controls.Clear();
            // Resetting _HScrollValue, _VScrollValue and _panelHeight here means ReSizeBuffer,
            // with panels null, only clears the buffer and invalidates.
            GC.Collect();
            ReSizeBuffer();
        }

        void showPanel1_CellEdited(EditCell cell)
        {
            // Commits any earlier edit before a new one opens.
            ApplyEdit();
            PrePaint();
            if (cell != null)
            {
                // Converts the cell position to this control's client coordinates by way of screen
                // coordinates.
                Point screenPoint = cell.PointToScreen(cell.Location);
                Point point = this.PointToClient(screenPoint);
                _editTextBox.Width = _editTextBox.Width > cell.Width ? cell.Width - 10 : _editTextBox.Width;
                // The Y position centres the box vertically. Example: a 30px cell and a 20px box
                // place the box 5px below the cell top.
                _editTextBox.Location = new Point((point.X + cell.Width - _editTextBox.Width) / 2, point.Y + (cell.Height - _editTextBox.Height) / 2);
                _editTextBox.Amount = cell.Text;
                cell.Editing = true;
                _editedcell = cell;
                _editTextBox.Visible = true;
                
                this.Controls.Add(_editTextBox);
                // Child index 0 is the front of the z-order, so the box draws above the hovered
                // row that holds the cell.
                this.Controls.SetChildIndex(_editTextBox, 0);
                _editTextBox.Focus();
                _editTextBox.SelectAll();
                Editing = true;
            }
            else
            {
                _editTextBox.Visible = false;
            }
        }

        public void ApplyEdit()
        {
            // Does nothing unless a cell is being edited. Does not repaint; callers run PrePaint
            // afterwards.
            decimal value = _editTextBox.InstantValue;
            if (_editedcell != null)
            {
                // Stored as current-culture currency with two decimals, so 12.5 becomes "$12.50"
                // under en-US.
                _editedcell.Text = value.ToString("C2");
                _editedcell.Editing = false;
                _editedcell = null;
                this.Editing = false;
            }
        }

        void _editTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    ApplyEdit();
                    PrePaint();
                    _editTextBox.Visible = false;
                    break;
                case Keys.Escape:
                    // Escape closes the edit without writing the typed value to the cell.
                    if (_editedcell != null)
                    {
                        _editedcell.Editing = false;
                        _editedcell = null;
                        this.Editing = false;
                    }
                    _editTextBox.Visible = false;
                    break;
            }
        }

        public void SetupScrolls()
        {
            // A bar is shown only when the content is larger than the control. Example: RowWidth
            // 1200 in a 900px-wide control gives an 18px horizontal bar.
            _HScrollSize = columnRow.RowWidth > this.Size.Width ? 18 : 0;
            _VScrollSize = _panelHeight > this.Size.Height ? 18 : 0;
            
            if (_HScrollSize > 0)
            {
                SetupHScroll();
            }
            else
            {
                this.Controls.Remove(_HScroll);
            }

            if (_VScrollSize > 0)
            {
                SetupVScroll();
            }
            else
            {
                this.Controls.Remove(_VScroll);
            }
            // A border is shown only while at least one scroll bar is visible.
            this.BorderStyle = _HScrollSize > 0 || _VScrollSize > 0 ? BorderStyle.FixedSingle : BorderStyle.None;
            // Rows are laid out to the width that is left once the vertical bar is taken out.
            ResizePanels(this.Size.Width - _VScrollSize, this.Size.Height);
        }

        /// <summary>
        /// The bar is recreated each time, and the stored scroll offset carries the position
        /// over to the new bar.
        /// </summary>
        private void SetupHScroll()
        {
            double? ratio = null;
            
            if (_HScroll != null)
            {
                // ratio is only non-null when a previous bar existed, and the later check on
                // HasValue relies on that.
                ratio = Math.Min((double)_HScroll.Value / (double)_HScroll.LargeChange, 1);
                this.Controls.Remove(_HScroll);  
                _HScroll.Dispose();
            }

            _HScroll = new HScrollBar();
            _HScroll.TabStop = false;
            _HScroll.Width = this.Width - _VScrollSize;
            _HScroll.Height = _HScrollSize;
            _HScroll.Location = new Point(0, this.Size.Height - _HScrollSize);

            _HScroll.Minimum = 0;
            _HScroll.Maximum = columnRow.RowWidth + _VScrollValue;

            // One page equals the visible width, with at least Min(5, Maximum). Example: a width
            // of 900 with an 18px vertical bar gives 882.
            _HScroll.LargeChange = Math.Max(Math.Min(5, _HScroll.Maximum), this.Size.Width - _VScrollSize);

            if (_HScroll.LargeChange < 5)
            {
                _HScroll.SmallChange = 1;
            }
            else
            {
                // A small step is a fifth of a page, so 882 gives 176.
                _HScroll.SmallChange = _HScroll.LargeChange / 5;
            }
            
            if (ratio.HasValue)
            {
                _HScroll.Value = _HScrollValue;
            }
            // The value is clamped to Maximum minus LargeChange, so the last page is not scrolled
            // past.
            if (_HScroll.Value > (_HScroll.Maximum - _HScroll.LargeChange))
            {
                _HScroll.Value = _HScroll.Maximum - _HScroll.LargeChange;
            }

            // The handler is attached only after Value has been set, so the setup itself does not
            // trigger a scroll.
            _HScroll.ValueChanged += new EventHandler(_HScroll_ValueChanged);
            this.Controls.Add(_HScroll);
        }
        
        private void SetupVScroll()
        {
            double? ratio = null;
            if (_VScroll != null)
            {
                ratio = Math.Min((double)_VScroll.Value / (double)_VScroll.LargeChange, 1);
                this.Controls.Remove(_VScroll);
                _VScroll.Dispose();
            }

            _VScroll = new VScrollBar();
            _VScroll.TabStop = false;
            _VScroll.Width = _VScrollSize;
            _VScroll.Height = this.Height - _HScrollSize;
            _VScroll.Location = new Point(this.Size.Width - _VScrollSize, 0);

            _VScroll.Minimum = 0;
            _VScroll.Maximum = _panelHeight + _HScrollValue;

            _VScroll.LargeChange = Math.Max(Math.Min(5, _VScroll.Maximum), this.Size.Height - _HScrollSize);
            if (_VScroll.LargeChange < 5)
            {
                _VScroll.SmallChange = 1;
            }
            else
            {
                _VScroll.SmallChange = _VScroll.LargeChange / 5;
            }
            
            if (ratio.HasValue)
            {
                // The value is capped at Maximum, because ScrollBar.Value throws
                // ArgumentOutOfRangeException for values outside Minimum to Maximum.
                _VScroll.Value = Math.Min(_VScrollValue, _VScroll.Maximum);
            }
            if (_VScroll.Value > (_VScroll.Maximum - _VScroll.LargeChange))
            {
                _VScroll.Value = _VScroll.Maximum - _VScroll.LargeChange;
            }
            
            _VScroll.ValueChanged += new EventHandler(_VScroll_ValueChanged);
            this.Controls.Add(_VScroll);
        }

        void _VScroll_ValueChanged(object sender, EventArgs e)
        {
            // The offset is clamped to the furthest offset that still fills the view. Example:
            // content 1500, height 600 and a horizontal bar of 18 give a maximum of 918.
            _VScrollValue = Math.Min(_VScroll.Value, Math.Max(_panelHeight - this.Size.Height + _HScrollSize, 0));
            Scrolled();
        }

        void _HScroll_ValueChanged(object sender, EventArgs e)
        {
            // Same clamp as the vertical case: content width minus visible width, and never below
            // 0.
            _HScrollValue = Math.Min(_HScroll.Value, Math.Max(columnRow.RowWidth - this.Size.Width + _VScrollSize, 0));
            Scrolled();
        }

        void showPanel1_RowSelectionChanged(PanelRow row)
        {
            ApplyEdit();
            _editTextBox.Visible = false;
            this.PrePaint();
            // Only the strip of the selected row is invalidated, not the whole control.
            Rectangle area = new Rectangle(row.Location, new Size(this.Size.Width, row.Height));
            this.Invalidate(area);
        }

        public void ScrollToRoom(RoomRowInfo info)
        {
            if (info != null && _VScroll != null)
            {
                // Uses panels[RowIndex - 1], but never below index 1, so the header is never
                // chosen: RowIndex 5 selects panels[4], and 0 to 2 select panels[1]. The target Y
                // is capped at the furthest valid offset.
                _VScroll.Value = Math.Min(panels[Math.Max(info.RowIndex - 1, 1)].RowLocation.Y,
                    Math.Max(_panelHeight - this.Size.Height + _HScrollSize, 0));
                this.Scrolled();
            }
        }

        /// <summary>
        /// rowindex indexes panels, where 0 is the header ColumnRow, so only indexes of PanelRow
        /// entries are valid.
        /// </summary>
        public void UpdateRow(int rowindex)
        {
            ((PanelRow)panels[rowindex]).ClearRow();
        }

        public void PrePaint()
        {
            int index = 0;
            index = 0;
            // Finds the first row whose bottom lies below the vertical offset, which is the first
            // row that is at least partly visible.
            for (; index < panels.Count; index++)
            {
                Point point = panels[index].RowLocation;
                if (point.Y + panels[index].Height > _VScrollValue)
                {
                    break;
                }
            }

            int initDrawPoint = 0;
            // The header is still partly visible, so it is skipped here and drawing starts below
            // its visible part. Example: a header of 40 at offset 10 makes the next row start at
            // 30.
            if (index == 0)
            {
                index++;
                initDrawPoint += columnRow.Height - _VScrollValue;
            }

            _myBuffer.Graphics.Clear(this.BackColor);

            // Limited to whichever is narrower, the content or the visible width.
            int drawWith = Math.Min(columnRow.RowWidth, this.Width - _VScrollSize);
            Bitmap image = null;

            // Stops at the first row whose top lies below the bottom edge of the view.
            while (index < panels.Count && panels[index].RowLocation.Y < _VScrollValue + this.Size.Height)
            {
                BaseRow row = panels[index];
                image = new Bitmap(row.Width, row.Height);
                row.PrePaint(_HScrollValue);
                DrawToBitmap(row, image, Point.Empty);
                Point p = row.RowLocation;
                
                // The row starts above the view, so only its lower part is drawn, taken from
                // offset minus Y inside its bitmap. Example: a row at 100 with height 50 at offset
                // 120 shows 30px, and the next row starts at 30.
                if (p.Y < _VScrollValue)
                {
                    _myBuffer.Graphics.DrawImage(image,
                        new Rectangle(0, 0, drawWith, row.RowLocation.Y + this.Size.Height - _VScrollValue),
                        new Rectangle(0, _VScrollValue - row.RowLocation.Y, drawWith, row.RowLocation.Y + this.Size.Height - _VScrollValue)
                        , GraphicsUnit.Pixel);
                    initDrawPoint += row.RowLocation.Y + row.Height - _VScrollValue;
                }
                else
                {
                    _myBuffer.Graphics.DrawImage(image, new Rectangle(0, initDrawPoint, drawWith, image.Height));
                    initDrawPoint += image.Height;
                }
                image.Dispose();
                index++;
            }
            // The header is drawn last, at Y 0, so it covers whatever row scrolled underneath it.
            image = new Bitmap(columnRow.Width, columnRow.Height);
            columnRow.PrePaint(_HScrollValue);
            DrawToBitmap(columnRow, image, Point.Empty);
            _myBuffer.Graphics.DrawImage(image, new Rectangle(0, 0, drawWith, image.Height));
        }

        /// <summary>
        /// Draws the control and its visible child controls into the image at the given point. Mono's DrawToBitmap
        /// draws the control alone, clipped to its bounds in its parent, so each control is drawn from the origin.
        /// </summary>
        private static void DrawToBitmap(Control control, Bitmap image, Point at)
        {
            // A Bitmap of zero width or height cannot be created, so empty controls are skipped.
            if (control.Width <= 0 || control.Height <= 0)
                return;
            using (Bitmap own = new Bitmap(control.Width, control.Height))
            {
                Point location = control.Location;
                // Layout is suspended so the temporary move to the origin does not make the parent
                // re-arrange its children.
                control.Parent?.SuspendLayout();
                control.Location = Point.Empty;
                control.DrawToBitmap(own, new Rectangle(Point.Empty, control.Size));
                control.Location = location;
                control.Parent?.ResumeLayout(false);
                using (Graphics g = Graphics.FromImage(image))
                    g.DrawImageUnscaled(own, at);
            }
            // Children are drawn from the last index to the first, so those nearer the front of
            // the z-order end up on top; each one is offset by its Left and Top.
            for (int i = control.Controls.Count - 1; i >= 0; i--)
                if (control.Controls[i].Visible)
                    DrawToBitmap(control.Controls[i], image, new Point(at.X + control.Controls[i].Left, at.Y + control.Controls[i].Top));
        }

        protected void PrePaint(BaseRow row)
        {
            Bitmap image = new Bitmap(row.Width, row.Height);
            row.PrePaint(_HScrollValue);
            int drawWith = Math.Min(columnRow.RowWidth, this.Width - _VScrollSize);

            Point p = row.RowLocation;

            if (p.Y < _VScrollValue)
            {
                _myBuffer.Graphics.DrawImage(image,
                    new Rectangle(0, 0, drawWith, row.RowLocation.Y + this.Size.Height - _VScrollValue),
                    new Rectangle(0, _VScrollValue - row.RowLocation.Y, drawWith, row.RowLocation.Y + this.Size.Height - _VScrollValue)
                    , GraphicsUnit.Pixel);
            }
            else
            {
                // The row is placed relative to the offset. Example: a row at 300 with offset 120
                // is drawn at 180.
                _myBuffer.Graphics.DrawImage(image, new Rectangle(0, row.RowLocation.Y - _VScrollValue, drawWith, image.Height));
            }
        }

        private void CleanUpFormer()
        {
            // Only runs after CreatePanel has finished, so a rebuild in progress is not repainted.
            if (_currentControl != null)
            {
                if (panelCreated)
                { 
                    // The row is disabled before the buffer is redrawn, so the redraw shows it in
                    // that state.
                    _currentControl.RowEnabled = false;
                    this.PrePaint();
                    this.Controls.Remove(_currentControl);
                    _currentControl = null;
                }
            }
        }

        /// <summary>
        /// Row that currently sits as a live child control over its drawn image, or null when there
        /// is none.
        /// </summary>
        protected BaseRow _currentControl = null;
        
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base method is not called, so the rendered buffer forms the whole painted
            // background.
            _myBuffer.Render();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The pointer is over the header or to the right of the content, so no row is hovered.
            if (columnRow == null || e.Y < columnRow.Height || e.X > columnRow.RowWidth)
            {
                CleanUpFormer();
                return;
            }
            if (_currentControl != null)
            {
                // e.Y plus the offset gives a content Y. Example: e.Y 50 at offset 200 is content
                // Y 250; if that is still inside the current row, nothing changes.
                if (e.Y + _VScrollValue >= _currentControl.RowLocation.Y)
                {
                    if (e.Y + _VScrollValue <= _currentControl.RowLocation.Y + _currentControl.Height)
                    {
                        return;
                    }
                }
            }
            // While an edit is open, the hovered row stays in place so the text box keeps its
            // cell.
            if (panels != null && !Editing)
            {
                foreach (BaseRow row in panels)
                {
                    if (e.Y + _VScrollValue >= row.RowLocation.Y)
                    {
                        if (e.Y + _VScrollValue <= row.RowLocation.Y + row.Height)
                        {
                            this.CleanUpFormer();
                            _currentControl = row;
                            _currentControl.RowEnabled = true;
                            // The row's control location is its on-screen position, which is
                            // RowLocation.Y minus the offset.
                            _currentControl.Location = new Point(0, _currentControl.RowLocation.Y - _VScrollValue);
                            this.Controls.Add(_currentControl);
                            break;
                        }
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A click anywhere commits the open edit before the base mouse handling runs.
            if (Editing)
            {
                ApplyEdit();
                _editTextBox.Visible = false;
                this.PrePaint();
                this.Invalidate();
            }
            base.OnMouseDown(e);
        }
    }
}

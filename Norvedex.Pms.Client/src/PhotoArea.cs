/*
 * Shows a photo scaled to fit inside a margin of CornerBoxSize pixels and lets the user place a
 * selection rectangle on it whose shape always follows the ratio of Area. The selection can be
 * moved by dragging or with arrow keys, resized from its four corner boxes, or stepped larger and
 * smaller. Setting Photo or resizing the control computes paintArea, scaleFactor and a pre-scaled
 * bitmap, then re-centers the selection. _rect is kept relative to paintArea, while the corner
 * boxes and mouse hit tests use control coordinates through AbsoluteRect. Mouse down picks an
 * action and confines the cursor, mouse move applies the action, and mouse up restores the cursor
 * clip.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Norvedex.Pms.Client
{
    class PhotoArea : UserControl
    {
        /// <summary>
        /// Tint of the overlay that dims the photo outside the selection, painted at alpha 80.
        /// </summary>
        private Color _darkColor = Color.Black;
        /// <summary>
        /// Multiplier on Area: the selection width may not shrink below _minimumScale * _area.Width
        /// pixels.
        /// </summary>
        private int _minimumScale = 50;
        /// <summary>
        /// Side of each corner handle, and also the margin kept between the control edge and
        /// paintArea.
        /// </summary>
        private byte _cornerBoxSize = 6;
        /// <summary>
        /// Fraction of paintArea that a freshly initialised selection covers.
        /// </summary>
        private double _defaultArea = 0.6;

        private enum AreaAction
        {
            None,
            ResizeNW,
            ResizeNE,
            ResizeSW,
            ResizeSE,
            Move
        }

        public PhotoArea()
        {
            InitializeComponent();
            // Selectable lets the control take focus; double buffering keeps the frequent Refresh
            // calls from flickering.
            this.SetStyle(ControlStyles.Selectable, true);
            this.DoubleBuffered = true;

            yellowBrush = new SolidBrush(Color.Yellow);
            yellowPen = new Pen(Color.Yellow);
            blackPen = new Pen(Color.Black);
        }

        private System.ComponentModel.IContainer components;
        private Brush yellowBrush;
        private Pen yellowPen, blackPen;
        private Rectangle paintArea;
        /// <summary>
        /// _rect is in paintArea coordinates; the four corner boxes are stored in control
        /// coordinates so they can be tested directly against mouse positions.
        /// </summary>
        private Rectangle _rect, CornerNW, CornerSW, CornerNE, CornerSE;
        private Size _area;
        /// <summary>
        /// _rectCenter is the selection center in control coordinates, center is the control's own
        /// midpoint, and mousePos is the last pointer position seen during a move.
        /// </summary>
        private Point _rectCenter, center, mousePos;
        /// <summary>
        /// Cursor clip that was active before a drag, restored on mouse up.
        /// </summary>
        private Rectangle mouseClip;
        /// <summary>
        /// Distance from the selection center to the pointer at the start of a resize step; the
        /// ratio of new to old distance gives the resize scale.
        /// </summary>
        private double mouseDistance;
        /// <summary>
        /// Display pixels per photo pixel, set by InitPaintArea.
        /// </summary>
        private double scaleFactor;
        private Image _photo, _photoTemp;
        private AreaAction _action;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "PhotoArea";
            this.Size = new System.Drawing.Size(351, 266);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PhotoArea_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PhotoArea_MouseMove);
            this.Resize += new System.EventHandler(this.PhotoArea_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PhotoArea_MouseUp);
            this.ResumeLayout(false);
        }

        #region Properties

        public Image Photo
        {
            get { return _photo; }
            set
            {
                if (_photo != value)
                {
                    _photo = value;
                    // A new photo rebuilds paintArea and the cached bitmap first, because
                    // InitSelector sizes the selection from paintArea. Clearing the photo only
                    // drops the cached bitmap.
                    if (_photo != null) { InitPaintArea(); InitSelector(); }
                    else _photoTemp = null;

                    this.Refresh();
                }
            }
        }

        [Category("Selector")]
        public Size Area
        {
            get { return _area; }
            set
            {
                // Changing the ratio discards the current selection and re-centers one at the
                // default size.
                _area = value;
                InitSelector();
                this.Refresh();                
            }
        }

        [Category("Selector")]
        public int MinimumScale
        {
            get { return _minimumScale; }
            // Takes effect only at the next resize or DecreaseSelection; the current selection is
            // not re-checked.
            set { _minimumScale = value; }
        }

        [Category("Selector")]
        public byte CornerBoxSize
        {
            get { return _cornerBoxSize; }

            set
            {
                _cornerBoxSize = value;
                InitSelector();
                this.Refresh();
            }
        }

        [Category("Selector")]
        public double DefaultArea
        {
            get { return _defaultArea; }

            set
            {
                // Accepts only values from 0.1 to 1 inclusive.
                if (value < 0.1 || value > 1) throw new ArgumentOutOfRangeException("DefaultArea", value, "Value should be between 0.1 and 1");
                
                _defaultArea = value;
                InitSelector();
                this.Refresh();
            }
        }

        #endregion

        #region Methods

        public Rectangle GetSelectedArea()
        {
            // Maps the selection back to photo pixels by dividing by scaleFactor, truncating each
            // value. Example: scaleFactor 254/3000 and _rect X 74, width 191 give X 874 and width
            // 2255.
            return new Rectangle((int)(_rect.Left / scaleFactor), (int)(_rect.Top / scaleFactor), (int)(_rect.Width / scaleFactor), (int)(_rect.Height / scaleFactor));
        }

        private Rectangle AbsoluteRect(Rectangle r)
        {
            // Adds the paintArea offset so a paintArea-relative rectangle can be drawn or
            // hit-tested in control coordinates.
            return new Rectangle(r.X + paintArea.X, r.Y + paintArea.Y, r.Width, r.Height);
        }

        private void LocateCorners()
        {
            //absolute
            CornerNW = AbsoluteRect(new Rectangle(_rect.Left - _cornerBoxSize / 2, _rect.Top - _cornerBoxSize / 2, _cornerBoxSize, _cornerBoxSize));
            // Each box is centered on its corner; with integer halving a size of 6 puts its top
            // left 3 pixels up and left of the corner.
            CornerSW = AbsoluteRect(new Rectangle(_rect.Left - _cornerBoxSize / 2, _rect.Bottom - _cornerBoxSize / 2, _cornerBoxSize, _cornerBoxSize));
            CornerNE = AbsoluteRect(new Rectangle(_rect.Right - _cornerBoxSize / 2, _rect.Top - _cornerBoxSize / 2, _cornerBoxSize, _cornerBoxSize));
            CornerSE = AbsoluteRect(new Rectangle(_rect.Right - _cornerBoxSize / 2, _rect.Bottom - _cornerBoxSize / 2, _cornerBoxSize, _cornerBoxSize));
        }

        private void InitPaintArea()
        {
            #region paintArea init

            // Compares the ratio of the space inside the margin with the photo's ratio to find the
            // limiting side. Example: a 351x266 control with a margin of 6 leaves 339x254 (1.335);
            // a 4000x3000 photo (1.333) is height-limited, so scaleFactor is 254/3000, width
            // rounds to 339, and X is 175 - 169 = 6.
            if ((((float)this.Width - _cornerBoxSize * 2) / ((float)this.Height - _cornerBoxSize * 2)) > ((float)_photo.Width / (float)_photo.Height))
            {
                paintArea.Y = _cornerBoxSize;
                paintArea.Height = this.Height - 2 * _cornerBoxSize;
                scaleFactor = (double)paintArea.Height / (double)_photo.Height;
                paintArea.Width = (int)Math.Round(scaleFactor * _photo.Width);
                // Centering relies on center, which the resize handler sets before calling this
                // method.
                paintArea.X = center.X - paintArea.Width / 2;
            }
            else
            {
                paintArea.X = _cornerBoxSize;
                paintArea.Width = this.Width - 2 * _cornerBoxSize;
                scaleFactor = (double)paintArea.Width / (double)_photo.Width;
                paintArea.Height = (int)Math.Round(scaleFactor * _photo.Height);
                paintArea.Y = center.Y - paintArea.Height / 2;
            }

            //high quality image resizing
            Graphics g;
            // Scaling once into a cached bitmap lets OnPaint draw it unscaled on every refresh.
            Bitmap b = new Bitmap(paintArea.Width, paintArea.Height);
            g = Graphics.FromImage(b);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(_photo, new Rectangle(0, 0, b.Width, b.Height), new Rectangle(0, 0, _photo.Width, _photo.Height), GraphicsUnit.Pixel);
            _photoTemp = b;
            #endregion
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (_photoTemp != null)
            {
                e.Graphics.DrawImage(_photoTemp, paintArea.Location);
            }

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            // The four rectangles cover the strips above, below, left and right of the selection,
            // so filling them dims everything but the selection.
            path.AddRectangle(new Rectangle(paintArea.Left, paintArea.Top, paintArea.Width, _rect.Top));
            path.AddRectangle(new Rectangle(paintArea.Left, paintArea.Top + _rect.Bottom, paintArea.Width, paintArea.Height - _rect.Bottom));
            path.AddRectangle(new Rectangle(paintArea.Left, paintArea.Top + _rect.Top, _rect.Left, _rect.Height));
            path.AddRectangle(new Rectangle(paintArea.Left + _rect.Right, paintArea.Top + _rect.Top, paintArea.Width - _rect.Right, _rect.Height));
            path.CloseFigure();

            // Drawn after the photo so the translucent fill lies on top of it.
            e.Graphics.FillPath(new SolidBrush(Color.FromArgb(80, _darkColor)), path);

            e.Graphics.DrawRectangle(yellowPen, AbsoluteRect(_rect));

            //draw corners
            e.Graphics.FillRectangle(yellowBrush, CornerNW);
            // Each handle is filled yellow and outlined in black so it stays visible on both light
            // and dark areas.
            e.Graphics.DrawRectangle(blackPen, CornerNW);
            e.Graphics.FillRectangle(yellowBrush, CornerNE);
            e.Graphics.DrawRectangle(blackPen, CornerNE);
            e.Graphics.FillRectangle(yellowBrush, CornerSW);
            e.Graphics.DrawRectangle(blackPen, CornerSW);
            e.Graphics.FillRectangle(yellowBrush, CornerSE);
            e.Graphics.DrawRectangle(blackPen, CornerSE);
        }

        public void IncreaseSelection()
        {
            // Grows the width by 10% and derives the height from the Area ratio; example: width
            // 100 with Area 4x3 becomes 110x83.
            double size = 1.1 * _rect.Width;
            _rect.Width = (int)Math.Round(size);
            _rect.Height = (int)Math.Round(size * ((double)_area.Height / (double)_area.Width));

            // Overflow is first fixed by shifting the selection back inside; only if it is still
            // larger than paintArea is the size clamped and the other side recomputed from the
            // ratio.
            if (_rect.Bottom > paintArea.Height)
            {
                _rect.Y = paintArea.Height - _rect.Height;
            }
            if (_rect.Y < 0)
            {
                _rect.Y = 0;
                _rect.Height = paintArea.Height;
                _rect.Width = (int)Math.Round(_rect.Height * ((double)_area.Width / (double)_area.Height));
            }
            if (_rect.Right > paintArea.Width)
            {
                _rect.X = paintArea.Width - _rect.Width;
            }
            if (_rect.X < 0)
            {
                _rect.X = 0;
                _rect.Width = paintArea.Width;
                _rect.Height = (int)Math.Round(_rect.Width * ((double)_area.Height / (double)_area.Width));
            }

            LocateCorners();
            this.Refresh();
        }

        public void DecreaseSelection()
        {
            double size = _rect.Width / 1.1;
            _rect.Width = (int)Math.Round(size);
            _rect.Height = (int)Math.Round(size * ((double)_area.Height / (double)_area.Width));

            // Shrinking never goes below the minimum set by MinimumScale; X and Y stay fixed, so a
            // shrunken selection stays inside paintArea.
            if (_rect.Width < (_minimumScale * _area.Width))
            {
                _rect.Width = _minimumScale * _area.Width;
                _rect.Height = _minimumScale * _area.Height;
            }

            LocateCorners();
            this.Refresh();
        }

        private void InitSelector()
        {
            // Chooses a factor s so that (s * Area.Width) * (s * Area.Height) equals DefaultArea
            // of paintArea. Example: paintArea 339x254, 0.6 and Area 3x4 give s ≈ 65.6, so
            // 197x262.
            double size = Math.Sqrt(_defaultArea * paintArea.Width * paintArea.Height / (_area.Width * _area.Height));
            _rect.Width = (int)Math.Round(size * _area.Width);
            _rect.Height = (int)Math.Round(size * _area.Height);

            // If the side that overflows is too long, it is set to the paintArea limit and the
            // other side is scaled to keep the ratio; in the example the height 262 exceeds 254,
            // so the size becomes 191x254.
            if (_rect.Width > paintArea.Width)
            {
                _rect.Height = (int)Math.Round(_rect.Height / (float)_rect.Width * paintArea.Width);
                _rect.Width = paintArea.Width;
            }
            else if (_rect.Height > paintArea.Height)
            {
                _rect.Width = (int)Math.Round(_rect.Width / (float)_rect.Height * paintArea.Height);
                _rect.Height = paintArea.Height;
            }

            // Centers the selection; in the example X = (339 - 191) / 2 = 74 and Y = 0.
            _rect.X = (int)Math.Round(((paintArea.Width - _rect.Width) / (float)2));
            _rect.Y = (int)Math.Round(((paintArea.Height - _rect.Height) / (float)2));

            LocateCorners();
        }

        #endregion

        #region form events

        private void PhotoArea_Load(object sender, EventArgs e)
        {
            center.X = this.Width / 2;
            center.Y = this.Height / 2;
            // paintArea is set to the whole space inside the margin here.
            paintArea = new Rectangle(_cornerBoxSize, _cornerBoxSize, this.Width - _cornerBoxSize * 2, this.Height - _cornerBoxSize * 2);
            InitSelector();
        }

        private void PhotoArea_Resize(object sender, EventArgs e)
        {
            center.X = this.Width / 2;
            center.Y = this.Height / 2;
            // Starts from the whole inner space; InitPaintArea then narrows it to the photo's
            // ratio. center must be set first because InitPaintArea reads it.
            paintArea = new Rectangle(_cornerBoxSize, _cornerBoxSize, this.Width - _cornerBoxSize * 2, this.Height - _cornerBoxSize * 2);
            if (_photo != null) InitPaintArea();
            // Any resize resets the selection to its default size and position.
            InitSelector();
        }

        public void MoveSelector(Keys k)
        {
            // Moves the selection 2 pixels per call and clamps it at the paintArea edge; keys
            // other than the four arrows are ignored.
            switch (k)
            {
                case Keys.Up:
                    _rect.Y -= 2;
                    if (_rect.Y < 0) _rect.Y = 0;
                    LocateCorners();
                    this.Refresh();
                    break;
                case Keys.Down:
                    _rect.Y += 2;
                    if (_rect.Y + _rect.Height > paintArea.Height) _rect.Y = paintArea.Height - _rect.Height;
                    LocateCorners();
                    this.Refresh();
                    break;
                case Keys.Left:
                    _rect.X -= 2;
                    if (_rect.X < 0) _rect.X = 0;
                    LocateCorners();
                    this.Refresh();
                    break;
                case Keys.Right:
                    _rect.X += 2;
                    if (_rect.X + _rect.Width > paintArea.Width) _rect.X = paintArea.Width - _rect.Width;
                    LocateCorners();
                    this.Refresh();
                    break;
            }
        }

        private void PhotoArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (_action == AreaAction.None)
            {
                // With no drag in progress only the cursor shape changes; the corner boxes are
                // tested before the body so they win where they overlap the selection edge.
                if (CornerNW.Contains(e.X, e.Y) || CornerSE.Contains(e.X, e.Y))
                    Cursor = Cursors.SizeNWSE;
                else if (CornerSW.Contains(e.X, e.Y) || CornerNE.Contains(e.X, e.Y))
                    Cursor = Cursors.SizeNESW;
                else
                {
                    if (AbsoluteRect(_rect).Contains(e.X, e.Y))
                    {
                        Cursor = Cursors.SizeAll;
                    }
                    else
                    {
                        Cursor = Cursors.Default;
                    }
                }
                return;
            }

            if (_action == AreaAction.Move)
            {
                // Moves by the pointer delta since the last event, then clamps each edge to
                // paintArea.
                _rect.X += e.X - mousePos.X;
                _rect.Y += e.Y - mousePos.Y;

                if (_rect.X < 0) _rect.X = 0;
                if (_rect.Y < 0) _rect.Y = 0;
                if (_rect.Right > paintArea.Width) _rect.X = paintArea.Width - _rect.Width;
                if (_rect.Bottom > paintArea.Height) _rect.Y = paintArea.Height - _rect.Height;

                LocateCorners();
                this.Refresh();

                // Updated after the move so the next event's delta is relative to this position.
                mousePos.X = e.X;
                mousePos.Y = e.Y;
                return;
            }

            // Resizing scales the selection by the ratio of the pointer's current distance from
            // the selection center to the stored distance; changes under 1% are skipped.
            double d = Math.Sqrt(Math.Pow((_rectCenter.X - e.X), 2) + Math.Pow((_rectCenter.Y - e.Y), 2));
            if (Math.Abs(d / mouseDistance - 1) < 0.01) return;  //prevent micro resizings

            double scale;
            Rectangle newRect;

            if (_action == AreaAction.ResizeNW)
            {
                // The NW drag keeps Right and Bottom fixed. The minimum size is applied first,
                // then the left and top limits, so the edge limits win when they clash. Example: a
                // 200x150 selection with a stored distance of 125 and a pointer at 137.5 gives
                // scale 1.1 and 220x165.
                scale = d / mouseDistance;
                double newSize = scale * _rect.Width;

                if (newSize < _minimumScale * _area.Width)
                {
                    newSize = _minimumScale * _area.Width;
                    scale = newSize / _rect.Width;
                }

                if (_rect.Right - (int)Math.Round(newSize) < 0)
                {
                    scale = (double)_rect.Right / (double)_rect.Width;
                    newSize = scale * _rect.Width;
                }

                if (_rect.Bottom - (int)Math.Round((newSize * _area.Height) / _area.Width) < 0)
                {
                    scale = (double)_rect.Bottom / (double)_rect.Height;
                    newSize = scale * _rect.Width;
                }

                _rect.X = _rect.Right - (int)Math.Round(newSize);
                _rect.Y = _rect.Bottom - (int)Math.Round(newSize * _area.Height / _area.Width);
                _rect.Width = (int)Math.Round(newSize);
                _rect.Height = (int)Math.Round(newSize * _area.Height / _area.Width);

                // Moves the pointer onto the new corner so that after the reset below the pointer
                // distance again equals half the diagonal.
                Cursor.Position = this.PointToScreen(AbsoluteRect(_rect).Location);
            }
            else if (_action == AreaAction.ResizeSE)
            {
                // The SE drag keeps X and Y fixed and limits the growth to the space remaining to
                // the right and below.
                scale = d / mouseDistance;
                double newSize = scale * _rect.Width;

                if (newSize < _minimumScale * _area.Width)
                {
                    newSize = _minimumScale * _area.Width;
                    scale = newSize / _rect.Width;
                }

                if (_rect.X + (int)Math.Round(newSize) > paintArea.Width)
                {
                    newSize = paintArea.Width - _rect.X;
                    scale = newSize / _rect.Width;
                }

                if (_rect.Y + (int)Math.Round(newSize * _area.Height / _area.Width) > paintArea.Height)
                {
                    // Limits the height to the space left below the selection and derives the
                    // width from the same scale.
                    double newScale = paintArea.Height - _rect.Y;
                    scale = newScale / _rect.Height;
                    newSize = scale * _rect.Width;
                }

                _rect.Width = (int)Math.Round(newSize);
                _rect.Height = (int)Math.Round(newSize * _area.Height / _area.Width);

                newRect = AbsoluteRect(_rect);

                Cursor.Position = this.PointToScreen(new Point(newRect.Right, newRect.Bottom));
            }
            else if (_action == AreaAction.ResizeSW)
            {
                // The SW drag keeps Right and Y fixed: the left edge is limited by paintArea's
                // left side and the bottom edge by its height.
                scale = d / mouseDistance;
                double newSize = scale * _rect.Width;

                if (newSize < _minimumScale * _area.Width)
                {
                    newSize = _minimumScale * _area.Width;
                    scale = newSize / _rect.Width;
                }

                if (_rect.Right - (int)Math.Round(newSize) < 0)
                {
                    scale = (double)_rect.Right / (double)_rect.Width;
                    newSize = scale * _rect.Width;
                }

                if (_rect.Y + (int)Math.Round(newSize * _area.Height / _area.Width) > paintArea.Height)
                {
                    double newScale = paintArea.Height - _rect.Y;
                    scale = newScale / _rect.Height;
                    newSize = scale * _rect.Width;
                }

                _rect.X = _rect.Right - (int)Math.Round(newSize);
                _rect.Width = (int)Math.Round(newSize);
                _rect.Height = (int)Math.Round(newSize * _area.Height / _area.Width);

                newRect = AbsoluteRect(_rect);

                Cursor.Position = this.PointToScreen(new Point(newRect.Left, newRect.Bottom));
            }
            else if (_action == AreaAction.ResizeNE)
            {
                // The NE drag keeps X and Bottom fixed: the top edge is limited by paintArea's top
                // and the right edge by its width.
                scale = d / mouseDistance;
                double newSize = scale * _rect.Width;

                if (newSize < _minimumScale * _area.Width)
                {
                    newSize = _minimumScale * _area.Width;
                    scale = newSize / _rect.Width;
                }

                if (_rect.Bottom - (int)Math.Round(newSize * _area.Height / _area.Width) < 0)
                {
                    scale = (double)_rect.Bottom / (double)_rect.Height;
                    newSize = scale * _rect.Width;
                }

                if (_rect.X + (int)Math.Round(newSize) > paintArea.Width)
                {
                    newSize = paintArea.Width - _rect.X;
                    scale = newSize / _rect.Width;
                }

                _rect.Y = _rect.Bottom - (int)Math.Round(newSize * _area.Height / _area.Width);
                _rect.Width = (int)Math.Round(newSize);
                _rect.Height = (int)Math.Round(newSize * _area.Height / _area.Width);

                newRect = AbsoluteRect(_rect);

                Cursor.Position = this.PointToScreen(new Point(newRect.Right, newRect.Top));
            }

            LocateCorners();
            this.Refresh();

            // The center and the half diagonal become the new baseline, so each mouse move scales
            // relative to the size just applied.
            _rectCenter = new Point((_rect.Left + _rect.Right) / 2+paintArea.X, (_rect.Top + _rect.Bottom) / 2+paintArea.Y);
            mouseDistance = Math.Sqrt(Math.Pow(_rect.Width, 2) + Math.Pow(_rect.Height, 2)) / 2;
        }

        private void PhotoArea_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            // Saves the current cursor clip so mouse up can restore it.
            mouseClip = Cursor.Clip;

            // The checks run in a fixed order (NW, SE, SW, NE, then the body), which decides the
            // winner where the handles overlap; a press outside the selection leaves the action at
            // None.
            if (CornerNW.Contains(e.X, e.Y)) 
                _action = AreaAction.ResizeNW;
            else if (CornerSE.Contains(e.X, e.Y)) 
                _action = AreaAction.ResizeSE;
            else if (CornerSW.Contains(e.X, e.Y)) 
                _action = AreaAction.ResizeSW;
            else if (CornerNE.Contains(e.X, e.Y)) 
                _action = AreaAction.ResizeNE;
            else if (AbsoluteRect(_rect).Contains(e.X, e.Y))
                _action = AreaAction.Move;
            else
                _action = AreaAction.None;

            // Confines the pointer to paintArea plus 2 pixels on each side, in screen coordinates,
            // for the whole drag.
            Cursor.Clip = new Rectangle(this.PointToScreen(new Point(paintArea.Left - 2, paintArea.Top - 2)), new System.Drawing.Size(paintArea.Width + 4, paintArea.Height + 4));

            mousePos.X = e.X;
            mousePos.Y = e.Y;
            _rectCenter = new Point((_rect.Left + _rect.Right) / 2 + paintArea.X, (_rect.Top + _rect.Bottom) / 2 + paintArea.Y);
            // The first resize step is measured against the real click point, not the half
            // diagonal.
            mouseDistance = Math.Sqrt(Math.Pow(_rectCenter.X - e.X, 2) + Math.Pow(_rectCenter.Y - e.Y, 2));
        }

        private void PhotoArea_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            // Ends any drag so mouse moves go back to updating only the cursor shape.
            _action = AreaAction.None;
            Cursor.Clip = mouseClip;
        }
        #endregion
    }
}

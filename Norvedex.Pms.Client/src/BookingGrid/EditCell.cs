using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.BookingGrid
{
    /// <summary>
    /// Represents a Cell that can be edited.  Used in <see cref="RoomByDayGrid"/>.
    /// </summary>
    public class EditCell : BaseCell
    {
        protected bool _magnified;
        protected bool _checked;

        /// <summary>
        /// Shared by every cell: while set, a right click raises CellEdited with the cell itself
        /// instead of toggling anything.
        /// </summary>
        internal static bool AvailableEdit = false;

        public delegate void EditCellCommand(EditCell cell);

        private event EditCellCommand _cellEdited;

        /// <summary>
        /// Object to create new instance of <see cref="EditCell"/> class.
        /// </summary>
        /// <param name="info">Cell data to configure the <see cref="EditCell"/>.</param>
        public EditCell(RoomNightCellInfo info) : base(info)
        {
            // Assigning CellEnabled adds or removes the MouseDown handler, so an unavailable cell
            // never reacts to clicks.
            CellEnabled = info.Available;
            // Goes through onCellStatusChanged, so CellCheckedChange fires here only when Booked
            // is true, and only for handlers attached before construction, which is none.
            Checked = info.Booked;
        }

        /// <summary>
        /// Adds the basic behavior.
        /// </summary>
        protected override void AddBasicBehavior()
        {
            base.AddBasicBehavior();
            AddEvents();
        }

        /// <summary>
        /// Add events to propper handlers.
        /// </summary>
        private void AddEvents()
        {
            MouseDown += EditCell_MouseDown;
        }

        /// <summary>
        /// Mouse down event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditCell_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click with editing off, or with no CellEdited subscriber, falls through to
            // the left-button test and does nothing.
            if (AvailableEdit && e.Button == MouseButtons.Right && _cellEdited != null)
            {
                _cellEdited(this);
                Invalidate();
            }
            else if (e.Button == MouseButtons.Left)
            {
                onCellStatusChanged(!_checked);
                if (_cellEdited != null)
                {
                    // After a toggle CellEdited is raised with null rather than the cell, so
                    // subscribers must accept a null argument.
                    _cellEdited(null);
                }
            }
        }

        /// <summary>
        /// Removes the mouse handler from the cell.
        /// </summary>
        private void RemoveEvents()
        {
            MouseDown -= this.EditCell_MouseDown;
        }

        /// <summary>
        /// CellEdited event fires when the cell is right-clicked for editing
        /// or after its check status has been toggled.
        /// </summary>
        public event EditCellCommand CellEdited
        {
            add { this._cellEdited += value; }
            remove { this._cellEdited -= value; }
        }

        /// <summary>
        /// Determines whether the cell is functional depending on 
        /// the number of free places in the room
        /// </summary>
        public override bool CellEnabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // Only a real change adds or removes the handler; repeating the same value must
                // not subscribe MouseDown a second time.
                if (_enabled != value)
                {
                    if (value)
                    {
                        //add events
                        AddEvents();
                    }
                    else
                    {
                        //remove events
                        RemoveEvents();
                    }
                }
                base.CellEnabled = value;
            }
        }

        /// <summary>
        /// PaintBackground event - need to set up teh correct colors
        /// and the text position inside the rectangle.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (CellEnabled)
            {
                BackColor = _checked ?
                             Color.ForestGreen
                             : Color.White;
                if (_checked)
                {
                    // The bitmap is static and shared by all cells; it is rebuilt only when this
                    // cell's size differs from the last one drawn, and is refilled on every paint.
                    if (_gradient == null || _gradientwidth != Width || _gradientheight != Height)
                    {
                        _gradientwidth = Width;
                        _gradientheight = Height;
                        _gradient = new Bitmap(Width, Height, e.Graphics);
                    }
                    using (var tempg = Graphics.FromImage(_gradient))
                    {
                        var area = new Rectangle(0, 0, Width, Height);
                        using (var lgb = new LinearGradientBrush(area, Color.LightGreen, BackColor, LinearGradientMode.Vertical))
                        {
                            // TileFlipXY keeps the brush from painting a stray line of the start
                            // colour at the bottom edge when the fill reaches the last row.
                            lgb.WrapMode = WrapMode.TileFlipXY;
                            tempg.FillRectangle(lgb, 0, 0, Width, Height);
                        }
                    }

                    e.Graphics.DrawImageUnscaled(_gradient, 0, 0);

                    //show check box
                    var folder = new Rectangle(Width - Images.CheckBox1.Width - 5, -5, Images.CheckBox1.Width, Images.CheckBox1.Height);
                    e.Graphics.DrawImageUnscaled(Images.CheckBox1, folder);

                    if (_showBaseText)
                    {
                        SizeF size = e.Graphics.MeasureString(Text, Font, Size, _format);
                        // Width, Height, X and Y are all overwritten below, so the clip rectangle
                        // contributes nothing to the result.
                        Rectangle rectangle = e.ClipRectangle;
                        rectangle.Width = Math.Min((int)size.Width + 1, Width);
                        rectangle.Height = FontHeight;
                        // Centres the text; e.g. a 60-wide cell with 41-wide text gives X = (60 -
                        // 41) / 2 = 9.
                        rectangle.X = (Width - rectangle.Width) / 2;
                        rectangle.Y = (Height - FontHeight) / 2;

                        //print the name of the room on the cell
                        e.Graphics.DrawString(Text, Font, Brushes.Black, rectangle, _format);
                    }
                    e.Graphics.DrawRectangle(BorderPen, 0, 0, Width - 1, Height - 1);
                }
                else
                {
                    base.OnPaintBackground(e);
                }
            }
            else
            {
                e.Graphics.Clear(Color.DimGray);
            }
        }

        public event CellActionPeformed CellCheckedChange;
        private static Bitmap _gradient;
        private static int _gradientwidth;
        private static int _gradientheight;

        private void onCellStatusChanged(bool checkedstatus)
        {
            // Prevents writing Booked and raising CellCheckedChange again when the state is
            // unchanged.
            if (_checked != checkedstatus) //only for real changes
            {
                _checked = checkedstatus;
                (_info as RoomNightCellInfo).Booked = checkedstatus;
                if (CellCheckedChange != null)
                {
                    CellCheckedChange(this);
                }
            }
        }

        /// <summary>
        /// Because the cell can be not available (and then - can`t be drag&amp;dropped) - we need to send
        /// a command to a checkbox, shifted to another place.  So, it remains all the information 
        /// about the cell even if it is hidden.
        /// </summary>
        public void SetCheckStatusHidden(bool check)
        {
            // Sets only the field: Booked on the cell info is left alone, no event is raised and
            // the cell is not repainted.
            _checked = check;
        }

        /// <summary>
        /// Metohd to check the cell.
        /// </summary>
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                // Booked and the field are written inside onCellStatusChanged only on a change;
                // the two lines after it repeat them in every case.
                onCellStatusChanged(value);
                _checked = value;
                (_info as RoomNightCellInfo).Booked = value;
            }
        }

        /// <summary>
        /// Determines whether the cell is currently being editted in the 
        /// <see cref="RoomByDayGrid"/>.
        /// </summary>
        public bool Editing { get; set; }
    }
}

/*
 * A booking-grid cell that hosts a control of a given type, created by reflection and centred in
 * the cell. Enabling the cell inserts the control and hides the base text. Disabling it removes
 * the control and keeps the control's last text as the cell text. The control is created once,
 * reused each time the cell is re-enabled, and disposed along with the cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Norvedex.Common;

namespace Norvedex.Pms.Client.BookingGrid
{
    /// <summary>
    /// Represents the cell with the control inserted in it.
    /// </summary>
    public class ControlCell : BaseCell
    {
        protected Control _innerControl;
        protected Type _typeControl;
        protected readonly bool _controlInserted;

        public ControlCell(int position, int index, Type control):base(position,index)
        {
            // Base text shows until a control is inserted.
            _showBaseText = true;
            
            _typeControl = control;
			ForeColor=Color.Blue;
        }

        public ControlCell(CellInfo info, Type control) : base(info)
        {
            _showBaseText = true;

            _typeControl = control;

            Text = info.Text;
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
                if (_enabled != value)
                {
                    // The control is only inserted when the cell's own Enabled property is also
                    // true. Otherwise this falls to the branch below and base text stays shown.
                    if (value && Enabled)
                    {
                        if (_innerControl == null)
                        {
                            // If the type cannot be cast to Control, the result is null and the
                            // setter returns before base.CellEnabled, so the enabled state is left
                            // unchanged.
                            _innerControl = Activator.CreateInstance(_typeControl) as Control;
                            if (_innerControl == null)
                                return;
                        }

                        _showBaseText = false;

                        //control fits in the cell
                        _innerControl.Width = _innerControl.Width > Size.Width ? Size.Width-10 : _innerControl.Width;

                        // Width was already clamped to the cell width minus 10. For a 80x20 cell
                        // and a 100x21 control, width becomes 70 and location becomes (5, 0),
                        // since -1/2 truncates to 0.
                        _innerControl.Location = new System.Drawing.Point((Size.Width - _innerControl.Width) / 2, (Size.Height - _innerControl.Height) / 2);
                        Controls.Add(_innerControl);
                    }
                    else
                    {
                        _showBaseText = true;

                        if (_innerControl != null)
                        {
                            // Keeps whatever the control held as the cell's visible text after
                            // removal.
                            Text = _innerControl.Text;

                            Controls.Remove(_innerControl);
                        }
                    }
                }
                base.CellEnabled = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_innerControl != null)
            {
                // Disposed here explicitly because it may already have been removed from Controls.
                _innerControl.Dispose();
                _innerControl = null;
            }
            base.Dispose(disposing);
        }
    }
}

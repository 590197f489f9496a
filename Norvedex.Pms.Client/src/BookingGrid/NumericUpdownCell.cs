/*
 * Grid cell hosting a NumericUpDown whose range and value come from a NumericRangeCellInfo; the
 * setup waits until the cell is enabled and the inner control exists.
 */
using System.Windows.Forms;

using Norvedex.Pms.Client.BookingGrid;

namespace Norvedex.Pms.Client.BookingGrid
{
    public class NumericUpdownCell : ControlCell
    {
        /// <summary>
        /// Guards the one-time setup, since a second binding on Value would throw.
        /// </summary>
        private bool binded=false;
       
        public NumericUpdownCell(NumericRangeCellInfo info)
            : base(info, typeof(NumericUpDown))
        {
            this.Text = info.Text;            
        }

        public override bool CellEnabled
        {
            get
            {
                return base.CellEnabled;
            }
            set
            {
                base.CellEnabled = value;
                // Maximum is raised to the current Number when that is larger, e.g. Maximum 10 and
                // Number 12 give 12, so binding never pushes a value outside the range.
                if (value && _innerControl != null && !binded)
                {
                    (_innerControl as NumericUpDown).Minimum = (_info as NumericRangeCellInfo).Minimum;
                    (_innerControl as NumericUpDown).Maximum = System.Math.Max((_info as NumericRangeCellInfo).Maximum, (_info as NumericRangeCellInfo).Number);
                    (_innerControl as NumericUpDown).DataBindings.Add("Value", _info, "Number", false, DataSourceUpdateMode.OnPropertyChanged);
                    binded = true;
                }
            }
        }
    }
}

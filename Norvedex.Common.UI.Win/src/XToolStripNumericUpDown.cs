using System;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// This is a wrapper control that implements a ToolStripControlHost wrapper for the NumericUpDown control -- and in this class Decimal data type is used.  
    /// This class recreates the most commonly necessary properties and events of the 
    /// wrapped control and they are defined in a litteral fashion that propogates the Property and Event pattern for the 
    /// wrapped control. It is probably unnecessary to wrap the control directly at this time (by way of the underlying 
    /// ToolStripControlHost) since the NumericUpDown control is not advanced.
    /// </summary>
    public class XToolStripNumericUpDown : ToolStripControlHost
    {
        private NumericUpDown nud;

        /// <summary>
        /// Control is the NumericUpDown passed to the base constructor, cached here with its own
        /// type.
        /// </summary>
        public XToolStripNumericUpDown()
            : base(new NumericUpDown())
        {
            nud = (NumericUpDown)Control;

        }

        public Decimal Value 
        {
            get { return nud.Value; }
            // The NumericUpDown rejects a value outside Minimum..Maximum with
            // ArgumentOutOfRangeException, so set the bounds before Value.
            set { nud.Value = value; }
        }

        /// <summary>
        /// Handlers attach to the inner NumericUpDown, which arrives as sender.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { nud.ValueChanged += value; }
            remove { nud.ValueChanged -= value; }
        }

        public Decimal Minimum
        {
            get { return nud.Minimum; }
            set { nud.Minimum = value; }
        }

        public Decimal Maximum
        {
            get { return nud.Maximum; }
            set { nud.Maximum = value; }
        }
    }
}

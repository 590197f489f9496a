/*
 * Group box that tracks the radio buttons placed in it, directly or inside child panels, lays them
 * out in column-major order, and exposes the checked button as an index and as its Tag value.
 * Adding a Panel hooks that panel's add and remove events to this box's own OnControlAdded and
 * OnControlRemoved, so buttons inside panels join the same list; nested panels are hooked the same
 * way. Layout is recalculated on every add, remove and resize. Selection changes are reported from
 * CheckedChanged of the button that became checked.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Norvedex.Common.UI.Win
{
    [ToolboxBitmap(typeof(GroupBox))]
    public class XRadioGroupBox : GroupBox
    {
        /// <summary>
        /// Buttons in the order they were added; SelectedIndex and SelectedValue refer to positions
        /// in this list, not in Controls.
        /// </summary>
        readonly List<RadioButton> _list = new List<RadioButton>();
        private const int XMargin = 10;
        private const int YMargin = 20;
        /// <summary>
        /// Number of layout columns. A new value takes effect only at the next add, remove or
        /// resize, because the setter does not re-layout.
        /// </summary>
        private int _columns = 1;

        public event System.EventHandler SelectedIndexChanged;
        public event System.EventHandler SelectedValueChanged;

        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < _list.Count; i++)
                {
                    if (_list[i].Checked)
                    {
                        return i;
                    }
                }
                return -1;
            }
            set
            {
                // Setting the current index does nothing. Setting -1 unchecks the checked button;
                // RbCheckedChanged ignores that, so only SelectedIndexChanged follows. Any other
                // value checks that button, which raises both events through RbCheckedChanged, and
                // then the setter raises SelectedIndexChanged a second time.
                if (value != this.SelectedIndex)
                {
                    if (value == -1)
                        _list[this.SelectedIndex].Checked = false;
                    else
                        _list[value].Checked = true;
                    if (this.SelectedIndexChanged != null)
                    {
                        this.SelectedIndexChanged(this, System.EventArgs.Empty);
                    }
                }
            }
        }

        public object SelectedValue
        {
            get
            {
                if (SelectedIndex >= 0)
                {
                    return _list[SelectedIndex].Tag;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value != this.SelectedValue)
                {
                    for (int i = 0; i < _list.Count; i++)
                    {
                        // The first button whose Tag equals value is selected. If none matches,
                        // the selection is cleared through SelectedIndex = -1.
                        if (_list[i].Tag.Equals(value))
                        {
                            this.SelectedIndex = i;
                            return;
                        }
                    }
                    this.SelectedIndex = -1;
                }
            }
        }


        public RadioButton[] RadioButtons
        {
            get
            {
                // Returns a new array, so callers cannot change the tracked list through it.
                return _list.ToArray();
            }
        }


        public int Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        /// <summary>
        /// Forwards a child panel's ControlAdded, so a button placed in the panel is tracked as if
        /// it had been added to this box. This also raises this box's own ControlAdded for that
        /// button.
        /// </summary>
        private void PanelControlAdded(object sender, ControlEventArgs e)
        {
           OnControlAdded(e);
        }

        private void PanelControlRemoved(object sender, ControlEventArgs e)
        {
            OnControlRemoved(e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            RadioButton rb = e.Control as RadioButton;
            if (rb != null)
            {
                // TabStop is set on each button so every option can be reached with the Tab key.
                rb.TabStop = true;
                _list.Add(rb);
                rb.CheckedChanged += RbCheckedChanged;
            }
            if (e.Control is Panel)
            {
                e.Control.ControlAdded += PanelControlAdded;
                e.Control.ControlRemoved += PanelControlRemoved;
            }
            
            this.RepositionRadioButtons();
            base.OnControlAdded(e);
        }

        protected override void OnResize(System.EventArgs e)
        {
            RepositionRadioButtons();
            base.OnResize(e);
        }

        private void RepositionRadioButtons()
        {
            int rbCount = _list.Count;
            if (rbCount == 0)
                return;

            // Rounds up so every button fits: 5 buttons in 2 columns give 3 per column. With Width
            // 200 and button height 20, button 3 lands in column 1 at (110, 20) and button 2 in
            // column 0 at (10, 60). The row height comes from the first button, and each Location
            // is relative to that button's own parent.
            int itemsPerColumn = (rbCount + (_columns - 1)) / _columns;
            int columnWidth = this.Width / _columns;
            int rbHeight = _list[0].Height;

            for (int i = 0; i < rbCount; ++i)
            {
                int col = i / itemsPerColumn;
                int x = col * columnWidth + XMargin;
                int y = (i - col * itemsPerColumn) * rbHeight + YMargin;
                _list[i].Location = new Point(x, y);
            }
        }

        void RbCheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton thisButton = (RadioButton)sender;
            // Unchecking also raises CheckedChanged. Returning here means one selection change
            // gives a single pair of events, sent for the newly checked button.
            if (!thisButton.Checked) return;
            if (this.SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(this, System.EventArgs.Empty);
            }
            // a binding of SelectedValue writes its source on this change event
            if (this.SelectedValueChanged != null)
            {
                this.SelectedValueChanged(this, System.EventArgs.Empty);
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            RadioButton rb = e.Control as RadioButton;
            if (rb != null)
            {
                _list.Remove(rb);
                rb.CheckedChanged -= RbCheckedChanged;
            }
            if (e.Control is Panel)
            {
                e.Control.ControlAdded -= PanelControlAdded;
                e.Control.ControlRemoved -= PanelControlRemoved;
            }
            base.OnControlRemoved(e);
            this.RepositionRadioButtons();
        }
    }
}

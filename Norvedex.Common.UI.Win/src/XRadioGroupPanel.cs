/*
 * Panel that tracks radio buttons added directly to it and exposes the checked button as an index
 * and as its Tag value. It works like XRadioGroupBox but does no layout and does not track buttons
 * inside nested containers. Its events come from each button's Click, so a user click raises
 * SelectedIndexChanged and then SelectedValueChanged, even when that button was already checked.
 */
using System.Windows.Forms;
using System.Collections.Generic;

namespace Norvedex.Common.UI.Win
{
    [System.Drawing.ToolboxBitmap(typeof(Panel))]
    public class XRadioGroupPanel : Panel
    {
        List<RadioButton> _list = new List<RadioButton>();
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
                // An unchanged value is ignored, -1 unchecks the current button, and any other
                // value checks that button. Setting Checked in code does not raise Click, so only
                // this setter's SelectedIndexChanged is sent and SelectedValueChanged is not.
                if (value != this.SelectedIndex)
                {
                    if (value == -1)
                    {
                        _list[this.SelectedIndex].Checked = false;
                    }
                    else
                    {
                        _list[value].Checked = true;
                    }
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
                        // Tags are compared with Equals in list order. The first match wins, and
                        // no match clears the selection.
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

        public RadioButton [] RadioButtons
        {
            get
            {
                return _list.ToArray();
            }
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            RadioButton rb = e.Control as RadioButton;
            if (rb != null)
            {
                _list.Add(rb);
                // The removal in OnControlRemoved uses a new delegate, and it still works because
                // delegates to the same method on the same instance compare equal.
                rb.Click += new System.EventHandler(rb_Click);
            }
            base.OnControlAdded(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            RadioButton rb = e.Control as RadioButton;
            if (rb != null)
            {
                _list.Remove(rb);
                rb.Click -= new System.EventHandler(rb_Click);
            }
            base.OnControlRemoved(e);
        }


        private void rb_Click(object sender, System.EventArgs e)
        {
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

    }
}

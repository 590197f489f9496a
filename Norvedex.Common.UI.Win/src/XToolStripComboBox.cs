/*
 * Hosts a ComboBox on a tool strip and passes its display, value, selection, items, change event
 * and drop-down style straight through to the hosted control. SelectedValue is the one member with
 * logic of its own, and it is read-only.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    public class XToolStripComboBox:ToolStripControlHost
    {
        private ComboBox cb;

        public XToolStripComboBox()
            : base(new ComboBox())
        {
            // Keeps a typed reference to the ComboBox given to the base constructor so members
            // need no cast.
            cb = (ComboBox)Control;
        }

        public string DisplayMember
        {
            get { return cb.DisplayMember; }
            set { cb.DisplayMember = value; }
        }

        public string ValueMember
        {
            get { return cb.ValueMember; }
            set { cb.ValueMember = value; }
        }

        public int SelectedIndex 
        {
            get { return cb.SelectedIndex; }
            set { cb.SelectedIndex = value; }
        }

        public System.Object SelectedValue
        {
            get
            {
                // With no selection (index -1) the value is null; otherwise the item is fetched by
                // the same index, read through this wrapper's SelectedIndex.
                if (cb.SelectedIndex != -1)
                {
                    // Reads the property named by ValueMember through reflection on the selected
                    // item. When ValueMember names no public property of that item's type, the item itself is returned.
                    object item = cb.Items[SelectedIndex];
                    System.Reflection.PropertyInfo prop = item.GetType().GetProperty(cb.ValueMember);
                    return prop != null ? prop.GetValue(item, null) : item;
                }
                else
                {
                    return null;
                }
            }
        }

        public ComboBox.ObjectCollection Items
        {
            get
            {
                return cb.Items;
            }
        }

        /// <summary>
        /// Handlers are attached to the hosted combo box, so the sender they receive is that
        /// ComboBox, not this host.
        /// </summary>
        public event EventHandler SelectedIndexChanged
        {
            add { cb.SelectedIndexChanged += value; }
            remove { cb.SelectedIndexChanged -= value; }
        }

        public ComboBoxStyle DropDownStyle
        {
            get { return cb.DropDownStyle; }
            set { cb.DropDownStyle = value; }
        }
    }
}

/*
 * Binds up to six custom text fields and six custom check boxes on a user control to two lists of
 * values, and reports edits through PropertyChanged. A derived class supplies the two layout
 * tables and the attribute collections, then calls RemoveUnusedFields. That method labels each
 * slot that has an attribute, stores the slot's number value in the control's Tag, and removes the
 * controls of the other slots. The list setters push values into the controls, and the change
 * handlers write edits back into the lists at the slot given by Tag.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public class CustomFieldsBase : PmsUserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public const int MaxCustom = 6;
        /// <summary>
        /// Must be assigned before RemoveUnusedFields or the FieldValues setter runs, because both
        /// read it without a null check.
        /// </summary>
        protected MetaAttributeCollection _customText;
        protected MetaAttributeCollection _customChecks;

        protected List<string> _fieldValues;
        /// <summary>
        /// The setter keeps the caller's list and changes it in place, padding it to MaxCustom
        /// entries.
        /// </summary>
        public List<string> FieldValues
        {
            get { return _fieldValues; }
            set
            {
                // Only a different list reference is applied, so setting the same list again does
                // not refresh the text boxes.
                if (_fieldValues != value)
                {
                    _fieldValues = value;

                    for (int i = 0; i < MaxCustom; i++)
                    {
                        // A short list is padded with empty strings, and padded slots leave their
                        // text box untouched. For example, a list of 4 gets two empty entries at 4
                        // and 5.
                        if (_fieldValues.Count <= i)
                            _fieldValues.Add(String.Empty);
                        else
                        {
                            // Maps the value's position (number value) to the slot whose text box
                            // shows it. A negative result leaves the value with no text box.
                            int index = _customText.GetIndexValueForNumberValue(i);
                            if (index >= 0)
                            {
                                TextBox textBox = GetTextBox(index);
                                textBox.Text = _fieldValues[i];
                            }
                        }
                    }
                }
            }
        }

        protected List<bool> _checkValues;
        public List<bool> CheckValues
        {
            get { return _checkValues; }
            set
            {
                if (_checkValues != value)
                {
                    _checkValues = value;
                    for (int i = 0; i < MaxCustom; i++)
                    {
                        // Padding works as in FieldValues: missing entries become false and leave
                        // their check box unchanged.
                        if (_checkValues.Count <= i)
                            _checkValues.Add(false);
                        else
                        {
                            int index = _customChecks.GetIndexValueForNumberValue(i);
                            if (index >= 0)
                            {
                                CheckBox checkBox = GetCheckBox(index);
                                checkBox.Checked = _checkValues[i];
                            }
                        }
                    }
                }
            }
        }

        protected readonly string Txt = "txt";
        protected readonly string Cb = "cb";
        protected readonly string Lbl = "lbl";
        /// <summary>
        /// Both tables must be set by the derived class; every Get* lookup goes through them.
        /// </summary>
        protected TableLayoutPanel _txtTable;
        protected TableLayoutPanel _chkTable;

        protected CustomFieldsBase()
        {
        }

        protected void RemoveUnusedFields()
        {
            // For each of the six slots, a slot with a matching attribute gets its caption and its
            // number value in Tag. A slot with no match loses its controls, so later lookups by
            // name return null for it.
            for (int i = MaxCustom - 1; i >= 0; i--)
            {
                Label label = GetLabel(i);
                TextBox textBox = GetTextBox(i);

                string labelText;
                if (GetLabelForIndex(_customText, i, out labelText))
                {
                    label.Text = labelText;
                    textBox.Tag = _customText.GetNumberValueForIndex(i);
                }
                else
                {
                    _txtTable.Controls.Remove(textBox);
                    _txtTable.Controls.Remove(label);
                }
            }
            for (int i = MaxCustom - 1; i >= 0; i--)
            {
                CheckBox checkBox = GetCheckBox(i);

                string labelText;
                if (GetLabelForIndex(_customChecks, i, out labelText))
                {
                    checkBox.Text = labelText;
                    checkBox.Tag = _customChecks.GetNumberValueForIndex(i);
                }
                else
                {
                    _chkTable.Controls.Remove(checkBox);
                }
            }
        }

        /// <summary>
        /// The first attribute whose Ordinal equals the slot wins. On no match, label is null and
        /// the method returns false.
        /// </summary>
        bool GetLabelForIndex(MetaAttributeCollection attribs, int index, out string label)
        {
            label = null;
            foreach (MetaAttribute attrib in attribs)
            {
                if (attrib.Ordinal == index)
                {
                    label = attrib.StringValue;
                    return true;
                }
            }

            return false;
        }

        protected void CustomText_TextChanged(object sender, EventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            // Tag holds the number value set in RemoveUnusedFields. The list must already have
            // that entry, which the setter's padding provides for values below MaxCustom.
            _fieldValues[(int)textbox.Tag] = textbox.Text;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("FieldValues"));
        }

        protected void CustomCheck_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            _checkValues[(int)checkBox.Tag] = checkBox.Checked;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("CheckValues"));
        }

        protected Label GetLabel(int i)
        {
            // Controls are found by name, using the prefix plus the 1-based slot, so slot 0 is
            // "lbl1". The result is null if no control has that name or it is not a Label.
            Label label = _txtTable.Controls[Lbl + (i + 1)] as Label;
            return label;
        }

        protected CheckBox GetCheckBox(int i)
        {
            CheckBox checkbox = _chkTable.Controls[Cb + (i + 1)] as CheckBox;
            return checkbox;
        }

        protected TextBox GetTextBox(int i)
        {
            TextBox textbox = _txtTable.Controls[Txt + (i + 1)] as TextBox;
            return textbox;
        }
    }
}

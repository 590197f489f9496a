/*
 * Shows one editor at a time, picked by the runtime type of the assigned operand info, and
 * converts between that editor and an object array of operand values. Setting OperandInfo hides
 * every child control, then shows and resets the matching editor. ValidateOperands, the
 * OperandValues getter and the setter all branch on the same list of kinds, so OperandInfo must be
 * assigned before they are used. GetFormDefault and SetFormDefault turn the operand kind and its
 * values into a SerializableDictionary string and back, recreating the operand info from its short
 * type name. FixRange splits each range row evenly whenever its panel is resized, and Enter in the
 * wired text boxes raises FilterApply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// This panel is a UI for the corresponding PMS.Business.IFilterOperand object
    /// </summary>
    public partial class FilterOperandPanel : UserControl
    {
        /// <summary>
        /// The current operand descriptor, null until assigned. Its runtime type chooses both the
        /// visible editor and the shape of the operand array in every branch below.
        /// </summary>
        private IFilterOperandInfo _operandInfo;
        /// <summary>
        /// Keys chosen in the pick-list dialog. The getter returns this same list object as the
        /// only pick-list operand, and GetFormDefault writes it as Operand1.
        /// </summary>
        private IList<string> _pickListSelectedKeys = new List<string>();

        /// <summary>
        /// Starts false. It is set and read only in btnPickList_Click.
        /// </summary>
        private bool addEvdaRia = false;
        private Type previouscontrol;

        public FilterOperandPanel()
        {
            InitializeComponent();
            // panRange gets its resize handler here, while the two date-range panels get theirs in
            // the designer. All three handlers end in FixRange.
            panRange.Resize += new EventHandler(panRange_Resize);
        }

        #region ValidateOperands()

        /// <summary>
        /// Used prior to setting the values of the operands of the IFilterOperand object;
        /// checks whether they are valid,
        /// i.e. that they can be cast to an unambiguous .NET type
        /// such as int, decimal, DateTime, string, etc.
        /// </summary>
        /// <returns></returns>
        public bool ValidateOperands()
        {
            // A null operand info matches none of these checks and falls through to the throw at
            // the end. Every non-numeric kind is accepted without inspecting its editor.
            if (_operandInfo is NullOperandInfo) { return true; }
            if (_operandInfo is DateOperandInfo) { return true; }
            if (_operandInfo is ShortDateOperandInfo) { return true; }
            if (_operandInfo is TextFilterOperandInfo) { return true; }
            if (_operandInfo is NameFilterOperandInfo) { return true; }
            if (_operandInfo is DateRangeOperandInfo) { return true; }
            if (_operandInfo is ShortDateRangeOperandInfo) { return true; }
            // An empty box is checked as "0", which matches the getter's fallback, so leaving a
            // numeric field blank always validates.
            if (_operandInfo is IntegerFieldOperandInfo) { return Common.Str.IsInt(string.IsNullOrEmpty(textField.Text) ? "0" : textField.Text); }
            if (_operandInfo is DecimalFieldOperandInfo) { return Common.Str.IsDecimal(string.IsNullOrEmpty(textField.Text) ? "0" : textField.Text); }
            if (_operandInfo is DoubleFieldOperandInfo) { return Common.Str.IsDouble(string.IsNullOrEmpty(textField.Text) ? "0" : textField.Text); }
            if (_operandInfo is PickListOperandInfo) { return true; }
            if (_operandInfo is DropDownOperandInfo) { return true; }
            // Reached for null or for any kind not listed above, including a null returned from
            // CreateOperandInfo.
            throw new UnsupportedOperandInfoException(_operandInfo);
        }

        #endregion

        #region OperandValues

        /// <summary>
        /// Gets and Sets the OperandValues of the current IFilterOperand object,
        /// based on the UI in the FilterOperandPanel
        /// </summary>
        public object[] OperandValues
        {
            get
            {
                // This is computed before the type checks. Blank or whitespace-only text becomes
                // "0", and "  42 " becomes "42". The Parse calls below throw on text such as
                // "12a", so callers run ValidateOperands first.
                string number = (textField.Text.Trim() == "") ? "0" : textField.Text.Trim();
                if (_operandInfo is NullOperandInfo) { return null; }
                // .Date drops the time of day, which matters because OperandInfo sets the pickers
                // to DateTime.Now.
                if (_operandInfo is DateOperandInfo) { return new object[] { datePicker.Value.Date }; }
                if (_operandInfo is ShortDateOperandInfo) { return new object[] { shortDatePicker.Value.Date }; }
                if (_operandInfo is TextFilterOperandInfo) { return new object[] { textField.Text.Trim() }; }
                if (_operandInfo is NameFilterOperandInfo) { return new object[] { txtFirstName.Text.Trim(), txtLastName.Text.Trim() }; }
                if (_operandInfo is DateRangeOperandInfo) { return new object[] { dateRange1.Value.Date, dateRange2.Value.Date }; }
                if (_operandInfo is ShortDateRangeOperandInfo) { return new object[] { shortDateRange1.Value.Date, shortDateRange2.Value.Date }; }
                if (_operandInfo is IntegerFieldOperandInfo) { return new object[] { Int32.Parse(number) }; }
                if (_operandInfo is DecimalFieldOperandInfo) { return new object[] { Decimal.Parse(number) }; }
                if (_operandInfo is DoubleFieldOperandInfo) { return new object[] { Double.Parse(number) }; }
                if (_operandInfo is PickListOperandInfo) { return new object[] { _pickListSelectedKeys }; }
                if (_operandInfo is DropDownOperandInfo)
                {
                    DropDownOperandInfo ddoi = (DropDownOperandInfo)_operandInfo;
                    // With no selection the operand is the int 0. Otherwise it is the option at
                    // the same index, because the combo items were filled from _labels in the same
                    // order as _options.
                    return new object[] { (ddlField.SelectedIndex == -1) ? 0 : ddoi._options[ddlField.SelectedIndex] };
                }
                throw new UnsupportedOperandInfoException(_operandInfo);
            }
            set
            {
                // value is indexed without length or type checks. Dates, text and numbers take the
                // getter's shapes, while the pick-list and drop-down kinds take the serialized
                // strings written by GetFormDefault.
                if (_operandInfo is NullOperandInfo) { return; }
                if (_operandInfo is DateOperandInfo) { datePicker.Value = (DateTime)value[0]; return; }
                if (_operandInfo is ShortDateOperandInfo) { shortDatePicker.Value = (DateTime)value[0]; return; }
                if (_operandInfo is TextFilterOperandInfo) { textField.Text = (string)value[0]; return; }
                if (_operandInfo is NameFilterOperandInfo) { txtFirstName.Text = (string)value[0]; txtLastName.Text = (string)value[1]; return; }
                if (_operandInfo is DateRangeOperandInfo) { dateRange1.Value = (DateTime)value[0]; dateRange2.Value = (DateTime)value[1]; return; }
                if (_operandInfo is ShortDateRangeOperandInfo) { shortDateRange1.Value = (DateTime)value[0]; shortDateRange2.Value = (DateTime)value[1]; return; }
                // Zero shows as an empty box, the inverse of the getter's empty-to-0 rule: 0 gives
                // "" and 15 gives "15". A decimal 0.00 formats as "0.00", which is not "0", so it
                // is shown as is.
                if (_operandInfo is IntegerFieldOperandInfo) { textField.Text = (value[0].ToString() == "0") ? "" : value[0].ToString(); return; }
                if (_operandInfo is DecimalFieldOperandInfo) { textField.Text = (value[0].ToString() == "0") ? "" : value[0].ToString(); return; }
                if (_operandInfo is DoubleFieldOperandInfo) { textField.Text = (value[0].ToString() == "0") ? "" : value[0].ToString(); return; }
                if (_operandInfo is PickListOperandInfo)
                {
                    // value[0] is a serialized key list and value[1] a serialized
                    // key-to-display-text map. The second replaces the operand info's Values
                    // completely.
                    _pickListSelectedKeys = new SerializableList((string)value[0]).ToStringList();
                    PickListOperandInfo plfi = (PickListOperandInfo)_operandInfo;
                    plfi.Values = new Dictionary<string, string>();
                    foreach (var item in (new SerializableDictionary((string)value[1])).Data)
                    {
                        KeyValuePair<string, object> kvp = item;
                        plfi.Values[kvp.Key] = (string)kvp.Value;
                    }
                    // After a restore the box lists the keys themselves. After a dialog selection
                    // btnPickList_Click lists display texts instead.
                    txtPickList.Text = Common.Str.CommaSeparatedList(_pickListSelectedKeys, "", true);
                    return;
                }
                if (_operandInfo is DropDownOperandInfo)
                {
                    // value[1] is the option list as text, written by GetFormDefault. value[0] is
                    // the selected index.
                    SerializableList sl = new SerializableList((string)value[1]);
                    DropDownOperandInfo ddoi = (DropDownOperandInfo)_operandInfo;
                    if (ddoi._options != null)
                        (ddoi._options).Clear();
                    if (ddoi._labels != null)
                        ddoi._labels.Clear();
                    // Options and labels come from the same serialized list, so after a restore
                    // each label equals its option's text.
                    ddoi._options = (List<object>)sl.Data;
                    ddoi._labels = sl.ToStringList();
                    int selected = (int)value[0];
                    // The index is applied only when it falls inside the current combo items. This
                    // branch does not refill the items.
                    if (ddlField.Items.Count > selected)
                        ddlField.SelectedIndex = selected;
                    return;
                }
                throw new UnsupportedOperandInfoException(_operandInfo);
            }
        }

        #endregion

        #region OperandInfo

        /// <summary>
        /// Gets and Sets the IFilterOperandInfo object to be used,
        /// and adjusts the UI accordingly
        /// </summary>
        public IFilterOperandInfo OperandInfo
        {
            get
            {
                return _operandInfo;
            }
            set
            {
                _operandInfo = value;
                // Every direct child, including ddlField and textField, is hidden first, so only
                // the editor chosen below becomes visible.
                foreach (Control c in this.Controls) c.Hide();

                if (_operandInfo == null)
                {
                    return;
                }

                if (_operandInfo is NullOperandInfo) { return; }
                if (_operandInfo is DateOperandInfo) { panDate.Show(); datePicker.Value = DateTime.Now; return; }
                if (_operandInfo is ShortDateOperandInfo) { panShortDate.Show(); shortDatePicker.Value = DateTime.Now; return; }
                if (_operandInfo is TextFilterOperandInfo)
                {
                    TextFilterOperandInfo tfoi = (TextFilterOperandInfo)_operandInfo;
                    // A null limit maps to MaxLength 0, which a WinForms TextBox treats as no
                    // length limit.
                    if (tfoi.limit != null)
                        textField.MaxLength = (int)tfoi.limit;
                    else
                        textField.MaxLength = 0;
                    textField.Show(); textField.Text = ""; return;
                }
                if (_operandInfo is NameFilterOperandInfo) { panName.Show(); txtFirstName.Text = ""; txtLastName.Text = ""; return; }
                if (_operandInfo is DateRangeOperandInfo) { panDateRange.Show(); dateRange1.Value = DateTime.Now; dateRange2.Value = DateTime.Now; return; }
                if (_operandInfo is ShortDateRangeOperandInfo) { panShortDateRange.Show(); shortDateRange1.Value = DateTime.Now; shortDateRange2.Value = DateTime.Now; return; }
                if (_operandInfo is IntegerFieldOperandInfo) { textField.Show(); textField.Text = ""; return; }
                if (_operandInfo is DecimalFieldOperandInfo) { textField.Show(); textField.Text = ""; return; }
                if (_operandInfo is DoubleFieldOperandInfo) { textField.Show(); textField.Text = ""; return; }
                // A fresh key list is created so that selections made for the previous operand do
                // not carry over.
                if (_operandInfo is PickListOperandInfo) { panPickList.Show(); txtPickList.Text = ""; _pickListSelectedKeys = new List<string>(); return; }
                if (_operandInfo is DropDownOperandInfo)
                {
                    ddlField.Items.Clear();
                    DropDownOperandInfo ddoi = (DropDownOperandInfo)_operandInfo;
                    // Labels are added in list order, so combo index i corresponds to _options[i].
                    // Setting SelectedIndex to 0 requires at least one label.
                    foreach (var label in ddoi._labels) ddlField.Items.Add(label);
                    ddlField.SelectedIndex = 0; ddlField.Show();
                    return;
                }
                else throw new UnsupportedOperandInfoException(_operandInfo);
            }
        }

        #endregion

        #region FixRange

        /// <summary>
        /// Gives the left and right controls equal halves of the width left over after the label
        /// and its margins. For width 400, a 25-pixel label and margins 0 and 3: lsize is 28 and
        /// size is 372, so left spans 0 to 186, the label sits at 186 and right starts at 214 with
        /// width 186. With an odd size such as 371, left gets 185 and right gets 186.
        /// </summary>
        private void FixRange(int width, Control left, Control label, Control right)
        {
            int lsize = label.Width + label.Margin.Left + label.Margin.Right;
            int size = width - lsize;
            //left
            left.Left = 0; left.Width = size / 2;
            //center
            label.Left = left.Width + label.Margin.Left;
            //right
            right.Left = left.Width + lsize;
            right.Width = size - (size / 2);
        }

        /// <summary>
        /// The sender's width is the panel's new width, so the three range controls always fill
        /// their row.
        /// </summary>
        private void panRange_Resize(object sender, EventArgs e)
        {
            Control ctl = (Control)sender;
            FixRange(ctl.Width, txtRange1, lblRange, txtRange2);
        }
        private void panDateRange_Resize(object sender, EventArgs e)
        {
            Control ctl = (Control)sender;
            FixRange(ctl.Width, dateRange1, lblDateRange, dateRange2);
        }
        private void panShortDateRange_Resize(object sender, EventArgs e)
        {
            Control ctl = (Control)sender;
            FixRange(ctl.Width, shortDateRange1, lblShortDateRange, shortDateRange2);
        }

        #endregion

        #region PickList

        /// <summary>
        /// selections is the operand info's own Values dictionary, not a copy. The display-text
        /// edits below therefore stay in the operand info and are saved by GetFormDefault.
        /// </summary>
        private void btnPickList_Click(object sender, EventArgs e)
        {

            //Special processing for Intouch and Bed&Breakfast bookings.
            Dictionary<string, string> selections = ((PickListOperandInfo)_operandInfo).Values;
            
            //Convert the names to the Description
            if (selections.ContainsValue(ReservationBookedOn.AvailabilityOnline.ToString()))
            {
                selections[ReservationBookedOn.AvailabilityOnline.ToString()] = Common.NameAttribute.GetValue(ReservationBookedOn.AvailabilityOnline);
            }

            if (selections.ContainsValue(ReservationBookedOn.EvdaRiaNetRate.ToString()))
            {
                selections[ReservationBookedOn.EvdaRiaNetRate.ToString()] = Common.NameAttribute.GetValue(ReservationBookedOn.EvdaRiaNetRate);

                // Remove the search key for the listing site.
                if (selections.ContainsValue("BedandBreakfast.com"))
                {
                    // The listing-site key is hidden from the dialog while Bed&Breakfast is
                    // offered. addEvdaRia records the removal so the key can be restored after
                    // selection.
                    selections.Remove("BedandBreakfast.com");
                    // The key restore after the dialog depends on this flag.
                    addEvdaRia = true;
                }
            }
            else if (selections.ContainsValue("BedandBreakfast.com"))
                selections["BedandBreakfast.com"] = "Bed&Breakfast.com";
         
            // The dialog receives the key-to-display-text map and the keys currently chosen.
            FilterPickList picklist = new FilterPickList(selections, _pickListSelectedKeys);

            if (picklist.ShowDialog() == DialogResult.OK)
            {
                // Keys and text change only on OK. Cancel keeps the earlier selection and text.
                _pickListSelectedKeys = picklist.SelectedKeys;

                //Special processing for Intouch and Bed&Breakfast bookings.
                if (addEvdaRia && picklist.SelectedKeys.Contains(ReservationBookedOn.EvdaRiaNetRate.ToString()))
                {
                    _pickListSelectedKeys.Add("BedandBreakfast.com");  // Add the key back into the Search list.
                }

                // Builds the display text from the dialog's chosen keys. A key missing from
                // selections, such as the removed listing-site key, is skipped.
                IList<string> txtList = new List<string>();
                foreach (string key in picklist.SelectedKeys)
                {
                    if (selections.ContainsKey(key))
                    {
                        txtList.Add(selections[key]);
                    }
                }

                txtPickList.Text = Common.Str.CommaSeparatedList(txtList, "", true);
            }
        }
        #endregion

        #region Handle KeyUp RETURN Key

        /// <summary>
        /// Raised when Enter is released in textField, txtFirstName, txtLastName or txtRange2, as
        /// wired in the designer.
        /// </summary>
        public event EventHandler<FilterApplyEventArgs> FilterApply;

        public class FilterApplyEventArgs : EventArgs { }

        private void FilterOperandPanel_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                // The event is invoked directly, so a handler is expected to be attached.
                FilterApply(this, new FilterApplyEventArgs());
            }
        }

        #endregion

        #region Get and Set FormDefault

        /// <summary>
        /// Returns an empty string when no operand info is assigned, and SetFormDefault ignores an
        /// empty string.
        /// </summary>
        internal string GetFormDefault()
        {
            if (OperandInfo == null) return "";

            SerializableDictionary sd = new SerializableDictionary();

            // This reads through the getter, so numeric text is parsed here as well.
            object[] values = OperandValues;
            int count = (values == null) ? 0 : values.Length;
            // The short type name is the only link back to the operand kind. It must match a case
            // in CreateOperandInfo, or the restore yields null.
            sd["OperandInfo"] = OperandInfo.GetType().Name;
            sd["NumberOfOperands"] = count;
            if (OperandInfo is PickListOperandInfo)
            {
                // Pick lists are always saved as two operands: the key list as Operand1 and the
                // display map as Operand2.
                sd["NumberOfOperands"] = 2;
                SerializableList operand1 = new SerializableList();
                foreach (string val1 in _pickListSelectedKeys) operand1.Add(val1);
                sd["Operand1"] = operand1.ToString();
                SerializableDictionary operand2 = new SerializableDictionary();
                foreach (KeyValuePair<string, string> val2 in (OperandInfo as PickListOperandInfo).Values) operand2[val2.Key] = val2.Value;
                sd["Operand2"] = operand2.ToString();
            }
            else if (OperandInfo is DropDownOperandInfo)
            {
                sd["NumberOfOperands"] = 2;
                // A drop-down is stored as the selected index plus the option values as text. On
                // restore, both the options and the labels are rebuilt from that one list.
                sd["Operand1"] = ddlField.SelectedIndex;
                SerializableList operand2 = new SerializableList();
                foreach (object item in (OperandInfo as DropDownOperandInfo)._options)
                    operand2.Add(item.ToString());
                sd["Operand2"] = operand2.ToString();
            }
            else
                for (int i = 0; i < count; i++)
                    sd["Operand" + (i + 1)] = values[i];
            // Returns a single string holding the operand kind name, the operand count and each
            // Operand1, Operand2 entry.
            return sd.ToString();
        }

        internal void SetFormDefault(string stringDictionary)
        {
            // Null or empty input leaves the panel unchanged.
            if (string.IsNullOrEmpty(stringDictionary)) return;
            SerializableDictionary sd = new SerializableDictionary(stringDictionary);
            // Starts with two slots. A NumberOfOperands entry replaces the array, so operands read
            // before it are lost, and restoring depends on sd.Data yielding entries in the order
            // GetFormDefault added them.
            object[] values = new object[2];
            foreach (var item in sd.Data)
                switch (item.Key)
                {
                    case "OperandInfo":
                        // This assigns the field, not the OperandInfo property, so no editor is
                        // shown or reset. An unknown name gives null, and the OperandValues setter
                        // then throws.
                        _operandInfo = CreateOperandInfo((string)item.Value);
                        break;
                    case "NumberOfOperands":
                        // A null operand info is saved with a count of 0, giving an empty array
                        // that its setter branch never indexes.
                        values = new object[(int)item.Value];
                        break;
                    case "Operand1":
                        values[0] = item.Value;
                        break;
                    case "Operand2":
                        values[1] = item.Value;
                        break;
                }
            // The values go through the same per-kind setter as a direct assignment.
            OperandValues = values;
        }

        /// <summary>
        /// Maps the short type names written by GetFormDefault back to new instances. Pick-list and
        /// drop-down infos start empty and are filled by the OperandValues setter.
        /// </summary>
        private IFilterOperandInfo CreateOperandInfo(string type)
        {
            switch (type)
            {
                case "NullOperandInfo": return new NullOperandInfo();
                case "DateOperandInfo": return new DateOperandInfo();
                case "ShortDateOperandInfo": return new ShortDateOperandInfo();
                case "TextFilterOperandInfo": return new TextFilterOperandInfo();
                case "NameFilterOperandInfo": return new NameFilterOperandInfo();
                case "DateRangeOperandInfo": return new DateRangeOperandInfo();
                case "ShortDateRangeOperandInfo": return new ShortDateRangeOperandInfo();
                case "IntegerFieldOperandInfo": return new IntegerFieldOperandInfo();
                case "DecimalFieldOperandInfo": return new DecimalFieldOperandInfo();
                case "DoubleFieldOperandInfo": return new DoubleFieldOperandInfo();
                case "PickListOperandInfo": return new PickListOperandInfo(null);
                case "DropDownOperandInfo": return new DropDownOperandInfo(null, null);
            }
            return null;
        }

        #endregion
    }
}

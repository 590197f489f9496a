/*
 * Loads occupancy map, list, warning-message and property options from session state and meta
 * attributes into a modal dialog, and writes them back when OK is clicked. ShowPopup creates the
 * form, calls AddBindings to fill the controls, then shows it; btnOk_Click does the same mapping
 * in reverse. The warning checkboxes are matched by control name to boolean properties on User
 * through reflection, with each value inverted. The constructor fills the colour and refresh-rate
 * lists before AddBindings runs, so the saved values have items to select.
 */
using System;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Settings;
using User = Norvedex.Pms.Business.Settings.User;

namespace Norvedex.Pms.Client
{
    public partial class SettingsListsAndOccMap : Norvedex.Pms.UI.Win.PmsForm
    {

        /// <summary>
        /// Creates a new instance of this form
        /// </summary>
        public SettingsListsAndOccMap()
        {
            InitializeComponent();
            colorPickerComboBox1.Items.AddRange(Norvedex.Pms.UI.Win.ColorPickerComboBox.LoadGrayScaleColors());
            // The items are added here so that AddBindings, which runs after construction, can
            // pick the saved rate among them.
            ccRefreshRate.Items.AddRange(timeconverter);
        }
        /// <summary>
        /// Keys are in milliseconds, for example 30000 for "30 seconds" and 300000 for "5 minutes".
        /// Key 0 is listed as "Never".
        /// </summary>
        private static readonly TimeRate[] timeconverter =
            {
                new TimeRate(30000,"30 seconds"),
                new TimeRate(60000,"1 minute"),
                new TimeRate(120000,"2 minutes"),
                new TimeRate(300000,"5 minutes"),
                new TimeRate(600000,"10 minutes"),
                new TimeRate(900000,"15 minutes"),
                new TimeRate(0,"Never")
            };
        /// <summary>
        /// Show the settings dialog.  This method may be called from anywhere.
        /// </summary>
        /// <param name="owner">The parent control, form, etc.</param>
        public static void ShowPopup(Control owner)
        {
            // The wait cursor covers form construction and binding. It is reset only after the
            // modal dialog has closed.
            owner.Cursor = Cursors.WaitCursor;

            using (SettingsListsAndOccMap form = new SettingsListsAndOccMap())
            {
                form.AddBindings();
                form.ShowDialog(owner);
            }

            owner.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Add bindings to the controls
        /// </summary>
        private void AddBindings()
        {
            // A non-empty saved colour means rates are shown. Setting Checked fires
            // chkShowRates_CheckedChanged, which enables the picker and selects index 1. The next
            // line then replaces that default with the saved colour.
            if (!string.IsNullOrEmpty(Session.State.Server.OccMapShowRatesColor))
            {
                this.chkShowRates.Checked = true;
                this.colorPickerComboBox1.SelectedColor = Session.State.Server.OccMapShowRatesColor;
            }
            // A saved "both" choice takes precedence over code or name.
            this.rbShowCode.Checked = Session.State.Server.OccMapShowRoomsByCode && !Session.State.Server.ShowRoomsCodeAndName;
            this.rbShowName.Checked = !Session.State.Server.OccMapShowRoomsByCode && !Session.State.Server.ShowRoomsCodeAndName;
            this.rbShowBoth.Checked = Session.State.Server.ShowRoomsCodeAndName;

            this.cbOtherName.Checked = Session.State.Server.OccMapShowOtherName;
            this.cbCompanyName.Checked = Session.State.Server.OccMapShowCompany;
            this.cbCustomerAddress.Checked = Session.State.Server.OccMapShowAddress;
            this.cbWorkPhone.Checked = Session.State.Server.OccMapShowWorkPhone;
            this.cbHomePhone.Checked = Session.State.Server.OccMapShowHomePhone;
            this.cbCellPhone.Checked = Session.State.Server.OccMapShowCellPhone;
            this.cbEmail.Checked = Session.State.Server.OccMapShowEmail;
            this.cbNumPeople.Checked = Session.State.Server.OccMapShowNumPeople;
            this.cbCheckin.Checked = Session.State.Server.OccMapShowCheckedInStatus;
            this.cbPayStatus.Checked = Session.State.Server.OccMapShowPaymentStatus;
            this.cbAmountPaid.Checked = Session.State.Server.OccMapShowAmountPaid;
            this.cbAmountDue.Checked = Session.State.Server.OccMapShowAmountDue;
            this.cbMaskPhonesCheckBox.Checked = Session.State.Server.MaskPhoneNumbers;
            // A new TimeRate with empty text is never one of the array entries. The selection
            // therefore depends on TimeRate equality matching by key.
            this.ccRefreshRate.SelectedItem = new TimeRate(Session.State.Server.ListRefreshRate, string.Empty);

            Type t = typeof(User);
            // Every control in this table must be a CheckBox whose Name matches a bool property on
            // User. A checked box means the warning is shown, so the stored Hide value is negated.
            foreach (System.Windows.Forms.Control ctl in this.WarningMessageTable.Controls)
            {
                System.Reflection.PropertyInfo pi = t.GetProperty(ctl.Name);
                ((CheckBox)ctl).Checked = !(bool)pi.GetValue(Session.UserSettings, null);
            }
            // Ensure is given false as the default, which applies when no stored flag exists.
            this.cbRequireReferral.Checked = MetaAttribute.Ensure(Session.State.Token, MetaCategory.PropertySettings, "RequireReferral", false).BoolValue;
            this.cbAllowMarketing.Checked = MetaAttribute.Ensure(Session.State.Token, MetaCategory.PropertySettings, "AllowDefaultMarketing", false).BoolValue;
            // Assigning a NumericUpDown Value outside its Minimum and Maximum throws. The defaults
            // 85 and 35 fall inside the designer ranges of 80–90 and 30–40, but stored values are
            // not clamped.
            this.nmCellWidth.Value = MetaAttribute.Ensure(Session.State.Token, MetaCategory.Other, "AddRoomCellWidth", 85).NumberValueInt;
            this.nmCellHeight.Value = MetaAttribute.Ensure(Session.State.Token, MetaCategory.Other, "AddRoomCellHeight", 35).NumberValueInt;
        }
        /// <summary>
        /// Perform form updates
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {   
            // If Both is chosen, the code flag is false and the both flag is true. AddBindings
            // reads that pair back as Both because the both flag wins.
            Session.State.Server.OccMapShowRoomsByCode = rbShowCode.Checked;
            Session.State.Server.ShowRoomsCodeAndName = this.rbShowBoth.Checked;
            // An empty string records that rates are off, which is the case AddBindings tests for.
            Session.State.Server.OccMapShowRatesColor = this.chkShowRates.Checked ? colorPickerComboBox1.SelectedColor : "";  
            Session.State.Server.OccMapShowOtherName = this.cbOtherName.Checked;
            Session.State.Server.OccMapShowCompany = this.cbCompanyName.Checked;
            Session.State.Server.OccMapShowAddress = this.cbCustomerAddress.Checked;
            Session.State.Server.OccMapShowWorkPhone = this.cbWorkPhone.Checked;
            Session.State.Server.OccMapShowHomePhone = this.cbHomePhone.Checked;
            Session.State.Server.OccMapShowCellPhone = this.cbCellPhone.Checked;
            Session.State.Server.OccMapShowEmail = this.cbEmail.Checked;
            Session.State.Server.OccMapShowNumPeople = this.cbNumPeople.Checked;
            Session.State.Server.OccMapShowCheckedInStatus = this.cbCheckin.Checked;
            Session.State.Server.OccMapShowPaymentStatus = this.cbPayStatus.Checked;
            Session.State.Server.OccMapShowAmountPaid = this.cbAmountPaid.Checked;
            Session.State.Server.OccMapShowAmountDue = this.cbAmountDue.Checked;
            Session.State.Server.MaskPhoneNumbers = this.cbMaskPhonesCheckBox.Checked;
            // This requires a selected item. A saved rate that matched no entry leaves the list
            // without a selection.
            Session.State.Server.ListRefreshRate = ((TimeRate)this.ccRefreshRate.SelectedItem).Key;

            Type t = typeof(User);
            foreach (System.Windows.Forms.Control ctl in this.WarningMessageTable.Controls)
            {
                System.Reflection.PropertyInfo pi = t.GetProperty(ctl.Name);
                // Negation turns the checked "show" state back into the stored Hide property
                // value.
                pi.SetValue(Session.UserSettings, !((CheckBox)ctl).Checked, null);
            }
            MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.PropertySettings, "RequireReferral", this.cbRequireReferral.Checked);
            MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.PropertySettings, "AllowDefaultMarketing", this.cbAllowMarketing.Checked);
            // The casts drop no precision, because the up-down values are whole numbers within
            // their ranges.
            MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.Other, "AddRoomCellWidth", (int)this.nmCellWidth.Value);
            MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.Other, "AddRoomCellHeight", (int)this.nmCellHeight.Value);
        }

        private void lnkSelectOccupancyMapColors_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SettingsOccMapColors.ShowSettingsOccMapColors(this);
        }

        /// <summary>
        /// These values are written to session state at once, not on OK. Cancel therefore does not
        /// undo them.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Session.State.Server.OccMapColumnWidth = 52; 
            Session.State.Server.OccMapRowHeight = -1; 
            System.Windows.Forms.MessageBox.Show("The default cell width and height has been restored!", "Occupancy Map");
        }

        private void chkShowRates_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking clears and disables the picker, so btnOk_Click stores an empty colour.
            // Checking enables it and selects index 1 as the starting colour.
            if (!chkShowRates.Checked)
                colorPickerComboBox1.SelectedItem = null;
            
            colorPickerComboBox1.Enabled = chkShowRates.Checked;

            if(chkShowRates.Checked)
                colorPickerComboBox1.SelectedIndex =1;
        
        }

    }
}

/*
 * Lets the user choose whether a login screen appears at startup, with or without passwords, and
 * which view opens first, storing each choice as a server-settings meta attribute. ShowPopup
 * builds the dialog and calls AddBindings, which loads or creates both attributes and checks the
 * matching radio buttons, then shows it modally. The OK button's Click handler writes the checked
 * choices back. The two attribute fields are shared between the bind and save steps, so
 * AddBindings must run before OK can be clicked.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Provides functionality for configuring system login options used at 
    /// application startup.
    /// </summary>
    public partial class SettingsStartup : PmsForm
    {
        /// <summary>
        /// Both fields stay null until AddBindings runs and are the objects that the save methods
        /// update and persist.
        /// </summary>
        private MetaAttribute _loginScreenSetting = null;
        private MetaAttribute _initialViewSetting = null;

        public SettingsStartup()
        {
            InitializeComponent();
        }

        private void AddBindings()
        {
            BindLoginOption();
            BindInitialViewOption();
        }

        private void BindInitialViewOption()
        {
            _initialViewSetting = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "PmsInitialViewOption");
            // When no stored setting exists, a new attribute with the same category and name is
            // created so that a later Save stores it.
            if (_initialViewSetting == null)
            {
                _initialViewSetting = MetaAttribute.New(Session.State.Token);
                _initialViewSetting.Category = MetaCategory.ServerSettings.ToString();
                _initialViewSetting.Name = "PmsInitialViewOption";
            } // if

            // CustomerList is passed to the conversion as the fallback value for the stored text.
            InitialViewOption option = Norvedex.Common.Str.ToEnum<InitialViewOption>(_initialViewSetting.StringValue, InitialViewOption.CustomerList);

            switch (option)
            {
                case InitialViewOption.CustomerList:
                    this.rbCustomerList.Checked = true;
                    break;
                case InitialViewOption.ReservationList:
                    this.rbReservationList.Checked = true;
                    break;
                case InitialViewOption.OccupancyMap:
                    this.rbOccupancyMap.Checked = true;
                    break;
                default:
                    // The exception propagates out of AddBindings, so ShowPopup never reaches
                    // ShowDialog.
                    throw new UnsupportedInitialViewException("{0} is not a valid initial view option", option);
            }
        }

        private void BindLoginOption()
        {
            _loginScreenSetting = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "PmsLoginOption");
            if (_loginScreenSetting == null)
            {
                _loginScreenSetting = MetaAttribute.New(Session.State.Token);
                _loginScreenSetting.Category = MetaCategory.ServerSettings.ToString();
                _loginScreenSetting.Name = "PmsLoginOption";
            } // if

            LoginScreenOption option = Norvedex.Common.Str.ToEnum<LoginScreenOption>(_loginScreenSetting.StringValue, LoginScreenOption.Disabled);

            UserCollection users = UserCollection.Get(UserType.Innkeeper);
            // With more than one innkeeper, disabling the login screen is not offered. For
            // example, two innkeepers and a stored "Disabled" check the without-passwords button
            // instead.
            if (users.Count > 1)
            {
                this.rbDisableLogin.Enabled = false;
                if (option == LoginScreenOption.Disabled)
                {
                    option = LoginScreenOption.EnabledWithoutPasswords;
                } // if
            } // if

            // No default branch, so an unmatched value leaves all three buttons unchecked.
            switch (option)
            {
                case LoginScreenOption.Disabled:
                    this.rbDisableLogin.Checked = true;
                    break;
                case LoginScreenOption.EnabledWithPasswords:
                    this.rbLoginWithPasswords.Checked = true;
                    break;
                case LoginScreenOption.EnabledWithoutPasswords:
                    this.rbLoginWithoutPasswords.Checked = true;
                    break;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Runs before the dialog closes with DialogResult.OK; Cancel skips both saves.
            this.SaveLoginOption();
            this.SaveInitialViewOption();
        }

        private void SaveInitialViewOption()
        {
            if (this.rbCustomerList.Checked)
            {
                _initialViewSetting.StringValue = InitialViewOption.CustomerList.ToString();
            }
            else if (this.rbReservationList.Checked)
            {
                _initialViewSetting.StringValue = InitialViewOption.ReservationList.ToString();
            }
            else
            {
                // Reached whenever neither of the first two buttons is checked. The setting is
                // saved on every OK, even if unchanged.
                _initialViewSetting.StringValue = InitialViewOption.OccupancyMap.ToString();
            }

            _initialViewSetting.Save();
        }

        private void SaveLoginOption()
        {
            LoginScreenOption option;
            if (this.rbDisableLogin.Checked) 
            {
                option = LoginScreenOption.Disabled;
            }
            else if (this.rbLoginWithPasswords.Checked)
            {
                option = LoginScreenOption.EnabledWithPasswords;
            }
            else
            {
                // Also reached when no button is checked, so that state is saved as without
                // passwords.
                option = LoginScreenOption.EnabledWithoutPasswords;
            } // if

            string enumValue = option.ToString();
            // Saves and updates the desktop only when the text differs. The two-innkeeper remap
            // above therefore persists on the first OK even if the user changed nothing.
            if (enumValue != _loginScreenSetting.StringValue)
            {
                _loginScreenSetting.StringValue = enumValue;
                _loginScreenSetting.Save();
                Desktop.Instance.SetChangeUserVisability(option);
            } //if
        }

        /// <summary>
        /// Shows the dialog to modify startup and login options.
        /// </summary>
        public static void ShowPopup(Control owner)
        {
            // The wait cursor covers construction and binding. It is reset only after the modal
            // dialog closes.
            owner.Cursor = Cursors.WaitCursor;
            using (SettingsStartup theDialog = new SettingsStartup())
            {
                theDialog.AddBindings();
                theDialog.ShowDialog(owner);
            }
            owner.Cursor = Cursors.Default;
        }

        private void linkSetPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the password dialog for the session's active user, owned by this dialog.
            UserSetPassword.ShowDialog(Session.ActiveUser, this);
        }
    }
}

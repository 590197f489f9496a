using System;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Security settings: whether users must log in when the client starts (the server setting
    /// PmsLoginRequired, read by Server.PmsLoginRequired where the login options feature is off),
    /// and the password of the user logged in. The setting is saved on OK.
    /// </summary>
    public class SettingsSecurity : PmsForm
    {
        private const string SettingName = "PmsLoginRequired";
        private readonly MetaAttribute _loginRequired;
        private readonly XCheckBox chkLoginRequired;

        private SettingsSecurity()
        {
            _loginRequired = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, SettingName);
            if (_loginRequired == null)
            {
                _loginRequired = MetaAttribute.New(Session.State.Token);
                _loginRequired.Category = MetaCategory.ServerSettings.ToString();
                _loginRequired.Name = SettingName;
                _loginRequired.BoolValue = false;
            }
            DialogLayout layout = new DialogLayout(this, "Security", btnOK_Click);
            chkLoginRequired = layout.Add(null, new XCheckBox { Text = "Users must log in when " + Messages.ApplicationName + " starts", AutoSize = true, Checked = _loginRequired.BoolValue });
            XLinkLabel linkPassword = layout.Add(null, new XLinkLabel { Text = "Set your password...", AutoSize = true });
            linkPassword.LinkClicked += delegate { UserSetPassword.ShowDialog(Session.ActiveUser, this); };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (chkLoginRequired.Checked != _loginRequired.BoolValue || _loginRequired.IsNew)
            {
                _loginRequired.BoolValue = chkLoginRequired.Checked;
                _loginRequired.Save();
                Session.State.RefreshSettings();
            }
        }

        public static void ShowPopup(Control owner)
        {
            using (SettingsSecurity form = new SettingsSecurity())
            {
                form.ShowDialog(owner);
            }
        }
    }
}

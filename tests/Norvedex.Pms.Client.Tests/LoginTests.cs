using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    [Collection("Client")]
    public class LoginTests
    {
        readonly ClientFixture _client;

        public LoginTests(ClientFixture client) { _client = client; }

        /// <summary>The Login form as the client's start shows it: picks a user, types a password and presses Login.</summary>
        static bool LogInThroughForm(string password, out System.Collections.Generic.List<string> messages)
        {
            Session.LogOut();
            bool result = false;
            using (var form = new Login())
            {
                var fields = typeof(Login).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                var users = (XComboBox)fields.Single(f => f.Name == "ddlLoginName").GetValue(form);
                users.SelectedIndex = users.FindStringExact("Administrator");
                ((TextBox)fields.Single(f => f.Name == "txtPassword").GetValue(form)).Text = password;
                messages = ClientFixture.ClosingMessageBoxes(() => typeof(Login).GetMethod("DoLogin", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null));
                result = (bool)fields.Single(f => f.Name == "_result").GetValue(form);
            }
            return result;
        }

        /// <summary>File, Exit on the Desktop as the client controller shows it: the window closes and the client's loop ends.</summary>
        [Fact]
        public void FileExitClosesTheDesktop()
        {
            using (var desktop = new Desktop())
            {
                ClientFixture.Drive(desktop.ShowFromClientController, f => { if (f == desktop) ClientFixture.Call(desktop, "menuExit_Click", null, System.EventArgs.Empty); });
                Assert.False(desktop.Visible);
            }
        }

        [Fact]
        public void AdministratorLogsInAndAWrongPasswordIsRefused()
        {
            // the login screen set to ask for passwords, as Startup options saves it
            MetaAttribute setting = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "PmsLoginOption");
            string before = setting.StringValue;
            setting.StringValue = LoginScreenOption.EnabledWithPasswords.ToString();
            setting = (MetaAttribute)setting.Save();
            Session.State.Server.Refresh();
            System.Collections.Generic.List<string> messages;
            try
            {
                Assert.False(LogInThroughForm("wrong", out messages));
                Assert.Null(Session.ActiveUser);
                Assert.Equal(new[] { Session.GetResourceString("LoginFailed") }, messages);

                Assert.True(LogInThroughForm("password", out messages));
                Assert.Empty(messages);
                Assert.Equal("Administrator", Session.ActiveUser.LoginName);
            }
            finally
            {
                setting.StringValue = before;
                setting.Save();
                Session.State.Server.Refresh();
                string error;
                if (Session.ActiveUser == null) Session.Login("Administrator", "password", out error);
            }
        }
    }

    public class ClientStartTests
    {
        // On a database not yet activated, the client's first screen (ClientController.GetInitWizard)
        // is the initialization wizard built to lead from its introduction to the activation page;
        // building it reads the texts its designer keeps in InitializationWizard.resx.
        [Fact]
        public void WizardForANotActivatedDatabaseLeadsToActivation()
        {
            using (var form = InitializationWizard.StartAtActivation())
            {
                var wizard = form.Controls.OfType<XWizard>().Single();
                Assert.Equal("Welcome to MelleRix GT", wizard.SelectedPage.Text);
                Assert.Equal("Product Activation", wizard.SelectedPage.NextPage.Text);
            }
        }
    }
}

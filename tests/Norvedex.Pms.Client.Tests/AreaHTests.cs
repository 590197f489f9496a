using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Area H: settings, users, QuickBooks, backup and the system jobs, opened as the Desktop and the settings index open them.</summary>
    [Collection("Client")]
    public class AreaHTests
    {
        readonly ClientFixture _client;

        public AreaHTests(ClientFixture client) { _client = client; }

        static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>Presses a button the way a click does, once the form's message loop runs it (it may open a dialog of its own).</summary>
        static void Press(Form form, Button button) { form.BeginInvoke((Action)button.PerformClick); }

        static Button ButtonNamed(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Button && c.Text.Replace("&", "") == text) return (Button)c;
                Button inner = ButtonNamed(c, text);
                if (inner != null) return inner;
            }
            return null;
        }

        /// <summary>Clicks a settings-index link as the user does, on the index as the Desktop builds it.</summary>
        static void ClickLink(string link)
        {
            using (var index = new ManagementIndex())
            {
                var label = Field<LinkLabel>(index, link);
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });
            }
        }

        string Meta(string name)
        {
            return (string)_client.Sql("select StringValue from MetaAttributes where Category = 'ServerSettings' and Name = '" + name + "'");
        }

        [Fact]
        public void FeaturesShipEnabledSoUsersAndStartupOptionsShow()
        {
            Assert.True(PmsFeature.IsEnabled(PmsFeatureSet.LoginOptions));
            Assert.True(PmsFeature.IsEnabled(PmsFeatureSet.UserEdit));
            Assert.True(PmsFeature.IsEnabled(PmsFeatureSet.ListsAndOccupancyMap));
            Assert.False(PmsFeature.IsEnabled("NoSuchFeature"));
        }

        [Fact]
        public void UserIsAddedWithPermissionsAndGivenANewPassword()
        {
            int step = 0;
            ClientFixture.Drive(() => UserList.ShowPopup(null), form =>
            {
                if (form is UserList && step == 0) { step = 1; Press(form, ButtonNamed(form, "Add...")); }
                else if (form is UserEdit && step == 1)
                {
                    step = 2;
                    Field<TextBox>(form, "txtFirstName").Text = "Jane";
                    Field<TextBox>(form, "txtLastName").Text = "Clerk";
                    Field<TextBox>(form, "txtLoginName").Text = "jclerk";
                    Field<TextBox>(form, "txtPassword").Text = Field<TextBox>(form, "txtConfirmPassword").Text = "first1";
                    Field<RadioButton>(form, "rbDataReadOnly").Checked = true;
                    Field<CheckBox>(form, "cbQuickBooksAccess").Checked = false;
                    Press(form, Field<Button>(form, "btnNotOK"));
                }
                else if (form is UserList && step == 2)
                {
                    step = 3;
                    ListBox users = Field<ListBox>(form, "listUsers");
                    users.SelectedItem = users.Items.Cast<User>().Single(u => u.LoginName == "jclerk");
                    Press(form, ButtonNamed(form, "Set Password..."));
                }
                else if (form is UserSetPassword && step == 3)
                {
                    step = 4;
                    Field<TextBox>(form, "txtPassword").Text = Field<TextBox>(form, "txtConfirmPassword").Text = "second2";
                    form.BeginInvoke((Action)(() => typeof(UserSetPassword).GetMethod("SetPassword", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null)));
                }
                else if (form is UserList && step == 4) form.Close();
            });
            Assert.Equal(4, step);
            Assert.Null(User.Login("jclerk", "first1"));
            User user = User.Login("jclerk", "second2");
            Assert.Equal("Clerk", user.LastName);
            Assert.False(user.CanAccessExport(ExportClass.QuickBooks));
            Assert.True(user.CanViewReport(ReportClass.HousekeepingReport));
            Assert.False(user.CanUpdatePmsData);
        }

        [Theory]
        [InlineData("", "pw", "pw", "Last Name is required.")]
        [InlineData("Smith", "pw", "other", "Password and confirmation do not match.")]
        [InlineData("Smith", "pw", "pw", "Can't use this Login Name.  It's already taken.")]
        public void UserEditRefusesAMissingNameAMismatchedPasswordOrATakenLogin(string lastName, string password, string confirm, string message)
        {
            var messages = ClientFixture.ClosingMessageBoxes(() =>
            {
                using (var form = new UserEdit())
                {
                    typeof(UserEdit).GetField("_user", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, UserCollection.Get(UserType.Innkeeper).AddNew(Session.State.Token));
                    Field<TextBox>(form, "txtLastName").Text = lastName;
                    Field<TextBox>(form, "txtLoginName").Text = "Administrator";
                    Field<TextBox>(form, "txtPassword").Text = password;
                    Field<TextBox>(form, "txtConfirmPassword").Text = confirm;
                    typeof(UserEdit).GetMethod("btnNotOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                    Assert.NotEqual(DialogResult.OK, form.DialogResult);
                }
            });
            Assert.Equal(new[] { message }, messages);
        }

        [Fact]
        public void SecurityLinkSavesLoginRequired()
        {
            ClientFixture.Drive(() => ClickLink("linkSecurity"), form =>
            {
                if (!(form is SettingsSecurity)) return;
                Field<CheckBox>(form, "chkLoginRequired").Checked = true;
                ((Button)form.AcceptButton).PerformClick();
            });
            Assert.Equal("Y", Meta("PmsLoginRequired"));
        }

        [Fact]
        public void StartupOptionsSaveTheInitialView()
        {
            ClientFixture.Drive(() => { using (var owner = new Form()) SettingsStartup.ShowPopup(owner); }, form =>
            {
                if (!(form is SettingsStartup)) return;
                Field<RadioButton>(form, "rbReservationList").Checked = true;
                Field<Button>(form, "btnOK").PerformClick();
            });
            Assert.Equal("ReservationList", Meta("PmsInitialViewOption"));
        }

        [Fact]
        public void SpecialEventIsSavedAsTheOccupancyMapColorsAddDoes()
        {
            SpecialEvent specialEvent = SpecialEvent.New(Session.State.Token);
            DialogResult result = DialogResult.None;
            ClientFixture.Drive(() => result = EditSpecialEvent.ShowSpecialEdit(null, ref specialEvent), form =>
            {
                if (!(form is EditSpecialEvent) || form.Tag != null) return;
                form.Tag = "done";
                Field<TextBox>(form, "txtName").Text = "Harvest Fair";
                Field<DateTimePicker>(form, "dtStart").Value = new DateTime(2030, 9, 12);
                Field<DateTimePicker>(form, "dtEnd").Value = new DateTime(2030, 9, 14);
                Field<CheckBox>(form, "chkRecurring").Checked = true;
                Press(form, (Button)form.AcceptButton);
            });
            Assert.Equal(DialogResult.OK, result);
            specialEvent.Save();
            string xml = (string)_client.Sql("select StringValue from MetaAttributes where Category = 'SpecialEntities' and StringValue like '%Harvest Fair%'");
            Assert.Contains("<EndDate>2030-09-14", xml);
            Assert.Contains("<Recurring>true", xml);
        }

        [Fact]
        public void ResettingExportedDatesForgetsTheQuickBooksExports()
        {
            Activity.Write("QuickBooksExport", "1/1/2030 through 1/31/2030", Activity.ActivityEvent.QuickBooksExport,
                State.GetSystemUserID(Session.State.Token), Session.State.Token, new DateTime(2030, 1, 31));
            int step = 0;
            ClientFixture.Drive(() => { using (var form = new QuickbooksResetIIF()) form.ShowDialog(); }, form =>
            {
                if (form is QuickbooksResetIIF && step == 0) { step = 1; Press(form, (Button)form.AcceptButton); }
                else if (form.GetType().Name == "MessageBoxForm" && step == 1) { step = 2; Press(form, ButtonNamed(form, "Yes")); }
            });
            Assert.Equal(0, ActivityCollection.GetMostRecent(null, null, Activity.ActivityEvent.QuickBooksExport).Count);
        }

        [Fact]
        public void BookingEngineAndAutomaticUpdateSwitchesToggleTheirSettings()
        {
            string be = (string)_client.Sql("select StringValue from MetaAttributes where Category = 'DistributionSettings' and Name = 'BeStatus'");
            string updates = Meta("AutoCheckForUpdates");
            ManagementIndex.ChangeEvdaRiaStatus(null, null, null);
            ManagementIndex.ChangeAutoUpdate(false);
            Assert.NotEqual(be, _client.Sql("select StringValue from MetaAttributes where Category = 'DistributionSettings' and Name = 'BeStatus'"));
            Assert.NotEqual(updates, Meta("AutoCheckForUpdates"));
            ManagementIndex.ChangeAutoUpdate(true);
            Assert.Equal("N", Meta("AutoCheckForUpdates"));
        }

        [Fact]
        public void MoveServerLinkOpensTheFormUpToTheTicket()
        {
            string ticket = null;
            ClientFixture.Drive(() => ClickLink("linkMoveServer"), form =>
            {
                if (!(form is SettingsMovingServer)) return;
                ticket = Field<TextBox>(form, "txtTicket").Text;
                form.Close();
            });
            Assert.Equal("", ticket);
        }

        static string Texts(Control parent)
        {
            return string.Join("|", parent.Controls.Cast<Control>().Select(c => c.Text + "|" + Texts(c)));
        }

        [Fact]
        public void AboutShowsTheServerAndProperty()
        {
            string texts = null;
            ClientFixture.Drive(() => { using (var about = new About(null)) about.ShowDialog(); }, form =>
            {
                texts = Texts(form);
                form.Close();
            });
            Assert.Contains(Session.ServerName + ":" + Session.ServerPortNumber, texts);
            Assert.Contains(Session.State.Company.Name, texts);
        }
    }
}

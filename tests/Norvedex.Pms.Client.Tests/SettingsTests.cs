/*
 * Exercises the client's settings screens by opening them the way the settings index or a popup
 * opens them, filling in their controls, pressing their buttons through each form's message loop,
 * and then checking what reached the database or the business objects. Each UI test hands
 * ClientFixture.Drive an opener and a callback that is given forms as they come up. Most callbacks
 * use a local step counter or the form's Tag so that each stage acts once and nested dialogs are
 * answered in order. Private handlers are reached by reflection where no button exposes them.
 * Temporary files, folders and accounts are removed in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Xunit;
using static Norvedex.Pms.Client.Tests.ClientFixture;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Settings, users, QuickBooks, backup and the system jobs, opened as the Desktop and the settings index open them.</summary>
    [Collection("Client")]
    public class SettingsTests
    {
        /// <summary>
        /// Shared by every test in the "Client" collection; it supplies raw SQL reads through Sql
        /// and the service folder through Service.
        /// </summary>
        readonly ClientFixture _client;

        /// <summary>
        /// xUnit passes the collection's single fixture instance to each test class instance.
        /// </summary>
        public SettingsTests(ClientFixture client) { _client = client; }

        /// <summary>Presses a button the way a click does, once the form's message loop runs it (it may open a dialog of its own).</summary>
        static void Press(Form form, Button button) { form.BeginInvoke((Action)button.PerformClick); }

        /// <summary>
        /// Depth-first search of the control tree that returns the first Button whose caption
        /// matches, or null when no control in the tree matches.
        /// </summary>
        static Button ButtonNamed(Control parent, string text)
        {
            foreach (Control c in parent.Controls)
            {
                // Removing "&" drops mnemonic markers, so a caption of "Set &Password..." matches
                // "Set Password...".
                if (c is Button && c.Text.Replace("&", "") == text) return (Button)c;
                // Recurses into every control, not only containers, because buttons can sit inside
                // panels or group boxes.
                Button inner = ButtonNamed(c, text);
                if (inner != null) return inner;
            }
            return null;
        }

        /// <summary>Clicks a settings-index link as the user does, on the index as the Desktop builds it.</summary>
        static void ClickLink(string link)
        {
            // The index is built fresh for each click and disposed once the link's handler has
            // returned.
            using (var index = new ManagementIndex())
            {
                var label = (LinkLabel)Get(index, link);
                // Invoking the protected OnLinkClicked raises LinkClicked the way a real click
                // does, passing the label's first Link in the event arguments.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });
            }
        }

        string Meta(string name)
        {
            // The setting name is concatenated into the SQL text and the single StringValue column
            // is cast to string.
            return (string)_client.Sql("select StringValue from MetaAttributes where Category = 'ServerSettings' and Name = '" + name + "'");
        }

        [Fact]
        public void FeaturesShipEnabledSoUsersAndStartupOptionsShow()
        {
            // Three named feature flags must be on, and an unknown name must report off rather
            // than throw.
            Assert.True(PmsFeature.IsEnabled(PmsFeatureSet.LoginOptions));
            Assert.True(PmsFeature.IsEnabled(PmsFeatureSet.UserEdit));
            Assert.True(PmsFeature.IsEnabled(PmsFeatureSet.ListsAndOccupancyMap));
            Assert.False(PmsFeature.IsEnabled("NoSuchFeature"));
        }

        [Fact]
        public void UserIsAddedWithPermissionsAndGivenANewPassword()
        {
            // Stages: 0 is the list (press Add), 1 is the edit dialog (fill in and press OK), 2 is
            // the list again once the new login appears (select it and press Set Password), 3 is
            // the password dialog, and 4 is the list after that dialog, which the test closes.
            int step = 0;
            ClientFixture.Drive(() => UserList.ShowPopup(null), form =>
            {
                // The step check keeps a second call for the list at step 0 from pressing Add
                // again.
                if (form is UserList && step == 0) { step = 1; Press(form, ButtonNamed(form, "Add...")); }
                else if (form is UserEdit && step == 1)
                {
                    step = 2;
                    ((TextBox)Get(form, "txtFirstName")).Text = "Jane";
                    ((TextBox)Get(form, "txtLastName")).Text = "Clerk";
                    ((TextBox)Get(form, "txtLoginName")).Text = "jclerk";
                    ((TextBox)Get(form, "txtPassword")).Text = ((TextBox)Get(form, "txtConfirmPassword")).Text = "first1";
                    ((RadioButton)Get(form, "rbDataReadOnly")).Checked = true;
                    ((CheckBox)Get(form, "cbQuickBooksAccess")).Checked = false;
                    // Pressing OK through BeginInvoke lets the Add handler on the list continue
                    // after the dialog closes.
                    Press(form, (Button)Get(form, "btnNotOK"));
                }
                // once the Add button's handler has saved and listed the user (its dialog's loop has ended)
                else if (form is UserList && step == 2 && ((ListBox)Get(form, "listUsers")).Items.Cast<User>().Any(u => u.LoginName == "jclerk"))
                {
                    step = 3;
                    ListBox users = (ListBox)Get(form, "listUsers");
                    // Single throws if the login is missing or appears twice, so the selection is
                    // the one new user.
                    users.SelectedItem = users.Items.Cast<User>().Single(u => u.LoginName == "jclerk");
                    Press(form, ButtonNamed(form, "Set Password..."));
                }
                else if (form is UserSetPassword && step == 3)
                {
                    step = 4;
                    ((TextBox)Get(form, "txtPassword")).Text = ((TextBox)Get(form, "txtConfirmPassword")).Text = "second2";
                    // SetPassword is private, so it is called by reflection, queued on the form's
                    // loop so that it runs after this callback returns.
                    form.BeginInvoke((Action)(() => typeof(UserSetPassword).GetMethod("SetPassword", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null)));
                }
                else if (form is UserList && step == 4) form.Close();
            });
            // A final step of 4 proves every stage ran; an earlier value means some dialog never
            // appeared.
            Assert.Equal(4, step);
            // Login with the first password must now fail, which shows the second password
            // replaced it.
            Assert.Null(User.Login("jclerk", "first1"));
            User user = User.Login("jclerk", "second2");
            Assert.Equal("Clerk", user.LastName);
            // The cleared QuickBooks checkbox denies that export, the read-only data choice
            // removes update rights, and viewing the housekeeping report stays allowed.
            Assert.False(user.CanAccessExport(ExportClass.QuickBooks));
            Assert.True(user.CanViewReport(ReportClass.HousekeepingReport));
            Assert.False(user.CanUpdatePmsData);
        }

        /// <summary>
        /// Each row breaks exactly one rule. The third row has a last name and matching passwords,
        /// so only the taken login "Administrator" is left to refuse.
        /// </summary>
        [Theory]
        [InlineData("", "pw", "pw", "Last Name is required.")]
        [InlineData("Smith", "pw", "other", "Password and confirmation do not match.")]
        [InlineData("Smith", "pw", "pw", "Can't use this Login Name.  It's already taken.")]
        public void UserEditRefusesAMissingNameAMismatchedPasswordOrATakenLogin(string lastName, string password, string confirm, string message)
        {
            // The collected texts are those of the message boxes shown while the action runs. Each
            // row expects exactly its one message.
            var messages = ClientFixture.ClosingMessageBoxes(() =>
            {
                using (var form = new UserEdit())
                {
                    // The form is built without its popup entry point, so its private _user is set
                    // by reflection to a new Innkeeper user before the handler needs it.
                    typeof(UserEdit).GetField("_user", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, UserCollection.Get(UserType.Innkeeper).AddNew(Session.State.Token));
                    ((TextBox)Get(form, "txtLastName")).Text = lastName;
                    ((TextBox)Get(form, "txtLoginName")).Text = "Administrator";
                    ((TextBox)Get(form, "txtPassword")).Text = password;
                    ((TextBox)Get(form, "txtConfirmPassword")).Text = confirm;
                    // Calling the OK handler directly needs no message loop; a refused save must
                    // leave DialogResult other than OK.
                    typeof(UserEdit).GetMethod("btnNotOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                    Assert.NotEqual(DialogResult.OK, form.DialogResult);
                }
            });
            Assert.Equal(new[] { message }, messages);
        }

        [Fact]
        public void SecurityLinkSavesLoginRequired()
        {
            // This callback has no step guard: each time it sees the security form it sets the
            // checkbox and clicks the form's accept button.
            ClientFixture.Drive(() => ClickLink("linkSecurity"), form =>
            {
                if (!(form is SettingsSecurity)) return;
                ((CheckBox)Get(form, "chkLoginRequired")).Checked = true;
                ((Button)form.AcceptButton).PerformClick();
            });
            // "Y" is the stored form of the checked box.
            Assert.Equal("Y", Meta("PmsLoginRequired"));
        }

        [Fact]
        public void StartupOptionsSaveTheInitialView()
        {
            // The popup needs an owner form, which is disposed once the popup returns.
            ClientFixture.Drive(() => { using (var owner = new Form()) SettingsStartup.ShowPopup(owner); }, form =>
            {
                if (!(form is SettingsStartup)) return;
                ((RadioButton)Get(form, "rbReservationList")).Checked = true;
                ((Button)Get(form, "btnOK")).PerformClick();
            });
            // The chosen radio button is stored under its view name.
            Assert.Equal("ReservationList", Meta("PmsInitialViewOption"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CustomFieldIsRenamedAndTurnedOn(bool reservation)
        {
            // A name with the first 8 hex digits of a new GUID, such as "Field 1a2b3c4d", cannot
            // match a name left by an earlier run.
            string name = "Field " + Guid.NewGuid().ToString("N").Substring(0, 8);
            MetaAttribute field = null;
            int step = 0;
            // A reservation run opens the invoice fields; any other run opens the customer fields.
            ClientFixture.Drive(() => { if (reservation) InvoiceFields.ShowPopup(null); else CustomerFields.ShowPopup(null); }, form =>
            {
                // The field list is found only when the form is a CustomerFields or a type derived
                // from it; for any other form the list is null and only the CustomFieldEdit branch
                // can act.
                var list = form is CustomerFields ? (CustomFieldListEdit)Get(form, "_fields") : null;
                if (list != null && step == 0)
                {
                    step = 1;
                    // the list's Edit on its last slot (CustomerTests use the first)
                    ListBox fields = (ListBox)Get(list, "listFields");
                    // Picking the last slot keeps this test off the slot the customer tests edit.
                    fields.SelectedIndex = fields.Items.Count - 1;
                    field = (MetaAttribute)fields.SelectedItem;
                    // The edit handler runs queued on the list's loop and shows the field dialog.
                    // step becomes 3 only after that dialog has closed and the handler has
                    // returned.
                    list.BeginInvoke((Action)(() =>
                    {
                        typeof(CustomFieldListEdit).GetMethod("toolbarAddEdDel_EditClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { null, null });
                        step = 3;
                    }));
                }
                else if (form is CustomFieldEdit && step == 1)
                {
                    step = 2;
                    ((TextBox)Get(form, "txtName")).Text = name;
                    ((CheckBox)Get(form, "chkActive")).Checked = true;
                    // Accepting through BeginInvoke lets the dialog close and the edit handler
                    // return.
                    Press(form, (Button)form.AcceptButton);
                }
                else if (list != null && step == 3)
                {
                    step = 4;
                    // The fields form's own accept button saves the edited list.
                    Press(form, (Button)form.AcceptButton);
                }
            });
            // The row must keep its ID, carry the new name and the type that matches the form, and
            // be Active.
            Assert.Equal("Active", _client.Sql("select Status from MetaAttributes where ID = " + field.ID.ToString(System.Globalization.CultureInfo.InvariantCulture) + " and StringValue = '" + name + "' and Name = '" + (reservation ? "CustomInvoiceFieldType" : "CustomUserFieldType") + "'"));
        }

        [Fact]
        public void SpecialEventIsSavedAsTheOccupancyMapColorsAddDoes()
        {
            // The event is passed by ref, so the dialog may replace the instance the test later
            // saves.
            SpecialEvent specialEvent = SpecialEvent.New(Session.State.Token);
            DialogResult result = DialogResult.None;
            ClientFixture.Drive(() => result = EditSpecialEvent.ShowSpecialEdit(null, ref specialEvent), form =>
            {
                // Tag marks the dialog as handled, so a later call for the same form does nothing.
                if (!(form is EditSpecialEvent) || form.Tag != null) return;
                form.Tag = "done";
                ((TextBox)Get(form, "txtName")).Text = "Harvest Fair";
                ((DateTimePicker)Get(form, "dtStart")).Value = new DateTime(2030, 9, 12);
                ((DateTimePicker)Get(form, "dtEnd")).Value = new DateTime(2030, 9, 14);
                ((CheckBox)Get(form, "chkRecurring")).Checked = true;
                Press(form, (Button)form.AcceptButton);
            });
            Assert.Equal(DialogResult.OK, result);
            // A result of OK leaves the event unsaved here; the test saves it itself, the way the
            // occupancy map's add does.
            specialEvent.Save();
            // Special events are stored as XML in StringValue, found by the name typed into the
            // dialog.
            string xml = (string)_client.Sql("select StringValue from MetaAttributes where Category = 'SpecialEntities' and StringValue like '%Harvest Fair%'");
            Assert.Contains("<EndDate>2030-09-14", xml);
            Assert.Contains("<Recurring>true", xml);
        }

        [Fact]
        public void ResettingExportedDatesForgetsTheQuickBooksExports()
        {
            // Writes one export activity so that the reset has something to clear.
            Activity.Write("QuickBooksExport", "1/1/2030 through 1/31/2030", Activity.ActivityEvent.QuickBooksExport,
                State.GetSystemUserID(Session.State.Token), Session.State.Token, new DateTime(2030, 1, 31));
            int step = 0;
            ClientFixture.Drive(() => { using (var form = new QuickbooksResetIIF()) form.ShowDialog(); }, form =>
            {
                // Step 0 accepts the reset form, and step 1 answers its confirmation box with Yes.
                if (form is QuickbooksResetIIF && step == 0) { step = 1; Press(form, (Button)form.AcceptButton); }
                else if (form.GetType().Name == "MessageBoxForm" && step == 1) { step = 2; Press(form, ButtonNamed(form, "Yes")); }
            });
            // No recent export activity may remain after the reset.
            Assert.Equal(0, ActivityCollection.GetMostRecent(null, null, Activity.ActivityEvent.QuickBooksExport).Count);
        }

        [Fact]
        public void BackupWritesTheZippedDatabaseToThePickedFile()
        {
            // A GUID in the name keeps parallel or repeated runs from colliding in the temp
            // folder.
            string picked = Path.Combine(Path.GetTempPath(), "areah-" + Guid.NewGuid().ToString("N") + ".backup");
            // The server returns the path of the zipped database it wrote; moving it stands in for
            // the file the user picks.
            string zipped = ClientBusinessProcess.Server.BackupDatabase();
            File.Move(zipped, picked);
            try
            {
                // A non-empty file is the only check made on the backup's contents.
                Assert.True(new FileInfo(picked).Length > 0);
            }
            finally { File.Delete(picked); }
        }

        [Fact]
        public void BookingEngineAndAutomaticUpdateSwitchesToggleTheirSettings()
        {
            // Reads both settings first, because each switch is only asserted to change them, not
            // to set a particular value.
            string be = (string)_client.Sql("select StringValue from MetaAttributes where Category = 'DistributionSettings' and Name = 'BeStatus'");
            string updates = Meta("AutoCheckForUpdates");
            ManagementIndex.ChangeEvdaRiaStatus(null, null, null);
            ManagementIndex.ChangeAutoUpdate(false);
            Assert.NotEqual(be, _client.Sql("select StringValue from MetaAttributes where Category = 'DistributionSettings' and Name = 'BeStatus'"));
            Assert.NotEqual(updates, Meta("AutoCheckForUpdates"));
            // After a call with true the stored value is "N".
            ManagementIndex.ChangeAutoUpdate(true);
            Assert.Equal("N", Meta("AutoCheckForUpdates"));
        }

        [Fact]
        public void MoveServerLinkOpensTheFormUpToTheTicket()
        {
            // Stays null if the moving-server form never appears, which fails the comparison with
            // an empty string.
            string ticket = null;
            ClientFixture.Drive(() => ClickLink("linkMoveServer"), form =>
            {
                if (!(form is SettingsMovingServer)) return;
                ticket = ((TextBox)Get(form, "txtTicket")).Text;
                form.Close();
            });
            Assert.Equal("", ticket);
        }

        /// <summary>
        /// Gives a prefix plus a space and 8 hex digits, for example "Entry 1a2b3c4d".
        /// </summary>
        static string Unique(string prefix) { return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8); }

        /// <summary>
        /// Reads the current value of one setting from the business layer rather than by SQL.
        /// </summary>
        static MetaAttribute Setting(MetaCategory category, string name) { return MetaAttribute.Get(Session.State.Token, category, name); }

        /// <summary>Acts once on the first form of type T that comes up.</summary>
        static Action<Form> Once<T>(Action<Form> act) where T : Form
        {
            // Tag doubles as the handled mark, so a form of type T whose own code already set Tag
            // is skipped.
            return form => { if (form is T && form.Tag == null) { form.Tag = "done"; act(form); } };
        }

        [Fact]
        public void CommonOnlineSettingsSaveTheNotificationAddressAndAPolicy()
        {
            // Spaces are removed so the unique part fits inside one address.
            string email = Unique("areah").Replace(" ", "") + "@example.com";
            ClientFixture.Drive(() => ClickLink("linkCommonSettings"), Once<SettingsDistributionGlobal>(form =>
            {
                ((TextBox)Get(form, "txtNotificationEmails")).Text = email;
                ((RadioButton)Get(form, "rbSmokingLimited")).PerformClick();
                // OK is pressed through BeginInvoke so the save runs on the form's own loop after
                // the fields are set.
                Press(form, (Button)Get(form, "btnOK"));
            }));
            Assert.Equal(email, Setting(MetaCategory.DistributionSettings, "NotificationEmails").StringValue);
            Assert.Equal("Limited", Setting(MetaCategory.PropertySettings, "AllowSmoking").StringValue);
        }

        [Fact]
        public void CommonOnlineSettingsKeepARefusedPhoneListUnsavedOnCancel()
        {
            // Stages: 1 after entering a phone list with letters and pressing OK, 2 once the
            // refusal box has been closed, and 3 once Cancel is pressed on the settings form.
            int step = 0;
            ClientFixture.Drive(() => ClickLink("linkCommonSettings"), form =>
            {
                // The message-box branch comes first and moves to step 2 whatever the prior step
                // was.
                if (form.GetType().Name == "MessageBoxForm") { step = 2; form.Close(); }
                else if (form is SettingsDistributionGlobal && step == 0)
                {
                    step = 1;
                    ((TextBox)Get(form, "txtNotificationSMSes")).Text = "555 abc";
                    Press(form, (Button)Get(form, "btnOK"));
                }
                else if (form is SettingsDistributionGlobal && step == 2) { step = 3; Press(form, (Button)Get(form, "btnCancel")); }
            });
            // Step 3 shows the refusal box came up and Cancel was reached.
            Assert.Equal(3, step);
            // Cancelling after the refusal must leave the rejected list out of storage.
            Assert.NotEqual("555 abc", Setting(MetaCategory.DistributionSettings, "NotificationSMSes").StringValue);
        }

        [Fact]
        public void BookingEngineSettingsSaveTheTermsAndCancellationPolicy()
        {
            // Both texts are unique, so a match can only come from this save.
            string terms = Unique("Terms"), policy = Unique("Policy");
            ClientFixture.Drive(() => ClickLink("linkBESettings"), Once<SettingsDistributionBE>(form =>
            {
                ((TextBox)Get(form, "txtTerms")).Text = terms;
                ((TextBox)Get(form, "txtCancellationPolicy")).Text = policy;
                Press(form, (Button)Get(form, "btnOK"));
            }));
            Assert.Equal(terms, Setting(MetaCategory.DistributionSettings, "BeTermsAndConditions").StringValue);
            Assert.Equal(policy, Setting(MetaCategory.DistributionSettings, "BeCancellationPolicy").StringValue);
        }

        [Fact]
        public void BedandBreakfastSettingsSaveTheBankAccountAndRefuseAShortMemberId()
        {
            string bank = Unique("Bank");
            // Texts of the refusal boxes, read from the message box's private msgbox_text field.
            var messages = new System.Collections.Generic.List<string>();
            int presses = 0;
            ClientFixture.Drive(() => ClickLink("linkEvdaRiaSettings"), form =>
            {
                if (form.GetType().Name == "MessageBoxForm") { messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)); form.Close(); }
                else if (form is SettingsDistributionEvdaRia && presses < 2 && messages.Count == presses)
                {
                    ((Control)Get(form, "txtAccountID")).Text = presses++ == 0 ? "123" : "123456";
                    ((TextBox)Get(form, "txtBankName")).Text = bank;
                    ((TextBox)Get(form, "txtAccountName")).Text = "Try Inn";
                    ((TextBox)Get(form, "txtRoutingNumber")).Text = "021000021";
                    ((TextBox)Get(form, "txtAccountNumber")).Text = "12345678";
                    Press(form, (Button)Get(form, "btnOK"));
                }
            });
            // Fetched before the asserts so the finally block can delete it whatever they find.
            DirectDepositAccount account = DirectDepositAccount.Get(PaymentAccountBase.AccountRole.BePropertyPayments, PaymentAccountBase.AccountReferenceTable.Companies, Session.State.Company.ID);
            try
            {
                // Exactly one refusal, for the short id, and the second attempt saved the account
                // and the six-digit id.
                Assert.Equal(1, messages.Count);
                Assert.Equal(new[] { bank, "12345678" }, new[] { account.BankName, account.AccountNumber });
                Assert.Equal(123456, Setting(MetaCategory.DistributionSettings, "EvdaRiaPropertyID").NumberValueInt);
            }
            finally
            {
                // the settings index reads the card key once such an account exists (the licence in force): other tests open the index
                _client.Sql("delete from PaymentAccounts where ID = " + account.ID.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        [Theory]
        [InlineData("linkInterests", "InterestType")]
        [InlineData("linkSources", "SourceType")]
        [InlineData("linkReasons", "ReasonType")]
        public void PickListGetsAnEntryAdded(string link, string type)
        {
            // A unique entry, so the status query matches only this row.
            string entry = Unique("Entry");
            // Stages: 1 queues the add handler, 2 fills the input box, 3 is set once the handler
            // returns, and 4 presses OK on the list.
            int step = 0;
            ClientFixture.Drive(() => ClickLink(link), form =>
            {
                if (form is MetaEnumEdit && step == 0)
                {
                    step = 1;
                    form.BeginInvoke((Action)(() =>
                    {
                        // The add handler is private and shows the input box modally, so it is
                        // queued on the form's loop by reflection.
                        typeof(MetaEnumEdit).GetMethod("_addEdDel_AddClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
                        step = 3;
                    }));
                }
                else if (form is XInputBox && step == 1)
                {
                    step = 2;
                    ((TextBox)Get(form, "_textBox")).Text = entry;
                    Press(form, (Button)Get(form, "_okButton"));
                }
                else if (form is MetaEnumEdit && step == 3) { step = 4; Press(form, (Button)Get(form, "btnOK")); }
            });
            // Every link in the rows writes to Enumerators under its own type name, and the new
            // entry must be Active.
            Assert.Equal("Active", _client.Sql("select Status from MetaAttributes where Category = 'Enumerators' and Name = '" + type + "' and StringValue = '" + entry + "'"));
        }

        [Fact]
        public void OccasionIsAddedWithItsScheduledEmail()
        {
            string occasion = Unique("Anniversary");
            // Same stages as the pick-list test, except the add handler shows an occasion dialog
            // instead of an input box.
            int step = 0;
            ClientFixture.Drive(() => ClickLink("linkOccasions"), form =>
            {
                if (form is MetaEnumEdit && step == 0)
                {
                    step = 1;
                    form.BeginInvoke((Action)(() =>
                    {
                        typeof(MetaEnumEdit).GetMethod("_addEdDel_AddClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
                        step = 3;
                    }));
                }
                else if (form is OccasionTypeEdit && step == 1)
                {
                    step = 2;
                    ((TextBox)Get(form, "txtOccasionName")).Text = occasion;
                    ((CheckBox)Get(form, "cbSendAutoEmail")).Checked = true;
                    ((RadioButton)Get(form, "rbRecurring")).Checked = true;
                    ((NumericUpDown)Get(form, "updnDaysBeforeOccasion")).Value = 9;
                    Press(form, (Button)Get(form, "btnOK"));
                }
                else if (form is MetaEnumEdit && step == 3) { step = 4; Press(form, (Button)Get(form, "btnOK")); }
            });
            // The occasion's ID is read as a double, and its settings are then stored under that
            // ID.
            double id = (double)_client.Sql("select ID from MetaAttributes where Category = 'Enumerators' and Name = 'OccasionType' and StringValue = '" + occasion + "'");
            MetaAttributeCollection settings = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.OccasionTypeSettings, id));
            var byName = settings.ByCategoryByName[MetaCategory.OccasionTypeSettings];
            // The three dialog values come back as two flags and the day count.
            Assert.Equal(new object[] { true, true, 9 }, new object[] { byName["SendAutoEmail"].BoolValue, byName["IsRecurring"].BoolValue, byName["Email1_DaysBeforeOccasion"].NumberValueInt });
        }

        [Fact]
        public void ListsAndMapSettingsSaveTheReferralRuleAndCellSize()
        {
            int width = 0;
            bool referral = false;
            ClientFixture.Drive(() => ClickLink("linkListsAndOccMap"), Once<SettingsListsAndOccMap>(form =>
            {
                NumericUpDown cell = (NumericUpDown)Get(form, "nmCellWidth");
                // Moves the width one step inside its range: at a minimum of 20 it becomes 21,
                // otherwise it drops by one, such as 40 to 39, so the saved value always differs
                // from the old one.
                width = (int)(cell.Value == cell.Minimum ? cell.Value + 1 : cell.Value - 1);
                cell.Value = width;
                CheckBox require = (CheckBox)Get(form, "cbRequireReferral");
                // The checkbox is flipped and the new state kept for the assert.
                referral = require.Checked = !require.Checked;
                Press(form, (Button)Get(form, "btnOk"));
            }));
            Assert.Equal(width, Setting(MetaCategory.Other, "AddRoomCellWidth").NumberValueInt);
            Assert.Equal(referral, Setting(MetaCategory.PropertySettings, "RequireReferral").BoolValue);
            MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.PropertySettings, "RequireReferral", false);   // as it was: reservations saved later ask for no referral
        }

        [Theory]
        [InlineData("linkQuickBooksExport", typeof(SettingsQuickBooksExport), "QuickBooksExportAccount")]
        [InlineData("linkQuickbooksSynch", typeof(SettingsQuickBooksSynchAccounts), "QuickBooksSynchAccount")] // its row is hidden; the link's handler
        public void QuickBooksSettingsMapARevenueAccount(string link, Type settings, string mapping)
        {
            // A new revenue account gives the grid one row with a known ID; Save returns the saved
            // instance, which replaces the local one.
            RevenueAccount account = RevenueAccount.New(Session.State.Token);
            account.Name = Unique("Revenue");
            account = (RevenueAccount)account.Save();
            string mapped = Unique("Income");
            int step = 0;
            // Stages: 1 selects the row and queues the edit, 2 fills the mapping dialog, 3 is set
            // once the edit returns, and 4 presses the settings form's OK.
            ClientFixture.Drive(() => ClickLink(link), form =>
            {
                // Exact type comparison, so each row acts only on its own settings form.
                if (form.GetType() == settings && step == 0)
                {
                    step = 1;
                    DataGridView grid = (DataGridView)Get(form, "gridRevenue");
                    grid.ClearSelection();
                    // Single throws unless exactly one row carries the new account's ID, and
                    // selecting it tells the edit handler which account to map.
                    grid.Rows.Cast<DataGridViewRow>().Single(r => (double)r.Cells["colRevenueAccountID"].Value == account.ID).Selected = true;
                    form.BeginInvoke((Action)(() =>
                    {
                        // EditRevenueAccount is private and shows the mapping dialog modally, so
                        // it is queued on the form's loop.
                        settings.GetMethod("EditRevenueAccount", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                        step = 3;
                    }));
                }
                else if (form is QuickBooksEditMapping && step == 1)
                {
                    step = 2;
                    ((TextBox)Get(form, "txtAccountName")).Text = mapped;
                    Press(form, (Button)Get(form, "btnOK"));
                }
                else if (form.GetType() == settings && step == 3) { step = 4; Press(form, (Button)Get(form, "btnOk")); }
            });
            // The property named by the row is read by reflection from a freshly fetched
            // collection, so the value comes from storage.
            Assert.Equal(mapped, typeof(RevenueAccount).GetProperty(mapping).GetValue(RevenueAccountCollection.Get(Session.State.Token.PortalAccountId).GetByID(account.ID)));
        }

        [Fact]
        public void QuickBooksExportWritesTheIifFile()
        {
            // the deposits mapping the export requires (receivables default to their own account), as the QuickBooks export settings store it
            MetaAttribute.SetOrCreate(Session.State.Token, MetaCategory.AccountingSettings, "QuickBooksAccount4Deposits", "Advance Deposits");
            // A unique file name in the temp folder, deleted in the finally block.
            string file = Path.Combine(Path.GetTempPath(), Unique("areah").Replace(" ", "") + ".iif");
            var messages = new System.Collections.Generic.List<string>();
            QuickBooksExport shown = null;
            using (var owner = new Form())
            {
                ClientFixture.Drive(() => QuickBooksExport.ShowPopup(owner), form =>
                {
                    // Any message box is recorded and closed; its text explains a missing file in
                    // the assert below.
                    if (form.GetType().Name == "MessageBoxForm") { messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)); form.Close(); }
                    else if (form is QuickBooksExport && messages.Count > 0) form.Close();
                    else if (form is QuickBooksExport && form.Tag == null)
                    {
                        form.Tag = "done";
                        shown = (QuickBooksExport)form;
                        // days no other test books on (each stay of the range needs all its accounts mapped)
                        ((RichDatePicker)Get(form, "dateFrom")).Value = new DateTime(2001, 1, 1);
                        ((RichDatePicker)Get(form, "dateTo")).Value = new DateTime(2001, 1, 2);
                        ((TextBox)Get(form, "txtOpenFile")).Text = file;
                        // Exporting with OK writes to the typed path.
                        Press(form, (Button)Get(form, "btnOK"));
                    }
                });
                shown.Dispose(); // ShowPopup leaves it undisposed, to a finalizer at the end of the run
            }
            try
            {
                // The joined messages become the failure text when no file was written.
                Assert.True(File.Exists(file), string.Join(" / ", messages));
                // The IIF file must contain at least one transaction header line.
                Assert.Contains("!TRNS", File.ReadAllText(file));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void UpdateFileIsFoundAndUnpackedForTheAdminTool()
        {
            // an update package in the service's update folder, as the scheduled download leaves it: its files, zipped
            string folder = Path.Combine(_client.Service.Dir, Session.State.Server.UpdateFolderName), name = Unique("areah").Replace(" ", "") + ".txt";
            Directory.CreateDirectory(folder);
            // The package is a binary-serialized array of one file descriptor whose contents are
            // zipped; the version expected below matches the numbers in the file name.
            File.WriteAllBytes(Path.Combine(folder, "MelleRix_9_9_9_9.update"),
                Norvedex.Common.Lib.BinarySerialize(new[] { new Norvedex.Common.FileDescriptor(name) { FileContents = Norvedex.Common.Lib.Zip(System.Text.Encoding.UTF8.GetBytes("new build")) } }));
            try
            {
                // The check, the version read and the unpack all use the same folder name the
                // package was written to.
                Assert.True(ClientBusinessProcess.Server.CheckForUpdateFile(Session.State.Server.UpdateFolderName));
                Assert.Equal(new Version(9, 9, 9, 9), ClientBusinessProcess.Server.GetUpdateFileVersion(Session.State.Server.UpdateFolderName));
                // A null result accompanies a successful unpack, which writes the file under
                // AdminBase with its text unchanged.
                Assert.Null(ClientBusinessProcess.Server.UnpackAdminUpdateProcess(Session.State.Server.UpdateFolderName));
                Assert.Equal("new build", File.ReadAllText(Path.Combine(folder, "AdminBase", name)));
            }
            finally { Directory.Delete(folder, true); }
        }

        /// <summary>
        /// Joins every control's text with "|", recursing into children, so one Contains can find
        /// text anywhere on the form.
        /// </summary>
        static string Texts(Control parent)
        {
            return string.Join("|", parent.Controls.Cast<Control>().Select(c => c.Text + "|" + Texts(c)));
        }

        [Fact]
        public void AboutShowsTheServerAndProperty()
        {
            string texts = null;
            // The callback reads the first form it gets and closes it, so the dialog returns.
            ClientFixture.Drive(() => { using (var about = new About(null)) about.ShowDialog(); }, form =>
            {
                texts = Texts(form);
                form.Close();
            });
            // The About box must show the server as name:port, along with the company name.
            Assert.Contains(Session.ServerName + ":" + Session.ServerPortNumber, texts);
            Assert.Contains(Session.State.Company.Name, texts);
        }
    }
}

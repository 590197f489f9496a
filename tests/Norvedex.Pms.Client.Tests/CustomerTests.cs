/*
 * Exercises the client's customer list and the Desktop's customer import the way the Desktop
 * starts them, reaching their non-public members through ClientFixture's reflection helpers Get,
 * Call and Drive. Each test makes its own customers with User.New and Save against the fixture's
 * service, starts an action, and answers the modal forms that action opens from Drive's timer. It
 * then checks the outcome in the database through raw SQL, in the list's grid, or in the files and
 * streams the action wrote. The static _clientSql is set by every constructor, so the static
 * StatusOf works only after a test instance exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Xunit;
using static Norvedex.Pms.Client.Tests.ClientFixture;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Customers and marketing, started as the Desktop's handlers start them.</summary>
    [Collection("Client")]
    public class CustomerTests
    {
        /// <summary>
        /// Lets the reflection lookups below reach private, public, instance and static members
        /// alike.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        readonly ClientFixture _client;
        /// <summary>
        /// Static so that static helpers such as StatusOf can run SQL; xUnit builds a new instance
        /// for each test, and every instance assigns the same shared fixture's Sql here.
        /// </summary>
        static Func<string, object> _clientSql;

        public CustomerTests(ClientFixture client)
        {
            _client = client;
            _clientSql = client.Sql;
        }

        /// <summary>The customer list as the Desktop makes it (All Customers, loaded).</summary>
        static Control NewCustomerList()
        {
            // The list type is found by name in Desktop's assembly and built with its
            // parameterless constructor; a missing type gives null and CreateInstance then throws.
            var list = (Control)Activator.CreateInstance(typeof(Desktop).Assembly.GetType("Norvedex.Pms.Client.CustomerList"));
            // Without this load the grid holds no rows, and every ListedIds call would come back
            // empty.
            Call(list, "RefreshData", false);
            return list;
        }

        static DataGridView Grid(Control list) { return (DataGridView)Get(list, "gridCustomers"); }

        static List<double> ListedIds(Control list)
        {
            // The first cell of each row holds the customer ID as a double, the same type as
            // User.ID; a cell of any other type makes the cast throw.
            return Grid(list).Rows.Cast<DataGridViewRow>().Select(r => (double)r.Cells[0].Value).ToList();
        }

        static void Select(Control list, params User[] users)
        {
            // Sets Selected on every row, so rows picked by an earlier call are cleared; with no
            // users passed, nothing is left selected.
            foreach (DataGridViewRow row in Grid(list).Rows)
                row.Selected = users.Any(u => u.ID == (double)row.Cells[0].Value);
        }

        static User NewCustomer(string first, string last, string company = "")
        {
            // Save returns the stored User, and callers need that returned object for its ID.
            User user = User.New(Session.State.Token);
            user.FirstName = first;
            user.LastName = last;
            user.CompanyName = company;
            return user.Save();
        }

        /// <summary>Names custom slot 0 of the kind and puts it in use, as the Customer Fields settings do.</summary>
        static void UseCustomSlot(string kind, string label)
        {
            // IncludeInactive is needed because slot 0 may still be inactive; Single throws unless
            // exactly one slot has number 0.
            var criteria = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, kind) { IncludeInactive = true };
            MetaAttributeCollection slots = MetaAttributeCollection.Get(criteria);
            MetaAttribute slot = slots.Cast<MetaAttribute>().Single(m => m.NumberValueInt == 0);
            slot.StringValue = label;
            slot.Status = Status.Active;
            // Saves the whole collection, which carries the renamed and activated slot.
            slots.Save();
        }

        /// <summary>The customer list on a form of the client's, as the Desktop holds it.</summary>
        static Control NewCustomerListOnForm(out PmsForm host)
        {
            // The caller owns the host it gets back and disposes it next to the list.
            host = new PmsForm();
            Control list = NewCustomerList();
            host.Controls.Add(list);
            return list;
        }

        /// <summary>Answers a message box with the button of that text; returns the box's message.</summary>
        static string Answer(Form box, string button)
        {
            // The message is read before the click, because the click closes the box.
            string text = (string)box.GetType().GetField("msgbox_text", Any).GetValue(box);
            // Ampersands are mnemonic markers, so a button shown as "&Yes" matches "Yes".
            Button answer = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
            // BeginInvoke runs the click after the timer's Tick handler returns; when no button
            // matches, Close still ends the box's modal loop.
            if (answer != null) box.BeginInvoke((Action)(() => answer.PerformClick())); else box.Close();
            return text;
        }

        /// <summary>
        /// The ID is formatted with the invariant culture so the SQL literal never gets a comma as
        /// its decimal separator.
        /// </summary>
        static string StatusOf(User user) { return (string)_clientSql("select status from users where id = " + user.ID.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        /// <summary>Presses the dialog's OK once the timer's turn is over, as a click would come.</summary>
        static void PressOk(Form form)
        {
            // Deferred so OK is pressed outside the Tick; a form with no AcceptButton throws here.
            form.BeginInvoke((Action)(() => form.AcceptButton.PerformClick()));
        }

        [Fact]
        public void CustomerListShowsAllCustomersAndFiltersBusinessGuests()
        {
            User guest = NewCustomer("Listed", "Guest");
            User business = NewCustomer("Listed", "Buyer", "Acme Ltd");
            using (Control list = NewCustomerList())
            {
                Assert.Contains(guest.ID, ListedIds(list));
                Assert.Contains(business.ID, ListedIds(list));

                ((RadioButton)Get(list, "rbBusinessGuests")).Checked = true;
                Assert.Contains(business.ID, ListedIds(list));
                Assert.DoesNotContain(guest.ID, ListedIds(list));
            }
        }

        /// <summary>Inquiries lists a customer with no sales, as Guest Type = Inquiry does.</summary>
        [Fact]
        public void InquiriesListsACustomerWithNoSales()
        {
            User inquiry = NewCustomer("Asked", "Only");
            using (Control list = NewCustomerList())
            {
                ((RadioButton)Get(list, "rbInquiries")).Checked = true;
                Assert.Contains(inquiry.ID, ListedIds(list));
            }
        }

        [Fact]
        public void CustomerAddedThroughCustomerEditIsSavedWithItsWholeRecord()
        {
            // Names slot 0 of both custom kinds, so the edit dialog's custom-field panel has the
            // txt1 and cb1 controls filled in below.
            UseCustomSlot("CustomUserFieldType", "Member No");
            UseCustomSlot("CustomUserBooleanType", "VIP");
            var messages = new List<string>();
            // Drive calls the handler on every tick for each open form, so this count keeps each
            // step from running twice.
            int okPresses = 0;
            using (Control list = NewCustomerList())
            {
                // ShowAdd opens CustomerEdit modally; Drive returns once ShowAdd does.
                ClientFixture.Drive(() => Call(list, "ShowAdd"), form =>
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add((string)form.GetType().GetField("msgbox_text", Any).GetValue(form));
                        form.Close();
                    }
                    else if (form is CustomerEdit && okPresses == 0)
                    {
                        okPresses++;
                        // With no name the save is refused with a message box, which the first
                        // branch records and closes.
                        PressOk(form); // no name: refused, the dialog stays
                    }
                    else if (form is CustomerEdit && okPresses == 1 && messages.Count == 1)
                    {
                        // Requires messages.Count to be 1, so the form is filled only after the
                        // refusal has been seen.
                        okPresses++;
                        ((XTextBox)Get(form, "txtFirstName")).Text = "Ada";
                        ((XTextBox)Get(form, "txtLastName")).Text = "Byron";
                        ((XTextBox)Get(form, "txtCompany")).Text = "Analytical Engines";
                        ((XTextBox)Get(form, "txtOtherNames")).Text = "Countess of Lovelace";
                        ((XTextBox)Get(form, "txt2City")).Text = "London";
                        ((XComboBox)Get(form, "ddlSource")).Text = "Walk-in";
                        var custom = (CustomerCustomFields)Get(form, "customFields");
                        custom.Controls.Find("txt1", true)[0].Text = "M-17";
                        ((CheckBox)custom.Controls.Find("cb1", true)[0]).Checked = true;
                        PressOk(form);
                    }
                });
                Assert.Equal(new[] { "The name is required." }, messages);
                Assert.Equal(2, okPresses);
                // max(id) takes the newest Byron row, in case earlier runs on the same database
                // left others.
                User saved = User.Get((double)_client.Sql("select max(id) from users where lastname = 'Byron'"));
                Assert.Equal(new object[] { "Ada", "Analytical Engines", "Countess of Lovelace", "London", "Walk-in", "M-17", true },
                    new object[] { saved.FirstName, saved.CompanyName, saved.OtherNames, saved.Address2City, saved.Source, saved.CustomFields[0], saved.CustomBooleans[0] });
                // The grid lists the new customer with no explicit refresh from the test.
                Assert.Contains(saved.ID, ListedIds(list));
            }
        }
            [Fact]
        public void MergingKeepsTheChosenCustomerAndDeletesTheOther()
        {
            User keep = NewCustomer("Merge", "Keeper");
            User other = NewCustomer("Merge", "Other", "Other Co");
            PmsForm host;
            using (Control list = NewCustomerListOnForm(out host))
            using (host)
            {
                Select(list, keep, other);
                ClientFixture.Drive(() => Call(list, "ShowMerge"), form =>
                {
                    // Tag marks a merge form that has already been handled; without the mark,
                    // later ticks would pick and press again before the deferred OK closes it.
                    if (!(form is CustomerMerge) || form.Tag != null) return;
                    form.Tag = "pressed";
                    var users = (XListBox)Get(form, "listUsers");
                    // Chooses the customer to keep; Single throws if the dialog does not list
                    // exactly one row with that ID.
                    users.SelectedItem = users.Items.Cast<User>().Single(u => u.ID == keep.ID);
                    PressOk(form);
                });
                Assert.Equal("Deleted", StatusOf(other));
                Assert.Equal("Active", StatusOf(keep));
                // keep had no company, and after the merge it carries the deleted customer's
                // "Other Co".
                Assert.Equal("Other Co", User.Get(keep.ID).CompanyName);
                Assert.DoesNotContain(other.ID, ListedIds(list));
            }
        }

        [Fact]
        public void DeletingACustomerAsksFirstAndMarksItDeleted()
        {
            User user = NewCustomer("Delete", "Me");
            PmsForm host;
            using (Control list = NewCustomerListOnForm(out host))
            using (host)
            {
                // Runs No first: the customer stays Active, so the Yes pass can select and delete
                // the same row.
                foreach (string reply in new[] { "No", "Yes" })
                {
                    Select(list, user);
                    var asked = new List<string>();
                    // asked.Count == 0 answers only the first confirmation box of each pass.
                    ClientFixture.Drive(() => Call(list, "PerformDelete"), form => { if (form.GetType().Name == "MessageBoxForm" && asked.Count == 0) asked.Add(Answer(form, reply)); });
                    // The confirmation names the customer as last name, comma, first name.
                    Assert.Equal(new[] { "Are you sure you want to delete the customer Me, Delete?" }, asked);
                    Assert.Equal(reply == "Yes" ? "Deleted" : "Active", StatusOf(user));
                }
                Assert.DoesNotContain(user.ID, ListedIds(list));
            }
        }

        [Fact]
        public void MarketingListsHoldTheListedCustomers()
        {
            User user = NewCustomer("Mail", "Able", "Post Co");
            user.Email1 = "able@example.com";
            user.AddressCity = "Leeds";
            // Saved a second time so the e-mail and city are stored; the returned object replaces
            // the earlier one.
            user = user.Save();
            using (Control list = NewCustomerList())
            {
                foreach (MarketingListType type in new[] { MarketingListType.Email, MarketingListType.Mailing })
                {
                    var stream = new MemoryStream();
                    Call(list, "GenerateMarketingList", type, stream);
                    // The list is decoded as UTF-8 and split on the platform newline;
                    // RemoveEmptyEntries drops the empty piece after the last newline.
                    string[] lines = Encoding.UTF8.GetString(stream.ToArray()).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    // The header shows which list was written: e-mail lists put Email1 third,
                    // mailing lists put Street1 third.
                    Assert.StartsWith(type == MarketingListType.Email ? "FirstName,LastName,Email1," : "FirstName,LastName,Street1,", lines[0]);
                    Assert.Contains(lines, l => l.StartsWith("Mail,Able,") && l.Contains(type == MarketingListType.Email ? "able@example.com" : "Leeds"));
                }
            }
        }

        [Fact]
        public void ExportWritesOnlyTheChosenColumns()
        {
            User user = NewCustomer("Export", "Baker", "Bread Co");
            using (Control list = NewCustomerList())
            {
                var stream = new MemoryStream();
                // GenerateExportList first asks for columns in a SelectReporFields dialog, which
                // the handler answers once.
                ClientFixture.Drive(() => Call(list, "GenerateExportList", stream), form =>
                {
                    if (!(form is SelectReporFields) || form.Tag != null) return;
                    form.Tag = "pressed";
                    var fields = (CheckedListBox)Get(form, "listFields");
                    for (int i = 0; i < fields.Items.Count; i++)
                        fields.SetItemChecked(i, new[] { "LastName", "CompanyName" }.Contains((string)fields.Items[i]));
                    PressOk(form);
                });
                string[] lines = Encoding.UTF8.GetString(stream.ToArray()).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal("LastName,CompanyName", lines[0]);
                Assert.Contains("Baker,Bread Co", lines);
            }
        }


        /// <summary>Answers an open-file dialog with the file, as a user types its name and presses Open.</summary>
        static bool OpenFile(Form form, string path)
        {
            // Handles only the file dialog's window and only once, since its Tag is set on the
            // first visit; a new dialog in a later pass has a fresh Tag.
            if (form.GetType().Name != "DialogForm" || form.Tag != null) return false;
            form.Tag = "answered";
            // The window's private owner field holds the FileDialog whose private members are set
            // and called next.
            object dialog = form.GetType().GetField("owner", Any).GetValue(form);
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = path;
            // Typing the path into the name box and then invoking the Open button's handler,
            // deferred past the Tick, stands in for the user's click.
            form.BeginInvoke((Action)(() => typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Any).Invoke(dialog, new object[] { null, EventArgs.Empty })));
            return true;
        }

        /// <summary>
        /// File, Import Customers: the file's valid lines are stored as customers and the line without a last name is
        /// reported in the import results; a file with no header line is refused with a message.
        /// </summary>
        [Fact]
        public void ImportStoresTheFilesCustomersAndReportsTheLinesItRefuses()
        {
            // A random suffix keeps these rows apart from any left by earlier runs; the refused
            // line's first name comes from the same suffix.
            string last = "Imp" + Guid.NewGuid().ToString("N").Substring(0, 8), refused = "Ref" + last;
            string file = Path.Combine(Path.GetTempPath(), last + ".csv"), empty = Path.Combine(Path.GetTempPath(), last + "-empty.csv");
            // The second data line has an empty LastName, so it is the record the import refuses,
            // record #2 in the results.
            File.WriteAllText(file, "FirstName,LastName,City,Country\r\nIris," + last + ",Bath,UK\r\n" + refused + ",,Leeds,UK\r\n");
            // An empty file has no header line at all and is refused with a message box.
            File.WriteAllText(empty, "");
            string results = null;
            var messages = new List<string>();
            // One Desktop serves both passes; each pass runs the menu handler under Drive with its
            // own file.
            using (var desktop = new Desktop()) // not shown: the File menu's handlers are its own
            foreach (string path in new[] { file, empty })
                ClientFixture.Drive(() => Call(desktop, "menuImportCustomers_Click", null, EventArgs.Empty), form =>
                {
                    // The dialog is answered first; other forms are checked only when OpenFile
                    // took no action.
                    if (OpenFile(form, path)) return;
                    if (form is ImportResults)
                    {
                        results = ((XTextBox)Get(form, "txtMessages")).Text;
                        form.Close();
                    }
                    else if (form.GetType().Name == "MessageBoxForm") messages.Add(Answer(form, "OK"));
                });
            File.Delete(file);
            File.Delete(empty);
            Assert.Equal("Bath", _client.Sql("select addrcity from users where firstname = 'Iris' and lastname = '" + last + "'"));
            // The refused line must leave no row at all, not even a partial one.
            Assert.Equal(0L, Convert.ToInt64(_client.Sql("select count(*) from users where firstname = '" + refused + "'")));
            Assert.Contains("Error in customer number #2", results);
            Assert.Contains("1 records were successfully imported", results);
            Assert.Equal(new[] { "The customer list could not be imported.  Please check the error log for details.  Once you have corrected the errors please try importing again." }, messages);
        }

        /// <summary>The customer list's print or e-mail drop-down item, as the Desktop's toolbar fills it: the documents' kind, then the template.</summary>
        static ToolStripItem DocumentItem(Control list, string fill, string kind, string template)
        {
            // Polls every 500 ms for up to 60 seconds; if the templates never arrive the loop just
            // ends and the Single calls below fail.
            for (int i = 0; i < 120 && TemplateCollection.Get(Session.State.Token, TemplateType.Document_CustomerDetail).Count == 0; i++)
                System.Threading.Thread.Sleep(500); // the service loads the shipped templates after its start
            var dropDown = new ToolStripDropDownMenu();
            // The fill method adds one item per document kind, each with its templates as
            // sub-items; Single throws on a missing or repeated text.
            Call(list, fill, dropDown);
            var kinds = dropDown.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == kind);
            return kinds.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == template);
        }

        /// <summary>
        /// Print, Customer Details: the shipped template filled with the selected customer, handed to the viewer (written to
        /// TEMP as Word's stand-in gets it; no display: it shows nothing). E-mail with no outgoing mail settings stops with
        /// the message (with a stored SMTP password it would read the activation key, Server.cs:193).
        /// </summary>
        [Fact]
        public void CustomerDetailsArePrintedFilledAndNotEmailedWithoutMailSettings()
        {
            string last = "Doc" + Guid.NewGuid().ToString("N").Substring(0, 8);
            User user = NewCustomer("Dora", last);
            // TEMP and DISPLAY are saved here so the finally block can restore them.
            string temp = Path.Combine(Path.GetTempPath(), "areac-" + last), tempWas = Environment.GetEnvironmentVariable("TEMP"), display = Environment.GetEnvironmentVariable("DISPLAY");
            Directory.CreateDirectory(temp);
            PmsForm host;
            using (Control list = NewCustomerListOnForm(out host))
            using (host)
            {
                Select(list, user);
                // Points TEMP at a new, empty directory, so exactly one .rtf file is found there
                // afterwards.
                Environment.SetEnvironmentVariable("TEMP", temp);
                Environment.SetEnvironmentVariable("DISPLAY", null);
                try
                {
                    var item = DocumentItem(list, "PerformPrintMulti", "Customer Details", "Standard");
                    // A successful print raises no message box, so the list of closed boxes must
                    // be empty.
                    Assert.Empty(ClientFixture.ClosingMessageBoxes(() => Call(list, "PrintClicked", null, new ToolStripItemClickedEventArgs(item))));
                    string doc = File.ReadAllText(Directory.GetFiles(temp, "*.rtf").Single());
                    Assert.Contains("Customer Details", doc);
                    Assert.Contains("Last Name: " + last, doc);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("TEMP", tempWas);
                    Environment.SetEnvironmentVariable("DISPLAY", display);
                    // Deletes the directory recursively, along with the written document.
                    Directory.Delete(temp, true);
                }
                using (var desktop = new Desktop())
                {
                    // Email needs the list's _desktop reference, which the test sets itself.
                    list.GetType().GetField("_desktop", Any).SetValue(list, desktop); // as the Desktop connects its screens
                    var email = DocumentItem(list, "PerformEmailMulti", "Customer Details", "Standard");
                    // The fixture's database has no outgoing mail settings, so the e-mail attempt
                    // stops at this single message.
                    Assert.Equal(new[] { "Email cannot be sent until the outgoing mail settings and the property's email address are entered in the settings." },
                        ClientFixture.ClosingMessageBoxes(() => Call(list, "EmailClicked", null, new ToolStripItemClickedEventArgs(email))));
                }
            }
        }
    }
}

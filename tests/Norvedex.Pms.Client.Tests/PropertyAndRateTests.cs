/*
 * Drives the client's settings dialogs the way a user would, then checks the database with the
 * fixture's Sql. Ui.Steps starts a dialog, and for each form handed to its callback it runs the
 * next step whose form type name matches, in order. It also answers message boxes and collects
 * their texts. Steps mostly queue their clicks with BeginInvoke, so the handler runs from the
 * message loop after the step returns. Message texts and exceptions caught from queued handlers
 * share the static Errors list, so each test can compare that one list against expected resource
 * texts. The Owner window is also static and is reused by every test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using Xunit;
using static Norvedex.Pms.Client.Tests.ClientFixture;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Steps a user takes through the client's dialogs, one after the other, as they come up.</summary>
    static class Ui
    {
        /// <summary>
        /// Lets msgbox_text be found whether the message box declares it public or not.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Clicks a handler taking (sender, EventArgs) later, from the form's message loop.</summary>
        public static void Click(Form form, string handler)
        {
            // Queued rather than called at once, so the step returns first. A handler that opens a
            // modal dialog would otherwise block inside the step.
            form.BeginInvoke((Action)(() =>
            {
                // Handler and event arguments are passed as null and EventArgs.Empty. A handler's
                // exception arrives wrapped in TargetInvocationException. Its inner exception is
                // logged into Errors, so it shows up in the test's message assertion instead of
                // leaving the message loop.
                try { Call(form, handler, null, EventArgs.Empty); }
                catch (TargetInvocationException e) { Errors.Add(e.InnerException.ToString()); }
            }));
        }

        /// <summary>
        /// Presses the button that Enter would press. The form must have an AcceptButton set, and
        /// it must be a Button, or the queued cast or call throws.
        /// </summary>
        public static void Ok(Form form)
        {
            form.BeginInvoke((Action)(() => ((Button)form.AcceptButton).PerformClick()));
        }

        /// <summary>
        /// Runs start; each step acts on the open form it is meant for (by type name) once, in order. Message boxes
        /// are closed and their texts returned.
        /// </summary>
        public static List<string> Steps(Action start, params Tuple<string, Action<Form>>[] steps)
        {
            // messages is the same list object as Errors, so message box texts and handler
            // exceptions from Click interleave in the order they happen. Clearing it drops
            // whatever an earlier test left behind.
            var messages = Errors;
            messages.Clear();
            // next indexes the step still waiting for its form. last is the time of the last
            // progress and is reset after each step runs.
            int next = 0;
            DateTime last = DateTime.Now;
            // The callback below is what Drive hands each form to.
            ClientFixture.Drive(start, form =>
            {
                // A watchdog: if 30 seconds pass without a step running, the next form seen is
                // logged and closed. last is not reset here, so every form seen after that is
                // logged and closed too.
                if (DateTime.Now - last > TimeSpan.FromSeconds(30))
                {
                    // stuck: the form the next step waits for never came
                    messages.Add("stuck before step " + next + " on " + form.GetType().Name);
                    // The shared owner is left open because later tests reuse it.
                    if (form != _owner) form.Close();
                    return;
                }
                // Message boxes are matched by type name only. Their text comes from the
                // msgbox_text field when the type has one, else from the caption.
                if (form.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", Any);
                    messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    // Mnemonic ampersands are stripped before comparing, so "&Yes" matches "Yes".
                    // Confirmations are therefore accepted; a box with neither OK nor Yes is just
                    // closed.
                    Button yes = Controls(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "OK" || b.Text.Replace("&", "") == "Yes");
                    if (yes != null) yes.PerformClick(); else form.Close();
                }
                else if (next < steps.Length && form.GetType().Name == steps[next].Item1)
                {
                    // While a visible form owned by this one is open, the step waits, since the
                    // user could not reach this form yet. The same form comes back later and is
                    // matched again.
                    if (Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.Owner == form)) return;
                    // next is advanced before the step runs, so a step that brings the same form
                    // type up again is handled by the following step.
                    steps[next++].Item2(form);
                    last = DateTime.Now;
                }
            });
            // Returns a copy so the caller keeps the texts after the next Steps call clears
            // Errors.
            return new List<string>(messages);
        }

        /// <summary>
        /// Depth-first, each child before its own descendants; c itself is not yielded. For
        /// example, a panel holding a checkbox yields the panel, then the checkbox.
        /// </summary>
        public static IEnumerable<Control> Controls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control inner in Controls(child)) yield return inner;
            }
        }

        /// <summary>A text of the client's Messages resources.</summary>
        public static string Message(string name)
        {
            // PropertyInfo here is the client's form from the enclosing Norvedex.Pms.Client
            // namespace, which takes precedence over System.Reflection's type of that name. Its
            // assembly holds the Messages class. The static property is read with a null target.
            return (string)typeof(PropertyInfo).Assembly.GetType("Norvedex.Pms.Client.Messages").GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
        }

        /// <summary>Picks the revenue account by name in a dialog's account list.</summary>
        public static void Account(Form form, string name)
        {
            // Single throws unless exactly one RevenueAccount in the list has that name.
            ComboBox accounts = (ComboBox)Get(form, "ddlAccount");
            accounts.SelectedItem = accounts.Items.OfType<RevenueAccount>().Single(a => a.Name == name);
        }

        /// <summary>What the handlers clicked threw (a user would see it as an error).</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>
        /// Created lazily by Owner and kept between tests.
        /// </summary>
        static Form _owner;

        /// <summary>The window the Settings index would be: the dialogs' owner.</summary>
        public static Form Owner
        {
            get
            {
                // Recreated when missing or disposed, for example after something closed it. It is
                // shown but kept out of the taskbar.
                if (_owner == null || _owner.IsDisposed) { _owner = new Form { ShowInTaskbar = false }; _owner.Show(); }
                return _owner;
            }
        }

        /// <summary>
        /// Steps compares this name with form.GetType().Name, so the name carries no namespace.
        /// </summary>
        public static Tuple<string, Action<Form>> On(string form, Action<Form> act) { return Tuple.Create(form, act); }
    }

    /// <summary>
    /// xUnit gives every class in the "Client" collection the same ClientFixture and runs them one
    /// at a time.
    /// </summary>
    [Collection("Client")]
    public class PropertyTests
    {
        readonly ClientFixture _client;
        public PropertyTests(ClientFixture client) { _client = client; }

        [Fact]
        public void PropertyInformationSavesTheAddressAndRefusesABadEmail()
        {
            // Shows the property information dialog over the shared owner window.
            var messages = Ui.Steps(() => PropertyInfo.ShowPopup(Ui.Owner),
                Ui.On("PropertyInfo", f =>
                {
                    ((TextBox)Get(f, "txtCity")).Text = "Portsea";
                    ((TextBox)Get(f, "txtEmail")).Text = "not an address";
                    // With a bad email, OK leaves the dialog open and raises one message box. The
                    // same form then matches the second step.
                    Ui.Click(f, "btnOK_Click");
                }),
                Ui.On("PropertyInfo", f =>
                {
                    ((TextBox)Get(f, "txtEmail")).Text = "inn@example.com";
                    // The second OK saves the city typed in the first step along with the
                    // corrected email.
                    Ui.Click(f, "btnOK_Click");
                }));
            // The only message is the refusal of "not an address".
            Assert.Single(messages);
            Assert.Equal("Portsea", _client.Sql("SELECT AddrCity FROM Companies"));
            Assert.Equal("inn@example.com", _client.Sql("SELECT Email FROM Companies"));
        }

        /// <summary>A room of the property (added by the business objects when the rooms test has not run).</summary>
        internal static Room ARoom()
        {
            // Reuses the first existing room and only adds one when there are none. That lets
            // other tests run in any order.
            RoomCollection rooms = RoomCollection.Get(Session.State.Token);
            if (rooms.Count == 0)
            {
                // The new room gets a name, a code and the lodging revenue account before it is
                // saved.
                Room room = rooms.AddNew(Session.State.Token);
                room.Name = "Garden Room";
                room.Code = "GDN";
                room.RevenueAccountID = (double)SpecialEntities.LodgingRevenueAccount.Get(Session.State.Token);
                // The collection Save returns is the one indexed below.
                rooms = (RoomCollection)rooms.Save();
            }
            return rooms[0];
        }

        /// <summary>
        /// Prefix, a space, and the first 8 hex digits of a GUID, e.g. "Room 3f2a9c1b". Reruns on
        /// the same database do not collide.
        /// </summary>
        static string Unique(string prefix) { return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8); }

        /// <summary>
        /// where starts with the table name. The scalar is converted because its numeric type
        /// depends on the provider.
        /// </summary>
        long Count(string where) { return Convert.ToInt64(_client.Sql("SELECT COUNT(*) FROM " + where)); }

        /// <summary>A room of the test's own, added by the business objects.</summary>
        static Room NewRoom()
        {
            // Names from Unique hold only letters, digits and a space, so they can go into SQL
            // literals as they are.
            string name = Unique("Room");
            RoomCollection rooms = RoomCollection.Get(Session.State.Token);
            Room room = rooms.AddNew(Session.State.Token);
            room.Name = name;
            // Skips the 5-character prefix "Room ". For "Room 3f2a9c1b" the code is "3F2A9C".
            room.Code = name.Substring(5, 6).ToUpperInvariant();
            room.RevenueAccountID = (double)SpecialEntities.LodgingRevenueAccount.Get(Session.State.Token);
            // The saved room is read back by its unique name from a fresh collection. Single
            // throws if it is missing or duplicated.
            rooms.Save();
            return RoomCollection.Get(Session.State.Token).Cast<Room>().Single(r => r.Name == name);
        }

        /// <summary>
        /// Adds a room through the list and edit dialogs, then checks one matching Products row
        /// exists.
        /// </summary>
        [Fact]
        public void RoomsAddARoomWithItsAmenity()
        {
            // "Rose " is also 5 characters, so the code is the first six GUID digits, upper-cased.
            string name = Unique("Rose"), code = name.Substring(5, 6).ToUpperInvariant();
            // The list is built including disabled rooms.
            var messages = Ui.Steps(() => RoomList.ShowRoomsList(RoomCollection.GetEvenDisabled(Session.State.Token), Ui.Owner),
                Ui.On("RoomList", f => Ui.Click(f, "toolbarAddEdDel_AddClick")),
                Ui.On("RoomEdit", f =>
                {
                    ((TextBox)Get(f, "txtName")).Text = name;
                    ((TextBox)Get(f, "txtAbbrev")).Text = code;
                    // The edit dialog's OK handler is expected to close it, since the next step
                    // needs RoomList again.
                    Ui.Click(f, "BtnOkClick");
                }),
                Ui.On("RoomList", f => Ui.Click(f, "btnClose_Click")));
            // No message boxes and no handler exceptions.
            Assert.Equal(new string[0], messages);
            Assert.Equal(1L, Count("Products WHERE Name = '" + name + "' AND Code = '" + code + "' AND Type = 'Room'"));
        }

        /// <summary>
        /// Adds a room type through its list and edit dialogs.
        /// </summary>
        [Fact]
        public void RoomTypesAddARoomType()
        {
            string name = Unique("Double");
            var messages = Ui.Steps(() => RoomTypeList.ShowRoomTypesList(ProductTypeCollection.Get(Session.State.Token), Ui.Owner),
                Ui.On("RoomTypeList", f => Ui.Click(f, "toolbarAddEdDel_AddClick")),
                Ui.On("RoomTypeEdit", f =>
                {
                    ((TextBox)Get(f, "txtName")).Text = name;
                    // The room type's revenue account must be the one named Lodging.
                    ComboBox accounts = (ComboBox)Get(f, "ddlRevenueAccount");
                    accounts.SelectedItem = accounts.Items.OfType<RevenueAccount>().Single(a => a.Name == "Lodging");
                    Ui.Click(f, "BtnOkClick");
                }),
                Ui.On("RoomTypeList", f => Ui.Click(f, "btnClose_Click")));
            Assert.Equal(new string[0], messages);
            // One Products row of type ProductType with the unique name.
            Assert.Equal(1L, Count("Products WHERE Name = '" + name + "' AND Type = 'ProductType'"));
        }

        /// <summary>
        /// Marks a fresh room out of service through ManageOutOfService.
        /// </summary>
        [Fact]
        public void OutOfServiceMarksTheRoomForToday()
        {
            // A room of its own, so the count below is not affected by other tests.
            Room room = NewRoom();
            var messages = Ui.Steps(() =>
                {
                    // The dialog opens only when the lock check passes.
                    if (LockablePmsForm.AssertNotLocked(Ui.Owner, Session.ActiveUser, ClientFormLock.ManageOOS))
                        new ManageOutOfService().ShowDialogWithLock(Ui.Owner, Session.ActiveUser, Session.UserSettings, ClientFormLock.ManageOOS);
                },
                Ui.On("ManageOutOfService", f =>
                {
                    ((ReportFilterList)Get(f, "filterRooms")).SetSelectedValues(new[] { room.Name });
                    ((RadioButton)Get(f, "rbMark")).Checked = true;
                    ((TextBox)Get(f, "txtLabel")).Text = "Painting";
                    // The button is pressed through a queued PerformClick, not Ui.Click, so an
                    // exception it throws is not copied into Errors.
                    f.BeginInvoke((Action)((Button)Get(f, "btnOk")).PerformClick);
                }));
            Assert.Equal(new string[0], messages);
            // The ID is formatted with the invariant culture so the number in the SQL never uses a
            // comma as its decimal separator.
            Assert.Equal(1L, Count("LineItems WHERE Type = 'OutOfService' AND ProductID = " + room.ID.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// A photo added to a room through the upload wizard (a blank image), then its description changed in the photo
        /// dialog, kept in the three sizes on the room's OK.
        /// </summary>
        [Fact]
        public void PhotoIsUploadedToARoomAndItsDescriptionEdited()
        {
            // A fresh room starts with no photos, so the first grid row below is the uploaded one.
            Room room = NewRoom();
            // A temporary PNG named by a full GUID.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            // A blank 320 by 240 bitmap is saved as the image to upload and disposed at once.
            using (var blank = new Bitmap(320, 240)) blank.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            // Opens the room list to reach the new room's edit dialog.
            var messages = Ui.Steps(() => RoomList.ShowRoomsList(RoomCollection.GetEvenDisabled(Session.State.Token), Ui.Owner),
                Ui.On("RoomList", f =>
                {
                    // Only the new room's row stays selected; every other row is deselected.
                    foreach (DataGridViewRow row in ((DataGridView)Get(f, "gridRooms")).Rows)
                        row.Selected = (double)row.Cells["colRoomID"].Value == room.ID;
                    // With the row selected, the Edit button opens RoomEdit for the new room.
                    Ui.Click(f, "toolbarAddEdDel_EditClick");
                }),
                Ui.On("RoomEdit", f => Ui.Click(f, "ToolbarImagesAddClick")),
                Ui.On("WizardDialog", f => f.BeginInvoke((Action)(() =>
                {
                    // Runs later from the wizard's message loop. It sets the file on page 0 and
                    // presses Next three times, which reaches page 3. There it sets the
                    // description, then presses Finish.
                    var pages = ((WizardDialog)f).Pages;
                    ((TextBox)Get(pages[0], "filePathBox")).Text = file;
                    // Each press moves one page: 0 to 1, 1 to 2, 2 to 3.
                    for (int i = 0; i < 3; i++) ((Button)Get(f, "btnNext")).PerformClick();
                    ((TextBox)Get(pages[3], "descBox")).Text = "Sea view";
                    ((Button)Get(f, "btnFinish")).PerformClick();
                }))),
                Ui.On("RoomEdit", f =>
                {
                    ((DataGridView)Get(f, "gridPhotos")).Rows[0].Selected = true;
                    // Opens the photo dialog for the selected row.
                    Ui.Click(f, "ToolbarImagesEditClick");
                }),
                Ui.On("PhotoEdit", f =>
                {
                    ((TextBox)Get(f, "txtDescription")).Text = "Sea view, east";
                    // PhotoEdit's accept button keeps the changed description.
                    Ui.Ok(f);
                }),
                Ui.On("RoomEdit", f => Ui.Click(f, "BtnOkClick")),
                Ui.On("RoomList", f => Ui.Click(f, "btnClose_Click")));
            // Deleted before the assertions, so a failed assertion still removes the file.
            File.Delete(file);
            Assert.Equal(new string[0], messages);
            // Three rows, one per size category, each with the edited text and image data, all
            // under the room's ID.
            Assert.Equal(3L, Count("MetaAttributes WHERE StringValue = 'Sea view, east' AND BlobValue IS NOT NULL AND Category IN ('PhotoThumb', 'PhotoLargeThumb', 'PhotoLarge') AND RecordID = "
                + room.ID.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Flags used to reach the map's private fields.
        /// </summary>
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>The right-click menu of the map's cell (its room's row, days from today; -1 is the room's name), the item of that text clicked.</summary>
        static List<string> Choose(OccupancyMapView map, Room room, int day, string text, params Tuple<string, Action<Form>>[] steps)
        {
            // The map's private room array gives the row: header rows plus the room's index. Day
            // -1 maps to column 0, the name column. A day d maps to HeaderColumns + 3 + d, because
            // the map in the test starts three days before today. So with one header column, today
            // is column 4.
            var rooms = (Room[])typeof(OccupancyMapView).GetField("_roomArray", Private).GetValue(map);
            int row = map.HeaderRows + Array.FindIndex(rooms, r => r.ID == room.ID), column = day < 0 ? 0 : map.HeaderColumns + 3 + day;
            // The map's own builder of a cell's right-click menu.
            MethodInfo menu = typeof(OccupancyMapView).GetMethod("GetGridContextMenu");
            // Day cells need a selection, as after a drag; the name column needs none.
            if (day >= 0)
            {
                // the user drags over the day: the map's selection holds it
                object selection = Activator.CreateInstance(typeof(OccupancyMapView).GetNestedType("BlobSilhouette", BindingFlags.NonPublic), true);
                // The selection covers one cell at the target row and column and is marked active.
                foreach (var v in new[] { Tuple.Create("X", (object)column), Tuple.Create("Y", (object)row), Tuple.Create("Length", (object)1), Tuple.Create("IsActive", (object)true) })
                    selection.GetType().GetField(v.Item1).SetValue(selection, v.Item2);
                // The selection joins the multibooking manager's children, and multibooking is
                // switched on. The menu then sees a selected day.
                object manager = typeof(OccupancyMapView).GetField("_multibookManager", Private).GetValue(map);
                ((System.Collections.IList)manager.GetType().GetField("Children").GetValue(manager)).Add(selection);
                typeof(OccupancyMapView).GetField("_isMultibooking", Private).SetValue(map, true);
            }
            // The cell position is built from the method's own first parameter type with (row,
            // column).
            var items = (IEnumerable<MenuItem>)menu.Invoke(map, new[] { Activator.CreateInstance(menu.GetParameters()[0].ParameterType, row, column) });
            // The clicked item starts Steps, so any dialog its command opens is handled by the
            // given steps. Single throws unless exactly one item has that text.
            return Ui.Steps(items.Single(m => m.Text == text).PerformClick, steps);
        }

        /// <summary>
        /// On the occupancy map: today marked out of service on a room (the reason asked; Cancel marks nothing), then cleared; the room marked
        /// dirty from its name's menu, then clean.
        /// </summary>
        [Fact]
        public void OccupancyMapMarksAndClearsOutOfServiceAndTheDirtyFlag()
        {
            // A room of its own, so the out-of-service and dirty counts below only see this test's
            // changes.
            Room room = NewRoom();
            string id = room.ID.ToString(System.Globalization.CultureInfo.InvariantCulture);
            using (var host = new Form { ShowInTaskbar = false })
            {
                // Fourteen days from three days ago, rooms sorted by name. The map is shown in a
                // window before its menus are built.
                var map = new OccupancyMapView(DateTime.Today.AddDays(-3), 14, OccupancyMapView.SortMethod.Name) { Dock = DockStyle.Fill };
                host.Controls.Add(map);
                host.Show();
                // Cancel on the reason dialog must leave no out-of-service item; the count below
                // checks that.
                Assert.Empty(Choose(map, room, 0, "Mark Out of Service", Ui.On("OutOfServiceReason", f => f.BeginInvoke((Action)((Button)Get(f, "btnCancel")).PerformClick))));
                Assert.Equal(0L, Count("LineItems WHERE Type = 'OutOfService' AND ProductID = " + id));
                // Accepting with a reason adds one active item named after the reason.
                Assert.Empty(Choose(map, room, 0, "Mark Out of Service", Ui.On("OutOfServiceReason", f =>
                {
                    ((TextBox)Get(f, "txtReason")).Text = "Painting";
                    Ui.Click(f, "btnAccept_Click");
                })));
                Assert.Equal(1L, Count("LineItems WHERE Type = 'OutOfService' AND Status = 'Active' AND Name = 'Painting' AND ProductID = " + id));
                // Removing opens a WaitList window, which the step closes unchanged. Afterwards no
                // active item remains for the room.
                Assert.Empty(Choose(map, room, 0, "Remove Out of Service", Ui.On("WaitList", f => f.BeginInvoke((Action)f.Close))));
                Assert.Equal(0L, Count("LineItems WHERE Type = 'OutOfService' AND Status = 'Active' AND ProductID = " + id));

                // The dirty flag is kept as a date. Marking dirty stores today, and marking clean
                // stores a date over a hundred years ahead.
                string dirty = "SELECT DateValue FROM MetaAttributes WHERE Name = 'IsRoomDirty' AND RecordID = " + id;
                Assert.Empty(Choose(map, room, -1, "Mark room as dirty"));
                Assert.Equal(DateTime.Today, (DateTime)_client.Sql(dirty));
                Assert.Empty(Choose(map, room, -1, "Mark room as clean"));
                Assert.True((DateTime)_client.Sql(dirty) > DateTime.Today.AddYears(100));
            }
        }

        /// <summary>
        /// Adds an amenity through the enumerator editor and its input box.
        /// </summary>
        [Fact]
        public void RoomAmenitiesAddAnAmenity()
        {
            var messages = Ui.Steps(() =>
                {
                    // Loads the amenity enumerators. They are passed by ref, so the editor may
                    // replace the collection.
                    MetaAttributeCollection amenities = MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(default(double?), MetaCategory.Enumerators.ToString(), EnumeratorType.AmenityType.ToString()));
                    MetaEnumEdit.ShowMetaEnumEdit(ref amenities, Ui.Owner, EnumeratorType.AmenityType);
                },
                Ui.On("MetaEnumEdit", f => Ui.Click(f, "_addEdDel_AddClick")),
                Ui.On("XInputBox", f =>
                {
                    ((TextBox)Get(f, "_textBox")).Text = "Sea view";
                    // The input box's OK adds the text as an amenity.
                    Ui.Click(f, "_okButton_Click");
                }),
                Ui.On("MetaEnumEdit", f => Ui.Click(f, "_okBtn_Click")));
            Assert.Equal(new string[0], messages);
            // One enumerator row with the amenity's text.
            Assert.Equal(1L, Convert.ToInt64(_client.Sql("SELECT COUNT(*) FROM MetaAttributes WHERE Category = 'Enumerators' AND Name = 'AmenityType' AND StringValue = 'Sea view'")));
        }

    }

    /// <summary>
    /// Shares the "Client" fixture with the other client test classes.
    /// </summary>
    [Collection("Client")]
    public class RateTests
    {
        readonly ClientFixture _client;
        public RateTests(ClientFixture client) { _client = client; }

        /// <summary>
        /// Same counting helper as PropertyTests: where starts with the table name.
        /// </summary>
        long Count(string where) { return Convert.ToInt64(_client.Sql("SELECT COUNT(*) FROM " + where)); }

        /// <summary>
        /// Adds an extra through its list and edit dialogs, and checks the refusal of an unnamed
        /// one.
        /// </summary>
        [Fact]
        public void ExtrasAddAnExtraAndRefuseOneWithoutAName()
        {
            // OK on the empty ExtraEdit is refused with one message and keeps the dialog open. The
            // next step then fills it in.
            var messages = Ui.Steps(() => ExtraList.ShowExtrasList(ExtraCollection.Get(Session.State.Token), Ui.Owner),
                Ui.On("ExtraList", f => Ui.Click(f, "toolbarAddEdDel_AddClick")),
                Ui.On("ExtraEdit", f => Ui.Ok(f)),
                Ui.On("ExtraEdit", f =>
                {
                    ((TextBox)Get(f, "txtName")).Text = "Breakfast hamper";
                    ((TextBox)Get(f, "txtPrice")).Text = "12.50";
                    // The extra's revenue account is the one named Extras.
                    Ui.Account(f, "Extras");
                    Ui.Ok(f);
                }),
                Ui.On("ExtraList", f => Ui.Click(f, "btnClose_Click")));
            // The only message is the name-required text from the client's resources.
            Assert.Equal(new[] { Ui.Message("NameRequired") }, messages);
            // "12.50" is stored as 12.5.
            Assert.Equal(12.5m, Convert.ToDecimal(_client.Sql("SELECT Price FROM Products WHERE Name = 'Breakfast hamper' AND Type = 'Extra'")));
        }

        /// <summary>
        /// Adds a percentage tax, then a tax plan holding it.
        /// </summary>
        [Fact]
        public void TaxesAddATaxAndAPlanHoldingIt()
        {
            // The list gets both the taxes and the tax plans.
            var messages = Ui.Steps(() => TaxList.ShowTaxList(TaxCollection.Get(Session.State.Token), TaxPlanCollection.Get(Session.State.Token), Ui.Owner),
                Ui.On("TaxList", f => Ui.Click(f, "toolbarTaxes_AddClick")),
                Ui.On("TaxEdit", f =>
                {
                    ((TextBox)Get(f, "txtName")).Text = "City tax";
                    ((RadioButton)Get(f, "rbPercent")).Checked = true;
                    ((TextBox)Get(f, "txtPercent")).Text = "5";
                    // The percent typed as "5" is stored as the fraction 0.05.
                    Ui.Click(f, "btnOK_Click");
                }),
                Ui.On("TaxList", f => Ui.Click(f, "toolbarTaxPlans_AddClick")),
                Ui.On("TaxPlanEdit", f =>
                {
                    ((TextBox)Get(f, "txtName")).Text = "City plan";
                    // The plan's checkbox for the tax is found among all descendant controls by
                    // its text. Exactly one must match.
                    Ui.Controls(f).OfType<CheckBox>().Single(c => c.Text == "City tax").Checked = true;
                    // Saves the tax plan with the new tax checked.
                    Ui.Click(f, "btnOK_Click");
                }),
                Ui.On("TaxList", f => Ui.Click(f, "btnClose_Click")));
            // No message boxes and no handler exceptions.
            Assert.Equal(new string[0], messages);
            Assert.Equal(0.05m, Convert.ToDecimal(_client.Sql("SELECT Amount FROM Taxes WHERE Name = 'City tax'")));
            // One link row joins the plan to the tax.
            Assert.Equal(1L, Count("TaxPlansTaxesLink l JOIN TaxPlans p ON p.ID = l.TaxPlanID JOIN Taxes t ON t.ID = l.TaxID WHERE p.Name = 'City plan' AND t.Name = 'City tax'"));
        }

        /// <summary>
        /// Adds a lodging package with a minimum length of two.
        /// </summary>
        [Fact]
        public void PackagesAddALodgingPackage()
        {
            // Opens the package list over the shared owner window.
            var messages = Ui.Steps(() => PackageList.ShowPackagesList(PackageCollection.Get(Session.State.Token), Ui.Owner),
                Ui.On("PackageList", f => Ui.Click(f, "toolbarAddEdDel_AddClick")),
                Ui.On("PackageEdit", f =>
                {
                    ((TextBox)Get(f, "txtName")).Text = "Romantic weekend";
                    ((TextBox)Get(f, "txtMinLength")).Text = "2";
                    // OK presses the dialog's accept button.
                    Ui.Ok(f);
                }),
                Ui.On("PackageList", f => Ui.Click(f, "btnClose_Click")));
            // No messages were raised while adding the package.
            Assert.Equal(new string[0], messages);
            Assert.Equal(1L, Count("Products WHERE Name = 'Romantic weekend' AND Type = 'Package'"));
        }

        /// <summary>
        /// Checks that switching a link to a one-time charge clears its other charge settings.
        /// </summary>
        [Fact]
        public void PackagesSwitchingALinkToOnceClearsItsGuestAndDateCharges()
        {
            // The package and its link are built in memory only. The assertions read the link
            // object, not the database.
            Package package = PackageCollection.Get(Session.State.Token).AddNew(Session.State.Token);
            PackageExtraLink link = package.LinkedExtras.AddNew(Session.State.Token, package.ID);
            // Requires at least one active extra; First throws otherwise.
            link.ProductId = ExtraCollection.GetActive(Session.State.Token).Cast<Extra>().First().ID;
            link.ChargedTo = GuestsToCharge.Everyone;
            link.ChargeForDates = WhenToCharge.ArrivalDate;
            // The edit dialog opens on the prepared link.
            var messages = Ui.Steps(() => PackageExtraLinkEdit.ShowPackageExtraLinkEdit(link, ExtraCollection.GetActive(Session.State.Token), Package.PackageTypes.Lodging, Ui.Owner),
                Ui.On("PackageExtraLinkEdit", f =>
                {
                    ((RadioButton)Get(f, "rbChargeOnce")).Checked = true;
                    Ui.Click(f, "btnOK_Click");
                }));
            // No messages may be raised while switching the charge.
            Assert.Equal(new string[0], messages);
            // Choosing to charge once resets both the guests and the dates to Unspecified.
            Assert.Equal(GuestsToCharge.Unspecified, link.ChargedTo);
            Assert.Equal(WhenToCharge.Unspecified, link.ChargeForDates);
        }

        /// <summary>OK on a package's new extra link with no extra to choose asks for one and keeps the dialog open.</summary>
        [Fact]
        public void PackagesAddingALinkWithNoExtraChosenAsksForOne()
        {
            // An empty extra collection leaves nothing to choose in the dialog.
            Package package = PackageCollection.Get(Session.State.Token).AddNew(Session.State.Token);
            // The dialog stays open after the refused OK, so the second step matches it again and
            // closes it.
            var messages = Ui.Steps(() => PackageExtraLinkEdit.ShowPackageExtraLinkAdd(package.LinkedExtras, package.ID, ExtraCollection.New(), Package.PackageTypes.Lodging, Ui.Owner),
                Ui.On("PackageExtraLinkEdit", f => Ui.Click(f, "btnOK_Click")),
                Ui.On("PackageExtraLinkEdit", f => f.Close()));
            // The message text is compared as a literal, not read from the resources.
            Assert.Equal(new[] { "An extra must be selected." }, messages);
        }

        /// <summary>
        /// Adds a coupon after a refused zero amount.
        /// </summary>
        [Fact]
        public void DiscountsAddACouponAndRefuseANoughtAmount()
        {
            // Opens the discount list over the owner window.
            var messages = Ui.Steps(() => DiscountList.ShowDiscountList(Ui.Owner),
                Ui.On("DiscountList", f => Ui.Click(f, "toolbarAddEdDel_AddClick")),
                Ui.On("AddDiscount", f =>
                {
                    ((TextBox)Get(f, "txtName")).Text = "Spring offer";
                    ((TextBox)Get(f, "txtCode")).Text = "SPRING";
                    ((TextBox)Get(f, "txtAmount")).Text = "0";
                    // An amount of 0 is refused with one message, and the dialog stays open for
                    // the next step.
                    Ui.Ok(f);
                }),
                Ui.On("AddDiscount", f =>
                {
                    ((TextBox)Get(f, "txtAmount")).Text = "15";
                    // The second attempt sets 15 and the Lodging account.
                    Ui.Account(f, "Lodging");
                    // The second OK saves the coupon.
                    Ui.Ok(f);
                }),
                Ui.On("DiscountList", f => f.BeginInvoke((Action)f.Close)));
            // The only message is the invalid-money text.
            Assert.Equal(new[] { Ui.Message("InvalidMoney") }, messages);
            Assert.Equal(1L, Count("Products WHERE Name = 'Spring offer' AND Code = 'SPRING' AND Type = 'Coupon'"));
        }

        /// <summary>
        /// Adds Sunday to the weekend days after the confirmation.
        /// </summary>
        [Fact]
        public void WeekendDaysAddSundayAfterTheWarning()
        {
            // Both the settings form type and its static show method are non-public, so they are
            // found by name and invoked with the owner.
            var messages = Ui.Steps(() => typeof(PropertyInfo).Assembly.GetType("Norvedex.Pms.Client.SettingsOccMapColors").GetMethod("ShowSettingsOccMapColors", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { Ui.Owner }),
                Ui.On("SettingsOccMapColors", f => f.BeginInvoke((Action)(() => Call(f, "weekendLink_LinkClicked", null, null)))),
                Ui.On("SettingsWeekendDays", f =>
                {
                    ((CheckBox)Get(f, "cbSunday")).Checked = true;
                    // This raises the weekend confirmation, which Steps answers with Yes or OK.
                    Ui.Click(f, "button1_Click");
                }),
                Ui.On("SettingsOccMapColors", f => f.BeginInvoke((Action)f.Close)));
            // The confirmation text is the only message.
            Assert.Equal(new[] { Ui.Message("ConfirmWeekendChange") }, messages);
            // The setting is stored as enum names. Enum.Parse reads a comma-separated list such as
            // "Friday, Saturday, Sunday" as one combined value.
            var days = (DaysInWeek)Enum.Parse(typeof(DaysInWeek), (string)_client.Sql("SELECT StringValue FROM MetaAttributes WHERE Category = 'PropertySettings' AND Name = 'WeekendDays'"));
            Assert.Equal(DaysInWeek.Friday | DaysInWeek.Saturday | DaysInWeek.Sunday, days);
        }

        /// <summary>
        /// Sets a room's weekday and weekend rates through the base rate dialogs.
        /// </summary>
        [Fact]
        public void BaseRatesSetTheRoomsRackRate()
        {
            // Makes sure at least one room exists before the rate list is built.
            Room room = PropertyTests.ARoom();
            // The list gets the base rates and the rooms.
            var messages = Ui.Steps(() => BaseRateList.ShowBaseRatesEdit(BaseRateCollection.Get(Session.State.Token), RoomCollection.Get(Session.State.Token), Ui.Owner),
                Ui.On("BaseRateList", f =>
                {
                    // The first row of the grid is selected before Edit is pressed.
                    DataGridView grid = (DataGridView)Get(f, "gridRates");
                    grid.Rows[0].Selected = true;
                    // Opens BaseRateEdit for the selected row.
                    Ui.Click(f, "toolbarEdit_EditClick");
                }),
                Ui.On("BaseRateEdit", f =>
                {
                    ((TextBox)Get(f, "txtWeekday")).Text = "120";
                    ((TextBox)Get(f, "txtWeekend")).Text = "140";
                    // The OK handler asks for confirmation, which Steps accepts.
                    Ui.Click(f, "btnOK_Click");
                }),
                Ui.On("BaseRateList", f => Ui.Click(f, "btnClose_Click")));
            // The confirmation of the rate change is the only message.
            Assert.Equal(new[] { Ui.Message("ConfirmBaseRateChange") }, messages);
            // Reads the weekday rate stored for the room.
            Assert.Equal(120m, Convert.ToDecimal(_client.Sql("SELECT WeekdayRate FROM BaseRates WHERE ProductID = " + room.ID.ToString(System.Globalization.CultureInfo.InvariantCulture))));
        }

        [Fact]
        public void RateTypesAddARateType()
        {
            // the Webervations password is not stored encrypted, so the form reads no key
            Assert.False(MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "WebervationsPasswordEncrypted").BoolValue);
            // Opens the rate type list over the owner window.
            var messages = Ui.Steps(() => RateTypeList.ShowRateTypesList(RateTypeCollection.Get(Session.State.Token), Ui.Owner),
                Ui.On("RateTypeList", f => Ui.Click(f, "toolbarCopyAddEdDel_AddClick")),
                Ui.On("RateTypeEdit", f =>
                {
                    ((TextBox)Get(f, "txtName")).Text = "Corporate";
                    ((ComboBox)Get(f, "ddlTaxPlan")).SelectedIndex = 0;
                    ((RadioButton)Get(f, "rbArrival")).PerformClick();
                    // Saves the new rate type.
                    Ui.Click(f, "BtnOkClick");
                }),
                Ui.On("RateTypeList", f => Ui.Click(f, "btnClose_Click")));
            // No messages may come up while adding it.
            Assert.Equal(new string[0], messages);
            // The arrival choice is stored as 'Arrival'.
            Assert.Equal(1L, Count("RateTypes WHERE Name = 'Corporate' AND MinimumStay = 'Arrival'"));
        }

        /// <summary>
        /// Sets a single rate cell to 88 in the rate matrix.
        /// </summary>
        [Fact]
        public void RateMatrixSetsTheSelectedRates()
        {
            // Ensures the grid has at least one room row.
            PropertyTests.ARoom();
            // Opens the rate editor over the owner window.
            var messages = Ui.Steps(() => EditRates.ShowEditRates(Ui.Owner),
                Ui.On("EditRates", f =>
                {
                    // the user clicks the room's first day
                    XRateGrid grid = (XRateGrid)Get(f, "xRateGrid");
                    // The selection position is built from AddToSelection's own parameter type. It
                    // uses the first cell past the headers.
                    Type position = grid.GetType().GetMethod("AddToSelection", BindingFlags.Instance | BindingFlags.NonPublic).GetParameters()[0].ParameterType;
                    // Adds the first data cell to the grid's selection.
                    Call(grid, "AddToSelection", Activator.CreateInstance(position, grid.HeaderRows, grid.HeaderColumns));
                    // Raises the grid's selection change by hand after AddToSelection.
                    Call(grid, "OnSelectionChanged");
                    // Opens the popup for the selected cells.
                    Ui.Click(f, "BtnEditSelectionClick");
                }),
                Ui.On("EditRatesPopup", f =>
                {
                    ((RadioButton)Get(f, "rbRateSet")).Checked = true;
                    ((NumericUpDown)Get(f, "updnRateAmount")).Value = 88;
                    // OK is pressed through a queued PerformClick.
                    f.BeginInvoke((Action)((Button)Get(f, "btnOK")).PerformClick);
                }),
                Ui.On("EditRates", f => f.BeginInvoke((Action)f.Close)));
            // No messages may be raised while setting the rate.
            Assert.Equal(new string[0], messages);
            // One RateMatrix row holds the rate set to 88.
            Assert.Equal(1L, Count("RateMatrix WHERE Rate = 88"));
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Xunit;
using static Norvedex.Pms.Client.Tests.ClientFixture;

namespace Norvedex.Pms.Client.Tests
{
    [Collection("Client")]
    public class ReportAndTemplateTests
    {
        readonly ClientFixture _client;
        public ReportAndTemplateTests(ClientFixture client)
        {
            _client = client;
            Norvedex.Common.UI.Win.XForm.IsReallyDesignMode = false;    // as ClientController's start sets it
        }

        static void Select(DataGridView grid, string name)
        {
            grid.ClearSelection();
            grid.Rows[Enumerable.Range(0, grid.Rows.Count).Single(i => (string)grid.Rows[i].Cells["colName"].Value == name)].Selected = true;
        }

        /// <summary>The type's default template, once the service has loaded the built-in ones (it does so after its start).</summary>
        static Template Default(TemplateType type)
        {
            for (int i = 0; i < 120 && TemplateCollection.Get(Session.State.Token, type).Count == 0; i++)
                System.Threading.Thread.Sleep(500);
            TemplateCollection templates = TemplateCollection.Get(Session.State.Token, type);
            return templates.LatestActiveRevisions.Values.Single(t => t.Code == templates.DefaultCode);
        }

        static string _guest, _room;

        /// <summary>A two-night stay from tomorrow in a room of its own, booked as quick booking does and saved, then paid in
        /// full in cash from its folio; the room's name.</summary>
        internal static string BookStay()
        {
            if (_guest != null) return _room;
            StateToken token = Session.State.Token;
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var types = ProductTypeCollection.New();     // only its own (the stored ones are not all valid beside other tests)
            ProductType type = types.AddNew(token);
            type.Name = "G" + tag;
            type.RevenueAccountID = RevenueAccountCollection.Get(token.PortalAccountId).Cast<RevenueAccount>().First().ID;
            type = ((ProductTypeCollection)types.Save()).Cast<ProductType>().First(t => t.Name == "G" + tag);
            var rooms = RoomCollection.New();
            Room room = rooms.AddNew(token);
            room.Name = "R" + tag;
            room.AssignProductType(type, Session.State.Server.RoomManagementType == ManagementType.ByRoomType, Session.State.Server.RateManagementType == ManagementType.ByRoomType);
            room.RevenueAccountID = type.RevenueAccountID;   // as the room editor does: a room managed alone is listed among the room types
            room = ((RoomCollection)rooms.Save()).Cast<Room>().First(r => r.Name == "R" + tag);
            RateType rate = RateTypeCollection.Get(token).Cast<RateType>().First();
            RateMatrix.UpdateRates(new RateMatrix.UpdateCriteria(token, DateTime.Today, DateTime.Today.AddDays(7), new List<double> { room.ProductTypeID }, rate.ID)
                { RateChange = RateMatrix.RateChange.Fixed, RateAmount = 100, AvailableChange = RateMatrix.AvailableChange.Fixed, AvailableAmount = 1 });
            User guest = User.New(token);
            guest.FirstName = "Gina";
            guest.LastName = "Stay" + tag;
            guest = (User)guest.Save();
            ContainerLite lodging = new LineItemGenerator(new EntityCache()).GenerateLodging(DateTime.Today.AddDays(1), DateTime.Today.AddDays(3), room.ID, rate, new List<decimal> { 100, 100 }, true);
            lodging.OldRates = new List<decimal> { 100, 100, 0 };
            lodging.OverrideRates = new List<decimal>();
            Invoice invoice = InvoiceLite.CreateInvoice(token, new List<ContainerLite> { lodging });
            invoice.PrimaryContact = guest;
            invoice = (Invoice)invoice.Save();
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");   // the amount box reads dollars
            try
            {
                // from its folio: a manual discount of 10, then paid in cash (Payment, Cash, OK), then Save
                Assert.Empty(Ui.Steps(() => ReservationEdit.ShowReservationEdit(invoice, false, Ui.Owner),
                    Ui.On("ReservationEdit", f => f.BeginInvoke((Action)(() => Call(Get(f, "_lineItems"), "toolbarLineItems_AddDiscountClick", null, EventArgs.Empty)))),
                    Ui.On("ApplyDiscount", f =>
                    {
                        ((RadioButton)Get(f, "rbManualFixed")).Checked = true;
                        ((TextBox)Get(f, "txtManualFixed")).Text = "10";
                        f.BeginInvoke((Action)(() => ((Button)Get(f, "btnOk")).PerformClick()));
                    }),
                    Ui.On("ReservationEdit", f => f.BeginInvoke((Action)(() => ((ToolStripItem)Get(Get(f, "toolbarPayments"), "_addPaymentCashBtn")).PerformClick()))),
                    Ui.On("AddTransactionCashPayment", f => { ((Norvedex.Common.UI.Win.XCurrencyMaskTextBox)Get(f, "txtAmount")).Amount = "190"; f.BeginInvoke((Action)(() => ((Button)Get(f, "btnOk")).PerformClick())); }),
                    Ui.On("ReservationEdit", f => Ui.Click(f, "SaveBtnClick"))));
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            _guest = guest.LastName;
            return _room = room.Name;
        }

        /// <summary>Each report form's Create Report with its shipped template, as the template manager's preview runs it, over
        /// the week of a stay booked for it: the filled document is handed to the viewer, written to TEMP as Word's stand-in
        /// gets it (no display: the stand-in shows nothing).</summary>
        [Theory]
        [InlineData("ReportHousekeeping", TemplateType.Report_Housekeeping_HK, "room")]
        [InlineData("ReportReservation", TemplateType.Report_Rez_ByArrivalStatus, "guest")]
        [InlineData("ReportOccupancy", TemplateType.Report_Occupancy_Occupancy, "room")]
        [InlineData("ReportTaxes", TemplateType.Report_Taxes_Tax, "Taxable Sales Sub Total")]
        [InlineData("ReportSummary", TemplateType.Report_Summary_Summary, "Test Inn")]
        [InlineData("ReportComparison", TemplateType.Report_Comparison_ByUnit, "room")]
        [InlineData("ReportPayments", TemplateType.Report_Payments_Detail, "guest")]
        [InlineData("ReportRevenue", TemplateType.Report_Revenue_ByRoom, "room")]
        [InlineData("ReportDiscounts", TemplateType.Report_Disc_DiscountDetail, "guest")]
        [InlineData("ReportGiftCertificates", TemplateType.Report_GC_HouseGC, "certificate")]
        [InlineData("ReportAccReceivable", TemplateType.Report_AccReceivable_AP, "guest", "rbAccountPayable")]   // paid today for a stay to come
        public void ReportFormPreviewsItsShippedTemplateOnABookedStay(string formName, TemplateType type, string shows, string option = "rbStandard")
        {
            BookStay();
            if (shows == "certificate")
                using (var sale = new GiftCertificateAndAccountTests(_client)) shows = sale.SoldCertificate();
            string temp = Path.Combine(Path.GetTempPath(), "areag-" + Guid.NewGuid().ToString("N")), display = Environment.GetEnvironmentVariable("DISPLAY");
            Directory.CreateDirectory(temp);
            string tempWas = Environment.GetEnvironmentVariable("TEMP");
            var form = (ReportFormBase)Activator.CreateInstance(typeof(ReportFormBase).Assembly.GetType("Norvedex.Pms.Client." + formName));
            foreach (string name in new[] { "dateFilter", "dateRange2" })
            {
                var field = form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (field == null) continue;
                object filter = field.GetValue(form);
                filter.GetType().GetProperty("StartDate").SetValue(filter, DateTime.Today);
                filter.GetType().GetProperty("EndDate").SetValue(filter, DateTime.Today.AddDays(7));
            }
            var standard = form.GetType().GetField(option, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (standard != null) ((RadioButton)standard.GetValue(form)).Checked = true;    // as the shown form has it
            var to = form.GetType().GetField("dateTo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (to != null) ((Norvedex.Common.UI.Win.XDateTimePicker)to.GetValue(form)).Value = DateTime.Today;
            Environment.SetEnvironmentVariable("TEMP", temp);
            Environment.SetEnvironmentVariable("DISPLAY", null);
            try
            {
                var messages = ClientFixture.ClosingMessageBoxes(() => form.GenerateSample(Default(type), type));
                Assert.Equal("", string.Join("|", messages));
                string doc = File.ReadAllText(Directory.GetFiles(temp, "*.rtf").Single());
                Assert.Contains("Test Inn", doc);
                Assert.Contains(shows == "room" ? _room : shows == "guest" ? _guest : shows, doc);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TEMP", tempWas);
                Environment.SetEnvironmentVariable("DISPLAY", display);
                form.Dispose();
                Directory.Delete(temp, true);
            }
        }

        /// <summary>Payments detail by Status on a single day, then the summary over a range: back on the detail, Status is
        /// hidden and not the grouping the report runs by.</summary>
        [Fact]
        public void PaymentsDetailDoesNotReturnToAHiddenStatusOverARange()
        {
            using (var form = new ReportPayments())
            {
                var types = (ReportTypeRadioGroup)Get(form, "reportTypes");
                var singleDay = (CheckBox)Get(Get(form, "dateFilter"), "cbSingleDayOnly");
                types.SelectedTemplate = TemplateType.Report_Payments_Detail;
                singleDay.Checked = true;
                ((RadioButton)Get(form, "rbYear")).Checked = true;
                types.SelectedTemplate = TemplateType.Report_Payments_Summary;
                singleDay.Checked = false;
                types.SelectedTemplate = TemplateType.Report_Payments_Detail;
                Assert.Equal(Norvedex.Pms.Business.Reporting.PaymentsDetail.PaymentsDetailGrouping.None, ((Norvedex.Common.UI.Win.XRadioGroupBox)Get(form, "grpGroupBy")).SelectedValue);
            }
        }

        /// <summary>The housekeeping template's codes dialog lists each field's code with its description.</summary>
        [Fact]
        public void TemplateCodesListEachFieldsCodeAndDescription()
        {
            string codes = null;
            ClientFixture.Drive(() => TemplateCodes.ShowDialog(TemplateType.Report_Housekeeping_HK, Ui.Owner), form =>
            {
                if (!(form is TemplateCodes)) return;
                codes = ((TextBox)Get(form, "txtCodes")).Text;
                form.Close();
            });
            Assert.Contains("[tFilter] Template filter", codes);
        }

        /// <summary>Managing the housekeeping templates: duplicate the built-in one under a new name (a new row, with its Preview
        /// link), give it an e-mail subject, set the copy as the default, then delete it (its rows archived).</summary>
        [Fact]
        public void ManageTemplatesDuplicatesSetsDefaultAndDeletes()
        {
            string name = "Ours " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Default(TemplateType.Report_Housekeeping_HK);
            var panel = new ManageTemplatesPanel { FormParent = null };
            var form = new Form();
            form.Controls.Add(panel);
            panel.TemplateType = TemplateType.Report_Housekeeping_HK;
            form.Show();
            var grid = (DataGridView)Get(panel, "gridTemplates");
            Select(grid, Default(TemplateType.Report_Housekeeping_HK).Name);
            var messages = Ui.Steps(() => Call(panel, "BtnDuplicateClick", null, EventArgs.Empty),
                Ui.On("XInputBox", f => { f.Controls.Find("_textBox", true).OfType<TextBox>().Single().Text = name; Ui.Ok(f); }));
            Assert.Empty(messages);
            Assert.Equal(1L, Convert.ToInt64(_client.Sql("SELECT COUNT(*) FROM Templates WHERE Name = '" + name + "' AND Status = 'Active'")));

            Select(grid, name);
            Assert.Equal("Preview", grid.SelectedRows[0].Cells["colLinkPreview"].FormattedValue);
            double id = Convert.ToDouble(_client.Sql("SELECT ID FROM Templates WHERE Name = '" + name + "' AND Status = 'Active'"));
            Assert.Empty(Ui.Steps(() => Call(panel, "EmailSubjectItemClick", null, EventArgs.Empty),     // the grid's menu item Email Subject
                Ui.On("TemplateCustomName", f => { ((TextBox)Get(f, "txtName")).Text = "Your stay at Test Inn"; Ui.Ok(f); })));
            Assert.Equal("Your stay at Test Inn", _client.Sql("SELECT StringValue FROM MetaAttributes WHERE Name = 'TemplateCustomName' AND Status = 'Active' AND RecordID = "
                + id.ToString(System.Globalization.CultureInfo.InvariantCulture)));

            Select(grid, name);
            Call(panel, "BtnSetAsDefaultClick", null, EventArgs.Empty);
            Assert.Equal(name, Default(TemplateType.Report_Housekeeping_HK).Name);

            Select(grid, name);
            Call(panel, "BtnDeleteClick", null, EventArgs.Empty);
            Assert.Equal(0L, Convert.ToInt64(_client.Sql("SELECT COUNT(*) FROM Templates WHERE Name = '" + name + "' AND Status = 'Active'")));
            form.Close();
        }

        /// <summary>E-mail settings as the Settings index's Email link opens them (no SMTP password stored, so none is decrypted):
        /// OK refuses a bad port, a login without a server, unmatched passwords and a bad reply-to address; with all valid it
        /// encrypts the SMTP password with the company's key, which stops it here (no key).</summary>
        [Theory]
        [InlineData("70000", "", "", "", "", "SMTP port is invalid")]
        [InlineData("25", "", "pw", "pw", "", "The SMTP server is required.")]
        [InlineData("25", "localhost", "pw", "other", "", "Passwords do not match")]
        [InlineData("25", "localhost", "pw", "pw", "nobody", "The Reply To email address has an invalid format.")]
        [InlineData("25", "localhost", "pw", "pw", "desk@test.inn", null)]
        public void EmailSettingsCheckTheirFieldsThenStopAtTheCompanyKey(string port, string server, string password, string confirm, string replyTo, string message)
        {
            using (var form = new SettingsEmailOptions())
            {
                Call(form, "AddBindings");
                ((CheckBox)Get(form, "cbResReminderEnabled")).Checked = true;     // the scheduled reminder's days open with it
                Assert.True(((NumericUpDown)Get(form, "updnResReminderDays")).Enabled);
                foreach (var box in new[] { Tuple.Create("txtSmtpPort", port), Tuple.Create("txtSmtpServer", server), Tuple.Create("txtSmtpPassword", password),
                    Tuple.Create("txtConfirmSmtpPassword", confirm), Tuple.Create("txtReplyTo", replyTo) })
                    ((TextBox)Get(form, box.Item1)).Text = box.Item2;
                Exception error = null;
                var messages = ClientFixture.ClosingMessageBoxes(() =>
                {
                    try { Call(form, "btnOK_Click", null, EventArgs.Empty); }
                    catch (System.Reflection.TargetInvocationException e) { error = e.InnerException; }
                });
                if (message != null)
                    Assert.Equal(new[] { message }, messages);
                else
                    Assert.Contains("EncryptionKey", error.StackTrace);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
        }

        /// <summary>Report settings: the room order and the out-of-service choice are kept in the server settings on OK.</summary>
        [Fact]
        public void ReportSettingsSaveTheRoomOrder()
        {
            var messages = Ui.Steps(() => SettingsReport.ShowPopup(Ui.Owner),
                Ui.On("SettingsReport", f =>
                {
                    ((RadioButton)Get(f, "rbRoomType")).Checked = true;
                    ((CheckBox)Get(f, "cbOccupancy")).Checked = false;
                    Ui.Ok(f);
                }));
            Assert.Empty(messages);
            Assert.Equal("RoomType", _client.Sql("SELECT StringValue FROM MetaAttributes WHERE Name = 'RepSettingSortRoomsBy' AND Status = 'Active'"));
            Assert.False(Session.State.Server.RepSettingUseOutOfService);
        }
    }
}

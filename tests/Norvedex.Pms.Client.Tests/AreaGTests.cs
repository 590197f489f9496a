using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Norvedex.Common.Reporting;
using Norvedex.Pms.Business;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    [Collection("Client")]
    public class AreaGTests
    {
        readonly ClientFixture _client;
        public AreaGTests(ClientFixture client)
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

        /// <summary>The housekeeping report's Create Report, as the template manager's preview runs it (every filter), over the
        /// next week on the ready property: the shipped template filled and handed to the viewer, written to TEMP as Word's
        /// stand-in gets it (no display: the stand-in shows nothing).</summary>
        [Fact]
        public void HousekeepingReportPreviewsItsShippedTemplateFilled()
        {
            // a room with rates over the next week, as the room and rate screens leave it (the ready property has none)
            _client.Sql("INSERT INTO Products (ID, Status, Type, Name, Description, StandardAdults, ExtendedProductID, ExtendedRateID, PAID, RevenueAccountID) VALUES (5.4242, 'Active', 'Room', 'Blue Room', 'Blue', 2, 5.4242, 5.4242, 4242, "
                + ((double)SpecialEntities.LodgingRevenueAccount.Get(Session.State.Token)).ToString(System.Globalization.CultureInfo.InvariantCulture) + ") "
                + "INSERT INTO RateMatrix (ID, PAID, Status, RateTypeID, ProductID, Date, Rate, Available) SELECT 6.4242 + g, 4242, 'Active', 0, 5.4242, DATEADD(day, g, CAST(CONVERT(char(8), GETDATE(), 112) AS datetime)), 100, 1 FROM (SELECT 0 AS g UNION SELECT 1 UNION SELECT 2) d");
            string temp = Path.Combine(Path.GetTempPath(), "areag-" + Guid.NewGuid().ToString("N")), display = Environment.GetEnvironmentVariable("DISPLAY");
            Directory.CreateDirectory(temp);
            string tempWas = Environment.GetEnvironmentVariable("TEMP");
            var form = new ReportHousekeeping();
            Environment.SetEnvironmentVariable("TEMP", temp);
            Environment.SetEnvironmentVariable("DISPLAY", null);
            try
            {
                var messages = ClientFixture.ClosingMessageBoxes(() => form.GenerateSample(Default(TemplateType.Report_Housekeeping_HK), TemplateType.Report_Housekeeping_HK));
                Assert.Empty(messages);
                string doc = File.ReadAllText(Directory.GetFiles(temp, "*.rtf").Single());
                Assert.Contains("Housekeeping report", doc);
                Assert.Contains("Name: Test Inn", doc);
                Assert.DoesNotContain("[pName]", doc);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TEMP", tempWas);
                Environment.SetEnvironmentVariable("DISPLAY", display);
                form.Dispose();
                Directory.Delete(temp, true);
            }
        }

        /// <summary>Managing the housekeeping templates: duplicate the built-in one under a new name (a new row), set the copy as
        /// the default, then delete it (its rows archived).</summary>
        [Fact]
        public void ManageTemplatesDuplicatesSetsDefaultAndDeletes()
        {
            Default(TemplateType.Report_Housekeeping_HK);
            var panel = new ManageTemplatesPanel { FormParent = null };
            var form = new Form();
            form.Controls.Add(panel);
            panel.TemplateType = TemplateType.Report_Housekeeping_HK;
            form.Show();
            var grid = Ui.Get<DataGridView>(panel, "gridTemplates");
            Select(grid, Default(TemplateType.Report_Housekeeping_HK).Name);
            var messages = Ui.Steps(() => Ui.Call(panel, "BtnDuplicateClick", null, EventArgs.Empty),
                Ui.On("XInputBox", f => { f.Controls.Find("_textBox", true).OfType<TextBox>().Single().Text = "Our Housekeeping"; Ui.Ok(f); }));
            Assert.Empty(messages);
            Assert.Equal(1L, Convert.ToInt64(_client.Sql("SELECT COUNT(*) FROM Templates WHERE Name = 'Our Housekeeping' AND Status = 'Active'")));

            Select(grid, "Our Housekeeping");
            Ui.Call(panel, "BtnSetAsDefaultClick", null, EventArgs.Empty);
            Assert.Equal("Our Housekeeping", Default(TemplateType.Report_Housekeeping_HK).Name);

            Select(grid, "Our Housekeeping");
            Ui.Call(panel, "BtnDeleteClick", null, EventArgs.Empty);
            Assert.Equal(0L, Convert.ToInt64(_client.Sql("SELECT COUNT(*) FROM Templates WHERE Name = 'Our Housekeeping' AND Status = 'Active'")));
            form.Close();
        }

        /// <summary>Report settings: the room order and the out-of-service choice are kept in the server settings on OK.</summary>
        [Fact]
        public void ReportSettingsSaveTheRoomOrder()
        {
            var messages = Ui.Steps(() => SettingsReport.ShowPopup(Ui.Owner),
                Ui.On("SettingsReport", f =>
                {
                    Ui.Get<RadioButton>(f, "rbRoomType").Checked = true;
                    Ui.Get<CheckBox>(f, "cbOccupancy").Checked = false;
                    Ui.Ok(f);
                }));
            Assert.Empty(messages);
            Assert.Equal("RoomType", _client.Sql("SELECT StringValue FROM MetaAttributes WHERE Name = 'RepSettingSortRoomsBy' AND Status = 'Active'"));
            Assert.False(Session.State.Server.RepSettingUseOutOfService);
        }
    }
}

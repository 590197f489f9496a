using System.Drawing;
using System.Windows.Forms;

using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    // The designer half of ManagementIndex, which the first commit lacked: it builds the controls that
    // ManagementIndex.cs declares and wires them to the handlers in ManagementIndex.2.cs and .3.cs.
    // Left column: the status rows, the required property settings and payment/accounting; right column:
    // optional property settings, online reservations, lists and fields, additional settings.
    public partial class ManagementIndex
    {
        private XPanel panSecurity;
        private XLinkLabel linkSecurity;
        private XPanel panMoveServer;
        private XLinkLabel linkMoveServer;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();

            this.tblLayout = Table("tblLayout", 2);
            this.tblLayout.Dock = DockStyle.Fill;
            this.tblLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblLayout.Controls.Add(this.tblLayoutLeft = Table("tblLayoutLeft", 1), 0, 0);
            this.tblLayout.Controls.Add(this.tblLayoutRight = Table("tblLayoutRight", 1), 1, 0);

            // status
            this.lblTopStatus = new XLabel { Name = "lblTopStatus", Text = "Current Status", AutoSize = true, Font = new Font(this.Font, FontStyle.Bold) };
            this.xPanel1 = new XPanel { Name = "xPanel1", Dock = DockStyle.Fill, Height = 5 * 20 + 4 };
            StatusRow(this.panPmsStatus = new XPanel(), "panPmsStatus", 0, this.lblPmsStatusLabel = new XLabel(), "Property management:",
                this.lblPmsStatusCurrent = new XLabel(), this.lblPmsStatusComment = new XLabel());
            StatusRow(this.panBEStatus = new XPanel(), "panBEStatus", 1, this.lblBEStatusLabel = new XLabel(), "Booking Engine:",
                this.lblBEStatusCurrent = new XLabel(), this.linkBEStatusSwitch = new XLinkLabel());
            StatusRow(this.panEvdaRiaStatus = new XPanel(), "panEvdaRiaStatus", 2, this.lblEvdaRiaStatusLabel = new XLabel(), "BedandBreakfast.com:",
                this.lblEvdaRiaStatusCurrent = new XLabel(), this.lblEvdaRiaStatusComment = new XLabel());
            StatusRow(this.panSyncStatus = new XPanel(), "panSyncStatus", 3, this.lblSyncStatusLabel = new XLabel(), "Synchronization:",
                this.lblSyncStatusCurrent = new XLabel(), this.linkSyncStatusSwitch = new XLinkLabel());
            StatusRow(this.panUpdateStatus = new XPanel(), "panUpdateStatus", 4, this.lblAutoUpdates = new XLabel(), "Automatic updates:",
                this.lblUpdatesStatusCurrent = new XLabel(), this.linkAutoUpdatesSwitch = new XLinkLabel());
            this.lblPmsStatusLabel.Name = "lblPmsStatusLabel"; this.lblPmsStatusCurrent.Name = "lblPmsStatusCurrent"; this.lblPmsStatusComment.Name = "lblPmsStatusComment";
            this.lblBEStatusLabel.Name = "lblBEStatusLabel"; this.lblBEStatusCurrent.Name = "lblBEStatusCurrent"; this.linkBEStatusSwitch.Name = "linkBEStatusSwitch";
            this.lblEvdaRiaStatusLabel.Name = "lblEvdaRiaStatusLabel"; this.lblEvdaRiaStatusCurrent.Name = "lblEvdaRiaStatusCurrent"; this.lblEvdaRiaStatusComment.Name = "lblEvdaRiaStatusComment";
            this.lblSyncStatusLabel.Name = "lblSyncStatusLabel"; this.lblSyncStatusCurrent.Name = "lblSyncStatusCurrent"; this.linkSyncStatusSwitch.Name = "linkSyncStatusSwitch";
            this.lblAutoUpdates.Name = "lblAutoUpdates"; this.lblUpdatesStatusCurrent.Name = "lblUpdatesStatusCurrent"; this.linkAutoUpdatesSwitch.Name = "linkAutoUpdatesSwitch";
            this.xPanel1.Controls.AddRange(new Control[] { this.panPmsStatus, this.panBEStatus, this.panEvdaRiaStatus, this.panSyncStatus, this.panUpdateStatus });
            this.linkBEStatusSwitch.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkBEStatusSwitch_LinkClicked);
            this.linkSyncStatusSwitch.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSyncStatusSwitch_LinkClicked);
            this.linkAutoUpdatesSwitch.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkAutoUpdatesSwitch_LinkClicked);

            // settings groups: one panel with one link per row
            this.grpRequiredPropertySettings = Group("grpRequiredPropertySettings", "Required Property Settings",
                this.tblRequiredPropertySettings = Table("tblRequiredPropertySettings", 1),
                Row(this.panPropertyInfo = new XPanel(), "panPropertyInfo", this.linkPropertyInformation = new XLinkLabel(), "linkPropertyInformation", "Property Information", this.linkPropertyInformation_LinkClicked),
                Row(this.panRevenueAccounts = new XPanel(), "panRevenueAccounts", this.linkRevenueAccounts = new XLinkLabel(), "linkRevenueAccounts", "Revenue Accounts", this.linkRevenueAccounts_LinkClicked),
                Row(this.panTaxes = new XPanel(), "panTaxes", this.linkTaxPlans = new XLinkLabel(), "linkTaxPlans", "Taxes", this.linkTaxPlans_LinkClicked),
                Row(this.panRateTypes = new XPanel(), "panRateTypes", this.linkRateTypes = new XLinkLabel(), "linkRateTypes", "Rate Types", this.linkRateTypes_LinkClicked),
                Row(this.panRoomTypes = new XPanel(), "panRoomTypes", this.linkRoomTypes = new XLinkLabel(), "linkRoomTypes", "Room Types", this.linkRoomTypes_LinkClicked),
                Row(this.panRooms = new XPanel(), "panRooms", this.linkRooms = new XLinkLabel(), "linkRooms", "Rooms", this.linkRooms_LinkClicked),
                Row(this.panBaseRates = new XPanel(), "panBaseRates", this.linkBaseRates = new XLinkLabel(), "linkBaseRates", "Base Rates", this.linkBaseRates_LinkClicked),
                Row(this.panRateMatrix = new XPanel(), "panRateMatrix", this.linkRateMatrix = new XLinkLabel(), "linkRateMatrix", "Rate Matrix", this.linkRateMatrix_LinkClicked),
                Row(this.panEmail = new XPanel(), "panEmail", this.linkEmail = new XLinkLabel(), "linkEmail", "E-mail", this.linkEmail_LinkClicked),
                Row(this.panPaymentsDeposits = new XPanel(), "panPaymentsDeposits", this.linkPaymentsDeposits = new XLinkLabel(), "linkPaymentsDeposits", "Payments and Cancellation Fees", this.linkPaymentsDeposits_LinkClicked));
            this.grpPaymentAndAccouting = Group("grpPaymentAndAccouting", "Payment and Accounting",
                this.tblPaymentAndAccouting = Table("tblPaymentAndAccouting", 1),
                Row(this.panCreditCardProcessing = new XPanel(), "panCreditCardProcessing", this.linkCreditCardProcessing = new XLinkLabel(), "linkCreditCardProcessing", "Credit Card Processing", this.linkCreditCardProcessing_LinkClicked),
                Row(this.panQuickbooksSynch = new XPanel(), "panQuickbooksSynch", this.linkQuickbooksSynch = new XLinkLabel(), "linkQuickbooksSynch", "QuickBooks Synchronization", this.linkQuickbooksSynch_LinkClicked),
                Row(this.panQuickBooksExport = new XPanel(), "panQuickBooksExport", this.linkQuickBooksExport = new XLinkLabel(), "linkQuickBooksExport", "QuickBooks Export", this.linkQuickBooksExport_LinkClicked));
            this.grpOptionalPropertySettings = Group("grpOptionalPropertySettings", "Optional Property Settings",
                this.tblOptionalPropertySettings = Table("tblOptionalPropertySettings", 1),
                Row(this.panHouseGc = new XPanel(), "panHouseGc", this.linkHouseGc = new XLinkLabel(), "linkHouseGc", "House Gift Certificates", this.LinkHouseGc_LinkClicked),
                Row(this.panThirdPartyGc = new XPanel(), "panThirdPartyGc", this.linkThirdParty = new XLinkLabel(), "linkThirdParty", "Third-Party Gift Certificates", this.linkThirdParty_LinkClicked),
                Row(this.panSources = new XPanel(), "panSources", this.linkSources = new XLinkLabel(), "linkSources", "Referral Sources", this.linkSources_LinkClicked),
                Row(this.panReasons = new XPanel(), "panReasons", this.linkReasons = new XLinkLabel(), "linkReasons", "Reasons for Stay", this.linkReasons_LinkClicked),
                Row(this.panExtras = new XPanel(), "panExtras", this.linkExtras = new XLinkLabel(), "linkExtras", "Extras", this.linkExtras_LinkClicked),
                Row(this.panPackages = new XPanel(), "panPackages", this.linkPackages = new XLinkLabel(), "linkPackages", "Packages", this.linkPackages_LinkClicked),
                Row(this.xPanel2 = new XPanel(), "xPanel2", this.xLinkDisocunts = new XLinkLabel(), "xLinkDisocunts", "Discounts", this.xLinkDisocunts_LinkClicked),
                Row(this.panRoomAmenities = new XPanel(), "panRoomAmenities", this.linkRoomAmenities = new XLinkLabel(), "linkRoomAmenities", "Room Amenities", this.linkRoomAmenities_LinkClicked));
            this.grpOnlineReservationSettings = Group("grpOnlineReservationSettings", "Online Reservation Settings",
                this.tblOnlineReservationSettings = Table("tblOnlineReservationSettings", 1),
                Row(this.panCommonSettings = new XPanel(), "panCommonSettings", this.linkCommonSettings = new XLinkLabel(), "linkCommonSettings", "Common Settings", this.linkDistributionGlobal_LinkClicked),
                Row(this.panBESettings = new XPanel(), "panBESettings", this.linkBESettings = new XLinkLabel(), "linkBESettings", "Booking Engine Settings", this.linkBESettings_LinkClicked),
                Row(this.panEvdaRiaSettings = new XPanel(), "panEvdaRiaSettings", this.linkEvdaRiaSettings = new XLinkLabel(), "linkEvdaRiaSettings", "BedandBreakfast.com Settings", this.linkEvdaRiaSettings_LinkClicked));
            this.grpListsAndFields = Group("grpListsAndFields", "Lists and Fields",
                this.tblListsAndFields = Table("tblListsAndFields", 1),
                Row(this.panOccasions = new XPanel(), "panOccasions", this.linkOccasions = new XLinkLabel(), "linkOccasions", "Occasions", this.linkOccasions_LinkClicked),
                Row(this.panInterests = new XPanel(), "panInterests", this.linkInterests = new XLinkLabel(), "linkInterests", "Interests", this.linkInterests_LinkClicked),
                Row(this.panCustomerFields = new XPanel(), "panCustomerFields", this.linkCustomerFields = new XLinkLabel(), "linkCustomerFields", "Customer Fields", this.linkCustomerFields_LinkClicked),
                Row(this.panReservationFields = new XPanel(), "panReservationFields", this.linkReservationFields = new XLinkLabel(), "linkReservationFields", "Reservation Fields", this.linkReservationFields_LinkClicked));
            this.grpAdditionalSettings = Group("grpAdditionalSettings", "Additional Settings",
                this.tblAdditionalSettings = Table("tblAdditionalSettings", 1),
                Row(this.panStartupOptions = new XPanel(), "panStartupOptions", this.linkStartupOptions = new XLinkLabel(), "linkStartupOptions", "Startup Options", this.linkStartupOptions_LinkClicked),
                Row(this.panUsers = new XPanel(), "panUsers", this.linkUsers = new XLinkLabel(), "linkUsers", "Users", this.linkUsers_LinkClicked),
                Row(this.panSecurity = new XPanel(), "panSecurity", this.linkSecurity = new XLinkLabel(), "linkSecurity", "Security", this.linkSecurity_LinkClicked),
                Row(this.panListsAndOccMap = new XPanel(), "panListsAndOccMap", this.linkListsAndOccMap = new XLinkLabel(), "linkListsAndOccMap", "Lists and Occupancy Map", this.linkListsAndOccMap_LinkClicked),
                Row(this.PanelGeneral = new XPanel(), "PanelGeneral", this.linkCustomColors = new XLinkLabel(), "linkCustomColors", "Occupancy Map Colors", this.linkGeneral_LinkClicked),
                Row(this.panReports = new XPanel(), "panReports", this.linkReports = new XLinkLabel(), "linkReports", "Reports", this.linkReports_LinkClicked),
                Row(this.panMoveServer = new XPanel(), "panMoveServer", this.linkMoveServer = new XLinkLabel(), "linkMoveServer", "Move Server", this.linkMoveServer_LinkClicked));

            Stack(this.tblLayoutLeft, this.lblTopStatus, this.xPanel1, this.grpRequiredPropertySettings, this.grpPaymentAndAccouting);
            Stack(this.tblLayoutRight, this.grpOptionalPropertySettings, this.grpOnlineReservationSettings, this.grpListsAndFields, this.grpAdditionalSettings);

            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.tblLayout);
            this.Name = "ManagementIndex";
            this.Size = new Size(900, 620);
            this.ResumeLayout(false);
        }

        private static XTableLayoutPanel Table(string name, int columns)
        {
            XTableLayoutPanel table = new XTableLayoutPanel { Name = name, ColumnCount = columns, Dock = DockStyle.Fill, AutoSize = true };
            for (int i = 0; i < columns; i++)
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F / columns));
            return table;
        }

        /// <summary>One row of a status line: caption, current state and a comment label or switch link.</summary>
        private static void StatusRow(XPanel panel, string name, int index, XLabel caption, string text, XLabel current, Label comment)
        {
            panel.Name = name;
            panel.SetBounds(0, index * 20, 440, 20);
            panel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            caption.Text = text;
            caption.SetBounds(3, 3, 140, 15);
            current.SetBounds(145, 3, 110, 15);
            current.Text = " ";
            comment.AutoSize = true;
            comment.Location = new Point(257, 3);
            comment.Text = " ";
            panel.Controls.AddRange(new Control[] { caption, current, comment });
        }

        private static XPanel Row(XPanel panel, string panelName, XLinkLabel link, string linkName, string text, LinkLabelLinkClickedEventHandler clicked)
        {
            panel.Name = panelName;
            panel.Dock = DockStyle.Fill;
            panel.Margin = new Padding(0);
            link.Name = linkName;
            link.Text = text;
            link.AutoSize = true;
            link.Location = new Point(6, 3);
            link.LinkClicked += clicked;
            panel.Controls.Add(link);
            return panel;
        }

        private static XGroupBox Group(string name, string text, XTableLayoutPanel table, params XPanel[] rows)
        {
            XGroupBox group = new XGroupBox { Name = name, Text = text, Dock = DockStyle.Fill, Height = rows.Length * 22 + 24 };
            table.RowCount = rows.Length;
            for (int i = 0; i < rows.Length; i++)
            {
                table.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
                table.Controls.Add(rows[i], 0, i);
            }
            group.Controls.Add(table);
            return group;
        }

        private static void Stack(XTableLayoutPanel column, params Control[] items)
        {
            column.RowCount = items.Length + 1;
            for (int i = 0; i < items.Length; i++)
            {
                column.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                column.Controls.Add(items[i], 0, i);
            }
            column.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        }
    }
}

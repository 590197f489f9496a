/*
 * Main window of the client. It hosts several screens in one docked area and shows only one at a
 * time, switching between them from the mode toolbar buttons and the View menu. ActivateScreen is
 * the central step: it moves the form lock, the event subscriptions, the connection and the
 * refresh timer from the old screen to the new one. While a list screen (PmsListScreenBase) is
 * active, the Commands menu, the item toolbar buttons and keyboard input are forwarded to it, and
 * it reports back through ListCountChanged and ToolbarOptionsChanged. The window must be opened
 * through ShowFromClientController, which does the per-user setup and picks the start screen
 * before the modal loop; the plain ShowDialog overloads throw. UpdateServerStatus turns each job
 * status into the status-bar icon and text and also runs PeriodicTasks behind a time gate, while
 * the remaining handlers open reports, dialogs, help, backups, exports, imports and updates using
 * settings from the shared Session state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.Reporting;
using static Norvedex.Common.Reporting.ReportUtils;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.ImmediateJobs;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Client.QuickBooking;
using Norvedex.Common.Reporting.EmbeddedOO;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// One instance is expected at a time. The constructor stores itself in the static _instance,
    /// which Instance returns and which the static report viewers use as the owner of their error
    /// boxes. The screens are IDesktopScreen controls created by the designer. Six of them are
    /// keyed by toolbar buttons in _modeBtnScreens, and emptyDesktop is only ever picked as a start
    /// screen by AdjustGuiForPermissions.
    /// </summary>
    public class Desktop : PmsForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuCommands;
        private System.Windows.Forms.ToolStripMenuItem menuView;
        private System.Windows.Forms.ToolStripMenuItem menuReports;
        private System.Windows.Forms.ToolStripMenuItem menuHelp;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel ServerStatusIcon;
        private System.Windows.Forms.ToolStripMenuItem menuAbout;
        private System.Windows.Forms.ToolStripStatusLabel StatusBarLabel;
        private OccupancyMap occupancyMap;
        private GiftCertificateList giftCertificateList;
        private CustomerList customerList;
        private System.Windows.Forms.ToolStripMenuItem menuMarketing;
        private InvoiceList invoiceList;
        private ManagementIndex managementIndex;
        private System.Windows.Forms.ToolStripMenuItem menuContents;
        private System.Windows.Forms.ToolStripMenuItem menuIndex;
        private System.Windows.Forms.ToolStripMenuItem menuSearch;
        private System.Windows.Forms.ToolStripSeparator sepHelp;
        /// <summary>
        /// Top-level menu with a blank caption that holds maintenance commands: seat codes, a
        /// message broadcast, deletion of all invoices and the report-system switch.
        /// AdjustGuiForPermissions hides it for every user during setup, so it is not visible after
        /// that call.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem tempjunkToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendGuestListEmailToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuChangeUser;
        private System.Windows.Forms.ToolStripMenuItem menuBackup;
        private System.Windows.Forms.ToolStripSeparator separatorFile1;
        private System.Windows.Forms.ToolStripMenuItem menuExportQuickbooks;
        private System.Windows.Forms.ToolStripMenuItem menuMoveServer;
        private System.Windows.Forms.ToolStripSeparator separatorFile2;
        private System.Windows.Forms.ToolStripMenuItem menuExit;
        private System.Windows.Forms.ToolStripMenuItem menuAdd;
        private System.Windows.Forms.ToolStripMenuItem menuEdit;
        private System.Windows.Forms.ToolStripMenuItem menuDelete;
        private System.Windows.Forms.ToolStripMenuItem menuGuests;
        private System.Windows.Forms.ToolStripMenuItem menuReservations;
        private System.Windows.Forms.ToolStripMenuItem menuGroups;
        private System.Windows.Forms.ToolStripMenuItem menuOccupancyMap;
        private System.Windows.Forms.ToolStripMenuItem menuMailingList;
        private System.Windows.Forms.ToolStripMenuItem menuEmailList;
        private System.Windows.Forms.ToolStripMenuItem menuRepReservation;
        private System.Windows.Forms.ToolStripMenuItem menuRepAccReceivable;
        private System.Windows.Forms.ToolStripMenuItem menuRepOccupancy;
        private System.Windows.Forms.ToolStripMenuItem menuRepHousekeeping;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem menuContactUs;
        private System.Windows.Forms.ToolStripMenuItem menuAlririxWebsite;
        private System.Windows.Forms.ToolStripMenuItem menuGettingStarted;
        private System.Windows.Forms.ToolStripMenuItem menuSystemConfiguration;
        private TemplateIndex templateIndex;
        private System.Windows.Forms.ToolStripMenuItem menuProgramSettings;
        private System.Windows.Forms.ToolStripMenuItem menuReportSettings;
        private System.Windows.Forms.ToolStripMenuItem menuWaitlist;
        private System.Windows.Forms.ToolStripMenuItem menuAddMulti;
        private System.Windows.Forms.ToolStripMenuItem menuRepSummary;
        private System.Windows.Forms.ToolStripMenuItem menuRepComparison;
        private System.Windows.Forms.ToolStripMenuItem menuRepTaxes;
        private System.Windows.Forms.ToolStripMenuItem menuRepRevenue;
        private System.Windows.Forms.ToolStripMenuItem menuRepPayments;
        private System.Windows.Forms.ToolStripMenuItem bounceServiceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuUpdate;
        private System.Windows.Forms.ToolStripMenuItem menuBugReport;
        private System.Windows.Forms.ToolStripSeparator separatorReport1;
        private System.Windows.Forms.ToolStripSeparator separatorReports2;
        private System.Windows.Forms.ToolStripMenuItem menuRepGiftCertificates;
        private System.Windows.Forms.ToolStripSeparator separatorReports3;
        protected internal System.Windows.Forms.ToolStripSeparator dToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuManageOutOfService;
        private System.Windows.Forms.ToolStripMenuItem throwExceptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuSuggestion;
        private System.Windows.Forms.ToolStripMenuItem menuEmail;
        private System.Windows.Forms.ToolStripMenuItem showUserListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generateSeatsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendMessageToClientsToolStripMenuItem;
        /// <summary>
        /// Placeholder screen for logged-out users and for users with neither data nor
        /// configuration rights. Unlike the six mode screens it is not in _modeBtnScreens, so no
        /// toolbar button is checked while it is shown. The constructor does not dock or hide it;
        /// ActivateScreen sets Dock to Fill when it is chosen.
        /// </summary>
        private EmptyDesktop emptyDesktop;
        private System.Windows.Forms.ToolStripMenuItem deleteAllInvoicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuImportCustomers;
        private System.Windows.Forms.ToolStripStatusLabel PortalStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel CurrentMachineInfo;
        private System.Windows.Forms.ToolStripStatusLabel StatusVersionInfo;
        private System.Windows.Forms.ToolStripMenuItem rateSeasonsAdjustmentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuPrint;
        private System.Windows.Forms.ToolStripButton btnShowCustomers;
        private System.Windows.Forms.ToolStripButton btnShowInvoices;
        private System.Windows.Forms.ToolStripButton btnGiftCertificate;
        private System.Windows.Forms.ToolStripButton btnShowOccupancy;
        private System.Windows.Forms.ToolStripButton btnProgramSettings;
        private System.Windows.Forms.ToolStripButton btnTemplateSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnAddItem;
        private System.Windows.Forms.ToolStripSplitButton btnAddMulti;
        private System.Windows.Forms.ToolStripButton btnEditItem;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripButton btnPrintItem;
        private System.Windows.Forms.ToolStripSplitButton btnPrintMulti;
        private System.Windows.Forms.ToolStripButton btnEmailItem;
        private System.Windows.Forms.ToolStripSplitButton btnEmailMulti;
        private System.Windows.Forms.ToolStripButton btnDeleteItem;
        private System.Windows.Forms.ToolStrip toolbarDesktop;
        private System.Windows.Forms.ToolStripButton btnMergeItems;
        private System.Windows.Forms.ToolStripMenuItem menuMerge;
        private System.Windows.Forms.ToolStripButton btnQuickBooking;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem pCISeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SupporLogstToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuitemLoggingMode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem ExportLIstMenuItem;
        private System.Windows.Forms.ToolStripMenuItem OpenOfficeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem QBMSMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuDiscounts;

        /// <summary>
        /// The screen that currently receives commands and keys, or null. It is null before the
        /// first ActivateScreen and for the whole of a screen switch. Most handlers test it with
        /// "as PmsListScreenBase" first, so a null or non-list screen makes them do nothing.
        /// </summary>
        private IDesktopScreen _activeScreen;
        /// <summary>
        /// Set on every construction, so the most recently built Desktop wins. The static
        /// ViewReport and ViewPdfReport pass it as the owner window of their error messages, and
        /// Instance returns it.
        /// </summary>
        private static Desktop _instance;
        /// <summary>
        /// First Info text received with a PaidDisabled status. UpdateServerStatus captures it once
        /// and reuses it as the message when later Offline polls are displayed as disabled. Until
        /// it is captured, a built-in message is used instead.
        /// </summary>
        private string disabledInfo;
        private bool _again;

        /// <summary>
        /// Time of the last PeriodicTasks run. It starts at construction time, so the first real
        /// run happens only after more than 365 seconds have passed since the form was built, not
        /// on the first status update.
        /// </summary>
        private DateTime _lastStatusCheck = DateTime.Now;

        /// <summary>
        /// Maps each mode toolbar button to the screen it shows. toolbarDesktop_ItemClicked looks
        /// clicks up here. ActivateScreen walks the keys to set every button's Checked state and
        /// walks the values to unsubscribe from every list screen before a switch.
        /// </summary>
        private Dictionary<ToolStripItem, IDesktopScreen> _modeBtnScreens =
            new Dictionary<ToolStripItem, IDesktopScreen>();
        /// <summary>
        /// A single separator instance shared by every SetMainScreenToolbarItems call. It is
        /// recorded in _mainScreenToolbarItems along with the screen's own items, so
        /// ClearMainScreenToolbarItems removes it together with them.
        /// </summary>
        private ToolStripItem _toolbarSeparator = new ToolStripSeparator();

        /// <summary>
        /// Session.State is read throughout, so a session with a server and a token must exist
        /// before the form is constructed. The steps run in order: the designer layout is built,
        /// the environment checks run, the mode buttons are mapped to their screens, every screen
        /// is hidden, the handle is forced and the logging caption is set. No screen is active when
        /// the constructor returns; ShowFromClientController picks the first one.
        /// </summary>
        public Desktop()
        {
            _instance = this;
            _again = false;
            InitializeComponent();

            // Checks the database timezone for the current session token. This runs during
            // construction, before any screen is activated and loads data.
            DbHelper.CheckTimezone(Session.State.Token);

            // The document host check (Globals.VerifyDsoFramer) runs only when the OpenOffice
            // setting is off. ViewReport also uses ReportViewer instead of OpenOffice in that
            // case, so the check matches the path reports will take.
            if (!Session.State.Server.EnableOpenOffice)
            {
                Log.Debug("Norvedex.Pms.Client.Desktop is verifying the DSOFramer");
                Globals.VerifyDsoFramer();
            }

            this.Text = Messages.ApplicationName;
            // KeyPreview makes the form receive key events before the focused child control.
            // OnKeyDown, OnKeyPress and OnKeyUp below depend on this to offer keys to registered
            // handlers and to the active list screen first.
            this.KeyPreview = true;
            this.ShowInTaskbar = true;

            // Initialize mode buttons
            _modeBtnScreens.Add(btnShowCustomers, customerList);
            _modeBtnScreens.Add(btnShowOccupancy, occupancyMap);
            _modeBtnScreens.Add(btnGiftCertificate, giftCertificateList);
            _modeBtnScreens.Add(btnShowInvoices, invoiceList);
            _modeBtnScreens.Add(btnProgramSettings, managementIndex);
            _modeBtnScreens.Add(btnTemplateSettings, templateIndex);

            // dock em all and hide em
            foreach (Control c in new Control[]{
												   customerList, 
												   occupancyMap,
												   giftCertificateList,
												   invoiceList,
												   managementIndex,
												   templateIndex})
            {
                // All six mode screens fill the client area and start hidden, so the only visible
                // screen is the one ActivateScreen later shows.
                c.Dock = DockStyle.Fill;
                c.Hide();
            }

            // The window handle is forced now so that Invoke-style calls and status updates can
            // reach the form before it is shown.
            this.CreateHandle();

            // mode screens off, etc.
            _activeScreen = null;

            // The caption offers the mode that is not in use: with INFO logging it offers debug
            // mode, and with any other mode it offers normal mode. menuitemLoggingMode_Click uses
            // the same expression after toggling, so the designer text is always replaced here.
            menuitemLoggingMode.Text = (new LoggingMode(Session.State.Server).UsedLoggingMode == LoggingModes.INFO) ?
                "Set Logging to Debug Mo&de" : "Set Logging to Normal Mo&de";
        }


        /// <summary>
        /// Disposes the designer container only on explicit disposal, when disposing is true and
        /// components is set, and then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-built layout. It creates the menus, the status strip, the toolbar and the seven
        /// screen controls, and wires each item's event to a handler in this class. Several items
        /// share a handler: menuAdd and the main part of btnAddMulti use btnAddItem_Click, both
        /// marketing items use menuMarketingToolsItem_Click, and four status labels open the
        /// computer error dialog through PortalStatusLabel_Click. The mode buttons have no Click
        /// handler of their own; toolbarDesktop.ItemClicked handles them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (Desktop));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuChangeUser = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorFile1 = new System.Windows.Forms.ToolStripSeparator();
            this.ExportLIstMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExportQuickbooks = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImportCustomers = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMoveServer = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorFile2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCommands = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAddMulti = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMerge = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEmail = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.dToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.menuManageOutOfService = new System.Windows.Forms.ToolStripMenuItem();
            this.menuView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGuests = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReservations = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGroups = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOccupancyMap = new System.Windows.Forms.ToolStripMenuItem();
            this.rateSeasonsAdjustmentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuProgramSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReportSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWaitlist = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMarketing = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMailingList = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEmailList = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReports = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRepHousekeeping = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRepReservation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRepOccupancy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRepAccReceivable = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorReport1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRepPayments = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRepGiftCertificates = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorReports2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRepRevenue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRepTaxes = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorReports3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRepSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRepComparison = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuContents = new System.Windows.Forms.ToolStripMenuItem();
            this.menuIndex = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGettingStarted = new System.Windows.Forms.ToolStripMenuItem();
            this.pCISeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAlririxWebsite = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDiscounts = new System.Windows.Forms.ToolStripMenuItem();
            this.menuContactUs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBugReport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSuggestion = new System.Windows.Forms.ToolStripMenuItem();
            this.sepHelp = new System.Windows.Forms.ToolStripSeparator();
            this.menuitemLoggingMode = new System.Windows.Forms.ToolStripMenuItem();
            this.SupporLogstToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tempjunkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendGuestListEmailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bounceServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.throwExceptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateSeatsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMessageToClientsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllInvoicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenOfficeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showUserListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSystemConfiguration = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.StatusBarLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.PortalStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ServerStatusIcon = new System.Windows.Forms.ToolStripStatusLabel();
            this.CurrentMachineInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusVersionInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnShowCustomers = new System.Windows.Forms.ToolStripButton();
            this.btnShowInvoices = new System.Windows.Forms.ToolStripButton();
            this.btnGiftCertificate = new System.Windows.Forms.ToolStripButton();
            this.btnShowOccupancy = new System.Windows.Forms.ToolStripButton();
            this.btnProgramSettings = new System.Windows.Forms.ToolStripButton();
            this.btnTemplateSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAddItem = new System.Windows.Forms.ToolStripButton();
            this.btnAddMulti = new System.Windows.Forms.ToolStripSplitButton();
            this.btnEditItem = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.btnPrintItem = new System.Windows.Forms.ToolStripButton();
            this.btnPrintMulti = new System.Windows.Forms.ToolStripSplitButton();
            this.btnEmailItem = new System.Windows.Forms.ToolStripButton();
            this.btnEmailMulti = new System.Windows.Forms.ToolStripSplitButton();
            this.btnDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.toolbarDesktop = new System.Windows.Forms.ToolStrip();
            this.btnMergeItems = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnQuickBooking = new System.Windows.Forms.ToolStripButton();
            this.emptyDesktop = new Norvedex.Pms.Client.EmptyDesktop();
            this.templateIndex = new Norvedex.Pms.Client.TemplateIndex();
            this.managementIndex = new Norvedex.Pms.Client.ManagementIndex();
            this.occupancyMap = new Norvedex.Pms.Client.OccupancyMap();
            this.giftCertificateList = new Norvedex.Pms.Client.GiftCertificateList();
            this.invoiceList = new Norvedex.Pms.Client.InvoiceList();
            this.customerList = new Norvedex.Pms.Client.CustomerList();
            this.QBMSMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.toolbarDesktop.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 50000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.IsBalloon = false;
            this.toolTip.ReshowDelay = 100;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuCommands,
            this.menuView,
            this.menuMarketing,
            this.menuReports,
            this.menuHelp,
            this.tempjunkToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(792, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Layout += new System.Windows.Forms.LayoutEventHandler(this.menuStrip1_Layout);
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuChangeUser,
            this.menuBackup,
            this.separatorFile1,
            this.ExportLIstMenuItem,
            this.menuExportQuickbooks,
            this.menuImportCustomers,
            this.menuMoveServer,
            this.separatorFile2,
            this.menuExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Size = new System.Drawing.Size(35, 20);
            this.menuFile.Text = "&File";
            this.menuFile.DropDownOpening += new System.EventHandler(this.menuFile_DropDownOpening);
            // 
            // menuChangeUser
            // 
            this.menuChangeUser.Name = "menuChangeUser";
            this.menuChangeUser.Size = new System.Drawing.Size(187, 22);
            this.menuChangeUser.Text = "&Switch User";
            this.menuChangeUser.Click += new System.EventHandler(this.menuChangeUser_Click);
            // 
            // menuBackup
            // 
            this.menuBackup.Name = "menuBackup";
            this.menuBackup.Size = new System.Drawing.Size(187, 22);
            this.menuBackup.Text = "&Backup Database";
            this.menuBackup.Click += new System.EventHandler(this.menuBackup_Click);
            // 
            // separatorFile1
            // 
            this.separatorFile1.Name = "separatorFile1";
            this.separatorFile1.Size = new System.Drawing.Size(184, 6);
            // 
            // ExportLIstMenuItem
            // 
            this.ExportLIstMenuItem.Name = "ExportLIstMenuItem";
            this.ExportLIstMenuItem.Size = new System.Drawing.Size(187, 22);
            this.ExportLIstMenuItem.Text = "Export List";
            this.ExportLIstMenuItem.Click += new System.EventHandler(this.ExportListMenuItem_Click);
            // 
            // menuExportQuickbooks
            // 
            this.menuExportQuickbooks.Name = "menuExportQuickbooks";
            this.menuExportQuickbooks.Size = new System.Drawing.Size(187, 22);
            this.menuExportQuickbooks.Text = "&Export to Quickbooks";
            this.menuExportQuickbooks.Click += new System.EventHandler(this.menuExportQuickbooks_Click);
            // 
            // menuImportCustomers
            // 
            this.menuImportCustomers.Name = "menuImportCustomers";
            this.menuImportCustomers.Size = new System.Drawing.Size(187, 22);
            this.menuImportCustomers.Text = "Import Customers";
            this.menuImportCustomers.Click += new System.EventHandler(this.menuImportCustomers_Click);
            // 
            // menuMoveServer
            // 
            this.menuMoveServer.Name = "menuMoveServer";
            this.menuMoveServer.Size = new System.Drawing.Size(187, 22);
            this.menuMoveServer.Text = "&Move Server";
            this.menuMoveServer.Click += new System.EventHandler(this.menuMoveServer_Click);
            // 
            // separatorFile2
            // 
            this.separatorFile2.Name = "separatorFile2";
            this.separatorFile2.Size = new System.Drawing.Size(184, 6);
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Size = new System.Drawing.Size(187, 22);
            this.menuExit.Text = "E&xit";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // menuCommands
            // 
            this.menuCommands.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAdd,
            this.menuAddMulti,
            this.menuEdit,
            this.menuMerge,
            this.menuPrint,
            this.menuEmail,
            this.menuDelete,
            this.dToolStripMenuItem,
            this.menuManageOutOfService});
            this.menuCommands.Name = "menuCommands";
            this.menuCommands.Size = new System.Drawing.Size(71, 20);
            this.menuCommands.Text = "&Commands";
            this.menuCommands.DropDownOpening += new System.EventHandler(this.menuCommands_DropDownOpening);
            // 
            // menuAdd
            // 
            this.menuAdd.Name = "menuAdd";
            this.menuAdd.Size = new System.Drawing.Size(195, 22);
            this.menuAdd.Text = "&Add";
            this.menuAdd.Click += new System.EventHandler(this.btnAddItem_Click);
            // 
            // menuAddMulti
            // 
            this.menuAddMulti.Name = "menuAddMulti";
            this.menuAddMulti.Size = new System.Drawing.Size(195, 22);
            this.menuAddMulti.Text = "Add";
            this.menuAddMulti.Visible = false;
            // 
            // menuEdit
            // 
            this.menuEdit.Name = "menuEdit";
            this.menuEdit.Size = new System.Drawing.Size(195, 22);
            this.menuEdit.Text = "&Edit";
            this.menuEdit.Click += new System.EventHandler(this.btnEditItem_Click);
            // 
            // menuMerge
            // 
            this.menuMerge.Name = "menuMerge";
            this.menuMerge.Size = new System.Drawing.Size(195, 22);
            this.menuMerge.Text = "Me&rge";
            this.menuMerge.Click += new System.EventHandler(this.btnMergeItems_Click);
            // 
            // menuPrint
            // 
            this.menuPrint.Name = "menuPrint";
            this.menuPrint.Size = new System.Drawing.Size(195, 22);
            this.menuPrint.Text = "&Print";
            this.menuPrint.Click += new System.EventHandler(this.menuPrint_Click);
            // 
            // menuEmail
            // 
            this.menuEmail.Name = "menuEmail";
            this.menuEmail.Size = new System.Drawing.Size(195, 22);
            this.menuEmail.Text = "E&mail";
            this.menuEmail.Click += new System.EventHandler(this.menuEmail_Click);
            // 
            // menuDelete
            // 
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.Size = new System.Drawing.Size(195, 22);
            this.menuDelete.Text = "&Delete";
            this.menuDelete.Click += new System.EventHandler(this.btnDeleteItem_Click);
            // 
            // dToolStripMenuItem
            // 
            this.dToolStripMenuItem.Name = "dToolStripMenuItem";
            this.dToolStripMenuItem.Size = new System.Drawing.Size(192, 6);
            // 
            // menuManageOutOfService
            // 
            this.menuManageOutOfService.Name = "menuManageOutOfService";
            this.menuManageOutOfService.Size = new System.Drawing.Size(195, 22);
            this.menuManageOutOfService.Text = "Manage Out of Service";
            this.menuManageOutOfService.Click += new System.EventHandler(this.menuManageOutOfService_Click);
            // 
            // menuView
            // 
            this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuGuests,
            this.menuReservations,
            this.menuOccupancyMap,
            this.menuGroups,
            this.menuWaitlist,
            this.rateSeasonsAdjustmentsToolStripMenuItem,
            this.menuProgramSettings,
            this.menuReportSettings,
            this.QBMSMenuItem});
            this.menuView.Name = "menuView";
            this.menuView.Size = new System.Drawing.Size(41, 20);
            this.menuView.Text = "&View";
            // 
            // menuGuests
            // 
            this.menuGuests.Name = "menuGuests";
            this.menuGuests.ShortcutKeys = ((Keys)((Keys.Control | Keys.G)));
            this.menuGuests.Size = new System.Drawing.Size(274, 22);
            this.menuGuests.Text = "&Customers";
            this.menuGuests.Click += new System.EventHandler(this.menuGuests_Click);
            // 
            // menuReservations
            // 
            this.menuReservations.Name = "menuReservations";
            this.menuReservations.ShortcutKeys = ((Keys)((Keys.Control | Keys.I)));
            this.menuReservations.Size = new System.Drawing.Size(274, 22);
            this.menuReservations.Text = "Reservations and &Sales";
            this.menuReservations.Click += new System.EventHandler(this.menuReservations_Click);
            // 
            // menuOccupancyMap
            // 
            this.menuOccupancyMap.Name = "menuOccupancyMap";
            this.menuOccupancyMap.ShortcutKeys = ((Keys)((Keys.Control | Keys.M)));
            this.menuOccupancyMap.Size = new System.Drawing.Size(274, 22);
            this.menuOccupancyMap.Text = "&Occupancy Map";
            this.menuOccupancyMap.Click += new System.EventHandler(this.menuOccupancyMap_Click);
            // 
            // rateSeasonsAdjustmentsToolStripMenuItem
            // 
            this.rateSeasonsAdjustmentsToolStripMenuItem.Name = "rateSeasonsAdjustmentsToolStripMenuItem";
            this.rateSeasonsAdjustmentsToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.R)));
            this.rateSeasonsAdjustmentsToolStripMenuItem.Size = new System.Drawing.Size(274, 22);
            this.rateSeasonsAdjustmentsToolStripMenuItem.Text = "&Rate Seasons and Adjustments";
            this.rateSeasonsAdjustmentsToolStripMenuItem.Click += new System.EventHandler(this.rateSeasonsAdjustmentsToolStripMenuItem_Click);
            // 
            // menuProgramSettings
            // 
            this.menuProgramSettings.Name = "menuProgramSettings";
            this.menuProgramSettings.Size = new System.Drawing.Size(274, 22);
            this.menuProgramSettings.Text = "&Program Configuration";
            this.menuProgramSettings.Click += new System.EventHandler(this.menuProgramSettings_Click);
            // 
            // menuGroups
            // 
            this.menuGroups.Name = "menuGroups";
            this.menuGroups.ShortcutKeys = ((Keys)((Keys.Control | Keys.U)));
            this.menuGroups.Size = new System.Drawing.Size(274, 22);
            this.menuGroups.Text = "Gro&ups";
            this.menuGroups.Click += new System.EventHandler(this.menuGroups_Click);
            // 
            // menuWaitlist
            // 
            this.menuWaitlist.Name = "menuWaitlist";
            this.menuWaitlist.ShortcutKeys = ((Keys)((Keys.Control | Keys.W)));
            this.menuWaitlist.Size = new System.Drawing.Size(274, 22);
            this.menuWaitlist.Text = "&Wait List";
            this.menuWaitlist.Click += new System.EventHandler(this.menuShowWaitlist_Click);
            // 
            // menuReportSettings
            // 
            this.menuReportSettings.Name = "menuReportSettings";
            this.menuReportSettings.ShortcutKeys = ((Keys)((Keys.Control | Keys.T)));
            this.menuReportSettings.Size = new System.Drawing.Size(274, 22);
            this.menuReportSettings.Text = "&Manage Templates";
            this.menuReportSettings.Click += new System.EventHandler(this.menuRepConfigure_Click);
            // 
            // menuMarketing
            // 
            this.menuMarketing.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMailingList,
            this.menuEmailList});
            this.menuMarketing.Enabled = false;
            this.menuMarketing.Name = "menuMarketing";
            this.menuMarketing.Size = new System.Drawing.Size(92, 20);
            this.menuMarketing.Text = "&Marketing tools";
            // 
            // menuMailingList
            // 
            this.menuMailingList.Name = "menuMailingList";
            this.menuMailingList.Size = new System.Drawing.Size(184, 22);
            this.menuMailingList.Text = "Generate &Mailing List";
            this.menuMailingList.Click += new System.EventHandler(this.menuMarketingToolsItem_Click);
            // 
            // menuEmailList
            // 
            this.menuEmailList.Name = "menuEmailList";
            this.menuEmailList.Size = new System.Drawing.Size(184, 22);
            this.menuEmailList.Text = "Generate &Email List";
            this.menuEmailList.Click += new System.EventHandler(this.menuMarketingToolsItem_Click);
            // 
            // menuReports
            // 
            this.menuReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuRepHousekeeping,
            this.menuRepReservation,
            this.menuRepOccupancy,
            this.separatorReport1,
            this.menuRepPayments,
            this.menuRepGiftCertificates,
            this.menuRepAccReceivable,
            this.separatorReports2,
            this.menuDiscounts,
            this.menuRepRevenue,
            this.menuRepTaxes,
            this.separatorReports3,
            this.menuRepSummary,
            this.menuRepComparison});
            this.menuReports.Name = "menuReports";
            this.menuReports.Size = new System.Drawing.Size(57, 20);
            this.menuReports.Text = "&Reports";
            // 
            // menuDiscounts
            // 
            this.menuDiscounts.Name = "menuDiscounts";
            this.menuDiscounts.Size = new System.Drawing.Size(260, 22);
            this.menuDiscounts.Text = "&Discounts";
            this.menuDiscounts.Click += new System.EventHandler(this.menuDiscounts_Click);
            // 
            // menuRepHousekeeping
            // 
            this.menuRepHousekeeping.Name = "menuRepHousekeeping";
            this.menuRepHousekeeping.Size = new System.Drawing.Size(260, 22);
            this.menuRepHousekeeping.Text = "&Housekeeping";
            this.menuRepHousekeeping.Click += new System.EventHandler(this.menuRepHousekeeping_Click);
            // 
            // menuRepAccReceivable
            // 
            this.menuRepAccReceivable.Name = "menuRepAccReceivable";
            this.menuRepAccReceivable.Size = new System.Drawing.Size(260, 22);
            this.menuRepAccReceivable.Text = "&Accounts Receivable/Payable";
            this.menuRepAccReceivable.Click += new System.EventHandler(this.menuRepAccReceivable_Click);
            // 
            // menuRepReservation
            // 
            this.menuRepReservation.Name = "menuRepReservation";
            this.menuRepReservation.Size = new System.Drawing.Size(260, 22);
            this.menuRepReservation.Text = "&Reservations";
            this.menuRepReservation.Click += new System.EventHandler(this.menuRepReservation_Click);
            // 
            // menuRepOccupancy
            // 
            this.menuRepOccupancy.Name = "menuRepOccupancy";
            this.menuRepOccupancy.Size = new System.Drawing.Size(260, 22);
            this.menuRepOccupancy.Text = "&Occupancy";
            this.menuRepOccupancy.Click += new System.EventHandler(this.menuRepOccupancy_Click);
            // 
            // separatorReport1
            // 
            this.separatorReport1.Name = "separatorReport1";
            this.separatorReport1.Size = new System.Drawing.Size(257, 6);
            // 
            // menuRepPayments
            // 
            this.menuRepPayments.Name = "menuRepPayments";
            this.menuRepPayments.Size = new System.Drawing.Size(260, 22);
            this.menuRepPayments.Text = "&Payments";
            this.menuRepPayments.Click += new System.EventHandler(this.menuRepPayments_Click);
            // 
            // menuRepGiftCertificates
            // 
            this.menuRepGiftCertificates.Name = "menuRepGiftCertificates";
            this.menuRepGiftCertificates.Size = new System.Drawing.Size(260, 22);
            this.menuRepGiftCertificates.Text = "&Gift Certificates && Pre-Paid Accounts";
            this.menuRepGiftCertificates.Click += new System.EventHandler(this.menuRepGiftCertificates_Click);
            // 
            // separatorReports2
            // 
            this.separatorReports2.Name = "separatorReports2";
            this.separatorReports2.Size = new System.Drawing.Size(257, 6);
            // 
            // menuRepRevenue
            // 
            this.menuRepRevenue.Name = "menuRepRevenue";
            this.menuRepRevenue.Size = new System.Drawing.Size(260, 22);
            this.menuRepRevenue.Text = "Re&venue";
            this.menuRepRevenue.Click += new System.EventHandler(this.menuRepRevenue_Click);
            // 
            // menuRepTaxes
            // 
            this.menuRepTaxes.Name = "menuRepTaxes";
            this.menuRepTaxes.Size = new System.Drawing.Size(260, 22);
            this.menuRepTaxes.Text = "&Taxes";
            this.menuRepTaxes.Click += new System.EventHandler(this.menuRepTaxes_Click);
            // 
            // separatorReports3
            // 
            this.separatorReports3.Name = "separatorReports3";
            this.separatorReports3.Size = new System.Drawing.Size(257, 6);
            // 
            // menuRepSummary
            // 
            this.menuRepSummary.Name = "menuRepSummary";
            this.menuRepSummary.Size = new System.Drawing.Size(260, 22);
            this.menuRepSummary.Text = "&Summary";
            this.menuRepSummary.Click += new System.EventHandler(this.menuRepSummary_Click);
            // 
            // menuRepComparison
            // 
            this.menuRepComparison.Name = "menuRepComparison";
            this.menuRepComparison.Size = new System.Drawing.Size(260, 22);
            this.menuRepComparison.Text = "&Comparison";
            this.menuRepComparison.Click += new System.EventHandler(this.menuRepComparison_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuContents,
            this.menuIndex,
            this.menuSearch,
            this.menuGettingStarted,
            this.pCISeToolStripMenuItem,
            this.menuAlririxWebsite,
            this.toolStripSeparator6,
            this.menuUpdate,
            this.menuContactUs,
            this.menuBugReport,
            this.mnuSuggestion,
            this.sepHelp,
            this.menuitemLoggingMode,
            this.SupporLogstToolStripMenuItem,
            this.toolStripSeparator3,
            this.menuAbout});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Size = new System.Drawing.Size(40, 20);
            this.menuHelp.Text = "&Help";
            // 
            // menuContents
            // 
            this.menuContents.Name = "menuContents";
            this.menuContents.Size = new System.Drawing.Size(251, 22);
            this.menuContents.Text = "&Contents";
            this.menuContents.Click += new System.EventHandler(this.mnuContents_Click);
            // 
            // menuIndex
            // 
            this.menuIndex.Name = "menuIndex";
            this.menuIndex.Size = new System.Drawing.Size(251, 22);
            this.menuIndex.Text = "&Index";
            this.menuIndex.Click += new System.EventHandler(this.mnuIndex_Click);
            // 
            // menuSearch
            // 
            this.menuSearch.Name = "menuSearch";
            this.menuSearch.Size = new System.Drawing.Size(251, 22);
            this.menuSearch.Text = "&Search";
            this.menuSearch.Click += new System.EventHandler(this.mnuSearch_Click);
            // 
            // menuGettingStarted
            // 
            this.menuGettingStarted.Name = "menuGettingStarted";
            this.menuGettingStarted.Size = new System.Drawing.Size(251, 22);
            this.menuGettingStarted.Text = "&Getting Started Tutorial";
            this.menuGettingStarted.Click += new System.EventHandler(this.menuGettingStarted_Click);
            // 
            // pCISeToolStripMenuItem
            // 
            this.pCISeToolStripMenuItem.Name = "pCISeToolStripMenuItem";
            this.pCISeToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.pCISeToolStripMenuItem.Text = "&PCI Security Implementation Guide";
            this.pCISeToolStripMenuItem.Click += new System.EventHandler(this.pCISeToolStripMenuItem_Click);
            // 
            // menuAlririxWebsite
            // 
            this.menuAlririxWebsite.Name = "menuAlririxWebsite";
            this.menuAlririxWebsite.Size = new System.Drawing.Size(251, 22);
            this.menuAlririxWebsite.Text = "MelleRix &Website";
            this.menuAlririxWebsite.Click += new System.EventHandler(this.menuAlririxWebsite_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(248, 6);
            // 
            // menuUpdate
            // 
            this.menuUpdate.Name = "menuUpdate";
            this.menuUpdate.Size = new System.Drawing.Size(251, 22);
            this.menuUpdate.Text = "Install Up&date";
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuContactUs
            // 
            this.menuContactUs.Name = "menuContactUs";
            this.menuContactUs.Size = new System.Drawing.Size(251, 22);
            this.menuContactUs.Text = "Contact &Us";
            this.menuContactUs.Click += new System.EventHandler(this.menuContactUs_Click);
            // 
            // menuBugReport
            // 
            this.menuBugReport.Name = "menuBugReport";
            this.menuBugReport.Size = new System.Drawing.Size(251, 22);
            this.menuBugReport.Text = "Report a &Bug";
            this.menuBugReport.Click += new System.EventHandler(this.menuBugReport_Click);
            // 
            // mnuSuggestion
            // 
            this.mnuSuggestion.Name = "mnuSuggestion";
            this.mnuSuggestion.Size = new System.Drawing.Size(251, 22);
            this.mnuSuggestion.Text = "Sub&mit a Suggestion";
            this.mnuSuggestion.Click += new System.EventHandler(this.mnuSuggestion_Click);
            // 
            // sepHelp
            // 
            this.sepHelp.Name = "sepHelp";
            this.sepHelp.Size = new System.Drawing.Size(248, 6);
            // 
            // menuitemLoggingMode
            // 
            this.menuitemLoggingMode.Name = "menuitemLoggingMode";
            this.menuitemLoggingMode.Size = new System.Drawing.Size(251, 22);
            this.menuitemLoggingMode.Text = "Set Logging to &Debug Mode";
            this.menuitemLoggingMode.Click += new System.EventHandler(this.menuitemLoggingMode_Click);
            // 
            // SupporLogstToolStripMenuItem
            // 
            this.SupporLogstToolStripMenuItem.Name = "SupporLogstToolStripMenuItem";
            this.SupporLogstToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
            this.SupporLogstToolStripMenuItem.Text = "Send &Logs to Support";
            this.SupporLogstToolStripMenuItem.Click += new System.EventHandler(this.SupporLogstToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(248, 6);
            // 
            // menuAbout
            // 
            this.menuAbout.Name = "menuAbout";
            this.menuAbout.Size = new System.Drawing.Size(251, 22);
            this.menuAbout.Text = "&About MelleRix GT";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // tempjunkToolStripMenuItem
            // 
            this.tempjunkToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sendGuestListEmailToolStripMenuItem,
            this.bounceServiceToolStripMenuItem,
            this.throwExceptionsToolStripMenuItem,
            this.generateSeatsToolStripMenuItem,
            this.sendMessageToClientsToolStripMenuItem,
            this.deleteAllInvoicesToolStripMenuItem,
            this.OpenOfficeMenuItem});
            this.tempjunkToolStripMenuItem.Name = "tempjunkToolStripMenuItem";
            this.tempjunkToolStripMenuItem.Size = new System.Drawing.Size(22, 20);
            this.tempjunkToolStripMenuItem.Text = " ";
            // 
            // sendGuestListEmailToolStripMenuItem
            // 
            this.sendGuestListEmailToolStripMenuItem.Name = "sendGuestListEmailToolStripMenuItem";
            this.sendGuestListEmailToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.sendGuestListEmailToolStripMenuItem.Text = "&Sample report";
            // 
            // bounceServiceToolStripMenuItem
            // 
            this.bounceServiceToolStripMenuItem.Name = "bounceServiceToolStripMenuItem";
            this.bounceServiceToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.bounceServiceToolStripMenuItem.Text = "Bounce Service";
            // 
            // throwExceptionsToolStripMenuItem
            // 
            this.throwExceptionsToolStripMenuItem.Name = "throwExceptionsToolStripMenuItem";
            this.throwExceptionsToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.throwExceptionsToolStripMenuItem.Text = "Throw Exceptions";
            this.throwExceptionsToolStripMenuItem.Click += new System.EventHandler(this.throwExceptionsToolStripMenuItem_Click);
            // 
            // generateSeatsToolStripMenuItem
            // 
            this.generateSeatsToolStripMenuItem.Name = "generateSeatsToolStripMenuItem";
            this.generateSeatsToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.generateSeatsToolStripMenuItem.Text = "Generate Seats";
            this.generateSeatsToolStripMenuItem.Click += new System.EventHandler(this.generateSeatsToolStripMenuItem_Click);
            // 
            // sendMessageToClientsToolStripMenuItem
            // 
            this.sendMessageToClientsToolStripMenuItem.Name = "sendMessageToClientsToolStripMenuItem";
            this.sendMessageToClientsToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.sendMessageToClientsToolStripMenuItem.Text = "Send message to clients";
            this.sendMessageToClientsToolStripMenuItem.Click += new System.EventHandler(this.sendMessageToClientsToolStripMenuItem_Click);
            // 
            // deleteAllInvoicesToolStripMenuItem
            // 
            this.deleteAllInvoicesToolStripMenuItem.Name = "deleteAllInvoicesToolStripMenuItem";
            this.deleteAllInvoicesToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.deleteAllInvoicesToolStripMenuItem.Text = "Delete all invoices";
            this.deleteAllInvoicesToolStripMenuItem.Click += new System.EventHandler(this.deleteAllInvoicesToolStripMenuItem_Click);
            // 
            // OpenOfficeMenuItem
            // 
            this.OpenOfficeMenuItem.Name = "OpenOfficeMenuItem";
            this.OpenOfficeMenuItem.Size = new System.Drawing.Size(200, 22);
            this.OpenOfficeMenuItem.Text = "Switch Report System";
            this.OpenOfficeMenuItem.Click += new System.EventHandler(this.OpenOfficeMenuItem_Click);
            // 
            // showUserListToolStripMenuItem
            // 
            this.showUserListToolStripMenuItem.Name = "showUserListToolStripMenuItem";
            this.showUserListToolStripMenuItem.Size = new System.Drawing.Size(89, 31);
            this.showUserListToolStripMenuItem.Text = "Show User List";
            this.showUserListToolStripMenuItem.Click += new System.EventHandler(this.showUserListToolStripMenuItem_Click);
            // 
            // menuSystemConfiguration
            // 
            this.menuSystemConfiguration.Name = "menuSystemConfiguration";
            this.menuSystemConfiguration.Size = new System.Drawing.Size(32, 19);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusBarLabel,
            this.PortalStatusLabel,
            this.ServerStatusIcon,
            this.CurrentMachineInfo,
            this.StatusVersionInfo});
            this.statusStrip.Location = new System.Drawing.Point(0, 527);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusStrip.ShowItemToolTips = true;
            this.statusStrip.Size = new System.Drawing.Size(792, 22);
            this.statusStrip.TabIndex = 4;
            this.statusStrip.Text = "statusStrip1";
            // 
            // StatusBarLabel
            // 
            this.StatusBarLabel.Name = "StatusBarLabel";
            this.StatusBarLabel.Size = new System.Drawing.Size(518, 17);
            this.StatusBarLabel.Spring = true;
            this.StatusBarLabel.Text = "Item Count";
            this.StatusBarLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.StatusBarLabel.Click += new System.EventHandler(this.PortalStatusLabel_Click);
            // 
            // PortalStatusLabel
            // 
            this.PortalStatusLabel.Name = "PortalStatusLabel";
            this.PortalStatusLabel.Size = new System.Drawing.Size(72, 17);
            this.PortalStatusLabel.Text = "Portal status:";
            this.PortalStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.PortalStatusLabel.Click += new System.EventHandler(this.PortalStatusLabel_Click);
            // 
            // ServerStatusIcon
            // 
            this.ServerStatusIcon.Image = Images.ConnStatus_Offline;
            this.ServerStatusIcon.Name = "ServerStatusIcon";
            this.ServerStatusIcon.Size = new System.Drawing.Size(70, 17);
            this.ServerStatusIcon.Text = "Initializing";
            this.ServerStatusIcon.Click += new System.EventHandler(this.PortalStatusLabel_Click);
            // 
            // CurrentMachineInfo
            // 
            this.CurrentMachineInfo.BorderSides = ToolStripStatusLabelBorderSides.Left;
            this.CurrentMachineInfo.Name = "CurrentMachineInfo";
            this.CurrentMachineInfo.Size = new System.Drawing.Size(71, 17);
            this.CurrentMachineInfo.Text = "Machine info";
            // 
            // StatusVersionInfo
            // 
            this.StatusVersionInfo.BorderSides = ToolStripStatusLabelBorderSides.Left;
            this.StatusVersionInfo.Name = "StatusVersionInfo";
            this.StatusVersionInfo.Size = new System.Drawing.Size(46, 17);
            this.StatusVersionInfo.Text = "Version";
            this.StatusVersionInfo.Click += new System.EventHandler(this.PortalStatusLabel_Click);
            // 
            // btnShowCustomers
            // 
            this.btnShowCustomers.Checked = true;
            this.btnShowCustomers.CheckState = CheckState.Checked;
            this.btnShowCustomers.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnShowCustomers.Image = ((System.Drawing.Image)(resources.GetObject("btnShowCustomers.Image")));
            this.btnShowCustomers.ImageScaling = ToolStripItemImageScaling.None;
            this.btnShowCustomers.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowCustomers.Name = "btnShowCustomers";
            this.btnShowCustomers.Size = new System.Drawing.Size(28, 29);
            this.btnShowCustomers.Text = "View Customers";
            this.btnShowCustomers.ToolTipText = "Show Customers";
            // 
            // btnShowInvoices
            // 
            this.btnShowInvoices.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnShowInvoices.Image = ((System.Drawing.Image)(resources.GetObject("btnShowInvoices.Image")));
            this.btnShowInvoices.ImageScaling = ToolStripItemImageScaling.None;
            this.btnShowInvoices.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowInvoices.Name = "btnShowInvoices";
            this.btnShowInvoices.Size = new System.Drawing.Size(28, 29);
            this.btnShowInvoices.Text = "View Sales";
            this.btnShowInvoices.ToolTipText = "Reservations and Sales";
            // 
            // btnGiftCertificate
            // 
            this.btnGiftCertificate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnGiftCertificate.Image = ((System.Drawing.Image)(resources.GetObject("btnGiftCertificate.Image")));
            this.btnGiftCertificate.ImageScaling = ToolStripItemImageScaling.None;
            this.btnGiftCertificate.ImageTransparentColor = System.Drawing.Color.Black;
            this.btnGiftCertificate.Name = "btnGiftCertificate";
            this.btnGiftCertificate.Size = new System.Drawing.Size(24, 29);
            this.btnGiftCertificate.Text = "View Gift Certificates and Prepaid Accounts";
            this.btnGiftCertificate.ToolTipText = "Gift Certificates and PrePaids";
            // 
            // btnShowOccupancy
            // 
            this.btnShowOccupancy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnShowOccupancy.Image = ((System.Drawing.Image)(resources.GetObject("btnShowOccupancy.Image")));
            this.btnShowOccupancy.ImageScaling = ToolStripItemImageScaling.None;
            this.btnShowOccupancy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowOccupancy.Name = "btnShowOccupancy";
            this.btnShowOccupancy.Size = new System.Drawing.Size(28, 29);
            this.btnShowOccupancy.Text = "View Occupancy Map";
            this.btnShowOccupancy.ToolTipText = "Occupancy Map";
            // 
            // btnProgramSettings
            // 
            this.btnProgramSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnProgramSettings.Image = ((System.Drawing.Image)(resources.GetObject("btnProgramSettings.Image")));
            this.btnProgramSettings.ImageScaling = ToolStripItemImageScaling.None;
            this.btnProgramSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnProgramSettings.Name = "btnProgramSettings";
            this.btnProgramSettings.Size = new System.Drawing.Size(28, 29);
            this.btnProgramSettings.Text = "View/Edit Program Configuration";
            // 
            // btnTemplateSettings
            // 
            this.btnTemplateSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnTemplateSettings.Image = ((System.Drawing.Image)(resources.GetObject("btnTemplateSettings.Image")));
            this.btnTemplateSettings.ImageScaling = ToolStripItemImageScaling.None;
            this.btnTemplateSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTemplateSettings.Name = "btnTemplateSettings";
            this.btnTemplateSettings.Size = new System.Drawing.Size(28, 29);
            this.btnTemplateSettings.Text = "Manage Report and Document Templates";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 32);
            // 
            // btnAddItem
            // 
            this.btnAddItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnAddItem.Enabled = false;
            this.btnAddItem.Image = ((System.Drawing.Image)(resources.GetObject("btnAddItem.Image")));
            this.btnAddItem.ImageScaling = ToolStripItemImageScaling.None;
            this.btnAddItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddItem.Name = "btnAddItem";
            this.btnAddItem.Size = new System.Drawing.Size(28, 29);
            this.btnAddItem.Text = "Add Item";
            this.btnAddItem.ToolTipText = "Add";
            this.btnAddItem.Click += new System.EventHandler(this.btnAddItem_Click);
            // 
            // btnAddMulti
            // 
            this.btnAddMulti.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnAddMulti.Enabled = false;
            this.btnAddMulti.Image = ((System.Drawing.Image)(resources.GetObject("btnAddMulti.Image")));
            this.btnAddMulti.ImageScaling = ToolStripItemImageScaling.None;
            this.btnAddMulti.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddMulti.Name = "btnAddMulti";
            this.btnAddMulti.Size = new System.Drawing.Size(40, 29);
            this.btnAddMulti.Text = "Add Item";
            this.btnAddMulti.ToolTipText = "Add";
            this.btnAddMulti.Visible = false;
            this.btnAddMulti.ButtonClick += new System.EventHandler(this.btnAddItem_Click);
            // 
            // btnEditItem
            // 
            this.btnEditItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnEditItem.Enabled = false;
            this.btnEditItem.Image = ((System.Drawing.Image)(resources.GetObject("btnEditItem.Image")));
            this.btnEditItem.ImageScaling = ToolStripItemImageScaling.None;
            this.btnEditItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEditItem.Name = "btnEditItem";
            this.btnEditItem.Size = new System.Drawing.Size(28, 29);
            this.btnEditItem.Text = "Edit Item";
            this.btnEditItem.ToolTipText = "Edit";
            this.btnEditItem.Click += new System.EventHandler(this.btnEditItem_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.AutoSize = false;
            this.btnRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnRefresh.Image")));
            this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(28, 28);
            this.btnRefresh.ToolTipText = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnPrintItem
            // 
            this.btnPrintItem.AutoSize = false;
            this.btnPrintItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnPrintItem.Image = Images.print24;
            this.btnPrintItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrintItem.Name = "btnPrintItem";
            this.btnPrintItem.Size = new System.Drawing.Size(28, 28);
            this.btnPrintItem.Text = "Print";
            this.btnPrintItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrintItem.ToolTipText = "Print";
            this.btnPrintItem.Click += new System.EventHandler(this.btnPrintItem_Click);
            // 
            // btnPrintMulti
            // 
            this.btnPrintMulti.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnPrintMulti.Enabled = false;
            this.btnPrintMulti.Image = Images.print24;
            this.btnPrintMulti.ImageScaling = ToolStripItemImageScaling.None;
            this.btnPrintMulti.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrintMulti.Name = "btnPrintMulti";
            this.btnPrintMulti.Size = new System.Drawing.Size(40, 29);
            this.btnPrintMulti.Text = "Add Item";
            this.btnPrintMulti.ToolTipText = "Print";
            this.btnPrintMulti.Visible = false;
            this.btnPrintMulti.Click += new System.EventHandler(this.btnMulti_ButtonClick);
            this.btnPrintMulti.DropDownOpening += new System.EventHandler(this.btnPrintMulti_DropDownOpening);
            // 
            // btnEmailItem
            // 
            this.btnEmailItem.AutoSize = false;
            this.btnEmailItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnEmailItem.Image = Images.mail24;
            this.btnEmailItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEmailItem.Name = "btnEmailItem";
            this.btnEmailItem.Size = new System.Drawing.Size(28, 28);
            this.btnEmailItem.Text = "Print";
            this.btnEmailItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEmailItem.ToolTipText = "Email";
            this.btnEmailItem.Click += new System.EventHandler(this.btnEmailItem_Click);
            // 
            // btnEmailMulti
            // 
            this.btnEmailMulti.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnEmailMulti.Enabled = false;
            this.btnEmailMulti.Image = Images.mail24;
            this.btnEmailMulti.ImageScaling = ToolStripItemImageScaling.None;
            this.btnEmailMulti.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEmailMulti.Name = "btnEmailMulti";
            this.btnEmailMulti.Size = new System.Drawing.Size(40, 29);
            this.btnEmailMulti.Text = "Add Item";
            this.btnEmailMulti.ToolTipText = "Email";
            this.btnEmailMulti.Visible = false;
            this.btnEmailMulti.ButtonClick += new System.EventHandler(this.btnMulti_ButtonClick);
            this.btnEmailMulti.DropDownOpening += new System.EventHandler(this.btnEmailMulti_DropDownOpening);
            // 
            // btnDeleteItem
            // 
            this.btnDeleteItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnDeleteItem.Enabled = false;
            this.btnDeleteItem.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteItem.Image")));
            this.btnDeleteItem.ImageScaling = ToolStripItemImageScaling.None;
            this.btnDeleteItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeleteItem.Name = "btnDeleteItem";
            this.btnDeleteItem.Size = new System.Drawing.Size(28, 29);
            this.btnDeleteItem.Text = "toolStripButton3";
            this.btnDeleteItem.ToolTipText = "Delete";
            this.btnDeleteItem.Click += new System.EventHandler(this.btnDeleteItem_Click);
            // 
            // toolbarDesktop
            // 
            this.toolbarDesktop.ImageScalingSize = new Size(24, 24);
            this.toolbarDesktop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnShowCustomers,
            this.btnShowInvoices,
            this.btnShowOccupancy,
            this.btnGiftCertificate,
            this.btnProgramSettings,
            this.btnTemplateSettings,
            this.toolStripSeparator1,
            this.btnAddItem,
            this.btnAddMulti,
            this.btnEditItem,
            this.btnMergeItems,
            this.btnDeleteItem,
            this.toolStripSeparator2,
            this.btnQuickBooking,
            this.btnPrintItem,
            this.btnPrintMulti,
            this.btnEmailItem,
            this.btnEmailMulti,
            this.btnRefresh});
            this.toolbarDesktop.Location = new System.Drawing.Point(0, 24);
            this.toolbarDesktop.Name = "toolbarDesktop";
            this.toolbarDesktop.Size = new System.Drawing.Size(792, 32);
            this.toolbarDesktop.TabIndex = 2;
            this.toolbarDesktop.Text = "toolStrip1";
            this.toolbarDesktop.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolbarDesktop_ItemClicked);
            // 
            // btnMergeItems
            // 
            this.btnMergeItems.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnMergeItems.Enabled = false;
            this.btnMergeItems.Image = ((System.Drawing.Image)(resources.GetObject("btnMergeItems.Image")));
            this.btnMergeItems.ImageScaling = ToolStripItemImageScaling.None;
            this.btnMergeItems.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMergeItems.Name = "btnMergeItems";
            this.btnMergeItems.Size = new System.Drawing.Size(27, 29);
            this.btnMergeItems.Text = "Merge Item";
            this.btnMergeItems.ToolTipText = "Merge";
            this.btnMergeItems.Click += new System.EventHandler(this.btnMergeItems_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 32);
            // 
            // btnQuickBooking
            // 
            this.btnQuickBooking.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnQuickBooking.Image = ((System.Drawing.Image)(resources.GetObject("btnQuickBooking.Image")));
            this.btnQuickBooking.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnQuickBooking.Name = "btnQuickBooking";
            this.btnQuickBooking.Size = new System.Drawing.Size(28, 29);
            this.btnQuickBooking.Text = "Quick Booking";
            this.btnQuickBooking.Click += new System.EventHandler(this.btnQuickBooking_Click);
            // 
            // emptyDesktop
            // 
            this.emptyDesktop.AutoSize = true;
            this.emptyDesktop.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.emptyDesktop.BackColor = SystemColors.AppWorkspace;
            this.emptyDesktop.FreezePainting = false;
            this.emptyDesktop.Location = new System.Drawing.Point(15, 449);
            this.emptyDesktop.Name = "emptyDesktop";
            this.emptyDesktop.Size = new System.Drawing.Size(0, 0);
            this.emptyDesktop.TabIndex = 10;
            // 
            // templateIndex
            // 
            this.templateIndex.AutoScroll = true;
            this.templateIndex.AutoSize = true;
            this.templateIndex.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.templateIndex.BackColor = System.Drawing.Color.White;
            this.templateIndex.FreezePainting = false;
            this.templateIndex.Location = new System.Drawing.Point(504, 0);
            this.templateIndex.Name = "templateIndex";
            this.templateIndex.Size = new System.Drawing.Size(688, 424);
            this.templateIndex.TabIndex = 9;
            // 
            // managementIndex
            // 
            this.managementIndex.AutoScroll = true;
            this.managementIndex.AutoSize = true;
            this.managementIndex.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.managementIndex.BackColor = System.Drawing.Color.White;
            this.managementIndex.BorderStyle = BorderStyle.FixedSingle;
            this.managementIndex.FreezePainting = false;
            this.managementIndex.Location = new System.Drawing.Point(584, -44);
            this.managementIndex.Name = "managementIndex";
            this.managementIndex.Size = new System.Drawing.Size(582, 582);
            this.managementIndex.TabIndex = 7;
            // 
            // occupancyMap
            // 
            this.occupancyMap.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.occupancyMap.FreezePainting = false;
            this.occupancyMap.Location = new System.Drawing.Point(18, 301);
            this.occupancyMap.Margin = new Padding(0);
            this.occupancyMap.Name = "occupancyMap";
            this.occupancyMap.Size = new System.Drawing.Size(148, 148);
            this.occupancyMap.TabIndex = 5;
            // 
            // giftCertificateList
            // 
            this.giftCertificateList.FreezePainting = false;
            this.giftCertificateList.Location = new System.Drawing.Point(162, 64);
            this.giftCertificateList.Name = "giftCertificateList";
            this.giftCertificateList.Size = new System.Drawing.Size(143, 234);
            this.giftCertificateList.TabIndex = 6;
            // 
            // invoiceList
            // 
            this.invoiceList.FreezePainting = false;
            this.invoiceList.Location = new System.Drawing.Point(162, 64);
            this.invoiceList.Name = "invoiceList";
            this.invoiceList.Size = new System.Drawing.Size(143, 234);
            this.invoiceList.TabIndex = 6;
            // 
            // customerList
            // 
            this.customerList.FreezePainting = false;
            this.customerList.Location = new System.Drawing.Point(12, 64);
            this.customerList.Name = "customerList";
            this.customerList.Size = new System.Drawing.Size(144, 234);
            this.customerList.TabIndex = 0;
            // 
            // QBMSMenuItem
            // 
            this.QBMSMenuItem.Name = "QBMSMenuItem";
            this.QBMSMenuItem.Size = new System.Drawing.Size(274, 22);
            this.QBMSMenuItem.Text = "Intuit Merchant Service Center";
            this.QBMSMenuItem.Click += new System.EventHandler(this.QBMSMenuItem_Click);
            // 
            // Desktop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 549);
            this.Controls.Add(this.emptyDesktop);
            this.Controls.Add(this.templateIndex);
            this.Controls.Add(this.invoiceList);
            this.Controls.Add(this.giftCertificateList);
            this.Controls.Add(this.customerList);
            this.Controls.Add(this.managementIndex);
            this.Controls.Add(this.occupancyMap);
            this.Controls.Add(this.toolbarDesktop);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusStrip);
            this.HelpButton = false;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.MinimumSize = new System.Drawing.Size(780, 450);
            this.Name = "Desktop";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Mellerix GT";
            this.Shown += new System.EventHandler(this.Desktop_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Desktop_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolbarDesktop.ResumeLayout(false);
            this.toolbarDesktop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        /// <summary>
        /// Returns the most recently constructed Desktop, or null if none has been built yet.
        /// </summary>
        public static Desktop Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Uses the active screen's class name as the help topic when HelpMapId defines a member of
        /// that name. It reads _activeScreen without a null check, so it needs a screen to be
        /// active.
        /// </summary>
        public override HelpMapId HelpMapId
        {
            get
            {
                // For example, when the active screen's type is CustomerList and HelpMapId has a
                // member with that exact name, Enum.Parse returns that member. Any other type name
                // falls through to the base form's topic.
                if (Enum.IsDefined(typeof (HelpMapId), _activeScreen.GetType().Name))
                {
                    return (HelpMapId) Enum.Parse(typeof (HelpMapId), _activeScreen.GetType().Name);
                }

                return base.HelpMapId;
            }
        }

        /// <summary>
        /// The status last drawn in the status bar. It can differ from the polled status:
        /// UpdateServerStatus shows an Offline poll as PaidDisabled while the account is disabled.
        /// </summary>
        public JobStatusClass DisplayedStatus
        {
            get { return displayedStatus; }
        }

        /// <summary>
        /// The last settled status. UpdateServerStatus sets it from every poll except Working, and
        /// menuFile_DropDownOpening reads it to decide whether Move Server is enabled. Outside code
        /// can overwrite it through the setter.
        /// </summary>
        public JobStatusClass LastStatus
        {
            get { return lastStatus; }
            set { lastStatus = value; }
        }

        /// <summary>
        /// Writes the report to a uniquely named .rtf and opens it in OpenOffice or in the built-in
        /// viewer, as the server setting selects. Errors are shown to the user rather than thrown.
        /// </summary>
        public static void ViewReport(string typeNameForFileName, string doc)
        {
            try
            {
                try
                {
                    string fileName = Lib.GetUniqueFilename(typeNameForFileName + ".rtf");
                    if (Session.State.Server.EnableOpenOffice)
                    {
                        // The installation is checked before the file is written, so a missing
                        // OpenOffice leaves no report file behind.
                        if (!OpenOfficeDetection.DetectedInstallation())
                        {
                            throw new OpenOfficeDetection.OpenOfficeException();
                        }
                        // On the OpenOffice path the text is written to disk and opened as a file.
                        // ReportViewer.View below is given both the name and the text instead.
                        Lib.WriteTextFile(fileName, doc);
                        Norvedex.Common.Reporting.EmbeddedOO.Helpers.OpenFile(fileName);
                    }
                    else
                    {
                        ReportViewer.View(fileName, doc, Session.State.Server.ReportWindowState);
                    }
                }
                catch (OfficeNotInstalledException)
                {
                    // The message names the product that matches the current setting, either
                    // OpenOffice or Microsoft Word, so the user knows which one to install.
                    PmsForm.ShowError(_instance, Messages.GenericErrorTitle,
                                      string.Format(Messages.WordNotInstalledForReportMessage,
                                                    Session.State.Server.EnableOpenOffice ? "OpenOffice" : "Microsoft Word"));
                }
                catch (Exception ex)
                {
                    PmsForm.ShowError(_instance, "Error opening Microsoft Word", ex.Message);
                }
            }
            finally
            {
                // Collects garbage after every report attempt, whether it succeeded or failed.
                GC.Collect();
            }
        }

        /// <summary>
        /// Writes a PDF report to a uniquely named .pdf and opens it with the system's viewer;
        /// errors are shown to the user as in ViewReport.
        /// </summary>
        public static void ViewPdfReport(string typeNameForFileName, string doc)
        {
            try
            {
                // Process.Start with a file path opens the file in the program associated with
                // .pdf files. The content is written with the same text-file writer used for .rtf
                // reports.
                string fileName = Lib.GetUniqueFilename(typeNameForFileName + ".pdf");
                Lib.WriteTextFile(fileName, doc);
                Process.Start(fileName);
            }
            catch (Exception ex)
            {
                PmsForm.ShowError(_instance, Messages.GenericErrorTitle, ex.Message);
            }
        }

        /// <summary>
        /// Objects that get the first chance at key events. OnKeyDown and OnKeyUp ask them in
        /// registration order. The list also serves as the lock object for those two loops.
        /// </summary>
        private List<IKeyHandler> _keyHandlers = new List<IKeyHandler>();


        /// <summary>
        /// The only supported way to show the main window. It optionally turns replication off for
        /// unpaid servers, applies the user's layout, status and permissions, and then blocks in
        /// the modal loop until the window closes.
        /// </summary>
        public void ShowFromClientController()
        {
            if (!Session.State.Server.PaidEnabled)
            {
                ManagementIndex.ChangeReplication(this, false);
            }
            // Setup runs before ShowDialog, so the title, the saved layout, the status bar and the
            // start screen are in place when the window first appears.
            this.SetupDesktopForUser();

            base.ShowDialog();  // locks thread;
        }

        /// <summary>
        /// Per-user setup, shared by the first show and by Switch User. The steps run in order:
        /// title, saved layout, current server status (which also runs PeriodicTasks), then
        /// permissions. Permissions come last because AdjustGuiForPermissions ends by activating
        /// the start screen.
        /// </summary>
        private void SetupDesktopForUser()
        {
            this.Text = string.Format("{0} - {1}", Messages.ApplicationName,
                                      Session.ActiveUser.FullNameFirstFirst); //set the title bar text;
            // Restores the layout saved under the key DesktopPositions in the user's settings.
            // Desktop_FormClosing and menuChangeUser_Click save it back through
            // ForcePositionSettingToSave and PushFormSettingsToDatabase.
            base.LoadFormPositions("DesktopPositions", Session.UserSettings);
            // Asks the client manager for the status at once, so the icon is correct before the
            // next status update arrives.
            this.UpdateServerStatus(ClientManager.Current.GetCurrentServerStatus());
            this.AdjustGuiForPermissions();
        }

        /// <summary>
        /// Hides the inherited ShowDialog so that callers cannot skip the per-user setup in
        /// ShowFromClientController. This works only through a Desktop-typed reference.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            throw new NotSupportedException("ClientController should call ShowFromClientController instead.");
        }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            throw new NotSupportedException("ClientController should call ShowFromClientController instead.");
        }

        /// <summary>
        /// To get Key Events, an IKeyHandler must implement interface IKeyHandler 
        /// then call Desktop.RegisterKeyHandler and later call UnregisterKeyHandler
        /// </summary>
        /// <param name="h"></param>
        public void RegisterKeyHandler(IKeyHandler h)
        {
            // Registering the same handler twice has no effect.
            if (!_keyHandlers.Contains(h))
            {
                _keyHandlers.Add(h);
            }
        }

        /// <summary>
        /// If you have registered a Key Handler, removed it before disappearing.
        /// </summary>
        /// <param name="h"></param>
        public void UnregisterKeyHandler(IKeyHandler h)
        {
            // Removing a handler that was never registered does nothing, because List.Remove
            // simply returns false in that case.
            _keyHandlers.Remove(h);
        }

        /// <summary>
        /// The active screen is told through HandleDeactivate when the main window loses
        /// activation. During a screen switch _activeScreen is null, so nothing is forwarded.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);

            if (_activeScreen != null)
            {
                _activeScreen.HandleDeactivate();
            }
        }


        /// <summary>
        /// Registered key handlers are asked first, and the first one that returns true consumes
        /// the key. Otherwise F5 forces a refresh of a list screen, and other keys go to the
        /// screen, then to the base form if not handled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            lock (_keyHandlers)
            {
                // The loop runs over a copy, so a handler can unregister itself or others from
                // inside HandleKeyDown.
                foreach (IKeyHandler handler in _keyHandlers.ToArray())
                {
                    // A true result ends dispatch completely: later handlers, the active screen
                    // and the base form all skip this key.
                    if (handler.HandleKeyDown(e))
                    {
                        return;
                    }
                }
            }


            // Only list screens receive keys. For other screens, or for no screen during a switch,
            // the key goes straight to the base form.
            if (_activeScreen as PmsListScreenBase != null)
            {
                PmsListScreenBase screen = (PmsListScreenBase) _activeScreen;
                // F5 is consumed here and reaches neither the screen's HandleKeyDown nor the base
                // form. RefreshData(true) is the same call that btnRefresh_Click makes.
                if (e.KeyCode == Keys.F5)
                {
                    screen.RefreshData(true);
                }
                else
                {
                    screen.HandleKeyDown(e);
                    // The screen sets e.Handled when it has used the key, and that stops the base
                    // form from acting on it as well.
                    if (!e.Handled)
                    {
                        base.OnKeyDown(e);
                    }
                }
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Lets the active list screen claim keys such as arrows that the form would otherwise use
        /// for navigation. Those keys then reach OnKeyDown.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (_activeScreen as PmsListScreenBase != null && ((PmsListScreenBase) _activeScreen).CheckIsInputKey(keyData))
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Unlike key down and key up, key presses are not offered to the registered key handlers.
        /// Only the active list screen sees them, then the base form if the screen left e.Handled
        /// false.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase) _activeScreen).HandleKeyPress(e);
            }

            if (!e.Handled)
            {
                base.OnKeyPress(e);
            }
        }

        /// <summary>
        /// Follows the same order as OnKeyDown: registered handlers, then the list screen, then the
        /// base form when the screen did not set e.Handled. There is no F5 case on key up.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            lock (_keyHandlers)
            {
                foreach (IKeyHandler handler in _keyHandlers.ToArray())
                {
                    if (handler.HandleKeyUp(e))
                    {
                        return;
                    }
                }
            }

            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase) _activeScreen).HandleKeyUp(e);
            }

            if (!e.Handled)
            {
                base.OnKeyUp(e);
            }
        }

        /// <summary>
        /// Disconnects the list screen, saves the layout locally and to the database, and then ends
        /// the application. Closing the main window therefore always exits.
        /// </summary>
        private void Desktop_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disconnect is the same call that ActivateScreen makes on an outgoing screen, so the
            // last screen is detached as if the user had switched away from it.
            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase) _activeScreen).Disconnect(this);
            }
            base.ForcePositionSettingToSave();
            FormUtils.PushFormSettingsToDatabase();
            // Mono's Application.Exit closes this window again (with ApplicationExitCall), which would start it over
            if (e.CloseReason != CloseReason.ApplicationExitCall)
                Application.Exit();
        }

        /// <summary>
        /// Only mode buttons in the map switch screens. Clicking the button that is already checked
        /// does nothing.
        /// </summary>
        void toolbarDesktop_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (!_modeBtnScreens.ContainsKey(e.ClickedItem)) return;

            // The map is keyed by ToolStripItem. The cast makes sure the clicked item is a plain
            // button before its Checked state is read.
            ToolStripButton clickedButton = e.ClickedItem as ToolStripButton;

            // ignore clicks on toggled things
            if (clickedButton == null || clickedButton.Checked) return;

            // make a change
            ActivateScreen(_modeBtnScreens[clickedButton]);
        }

        /// <summary>
        /// Appends the screen's own buttons after a shared separator, and records each added item
        /// so that ClearMainScreenToolbarItems can remove exactly these. Calling this twice without
        /// clearing adds the items twice.
        /// </summary>
        public void SetMainScreenToolbarItems(List<ToolStripItem> items)
        {
            // Layout is suspended around the additions, so the toolbar is laid out once at the end
            // rather than after each item.
            toolbarDesktop.SuspendLayout();

            // add a separator between the mellerix buttons and the ones from this screen
            _mainScreenToolbarItems.Add(_toolbarSeparator);
            toolbarDesktop.Items.Add(_toolbarSeparator);

            foreach (ToolStripItem item in items)
            {
                _mainScreenToolbarItems.Add(item);
                toolbarDesktop.Items.Add(item);
            }
            toolbarDesktop.ResumeLayout();
        }

        /// <summary>
        /// Removes only the items that SetMainScreenToolbarItems recorded, including the shared
        /// separator, and then empties the record. A second call in a row therefore changes
        /// nothing.
        /// </summary>
        public void ClearMainScreenToolbarItems()
        {
            toolbarDesktop.SuspendLayout();

            // remove everything this main screen added
            foreach (ToolStripItem item in _mainScreenToolbarItems)
            {
                toolbarDesktop.Items.Remove(item);
            }
            _mainScreenToolbarItems.Clear();

            toolbarDesktop.ResumeLayout();
        }

        /// <summary>
        /// Starts as Unknown. UpdateServerStatus treats Unknown as having no earlier status, so it
        /// does not show the disabled-account message on the first poll.
        /// </summary>
        private Norvedex.Pms.Business.JobStatusClass lastStatus = JobStatusClass.Unknown;
        private Norvedex.Pms.Business.JobStatusClass displayedStatus = JobStatusClass.Unknown;
        /// <summary>
        /// The items the active screen put on the toolbar through SetMainScreenToolbarItems, plus
        /// the separator, kept so that ClearMainScreenToolbarItems can remove exactly these.
        /// </summary>
        private List<ToolStripItem> _mainScreenToolbarItems = new List<ToolStripItem>();

        /// <summary>
        /// Switches the main area to another screen. Nothing changes when the screen is already
        /// active, when the form lock is held elsewhere, or when the new lock cannot be taken.
        /// Otherwise toolbar check states, event wiring, connection and refresh timers all move
        /// from the old screen to the new one.
        /// </summary>
        private void ActivateScreen(IDesktopScreen screen)
        {
            // Selecting the current screen again returns before any lock or UI work, so its data
            // is not reloaded and its lock is not touched.
            if (screen == _activeScreen)
            {
                return;
            }

            // AssertNotLocked runs first and reports to the user who holds the lock.
            // GetLockForScreen then takes the lock for this user and machine.
            if (screen.LockType != null)
            {
                // When this returns false, the switch is abandoned before GetLockForScreen runs.
                // The current screen stays active and keeps its own lock.
                if (!LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, screen.LockType.Value))
                {
                    return;
                }
            }

            // change the active lock
            if (!GetLockForScreen(screen.LockType))
            {
                return;
            }

            base.BeginLongGuiOperation(delegate
                                       {
                                           IDesktopScreen oldScreen = _activeScreen;
                                           // Clearing the field first means key, toolbar and
                                           // status handlers ignore both screens while the switch
                                           // runs.
                                           _activeScreen = null;

                                           // The count label is cleared so the old screen's count
                                           // is not shown. A new list screen fills it again
                                           // through ListCountChanged after its first load.
                                           this.StatusBarLabel.Text = "";

                                           // TRANSITIONAL - depending on whether this is a list screen or not, some things
                                           // will be different.  For now, getting the edit type off the screen.
                                           foreach (ToolStripButton button in _modeBtnScreens.Keys)
                                           {
                                               // Exactly one mode button ends up checked when the
                                               // new screen is in the map, because each screen
                                               // appears once. For a screen outside the map, such
                                               // as emptyDesktop, every button is cleared.
                                               button.Checked = (_modeBtnScreens[button] == screen);
                                           }

                                           // Handlers are removed from every list screen, not just
                                           // the old one. A screen can therefore never end up
                                           // subscribed twice, even if an earlier switch was
                                           // interrupted.
                                           foreach (PmsListScreenBase screenBase in
                                               CollectionHelper.CastIEnumerablesAs<PmsListScreenBase>(
                                                   _modeBtnScreens.Values))
                                           {
                                               // The null check skips map entries that did not come
                                               // through as list screens, such as screens of other
                                               // types.
                                               if (screenBase != null)
                                               {
                                                   screenBase.ListCountChanged -= Desktop_ListCountChanged;
                                                   screenBase.ToolbarOptionsChanged -= Desktop_ToolbarOptionsChanged;
                                               }
                                           }

                                           if (oldScreen as PmsListScreenBase != null)
                                           {
                                               (oldScreen as PmsListScreenBase).Disconnect(this);
                                           }

                                           // Events are subscribed before Connect and RefreshData.
                                           // The count and toolbar updates raised by the first
                                           // load then reach the status bar and the buttons.
                                           if (screen as PmsListScreenBase != null)
                                           {
                                               PmsListScreenBase listScreen = screen as PmsListScreenBase;
                                               listScreen.ListCountChanged += Desktop_ListCountChanged;
                                               listScreen.ToolbarOptionsChanged += Desktop_ToolbarOptionsChanged;

                                               // Connect runs before RefreshData(false), and
                                               // StartRefreshing runs only later in the finally
                                               // block. The first load therefore happens on a
                                               // connected screen, before the periodic refresh
                                               // starts.
                                               listScreen.Connect(this);
                                               listScreen.RefreshData(false);

                                               // Marketing tools and Export List follow what the
                                               // list screen says it supports. The branch for other
                                               // screens turns both off.
                                               menuMarketing.Enabled = listScreen.SupportsMarketingTools;
                                               ExportLIstMenuItem.Enabled = listScreen.SupportsExportList;

                                               btnRefresh.Enabled = true;
                                           }
                                           else
                                           {
                                               // For a screen that is not a list screen, the Add,
                                               // Edit, Merge, Delete, Print and Email buttons and
                                               // the Add, Edit, Delete, Print and Email menu items
                                               // are disabled. The plain Add, Email and Print
                                               // buttons are then shown, still disabled, in place
                                               // of their split-button versions. The Merge and
                                               // Delete buttons keep their visibility; only Enabled
                                               // changes.
                                               menuAdd.Enabled = btnAddItem.Enabled = menuEdit.Enabled =
                                                                                      btnEditItem.Enabled =
                                                                                      btnMergeItems.Enabled =
                                                                                      menuDelete.Enabled =
                                                                                      btnDeleteItem.Enabled =
                                                                                      menuPrint.Enabled =
                                                                                      btnPrintItem.Enabled =
                                                                                      menuEmail.Enabled =
                                                                                      btnEmailItem.Enabled = false;
                                               btnAddMulti.Visible = btnEmailMulti.Visible = btnPrintMulti.Visible = false;
                                               menuAddMulti .Visible = false ;

                                               btnAddItem.Visible = btnEmailItem.Visible = btnPrintItem.Visible = true;
                                               btnAddItem.Enabled = btnEmailItem.Enabled = btnPrintItem.Enabled = false;

                                               btnRefresh.Enabled = false;

                                               ExportLIstMenuItem.Enabled = false;
                                               menuMarketing.Enabled = false;
                                           }

                                           try
                                           {
                                               // Layout is suspended across showing the new screen
                                               // and hiding the old one, and is resumed in the
                                               // finally block, so a single layout pass covers both
                                               // changes.
                                               this.SuspendLayout();

                                               if (screen != null)
                                               {
                                                   // Dock is set again here because emptyDesktop is not
                                                   // docked by the constructor, unlike the six mode
                                                   // screens.
                                                   screen.Dock = DockStyle.Fill;
                                                   screen.Show();

                                                   // The two index screens focus their own default
                                                   // control, and the management screen first reloads
                                                   // its status display. Other screens take focus
                                                   // through Select.
                                                   if (screen == managementIndex)
                                                   {
                                                       managementIndex.RefreshCurrentStatus();
                                                       managementIndex.FocusDefaultControl();
                                                   }
                                                   else if (screen == templateIndex)
                                                   {
                                                       templateIndex.FocusDefaultControl();
                                                   }
                                                   else
                                                   {
                                                       screen.Select();
                                                   }
                                               }

                                               // _activeScreen stays null until the new screen is
                                               // shown and focused. Handlers that fire during Show
                                               // or Select therefore see no active screen and do
                                               // not call back into ActivateScreen or the list
                                               // commands.
                                               _activeScreen = screen; // set this last to avoid loops
                                           }
                                           finally
                                           {
                                               // The old screen is hidden and its refresh timer
                                               // stopped in the finally block. This happens even
                                               // when showing the new screen throws, so two screens
                                               // never stay visible or refreshing together.
                                               if (oldScreen != null)
                                               {
                                                   oldScreen.Hide();
                                               }

                                               if (oldScreen as PmsListScreenBase != null)
                                               {
                                                   ((PmsListScreenBase) oldScreen).StopRefreshing();
                                               }

                                               if (screen as PmsListScreenBase != null)
                                               {
                                                   ((PmsListScreenBase) screen).StartRefreshing();
                                               }

                                               // ensure the toolbar is actually painted
                                               toolbarDesktop.Invalidate();
                                               this.ResumeLayout();
                                           }
                                       });
        }

        /// <summary>
        /// Releases the lock of the current screen, then tries to take the lock for the new one. A
        /// null lock type always succeeds. The old lock is released even when the new one cannot be
        /// taken, and the caller then keeps the old screen without its lock.
        /// </summary>
        private bool GetLockForScreen(ClientFormLock? formLock)
        {
            if (_activeScreen != null && _activeScreen.LockType != null)
            {
                // The lock is released under the current user with id 0 and named by the enum
                // value's string. TryGetLock below uses the same id and naming.
                ClientManager.Current.DisposeLock(Session.ActiveUser, 0, _activeScreen.LockType.Value.ToString());
            }

            bool success = true;

            if (formLock != null)
            {
                string currentUsername, currentMachine;
                // Nullable.ToString on a value that is present returns the enum's own name, which
                // matches the Value.ToString() that DisposeLock uses. The holder's name and
                // machine come back through the out parameters.
                success =
                    ClientManager.Current.TryGetLock(Session.ActiveUser, Environment.MachineName, 0,
                                                     formLock.ToString(), out currentUsername, out currentMachine);
            }

            return success;
        }

        /// <summary>
        /// Maps the option flags of the list screen onto the menu and toolbar. The single and multi
        /// versions of Add, Print and Email are mutually exclusive on the toolbar: when the multi
        /// flag is set, the split button is shown and the plain button hidden.
        /// </summary>
        private void Desktop_ToolbarOptionsChanged(object sender, PmsListScreenBase.ToolbarOptions e)
        {
            // Each flag is tested with a bitwise AND against the combined Options value. For
            // example, Options set to Add | Edit makes enableAdd and enableEdit true and leaves
            // every other flag false.
            bool enableAdd = (e.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.Add) != 0;
            bool enableEdit = (e.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.Edit) != 0;
            bool enableMerge = (e.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.Merge) != 0;
            bool enableDelete = (e.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.Delete) != 0;
            bool enableMultipleAdd = (e.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.AddAlternate) != 0;
            bool enablePrint = (e.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.Print) != 0;
            bool enablePrintMulti = (e.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.PrintMulti) != 0;
            bool enableEmail = (e.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.Email) != 0;
            bool enableEmailMulti = (e.Options & PmsListScreenBase.ToolbarOptions.OptionFlags.EmailMulti) != 0;

            menuAdd.Enabled = btnAddItem.Enabled = enableAdd;
            // One flag drives four properties: the Add split button and its menu counterpart are
            // enabled and shown together. The next line hides the plain Add entries when the flag
            // is on, so only one form of Add is visible at a time.
            menuAddMulti.Enabled = btnAddMulti.Enabled = btnAddMulti.Visible = menuAddMulti.Visible = enableMultipleAdd;
            menuAdd.Visible = btnAddItem.Visible = !enableMultipleAdd;
            menuEdit.Enabled = btnEditItem.Enabled = enableEdit;
            menuMerge.Enabled = btnMergeItems.Enabled = enableMerge;
            menuDelete.Enabled = btnDeleteItem.Enabled = enableDelete;

            // The menu entry stays enabled for either flag. Its click acts only in single mode,
            // and in multi mode the drop-down is filled when the Commands menu opens.
            menuPrint.Enabled = enablePrint || enablePrintMulti;
            // The plain Print button follows only the single flag, and it is hidden whenever the
            // multi flag is set, even if the single flag is set too.
            btnPrintItem.Enabled = enablePrint;
            btnPrintItem.Visible = !enablePrintMulti;
            btnPrintMulti.Enabled = btnPrintMulti.Visible = enablePrintMulti;

            // Email follows the same rules as Print: the menu item is enabled for either flag, and
            // the plain button and the split button take each other's place.
            menuEmail.Enabled = enableEmail || enableEmailMulti;
            btnEmailItem.Enabled = enableEmail;
            btnEmailItem.Visible = !enableEmailMulti;
            btnEmailMulti.Enabled = btnEmailMulti.Visible = enableEmailMulti;

            // The Print and Email drop-downs are cleared here and filled again by the screen each
            // time they open, so the choices match the current selection.
            menuEmail.DropDownItems.Clear();
            menuPrint.DropDownItems.Clear();

            // Both Add drop-downs are emptied on every options change before they are rebuilt, so
            // entries do not pile up and always match the current ThingName and alternates.
            menuAddMulti.DropDownItems.Clear();
            btnAddMulti.DropDownItems.Clear();
            if (enableMultipleAdd)
            {
                // Separate item instances are needed for the menu and for the button. A
                // ToolStripItem can belong to only one owner collection.
                ToolStripItem item = new ToolStripMenuItem("Add " + e.ThingName);
                item.Click += btnAddItem_Click;
                menuAddMulti.DropDownItems.Add(item);
                item = new ToolStripMenuItem("Add " + e.ThingName);
                item.Click += btnAddItem_Click;
                btnAddMulti.DropDownItems.Add(item);

                // Alternates are added in list order after the main entry. For example, ThingName
                // "Reservation" with alternates ["Group", "Gift"] gives "Add Reservation", "Add
                // Group" and "Add Gift". The two alternate entries carry Tag 0 and Tag 1, and the
                // main entry has no tag.
                for (int i = 0; i < e.AlternateThingNames.Count; i++)
                {
                    string alternateThingName = e.AlternateThingNames[i];
                    item = new ToolStripMenuItem("Add " + alternateThingName);
                    item.Click += btnAddAlternate_Click;
                    // The Tag holds the index into AlternateThingNames. btnAddAlternate_Click
                    // casts it back to int and passes it to ShowAddAlternate.
                    item.Tag = i;
                    menuAddMulti.DropDownItems.Add(item);
                    item = new ToolStripMenuItem("Add " + alternateThingName);
                    item.Click += btnAddAlternate_Click;
                    item.Tag = i;
                    btnAddMulti.DropDownItems.Add(item);
                }
            }
        }


        #region Toolbar Event Handlers

        /// <summary>
        /// Shared by the plain Add button, the Add menu item, the main part of the Add split button
        /// and the first entry of each Add drop-down. It does nothing unless a list screen is
        /// active.
        /// </summary>
        void btnAddItem_Click(object sender, EventArgs e)
        {
            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase) _activeScreen).ShowAdd();
            }
        }

        void btnAddAlternate_Click(object sender, EventArgs e)
        {
            // The Tag was set to the alternate's index when the drop-down was built.
            int index = (int) ((ToolStripItem) sender).Tag;
            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase) _activeScreen).ShowAddAlternate(index);
            }
        }

        void btnEditItem_Click(object sender, EventArgs e)
        {
            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase) _activeScreen).ShowEdit();
            }
        }

        void btnMergeItems_Click(object sender, EventArgs e)
        {
            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase) _activeScreen).ShowMerge();
            }
        }

        /// <summary>
        /// A print failure is shown in a message box titled Report Engine instead of leaving the
        /// click handler as an exception.
        /// </summary>
        void btnPrintItem_Click(object sender, EventArgs e)
        {
            if (_activeScreen as PmsListScreenBase != null)
            {
                try
                {
                    ((PmsListScreenBase) _activeScreen).PerformPrint();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, @"Report Engine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        void btnEmailItem_Click(object sender, EventArgs e)
        {
            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase) _activeScreen).PerformEmail();
            }
        }

        void btnDeleteItem_Click(object sender, EventArgs e)
        {
            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase) _activeScreen).PerformDelete();
            }
        }

        #endregion

        /// <summary>
        /// Shows the count with the screen's noun, for example "42 Customers". It is cleared when
        /// the screen has no noun.
        /// </summary>
        void Desktop_ListCountChanged(object sender, object e)
        {
            // A sender that is not a list screen clears the label, just like a screen with no
            // noun.
            PmsListScreenBase screen = sender as PmsListScreenBase;

            if (screen == null || String.IsNullOrEmpty(screen.Things))
            {
                this.StatusBarLabel.Text = "";
                return;
            }

            this.StatusBarLabel.Text = string.Format("{0} {1}", screen.ListCount, screen.Things);
        }

        #region Menu Event Handlers

        /// <summary>
        /// True only while the About box is open. PeriodicTasks reads it.
        /// </summary>
        private bool IsVisible = false;

        /// <summary>
        /// The flag is raised only for the duration of the modal ShowDialog call. PeriodicTasks
        /// therefore sees it true only when a status update runs while the About box is open.
        /// </summary>
        private void menuAbout_Click(object sender, EventArgs e)
        {
            IsVisible = true;
            (new About(this)).ShowDialog();
            IsVisible = false;
        }

        /// <summary>
        /// A new, unshown form at the desktop's location is used as the help window's parent.
        /// </summary>
        private void mnuContents_Click(object sender, EventArgs e)
        {
            Form hiddenForm = new Form();
            hiddenForm.CreateControl();
            hiddenForm.Location = this.Location;
            // The help file named by the inherited help provider's HelpNamespace is opened at its
            // contents page.
            Help.ShowHelp(hiddenForm, this.helpProvider.HelpNamespace);
        }

        private void mnuIndex_Click(object sender, EventArgs e)
        {
            Form hiddenForm = new Form();
            hiddenForm.CreateControl();
            hiddenForm.Location = this.Location;
            Help.ShowHelpIndex(hiddenForm, this.helpProvider.HelpNamespace);
        }

        private void mnuSearch_Click(object sender, EventArgs e)
        {
            Form hiddenForm = new Form();
            hiddenForm.CreateControl();
            hiddenForm.Location = this.Location;
            // HelpNavigator.Find with an empty parameter opens the search page of the same help
            // file without a preset query.
            Help.ShowHelp(hiddenForm, this.helpProvider.HelpNamespace, HelpNavigator.Find, "");
        }

        /// <summary>
        /// Close goes through Desktop_FormClosing, which saves the layout and ends the application.
        /// </summary>
        private void menuExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed (e);
        }

        private void menuGuests_Click(object sender, EventArgs e)
        {
            ActivateScreen(customerList);
        }

        private void menuReservations_Click(object sender, EventArgs e)
        {
            ActivateScreen(invoiceList);
        }

        /// <summary>
        /// ShowGroups runs before ActivateScreen. ActivateScreen returns at once for the screen
        /// that is already shown, so this order lets the menu item still have an effect when the
        /// invoice list is already active.
        /// </summary>
        private void menuGroups_Click(object sender, EventArgs e)
        {
            invoiceList.ShowGroups();
            ActivateScreen(invoiceList);
        }

        private void menuOccupancyMap_Click(object sender, EventArgs e)
        {
            ActivateScreen(occupancyMap);
        }

        private void menuGiftCertificateList_Click(object sender, EventArgs e)
        {
            ActivateScreen(giftCertificateList);
        }

        private void menuRepConfigure_Click(object sender, EventArgs e)
        {
            ActivateScreen(templateIndex);
        }

        private void menuShowWaitlist_Click(object sender, EventArgs e)
        {
            WaitList.ShowWaitList(this, null, null, false);
        }

        #region Reports

        private void menuRepRevenue_Click(object sender, EventArgs e)
        {
            (new ReportRevenue()).ShowDialog(this);
        }

        private void menuRepHousekeeping_Click(object sender, EventArgs e)
        {
            (new ReportHousekeeping()).ShowDialog(this);
        }

        #endregion

        #endregion

        private void menuProgramSettings_Click(object sender, EventArgs e)
        {
            ActivateScreen(managementIndex);
        }

        /// <summary>
        /// Manual backups are blocked once replication has happened. Otherwise the user picks a
        /// target file, and the server creates a zipped backup that is then moved to that file.
        /// </summary>
        private void menuBackup_Click(object sender, EventArgs e)
        {
            if (Session.State.Jobs.ReplicationHappened)
            {
                ShowError("Manual backups not available", Messages.NoBackupsAfterReplication);
                return;
            }

            SaveFileDialog sfd = new SaveFileDialog();
            // The suggested name contains today's four-digit year, abbreviated month name and
            // two-digit day, in that order, so backups from different days get different default
            // names.
            sfd.FileName = String.Format("MelleRixGT_{0:yyyy}_{0:MMM}_{0:dd}.backup", DateTime.Now);
            sfd.Filter = "MelleRix GT Database Backup (*.backup)|*.backup";
            sfd.AddExtension = true;

            DialogResult dr = sfd.ShowDialog();
            if (dr == DialogResult.OK)
            {
                try
                {
                    // File.Move fails when the target exists, so any file already chosen by the
                    // user is deleted first.
                    if (File.Exists(sfd.FileName))
                    {
                        Log.InfoFormat("Deleting existing file {0}", sfd.FileName);
                        File.Delete(sfd.FileName);
                    }

                    // The server makes the backup and returns the path of its zipped file, which
                    // File.Move then renames to the chosen target. The move only works if that
                    // returned path can be reached from this machine.
                    base.BeginLongOperation(
                        delegate
                        {
                            string zippedBackupFilename = ClientBusinessProcess.Server.BackupDatabase();
                            Log.InfoFormat("Moving zipped backup from {0} to {1}", zippedBackupFilename, sfd.FileName);
                            File.Move(zippedBackupFilename, sfd.FileName);
                            Log.DebugFormat("Moving completed");
                        });

                    // The success message depends on the file actually being at the target after
                    // the move.
                    if (File.Exists(sfd.FileName))
                    {
                        base.ShowMessage(
                            "Your database has been successfully backed up to the following file:\n" + sfd.FileName);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a refused delete of the old file or a failed move, is
                    // logged, and the full exception text is shown to the user.
                    Log.Error("Problem encountered during database backup operation", ex);
                    base.ShowError("Backup error",
                                   string.Format(
                                       "The database backup has failed. The detailed exception information is provided below: \n{0}",
                                       ex));
                }
            }
        }

        /// <summary>
        /// Exports the active list as a mailing or email list. Which list is chosen by the menu
        /// item that was clicked.
        /// </summary>
        private void menuMarketingToolsItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "CSV (comma delimited) (*.csv)|*.csv|All Files (*.*)|*.*";

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                MarketingListType type;
                if (sender == menuMailingList)
                {
                    type = MarketingListType.Mailing;
                }
                else if (sender == menuEmailList)
                {
                    type = MarketingListType.Email;
                }
                else
                {
                    return;
                }

                try
                {
                    // Opening the existing file with no sharing throws an IOException when another
                    // program holds it open. The user then gets a clear message before any list is
                    // built.
                    if (File.Exists(sfd.FileName))
                    {
                        Stream testStream = File.Open(sfd.FileName, FileMode.Open, FileAccess.Read, FileShare.None);
                        testStream.Close();
                    }
                    

                    MemoryStream ms = new MemoryStream();

                    try
                    {
                        // The list is built into memory and written only afterwards, so a failure
                        // while building leaves the target file untouched.
                        base.BeginLongGuiOperation(delegate
                            {
                                ((PmsListScreenBase) _activeScreen).GenerateMarketingList(type, ms);
                                Lib.WriteMemoryStream(sfd.FileName, ms);                                   
                            });


                    }
                    catch (Exception ex)
                    {
                        throw new MarketingListGenerationException("Error generating marketing list", ex);
                    }
                }
                catch (IOException)
                {
                    PmsForm.ShowError(this, "File cannot be saved",
                                      "The file you are trying to save is open in another program. Please close the other program and try again");
                }
            }
        }

        /// <summary>
        /// Manual QuickBooks export is refused when revenue is recognised on the next payment, or
        /// when automatic sync is active. It is also refused when the newest export activity is
        /// dated today or later, and when the server reports the setup incomplete.
        /// </summary>
        private void menuExportQuickbooks_Click(object sender, EventArgs e)
        {
            if (Session.State.Accounting.RevenueRecognized == RevenueRecognizeOption.FinalPayment)
            {
                base.ShowError("Cannot Export Quickbooks",
                               "The revenue tracking option you are using (when final payment is received) is not supported for the QuickBooks export. Please select a different option.");
                return;
            }

            if (Session.State.Accounting.QuickbooksWcStatus == QuickbooksWcStatus.Enabled)
            {
                base.ShowError("Cannot Export Quickbooks",
                               "You are actively syncing Quickbooks automatically.  Call MelleRix support to turn off automatic syncing if you want to do manual exports of QuickBooks from Rez.");
                return;
            }

            ActivityCollection activities =  ActivityCollection.GetMostRecent(null, null, Activity.ActivityEvent.QuickBooksExport );
            if( activities.Count >= 1 )
            {
                // The last element of the collection is taken as the most recent export. Any
                // export dated today blocks a second one on the same day.
                Activity a = activities[activities.Count-1];
                if ( a.EventDate >= DateTime.Now.Date )
                {
                    base.ShowError("Cannot Export Quickbooks",
                               "All up to date Quickbooks data has already been exported.");
                    return;
                }
            }

            string errors;
            // The server checks the accounting setup for this session and returns its problems as
            // text, which is shown unchanged as the error message.
            if (!ClientBusinessProcess.Server.isQuickBooksSetup(Session.State.Token, out errors))
            {
                base.ShowError("Cannot Export Quickbooks", errors);
                return;
            }
            QuickBooksExport.ShowPopup(this);
        }

        private void menuMoveServer_Click(object sender, EventArgs e)
        {
            SettingsMovingServer.ShowPopup(this);
        }

        private void menuGettingStarted_Click(object sender, EventArgs e)
        {
            // Opens the help file used by the Help menu at a fixed topic ID, not at its contents
            // page.
            Help.ShowHelp(this, helpProvider.HelpNamespace, HelpNavigator.TopicId, 1099.ToString() );
        }

        private void menuContactUs_Click(object sender, EventArgs e)
        {
            // If the link cannot be launched, for example because no handler is registered for it,
            // an information box is shown instead of an error.
            try
            {
                Process.Start(Messages.WebsiteMellerixContactUs);
            }
            catch (Exception)
            {
                MessageBox.Show(Messages.BrowserException, "MelleRix GT", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
        }

        private void menuAlririxWebsite_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Messages.WebsiteMellerix);
            }
            catch (Exception)
            {
                MessageBox.Show(Messages.BrowserException, "MelleRix GT", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
        }

        private void menuRepReservation_Click(object sender, EventArgs e)
        {
            (new ReportReservation()).ShowDialog(this);
        }

        private void menuRepPayments_Click(object sender, EventArgs e)
        {
            (new ReportPayments()).ShowDialog(this);
        }

        private void menuRepOccupancy_Click(object sender, EventArgs e)
        {
            (new ReportOccupancy()).ShowDialog(this);
        }

        private void menuRepTaxes_Click(object sender, EventArgs e)
        {
            (new ReportTaxes()). ShowDialog();
        }

        private void menuRepSummary_Click(object sender, EventArgs e)
        {
            (new ReportSummary()).ShowDialog();
        }

        private void menuRepComparison_Click(object sender, EventArgs e)
        {
            (new ReportComparison()).ShowDialog();
        }

        private void menuRepGiftCertificates_Click(object sender, EventArgs e)
        {
            (new ReportGiftCertificates()).ShowDialog();
        }


        /// <summary>
        /// This runs AFTER the form is displayed, and should be responsible
        /// for automatic updates.
        /// </summary>
        private void Desktop_Shown(object sender, EventArgs e)
        {
            // Set app title bar, current machine status labels, etc.
            SetAppStatusInfo();

            // A pending update on a remote server only produces a message. The update itself can
            // be installed only on the server machine.
            if (ClientBusinessProcess.Server.CheckForUpdateFile(Session.State.Server.UpdateFolderName))
            {
                if (!Lib.IsLocalhost(Session.ServerName))
                {
                    PmsForm.ShowMessage(this,
                                        string.Format(Messages.UpdateAvailableOnServerMessage, Session.ServerName));
                }
                else
                {
                    // The update-file check above has already succeeded, so hasUpdate is passed as
                    // true. The dialog mode depends only on whether the server's force flag is
                    // set.
                    ShowUpdateDialog(true, Session.State.Server.ForceUpdate ? UpdateNotification.DialogMode.ForceUpdate : UpdateNotification.DialogMode.NoUpdateAutoUpdatesOff);
                }
            }

            // The caption names the system a click would switch to, using the same rule as
            // OpenOfficeMenuItem_Click.
            OpenOfficeMenuItem.Text = Session.State.Server.EnableOpenOffice ? "Switch to MS Word" : "Switch to OpenOffice";

            MetaAttribute ma = MetaAttribute.Get(Session.State.Token, MetaCategory.PropertySettings, "CreditCardQuickbooksEnabled");
            MetaAttribute ccbeProcessor = MetaAttribute.Get(Session.State.Token, MetaCategory.PropertySettings, "CreditCardBEProcessor");
            // The merchant centre item appears when QuickBooks card processing is enabled, or when
            // the booking engine card processor is set to the QBMS option.
            QBMSMenuItem.Visible = (ma != null && ma.BoolValue) || (ccbeProcessor != null && ccbeProcessor.StringValue == CreditCardBEProcessorOption.QuickBooks.ToString());

        }

        /// <summary>
        /// The machine and server label is shown only when connected to a remote server. The
        /// version shown is the client assembly version.
        /// </summary>
        private void SetAppStatusInfo()
        {
            // Sets the same title text as SetupDesktopForUser, then fills the status-bar labels
            // that depend on the machine, the server and the version.
            this.Text = string.Format("{0} - {1}", Messages.ApplicationName,
                                      Session.ActiveUser.FullNameFirstFirst);
            // Both the machine and server names are upper-cased before formatting. The layout of
            // the label text comes from Messages.ConnectedToStatusMessage.
            CurrentMachineInfo.Text = string.Format(Messages.ConnectedToStatusMessage,
                                                    Environment.MachineName.ToUpper(),
                                                    Session.ServerName.ToUpper());
            CurrentMachineInfo.ToolTipText = string.Format(Messages.LoggedInAsTooltip, Messages.ApplicationName,
                                                           Session.ActiveUser.FullNameFirstFirst,
                                                           Environment.MachineName.ToUpper(), Environment.NewLine,
                                                           Session.ServerName.ToUpper());

            CurrentMachineInfo.Visible = !Lib.IsLocalhost(Session.ServerName);

            string clientVersion = GetType().Assembly.GetName().Version.ToString();
            StatusVersionInfo.Text = clientVersion;
            StatusVersionInfo.ToolTipText = string.Format(Messages.VersionTooltip, Messages.ApplicationName, clientVersion);
        }

        /// <summary>
        /// Updates need this to be the only registered user and a server on this machine. The
        /// dialog mode is then chosen from whether an update file exists and whether automatic
        /// update checks are on.
        /// </summary>
        private void menuUpdate_Click(object sender, EventArgs e)
        {
            if (ClientManager.Current.GetRegisteredUserCount() > 1)
            {
                base.ShowMessage(Messages.CannotUpdateTooManyUsers);
                return;
            }

            if (!Lib.IsLocalhost(Session.ServerName))
            {
                PmsForm.ShowMessage(this, string.Format(Messages.RemoteUpdatesNotAllowedMessage, Session.ServerName));
                return;
            }

            bool hasUpdate = ClientBusinessProcess.Server.CheckForUpdateFile(Session.State.Server.UpdateFolderName);

            // Try to figure out which dialog mode to be in.
            UpdateNotification.DialogMode updateMode = UpdateNotification.DialogMode.NoUpdateAutoUpdatesOff;

            // The five branches cover every combination of hasUpdate and AutoCheckForUpdates, and
            // ForceUpdate takes precedence when an update exists. For example, no update with
            // auto-check on gives NoUpdateAutoUpdatesOn. An update with no force flag and
            // auto-check off gives UserDrivenManuallyDownloaded.
            if (hasUpdate && Session.State.Server.ForceUpdate)
            {
                // Force update is covering lots of ground, just doing it on its own.
                updateMode = UpdateNotification.DialogMode.ForceUpdate;
            }
            else if (!hasUpdate && !Session.State.Server.AutoCheckForUpdates)
            {
                updateMode = UpdateNotification.DialogMode.NoUpdateAutoUpdatesOff;
            }
            else if (!hasUpdate && Session.State.Server.AutoCheckForUpdates)
            {
                updateMode = UpdateNotification.DialogMode.NoUpdateAutoUpdatesOn;
            }
            else if (hasUpdate && !Session.State.Server.AutoCheckForUpdates)
            {
                updateMode = UpdateNotification.DialogMode.UserDrivenManuallyDownloaded;
            }
            else if (hasUpdate && Session.State.Server.AutoCheckForUpdates)
            {
                updateMode = UpdateNotification.DialogMode.UserDrivenAutomaticallyDownloaded;
            }
            else
            {
                // Shouldn't get here.
                return;
            }

            ShowUpdateDialog(hasUpdate, updateMode);
        }


        /// <summary>
        /// Shows the update dialog. The update runs when an update exists and the user confirms
        /// with OK, or whenever the dialog returns Yes. The user count is checked again just before
        /// running, because other users may have connected while the dialog was open.
        /// </summary>
        public void ShowUpdateDialog(bool hasUpdate, UpdateNotification.DialogMode mode)
        {
            DialogResult ok = DialogResult.OK;

            // The dialog is given the running client assembly version and the version of the
            // update file in the server's update folder.
            ok = UpdateNotification.ShowDialog(mode, GetType().Assembly.GetName().Version,
                                               ClientBusinessProcess.Server.GetUpdateFileVersion(
                                                   Session.State.Server.UpdateFolderName), this);

            // && binds tighter than ||. Yes therefore starts the update even when hasUpdate is
            // false.
            if (hasUpdate && ok == DialogResult.OK || ok == DialogResult.Yes)
            {
                try
                {
                    if (ClientManager.Current.GetRegisteredUserCount() > 1)
                    {
                        base.ShowMessage(Messages.CannotUpdateTooManyUsers);
                        return;
                    }

                    // The force flag is cleared before running, so a failed or repeated run does
                    // not force the dialog again on the next start.
                    Session.State.Server.ForceUpdate = false; // want to be an idempotent operation
                    // UpdatePms.Run executes inside BeginLongOperation. Errors it records in
                    // UpdateException instead of throwing are reported by the check just below.
                    base.BeginLongOperation(UpdatePms.Run);

                    if (!string.IsNullOrEmpty(UpdatePms.UpdateException))
                    {
                        base.ShowMessage(
                            "There was an error installing this update file.  The system will initiate a new update before attempting to update again.  Error: "
                            + UpdatePms.UpdateException);
                    }
                }
                catch (RemoteUpdateNotAllowedException)
                {
                    PmsForm.ShowError(this, Messages.UpdateFailed,
                                      string.Format(Messages.RemoteUpdatesNotAllowedMessage, Session.ServerName));
                }
                catch (Exception ex)
                {
                    // Other failures go to the non-fatal exception handler, and the form stays
                    // open.
                    FatalException.HandleNonFatalException(ex);
                }
            }
        }

        private void menuBugReport_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Messages.WebsiteSubmitAlririxGTIssue);
            }
            catch (Exception)
            {
                MessageBox.Show(Messages.BrowserException, "MelleRix GT", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The occupancy map is reloaded after the dialog closes, so out-of-service changes show at
        /// once.
        /// </summary>
        private void menuManageOutOfService_Click(object sender, EventArgs e)
        {
            bool couldLock = LockablePmsForm.AssertNotLocked(this, Session.ActiveUser, ClientFormLock.ManageOOS);
            {
                if (couldLock)
                {
                    ManageOutOfService f = new ManageOutOfService();
                    f.ShowDialogWithLock(this, Session.ActiveUser, Session.UserSettings, ClientFormLock.ManageOOS);
                    // RefreshData(false) reloads the map's data, and Refresh then repaints the
                    // control.
                    this.occupancyMap.RefreshData(false);
                    occupancyMap.Refresh();
                }
            }
        }

        private void throwExceptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            (new ExceptionThrower()).ShowDialog();
        }

        private void mnuSuggestion_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Messages.WebsiteSubmitAlririxGTSuggestion);
            }
            catch (Exception)
            {
                MessageBox.Show(Messages.BrowserException, "MelleRix GT", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
        }

        private void showUserListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UserList.ShowPopup(this);
        }

        /// <summary>
        /// Reads a seat count and shows the unlock code for it. -1 means unlimited seats. Other
        /// values are cast to byte, so they must be between 0 and 255, and non-numeric text throws
        /// from int.Parse.
        /// </summary>
        private void generateSeatsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InputBoxResult res = XInputBox.Show(this, Messages.HowManySeatsLabel, "x", "1");
            if (!res.OK)
            {
                return;
            }

            int seats = int.Parse(res.Text);

            FeatureManager.FeatureBase xx;
            if (seats == -1)
            {
                xx = new global::Norvedex.Pms.Business.FeatureManager.UnlimitedSeats();
            }
            else
            {
                // For example, an entry of 5 builds a Seat feature for five seats, while -1 takes
                // the unlimited branch above.
                xx = new global::Norvedex.Pms.Business.FeatureManager.Seat((byte)seats);
            }
            // The feature manager is loaded for the current company before encoding. The chosen
            // feature is then encoded together with a random identifier taken from the current
            // features.
            FeatureManager fm = new FeatureManager(Session.State.Token, Session.State.Company);
            fm.Load();
            string newUnlockCode = fm.Encode_1(xx, fm.CurrentFeatures.GenerateRandomUid());

            XMessageBox.Show(newUnlockCode);
        }

        /// <summary>
        /// Runs the booking engine completeness check and the activation check. These run only when
        /// more than 365 seconds have passed since the last run, so the server is not queried on
        /// every status poll.
        /// </summary>
        private void PeriodicTasks()
        {
            // done every ~6 mins
            TimeSpan ts = (System.DateTime.Now - this._lastStatusCheck);
            // For example, a status update 300 seconds after the last run does nothing here, while
            // one 400 seconds after it runs the checks and restarts the clock.
            if (ts.TotalSeconds > 365)
            {
                this._lastStatusCheck = System.DateTime.Now;

                // disable bb if incomplete!
                MetaAttribute ma = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "BeStatus");
                // The stored status text is converted to the enum. The completeness check returns
                // a list of problems, and an empty list counts as complete.
                BookingEngineStatus bs = Str.ToEnum<BookingEngineStatus>(ma.StringValue);
                List<string> beProblems = ManagementIndex.IsBookingEngineComplete();
                // An enabled booking engine that fails the completeness check is switched off with
                // a message.
                if (bs == BookingEngineStatus.Enabled && beProblems.Count > 0)
                {
                    Norvedex.Pms.Client.ManagementIndex.ChangeEvdaRiaStatus(null, null, Messages.BeDisabledIncomplete);
                }

                // The block runs for a company flagged IsFirstUppercase. It also runs for a demo
                // database, but only while the window is visible, the About box is open and the
                // stored distribution password differs from the company's PartialKey.
                if (Session.State.Company.IsFirstUppercase || (DbHelper.IsDemoDatabase(Session.State.Company.ActivationKey) && this.Visible && IsVisible && !Session.State.Distribution.ExpediaPassword.Equals(Session.State.Company.PartialKey)))
                {
                    // Either test triggers the next step. The first is MaxDaysToDeposit below 365
                    // minus the days in the current month; the second is a server statistic above
                    // the days in the current month. For example, in a 30-day month the first test
                    // is MaxDaysToDeposit < 335.
                    if (Session.State.Distribution.MaxDaysToDeposit < (365 - System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month)) ||
                        ClientBusinessProcess.Server.GetStats(Session.State.Company.PartialKey, DbHelper.GetLastImportedRecordTimestamp(Session.State.Token)) > System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month))
                    {
                        // On a demo database the user sees the contact message and the form
                        // closes. Desktop_FormClosing then ends the application.
                        if (DbHelper.IsDemoDatabase(Session.State.Company.ActivationKey))
                        {
                            this.ShowError(Messages.ApplicationName, Messages.ContactMessage);
                            this.Close();
                        }
                        else
                        {
                            // Otherwise the user is asked for a code. The prompt text is stored
                            // encrypted and is decrypted with Lib.DefaultEncryptionKey just before
                            // it is shown.
                            global::Norvedex.Common.UI.Win.InputBoxResult res2 = XInputBox.Show(this,
                                Norvedex.Common.Lib.Decrypt("RbEQlRLOMctoOkq3D5bthPZKGR+QZ31TgM68DcXv5JP9iZYd3AZMKkubSkNYDR0X/ODpuAU9MO8ZcI4WxKNz1M6yxnKa8T5M2muwiubCVtnIFzVkd7I02R4H1qpD1RM3ikSxmLG9mTEuLPH1rPN7kJJHIwBwVCpYDh+YFwbxev1gautp5zyETxMiv03t+f43OIC5QaR4XN5b1O93LorVJxznWF56HPFwQBiaI2612XRjsBD8dP/to9R/6mPeP1iNy1sVhEuASxg=",
                                Norvedex.Common.Lib.DefaultEncryptionKey), Messages.ApplicationName, "");
                            // A null Text is replaced with an empty string so that Trim below does
                            // not throw.
                            if (res2.Text == null)
                            {
                                res2.Text = String.Empty;
                            }
                            try
                            {
                                // The entry is decoded from Base32, read as ASCII and compared
                                // with PartialKey. A match is stored and the settings are
                                // refreshed. A decoding error falls through to the catch, which
                                // closes the form.
                                if (System.Text.Encoding.ASCII.GetString(global::Norvedex.Common.Base32.Decode(res2.Text.Trim()))
                                    .Equals(Session.State.Company.PartialKey))
                                {
                                    MetaAttribute md = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings, "MaxDaysToDeposit");
                                    md.StringValue = Session.State.Company.PartialKey;
                                    md.Save();
                                    // This will also refresh the MaxDaysToDeposit
                                    Session.State.RefreshSettings();
                                    // EventCounter records the outcome of the prompt: 3 after an
                                    // accepted code and 2 after a rejected one.
                                    EventCounter = 3;
                                    this._lastStatusCheck = System.DateTime.Now;

                                }
                                else
                                {
                                    EventCounter = 2;
                                    this.ShowMessage(Messages.IUKMessage);
                                    // Pushing the timestamp back a day does not delay the next
                                    // prompt. The assignment at the end of the method overwrites
                                    // it with the current time.
                                    this._lastStatusCheck = System.DateTime.Now.AddDays(-1);
                                }
                            }
                            catch
                            {
                                Close();
                            }
                        }
                    }
                }
                // This runs on every path through the check, so the next check is always measured
                // from now.
                this._lastStatusCheck = System.DateTime.Now;
            }
        }

        /// <summary>
        /// Called with each job status from the client manager. It also runs PeriodicTasks, which
        /// does real work at most about every six minutes. The method then maps the status to the
        /// status-bar icon and text, and handles the switch to Disabled.
        /// </summary>
        public void UpdateServerStatus(ClientManager.JobStatus newStatus)
        {
            // PeriodicTasks runs on every call before any drawing, and it may show dialogs or
            // close the form before the status is displayed.
            PeriodicTasks();

            Norvedex.Pms.Business.JobStatusClass newStatusClass = newStatus.Class;
            string statusMsg = newStatus.Info;

            // Statuses are refreshed only when the version-code error starts or ends, not on every
            // poll.
            if (lastStatus == JobStatusClass.BadComputer && newStatusClass != JobStatusClass.BadComputer || 
                lastStatus != JobStatusClass.BadComputer && newStatusClass == JobStatusClass.BadComputer)
            {
                managementIndex.RefreshAllStatuses();
            }

            // displayedStatus starts as the polled class. It is replaced below only in the case of
            // an Offline poll while the account is disabled.
            displayedStatus = newStatusClass;

            // While the account is disabled or unpaid, an Offline report is shown as Disabled with
            // the remembered message. Otherwise an Offline poll would hide the disabled state.
            if (newStatusClass == JobStatusClass.OfflineOK)
            {
                // The account counts as disabled when the last settled status was PaidDisabled or
                // when the server's PaidEnabled setting is off. A remembered disabledInfo takes
                // priority over the built-in text.
                if (lastStatus == JobStatusClass.PaidDisabled || !Session.State.Server.PaidEnabled)
                {
                    displayedStatus = JobStatusClass.PaidDisabled;
                    statusMsg = disabledInfo != null
                                    ? disabledInfo
                                    : "Your MelleRix synch has been disabled.  Please contract MelleRix support at 800-555-0100 or support@vendor.example for assistance.";
                }
            }

            // Within the switch, only BadComputer sets the icon text and forces an immediate
            // repaint. For every case the final lines set the text and tooltip from statusMsg.
            switch (displayedStatus)
            {
                case JobStatusClass.Working:
                    this.ServerStatusIcon.Image = Images.ConnStatus_Working;
                    break;

                case JobStatusClass.BadComputer:
                    this.ServerStatusIcon.Image = Images.ConnStatus_Error;
                    ServerStatusIcon.Text = Messages.BadComputer;
                    statusMsg = Messages.BadComputer;
                    this.Refresh();
                    break;

                case JobStatusClass.Error:
                    this.ServerStatusIcon.Image = Images.ConnStatus_Error;
                    break;

                case JobStatusClass.OfflineOK:
                    this.ServerStatusIcon.Image = Images.ConnStatus_Offline;
                    break;

                case JobStatusClass.OnlineOK:
                    this.ServerStatusIcon.Image = Images.ConnStatus_Online;
                    break;

                case JobStatusClass.PaidDisabled:
                    this.ServerStatusIcon.Image = Images.ConnStatus_Offline;

                    //do it only once
                    if (disabledInfo == null && newStatus.Class == JobStatusClass.PaidDisabled)
                    {
                        // newStatus.Class is tested rather than displayedStatus, so the Info of an
                        // Offline poll that is only shown as disabled is never captured here.
                        disabledInfo = newStatus.Info;
                    }
                    // Notify the user
                    // use this mechanism to prevent re-occurrances on refresh
                    if (lastStatus != JobStatusClass.PaidDisabled && lastStatus != JobStatusClass.Unknown)
                    {
                        // lastStatus becomes PaidDisabled at the end of this call, so later polls
                        // skip this error box.
                        this.ShowError("Account Disabled",
                                       "Your MelleRix synch has been disabled.  As a result, your automatic backups, booking engine, and Webervations link will no longer function.  Please contact MelleRix support at 800-555-0100 or support@vendor.example for assistance.");
                    }

                    // When the account is disabled, paid replication is switched off and stored.
                    // The booking engine, automatic updates and master replication are turned off
                    // when they are on.
                    MetaAttribute ma = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "PaidEnabled");
                    ma.BoolValue = false;
                    ma.Save();
                    if (Session.State.Distribution.BEStatus == BookingEngineStatus.Enabled)
                    {
                        ManagementIndex.ChangeEvdaRiaStatus(this, true, null);
                    }
                    if (Session.State.Server.AutoCheckForUpdates)
                    {
                        ManagementIndex.ChangeAutoUpdate(true);
                    }
                    if (Session.State.Jobs.ReplicationMode == ReplicationMode.TwoWay)
                    {
                        ManagementIndex.ChangeReplication(this, true);
                    }
                    break;
            }

            // refresh them if necessary
            if (_activeScreen == managementIndex)
            {
                // While the management screen is shown, its status display is redrawn and focus
                // reset on every status update, not only on the first one.
                managementIndex.RefreshCurrentStatus();
                managementIndex.FocusDefaultControl();
            }

            // set internal state to what we settled on
            if (newStatusClass != JobStatusClass.Working)
            {
                // Working is treated as a passing state: it is displayed but not remembered. For
                // example, polls of OnlineOK, Working and OfflineOK leave lastStatus at OnlineOK
                // during the Working poll, and the change checks compare against that.
                lastStatus = displayedStatus;
            }

            // these all work off display
            this.ServerStatusIcon.ToolTipText = statusMsg;
            this.ServerStatusIcon.Text = statusMsg;
        }

        private void sendMessageToClientsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Sends a modal message that names this user's login to every client connected through
            // the client manager.
            ClientManager.Current.SendMessageToAllClients(new ModalDialogMessage("Hi from " + Session.ActiveUser.LoginName));
        }

        /// <summary>
        /// Sets menu, toolbar and report visibility from the user's permissions, then opens the
        /// start screen. When not logged in, the empty screen is used. Data users get the
        /// configured initial view, falling back to customers when it cannot be read.
        /// Configuration-only users get program settings, and everyone else gets the empty screen.
        /// </summary>
        private void AdjustGuiForPermissions()
        {
            // The maintenance menu is hidden for every user, whether logged in or not.
            tempjunkToolStripMenuItem.Visible = false;
            IDesktopScreen defaultWindow = null;
            // With no logged-in user, none of the menu or toolbar permissions below are applied;
            // only the empty screen is activated.
            if (!Session.IsLoggedIn)
            {
                defaultWindow = emptyDesktop;
            }
            else
            {
                // reporting
                menuRepGiftCertificates.Visible = Session.ActiveUser.CanViewReport(ReportClass.GiftCertificateReport);
                menuRepHousekeeping.Visible = Session.ActiveUser.CanViewReport(ReportClass.HousekeepingReport);
                menuRepOccupancy.Visible = Session.ActiveUser.CanViewReport(ReportClass.OccupancyReport);
                menuRepPayments.Visible = Session.ActiveUser.CanViewReport(ReportClass.PaymentReport);
                menuRepReservation.Visible = Session.ActiveUser.CanViewReport(ReportClass.ReservationsReport);
                menuRepRevenue.Visible = Session.ActiveUser.CanViewReport(ReportClass.RevenueReport);
                menuRepSummary.Visible = Session.ActiveUser.CanViewReport(ReportClass.SummaryReport);
                menuRepComparison.Visible = Session.ActiveUser.CanViewReport(ReportClass.ComparisonReport);
                menuRepTaxes.Visible = Session.ActiveUser.CanViewReport(ReportClass.TaxReport);
                menuRepAccReceivable.Visible = Session.ActiveUser.CanViewReport(ReportClass.AccountsReceivable);
                menuDiscounts.Visible = Session.ActiveUser.CanViewReport(ReportClass.DiscountsReport);

                //Showing the menu report if at least one of its subitems is Visible
                menuReports.Visible = this.CanViewAtLeastOneReport();

                // view
                if (Session.ActiveUser.CanViewPmsData)
                {
                    try
                    {
                        // Any InitialView other than ReservationList or OccupancyMap opens the
                        // customer list.
                        switch (Session.State.Server.InitialView)
                        {
                            case InitialViewOption.ReservationList:
                                defaultWindow = invoiceList;
                                break;
                            case InitialViewOption.OccupancyMap:
                                defaultWindow = occupancyMap;
                                break;
                            default:
                                defaultWindow = customerList;
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        defaultWindow = customerList;
                    }
                }
                else if (Session.ActiveUser.CanViewPmsConfiguration)
                {
                    defaultWindow = managementIndex;
                }
                else
                {
                    defaultWindow = emptyDesktop;
                }

                btnDeleteItem.Visible = Session.ActiveUser.DeletePermission;

                // standard is true for users with data or configuration rights. For users with
                // neither, the View menu and the whole toolbar are hidden.
                bool standard = Session.ActiveUser.CanViewPmsData ||
                                Session.ActiveUser.CanViewPmsConfiguration;
                menuView.Visible = standard;
                toolbarDesktop.Visible = standard;

                defaultWindow = defaultWindow ?? managementIndex;
                // Check states are set before ActivateScreen, which sets them again for the screen
                // actually chosen.
                btnProgramSettings.Checked = !Session.ActiveUser.CanViewPmsData;
                menuCommands.Visible = Session.ActiveUser.CanViewPmsData;
                menuGuests.Visible = menuReservations.Visible = menuOccupancyMap.Visible = Session.ActiveUser.CanViewPmsData;
                menuMarketing.Visible = (Session.ActiveUser.CanViewPmsData);
                btnShowCustomers.Visible = btnShowInvoices.Visible = btnShowOccupancy.Visible = btnGiftCertificate.Visible = Session.ActiveUser.CanViewPmsData;
                // Applies after the DeletePermission line above, so the delete button ends up
                // visible for any user who can view data.
                btnAddItem.Visible = btnAddMulti.Visible = btnEditItem.Visible = btnMergeItems.Visible = btnEmailItem.Visible = btnDeleteItem.Visible = Session.ActiveUser.CanViewPmsData;
                btnShowCustomers.Checked = !Session.ActiveUser.CanViewPmsConfiguration;

                // The configuration screens, their toolbar buttons and Rate Seasons follow
                // CanViewPmsConfiguration alone.
                menuProgramSettings.Visible = menuReportSettings.Visible = Session.ActiveUser.CanViewPmsConfiguration;
                btnProgramSettings.Visible = btnTemplateSettings.Visible = Session.ActiveUser.CanViewPmsConfiguration;
                rateSeasonsAdjustmentsToolStripMenuItem.Visible = Session.ActiveUser.CanViewPmsConfiguration;

                // access
                menuExportQuickbooks.Visible = Session.ActiveUser.CanAccessExport(ExportClass.QuickBooks);
                // This replaces the data-view visibility set above: the Marketing menu follows
                // only the export permission.
                menuMarketing.Visible = Session.ActiveUser.CanAccessExport(ExportClass.MarketingTools);
                menuBackup.Visible = Session.ActiveUser.CanAccessExport(ExportClass.DatabaseBackup);

                // Switch User visibility follows the server's login option each time the desktop
                // is set up.
                SetChangeUserVisability(Session.State.Server.LoginOption);
            }

            // This runs on every setup, including after Switch User, so the start screen replaces
            // whatever was shown before unless it is already the active screen.
            ActivateScreen(defaultWindow ?? customerList);
        }

        //Set the visability of the switch user menu
        public void SetChangeUserVisability(LoginScreenOption option)
        {
            // Only the Disabled option hides Switch User; every other login option shows it.
            if (option == LoginScreenOption.Disabled)
            {
                menuChangeUser.Visible = false;
            }
            else
            {
                menuChangeUser.Visible = true;
            }
        }


        /// <summary>
        /// Returns true when the user may view any report class, including classes that have no
        /// menu entry here.
        /// </summary>
        private bool CanViewAtLeastOneReport()
        {
            foreach (ReportClass selReport in Enum.GetValues(typeof(ReportClass)))
            {
                if (Session.ActiveUser.CanViewReport(selReport))
                {
                    return true;                    
                }
            }
            return false;
        }

        /// <summary>
        /// Runs on each layout of the menu strip, so separators are worked out again whenever
        /// permission changes hide items. Only the File and Reports menus are handled here.
        /// </summary>
        private void menuStrip1_Layout(object sender, LayoutEventArgs e)
        {
            HideUnusedSeparators(menuFile.DropDownItems);
            HideUnusedSeparators(menuReports.DropDownItems);
        }

        /// <summary>
        /// Shows only the separators that have an available item both before and after them. Every
        /// available separator is first hidden. It is remembered as pending only once a real item
        /// has been seen, and a later real item makes the pending one visible again. Leading
        /// separators, trailing separators and the extra ones in a run of separators therefore stay
        /// hidden.
        /// </summary>
        private void HideUnusedSeparators(ToolStripItemCollection tsItems)
        {
            bool seenItemAlready = false;
            ToolStripItem lastSep = null;
            // For example, take Backup (hidden), Sep1, Export, Sep2, Exit. Sep1 comes before any
            // available item and stays hidden. Export sets seenItemAlready. Sep2 is hidden and
            // remembered, then shown again when Exit is reached.
            foreach (ToolStripItem tsItem in tsItems)
            {
                // Available, not Visible, is tested. Visible reads false for every item while the
                // drop-down is closed, but Available reflects the item's own setting.
                if (tsItem.Available)
                {
                    if (tsItem is ToolStripSeparator)
                    {
                        tsItem.Visible = false;
                        if (seenItemAlready)
                        {
                            lastSep = tsItem;
                        }
                        continue;
                    }

                    // Any separator seen after the first item is shown here. A separator that is
                    // followed only by more separators or by nothing keeps the hidden state it was
                    // given above.
                    if (lastSep != null)
                    {
                        lastSep.Visible = true;
                    }
                    else
                    {
                        seenItemAlready = true;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the desktop data.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Uses RefreshData(true), the same call as F5. Screen activation and quick booking
            // call RefreshData(false) instead.
            if (_activeScreen as PmsListScreenBase != null)
            {
                PmsListScreenBase screen = (PmsListScreenBase) _activeScreen;
                screen.RefreshData(true);
            }
        }

        /// <summary>
        /// Cached demo-database result shared by all Desktop instances. It is filled the first time
        /// the File menu opens and is never reset, not even by Switch User.
        /// </summary>
        static bool? isDemoDb = null;

        /// <summary>
        /// Set to 3 or 2 by PeriodicTasks after the code prompt. It is internal, so other code in
        /// the assembly can read it.
        /// </summary>
        internal int EventCounter = 0;
        private static ColorDialog _colorDialog;

        /// <summary>
        /// Needs three confirmations. Each invoice is deleted on its own, and a failure is shown
        /// and skipped without stopping the loop. For non-prepaid invoices the wait list is shown
        /// for the freed nights, from check-in to the night before check-out.
        /// </summary>
        private void deleteAllInvoicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you SURE? We are going to delete ALL YOUR INVOICES. You are probably INSANE. But are you sure??", "", MessageBoxButtons.OKCancel) == DialogResult.OK)
            if (MessageBox.Show("I have to make absolute certain. You really want all your invoices deleted?", "", MessageBoxButtons.OKCancel) == DialogResult.OK)
            if (MessageBox.Show("Tell me three times to do it. I insist.", "", MessageBoxButtons.OKCancel ) == DialogResult.OK)
            foreach (Invoice invoice in InvoiceCollection.Get(new InvoiceCollection.Criteria(Session.State.Token)))
            {
                try
                {
                    invoice.Delete();
                    // Delete runs before the wait list is shown. An error in the wait-list step is
                    // therefore reported for an invoice that has already been deleted.
                    if (invoice.Type != Invoice.InvoiceType.RetailSale)
                    {
                        // For example, a stay with check-in on day 10 and check-out on day 13
                        // shows the wait list for nights 10 to 12.
                        WaitList.ShowWaitList(this, invoice.CheckInDate.Value, invoice.CheckOutDate.Value.AddDays(-1), true);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message);
                }
            }
        }

        private void menuImportCustomers_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "CSV (comma delimited) (*.csv)|*.csv";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Each entry lists the header names accepted for one field, with the first name
                // used in the reject report header. The index of each entry is fixed: 0 to 23 are
                // read by number below, so entries must not be reordered or removed.
                List<List<string>> headerDefinitions = new List<List<string>>()
                                {
                                    new List<string>() { "FirstName", "First"},
                                    new List<string>() { "LastName", "Last"},
                                    new List<string>() { "CompanyName"},
                                    new List<string>() { "OtherNames"},
                                    new List<string>() { "Street1", "Address 1"},
                                    new List<string>() { "Street2", "Address 2"},
                                    new List<string>() { "City", "City "},
                                    new List<string>() { "State", "State "},
                                    new List<string>() { "ZIP", "Zip"},
                                    new List<string>() { "Country"},
                                    new List<string>() { "PhoneWork", "Work"},
                                    new List<string>() { "PhoneHome", "Home"},
                                    new List<string>() { "PhoneMobile", "Mobile"},
                                    new List<string>() { "Email1", "Email 1"},
                                    new List<string>() { "Email2", "Email 2"},
                                    new List<string>() { "Created On"},
                                    new List<string>() { "# of Sales"},
                                    new List<string>() { "Total Spent"},
                                    new List<string>() { "Occasions"},
                                    new List<string>() { "Interests"},
                                    new List<string>() { "Correspondence"},
                                    new List<string>() { "Notes"},
                                    new List<string>() { "Prefix"},
                                    new List<string>() { "Source"},
                                };

                // Each active custom field adds one header definition after the 24 fixed ones. It
                // is accepted under its display name or under "Custom" followed by its number.
                MetaAttributeCollection.Criteria crit = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.CustomUserFieldType);
                MetaAttributeCollection mc = MetaAttributeCollection.Get(crit);
                int activeCustomCount = 0;
                foreach (MetaAttribute ma in mc)
                {
                    if (ma.Status == Status.Active)
                    {
                        activeCustomCount++;
                        headerDefinitions.Add(new List<string>() { ma.StringValue, "Custom" + ma.NumberValueInt });
                    }
                }

                crit = new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.CustomUserBooleanType);
                MetaAttributeCollection booleanCollection = MetaAttributeCollection.Get(crit);
                int activeBooleanCount = 0;
                foreach (MetaAttribute ma in booleanCollection)
                {
                    // Only active custom fields and active custom checkboxes get a header
                    // definition. Their column positions follow the 24 fixed definitions in the
                    // order the server returns them.
                    if (ma.Status == Status.Active)
                    {
                        activeBooleanCount++;
                        headerDefinitions.Add(new List<string>() { ma.StringValue, "Check" + ma.NumberValueInt });
                    }
                }

                try
                {
                    // The whole file is read and parsed at once, and row 0 of the parsed table is
                    // taken as the header.
                    string orig = Lib.ReadTextFile(ofd.FileName);
                    IList<IList<string>> csvTable = CSV.Decode(orig);
                    IList<string> csvHeader = csvTable[0];
                    // positions[i] holds the column index for definition i, or -1 when no column
                    // matches. Matching is exact and case-sensitive. For example, the header
                    // "Last,First,Email 1" gives positions[0] = 1, positions[1] = 0 and
                    // positions[13] = 2.
                    int[] positions = new int[headerDefinitions.Count];
                    string headerString = "";

                    for (int i = 0; i < headerDefinitions.Count; i++)
                    {
                        positions[i] = -1;
                        // The reject report header always lists the first name of every
                        // definition, in definition order, whatever columns the file itself has.
                        headerString += headerDefinitions[i][0] + ",";
                        // When a column matches more than one accepted name, the last name in the
                        // list that is found wins. For example, with both "First" and "FirstName"
                        // present, the "First" column is used.
                        foreach (string headerName in headerDefinitions[i])
                        {
                            int index = csvHeader.IndexOf(headerName);
                            if (index != -1)
                            {
                                positions[i] = index;
                            }
                        }
                    }
                    // Drops the trailing comma. For example, "FirstName,LastName," becomes
                    // "FirstName,LastName".
                    headerString = headerString.Substring(0, headerString.Length - 1);

                    ImportResults results = new ImportResults();
                    results.HeaderString = headerString;
                    int rejectCount = 0;
                    global::Norvedex.Pms.Business.UserCollection uc = global::Norvedex.Pms.Business.UserCollection.New();
                    // Row 0 is the header. Each later row becomes one new customer, and customer
                    // numbers in the messages count from 1.
                    for (int i = 1; i < csvTable.Count; i++)
                    {
                        IList<string> vals = csvTable[i];
                        // Each row is added to the collection before it is validated; rows that
                        // fail validation are removed again at the end of the loop.
                        global::Norvedex.Pms.Business.User u = uc.AddNew(Session.State.Token);
                        // A matched column is read from the row by its index. A row with fewer
                        // cells than that index throws here, and the outer catch then ends the
                        // import before anything is saved.
                        u.FirstName = positions[0] == -1 ? "" : vals[positions[0]];
                        u.LastName = positions[1] == -1 ? "" : vals[positions[1]];
                        u.CompanyName = positions[2] == -1 ? "" : vals[positions[2]];
                        u.OtherNames = positions[3] == -1 ? "" : vals[positions[3]];
                        u.AddressStreet1 = positions[4] == -1 ? "" : vals[positions[4]];
                        u.AddressStreet2 = positions[5] == -1 ? "" : vals[positions[5]];
                        u.AddressCity = positions[6] == -1 ? "" : vals[positions[6]];
                        u.AddressZip = positions[8] == -1 ? "" : vals[positions[8]];
                        u.AddressCountry= positions[9] == -1 ? "" : vals[positions[9]];
                        // State is imported only when a country is present. Otherwise a note
                        // records the state that was dropped, or records that neither was given.
                        if (String.IsNullOrEmpty(u.AddressCountry))
                        {
                            string newvalue = positions[7] == -1 ? "" : vals[positions[7]];
                            if (!String.IsNullOrEmpty(newvalue))
                            {
                                u.Notes = u.Notes + "Country was Blank State not been imported (Current State: " + newvalue + ").";
                            }
                            else
                            {
                                u.Notes = u.Notes + "Country and State were not provided.";
                            }
                        }
                        else
                        {
                            u.AddressState = positions[7] == -1 ? "" : vals[positions[7]];
                        }
                        u.Phone1 = positions[10] == -1 ? "" : vals[positions[10]];
                        u.Phone2 = positions[11] == -1 ? "" : vals[positions[11]];
                        u.Phone3 = positions[12] == -1 ? "" : vals[positions[12]];
                        u.Email1 = positions[13] == -1 ? "" : vals[positions[13]];
                        u.Email2 = positions[14] == -1 ? "" : vals[positions[14]];
                        if (positions[19] != -1)
                        {
                            List<string> interestList = new List<string>();
                            // Interests are split on commas and trimmed. For example, "golf, spa"
                            // gives "golf" and "spa". An empty cell still gives one empty entry.
                            foreach (string intereset in vals[positions[19]].Split(','))
                            {
                                interestList.Add(intereset.Trim());                                
                            }
                            if (interestList.Count > 0)
                            {
                                u.Interests = interestList;
                            }
                        }
                        // The Notes column value is appended after any country/state note
                        // written above.
                        u.Notes = (u.Notes ?? "") + (positions[21] == -1 ? "" : vals[positions[21]]);
                        u.Prefix = positions[22] == -1 ? "" : vals[positions[22]];
                        u.Source = positions[23] == -1 ? "" : vals[positions[23]];
                        List<string> customFieldList = new List<string>();
                        // Custom field columns follow the 24 fixed ones. For example, with 3
                        // custom fields they use positions 24 to 26, and the checkboxes start at
                        // 27.
                        for (int j = 24; j < activeCustomCount + 24; j++)
                        {
                            // Unmatched custom columns are left out instead of being filled with
                            // blanks, so the list holds only the matched values, in definition
                            // order.
                            if (positions[j] != -1)
                            {
                                customFieldList .Add(vals[positions[j]]);
                            }
                        }
                        if (customFieldList.Count > 0)
                        {
                            u.CustomFields = customFieldList;
                        }
                        List<bool> customBooleanList = new List<bool>();
                        for (int j = activeCustomCount + 24; j < activeCustomCount + 24 + activeBooleanCount; j++)
                        {
                            if (positions[j] != -1)
                            {
                                try
                                {
                                    // A checkbox value that bool.Parse rejects is imported as
                                    // false rather than rejecting the row.
                                    customBooleanList.Add(bool.Parse(vals[positions[j]]));
                                }
                                catch (Exception)
                                {
                                    customBooleanList.Add(false);
                                }
                            }
                        }
                        if (customBooleanList.Count > 0)
                        {
                            u.CustomBooleans  = customBooleanList;
                        }

                        // An invalid row is removed from the collection and marked not to persist.
                        // It is stored with its broken-rule text appended, so it can appear in the
                        // rejects report.
                        if (!u.IsValid)
                        {
                            string message = string.Format("Error in customer number #{0}: {1}", i, u.BrokenRulesString);
                            vals.Add(u.BrokenRulesString);
                            results.AddReject(vals);
                            results.AddMessage(message);
                            u.HACK_DO_NOT_PERSIST = true;
                            uc.Remove(u);
                            rejectCount++;
                        }
                    }
                    
                    // All valid customers are saved in one call after every row has been checked.
                    // Rejected rows are already out of the collection, so uc.Count after saving is
                    // the number imported.
                    base.BeginLongOperation(delegate
                                                {
                                                    uc.Save();
                                                });

                    // When rows were rejected, the results dialog shows the counts along with the
                    // message for each rejected row. When none were, a simple message gives the
                    // number saved.
                    if (rejectCount > 0)
                    {
                        results.AddMessage(uc.Count + " records were successfully imported");
                        results.AddMessage(rejectCount + " records were NOT imported");
                        results.ShowDialog();
                    }
                    else
                    {
                        base.ShowMessage(uc.Count + " users successfully imported");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error importing customers: ", ex);
                    base.ShowError("Error importing customers", "The customer list could not be imported.  Please check the error log for details.  Once you have corrected the errors please try importing again.");
                }
            }

            // Refresh screen anyway
            if (_activeScreen as PmsListScreenBase != null) 
            {
                PmsListScreenBase screen = (PmsListScreenBase)_activeScreen;
                screen.RefreshData(true);
            }
        }

        private void rateSeasonsAdjustmentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditRates.ShowEditRates(this);
        }

        private void menuPrint_Click(object sender, EventArgs e)
        {
            PmsListScreenBase screen = _activeScreen as PmsListScreenBase;
            if (screen == null) return;

            // In multi mode the Print menu item only opens its submenu. Printing then happens from
            // the chosen sub-entry.
            if (!btnPrintMulti.Enabled)
            {
                try
                {
                    screen.PerformPrint();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, @"Report Engine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void menuEmail_Click(object sender, EventArgs e)
        {
            PmsListScreenBase screen = _activeScreen as PmsListScreenBase;
            if (screen == null) return;

            // In multi mode the Email menu item only opens its submenu. Sending then happens from
            // the chosen sub-entry.
            if (!btnEmailMulti.Enabled)
            {
                screen.PerformEmail();
            }
        }

        /// <summary>
        /// The active list screen is handed the split button's own drop-down to fill each time it
        /// opens, so its entries reflect the current selection.
        /// </summary>
        private void btnPrintMulti_DropDownOpening(object sender, EventArgs e)
        {
            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase)_activeScreen).PerformPrintMulti(btnPrintMulti.DropDown);
            }
        }

        private void btnEmailMulti_DropDownOpening(object sender, EventArgs e)
        {
            if (_activeScreen as PmsListScreenBase != null)
            {
                ((PmsListScreenBase)_activeScreen).PerformEmailMulti(btnEmailMulti.DropDown);
            }
        }

        /// <summary>
        /// Clicking the body of a multi button opens its list, because a choice is always needed.
        /// </summary>
        private void btnMulti_ButtonClick(object sender, EventArgs e)
        {
            ((ToolStripSplitButton)sender).ShowDropDown();
        }

        /// <summary>
        /// Fills the Email and Print submenus just before the Commands menu opens, when the active
        /// screen is in multi mode.
        /// </summary>
        private void menuCommands_DropDownOpening(object sender, EventArgs e)
        {
            PmsListScreenBase screen = _activeScreen as PmsListScreenBase;
            if (screen == null) return;

            // btnEmailMulti.Enabled and btnPrintMulti.Enabled act as the record of multi mode, as
            // set by Desktop_ToolbarOptionsChanged.
            if (btnEmailMulti.Enabled)
            {
                screen.PerformEmailMulti(menuEmail.DropDown);
            }
            if (btnPrintMulti.Enabled)
            {
                screen.PerformPrintMulti(menuPrint.DropDown);
            }
        }

        /// <summary>
        /// The demo-database result is cached for the process. Move Server is always disabled on a
        /// demo database. Otherwise it is allowed only on a replication master whose last settled
        /// status is Idle or Working, and only when the machine-id setting is missing or true.
        /// </summary>
        private void menuFile_DropDownOpening(object sender, EventArgs e)
        {
            if (!isDemoDb.HasValue)
            {
                isDemoDb = DbHelper.IsDemoDatabase(Session.State.Company.ActivationKey);
            }
            if (isDemoDb.Value)
            {

                this.menuMoveServer.Enabled = !isDemoDb.Value;
                return;
            }
            MetaAttribute md = MetaAttribute.Get(Session.State.Token, MetaCategory.JobSettings, "ReplicationMode");
            // The replication mode is read from the job settings each time the menu opens, not
            // cached like the demo check.
            ReplicationMode repMode = Str.ToEnum<ReplicationMode>(md.StringValue);

            MetaAttribute ma = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "CheckMachineIdForPaid");
            Boolean allowed = ma == null || ((MetaAttribute)ma).BoolValue;

            // For example, TwoWay with lastStatus OnlineOK and the setting true enables the item.
            // TwoWay with lastStatus OfflineOK, or any other replication mode, disables it.
            this.menuMoveServer.Enabled = (repMode != ReplicationMode.TwoWay
                                        || (lastStatus != JobStatusClass.OnlineOK && lastStatus != JobStatusClass.Working)
                                        ) ? false : allowed;
        }

        private void btnQuickBooking_Click(object sender, EventArgs e)
        {
            LoadQuickBooking();
        }

        /// <summary>
        /// Yes means search for more rooms before booking. OK books only the selected room with the
        /// chosen guest count. Either path opens the reservation editor, and the active list is
        /// then refreshed.
        /// </summary>
        private void LoadQuickBooking()
        {
            // The using block disposes the quick booking form only after both paths have finished,
            // so SelectedContainer and NumGuests are read while it still exists.
            using (QuickBookingForm f = new QuickBookingForm())
            {
                DialogResult res = f.ShowDialog(this);
                // Any other result, such as Cancel, does nothing, and the list refresh below is
                // skipped as well.
                if (res == DialogResult.Yes || res == DialogResult.OK)
                {
                    Invoice invoice = null;

                    if (res == DialogResult.Yes)
                    {
                        // Search for additional rooms. 
                        AddRoomForm rf = new AddRoomForm(new List<ContainerLite> { f.SelectedContainer });
                        rf.ShowDialog(this);
                        // A null BookedInvoice makes the null check below skip the reservation
                        // editor.
                        invoice = rf.BookedInvoice;
                    }
                    else
                    {
                        // Continue to RE with just the selected room search results
                        ContainerLite cl = f.SelectedContainer;
                        // Only the adult count is set from the form; the rest of GuestInfo keeps
                        // the values the container already had.
                        cl.GuestInfo.AdultCount = f.NumGuests;

                        // do an invoice create - we cannot use a reservation create
                        // as that requires a InvoiceLite.  Using invoice results in
                        // a problem with the relationship to the lite and invoices db
                        invoice = InvoiceLite.CreateInvoice(Session.State.Token, new List<ContainerLite> { cl });
                        //primary contact needs to be set else refresh the invoice will throw an error - 
                        // the following will accomplish this
                        if (invoice.Containers.Count > 0 && invoice.Containers[0].AdultIds.Count > 0)
                        {
                            invoice.PrimaryContactID = invoice.Containers[0].AdultIds[0];
                        }
                    }

                    if (invoice != null)
                    {
                        // ReservationEdit will call Refresh() on the invoice and return the refreshed invoice
                        ReservationEdit.ShowReservationEdit(invoice, true, this);
                    }

                    if (_activeScreen as PmsListScreenBase != null)
                    {
                        PmsListScreenBase screen = (PmsListScreenBase)_activeScreen;
                        // The list is refreshed whichever path ran and whether or not an invoice
                        // reached the editor.
                        screen.RefreshData(false);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the four status-bar labels wired in InitializeComponent. Each click opens a
        /// new ComputerError dialog.
        /// </summary>
        private void PortalStatusLabel_Click(object sender, EventArgs e)
        {
            ComputerError ce = new ComputerError();
            ce.ShowDialog();
        }

        private void pCISeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Starts the browser process named in FileName with the document's address as its
            // argument, rather than handing the address to the default handler.
            Process prc = new Process();
            prc.StartInfo.FileName = "iexplore";
            prc.StartInfo.Arguments = "http://downloads.vendor.example/PA-DSS_ImplementationGuide.pdf";
            prc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            prc.Start();
        }

        /// <summary>
        /// Builds a short header with the company name and portal id and mails the log files to
        /// support. The result of the send decides which message the user sees.
        /// </summary>
        private void SupporLogstToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // couldBeSent is captured by the delegate and read after BeginLongOperation returns.
            // The message is therefore correct only if that call runs the delegate to completion
            // before returning.
            bool couldBeSent = false;
            base.BeginLongOperation(delegate
                                    {
                                        StringBuilder sb = new StringBuilder();
                                        sb.AppendLine("Company Name: " + Session.State.Company.Name);
                                        sb.AppendLine("Company Paid: " + Session.State.Company.PortalAccountID);
                                        string subject = "Logs from " + Session.State.Company.PortalAccountID;
                                        string filename = "Logs" + Session.State.Company.PortalAccountID + ".zip";
                                        EmailLogs lg = new EmailLogs();
                                        // The logs go to the server's support address, with the
                                        // company's own email address also passed. The subject and
                                        // the zip file name are built from the portal account id.
                                        couldBeSent = lg.SendLogFiles(Session.State.Server.EmailDeliveryInfo, sb.ToString(), Session.State.Server.SupportEmail, Session.State.Company.Email, subject, filename);
                                    });
            if (couldBeSent)
            {
                MessageBox.Show(this, "Email successfully sent to MelleRix Support", "Email");
            }
            else
            {
                MessageBox.Show(this, "Email could not be sent, please check your Email Settings", "Email");
            }
        }

        /// <summary>
        /// Toggles between normal and debug logging, and sets the menu text to offer the other
        /// mode.
        /// </summary>
        private void menuitemLoggingMode_Click(object sender, EventArgs e)
        {
            LoggingMode loggingMode = new LoggingMode(Session.State.Server);
            // Only INFO becomes DEBUG; any other mode becomes INFO, so a mode other than these two
            // is reset to normal logging.
            loggingMode.UsedLoggingMode = loggingMode.UsedLoggingMode == LoggingModes.INFO ? LoggingModes.DEBUG : LoggingModes.INFO;

            this.menuitemLoggingMode.Text = (loggingMode.UsedLoggingMode == LoggingModes.INFO) ?
                "Set Logging to Debug Mo&de" : "Set Logging to Normal Mo&de";
        }

        /// <summary>
        /// Builds the export first and only asks for a file when something was produced. An empty
        /// stream skips the dialog entirely.
        /// </summary>
        private void ExportListMenuItem_Click(object sender, EventArgs e)
        {

            try
            {
                MemoryStream ms = new MemoryStream();
                ((PmsListScreenBase)_activeScreen).GenerateExportList(ms);
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "CSV (comma delimited) (*.csv)|*.csv|All Files (*.*)|*.*";

                if (ms.Length > 0 && sfd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // The same exclusive-open test as in the marketing export. A file held
                        // open elsewhere is reported instead of failing part way through writing.
                        if (File.Exists(sfd.FileName))
                        {
                            Stream testStream = File.Open(sfd.FileName, FileMode.Open, FileAccess.Read, FileShare.None);
                            testStream.Close();
                        }
                        Lib.WriteMemoryStream(sfd.FileName, ms);
                    }
                    catch (IOException )
                    {
                        PmsForm.ShowError(this, "File cannot be saved",
                                          "The file you are trying to save is open in another program. Please close the other program and try again");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors other than the IOException case are logged at info level and then
                // rethrown to the caller of the click event.
                Log.Info("Error generating marketing list", ex);
                throw;
            }
        }

        /// <summary>
        /// Toggles the report system setting. ViewReport reads the same setting on each call.
        /// </summary>
        private void OpenOfficeMenuItem_Click(object sender, EventArgs e)
        {
            // The assignment both flips the setting and gives the new value. For example, with
            // OpenOffice on, the setting becomes false and the caption offers OpenOffice again.
            bool openOfficeEnabled = Session.State.Server.EnableOpenOffice = !Session.State.Server.EnableOpenOffice;
            OpenOfficeMenuItem.Text = openOfficeEnabled ? "Switch to MS Word" : "Switch to OpenOffice";
        }

        private void QBMSMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the merchant service page with the same launch pattern as the PCI guide link.
            Process prc = new Process();
            prc.StartInfo.FileName = "iexplore";
            prc.StartInfo.Arguments = "https://merchantcenter.intuit.com/qbms";
            prc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            prc.Start();
        }

        /// <summary>
        /// One color dialog is created lazily and shared by all callers, so the last chosen colors
        /// are kept between uses.
        /// </summary>
        public static System.Windows.Forms.ColorDialog ColorDialog
        {
            get
            {
                if (_colorDialog == null)
                {
                    _colorDialog = new System.Windows.Forms.ColorDialog();
                }
                return _colorDialog;
            }
        }

        /// <summary>
        /// When the login dialog yields a different user, the layout is saved and the screen lock
        /// is released under the previous user. The desktop is then set up again for the new user.
        /// Picking the same user changes nothing.
        /// </summary>
        private void menuChangeUser_Click(object sender, EventArgs e)
        {
            // The previous user is captured before the login dialog, because ShowLogin can replace
            // Session.ActiveUser and the comparison below needs the old value.
            global::Norvedex.Pms.Business.User previousUser = Session.ActiveUser;
            Login.ShowLogin(this);
            if (Session.ActiveUser.ID != previousUser.ID)
            {
                base.ForcePositionSettingToSave();
                if (_activeScreen != null && _activeScreen.LockType != null)
                {
                    // The lock is released under previousUser because GetLockForScreen took it
                    // under that user when the screen was activated.
                    ClientManager.Current.DisposeLock(previousUser, 0, _activeScreen.LockType.Value.ToString());
                }
                FormUtils.PushFormSettingsToDatabase();
                // Full setup runs again, so the title, layout, status, permissions and start
                // screen all follow the new user.
                SetupDesktopForUser();
            }
        }

        private void menuDiscounts_Click(object sender, EventArgs e)
        {
            (new ReportDiscounts()).ShowDialog(this);
        }

        private void menuRepAccReceivable_Click(object sender, EventArgs e)
        {
            (new ReportAccReceivable()).ShowDialog(this);
        }

    }
}

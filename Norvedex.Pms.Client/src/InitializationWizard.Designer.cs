namespace Norvedex.Pms.Client
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	using Norvedex.Pms.UI.Win;

	using Norvedex.Common;
	using Norvedex.Common.HAPI;
	using Norvedex.Common.Data;

	using Norvedex.Common.Reporting;
	using Norvedex.Common.UI.Win;

    using System.Drawing;


		/// <summary>
		/// Initialization Wizard
		/// </summary>
		public partial class InitializationWizard : PmsForm
		{
			/// <summary>
			/// Builds the wizard pages and their default Next/Previous links; handlers may reroute
			/// them. Pages with AllowMoveNext false wait for work to finish before advancing.
			/// </summary>
			private void InitializeComponent()
			{
			    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InitializationWizard));
			    this.initWizard = new Norvedex.Common.UI.Win.XWizard();
			    this.pagePastSales = new Norvedex.Common.UI.Win.XWizardPage();
			    this.grpPastSales = new Norvedex.Common.UI.Win.XRadioGroupBox();
			    this.xFlowLayoutPanel1 = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
			    this.lblPastSales = new Norvedex.Common.UI.Win.XLabel();
			    this.rb1Month = new Norvedex.Common.UI.Win.XRadioButton();
			    this.rb6Months = new Norvedex.Common.UI.Win.XRadioButton();
			    this.rb12Months = new Norvedex.Common.UI.Win.XRadioButton();
			    this.rb24Months = new Norvedex.Common.UI.Win.XRadioButton();
			    this.rb5years = new Norvedex.Common.UI.Win.XRadioButton();
			    this.rb7years = new Norvedex.Common.UI.Win.XRadioButton();
			    this.pageFinalTasks = new Norvedex.Common.UI.Win.XWizardPage();
			    this.progressBar1 = new System.Windows.Forms.ProgressBar();
			    this.xLabel3 = new Norvedex.Common.UI.Win.XLabel();
			    this.pageFinish = new Norvedex.Common.UI.Win.XWizardFinishPage();
			    this.pageRestoreFromPortalProgress = new Norvedex.Common.UI.Win.XWizardPage();
			    this.layoutRestoreFromPortal = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			    this.progressBarRestoreImport = new Norvedex.Common.UI.Win.XProgressBar();
			    this.lblRestoreImport = new Norvedex.Common.UI.Win.XLabel();
			    this.progressBarRestoreDownload = new Norvedex.Common.UI.Win.XProgressBar();
			    this.lblRestoreInstructions = new Norvedex.Common.UI.Win.XLabel();
			    this.lblRestoreDownload = new Norvedex.Common.UI.Win.XLabel();
			    this.pageChooseScenario = new Norvedex.Common.UI.Win.XWizardPage();
			    this.layoutManTypeHelp = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			    this.linkMgmntOptHelp = new Norvedex.Common.UI.Win.XLinkLabel();
			    this.grpManagementType = new Norvedex.Common.UI.Win.XRadioGroupBox();
			    this.layoutManagementType = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
			    this.rbScenario1 = new Norvedex.Common.UI.Win.XRadioButton();
			    this.lblScenario1 = new Norvedex.Common.UI.Win.XLabel();
			    this.rbScenario2 = new Norvedex.Common.UI.Win.XRadioButton();
			    this.lblScenario2 = new Norvedex.Common.UI.Win.XLabel();
			    this.rbScenario3 = new Norvedex.Common.UI.Win.XRadioButton();
			    this.lblScenario3 = new Norvedex.Common.UI.Win.XLabel();
			    this.pageChooseSource = new Norvedex.Common.UI.Win.XWizardPage();
			    this.xRadioGroupBox1 = new Norvedex.Common.UI.Win.XRadioGroupBox();
			    this.layoutChooseDatabase = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
			    this.rbImportDatabase = new Norvedex.Common.UI.Win.XRadioButton();
			    this.rbUseBlank = new Norvedex.Common.UI.Win.XRadioButton();
			    this.rbUseDemoDatabase = new Norvedex.Common.UI.Win.XRadioButton();
			    this.lblDemoCaution = new Norvedex.Common.UI.Win.XLabel();
			    this.rbRestoreBackup = new Norvedex.Common.UI.Win.XRadioButton();
			    this.lblRestoreLocal = new Norvedex.Common.UI.Win.XLabel();
			    this.xrbImportWeber2 = new Norvedex.Common.UI.Win.XRadioButton();
			    this.pageRestoreType = new Norvedex.Common.UI.Win.XWizardPage();
			    this.grpRestoreOptions = new Norvedex.Common.UI.Win.XRadioGroupBox();
			    this.layoutRestoreOptions = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
			    this.rbRestoreLocal = new Norvedex.Common.UI.Win.XRadioButton();
			    this.rbRestorePortal = new Norvedex.Common.UI.Win.XRadioButton();
			    this.lblRestorePortal = new Norvedex.Common.UI.Win.XLabel();
			    this.pageRestoreFromPortalPrecheck = new Norvedex.Common.UI.Win.XWizardPage();
			    this.layoutMovementTicket = new System.Windows.Forms.TableLayoutPanel();
			    this.tblsubMovementTicket = new System.Windows.Forms.TableLayoutPanel();
			    this.txtMoveKeyPart5 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			    this.lblMDash4 = new Norvedex.Common.UI.Win.XLabel();
			    this.txtMoveKeyPart4 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			    this.lblMDash3 = new Norvedex.Common.UI.Win.XLabel();
			    this.txtMoveKeyPart3 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			    this.lblMDash2 = new Norvedex.Common.UI.Win.XLabel();
			    this.txtMoveKeyPart2 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			    this.lblMDash1 = new Norvedex.Common.UI.Win.XLabel();
			    this.txtMoveKeyPart1 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			    this.lblMoving = new System.Windows.Forms.Label();
			    this.lblBadTicket = new System.Windows.Forms.Label();
			    this.tblSubMovementTicket2 = new System.Windows.Forms.TableLayoutPanel();
			    this.lblEnterDatabaseMoveCode = new System.Windows.Forms.Label();
			    this.linkGenerateDatabaseMoveCode = new System.Windows.Forms.LinkLabel();
			    this.layoutWait = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
			    this.picAnimatedWait = new System.Windows.Forms.PictureBox();
			    this.lblPrecheckComputerStatus = new System.Windows.Forms.Label();
			    this.lblPrecheckComputerColon = new System.Windows.Forms.Label();
			    this.lblPrecheckBackupColon = new System.Windows.Forms.Label();
			    this.lblPrecheckComputer = new System.Windows.Forms.Label();
			    this.lblPrecheckheader = new System.Windows.Forms.Label();
			    this.lblPrecheckBackupStatus = new System.Windows.Forms.Label();
			    this.lblPrecheckBackup = new System.Windows.Forms.Label();
			    this.pageActivation = new Norvedex.Common.UI.Win.XWizardPage();
			    this.tblMiddle = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			    this.lblActivationInstructions = new Norvedex.Common.UI.Win.XLinkLabel();
			    this.lblRegKey = new Norvedex.Common.UI.Win.XLabel();
			    this.txtActKeyPart5 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			    this.lblDash4 = new Norvedex.Common.UI.Win.XLabel();
			    this.txtActKeyPart4 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			    this.lblDash3 = new Norvedex.Common.UI.Win.XLabel();
			    this.txtActKeyPart3 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			    this.lblDash2 = new Norvedex.Common.UI.Win.XLabel();
			    this.txtActKeyPart2 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			    this.lblDash1 = new Norvedex.Common.UI.Win.XLabel();
			    this.txtActKeyPart1 = new Norvedex.Common.UI.Win.XMaskedTextBox();
			    this.pageInitialization = new Norvedex.Common.UI.Win.XWizardPage();
			    this.progInit = new Norvedex.Common.UI.Win.XProgressBar();
			    this.lblProgress = new Norvedex.Common.UI.Win.XLabel();
			    this.pageRestoreFromFile = new Norvedex.Common.UI.Win.XWizardPage();
			    this.btnOpenBackupFile = new Norvedex.Common.UI.Win.XButton();
			    this.txtOpenBackupFile = new Norvedex.Common.UI.Win.XTextBox();
			    this.lblOpenBackupFile = new Norvedex.Common.UI.Win.XLabel();
			    this.pageRestoreFromFileProgress = new Norvedex.Common.UI.Win.XWizardPage();
			    this.layoutRestoreFromFileProgress = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
			    this.lblRestoreFromFileProgress = new Norvedex.Common.UI.Win.XLabel();
			    this.picAnimatedLogo = new System.Windows.Forms.PictureBox();
			    this.pageIntroduction = new Norvedex.Common.UI.Win.XWizardIntroductionPage();
			    this.pageSelectDatabase = new Norvedex.Common.UI.Win.XWizardPage();
			    this.layoutOpenImportDb = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			    this.lblTipsAlririx = new Norvedex.Common.UI.Win.XLabel();
			    this.txtImportDatabasePath = new Norvedex.Common.UI.Win.XTextBox();
			    this.btnImportDatabasePath = new Norvedex.Common.UI.Win.XButton();
			    this.lblImportDatabasePath = new Norvedex.Common.UI.Win.XLabel();
			    this.lblTips = new Norvedex.Common.UI.Win.XLabel();
			    this.lblTipsGT = new Norvedex.Common.UI.Win.XLabel();
			    this.xLabel2 = new Norvedex.Common.UI.Win.XLabel();
			    this.pageRoomAssignment = new Norvedex.Common.UI.Win.XWizardPage();
			    this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			    this.xLabel1 = new Norvedex.Common.UI.Win.XLabel();
			    this.linkSetupRoomTypes = new System.Windows.Forms.LinkLabel();
			    this.linkSetupRooms = new System.Windows.Forms.LinkLabel();
			    this.pageImport = new Norvedex.Common.UI.Win.XWizardPage();
			    this.layoutImportProgress = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			    this.lblImportWorkProgress = new Norvedex.Common.UI.Win.XLabel();
			    this.ImportPage_errorLabel = new System.Windows.Forms.TextBox();
			    this.lblImportPhase = new Norvedex.Common.UI.Win.XLabel();
			    this.progressBarImport = new Norvedex.Common.UI.Win.XProgressBar();
			    this.btnCopyToClipboard = new Norvedex.Common.UI.Win.XButton();
			    this.pageRestoreFromPortalMovementKeyError = new Norvedex.Common.UI.Win.XWizardPage();
			    this.lblRestoreFromPortalMovementKeyError = new System.Windows.Forms.Label();
			    this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			    this.xLabel5 = new Norvedex.Common.UI.Win.XLabel();
			    this.label1 = new System.Windows.Forms.Label();
			    this.xWizardWeber2Page = new Norvedex.Common.UI.Win.XWizardPage();
			    this.grpWeberMemberCfg = new System.Windows.Forms.GroupBox();
			    this.label2 = new System.Windows.Forms.Label();
			    this.label3 = new System.Windows.Forms.Label();
			    this.txtMemberID = new System.Windows.Forms.TextBox();
			    this.button1 = new System.Windows.Forms.Button();
			    this.lbMemberName = new System.Windows.Forms.Label();
			    this.label4 = new System.Windows.Forms.Label();
			    this.label5 = new System.Windows.Forms.Label();
			    this.label6 = new System.Windows.Forms.Label();
			    this.grpWeberConnection = new System.Windows.Forms.GroupBox();
			    this.txtWeberUser = new System.Windows.Forms.TextBox();
			    this.txtWeberPassword = new System.Windows.Forms.TextBox();
			    this.txtWeberDomain = new System.Windows.Forms.TextBox();
			    this.btnCheckWeberFeed = new System.Windows.Forms.Button();
			    this.lkWeberFeedURL = new System.Windows.Forms.LinkLabel();
			    ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			    this.initWizard.SuspendLayout();
			    this.pagePastSales.SuspendLayout();
			    this.grpPastSales.SuspendLayout();
			    this.xFlowLayoutPanel1.SuspendLayout();
			    this.pageFinalTasks.SuspendLayout();
			    this.pageRestoreFromPortalProgress.SuspendLayout();
			    this.layoutRestoreFromPortal.SuspendLayout();
			    this.pageChooseScenario.SuspendLayout();
			    this.layoutManTypeHelp.SuspendLayout();
			    this.grpManagementType.SuspendLayout();
			    this.layoutManagementType.SuspendLayout();
			    this.pageChooseSource.SuspendLayout();
			    this.xRadioGroupBox1.SuspendLayout();
			    this.layoutChooseDatabase.SuspendLayout();
			    this.pageRestoreType.SuspendLayout();
			    this.grpRestoreOptions.SuspendLayout();
			    this.layoutRestoreOptions.SuspendLayout();
			    this.pageRestoreFromPortalPrecheck.SuspendLayout();
			    this.layoutMovementTicket.SuspendLayout();
			    this.tblsubMovementTicket.SuspendLayout();
			    this.tblSubMovementTicket2.SuspendLayout();
			    this.layoutWait.SuspendLayout();
			    ((System.ComponentModel.ISupportInitialize)(this.picAnimatedWait)).BeginInit();
			    this.pageActivation.SuspendLayout();
			    this.tblMiddle.SuspendLayout();
			    this.pageInitialization.SuspendLayout();
			    this.pageRestoreFromFile.SuspendLayout();
			    this.pageRestoreFromFileProgress.SuspendLayout();
			    this.layoutRestoreFromFileProgress.SuspendLayout();
			    ((System.ComponentModel.ISupportInitialize)(this.picAnimatedLogo)).BeginInit();
			    this.pageSelectDatabase.SuspendLayout();
			    this.layoutOpenImportDb.SuspendLayout();
			    this.pageRoomAssignment.SuspendLayout();
			    this.tableLayoutPanel1.SuspendLayout();
			    this.pageImport.SuspendLayout();
			    this.layoutImportProgress.SuspendLayout();
			    this.pageRestoreFromPortalMovementKeyError.SuspendLayout();
			    this.tableLayoutPanel2.SuspendLayout();
			    this.xWizardWeber2Page.SuspendLayout();
			    this.grpWeberMemberCfg.SuspendLayout();
			    this.grpWeberConnection.SuspendLayout();
			    this.SuspendLayout();
			    // 
			    // initWizard
			    // 
			    this.initWizard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			    this.initWizard.BannerImage = Branding.icon_49x49;
			    this.initWizard.CancelText = "Exit";
			    this.initWizard.Controls.Add(this.pageChooseSource);
			    this.initWizard.Controls.Add(this.pagePastSales);
			    this.initWizard.Controls.Add(this.pageRestoreFromPortalPrecheck);
			    this.initWizard.Controls.Add(this.pageRestoreFromPortalProgress);
			    this.initWizard.Controls.Add(this.pageRestoreFromFileProgress);
			    this.initWizard.Controls.Add(this.pageChooseScenario);
			    this.initWizard.Controls.Add(this.pageSelectDatabase);
			    this.initWizard.Controls.Add(this.pageRoomAssignment);
			    this.initWizard.Controls.Add(this.pageImport);
			    this.initWizard.Controls.Add(this.pageRestoreType);
			    this.initWizard.Controls.Add(this.pageRestoreFromPortalMovementKeyError);
			    this.initWizard.Controls.Add(this.pageFinalTasks);
			    this.initWizard.Controls.Add(this.pageFinish);
			    this.initWizard.Controls.Add(this.pageIntroduction);
			    this.initWizard.Controls.Add(this.pageActivation);
			    this.initWizard.Controls.Add(this.pageInitialization);
			    this.initWizard.Controls.Add(this.pageRestoreFromFile);
			    this.initWizard.Controls.Add(this.xWizardWeber2Page);
			    this.initWizard.Location = new System.Drawing.Point(0, 0);
			    this.initWizard.MarginImage = Branding.side_164x323;
			    this.initWizard.Name = "initWizard";
			    this.initWizard.SelectedPage = this.pageChooseSource;
			    this.initWizard.Size = new System.Drawing.Size(497, 370);
			    this.initWizard.TabIndex = 0;
			    this.initWizard.Cancel += new System.EventHandler(this.InitWizardCancel);
			    this.initWizard.Finish += new System.EventHandler(this.InitWizardFinish);
			    // 
			    // pagePastSales
			    // 
			    this.pagePastSales.Controls.Add(this.grpPastSales);
			    this.pagePastSales.Description = "";
			    this.pagePastSales.Location = new System.Drawing.Point(19, 73);
			    this.pagePastSales.Name = "pagePastSales";
			    this.pagePastSales.NextPage = this.pageFinalTasks;
			    this.pagePastSales.PreviousPage = this.pageChooseScenario;
			    this.pagePastSales.Size = new System.Drawing.Size(459, 237);
			    this.pagePastSales.TabIndex = 1017;
			    this.pagePastSales.Text = "Choose Option for Entering Past Sales";
			    this.pagePastSales.BeforeDisplay += new System.EventHandler(this.PagePastSalesBeforeDisplay);
			    this.pagePastSales.BeforeMoveNext += new Norvedex.Common.UI.Win.XWizardPageEventHandler(this.PagePastSalesBeforeMoveNext);
			    // 
			    // grpPastSales
			    // 
			    this.grpPastSales.AutoSize = true;
			    this.grpPastSales.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.grpPastSales.Columns = 1;
			    this.grpPastSales.Controls.Add(this.xFlowLayoutPanel1);
			    this.grpPastSales.Location = new System.Drawing.Point(39, 12);
			    this.grpPastSales.Name = "grpPastSales";
			    this.grpPastSales.SelectedIndex = -1;
			    this.grpPastSales.SelectedValue = null;
			    this.grpPastSales.Size = new System.Drawing.Size(399, 212);
			    this.grpPastSales.TabIndex = 4;
			    this.grpPastSales.TabStop = false;
			    this.grpPastSales.Text = "How far in the past would you like to be able to enter sales?";
			    // 
			    // xFlowLayoutPanel1
			    // 
			    this.xFlowLayoutPanel1.AutoSize = true;
			    this.xFlowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.xFlowLayoutPanel1.Controls.Add(this.lblPastSales);
			    this.xFlowLayoutPanel1.Controls.Add(this.rb1Month);
			    this.xFlowLayoutPanel1.Controls.Add(this.rb6Months);
			    this.xFlowLayoutPanel1.Controls.Add(this.rb12Months);
			    this.xFlowLayoutPanel1.Controls.Add(this.rb24Months);
			    this.xFlowLayoutPanel1.Controls.Add(this.rb5years);
			    this.xFlowLayoutPanel1.Controls.Add(this.rb7years);
			    this.xFlowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			    this.xFlowLayoutPanel1.Location = new System.Drawing.Point(8, 19);
			    this.xFlowLayoutPanel1.MaximumSize = new System.Drawing.Size(400, 0);
			    this.xFlowLayoutPanel1.Name = "xFlowLayoutPanel1";
			    this.xFlowLayoutPanel1.Size = new System.Drawing.Size(385, 174);
			    this.xFlowLayoutPanel1.TabIndex = 0;
			    // 
			    // lblPastSales
			    // 
			    this.lblPastSales.AutoSize = true;
			    this.lblPastSales.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.lblPastSales.Location = new System.Drawing.Point(3, 0);
			    this.lblPastSales.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			    this.lblPastSales.MinimumSize = new System.Drawing.Size(350, 0);
			    this.lblPastSales.Name = "lblPastSales";
			    this.lblPastSales.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
			    this.lblPastSales.Size = new System.Drawing.Size(379, 31);
			    this.lblPastSales.TabIndex = 7;
			    this.lblPastSales.Text = "You should set this option to 6 months or more only if you plan on entering past " +
			        "reservations or past retail sales.";
			    this.lblPastSales.UseMnemonic = false;
			    this.lblPastSales.UseTransparentPainting = false;
			    // 
			    // rb1Month
			    // 
			    this.rb1Month.AutoSize = true;
			    this.rb1Month.Checked = true;
			    this.rb1Month.Location = new System.Drawing.Point(7, 39);
			    this.rb1Month.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
			    this.rb1Month.Name = "rb1Month";
			    this.rb1Month.Size = new System.Drawing.Size(63, 17);
			    this.rb1Month.TabIndex = 0;
			    this.rb1Month.TabStop = true;
			    this.rb1Month.Text = "1 month";
			    this.rb1Month.UseVisualStyleBackColor = true;
			    // 
			    // rb6Months
			    // 
			    this.rb6Months.AutoSize = true;
			    this.rb6Months.Location = new System.Drawing.Point(7, 62);
			    this.rb6Months.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
			    this.rb6Months.Name = "rb6Months";
			    this.rb6Months.Size = new System.Drawing.Size(68, 17);
			    this.rb6Months.TabIndex = 1;
			    this.rb6Months.Text = "6 months";
			    this.rb6Months.UseVisualStyleBackColor = true;
			    // 
			    // rb12Months
			    // 
			    this.rb12Months.AutoSize = true;
			    this.rb12Months.Location = new System.Drawing.Point(7, 85);
			    this.rb12Months.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
			    this.rb12Months.Name = "rb12Months";
			    this.rb12Months.Size = new System.Drawing.Size(54, 17);
			    this.rb12Months.TabIndex = 2;
			    this.rb12Months.Text = "1 year";
			    this.rb12Months.UseVisualStyleBackColor = true;
			    // 
			    // rb24Months
			    // 
			    this.rb24Months.AutoSize = true;
			    this.rb24Months.Location = new System.Drawing.Point(7, 108);
			    this.rb24Months.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
			    this.rb24Months.Name = "rb24Months";
			    this.rb24Months.Size = new System.Drawing.Size(59, 17);
			    this.rb24Months.TabIndex = 3;
			    this.rb24Months.Text = "2 years";
			    this.rb24Months.UseVisualStyleBackColor = true;
			    // 
			    // rb5years
			    // 
			    this.rb5years.AutoSize = true;
			    this.rb5years.Location = new System.Drawing.Point(7, 131);
			    this.rb5years.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
			    this.rb5years.Name = "rb5years";
			    this.rb5years.Size = new System.Drawing.Size(59, 17);
			    this.rb5years.TabIndex = 4;
			    this.rb5years.Text = "5 years";
			    this.rb5years.UseVisualStyleBackColor = true;
			    // 
			    // rb7years
			    // 
			    this.rb7years.AutoSize = true;
			    this.rb7years.Location = new System.Drawing.Point(7, 154);
			    this.rb7years.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
			    this.rb7years.Name = "rb7years";
			    this.rb7years.Size = new System.Drawing.Size(59, 17);
			    this.rb7years.TabIndex = 5;
			    this.rb7years.Text = "7 years";
			    this.rb7years.UseVisualStyleBackColor = true;
			    // 
			    // pageFinalTasks
			    // 
			    this.pageFinalTasks.AllowCancel = false;
			    this.pageFinalTasks.AllowMoveNext = false;
			    this.pageFinalTasks.AllowMovePrevious = false;
			    this.pageFinalTasks.Controls.Add(this.progressBar1);
			    this.pageFinalTasks.Controls.Add(this.xLabel3);
			    this.pageFinalTasks.Description = "";
			    this.pageFinalTasks.Location = new System.Drawing.Point(19, 73);
			    this.pageFinalTasks.Name = "pageFinalTasks";
			    this.pageFinalTasks.NextPage = this.pageFinish;
			    this.pageFinalTasks.Size = new System.Drawing.Size(459, 237);
			    this.pageFinalTasks.TabIndex = 1019;
			    this.pageFinalTasks.Text = "Performing final tasks";
			    this.pageFinalTasks.AfterDisplay += new System.EventHandler(this.PageFinalTasksAfterDisplay);
			    // 
			    // progressBar1
			    // 
			    this.progressBar1.Location = new System.Drawing.Point(45, 62);
			    this.progressBar1.Name = "progressBar1";
			    this.progressBar1.Size = new System.Drawing.Size(367, 23);
			    this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			    this.progressBar1.TabIndex = 4;
			    // 
			    // xLabel3
			    // 
			    this.xLabel3.AutoSize = true;
			    this.xLabel3.Location = new System.Drawing.Point(42, 34);
			    this.xLabel3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.xLabel3.Name = "xLabel3";
			    this.xLabel3.Size = new System.Drawing.Size(270, 13);
			    this.xLabel3.TabIndex = 3;
			    this.xLabel3.Text = "Please wait while MelleRix GT is finalizing installation";
			    this.xLabel3.UseMnemonic = false;
			    this.xLabel3.UseTransparentPainting = false;
			    // 
			    // pageFinish
			    // 
			    this.pageFinish.AllowCancel = false;
			    this.pageFinish.AllowMovePrevious = false;
			    this.pageFinish.BackColor = System.Drawing.SystemColors.Control;
			    this.pageFinish.FinishText = "Your database has been successfully initialized.";
			    this.pageFinish.Location = new System.Drawing.Point(177, 66);
			    this.pageFinish.Name = "pageFinish";
			    this.pageFinish.PreviousPage = this.pageRestoreFromPortalProgress;
			    this.pageFinish.Size = new System.Drawing.Size(307, 244);
			    this.pageFinish.TabIndex = 1006;
			    this.pageFinish.Text = "Initialization Complete!";
			    this.pageFinish.BeforeDisplay += new System.EventHandler(this.PageFinishBeforeDisplay);
			    // 
			    // pageRestoreFromPortalProgress
			    // 
			    this.pageRestoreFromPortalProgress.AllowCancel = false;
			    this.pageRestoreFromPortalProgress.AllowMoveNext = false;
			    this.pageRestoreFromPortalProgress.AllowMovePrevious = false;
			    this.pageRestoreFromPortalProgress.Controls.Add(this.layoutRestoreFromPortal);
			    this.pageRestoreFromPortalProgress.Description = "";
			    this.pageRestoreFromPortalProgress.Location = new System.Drawing.Point(19, 73);
			    this.pageRestoreFromPortalProgress.Name = "pageRestoreFromPortalProgress";
			    this.pageRestoreFromPortalProgress.NextPage = this.pageFinalTasks;
			    this.pageRestoreFromPortalProgress.PreviousPage = this.pagePastSales;
			    this.pageRestoreFromPortalProgress.Size = new System.Drawing.Size(459, 237);
			    this.pageRestoreFromPortalProgress.TabIndex = 1016;
			    this.pageRestoreFromPortalProgress.Text = "Restoring Backup";
			    this.pageRestoreFromPortalProgress.AfterDisplay += new System.EventHandler(this.PageRestoreFromPortalProgressAfterDisplay);
			    // 
			    // layoutRestoreFromPortal
			    // 
			    this.layoutRestoreFromPortal.ColumnCount = 1;
			    this.layoutRestoreFromPortal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			    this.layoutRestoreFromPortal.Controls.Add(this.progressBarRestoreImport, 0, 5);
			    this.layoutRestoreFromPortal.Controls.Add(this.lblRestoreImport, 0, 4);
			    this.layoutRestoreFromPortal.Controls.Add(this.progressBarRestoreDownload, 0, 2);
			    this.layoutRestoreFromPortal.Controls.Add(this.lblRestoreInstructions, 0, 0);
			    this.layoutRestoreFromPortal.Controls.Add(this.lblRestoreDownload, 0, 1);
			    this.layoutRestoreFromPortal.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.layoutRestoreFromPortal.Location = new System.Drawing.Point(0, 0);
			    this.layoutRestoreFromPortal.Name = "layoutRestoreFromPortal";
			    this.layoutRestoreFromPortal.RowCount = 7;
			    this.layoutRestoreFromPortal.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutRestoreFromPortal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
			    this.layoutRestoreFromPortal.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutRestoreFromPortal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 9F));
			    this.layoutRestoreFromPortal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
			    this.layoutRestoreFromPortal.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutRestoreFromPortal.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutRestoreFromPortal.Size = new System.Drawing.Size(459, 237);
			    this.layoutRestoreFromPortal.TabIndex = 8;
			    // 
			    // progressBarRestoreImport
			    // 
			    this.progressBarRestoreImport.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.progressBarRestoreImport.Location = new System.Drawing.Point(3, 132);
			    this.progressBarRestoreImport.Name = "progressBarRestoreImport";
			    this.progressBarRestoreImport.Size = new System.Drawing.Size(453, 24);
			    this.progressBarRestoreImport.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			    this.progressBarRestoreImport.TabIndex = 1012;
			    // 
			    // lblRestoreImport
			    // 
			    this.lblRestoreImport.AutoSize = true;
			    this.lblRestoreImport.Location = new System.Drawing.Point(0, 113);
			    this.lblRestoreImport.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblRestoreImport.Name = "lblRestoreImport";
			    this.lblRestoreImport.Size = new System.Drawing.Size(37, 13);
			    this.lblRestoreImport.TabIndex = 1011;
			    this.lblRestoreImport.Text = "Phase";
			    this.lblRestoreImport.UseMnemonic = false;
			    this.lblRestoreImport.UseTransparentPainting = false;
			    // 
			    // progressBarRestoreDownload
			    // 
			    this.progressBarRestoreDownload.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.progressBarRestoreDownload.Location = new System.Drawing.Point(3, 78);
			    this.progressBarRestoreDownload.Name = "progressBarRestoreDownload";
			    this.progressBarRestoreDownload.Size = new System.Drawing.Size(453, 23);
			    this.progressBarRestoreDownload.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			    this.progressBarRestoreDownload.TabIndex = 5;
			    // 
			    // lblRestoreInstructions
			    // 
			    this.lblRestoreInstructions.AutoSize = true;
			    this.lblRestoreInstructions.Location = new System.Drawing.Point(0, 0);
			    this.lblRestoreInstructions.Margin = new System.Windows.Forms.Padding(0, 0, 3, 20);
			    this.lblRestoreInstructions.Name = "lblRestoreInstructions";
			    this.lblRestoreInstructions.Size = new System.Drawing.Size(446, 39);
			    this.lblRestoreInstructions.TabIndex = 1010;
			    this.lblRestoreInstructions.Text = resources.GetString("lblRestoreInstructions.Text");
			    this.lblRestoreInstructions.UseMnemonic = false;
			    this.lblRestoreInstructions.UseTransparentPainting = false;
			    // 
			    // lblRestoreDownload
			    // 
			    this.lblRestoreDownload.AutoSize = true;
			    this.lblRestoreDownload.Location = new System.Drawing.Point(0, 59);
			    this.lblRestoreDownload.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblRestoreDownload.Name = "lblRestoreDownload";
			    this.lblRestoreDownload.Size = new System.Drawing.Size(37, 13);
			    this.lblRestoreDownload.TabIndex = 6;
			    this.lblRestoreDownload.Text = "Phase";
			    this.lblRestoreDownload.UseMnemonic = false;
			    this.lblRestoreDownload.UseTransparentPainting = false;
			    // 
			    // pageChooseScenario
			    // 
			    this.pageChooseScenario.Controls.Add(this.layoutManTypeHelp);
			    this.pageChooseScenario.Controls.Add(this.grpManagementType);
			    this.pageChooseScenario.Description = "";
			    this.pageChooseScenario.Location = new System.Drawing.Point(19, 73);
			    this.pageChooseScenario.Name = "pageChooseScenario";
			    this.pageChooseScenario.NextPage = this.pagePastSales;
			    this.pageChooseScenario.PreviousPage = this.pageChooseSource;
			    this.pageChooseScenario.Size = new System.Drawing.Size(459, 237);
			    this.pageChooseScenario.TabIndex = 1012;
			    this.pageChooseScenario.Text = "Choose Room and Rate Management Method";
			    this.pageChooseScenario.BeforeDisplay += new System.EventHandler(this.PageChooseScenarioBeforeDisplay);
			    this.pageChooseScenario.BeforeMoveNext += new Norvedex.Common.UI.Win.XWizardPageEventHandler(this.PageChooseScenarioBeforeMoveNext);
			    // 
			    // layoutManTypeHelp
			    // 
			    this.layoutManTypeHelp.AutoSize = true;
			    this.layoutManTypeHelp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.layoutManTypeHelp.ColumnCount = 1;
			    this.layoutManTypeHelp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			    this.layoutManTypeHelp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			    this.layoutManTypeHelp.Controls.Add(this.linkMgmntOptHelp, 0, 0);
			    this.layoutManTypeHelp.Dock = System.Windows.Forms.DockStyle.Top;
			    this.layoutManTypeHelp.Location = new System.Drawing.Point(0, 0);
			    this.layoutManTypeHelp.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			    this.layoutManTypeHelp.Name = "layoutManTypeHelp";
			    this.layoutManTypeHelp.Padding = new System.Windows.Forms.Padding(25, 0, 14, 0);
			    this.layoutManTypeHelp.RowCount = 1;
			    this.layoutManTypeHelp.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutManTypeHelp.Size = new System.Drawing.Size(459, 42);
			    this.layoutManTypeHelp.TabIndex = 9;
			    // 
			    // linkMgmntOptHelp
			    // 
			    this.linkMgmntOptHelp.AutoSize = true;
			    this.linkMgmntOptHelp.LinkArea = new System.Windows.Forms.LinkArea(186, 10);
			    this.linkMgmntOptHelp.Location = new System.Drawing.Point(28, 0);
			    this.linkMgmntOptHelp.Name = "linkMgmntOptHelp";
			    this.linkMgmntOptHelp.Size = new System.Drawing.Size(414, 42);
			    this.linkMgmntOptHelp.TabIndex = 13;
			    this.linkMgmntOptHelp.TabStop = true;
			    this.linkMgmntOptHelp.Text = resources.GetString("linkMgmntOptHelp.Text");
			    this.linkMgmntOptHelp.UseCompatibleTextRendering = true;
			    this.linkMgmntOptHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkMgmntOptHelpLinkClicked);
			    // 
			    // grpManagementType
			    // 
			    this.grpManagementType.AutoSize = true;
			    this.grpManagementType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.grpManagementType.Columns = 1;
			    this.grpManagementType.Controls.Add(this.layoutManagementType);
			    this.grpManagementType.Location = new System.Drawing.Point(28, 49);
			    this.grpManagementType.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			    this.grpManagementType.Name = "grpManagementType";
			    this.grpManagementType.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
			    this.grpManagementType.SelectedIndex = -1;
			    this.grpManagementType.SelectedValue = null;
			    this.grpManagementType.Size = new System.Drawing.Size(414, 176);
			    this.grpManagementType.TabIndex = 3;
			    this.grpManagementType.TabStop = false;
			    this.grpManagementType.Text = "Choose the appropriate rate management method below";
			    // 
			    // layoutManagementType
			    // 
			    this.layoutManagementType.AutoSize = true;
			    this.layoutManagementType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.layoutManagementType.Controls.Add(this.rbScenario1);
			    this.layoutManagementType.Controls.Add(this.lblScenario1);
			    this.layoutManagementType.Controls.Add(this.rbScenario2);
			    this.layoutManagementType.Controls.Add(this.lblScenario2);
			    this.layoutManagementType.Controls.Add(this.rbScenario3);
			    this.layoutManagementType.Controls.Add(this.lblScenario3);
			    this.layoutManagementType.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			    this.layoutManagementType.Location = new System.Drawing.Point(8, 19);
			    this.layoutManagementType.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			    this.layoutManagementType.MaximumSize = new System.Drawing.Size(400, 0);
			    this.layoutManagementType.Name = "layoutManagementType";
			    this.layoutManagementType.Size = new System.Drawing.Size(400, 144);
			    this.layoutManagementType.TabIndex = 0;
			    // 
			    // rbScenario1
			    // 
			    this.rbScenario1.AutoSize = true;
			    this.rbScenario1.Checked = true;
			    this.rbScenario1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.rbScenario1.Location = new System.Drawing.Point(3, 0);
			    this.rbScenario1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			    this.rbScenario1.Name = "rbScenario1";
			    this.rbScenario1.Size = new System.Drawing.Size(325, 17);
			    this.rbScenario1.TabIndex = 0;
			    this.rbScenario1.TabStop = true;
			    this.rbScenario1.Text = "Manage room attributes and rates by individual room ";
			    this.rbScenario1.UseVisualStyleBackColor = true;
			    // 
			    // lblScenario1
			    // 
			    this.lblScenario1.AutoSize = true;
			    this.lblScenario1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.lblScenario1.Location = new System.Drawing.Point(3, 17);
			    this.lblScenario1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			    this.lblScenario1.MinimumSize = new System.Drawing.Size(350, 0);
			    this.lblScenario1.Name = "lblScenario1";
			    this.lblScenario1.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
			    this.lblScenario1.Size = new System.Drawing.Size(376, 26);
			    this.lblScenario1.TabIndex = 5;
			    this.lblScenario1.Text = "This is the best option for small B&Bs and inns that have unique rooms and differ" +
			        "ent rates for each room.";
			    this.lblScenario1.UseMnemonic = false;
			    this.lblScenario1.UseTransparentPainting = false;
			    // 
			    // rbScenario2
			    // 
			    this.rbScenario2.AutoSize = true;
			    this.rbScenario2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.rbScenario2.Location = new System.Drawing.Point(3, 48);
			    this.rbScenario2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			    this.rbScenario2.Name = "rbScenario2";
			    this.rbScenario2.Size = new System.Drawing.Size(401, 17);
			    this.rbScenario2.TabIndex = 1;
			    this.rbScenario2.Text = "Manage room attributes by individual room and rates by room type ";
			    this.rbScenario2.UseVisualStyleBackColor = true;
			    // 
			    // lblScenario2
			    // 
			    this.lblScenario2.AutoSize = true;
			    this.lblScenario2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.lblScenario2.Location = new System.Drawing.Point(3, 65);
			    this.lblScenario2.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			    this.lblScenario2.MinimumSize = new System.Drawing.Size(350, 0);
			    this.lblScenario2.Name = "lblScenario2";
			    this.lblScenario2.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
			    this.lblScenario2.Size = new System.Drawing.Size(390, 26);
			    this.lblScenario2.TabIndex = 6;
			    this.lblScenario2.Text = "This is the best option for larger B&Bs, inns, and small hotels that have unique " +
			        "rooms and identical rates for some or all rooms.";
			    this.lblScenario2.UseMnemonic = false;
			    this.lblScenario2.UseTransparentPainting = false;
			    // 
			    // rbScenario3
			    // 
			    this.rbScenario3.AutoSize = true;
			    this.rbScenario3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.rbScenario3.Location = new System.Drawing.Point(3, 96);
			    this.rbScenario3.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			    this.rbScenario3.Name = "rbScenario3";
			    this.rbScenario3.Size = new System.Drawing.Size(291, 17);
			    this.rbScenario3.TabIndex = 2;
			    this.rbScenario3.Text = "Manage room attributes and rates by room type";
			    this.rbScenario3.UseVisualStyleBackColor = true;
			    // 
			    // lblScenario3
			    // 
			    this.lblScenario3.AutoSize = true;
			    this.lblScenario3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.lblScenario3.Location = new System.Drawing.Point(3, 113);
			    this.lblScenario3.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			    this.lblScenario3.MinimumSize = new System.Drawing.Size(350, 0);
			    this.lblScenario3.Name = "lblScenario3";
			    this.lblScenario3.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
			    this.lblScenario3.Size = new System.Drawing.Size(393, 26);
			    this.lblScenario3.TabIndex = 7;
			    this.lblScenario3.Text = "This is the best option for larger hotels that do not have unique rooms and that " +
			        "have identical rates for some or all rooms.";
			    this.lblScenario3.UseMnemonic = false;
			    this.lblScenario3.UseTransparentPainting = false;
			    // 
			    // pageChooseSource
			    // 
			    this.pageChooseSource.Controls.Add(this.xRadioGroupBox1);
			    this.pageChooseSource.Description = "";
			    this.pageChooseSource.Location = new System.Drawing.Point(19, 73);
			    this.pageChooseSource.Name = "pageChooseSource";
			    this.pageChooseSource.NextPage = this.xWizardWeber2Page;
			    this.pageChooseSource.PreviousPage = this.pageChooseScenario;
			    this.pageChooseSource.Size = new System.Drawing.Size(459, 237);
			    this.pageChooseSource.TabIndex = 1009;
			    this.pageChooseSource.Text = "Choose Database";
			    this.pageChooseSource.BeforeDisplay += new System.EventHandler(this.PageChooseSourceBeforeDisplay);
			    this.pageChooseSource.BeforeMoveNext += new Norvedex.Common.UI.Win.XWizardPageEventHandler(this.PageChooseSourceBeforeMoveNext);
			    // 
			    // xRadioGroupBox1
			    // 
			    this.xRadioGroupBox1.AutoSize = true;
			    this.xRadioGroupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.xRadioGroupBox1.Columns = 1;
			    this.xRadioGroupBox1.Controls.Add(this.layoutChooseDatabase);
			    this.xRadioGroupBox1.Location = new System.Drawing.Point(52, 3);
			    this.xRadioGroupBox1.Name = "xRadioGroupBox1";
			    this.xRadioGroupBox1.SelectedIndex = -1;
			    this.xRadioGroupBox1.SelectedValue = null;
			    this.xRadioGroupBox1.Size = new System.Drawing.Size(368, 201);
			    this.xRadioGroupBox1.TabIndex = 3;
			    this.xRadioGroupBox1.TabStop = false;
			    this.xRadioGroupBox1.Text = "Which database would you like to use?";
			    // 
			    // layoutChooseDatabase
			    // 
			    this.layoutChooseDatabase.AutoSize = true;
			    this.layoutChooseDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.layoutChooseDatabase.Controls.Add(this.rbImportDatabase);
			    this.layoutChooseDatabase.Controls.Add(this.rbUseBlank);
			    this.layoutChooseDatabase.Controls.Add(this.rbUseDemoDatabase);
			    this.layoutChooseDatabase.Controls.Add(this.lblDemoCaution);
			    this.layoutChooseDatabase.Controls.Add(this.rbRestoreBackup);
			    this.layoutChooseDatabase.Controls.Add(this.lblRestoreLocal);
			    this.layoutChooseDatabase.Controls.Add(this.xrbImportWeber2);
			    this.layoutChooseDatabase.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			    this.layoutChooseDatabase.Location = new System.Drawing.Point(6, 19);
			    this.layoutChooseDatabase.Name = "layoutChooseDatabase";
			    this.layoutChooseDatabase.Size = new System.Drawing.Size(356, 163);
			    this.layoutChooseDatabase.TabIndex = 0;
			    // 
			    // rbImportDatabase
			    // 
			    this.rbImportDatabase.AutoSize = true;
			    this.rbImportDatabase.Checked = true;
			    this.rbImportDatabase.Location = new System.Drawing.Point(3, 3);
			    this.rbImportDatabase.Name = "rbImportDatabase";
			    this.rbImportDatabase.Size = new System.Drawing.Size(341, 17);
			    this.rbImportDatabase.TabIndex = 0;
			    this.rbImportDatabase.TabStop = true;
			    this.rbImportDatabase.Text = "Import from MelleRix Desktop, Guest Tracker 3.5, or RezStream";
			    this.rbImportDatabase.UseVisualStyleBackColor = true;
			    this.rbImportDatabase.CheckedChanged += new System.EventHandler(this.RbImportDatabaseCheckedChanged);
			    // 
			    // rbUseBlank
			    // 
			    this.rbUseBlank.AutoSize = true;
			    this.rbUseBlank.Location = new System.Drawing.Point(3, 26);
			    this.rbUseBlank.Name = "rbUseBlank";
			    this.rbUseBlank.Size = new System.Drawing.Size(122, 17);
			    this.rbUseBlank.TabIndex = 1;
			    this.rbUseBlank.Text = "Use empty database";
			    this.rbUseBlank.UseVisualStyleBackColor = true;
			    // 
			    // rbUseDemoDatabase
			    // 
			    this.rbUseDemoDatabase.AutoSize = true;
			    this.rbUseDemoDatabase.Location = new System.Drawing.Point(3, 49);
			    this.rbUseDemoDatabase.Name = "rbUseDemoDatabase";
			    this.rbUseDemoDatabase.Size = new System.Drawing.Size(120, 17);
			    this.rbUseDemoDatabase.TabIndex = 2;
			    this.rbUseDemoDatabase.Text = "Use demo database";
			    this.rbUseDemoDatabase.UseVisualStyleBackColor = true;
			    // 
			    // lblDemoCaution
			    // 
			    this.lblDemoCaution.Location = new System.Drawing.Point(25, 69);
			    this.lblDemoCaution.Margin = new System.Windows.Forms.Padding(25, 0, 3, 0);
			    this.lblDemoCaution.Name = "lblDemoCaution";
			    this.lblDemoCaution.Size = new System.Drawing.Size(316, 30);
			    this.lblDemoCaution.TabIndex = 7;
			    this.lblDemoCaution.Text = "CAUTION: demo databases cannot be unlocked.  Only choose this option if you want" +
			        " to preview the software with demo data.";
			    this.lblDemoCaution.UseMnemonic = false;
			    this.lblDemoCaution.UseTransparentPainting = false;
			    // 
			    // rbRestoreBackup
			    // 
			    this.rbRestoreBackup.AutoSize = true;
			    this.rbRestoreBackup.Location = new System.Drawing.Point(3, 102);
			    this.rbRestoreBackup.Name = "rbRestoreBackup";
			    this.rbRestoreBackup.Size = new System.Drawing.Size(104, 17);
			    this.rbRestoreBackup.TabIndex = 3;
			    this.rbRestoreBackup.Text = "Restore from File";
			    this.rbRestoreBackup.UseVisualStyleBackColor = true;
			    // 
			    // lblRestoreLocal
			    // 
			    this.lblRestoreLocal.AutoSize = true;
			    this.lblRestoreLocal.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.lblRestoreLocal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.lblRestoreLocal.Location = new System.Drawing.Point(3, 122);
			    this.lblRestoreLocal.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			    this.lblRestoreLocal.MinimumSize = new System.Drawing.Size(350, 0);
			    this.lblRestoreLocal.Name = "lblRestoreLocal";
			    this.lblRestoreLocal.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
			    this.lblRestoreLocal.Size = new System.Drawing.Size(350, 13);
			    this.lblRestoreLocal.TabIndex = 4;
			    this.lblRestoreLocal.Text = "Explanation dynamically assigned in constructor";
			    this.lblRestoreLocal.UseMnemonic = false;
			    this.lblRestoreLocal.UseTransparentPainting = false;
			    // 
			    // xrbImportWeber2
			    // 
			    this.xrbImportWeber2.AutoSize = true;
			    this.xrbImportWeber2.Location = new System.Drawing.Point(3, 143);
			    this.xrbImportWeber2.Name = "xrbImportWeber2";
			    this.xrbImportWeber2.Size = new System.Drawing.Size(118, 17);
			    this.xrbImportWeber2.TabIndex = 8;
			    this.xrbImportWeber2.TabStop = true;
			    this.xrbImportWeber2.Text = "Import from Weber2";
			    this.xrbImportWeber2.UseVisualStyleBackColor = true;
			    this.xrbImportWeber2.Visible = false;
			    // 
			    // pageRestoreType
			    // 
			    this.pageRestoreType.Controls.Add(this.grpRestoreOptions);
			    this.pageRestoreType.Description = "";
			    this.pageRestoreType.Location = new System.Drawing.Point(19, 73);
			    this.pageRestoreType.Name = "pageRestoreType";
			    this.pageRestoreType.NextPage = this.pageRestoreFromPortalPrecheck;
			    this.pageRestoreType.PreviousPage = this.xWizardWeber2Page;
			    this.pageRestoreType.Size = new System.Drawing.Size(459, 237);
			    this.pageRestoreType.TabIndex = 1013;
			    this.pageRestoreType.Text = "Choose Backup To Restore";
			    this.pageRestoreType.BeforeMoveNext += new Norvedex.Common.UI.Win.XWizardPageEventHandler(this.PageRestoreTypeBeforeMoveNext);
			    // 
			    // grpRestoreOptions
			    // 
			    this.grpRestoreOptions.AutoSize = true;
			    this.grpRestoreOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.grpRestoreOptions.Columns = 1;
			    this.grpRestoreOptions.Controls.Add(this.layoutRestoreOptions);
			    this.grpRestoreOptions.Location = new System.Drawing.Point(31, 13);
			    this.grpRestoreOptions.Name = "grpRestoreOptions";
			    this.grpRestoreOptions.SelectedIndex = -1;
			    this.grpRestoreOptions.SelectedValue = null;
			    this.grpRestoreOptions.Size = new System.Drawing.Size(374, 102);
			    this.grpRestoreOptions.TabIndex = 4;
			    this.grpRestoreOptions.TabStop = false;
			    this.grpRestoreOptions.Text = "What backup database would you like to use?";
			    // 
			    // layoutRestoreOptions
			    // 
			    this.layoutRestoreOptions.AutoSize = true;
			    this.layoutRestoreOptions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.layoutRestoreOptions.Controls.Add(this.rbRestoreLocal);
			    this.layoutRestoreOptions.Controls.Add(this.rbRestorePortal);
			    this.layoutRestoreOptions.Controls.Add(this.lblRestorePortal);
			    this.layoutRestoreOptions.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			    this.layoutRestoreOptions.Location = new System.Drawing.Point(12, 19);
			    this.layoutRestoreOptions.Name = "layoutRestoreOptions";
			    this.layoutRestoreOptions.Size = new System.Drawing.Size(356, 64);
			    this.layoutRestoreOptions.TabIndex = 0;
			    // 
			    // rbRestoreLocal
			    // 
			    this.rbRestoreLocal.AutoSize = true;
			    this.rbRestoreLocal.Checked = true;
			    this.rbRestoreLocal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.rbRestoreLocal.Location = new System.Drawing.Point(3, 3);
			    this.rbRestoreLocal.Name = "rbRestoreLocal";
			    this.rbRestoreLocal.Size = new System.Drawing.Size(102, 17);
			    this.rbRestoreLocal.TabIndex = 2;
			    this.rbRestoreLocal.TabStop = true;
			    this.rbRestoreLocal.Text = "Local backup";
			    this.rbRestoreLocal.UseVisualStyleBackColor = true;
			    // 
			    // rbRestorePortal
			    // 
			    this.rbRestorePortal.AutoSize = true;
			    this.rbRestorePortal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.rbRestorePortal.Location = new System.Drawing.Point(3, 26);
			    this.rbRestorePortal.Name = "rbRestorePortal";
			    this.rbRestorePortal.Size = new System.Drawing.Size(178, 17);
			    this.rbRestorePortal.TabIndex = 3;
			    this.rbRestorePortal.Text = "MelleRix Server backup";
			    this.rbRestorePortal.UseVisualStyleBackColor = true;
			    // 
			    // lblRestorePortal
			    // 
			    this.lblRestorePortal.AutoSize = true;
			    this.lblRestorePortal.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.lblRestorePortal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.lblRestorePortal.Location = new System.Drawing.Point(3, 46);
			    this.lblRestorePortal.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			    this.lblRestorePortal.MinimumSize = new System.Drawing.Size(350, 0);
			    this.lblRestorePortal.Name = "lblRestorePortal";
			    this.lblRestorePortal.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
			    this.lblRestorePortal.Size = new System.Drawing.Size(350, 13);
			    this.lblRestorePortal.TabIndex = 5;
			    this.lblRestorePortal.Text = "Explanation dynamically assigned in constructor";
			    this.lblRestorePortal.UseMnemonic = false;
			    this.lblRestorePortal.UseTransparentPainting = false;
			    // 
			    // pageRestoreFromPortalPrecheck
			    // 
			    this.pageRestoreFromPortalPrecheck.Controls.Add(this.layoutMovementTicket);
			    this.pageRestoreFromPortalPrecheck.Controls.Add(this.layoutWait);
			    this.pageRestoreFromPortalPrecheck.Controls.Add(this.lblPrecheckComputerStatus);
			    this.pageRestoreFromPortalPrecheck.Controls.Add(this.lblPrecheckComputerColon);
			    this.pageRestoreFromPortalPrecheck.Controls.Add(this.lblPrecheckBackupColon);
			    this.pageRestoreFromPortalPrecheck.Controls.Add(this.lblPrecheckComputer);
			    this.pageRestoreFromPortalPrecheck.Controls.Add(this.lblPrecheckheader);
			    this.pageRestoreFromPortalPrecheck.Controls.Add(this.lblPrecheckBackupStatus);
			    this.pageRestoreFromPortalPrecheck.Controls.Add(this.lblPrecheckBackup);
			    this.pageRestoreFromPortalPrecheck.Description = "";
			    this.pageRestoreFromPortalPrecheck.Location = new System.Drawing.Point(19, 73);
			    this.pageRestoreFromPortalPrecheck.Name = "pageRestoreFromPortalPrecheck";
			    this.pageRestoreFromPortalPrecheck.NextPage = this.pageChooseSource;
			    this.pageRestoreFromPortalPrecheck.PreviousPage = this.pageActivation;
			    this.pageRestoreFromPortalPrecheck.Size = new System.Drawing.Size(459, 237);
			    this.pageRestoreFromPortalPrecheck.TabIndex = 1020;
			    this.pageRestoreFromPortalPrecheck.Text = "Checking for Data on Portal";
			    this.pageRestoreFromPortalPrecheck.AfterDisplay += new System.EventHandler(this.PageRestoreFromPortalPrecheckAfterDisplay);
			    this.pageRestoreFromPortalPrecheck.BeforeMoveNext += new Norvedex.Common.UI.Win.XWizardPageEventHandler(this.PageRestoreFromPortalPrecheckBeforeMoveNext);
			    // 
			    // layoutMovementTicket
			    // 
			    this.layoutMovementTicket.ColumnCount = 1;
			    this.layoutMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			    this.layoutMovementTicket.Controls.Add(this.tblsubMovementTicket, 0, 2);
			    this.layoutMovementTicket.Controls.Add(this.lblMoving, 0, 0);
			    this.layoutMovementTicket.Controls.Add(this.lblBadTicket, 0, 3);
			    this.layoutMovementTicket.Controls.Add(this.tblSubMovementTicket2, 0, 1);
			    this.layoutMovementTicket.Location = new System.Drawing.Point(28, 90);
			    this.layoutMovementTicket.Name = "layoutMovementTicket";
			    this.layoutMovementTicket.RowCount = 5;
			    this.layoutMovementTicket.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			    this.layoutMovementTicket.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
			    this.layoutMovementTicket.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			    this.layoutMovementTicket.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			    this.layoutMovementTicket.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			    this.layoutMovementTicket.Size = new System.Drawing.Size(408, 171);
			    this.layoutMovementTicket.TabIndex = 6;
			    this.layoutMovementTicket.Visible = false;
			    // 
			    // tblsubMovementTicket
			    // 
			    this.tblsubMovementTicket.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			        | System.Windows.Forms.AnchorStyles.Left) 
			        | System.Windows.Forms.AnchorStyles.Right)));
			    this.tblsubMovementTicket.AutoSize = true;
			    this.tblsubMovementTicket.ColumnCount = 10;
			    this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblsubMovementTicket.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblsubMovementTicket.Controls.Add(this.txtMoveKeyPart5, 8, 0);
			    this.tblsubMovementTicket.Controls.Add(this.lblMDash4, 7, 0);
			    this.tblsubMovementTicket.Controls.Add(this.txtMoveKeyPart4, 6, 0);
			    this.tblsubMovementTicket.Controls.Add(this.lblMDash3, 5, 0);
			    this.tblsubMovementTicket.Controls.Add(this.txtMoveKeyPart3, 4, 0);
			    this.tblsubMovementTicket.Controls.Add(this.lblMDash2, 3, 0);
			    this.tblsubMovementTicket.Controls.Add(this.txtMoveKeyPart2, 2, 0);
			    this.tblsubMovementTicket.Controls.Add(this.lblMDash1, 1, 0);
			    this.tblsubMovementTicket.Controls.Add(this.txtMoveKeyPart1, 0, 0);
			    this.tblsubMovementTicket.Location = new System.Drawing.Point(3, 87);
			    this.tblsubMovementTicket.Name = "tblsubMovementTicket";
			    this.tblsubMovementTicket.Padding = new System.Windows.Forms.Padding(8);
			    this.tblsubMovementTicket.RowCount = 1;
			    this.tblsubMovementTicket.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.tblsubMovementTicket.Size = new System.Drawing.Size(402, 34);
			    this.tblsubMovementTicket.TabIndex = 1;
			    // 
			    // txtMoveKeyPart5
			    // 
			    this.txtMoveKeyPart5.AllowPromptAsInput = false;
			    this.txtMoveKeyPart5.AsciiOnly = true;
			    this.txtMoveKeyPart5.BeepOnError = true;
			    this.txtMoveKeyPart5.Dock = System.Windows.Forms.DockStyle.Top;
			    this.txtMoveKeyPart5.HidePromptOnLeave = true;
			    this.txtMoveKeyPart5.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			    this.txtMoveKeyPart5.Location = new System.Drawing.Point(299, 11);
			    this.txtMoveKeyPart5.Mask = ">AAAAA";
			    this.txtMoveKeyPart5.Name = "txtMoveKeyPart5";
			    this.txtMoveKeyPart5.PromptChar = ' ';
			    this.txtMoveKeyPart5.Size = new System.Drawing.Size(50, 20);
			    this.txtMoveKeyPart5.TabIndex = 4;
			    this.txtMoveKeyPart5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtMoveKeyPart5), true);
			    // 
			    // lblMDash4
			    // 
			    this.lblMDash4.Location = new System.Drawing.Point(280, 8);
			    this.lblMDash4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblMDash4.Name = "lblMDash4";
			    this.lblMDash4.Size = new System.Drawing.Size(13, 20);
			    this.lblMDash4.TabIndex = 5;
			    this.lblMDash4.Text = "-";
			    this.lblMDash4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			    this.lblMDash4.UseMnemonic = false;
			    this.lblMDash4.UseTransparentPainting = false;
			    // 
			    // txtMoveKeyPart4
			    // 
			    this.txtMoveKeyPart4.AllowPromptAsInput = false;
			    this.txtMoveKeyPart4.AsciiOnly = true;
			    this.txtMoveKeyPart4.BeepOnError = true;
			    this.txtMoveKeyPart4.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.txtMoveKeyPart4.HidePromptOnLeave = true;
			    this.txtMoveKeyPart4.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			    this.txtMoveKeyPart4.Location = new System.Drawing.Point(227, 11);
			    this.txtMoveKeyPart4.Mask = ">AAAAA";
			    this.txtMoveKeyPart4.Name = "txtMoveKeyPart4";
			    this.txtMoveKeyPart4.PromptChar = ' ';
			    this.txtMoveKeyPart4.Size = new System.Drawing.Size(50, 20);
			    this.txtMoveKeyPart4.TabIndex = 3;
			    this.txtMoveKeyPart4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtMoveKeyPart4), true);
			    // 
			    // lblMDash3
			    // 
			    this.lblMDash3.Location = new System.Drawing.Point(208, 8);
			    this.lblMDash3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblMDash3.Name = "lblMDash3";
			    this.lblMDash3.Size = new System.Drawing.Size(13, 20);
			    this.lblMDash3.TabIndex = 6;
			    this.lblMDash3.Text = "-";
			    this.lblMDash3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			    this.lblMDash3.UseMnemonic = false;
			    this.lblMDash3.UseTransparentPainting = false;
			    // 
			    // txtMoveKeyPart3
			    // 
			    this.txtMoveKeyPart3.AllowPromptAsInput = false;
			    this.txtMoveKeyPart3.AsciiOnly = true;
			    this.txtMoveKeyPart3.BeepOnError = true;
			    this.txtMoveKeyPart3.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.txtMoveKeyPart3.HidePromptOnLeave = true;
			    this.txtMoveKeyPart3.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			    this.txtMoveKeyPart3.Location = new System.Drawing.Point(155, 11);
			    this.txtMoveKeyPart3.Mask = ">AAAAA";
			    this.txtMoveKeyPart3.Name = "txtMoveKeyPart3";
			    this.txtMoveKeyPart3.PromptChar = ' ';
			    this.txtMoveKeyPart3.Size = new System.Drawing.Size(50, 20);
			    this.txtMoveKeyPart3.TabIndex = 2;
			    this.txtMoveKeyPart3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtMoveKeyPart3), true);
			    // 
			    // lblMDash2
			    // 
			    this.lblMDash2.Location = new System.Drawing.Point(136, 8);
			    this.lblMDash2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblMDash2.Name = "lblMDash2";
			    this.lblMDash2.Size = new System.Drawing.Size(13, 20);
			    this.lblMDash2.TabIndex = 7;
			    this.lblMDash2.Text = "-";
			    this.lblMDash2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			    this.lblMDash2.UseMnemonic = false;
			    this.lblMDash2.UseTransparentPainting = false;
			    // 
			    // txtMoveKeyPart2
			    // 
			    this.txtMoveKeyPart2.AllowPromptAsInput = false;
			    this.txtMoveKeyPart2.AsciiOnly = true;
			    this.txtMoveKeyPart2.BeepOnError = true;
			    this.txtMoveKeyPart2.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.txtMoveKeyPart2.HidePromptOnLeave = true;
			    this.txtMoveKeyPart2.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			    this.txtMoveKeyPart2.Location = new System.Drawing.Point(83, 11);
			    this.txtMoveKeyPart2.Mask = ">AAAAA";
			    this.txtMoveKeyPart2.Name = "txtMoveKeyPart2";
			    this.txtMoveKeyPart2.PromptChar = ' ';
			    this.txtMoveKeyPart2.Size = new System.Drawing.Size(50, 20);
			    this.txtMoveKeyPart2.TabIndex = 1;
			    this.txtMoveKeyPart2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtMoveKeyPart2), true);
			    // 
			    // lblMDash1
			    // 
			    this.lblMDash1.Location = new System.Drawing.Point(64, 8);
			    this.lblMDash1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblMDash1.Name = "lblMDash1";
			    this.lblMDash1.Size = new System.Drawing.Size(13, 20);
			    this.lblMDash1.TabIndex = 8;
			    this.lblMDash1.Text = "-";
			    this.lblMDash1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			    this.lblMDash1.UseMnemonic = false;
			    this.lblMDash1.UseTransparentPainting = false;
			    // 
			    // txtMoveKeyPart1
			    // 
			    this.txtMoveKeyPart1.AllowPromptAsInput = false;
			    this.txtMoveKeyPart1.AsciiOnly = true;
			    this.txtMoveKeyPart1.BeepOnError = true;
			    this.txtMoveKeyPart1.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.txtMoveKeyPart1.HidePromptOnLeave = true;
			    this.txtMoveKeyPart1.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			    this.txtMoveKeyPart1.Location = new System.Drawing.Point(11, 11);
			    this.txtMoveKeyPart1.Mask = ">AAAAA";
			    this.txtMoveKeyPart1.Name = "txtMoveKeyPart1";
			    this.txtMoveKeyPart1.PromptChar = ' ';
			    this.txtMoveKeyPart1.Size = new System.Drawing.Size(50, 20);
			    this.txtMoveKeyPart1.TabIndex = 0;
			    this.txtMoveKeyPart1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtMoveKeyPart1), true);
			    this.txtMoveKeyPart1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtMoveKeyPart1KeyDown);
			    // 
			    // lblMoving
			    // 
			    this.lblMoving.AutoSize = true;
			    this.lblMoving.Location = new System.Drawing.Point(3, 0);
			    this.lblMoving.Name = "lblMoving";
			    this.lblMoving.Size = new System.Drawing.Size(398, 52);
			    this.lblMoving.TabIndex = 0;
			    this.lblMoving.Text = resources.GetString("lblMoving.Text");
			    // 
			    // lblBadTicket
			    // 
			    this.lblBadTicket.AutoSize = true;
			    this.lblBadTicket.ForeColor = System.Drawing.Color.Red;
			    this.lblBadTicket.Location = new System.Drawing.Point(3, 124);
			    this.lblBadTicket.Name = "lblBadTicket";
			    this.lblBadTicket.Size = new System.Drawing.Size(210, 13);
			    this.lblBadTicket.TabIndex = 2;
			    this.lblBadTicket.Text = "Movement ticket is invalid or not accepted.";
			    this.lblBadTicket.Visible = false;
			    // 
			    // tblSubMovementTicket2
			    // 
			    this.tblSubMovementTicket2.ColumnCount = 2;
			    this.tblSubMovementTicket2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			    this.tblSubMovementTicket2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			    this.tblSubMovementTicket2.Controls.Add(this.lblEnterDatabaseMoveCode, 0, 0);
			    this.tblSubMovementTicket2.Controls.Add(this.linkGenerateDatabaseMoveCode, 1, 0);
			    this.tblSubMovementTicket2.Location = new System.Drawing.Point(3, 63);
			    this.tblSubMovementTicket2.Name = "tblSubMovementTicket2";
			    this.tblSubMovementTicket2.RowCount = 1;
			    this.tblSubMovementTicket2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			    this.tblSubMovementTicket2.Size = new System.Drawing.Size(402, 18);
			    this.tblSubMovementTicket2.TabIndex = 3;
			    // 
			    // lblEnterDatabaseMoveCode
			    // 
			    this.lblEnterDatabaseMoveCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			    this.lblEnterDatabaseMoveCode.AutoSize = true;
			    this.lblEnterDatabaseMoveCode.Location = new System.Drawing.Point(3, 5);
			    this.lblEnterDatabaseMoveCode.Name = "lblEnterDatabaseMoveCode";
			    this.lblEnterDatabaseMoveCode.Size = new System.Drawing.Size(142, 13);
			    this.lblEnterDatabaseMoveCode.TabIndex = 0;
			    this.lblEnterDatabaseMoveCode.Text = "Enter Database Move Code:";
			    // 
			    // linkGenerateDatabaseMoveCode
			    // 
			    this.linkGenerateDatabaseMoveCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			    this.linkGenerateDatabaseMoveCode.AutoSize = true;
			    this.linkGenerateDatabaseMoveCode.Location = new System.Drawing.Point(268, 5);
			    this.linkGenerateDatabaseMoveCode.Name = "linkGenerateDatabaseMoveCode";
			    this.linkGenerateDatabaseMoveCode.Size = new System.Drawing.Size(131, 13);
			    this.linkGenerateDatabaseMoveCode.TabIndex = 1;
			    this.linkGenerateDatabaseMoveCode.TabStop = true;
			    this.linkGenerateDatabaseMoveCode.Text = "Get Database Move Code";
			    this.linkGenerateDatabaseMoveCode.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkGenerateDatabaseMoveCodeLinkClicked);
			    // 
			    // layoutWait
			    // 
			    this.layoutWait.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.layoutWait.Controls.Add(this.picAnimatedWait);
			    this.layoutWait.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			    this.layoutWait.Location = new System.Drawing.Point(28, 89);
			    this.layoutWait.Name = "layoutWait";
			    this.layoutWait.Size = new System.Drawing.Size(408, 145);
			    this.layoutWait.TabIndex = 8;
			    // 
			    // picAnimatedWait
			    // 
			    this.picAnimatedWait.BackColor = System.Drawing.Color.White;
			    this.picAnimatedWait.Image = Branding.icon_69x60_anim;
			    this.picAnimatedWait.Location = new System.Drawing.Point(169, 15);
			    this.picAnimatedWait.Margin = new System.Windows.Forms.Padding(169, 15, 3, 3);
			    this.picAnimatedWait.Name = "picAnimatedWait";
			    this.picAnimatedWait.Size = new System.Drawing.Size(69, 60);
			    this.picAnimatedWait.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			    this.picAnimatedWait.TabIndex = 5;
			    this.picAnimatedWait.TabStop = false;
			    // 
			    // lblPrecheckComputerStatus
			    // 
			    this.lblPrecheckComputerStatus.Location = new System.Drawing.Point(181, 66);
			    this.lblPrecheckComputerStatus.Name = "lblPrecheckComputerStatus";
			    this.lblPrecheckComputerStatus.Size = new System.Drawing.Size(252, 33);
			    this.lblPrecheckComputerStatus.TabIndex = 5;
			    this.lblPrecheckComputerStatus.Text = "Done";
			    // 
			    // lblPrecheckComputerColon
			    // 
			    this.lblPrecheckComputerColon.AutoEllipsis = true;
			    this.lblPrecheckComputerColon.AutoSize = true;
			    this.lblPrecheckComputerColon.Location = new System.Drawing.Point(164, 66);
			    this.lblPrecheckComputerColon.Name = "lblPrecheckComputerColon";
			    this.lblPrecheckComputerColon.Size = new System.Drawing.Size(10, 13);
			    this.lblPrecheckComputerColon.TabIndex = 4;
			    this.lblPrecheckComputerColon.Text = ":";
			    // 
			    // lblPrecheckBackupColon
			    // 
			    this.lblPrecheckBackupColon.AutoEllipsis = true;
			    this.lblPrecheckBackupColon.AutoSize = true;
			    this.lblPrecheckBackupColon.Location = new System.Drawing.Point(165, 45);
			    this.lblPrecheckBackupColon.Name = "lblPrecheckBackupColon";
			    this.lblPrecheckBackupColon.Size = new System.Drawing.Size(10, 13);
			    this.lblPrecheckBackupColon.TabIndex = 3;
			    this.lblPrecheckBackupColon.Text = ":";
			    // 
			    // lblPrecheckComputer
			    // 
			    this.lblPrecheckComputer.AutoSize = true;
			    this.lblPrecheckComputer.Location = new System.Drawing.Point(26, 66);
			    this.lblPrecheckComputer.Name = "lblPrecheckComputer";
			    this.lblPrecheckComputer.Size = new System.Drawing.Size(133, 13);
			    this.lblPrecheckComputer.TabIndex = 2;
			    this.lblPrecheckComputer.Text = "Checking Computer Status";
			    // 
			    // lblPrecheckheader
			    // 
			    this.lblPrecheckheader.Location = new System.Drawing.Point(25, 0);
			    this.lblPrecheckheader.Name = "lblPrecheckheader";
			    this.lblPrecheckheader.Size = new System.Drawing.Size(411, 39);
			    this.lblPrecheckheader.TabIndex = 3;
			    this.lblPrecheckheader.Text = "MelleRix GT is checking to see if you have already synchronized your data to t" +
			        "he online portal database. If data exists, you will be prompted to restore the d" +
			        "ata from the portal. ";
			    // 
			    // lblPrecheckBackupStatus
			    // 
			    this.lblPrecheckBackupStatus.AutoSize = true;
			    this.lblPrecheckBackupStatus.Location = new System.Drawing.Point(181, 45);
			    this.lblPrecheckBackupStatus.Name = "lblPrecheckBackupStatus";
			    this.lblPrecheckBackupStatus.Size = new System.Drawing.Size(33, 13);
			    this.lblPrecheckBackupStatus.TabIndex = 1;
			    this.lblPrecheckBackupStatus.Text = "Done";
			    // 
			    // lblPrecheckBackup
			    // 
			    this.lblPrecheckBackup.AutoSize = true;
			    this.lblPrecheckBackup.Location = new System.Drawing.Point(25, 45);
			    this.lblPrecheckBackup.Name = "lblPrecheckBackup";
			    this.lblPrecheckBackup.Size = new System.Drawing.Size(91, 13);
			    this.lblPrecheckBackup.TabIndex = 0;
			    this.lblPrecheckBackup.Text = "Checking for data";
			    // 
			    // pageActivation
			    // 
			    this.pageActivation.Controls.Add(this.tblMiddle);
			    this.pageActivation.Description = "";
			    this.pageActivation.Location = new System.Drawing.Point(19, 73);
			    this.pageActivation.Name = "pageActivation";
			    this.pageActivation.NextPage = this.pageInitialization;
			    this.pageActivation.PreviousPage = this.pageIntroduction;
			    this.pageActivation.Size = new System.Drawing.Size(459, 237);
			    this.pageActivation.TabIndex = 1010;
			    this.pageActivation.Text = "Product Activation";
			    this.pageActivation.BeforeMoveNext += new Norvedex.Common.UI.Win.XWizardPageEventHandler(this.PageActivationBeforeMoveNext);
			    // 
			    // tblMiddle
			    // 
			    this.tblMiddle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			        | System.Windows.Forms.AnchorStyles.Left) 
			        | System.Windows.Forms.AnchorStyles.Right)));
			    this.tblMiddle.AutoSize = true;
			    this.tblMiddle.ColumnCount = 9;
			    this.tblMiddle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			    this.tblMiddle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblMiddle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			    this.tblMiddle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblMiddle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			    this.tblMiddle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblMiddle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			    this.tblMiddle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.tblMiddle.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
			    this.tblMiddle.Controls.Add(this.lblActivationInstructions, 0, 0);
			    this.tblMiddle.Controls.Add(this.lblRegKey, 0, 1);
			    this.tblMiddle.Controls.Add(this.txtActKeyPart5, 8, 2);
			    this.tblMiddle.Controls.Add(this.lblDash4, 7, 2);
			    this.tblMiddle.Controls.Add(this.txtActKeyPart4, 6, 2);
			    this.tblMiddle.Controls.Add(this.lblDash3, 5, 2);
			    this.tblMiddle.Controls.Add(this.txtActKeyPart3, 4, 2);
			    this.tblMiddle.Controls.Add(this.lblDash2, 3, 2);
			    this.tblMiddle.Controls.Add(this.txtActKeyPart2, 2, 2);
			    this.tblMiddle.Controls.Add(this.lblDash1, 1, 2);
			    this.tblMiddle.Controls.Add(this.txtActKeyPart1, 0, 2);
			    this.tblMiddle.Location = new System.Drawing.Point(31, 3);
			    this.tblMiddle.Name = "tblMiddle";
			    this.tblMiddle.Padding = new System.Windows.Forms.Padding(8);
			    this.tblMiddle.RowCount = 3;
			    this.tblMiddle.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.tblMiddle.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.tblMiddle.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.tblMiddle.Size = new System.Drawing.Size(395, 93);
			    this.tblMiddle.TabIndex = 1;
			    // 
			    // lblActivationInstructions
			    // 
			    this.lblActivationInstructions.AutoSize = true;
			    this.tblMiddle.SetColumnSpan(this.lblActivationInstructions, 9);
			    this.lblActivationInstructions.Dock = System.Windows.Forms.DockStyle.Top;
			    this.lblActivationInstructions.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			    this.lblActivationInstructions.Location = new System.Drawing.Point(11, 8);
			    this.lblActivationInstructions.Margin = new System.Windows.Forms.Padding(3, 0, 3, 20);
			    this.lblActivationInstructions.Name = "lblActivationInstructions";
			    this.lblActivationInstructions.Size = new System.Drawing.Size(373, 13);
			    this.lblActivationInstructions.TabIndex = 10;
			    this.lblActivationInstructions.Text = "LinkLabel populated in the constructor.";
			    this.lblActivationInstructions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblActivationInstructionsLinkClicked);
			    // 
			    // lblRegKey
			    // 
			    this.lblRegKey.AutoSize = true;
			    this.tblMiddle.SetColumnSpan(this.lblRegKey, 9);
			    this.lblRegKey.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.lblRegKey.Location = new System.Drawing.Point(11, 41);
			    this.lblRegKey.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			    this.lblRegKey.Name = "lblRegKey";
			    this.lblRegKey.Size = new System.Drawing.Size(373, 13);
			    this.lblRegKey.TabIndex = 0;
			    this.lblRegKey.Text = "Activation Key:";
			    this.lblRegKey.UseMnemonic = false;
			    this.lblRegKey.UseTransparentPainting = false;
			    // 
			    // txtActKeyPart5
			    // 
			    this.txtActKeyPart5.AllowPromptAsInput = false;
			    this.txtActKeyPart5.AsciiOnly = true;
			    this.txtActKeyPart5.BeepOnError = true;
			    this.txtActKeyPart5.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.txtActKeyPart5.HidePromptOnLeave = true;
			    this.txtActKeyPart5.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			    this.txtActKeyPart5.Location = new System.Drawing.Point(327, 62);
			    this.txtActKeyPart5.Mask = ">AAAAA";
			    this.txtActKeyPart5.Name = "txtActKeyPart5";
			    this.txtActKeyPart5.PromptChar = ' ';
			    this.txtActKeyPart5.Size = new System.Drawing.Size(57, 20);
			    this.txtActKeyPart5.TabIndex = 4;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtActKeyPart5), true);
			    this.txtActKeyPart5.TextChanged += new System.EventHandler(this.TxtActKeyPartTextChanged);
			    // 
			    // lblDash4
			    // 
			    this.lblDash4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			    this.lblDash4.AutoSize = true;
			    this.lblDash4.Location = new System.Drawing.Point(308, 65);
			    this.lblDash4.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblDash4.Name = "lblDash4";
			    this.lblDash4.Size = new System.Drawing.Size(13, 13);
			    this.lblDash4.TabIndex = 9;
			    this.lblDash4.Text = "—";
			    this.lblDash4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			    this.lblDash4.UseMnemonic = false;
			    this.lblDash4.UseTransparentPainting = false;
			    // 
			    // txtActKeyPart4
			    // 
			    this.txtActKeyPart4.AllowPromptAsInput = false;
			    this.txtActKeyPart4.AsciiOnly = true;
			    this.txtActKeyPart4.BeepOnError = true;
			    this.txtActKeyPart4.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.txtActKeyPart4.HidePromptOnLeave = true;
			    this.txtActKeyPart4.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			    this.txtActKeyPart4.Location = new System.Drawing.Point(248, 62);
			    this.txtActKeyPart4.Mask = ">AAAAA";
			    this.txtActKeyPart4.Name = "txtActKeyPart4";
			    this.txtActKeyPart4.PromptChar = ' ';
			    this.txtActKeyPart4.Size = new System.Drawing.Size(57, 20);
			    this.txtActKeyPart4.TabIndex = 3;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtActKeyPart4), true);
			    this.txtActKeyPart4.TextChanged += new System.EventHandler(this.TxtActKeyPartTextChanged);
			    // 
			    // lblDash3
			    // 
			    this.lblDash3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			    this.lblDash3.AutoSize = true;
			    this.lblDash3.Location = new System.Drawing.Point(229, 65);
			    this.lblDash3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblDash3.Name = "lblDash3";
			    this.lblDash3.Size = new System.Drawing.Size(13, 13);
			    this.lblDash3.TabIndex = 3;
			    this.lblDash3.Text = "—";
			    this.lblDash3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			    this.lblDash3.UseMnemonic = false;
			    this.lblDash3.UseTransparentPainting = false;
			    // 
			    // txtActKeyPart3
			    // 
			    this.txtActKeyPart3.AllowPromptAsInput = false;
			    this.txtActKeyPart3.AsciiOnly = true;
			    this.txtActKeyPart3.BeepOnError = true;
			    this.txtActKeyPart3.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.txtActKeyPart3.HidePromptOnLeave = true;
			    this.txtActKeyPart3.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			    this.txtActKeyPart3.Location = new System.Drawing.Point(169, 62);
			    this.txtActKeyPart3.Mask = ">AAAAA";
			    this.txtActKeyPart3.Name = "txtActKeyPart3";
			    this.txtActKeyPart3.PromptChar = ' ';
			    this.txtActKeyPart3.Size = new System.Drawing.Size(57, 20);
			    this.txtActKeyPart3.TabIndex = 2;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtActKeyPart3), true);
			    this.txtActKeyPart3.TextChanged += new System.EventHandler(this.TxtActKeyPartTextChanged);
			    // 
			    // lblDash2
			    // 
			    this.lblDash2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			    this.lblDash2.AutoSize = true;
			    this.lblDash2.Location = new System.Drawing.Point(150, 65);
			    this.lblDash2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblDash2.Name = "lblDash2";
			    this.lblDash2.Size = new System.Drawing.Size(13, 13);
			    this.lblDash2.TabIndex = 4;
			    this.lblDash2.Text = "—";
			    this.lblDash2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			    this.lblDash2.UseMnemonic = false;
			    this.lblDash2.UseTransparentPainting = false;
			    // 
			    // txtActKeyPart2
			    // 
			    this.txtActKeyPart2.AllowPromptAsInput = false;
			    this.txtActKeyPart2.AsciiOnly = true;
			    this.txtActKeyPart2.BeepOnError = true;
			    this.txtActKeyPart2.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.txtActKeyPart2.HidePromptOnLeave = true;
			    this.txtActKeyPart2.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			    this.txtActKeyPart2.Location = new System.Drawing.Point(90, 62);
			    this.txtActKeyPart2.Mask = ">AAAAA";
			    this.txtActKeyPart2.Name = "txtActKeyPart2";
			    this.txtActKeyPart2.PromptChar = ' ';
			    this.txtActKeyPart2.Size = new System.Drawing.Size(57, 20);
			    this.txtActKeyPart2.TabIndex = 1;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtActKeyPart2), true);
			    this.txtActKeyPart2.TextChanged += new System.EventHandler(this.TxtActKeyPartTextChanged);
			    // 
			    // lblDash1
			    // 
			    this.lblDash1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			    this.lblDash1.AutoSize = true;
			    this.lblDash1.Location = new System.Drawing.Point(71, 65);
			    this.lblDash1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblDash1.Name = "lblDash1";
			    this.lblDash1.Size = new System.Drawing.Size(13, 13);
			    this.lblDash1.TabIndex = 5;
			    this.lblDash1.Text = "—";
			    this.lblDash1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			    this.lblDash1.UseMnemonic = false;
			    this.lblDash1.UseTransparentPainting = false;
			    // 
			    // txtActKeyPart1
			    // 
			    this.txtActKeyPart1.AllowPromptAsInput = false;
			    this.txtActKeyPart1.AsciiOnly = true;
			    this.txtActKeyPart1.BeepOnError = true;
			    this.txtActKeyPart1.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.txtActKeyPart1.HidePromptOnLeave = true;
			    this.txtActKeyPart1.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			    this.txtActKeyPart1.Location = new System.Drawing.Point(11, 62);
			    this.txtActKeyPart1.Mask = ">AAAAA";
			    this.txtActKeyPart1.Name = "txtActKeyPart1";
			    this.txtActKeyPart1.PromptChar = ' ';
			    this.txtActKeyPart1.Size = new System.Drawing.Size(57, 20);
			    this.txtActKeyPart1.TabIndex = 0;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtActKeyPart1), true);
			    this.txtActKeyPart1.TextChanged += new System.EventHandler(this.TxtActKeyPartTextChanged);
			    this.txtActKeyPart1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtActKeyPart1KeyDown);
			    // 
			    // pageInitialization
			    // 
			    this.pageInitialization.AllowCancel = false;
			    this.pageInitialization.AllowMoveNext = false;
			    this.pageInitialization.AllowMovePrevious = false;
			    this.pageInitialization.Controls.Add(this.progInit);
			    this.pageInitialization.Controls.Add(this.lblProgress);
			    this.pageInitialization.Description = "";
			    this.pageInitialization.Location = new System.Drawing.Point(19, 73);
			    this.pageInitialization.Name = "pageInitialization";
			    this.pageInitialization.NextPage = this.pageRestoreFromPortalPrecheck;
			    this.pageInitialization.PreviousPage = this.pageRestoreFromFile;
			    this.pageInitialization.Size = new System.Drawing.Size(459, 237);
			    this.pageInitialization.TabIndex = 1011;
			    this.pageInitialization.Text = "Activation in progress";
			    this.pageInitialization.AfterDisplay += new System.EventHandler(this.PageInitializationAfterDisplay);
			    // 
			    // progInit
			    // 
			    this.progInit.Location = new System.Drawing.Point(45, 57);
			    this.progInit.Name = "progInit";
			    this.progInit.Size = new System.Drawing.Size(369, 23);
			    this.progInit.TabIndex = 5;
			    // 
			    // lblProgress
			    // 
			    this.lblProgress.AutoSize = true;
			    this.lblProgress.Location = new System.Drawing.Point(42, 34);
			    this.lblProgress.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblProgress.Name = "lblProgress";
			    this.lblProgress.Size = new System.Drawing.Size(257, 13);
			    this.lblProgress.TabIndex = 3;
			    this.lblProgress.Text = "Please wait while MelleRix GT is being activated. ";
			    this.lblProgress.UseMnemonic = false;
			    this.lblProgress.UseTransparentPainting = false;
			    // 
			    // pageRestoreFromFile
			    // 
			    this.pageRestoreFromFile.AllowMoveNext = false;
			    this.pageRestoreFromFile.Controls.Add(this.btnOpenBackupFile);
			    this.pageRestoreFromFile.Controls.Add(this.txtOpenBackupFile);
			    this.pageRestoreFromFile.Controls.Add(this.lblOpenBackupFile);
			    this.pageRestoreFromFile.Description = "";
			    this.pageRestoreFromFile.Location = new System.Drawing.Point(19, 73);
			    this.pageRestoreFromFile.Name = "pageRestoreFromFile";
			    this.pageRestoreFromFile.NextPage = this.pageRestoreFromFileProgress;
			    this.pageRestoreFromFile.PreviousPage = this.pageRestoreFromPortalPrecheck;
			    this.pageRestoreFromFile.Size = new System.Drawing.Size(459, 237);
			    this.pageRestoreFromFile.TabIndex = 1014;
			    this.pageRestoreFromFile.Text = "Select Backup File to Restore";
			    this.pageRestoreFromFile.BeforeMoveNext += new Norvedex.Common.UI.Win.XWizardPageEventHandler(this.PageRestoreFromFileBeforeMoveNext);
			    // 
			    // btnOpenBackupFile
			    // 
			    this.btnOpenBackupFile.AutoSize = true;
			    this.btnOpenBackupFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.btnOpenBackupFile.Location = new System.Drawing.Point(400, 46);
			    this.btnOpenBackupFile.Margin = new System.Windows.Forms.Padding(0);
			    this.btnOpenBackupFile.Name = "btnOpenBackupFile";
			    this.btnOpenBackupFile.Size = new System.Drawing.Size(26, 23);
			    this.btnOpenBackupFile.TabIndex = 6;
			    this.btnOpenBackupFile.Text = "...";
			    this.btnOpenBackupFile.UseVisualStyleBackColor = true;
			    this.btnOpenBackupFile.Click += new System.EventHandler(this.BtnOpenBackupFileClick);
			    // 
			    // txtOpenBackupFile
			    // 
			    this.txtOpenBackupFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			        | System.Windows.Forms.AnchorStyles.Right)));
			    this.txtOpenBackupFile.Location = new System.Drawing.Point(36, 48);
			    this.txtOpenBackupFile.Name = "txtOpenBackupFile";
			    this.txtOpenBackupFile.ReadOnly = true;
			    this.txtOpenBackupFile.Size = new System.Drawing.Size(360, 20);
			    this.txtOpenBackupFile.TabIndex = 5;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtOpenBackupFile), true);
			    this.txtOpenBackupFile.TextChanged += new System.EventHandler(this.TxtOpenBackupFileTextChanged);
			    // 
			    // lblOpenBackupFile
			    // 
			    this.lblOpenBackupFile.AutoSize = true;
			    this.lblOpenBackupFile.Location = new System.Drawing.Point(33, 32);
			    this.lblOpenBackupFile.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblOpenBackupFile.Name = "lblOpenBackupFile";
			    this.lblOpenBackupFile.Size = new System.Drawing.Size(176, 13);
			    this.lblOpenBackupFile.TabIndex = 4;
			    this.lblOpenBackupFile.Text = "Please navigate to your backup file.";
			    this.lblOpenBackupFile.UseMnemonic = false;
			    this.lblOpenBackupFile.UseTransparentPainting = false;
			    // 
			    // pageRestoreFromFileProgress
			    // 
			    this.pageRestoreFromFileProgress.AllowCancel = false;
			    this.pageRestoreFromFileProgress.AllowMoveNext = false;
			    this.pageRestoreFromFileProgress.AllowMovePrevious = false;
			    this.pageRestoreFromFileProgress.Controls.Add(this.layoutRestoreFromFileProgress);
			    this.pageRestoreFromFileProgress.Description = "";
			    this.pageRestoreFromFileProgress.Location = new System.Drawing.Point(19, 73);
			    this.pageRestoreFromFileProgress.Name = "pageRestoreFromFileProgress";
			    this.pageRestoreFromFileProgress.NextPage = this.pagePastSales;
			    this.pageRestoreFromFileProgress.Size = new System.Drawing.Size(459, 237);
			    this.pageRestoreFromFileProgress.TabIndex = 1015;
			    this.pageRestoreFromFileProgress.Text = "Restoring Backup";
			    this.pageRestoreFromFileProgress.AfterDisplay += new System.EventHandler(this.PageRestoreFromFileProgressAfterDisplay);
			    // 
			    // layoutRestoreFromFileProgress
			    // 
			    this.layoutRestoreFromFileProgress.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.layoutRestoreFromFileProgress.Controls.Add(this.lblRestoreFromFileProgress);
			    this.layoutRestoreFromFileProgress.Controls.Add(this.picAnimatedLogo);
			    this.layoutRestoreFromFileProgress.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			    this.layoutRestoreFromFileProgress.Location = new System.Drawing.Point(49, 22);
			    this.layoutRestoreFromFileProgress.Name = "layoutRestoreFromFileProgress";
			    this.layoutRestoreFromFileProgress.Size = new System.Drawing.Size(362, 215);
			    this.layoutRestoreFromFileProgress.TabIndex = 7;
			    // 
			    // lblRestoreFromFileProgress
			    // 
			    this.lblRestoreFromFileProgress.AutoSize = true;
			    this.lblRestoreFromFileProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.lblRestoreFromFileProgress.Location = new System.Drawing.Point(3, 0);
			    this.lblRestoreFromFileProgress.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			    this.lblRestoreFromFileProgress.MinimumSize = new System.Drawing.Size(350, 0);
			    this.lblRestoreFromFileProgress.Name = "lblRestoreFromFileProgress";
			    this.lblRestoreFromFileProgress.Size = new System.Drawing.Size(350, 13);
			    this.lblRestoreFromFileProgress.TabIndex = 4;
			    this.lblRestoreFromFileProgress.Text = "Explanation dynamically assigned in constructor";
			    this.lblRestoreFromFileProgress.UseMnemonic = false;
			    this.lblRestoreFromFileProgress.UseTransparentPainting = false;
			    // 
			    // picAnimatedLogo
			    // 
			    this.picAnimatedLogo.BackColor = System.Drawing.Color.White;
			    this.picAnimatedLogo.Image = Branding.icon_69x60_anim;
			    this.picAnimatedLogo.Location = new System.Drawing.Point(146, 33);
			    this.picAnimatedLogo.Margin = new System.Windows.Forms.Padding(146, 15, 3, 3);
			    this.picAnimatedLogo.Name = "picAnimatedLogo";
			    this.picAnimatedLogo.Size = new System.Drawing.Size(69, 60);
			    this.picAnimatedLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			    this.picAnimatedLogo.TabIndex = 5;
			    this.picAnimatedLogo.TabStop = false;
			    // 
			    // pageIntroduction
			    // 
			    this.pageIntroduction.BackColor = System.Drawing.SystemColors.Control;
			    this.pageIntroduction.IntroductionText = "Introduction text populated in constructor";
			    this.pageIntroduction.Location = new System.Drawing.Point(177, 66);
			    this.pageIntroduction.Name = "pageIntroduction";
			    this.pageIntroduction.NextPage = this.pageActivation;
			    this.pageIntroduction.ProceedText = "Welcome to MelleRix GT";
			    this.pageIntroduction.Size = new System.Drawing.Size(307, 244);
			    this.pageIntroduction.TabIndex = 1004;
			    this.pageIntroduction.Text = "Welcome to MelleRix GT";
			    // 
			    // pageSelectDatabase
			    // 
			    this.pageSelectDatabase.AllowMoveNext = false;
			    this.pageSelectDatabase.Controls.Add(this.layoutOpenImportDb);
			    this.pageSelectDatabase.Description = "";
			    this.pageSelectDatabase.Location = new System.Drawing.Point(19, 73);
			    this.pageSelectDatabase.Name = "pageSelectDatabase";
			    this.pageSelectDatabase.NextPage = this.pageChooseScenario;
			    this.pageSelectDatabase.PreviousPage = this.pageChooseSource;
			    this.pageSelectDatabase.Size = new System.Drawing.Size(459, 237);
			    this.pageSelectDatabase.TabIndex = 1007;
			    this.pageSelectDatabase.Text = "Select Database to Import";
			    this.pageSelectDatabase.BeforeMoveNext += new Norvedex.Common.UI.Win.XWizardPageEventHandler(this.SelectInputDatabase_BeforeMoveNext);
			    // 
			    // layoutOpenImportDb
			    // 
			    this.layoutOpenImportDb.ColumnCount = 2;
			    this.layoutOpenImportDb.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			    this.layoutOpenImportDb.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.layoutOpenImportDb.Controls.Add(this.lblTipsAlririx, 0, 5);
			    this.layoutOpenImportDb.Controls.Add(this.txtImportDatabasePath, 0, 1);
			    this.layoutOpenImportDb.Controls.Add(this.btnImportDatabasePath, 1, 1);
			    this.layoutOpenImportDb.Controls.Add(this.lblImportDatabasePath, 0, 0);
			    this.layoutOpenImportDb.Controls.Add(this.lblTips, 0, 3);
			    this.layoutOpenImportDb.Controls.Add(this.lblTipsGT, 0, 4);
			    this.layoutOpenImportDb.Controls.Add(this.xLabel2, 0, 6);
			    this.layoutOpenImportDb.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.layoutOpenImportDb.Location = new System.Drawing.Point(0, 0);
			    this.layoutOpenImportDb.Name = "layoutOpenImportDb";
			    this.layoutOpenImportDb.RowCount = 7;
			    this.layoutOpenImportDb.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
			    this.layoutOpenImportDb.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutOpenImportDb.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			    this.layoutOpenImportDb.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutOpenImportDb.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutOpenImportDb.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutOpenImportDb.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			    this.layoutOpenImportDb.Size = new System.Drawing.Size(459, 237);
			    this.layoutOpenImportDb.TabIndex = 0;
			    // 
			    // lblTipsAlririx
			    // 
			    this.lblTipsAlririx.AutoSize = true;
			    this.layoutOpenImportDb.SetColumnSpan(this.lblTipsAlririx, 2);
			    this.lblTipsAlririx.Location = new System.Drawing.Point(15, 142);
			    this.lblTipsAlririx.Margin = new System.Windows.Forms.Padding(15, 8, 3, 0);
			    this.lblTipsAlririx.Name = "lblTipsAlririx";
			    this.lblTipsAlririx.Size = new System.Drawing.Size(428, 26);
			    this.lblTipsAlririx.TabIndex = 6;
			    this.lblTipsAlririx.Text = "The MelleRix Desktop database  is normally located in C:\\Program Files\\MelleRix" +
			        "\\ and is named RD2004.MDB or RD2006.MDB.";
			    this.lblTipsAlririx.UseMnemonic = false;
			    this.lblTipsAlririx.UseTransparentPainting = false;
			    // 
			    // txtImportDatabasePath
			    // 
			    this.txtImportDatabasePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			        | System.Windows.Forms.AnchorStyles.Right)));
			    this.txtImportDatabasePath.Location = new System.Drawing.Point(3, 46);
			    this.txtImportDatabasePath.Name = "txtImportDatabasePath";
			    this.txtImportDatabasePath.ReadOnly = true;
			    this.txtImportDatabasePath.Size = new System.Drawing.Size(421, 20);
			    this.txtImportDatabasePath.TabIndex = 2;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtImportDatabasePath), true);
			    this.txtImportDatabasePath.TextChanged += new System.EventHandler(this.SelectInputDatabasePathTextChanged);
			    // 
			    // btnImportDatabasePath
			    // 
			    this.btnImportDatabasePath.AutoSize = true;
			    this.btnImportDatabasePath.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			    this.btnImportDatabasePath.Location = new System.Drawing.Point(430, 46);
			    this.btnImportDatabasePath.Name = "btnImportDatabasePath";
			    this.btnImportDatabasePath.Size = new System.Drawing.Size(26, 23);
			    this.btnImportDatabasePath.TabIndex = 0;
			    this.btnImportDatabasePath.Text = "...";
			    this.btnImportDatabasePath.UseVisualStyleBackColor = true;
			    this.btnImportDatabasePath.Click += new System.EventHandler(this.SelectInputDatabaseBrowseClick);
			    // 
			    // lblImportDatabasePath
			    // 
			    this.lblImportDatabasePath.AutoSize = true;
			    this.lblImportDatabasePath.Dock = System.Windows.Forms.DockStyle.Bottom;
			    this.lblImportDatabasePath.Location = new System.Drawing.Point(0, 12);
			    this.lblImportDatabasePath.Margin = new System.Windows.Forms.Padding(0, 0, 3, 5);
			    this.lblImportDatabasePath.Name = "lblImportDatabasePath";
			    this.lblImportDatabasePath.Size = new System.Drawing.Size(424, 26);
			    this.lblImportDatabasePath.TabIndex = 3;
			    this.lblImportDatabasePath.Text = "Please navigate to your Guest Tracker 3.5, MelleRix Desktop, or RezStream datab" +
			        "ase.";
			    this.lblImportDatabasePath.UseMnemonic = false;
			    this.lblImportDatabasePath.UseTransparentPainting = false;
			    // 
			    // lblTips
			    // 
			    this.lblTips.AutoSize = true;
			    this.lblTips.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			    this.lblTips.Location = new System.Drawing.Point(0, 87);
			    this.lblTips.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblTips.Name = "lblTips";
			    this.lblTips.Size = new System.Drawing.Size(35, 13);
			    this.lblTips.TabIndex = 4;
			    this.lblTips.Text = "Tips:";
			    this.lblTips.UseMnemonic = false;
			    this.lblTips.UseTransparentPainting = false;
			    // 
			    // lblTipsGT
			    // 
			    this.lblTipsGT.AutoSize = true;
			    this.layoutOpenImportDb.SetColumnSpan(this.lblTipsGT, 2);
			    this.lblTipsGT.Location = new System.Drawing.Point(15, 108);
			    this.lblTipsGT.Margin = new System.Windows.Forms.Padding(15, 8, 3, 0);
			    this.lblTipsGT.Name = "lblTipsGT";
			    this.lblTipsGT.Size = new System.Drawing.Size(373, 26);
			    this.lblTipsGT.TabIndex = 5;
			    this.lblTipsGT.Text = "The Guest Tracker database is normally located in C:\\Tracker\\ and is named TRACKE" +
			        "R.MDB.";
			    this.lblTipsGT.UseMnemonic = false;
			    this.lblTipsGT.UseTransparentPainting = false;
			    // 
			    // xLabel2
			    // 
			    this.xLabel2.AutoSize = true;
			    this.layoutOpenImportDb.SetColumnSpan(this.xLabel2, 2);
			    this.xLabel2.Location = new System.Drawing.Point(15, 176);
			    this.xLabel2.Margin = new System.Windows.Forms.Padding(15, 8, 3, 0);
			    this.xLabel2.Name = "xLabel2";
			    this.xLabel2.Size = new System.Drawing.Size(440, 26);
			    this.xLabel2.TabIndex = 7;
			    this.xLabel2.Text = "The RezStream database is normally located in C:\\Program Files\\RezStream\\ and is" +
			        " named RD2004.MDB or RD2006.MDB.";
			    this.xLabel2.UseMnemonic = false;
			    this.xLabel2.UseTransparentPainting = false;
			    // 
			    // pageRoomAssignment
			    // 
			    this.pageRoomAssignment.Controls.Add(this.tableLayoutPanel1);
			    this.pageRoomAssignment.Description = "";
			    this.pageRoomAssignment.Location = new System.Drawing.Point(19, 73);
			    this.pageRoomAssignment.Name = "pageRoomAssignment";
			    this.pageRoomAssignment.NextPage = this.pageImport;
			    this.pageRoomAssignment.PreviousPage = this.pageChooseScenario;
			    this.pageRoomAssignment.Size = new System.Drawing.Size(459, 237);
			    this.pageRoomAssignment.TabIndex = 1018;
			    this.pageRoomAssignment.Text = "Create Room Types";
			    this.pageRoomAssignment.BeforeMoveNext += new Norvedex.Common.UI.Win.XWizardPageEventHandler(this.PageRoomAssignmentBeforeMoveNext);
			    // 
			    // tableLayoutPanel1
			    // 
			    this.tableLayoutPanel1.ColumnCount = 1;
			    this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			    this.tableLayoutPanel1.Controls.Add(this.xLabel1, 0, 0);
			    this.tableLayoutPanel1.Controls.Add(this.linkSetupRoomTypes, 0, 1);
			    this.tableLayoutPanel1.Controls.Add(this.linkSetupRooms, 0, 2);
			    this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			    this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			    this.tableLayoutPanel1.RowCount = 3;
			    this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			    this.tableLayoutPanel1.Size = new System.Drawing.Size(459, 237);
			    this.tableLayoutPanel1.TabIndex = 0;
			    // 
			    // xLabel1
			    // 
			    this.xLabel1.AutoSize = true;
			    this.xLabel1.Dock = System.Windows.Forms.DockStyle.Top;
			    this.xLabel1.Location = new System.Drawing.Point(0, 0);
			    this.xLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 20);
			    this.xLabel1.Name = "xLabel1";
			    this.xLabel1.Size = new System.Drawing.Size(456, 39);
			    this.xLabel1.TabIndex = 1012;
			    this.xLabel1.Text = resources.GetString("xLabel1.Text");
			    this.xLabel1.UseMnemonic = false;
			    this.xLabel1.UseTransparentPainting = false;
			    // 
			    // linkSetupRoomTypes
			    // 
			    this.linkSetupRoomTypes.AutoSize = true;
			    this.linkSetupRoomTypes.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			    this.linkSetupRoomTypes.Location = new System.Drawing.Point(3, 59);
			    this.linkSetupRoomTypes.Name = "linkSetupRoomTypes";
			    this.linkSetupRoomTypes.Padding = new System.Windows.Forms.Padding(0, 0, 3, 20);
			    this.linkSetupRoomTypes.Size = new System.Drawing.Size(171, 37);
			    this.linkSetupRoomTypes.TabIndex = 1013;
			    this.linkSetupRoomTypes.TabStop = true;
			    this.linkSetupRoomTypes.Text = "Click here to set up Room Types";
			    this.linkSetupRoomTypes.UseCompatibleTextRendering = true;
			    this.linkSetupRoomTypes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkSetupRoomTypesLinkClicked);
			    // 
			    // linkSetupRooms
			    // 
			    this.linkSetupRooms.AutoSize = true;
			    this.linkSetupRooms.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			    this.linkSetupRooms.Location = new System.Drawing.Point(3, 96);
			    this.linkSetupRooms.Name = "linkSetupRooms";
			    this.linkSetupRooms.Size = new System.Drawing.Size(217, 17);
			    this.linkSetupRooms.TabIndex = 1014;
			    this.linkSetupRooms.TabStop = true;
			    this.linkSetupRooms.Text = "Click here to assign rooms to Room Types";
			    this.linkSetupRooms.UseCompatibleTextRendering = true;
			    this.linkSetupRooms.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkSetupRoomsLinkClicked);
			    // 
			    // pageImport
			    // 
			    this.pageImport.AllowMoveNext = false;
			    this.pageImport.AllowMovePrevious = false;
			    this.pageImport.Controls.Add(this.layoutImportProgress);
			    this.pageImport.Description = "";
			    this.pageImport.Location = new System.Drawing.Point(19, 73);
			    this.pageImport.Name = "pageImport";
			    this.pageImport.NextPage = this.pageFinalTasks;
			    this.pageImport.PreviousPage = this.pageSelectDatabase;
			    this.pageImport.Size = new System.Drawing.Size(459, 237);
			    this.pageImport.TabIndex = 1008;
			    this.pageImport.Text = "Importing Data";
			    this.pageImport.AfterDisplay += new System.EventHandler(this.ImportPage_AfterDisplay);
			    // 
			    // layoutImportProgress
			    // 
			    this.layoutImportProgress.ColumnCount = 2;
			    this.layoutImportProgress.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			    this.layoutImportProgress.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			    this.layoutImportProgress.Controls.Add(this.lblImportWorkProgress, 1, 0);
			    this.layoutImportProgress.Controls.Add(this.ImportPage_errorLabel, 0, 2);
			    this.layoutImportProgress.Controls.Add(this.lblImportPhase, 0, 0);
			    this.layoutImportProgress.Controls.Add(this.progressBarImport, 0, 1);
			    this.layoutImportProgress.Controls.Add(this.btnCopyToClipboard, 0, 3);
			    this.layoutImportProgress.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.layoutImportProgress.Location = new System.Drawing.Point(0, 0);
			    this.layoutImportProgress.Name = "layoutImportProgress";
			    this.layoutImportProgress.RowCount = 4;
			    this.layoutImportProgress.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutImportProgress.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutImportProgress.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			    this.layoutImportProgress.RowStyles.Add(new System.Windows.Forms.RowStyle());
			    this.layoutImportProgress.Size = new System.Drawing.Size(459, 237);
			    this.layoutImportProgress.TabIndex = 7;
			    // 
			    // lblImportWorkProgress
			    // 
			    this.lblImportWorkProgress.AutoSize = true;
			    this.lblImportWorkProgress.Location = new System.Drawing.Point(383, 0);
			    this.lblImportWorkProgress.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblImportWorkProgress.Name = "lblImportWorkProgress";
			    this.lblImportWorkProgress.Size = new System.Drawing.Size(73, 13);
			    this.lblImportWorkProgress.TabIndex = 1009;
			    this.lblImportWorkProgress.Text = "work progress";
			    this.lblImportWorkProgress.UseMnemonic = false;
			    this.lblImportWorkProgress.UseTransparentPainting = false;
			    // 
			    // ImportPage_errorLabel
			    // 
			    this.layoutImportProgress.SetColumnSpan(this.ImportPage_errorLabel, 2);
			    this.ImportPage_errorLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.ImportPage_errorLabel.Location = new System.Drawing.Point(3, 45);
			    this.ImportPage_errorLabel.Multiline = true;
			    this.ImportPage_errorLabel.Name = "ImportPage_errorLabel";
			    this.ImportPage_errorLabel.ReadOnly = true;
			    this.ImportPage_errorLabel.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			    this.ImportPage_errorLabel.Size = new System.Drawing.Size(453, 160);
			    this.ImportPage_errorLabel.TabIndex = 4;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.ImportPage_errorLabel), true);
			    // 
			    // lblImportPhase
			    // 
			    this.lblImportPhase.AutoSize = true;
			    this.lblImportPhase.Location = new System.Drawing.Point(0, 0);
			    this.lblImportPhase.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			    this.lblImportPhase.Name = "lblImportPhase";
			    this.lblImportPhase.Size = new System.Drawing.Size(37, 13);
			    this.lblImportPhase.TabIndex = 6;
			    this.lblImportPhase.Text = "Phase";
			    this.lblImportPhase.UseMnemonic = false;
			    this.lblImportPhase.UseTransparentPainting = false;
			    // 
			    // progressBarImport
			    // 
			    this.layoutImportProgress.SetColumnSpan(this.progressBarImport, 2);
			    this.progressBarImport.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.progressBarImport.Location = new System.Drawing.Point(3, 16);
			    this.progressBarImport.Name = "progressBarImport";
			    this.progressBarImport.Size = new System.Drawing.Size(453, 23);
			    this.progressBarImport.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			    this.progressBarImport.TabIndex = 5;
			    // 
			    // btnCopyToClipboard
			    // 
			    this.btnCopyToClipboard.AutoSize = true;
			    this.btnCopyToClipboard.Location = new System.Drawing.Point(3, 211);
			    this.btnCopyToClipboard.Name = "btnCopyToClipboard";
			    this.btnCopyToClipboard.Size = new System.Drawing.Size(104, 23);
			    this.btnCopyToClipboard.TabIndex = 1010;
			    this.btnCopyToClipboard.Text = "Copy To Clipboard";
			    this.btnCopyToClipboard.UseVisualStyleBackColor = true;
			    this.btnCopyToClipboard.Visible = false;
			    this.btnCopyToClipboard.Click += new System.EventHandler(this.BtnCopyToClipboardClick);
			    // 
			    // pageRestoreFromPortalMovementKeyError
			    // 
			    this.pageRestoreFromPortalMovementKeyError.AllowMoveNext = false;
			    this.pageRestoreFromPortalMovementKeyError.Controls.Add(this.lblRestoreFromPortalMovementKeyError);
			    this.pageRestoreFromPortalMovementKeyError.Description = "";
			    this.pageRestoreFromPortalMovementKeyError.Location = new System.Drawing.Point(19, 73);
			    this.pageRestoreFromPortalMovementKeyError.Name = "pageRestoreFromPortalMovementKeyError";
			    this.pageRestoreFromPortalMovementKeyError.PreviousPage = this.pageRestoreFromPortalPrecheck;
			    this.pageRestoreFromPortalMovementKeyError.Size = new System.Drawing.Size(459, 237);
			    this.pageRestoreFromPortalMovementKeyError.TabIndex = 1020;
			    this.pageRestoreFromPortalMovementKeyError.Text = "Error in Movement Ticket";
			    // 
			    // lblRestoreFromPortalMovementKeyError
			    // 
			    this.lblRestoreFromPortalMovementKeyError.Location = new System.Drawing.Point(29, 16);
			    this.lblRestoreFromPortalMovementKeyError.Name = "lblRestoreFromPortalMovementKeyError";
			    this.lblRestoreFromPortalMovementKeyError.Size = new System.Drawing.Size(403, 33);
			    this.lblRestoreFromPortalMovementKeyError.TabIndex = 5;
			    this.lblRestoreFromPortalMovementKeyError.Text = "The movement Ticket you entered was invalid, expired, or superceded.   Please make" +
			        " sure you entered the proper Movement Ticket.";
			    // 
			    // tableLayoutPanel2
			    // 
			    this.tableLayoutPanel2.ColumnCount = 1;
			    this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			    this.tableLayoutPanel2.Controls.Add(this.xLabel5, 0, 1);
			    this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			    this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			    this.tableLayoutPanel2.RowCount = 3;
			    this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			    this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			    this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			    this.tableLayoutPanel2.Size = new System.Drawing.Size(200, 100);
			    this.tableLayoutPanel2.TabIndex = 0;
			    // 
			    // xLabel5
			    // 
			    this.xLabel5.AutoSize = true;
			    this.xLabel5.Dock = System.Windows.Forms.DockStyle.Fill;
			    this.xLabel5.Location = new System.Drawing.Point(3, 20);
			    this.xLabel5.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
			    this.xLabel5.Name = "xLabel5";
			    this.xLabel5.Size = new System.Drawing.Size(194, 15);
			    this.xLabel5.TabIndex = 1;
			    this.xLabel5.Text = "Movement Ticket:";
			    this.xLabel5.UseMnemonic = false;
			    this.xLabel5.UseTransparentPainting = false;
			    // 
			    // label1
			    // 
			    this.label1.AutoSize = true;
			    this.label1.Location = new System.Drawing.Point(3, 0);
			    this.label1.Name = "label1";
			    this.label1.Size = new System.Drawing.Size(395, 22);
			    this.label1.TabIndex = 0;
			    this.label1.Text = resources.GetString("label1.Text");
			    // 
			    // xWizardWeber2Page
			    // 
			    this.xWizardWeber2Page.AllowMoveNext = false;
			    this.xWizardWeber2Page.Controls.Add(this.grpWeberConnection);
			    this.xWizardWeber2Page.Controls.Add(this.grpWeberMemberCfg);
			    this.xWizardWeber2Page.Description = "Configure Webervation 2 Memeber and Connection to WeberDb";
			    this.xWizardWeber2Page.Location = new System.Drawing.Point(19, 73);
			    this.xWizardWeber2Page.Name = "xWizardWeber2Page";
			    this.xWizardWeber2Page.NextPage = this.pageRestoreType;
			    this.xWizardWeber2Page.PreviousPage = this.pageChooseSource;
			    this.xWizardWeber2Page.Size = new System.Drawing.Size(459, 237);
			    this.xWizardWeber2Page.TabIndex = 1021;
			    this.xWizardWeber2Page.Text = "Webervations 2 Import";
			    // 
			    // grpWeberMemberCfg
			    // 
			    this.grpWeberMemberCfg.Controls.Add(this.lbMemberName);
			    this.grpWeberMemberCfg.Controls.Add(this.button1);
			    this.grpWeberMemberCfg.Controls.Add(this.txtMemberID);
			    this.grpWeberMemberCfg.Controls.Add(this.label3);
			    this.grpWeberMemberCfg.Controls.Add(this.label2);
			    this.grpWeberMemberCfg.Location = new System.Drawing.Point(28, 4);
			    this.grpWeberMemberCfg.Name = "grpWeberMemberCfg";
			    this.grpWeberMemberCfg.Size = new System.Drawing.Size(402, 84);
			    this.grpWeberMemberCfg.TabIndex = 0;
			    this.grpWeberMemberCfg.TabStop = false;
			    this.grpWeberMemberCfg.Text = "Select Webervations MemberID";
			    // 
			    // label2
			    // 
			    this.label2.AutoSize = true;
			    this.label2.Location = new System.Drawing.Point(9, 25);
			    this.label2.Name = "label2";
			    this.label2.Size = new System.Drawing.Size(68, 13);
			    this.label2.TabIndex = 0;
			    this.label2.Text = "Memeber ID:";
			    // 
			    // label3
			    // 
			    this.label3.AutoSize = true;
			    this.label3.Location = new System.Drawing.Point(9, 51);
			    this.label3.Name = "label3";
			    this.label3.Size = new System.Drawing.Size(80, 13);
			    this.label3.TabIndex = 1;
			    this.label3.Text = "Property Name:";
			    // 
			    // txtMemberID
			    // 
			    this.txtMemberID.Location = new System.Drawing.Point(95, 22);
			    this.txtMemberID.Name = "txtMemberID";
			    this.txtMemberID.Size = new System.Drawing.Size(100, 20);
			    this.txtMemberID.TabIndex = 2;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtMemberID), true);
			    // 
			    // button1
			    // 
			    this.button1.Location = new System.Drawing.Point(319, 20);
			    this.button1.Name = "button1";
			    this.button1.Size = new System.Drawing.Size(63, 23);
			    this.button1.TabIndex = 3;
			    this.button1.Text = "Check";
			    this.button1.UseVisualStyleBackColor = true;
			    this.button1.Click += new System.EventHandler(this.Button1Click);
			    // 
			    // lbMemberName
			    // 
			    this.lbMemberName.AutoSize = true;
			    this.lbMemberName.Location = new System.Drawing.Point(95, 51);
			    this.lbMemberName.Name = "lbMemberName";
			    this.lbMemberName.Size = new System.Drawing.Size(27, 13);
			    this.lbMemberName.TabIndex = 4;
			    this.lbMemberName.Text = "N/A";
			    // 
			    // label4
			    // 
			    this.label4.AutoSize = true;
			    this.label4.Location = new System.Drawing.Point(9, 28);
			    this.label4.Name = "label4";
			    this.label4.Size = new System.Drawing.Size(50, 13);
			    this.label4.TabIndex = 0;
			    this.label4.Text = "Account:";
			    // 
			    // label5
			    // 
			    this.label5.AutoSize = true;
			    this.label5.Location = new System.Drawing.Point(9, 52);
			    this.label5.Name = "label5";
			    this.label5.Size = new System.Drawing.Size(56, 13);
			    this.label5.TabIndex = 1;
			    this.label5.Text = "Password:";
			    // 
			    // label6
			    // 
			    this.label6.AutoSize = true;
			    this.label6.Location = new System.Drawing.Point(9, 76);
			    this.label6.Name = "label6";
			    this.label6.Size = new System.Drawing.Size(46, 13);
			    this.label6.TabIndex = 2;
			    this.label6.Text = "Domain:";
			    // 
			    // grpWeberConnection
			    // 
			    this.grpWeberConnection.Controls.Add(this.lkWeberFeedURL);
			    this.grpWeberConnection.Controls.Add(this.btnCheckWeberFeed);
			    this.grpWeberConnection.Controls.Add(this.txtWeberDomain);
			    this.grpWeberConnection.Controls.Add(this.txtWeberPassword);
			    this.grpWeberConnection.Controls.Add(this.txtWeberUser);
			    this.grpWeberConnection.Controls.Add(this.label6);
			    this.grpWeberConnection.Controls.Add(this.label5);
			    this.grpWeberConnection.Controls.Add(this.label4);
			    this.grpWeberConnection.Enabled = false;
			    this.grpWeberConnection.Location = new System.Drawing.Point(28, 94);
			    this.grpWeberConnection.Name = "grpWeberConnection";
			    this.grpWeberConnection.Size = new System.Drawing.Size(402, 129);
			    this.grpWeberConnection.TabIndex = 1;
			    this.grpWeberConnection.TabStop = false;
			    this.grpWeberConnection.Text = "Configure Connection Credentials and URL";
			    // 
			    // txtWeberUser
			    // 
			    this.txtWeberUser.Location = new System.Drawing.Point(71, 25);
			    this.txtWeberUser.Name = "txtWeberUser";
			    this.txtWeberUser.Size = new System.Drawing.Size(130, 20);
			    this.txtWeberUser.TabIndex = 3;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtWeberUser), true);
			    // 
			    // txtWeberPassword
			    // 
			    this.txtWeberPassword.Location = new System.Drawing.Point(71, 49);
			    this.txtWeberPassword.Name = "txtWeberPassword";
			    this.txtWeberPassword.Size = new System.Drawing.Size(130, 20);
			    this.txtWeberPassword.TabIndex = 4;
			    this.txtWeberPassword.UseSystemPasswordChar = true;
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtWeberPassword), true);
			    // 
			    // txtWeberDomain
			    // 
			    this.txtWeberDomain.Location = new System.Drawing.Point(71, 73);
			    this.txtWeberDomain.Name = "txtWeberDomain";
			    this.txtWeberDomain.Size = new System.Drawing.Size(100, 20);
			    this.txtWeberDomain.TabIndex = 5;
			    this.txtWeberDomain.Text = "WVRGROUP";
			    this.ruleValidationProvider.SetValidateRules((System.Windows.Forms.Control)(this.txtWeberDomain), true);
			    // 
			    // btnCheckWeberFeed
			    // 
			    this.btnCheckWeberFeed.Location = new System.Drawing.Point(319, 23);
			    this.btnCheckWeberFeed.Name = "btnCheckWeberFeed";
			    this.btnCheckWeberFeed.Size = new System.Drawing.Size(63, 23);
			    this.btnCheckWeberFeed.TabIndex = 6;
			    this.btnCheckWeberFeed.Text = "Check";
			    this.btnCheckWeberFeed.UseVisualStyleBackColor = true;
			    this.btnCheckWeberFeed.Click += new System.EventHandler(this.BtnCheckWeberFeedClick);
			    // 
			    // lkWeberFeedURL
			    // 
			    this.lkWeberFeedURL.AutoSize = true;
			    this.lkWeberFeedURL.Location = new System.Drawing.Point(261, 104);
			    this.lkWeberFeedURL.Name = "lkWeberFeedURL";
			    this.lkWeberFeedURL.Size = new System.Drawing.Size(121, 13);
			    this.lkWeberFeedURL.TabIndex = 7;
			    this.lkWeberFeedURL.TabStop = true;
			    this.lkWeberFeedURL.Text = "Change XML Feed URL";
			    this.lkWeberFeedURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LkWeberFeedURLLinkClicked);
			    // 
			    // InitializationWizard
			    // 
			    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			    this.ClientSize = new System.Drawing.Size(497, 370);
			    this.Controls.Add(this.initWizard);
			    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			    this.Name = "InitializationWizard";
			    this.controlPositionProvider.SetPersistLayout((System.Windows.Forms.Control)(this), true);
			    this.ShowInTaskbar = true;
			    this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			    this.tabOrderProvider.SetTabScheme((System.Windows.Forms.Control)(this), Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
			    this.Text = " MelleRix GT Initialization";
			    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InitializationWizard_FormClosing);
			    this.Load += new System.EventHandler(this.InitializationWizard_Load);
			    ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			    this.initWizard.ResumeLayout(false);
			    this.pagePastSales.ResumeLayout(false);
			    this.pagePastSales.PerformLayout();
			    this.grpPastSales.ResumeLayout(false);
			    this.grpPastSales.PerformLayout();
			    this.xFlowLayoutPanel1.ResumeLayout(false);
			    this.xFlowLayoutPanel1.PerformLayout();
			    this.pageFinalTasks.ResumeLayout(false);
			    this.pageFinalTasks.PerformLayout();
			    this.pageRestoreFromPortalProgress.ResumeLayout(false);
			    this.layoutRestoreFromPortal.ResumeLayout(false);
			    this.layoutRestoreFromPortal.PerformLayout();
			    this.pageChooseScenario.ResumeLayout(false);
			    this.pageChooseScenario.PerformLayout();
			    this.layoutManTypeHelp.ResumeLayout(false);
			    this.layoutManTypeHelp.PerformLayout();
			    this.grpManagementType.ResumeLayout(false);
			    this.grpManagementType.PerformLayout();
			    this.layoutManagementType.ResumeLayout(false);
			    this.layoutManagementType.PerformLayout();
			    this.pageChooseSource.ResumeLayout(false);
			    this.pageChooseSource.PerformLayout();
			    this.xRadioGroupBox1.ResumeLayout(false);
			    this.xRadioGroupBox1.PerformLayout();
			    this.layoutChooseDatabase.ResumeLayout(false);
			    this.layoutChooseDatabase.PerformLayout();
			    this.pageRestoreType.ResumeLayout(false);
			    this.pageRestoreType.PerformLayout();
			    this.grpRestoreOptions.ResumeLayout(false);
			    this.grpRestoreOptions.PerformLayout();
			    this.layoutRestoreOptions.ResumeLayout(false);
			    this.layoutRestoreOptions.PerformLayout();
			    this.pageRestoreFromPortalPrecheck.ResumeLayout(false);
			    this.pageRestoreFromPortalPrecheck.PerformLayout();
			    this.layoutMovementTicket.ResumeLayout(false);
			    this.layoutMovementTicket.PerformLayout();
			    this.tblsubMovementTicket.ResumeLayout(false);
			    this.tblsubMovementTicket.PerformLayout();
			    this.tblSubMovementTicket2.ResumeLayout(false);
			    this.tblSubMovementTicket2.PerformLayout();
			    this.layoutWait.ResumeLayout(false);
			    this.layoutWait.PerformLayout();
			    ((System.ComponentModel.ISupportInitialize)(this.picAnimatedWait)).EndInit();
			    this.pageActivation.ResumeLayout(false);
			    this.pageActivation.PerformLayout();
			    this.tblMiddle.ResumeLayout(false);
			    this.tblMiddle.PerformLayout();
			    this.pageInitialization.ResumeLayout(false);
			    this.pageInitialization.PerformLayout();
			    this.pageRestoreFromFile.ResumeLayout(false);
			    this.pageRestoreFromFile.PerformLayout();
			    this.pageRestoreFromFileProgress.ResumeLayout(false);
			    this.layoutRestoreFromFileProgress.ResumeLayout(false);
			    this.layoutRestoreFromFileProgress.PerformLayout();
			    ((System.ComponentModel.ISupportInitialize)(this.picAnimatedLogo)).EndInit();
			    this.pageSelectDatabase.ResumeLayout(false);
			    this.layoutOpenImportDb.ResumeLayout(false);
			    this.layoutOpenImportDb.PerformLayout();
			    this.pageRoomAssignment.ResumeLayout(false);
			    this.tableLayoutPanel1.ResumeLayout(false);
			    this.tableLayoutPanel1.PerformLayout();
			    this.pageImport.ResumeLayout(false);
			    this.layoutImportProgress.ResumeLayout(false);
			    this.layoutImportProgress.PerformLayout();
			    this.pageRestoreFromPortalMovementKeyError.ResumeLayout(false);
			    this.tableLayoutPanel2.ResumeLayout(false);
			    this.tableLayoutPanel2.PerformLayout();
			    this.xWizardWeber2Page.ResumeLayout(false);
			    this.grpWeberMemberCfg.ResumeLayout(false);
			    this.grpWeberMemberCfg.PerformLayout();
			    this.grpWeberConnection.ResumeLayout(false);
			    this.grpWeberConnection.PerformLayout();
			    this.ResumeLayout(false);
			}
		}
}

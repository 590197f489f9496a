using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;
using System.Diagnostics;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// Walks the user through the process of starting a new company, patching-in, and so on.
	/// </summary>
	public partial class InitializationWizard : PmsForm
	{

		/// <summary>
		/// Set if there is a runtime exception.
		/// </summary>
		public Exception RuntimeException = null;

		/// <summary>
		/// The process that actually does the work of initialization.
		/// </summary>
		private InitProcess _initProcess = null;

		/// <summary>
		/// A thread that pings the server.
		/// </summary>
		private Thread _pinger = null;

		/// <summary>
		/// Our styled timer.
		/// </summary>
		private System.Windows.Forms.Timer _timer = null;

		/// <summary>
		/// The activation key entered.
		/// </summary>
		private string _activationKey;

		/// <summary>
		/// Set from controls enable or disable form closing.
		/// </summary>
		private bool _prohibitFormClosing = false;

		/// <summary>
		/// The diagnostic radio button.
		/// </summary>
		private readonly XRadioButton _rbDiagnosticRestore;

		/// <summary>
		/// Link to the server passed to us from a previous window.
		/// </summary>
		private ServerStreamLink _restoreFromFileServerStreamLink;

		/// <summary>
		/// Is our computer registered?
		/// </summary>
		private bool _registeredComputer = false;

		/// <summary>
		/// Is there data on the portal server?
		/// </summary>
		private bool _dataOnServer = false;

		/// <summary>
		/// Delegate for ValidateComputer call.
		/// </summary>
		private ValidateComputerDelegate _validateComputerDelegate = null;

		/// <summary>
		/// Delegate for IsDataOnComputer call.
		/// </summary>
		private IsDataOnComputerDelegate _isDataOnServerDelegate = null;

		/// <summary>
		/// Delegate reference.
		/// </summary>
		private IAsyncResult _delegateReference = null;

		/// <summary>
		/// URL for obtaining a movement ticket.
		/// </summary>
		private string _movementTicketUrl;


		/// <summary>
		/// The movement ticket, once it has been generated and authorized.
		/// </summary>
		private MovementTicket _ticket = null;

		/// <summary>
		/// Set if the final tasks have started.
		/// </summary>
		private bool _doneFinalTasks = false;
		
		/// <summary>
		/// Credentials for the Weber database migration.
		/// </summary>
		private string _weberUser;
		private string _weberPassword;
		private string _weberDomain;

		private WeberScenario _weberScenario;

		private IContainer components;
		private XWizard initWizard;
		private XWizardIntroductionPage pageIntroduction;
		private XWizardFinishPage pageFinish;
		private XWizardPage pageSelectDatabase;
		private XTableLayoutPanel layoutOpenImportDb;
		private XTextBox txtImportDatabasePath;
		private XButton btnImportDatabasePath;
		private XLabel lblImportDatabasePath;
		private XWizardPage pageImport;
		private XTableLayoutPanel layoutImportProgress;
		private XLabel lblImportPhase;
		private TextBox ImportPage_errorLabel;
		private XProgressBar progressBarImport;
		private XLabel lblImportWorkProgress;
		private XWizardPage pageChooseSource;
		private XRadioButton rbUseDemoDatabase;
		private XRadioGroupBox xRadioGroupBox1;
		private XFlowLayoutPanel layoutChooseDatabase;
		private XRadioButton rbImportDatabase;
		private XLabel lblTips;
		private XRadioButton rbUseBlank;
		private XWizardPage pageActivation;
		private XTableLayoutPanel tblMiddle;
		private XLinkLabel lblActivationInstructions;
		private XLabel lblRegKey;
		private XMaskedTextBox txtActKeyPart5;
		private XLabel lblDash4;
		private XMaskedTextBox txtActKeyPart4;
		private XLabel lblDash3;
		private XMaskedTextBox txtActKeyPart3;
		private XLabel lblDash2;
		private XMaskedTextBox txtActKeyPart2;
		private XLabel lblDash1;
		private XMaskedTextBox txtActKeyPart1;
		private XWizardPage pageInitialization;
		private XProgressBar progInit;
		private XLabel lblProgress;
		private XWizardPage pageChooseScenario;
		private XRadioGroupBox grpManagementType;
		private XFlowLayoutPanel layoutManagementType;
		private XRadioButton rbScenario1;
		private XRadioButton rbScenario2;
		private XRadioButton rbScenario3;
		private XRadioButton rbRestoreBackup;
		private XWizardPage pageRestoreType;
		private XRadioGroupBox grpRestoreOptions;
		private XFlowLayoutPanel layoutRestoreOptions;
		private XRadioButton rbRestoreLocal;
		private XRadioButton rbRestorePortal;
		private XLabel lblRestoreLocal;
		private XLabel lblRestorePortal;
		private XWizardPage pageRestoreFromFile;
		private XTextBox txtOpenBackupFile;
		private XLabel lblOpenBackupFile;
		private XButton btnOpenBackupFile;
		private XLabel lblTipsGT;
		private XLabel lblTipsAlririx;
		private XWizardPage pageRestoreFromFileProgress;
		private XFlowLayoutPanel layoutRestoreFromFileProgress;
		private XLabel lblRestoreFromFileProgress;
		private PictureBox picAnimatedLogo;
		private XLabel lblScenario1;
		private XLabel lblScenario2;
		private XLabel lblScenario3;
		private XWizardPage pageRestoreFromPortalProgress;
		private XTableLayoutPanel layoutRestoreFromPortal;
		private XProgressBar progressBarRestoreDownload;
		private XLabel lblRestoreInstructions;
		private XLabel lblRestoreDownload;
		private XWizardPage pagePastSales;
		private XRadioGroupBox grpPastSales;
		private XFlowLayoutPanel xFlowLayoutPanel1;
		private XLabel lblPastSales;
		private XRadioButton rb1Month;
		private XRadioButton rb6Months;
		private XRadioButton rb12Months;
		private XRadioButton rb24Months;
		private XTableLayoutPanel layoutManTypeHelp;
		private XLinkLabel linkMgmntOptHelp;
		private XButton btnCopyToClipboard;
		private XLabel lblDemoCaution;
		private XWizardPage pageRoomAssignment;
		private TableLayoutPanel tableLayoutPanel1;
		private XLabel xLabel1;
		private LinkLabel linkSetupRoomTypes;
		private LinkLabel linkSetupRooms;
		private XLabel xLabel2;
		private XWizardPage pageFinalTasks;
		private XLabel xLabel3;
		private ProgressBar progressBar1;
		private XWizardPage pageRestoreFromPortalPrecheck;
		private XWizardPage pageRestoreFromPortalMovementKeyError;
		private Label lblPrecheckBackupStatus;
		public Label lblPrecheckBackup;
		private Label lblRestoreFromPortalMovementKeyError;
		private Label lblPrecheckComputerStatus;
		private Label lblPrecheckComputerColon;
		private Label lblPrecheckBackupColon;
		private Label lblMoving;
		private TableLayoutPanel layoutMovementTicket;
		private TableLayoutPanel tableLayoutPanel2;
		private XLabel xLabel5;
		private Label label1;
		private TableLayoutPanel tblsubMovementTicket;
		private XMaskedTextBox txtMoveKeyPart5;
		private XLabel lblMDash4;
		private XMaskedTextBox txtMoveKeyPart4;
		private XLabel lblMDash3;
		private XMaskedTextBox txtMoveKeyPart3;
		private XLabel lblMDash2;
		private XMaskedTextBox txtMoveKeyPart2;
		private XLabel lblMDash1;
		private XMaskedTextBox txtMoveKeyPart1;
		private Label lblBadTicket;
		private XFlowLayoutPanel layoutWait;
		private PictureBox picAnimatedWait;
		private Label lblPrecheckheader;
		private Label lblPrecheckComputer;
		private XProgressBar progressBarRestoreImport;
		private XLabel lblRestoreImport;
		private TableLayoutPanel tblSubMovementTicket2;
		private Label lblEnterDatabaseMoveCode;
		private LinkLabel linkGenerateDatabaseMoveCode;
		private XRadioButton rb5years;
		private XRadioButton rb7years;
		private XRadioButton xrbImportWeber2;
		private XWizardPage xWizardWeber2Page;
		private GroupBox grpWeberMemberCfg;
		private Label lbMemberName;
		private Button button1;
		private TextBox txtMemberID;
		private Label label3;
		private Label label2;
		private GroupBox grpWeberConnection;
		private LinkLabel lkWeberFeedURL;
		private Button btnCheckWeberFeed;
		private TextBox txtWeberDomain;
		private TextBox txtWeberPassword;
		private TextBox txtWeberUser;
		private Label label6;
		private Label label5;
		private Label label4;

		/// <summary>
		/// Factory method to create and configure the wizard for a simple activation.
		/// </summary>
		/// <returns>The configured wizard.</returns>
		public static InitializationWizard StartAtActivation()
		{
			InitializationWizard initWizard = new InitializationWizard();
			initWizard.pageIntroduction.NextPage = initWizard.pageActivation;
			return initWizard;
		}

		/// <summary>
		/// Factory method to create and configure the wizard to initialize an already activated company.
		/// </summary>
		/// <returns>The configured wizard.</returns>
		public static InitializationWizard StartAtInitialization()
		{
			InitializationWizard initWizard = new InitializationWizard();
			// This path skips the activation page, so the stored company key is used for
			// BeginInitialize.
			initWizard._activationKey = Company.Get(Session.State.Token).ActivationKey;
			initWizard.pageIntroduction.NextPage = initWizard.pageInitialization;
			// The user cannot step back from the scenario page when the wizard starts at
			// initialization.
			initWizard.pageChooseScenario.AllowMovePrevious = false;
			return initWizard;
		}

		/// <summary>
		/// Returns true if this instance should allow the user to select the diagnostic mode option.
		/// </summary>
		private static bool AllowDiagnosticMode
    {
			get
			{
				// Any value for the key, even an empty one, enables diagnostic mode. Only its
				// absence disables it.
				return (ConfigurationManager.AppSettings["EnableDiagnosticMode"] != null);
			}
		}

		string _weberURL="http://203.0.113.35/tools/migration/feeds/";
		/// <summary>
		/// Initialize the components of this form.
		/// </summary>
		public InitializationWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			lblActivationInstructions.TabStop = false; 

			// Start the wizard at some point.
			initWizard.SelectedPage = pageIntroduction;
			pageIntroduction.IntroductionText = Messages.InitWizard_Introduction;

			lblActivationInstructions.Text = Messages.InitWizard_Activation;

			lblRestoreLocal.Text = Messages.RestoreLocalBackup;
			lblRestorePortal.Text = Messages.RestorePortalBackup;
			lblRestoreFromFileProgress.Text = Messages.RestoreFromFileProgress;
			this.lblImportPhase.Text = "";
			this.lblImportWorkProgress.Text = "";

			if(AllowDiagnosticMode)
			{
				// In diagnostic mode the diagnostic restore option is pre-selected instead of the
				// local restore. The portal option then shows a warning whenever it is clicked.
				this._rbDiagnosticRestore = new XRadioButton();
				this._rbDiagnosticRestore.Text="Diagnostic Restore From Portal";
				this._rbDiagnosticRestore.Checked = true;
				this.rbRestoreLocal.Checked = false;
				this.layoutRestoreOptions.Controls.Add(this._rbDiagnosticRestore);
				rbRestorePortal.Click += delegate
				 {
					 ShowError("WARNING!! YOU ALMOST CERTAINLY SHOULD NOT BE USING THIS OPTION IN DEBUG MODE. \r\nTo restore an account from the portal in diagnostic mode (where we prevent you from replicating to the portal or doing bad things with the customer's data), USE THE OTHER OPTION.");
				 };
			}
		}

		/// <summary>
		/// Run our initialization wizard.
		/// </summary>
		public void Run()
		{
			InitializeInitProcess();
			this.ShowDialog();
			// DisposeInitProcess also runs from OnClosed and from cancel. The null checks make
			// repeated calls harmless.
			DisposeInitProcess();
		}

		/// <summary>
		/// Show an error message.
		/// </summary>
		/// <param name="str">The error.</param>
		private void ShowError(string str)
		{
			MessageBox.Show(this, str, Messages.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Set the progress bar progress value.
		/// </summary>
		/// <param name="progbar">The progress bar.</param>
		/// <param name="progress">The progress.</param>
		private void SetProgress(XProgressBar progbar, ProgressReport progress)
		{
			// A Work value of -1 shows an empty bar. Maximum is set to 1 rather than 0 so the bar
			// still has a valid range.
			if (progress.Work == -1)
			{
				progbar.Value = 0;
				progbar.Maximum = 1;
				return;
			}
			// Check the range.
			if (progbar.Maximum != progress.Work)
			{
				// When the range changes, the value is reset to 0 before the new maximum is set,
				// so the bar starts over for the new unit of work. For example, a bar at 80 of 100
				// that receives Work 50 becomes 0 of 50.
				progbar.Value = 0;
				progbar.Maximum = progress.Work;
			}
			if (progbar.Value != progress.Progress)
			{
				// A Progress value of -1 is logged and shown as 0 instead of being assigned to the
				// bar.
				if (progress.Progress == -1)
				{
					if (_initProcess != null)
						_initProcess.LogMessage("Tried to set a -1 to a progress bar. Setting 0 instead.");
					progbar.Value = 0;
					return;
				}
				// Progress beyond the maximum is clamped. After the range check, Maximum equals
				// Work, so Value is set to Work. For example, progress 120 with work 100 shows
				// 100.
				if (progbar.Maximum < progress.Progress)
				{
					_initProcess.LogMessage("Tried to set an invalid (too high) value to a progress bar. Clamping to maximum.");
					progbar.Value = progress.Work;
					return;
				}
				progbar.Value = progress.Progress;
			}
		}


		/// <summary>
		/// If we're OK to cancel at this time, allow it, otherwise don't.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void InitializationWizard_FormClosing(object sender, FormClosingEventArgs e)
		{
			// While _prohibitFormClosing is set, every close attempt is refused, including the
			// window's close box.
			if (_prohibitFormClosing)
			{
				ShowMessage(this, "Sorry, this process cannot be interrupted. Please wait until the processing is finished.");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Clean up our init process and pinger.
		/// </summary>
		/// <param name="e">The event args. This method calls Dispose on the initialize process before calling the base class' function.</param>
		protected override void OnClosed(EventArgs e)
		{
			DisposeInitProcess();
			KillTimer();
		}

		/// <summary>
		/// Cancel, and destroy our init process. 
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Sent.</param>
		private void InitWizardCancel(object sender, System.EventArgs e)
		{
			// Cancel tears down the init process and timer immediately, instead of waiting for the
			// form to close.
			this.DialogResult = DialogResult.Cancel;
			DisposeInitProcess();
			KillTimer();
		}

		private void InitWizardFinish(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Start an initProcess object.
		/// </summary>
		private void InitializeInitProcess()
		{
			_initProcess = ClientBusinessProcess.CreateInitProcess();
			// The pinger renews the remoting lease to two minutes every minute, so the init
			// process object always has about a minute of margin before the server could collect
			// it. The loop only ends when DisposeInitProcess aborts the thread.
			_pinger = new Thread(delegate()
				{
					while (true)
					{
						if (_initProcess != null)
						{
							Log.Debug("InitProcessPinger - Needed to renew the lease!!!");
							((ILease)_initProcess.GetLifetimeService()).Renew(TimeSpan.FromMinutes(2)); // Yes, there's support for .Net Remoting
						}
						Thread.Sleep(TimeSpan.FromMinutes(1));
					}
				});
			_pinger.Start();
		}

		/// <summary>
		/// Destroy out init process.
		/// </summary>
		private void DisposeInitProcess()
		{
			if (_initProcess != null)
			{
				_initProcess.Dispose();
				_initProcess = null;
			}
			if (_pinger != null)
			{
				_pinger.Abort();
				_pinger = null;
			}
		}

		/// <summary>
		/// Start our timer, setting it's properties appropriately.
		/// </summary>
		/// <param name="callback">The callback.</param>
		private void StartTimer(EventHandler callback)
		{
			// Only one timer is kept at a time. Starting a new page's polling disposes the
			// previous page's timer first.
			KillTimer();
			_timer = new System.Windows.Forms.Timer();
			_timer.Interval = 20;
			// The page-specific handler rides in Tag, so TimerTick can wrap any callback with the
			// same stop and restart logic.
			_timer.Tag = callback;
			_timer.Tick += new EventHandler(this.TimerTick);
			_timer.Start();
		}

		/// <summary>
		/// Kill our timer if it exists.
		/// </summary>
		private void KillTimer()
		{
			if (_timer != null)
				_timer.Dispose();
			_timer = null;
		}

		/// <summary>
		/// Our default timer message.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ingored.</param>
		private void TimerTick(object sender, EventArgs e)
		{
			// The timer is stopped while the callback runs so that a slow callback cannot be
			// re-entered by the next 20 ms tick.
			_timer.Stop();
			((EventHandler)_timer.Tag)(sender, e);
			// The callback may have called KillTimer, for example on success or error, which sets
			// _timer to null. In that case the timer must not be restarted.
			if (_timer != null)
				_timer.Start();
		}

		/// <summary>
		/// Open the activation URL from the Messages resource file.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">ignored.</param>
		private void LblActivationInstructionsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(Messages.ActivationUrl);
			}
			catch (Exception exc)
			{
				throw new ApplicationException(Messages.LoadingBrowser, exc);
			}
		}

		/// <summary>
		/// Move to each text box in succession
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TxtActKeyPartTextChanged(object sender, EventArgs e)
		{
			XMaskedTextBox txtBox = sender as XMaskedTextBox;
			if (txtBox != null && txtBox.MaskCompleted)
			{
				// Once one part's mask is complete, focus moves to the next control in tab order,
				// so the key can be typed without tabbing.
				this.SelectNextControl(txtBox, true, true, true, false);
			}
		}



		/// <summary>
		/// Decrypt the key, check it's expiration date. If it's good, use it.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">If we cannot do it, cancel going forward.</param>
		private void PageActivationBeforeMoveNext(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The five key boxes are joined with four dashes into one string before decryption. A
			// null result from decryption means the key was rejected.
			string actKey = txtActKeyPart1.Text + "-" + txtActKeyPart2.Text + "-" + txtActKeyPart3.Text + "-" +
				txtActKeyPart4.Text + "-" + txtActKeyPart5.Text;

			ActivationInfo info = Activation.DecryptActivationKey(actKey);
			if (info == null)
			{
				ShowError(Messages.ActivationFailed);
				txtActKeyPart1.SelectAll();
				txtActKeyPart1.Focus();
				// The move is cancelled so the user stays on the activation page with the first
				// part selected for retyping.
				e.Cancel = true;
				return;
			}
			_activationKey = actKey;
		}

		#region Initialize Page Events

		/// <summary>
		/// Our Initialize page event.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void PageInitializationAfterDisplay(object sender, EventArgs e)
		{
			// Initialization runs asynchronously on the init process. This page only polls its
			// progress on the timer.
			_initProcess.BeginInitialize(_activationKey);
			this.progInit.Maximum = 100;
			this.progInit.Minimum = 0;
			StartTimer(new EventHandler(PageInitializationTick));
		}

		/// <summary>
		/// Our Initialize page's tick.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void PageInitializationTick(object sender, EventArgs e)
		{
			ProgressReport prog = _initProcess.Progress;
			// NestedProgress is a fraction scaled to the 0 to 100 range set in
			// PageInitializationAfterDisplay. For example, 0.42 becomes 42.
			this.progInit.Value = (int)(_initProcess.NestedProgress * 100);
			if (prog.status == ProgressReport.Status.Succeeded)
			{
				KillTimer();
				// On success, the wizard jumps straight to the portal restore precheck instead of
				// following the page order.
				initWizard.SelectedPage = pageRestoreFromPortalPrecheck;

				// In this configuration choosing the database is on a dead end, so we remove the backward
				// arrow altogether.
				this.pageChooseSource.PreviousPage = null;
			}
			if (prog.status == ProgressReport.Status.Failed)
			{
				KillTimer();
				// RuntimeException is public and read by the caller, so the write is done under
				// the form's lock.
				lock (this)
				{
					RuntimeException = prog.Exception;
				}
				// Abort, rather than Cancel, tells the caller that initialization failed and that
				// RuntimeException holds the cause.
				this.DialogResult = DialogResult.Abort;
				this.Close();
			}
		}

		#endregion

		#region Choose Source Page Events

		/// <summary>
		/// Set the next page based on the radiobutton settings for this page. If we throw an exception, we'll cancel the move.
		/// </summary>		
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Cancel if we can't handle the route we've chosen for some reason.</param>
		private void PageChooseSourceBeforeMoveNext(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Exactly one source option is expected to be checked. Any unrecognized option throws,
			// which cancels the move.
			if (rbImportDatabase.Checked)
			{
				pageChooseSource.NextPage = pageSelectDatabase;
			}
			else if (rbUseBlank.Checked)
				pageChooseSource.NextPage = pageChooseScenario;
			else if (rbUseDemoDatabase.Checked)
			{
				// No database selection required.
				pageChooseSource.NextPage = pageChooseScenario;
				// Nothing to exist when there's no database import.
				txtOpenBackupFile.Text = "";
			}
			// Restore from a backup file.
			else if (rbRestoreBackup.Checked)
			{
				pageChooseSource.NextPage = pageRestoreFromFile;
			}
			// Weber database import.
			else if (xrbImportWeber2.Checked)
			{
				// The Weber import mode is selected on the init process before its settings page
				// is shown.
				_initProcess.SelectWeber2Import();
				pageChooseSource.NextPage = xWizardWeber2Page;
			}
			else
				throw new ApplicationException("The initialization wizard does not support the selected source database option.");
		}


		#endregion

		#region Choose Scenario

		private void PageChooseScenarioBeforeDisplay(object sender, EventArgs e)
		{
			// Both Weber scenarios keep the page routing that was already configured. Only the
			// file import and blank or demo paths are rewired here.
			if(this._weberScenario== WeberScenario.Weber1 )
            {
				return;
			}
			if(this._weberScenario== WeberScenario.Weber2 )
			{
				return;
			}
			// A non-empty import path means the user came through database selection, so Back
			// returns there and Next goes to the import.
			if (!Str.IsEmpty(txtImportDatabasePath.Text))
			{
				pageChooseScenario.PreviousPage = pageSelectDatabase;
				pageChooseScenario.NextPage = pageImport;
			}
			else
				pageChooseScenario.PreviousPage = pageChooseSource;
		}


		/// <summary>
		/// When the user requests help, open up the support document for the management options.
		/// </summary>
		private void LinkMgmntOptHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			OnHelpRequested(new HelpEventArgs(Cursor.Position));
		}

		/// <summary>
		/// Based on what options are selected, determine the appropriate scenario to go to next. If scenario 1 is selected, 
		/// we go directly to importing. Otherwise, we'll scan the database to find room types and rooms, and proceed by
		/// starting the room assignment wizard.
		/// </summary>		
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void PageChooseScenarioBeforeMoveNext(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ManagementType roomManagementType;
			ManagementType rateManagementType;
			// Get the selected scenario managemen types and activation key.
			// Get the select management type corresponding to the radio selected.
			string act;
			// Scenario mapping: scenario 1 manages rooms and rates by room, scenario 2 manages rates
			// by room type and rooms by room, and scenario 3 manages both by room type. Each
			// scenario uses demo key index 0, 1 or 2.
			if (rbScenario1.Checked)
			{
				roomManagementType = rateManagementType = ManagementType.ByRoom;
				act = Defaults.Pms.InitializationSettings.DemoActivationKeys[0];
			}
			else if (rbScenario2.Checked)
			{
				rateManagementType = ManagementType.ByRoomType;
				roomManagementType = ManagementType.ByRoom;
				act = Defaults.Pms.InitializationSettings.DemoActivationKeys[1];
			}
			else if (rbScenario3.Checked)
			{
				roomManagementType = rateManagementType = ManagementType.ByRoomType;
				act = Defaults.Pms.InitializationSettings.DemoActivationKeys[2];
			}
			else
				throw new ApplicationException("Invalid form state - no scenario selected");
			// Inform the user via the event log that we're creating an account using the
			// demo key.
			if (rbUseDemoDatabase.Checked)
			{
                Lib.EventLogDefaultWrite(string.Format("0. PAID={0}", Session.State.Token.PortalAccountId));
				// For the demo database, the entered activation key is replaced by the scenario's
				// demo key.
				_activationKey = act;
				// The next page is processed in the PageImportTick, even though it's
				// not the import page.
				pageChooseScenario.NextPage = pageRestoreFromFileProgress;
				// The page's Back button is pointed at the scenario page, because it is reached
				// from here rather than through the restore path.
				pageRestoreFromFileProgress.PreviousPage = pageChooseScenario;
				txtOpenBackupFile.Text = "";
			}
			else // A file to import.
			{
				// Set the management type for the ongoing file import
				_initProcess.SetManagementTypes(Session.State.Token, roomManagementType, rateManagementType);

				if (rbImportDatabase.Checked)
				{
					_initProcess.Scan();
					// With scenario 1, NextPage is left as already configured and room assignment
					// is skipped.
					if (_initProcess.Scenario != 1)
					{
						pageChooseScenario.NextPage = pageRoomAssignment;
					}
				}
				else if (xrbImportWeber2.Checked)
				{	
					// Scenario 1 loads only rooms and goes straight to import. The other scenarios
					// also load room types for assignment.
					if (_initProcess.Scenario != 1)
					{
						_initProcess.LoadWeber2TypesandRooms();
						pageChooseScenario.NextPage = pageRoomAssignment;
					}
					else
					{
						_initProcess.LoadWeber2Rooms();
						pageChooseScenario.NextPage = pageImport;
					}
				}
			}

		}

		#endregion

		#region Select Input Database

		/// <summary>
		/// When the browse button is clicked, prompt the user for the .mdb file for the database to import from.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void SelectInputDatabaseBrowseClick(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Microsoft Office Access Databases (*.mdb)|*.mdb";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				txtImportDatabasePath.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// When the text in the import database path changes, enable the next button if the text is not empty.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void SelectInputDatabasePathTextChanged(object sender, EventArgs e)
		{
			// The Next button is only ever enabled here. Clearing the text does not disable it
			// again.
			if (!Str.IsEmpty(txtImportDatabasePath.Text))
				pageSelectDatabase.AllowMoveNext = true;
		}

		/// <summary>
		/// Show a help message for doing databse imports when the 'help' link is clicked.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void LinkDbImportHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ShowError(Messages.FeatureNotSupportedYet);
		}

		/// <summary>
		/// Load the import file .mdb path into the init process and check its type.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void SelectInputDatabase_BeforeMoveNext(object sender, CancelEventArgs e)
		{
			// Open the database. Setup restore and actual Import from the backup.
			Cursor.Current = Cursors.Default;
			string path = txtImportDatabasePath.Text;
			// A missing file is rejected before anything is streamed to the server.
			if (!File.Exists(path))
			{
				this.ShowError(Messages.FileDoesNotExist);
				e.Cancel = true;
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			bool openError = false;
			Exception errorException = null;
			try
			{
				Log.DebugFormat("Starting to open: {0}", path);
				FileInfo dbfile = new FileInfo(path);
				// The file is streamed to the server through the link. Both the stream and the
				// link are disposed once Load returns.
				using (FileStream fs = File.OpenRead(path))
				using (ServerStreamLink link = new ServerStreamLink(fs, ClientBusinessProcess.CreateServerStreamConnection()))
				{
					Log.DebugFormat("Loading: {0}", dbfile.Name);
					_initProcess.Load(link.ServerStreamConnection, dbfile.Name);
				}
			}
			catch (Exception exception)
			{
				openError = true;
				errorException = exception;
			}
			if (openError)
			{
				Log.Error("Problem selecting database", errorException);
				ShowError(Messages.OpeningDatabase);
				e.Cancel = true;
				Cursor.Current = Cursors.Default;
				return;
			}

			// After a successful load, the detected type decides whether to continue. Invalid
			// legacy files, Weber 1 files and the two older product versions all keep the user on
			// this page.
			if (_initProcess.Type == InitProcess.DatabaseType.NotALegacyDatabase || _initProcess.Type == InitProcess.DatabaseType.NotAnAccessDatabase)
			{
				ShowError(Messages.InvalidLegacyDatabaseFile);
				e.Cancel = true;
			}
			else if (_initProcess.Type == InitProcess.DatabaseType.OldVersionGt)
			{
				e.Cancel = true;
				ShowError(Messages.OldVersionGT);
			}
			else if (_initProcess.Type == InitProcess.DatabaseType.OldVersionAlririx)
			{
				e.Cancel = true;
				ShowError(Messages.OldVersionAlririx);
			}
			// The cursor is restored on every path that reaches the end, whether the move was
			// cancelled or not.
			Cursor.Current = Cursors.Default;
		}

		#endregion

		#region Import Database


		/// <summary>
		/// Start the import process in the AfterDisplay event.
		/// </summary>
		/// <param name="sender">Ignored.</param>
		/// <param name="e">Ignored.</param>
		private void ImportPage_AfterDisplay(object sender, EventArgs e)
		{
			// This operation may take a while...
			DbInstance dbInstance = new DbInstance();
			dbInstance.CommandTimeout = 1200;  // 20 minutes.   


			using (DbContext dbContext = new DbContext(dbInstance))
			{
				_initProcess.BeginImport(Session.State.Token);
			}
			StartTimer(new EventHandler(PageImportTick));
		}


		#endregion
	}
}

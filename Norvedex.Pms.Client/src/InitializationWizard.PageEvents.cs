/*
 * Handles the initialization wizard's page events: import, restore from a backup file or from the
 * portal, choosing a past-sales range, final tasks and the Weber2 connection setup. Long work is
 * started through _initProcess, a delegate's BeginInvoke or a new thread. A tick handler passed to
 * StartTimer then polls that work's state (a ProgressReport, an IAsyncResult or _doneFinalTasks)
 * and calls KillTimer once a terminal state appears, before changing the page. BeforeMoveNext
 * handlers pick each page's NextPage or cancel navigation, and AfterDisplay handlers start the
 * work. Fields such as _dataOnServer, _registeredComputer, _ticket and _movementTicketUrl carry
 * portal precheck results into later pages, and _prohibitFormClosing is set when the portal
 * restore starts and cleared on its failure or when final tasks finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Net;

using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Common.Data;
using Norvedex.Pms.ImmediateJobs;


namespace Norvedex.Pms.Client {
    public partial class InitializationWizard : PmsForm {
		#region PageImport

        /// <summary>
        /// Timer tick for the import page. Each call copies the current Progress into the bar and
        /// labels, and on a terminal status it stops the timer and writes the report. On success
        /// the page may move next but can no longer be cancelled. On failure the bar and navigation
        /// flags are left as they were, so only the report and the copy button change.
        /// </summary>
        private void PageImportTick(object sender, EventArgs e) {
            ProgressReport pr = _initProcess.Progress;
            SetProgress(progressBarImport, pr);
            // For example, a bar Value of 40 and Maximum of 120 give "(40/120)". When pr.Work is 0
            // the label is empty.
            lblImportWorkProgress.Text = pr.Work == 0 ? "" : string.Format("({0}/{1})", progressBarImport.Value, progressBarImport.Maximum);
            lblImportPhase.Text        = pr.message;

            if (pr.status == ProgressReport.Status.Succeeded) {
                // Stopping the timer ends the polling. Without it, this terminal block would run
                // again on every later tick.
                KillTimer();
                SetErrorText();
                pageImport.AllowMoveNext          = true;
                pageImport.AllowCancel            = false;
                progressBarImport.Visible         = false;
                lblImportWorkProgress.Visible     = false;
                // This overwrites the phase text that was set from pr.message above.
                lblImportPhase.Text               = "Finished";
                btnCopyToClipboard.Visible        = true;
            }

            if (pr.status == ProgressReport.Status.Failed) {
                KillTimer();
                SetErrorText();
                btnCopyToClipboard.Visible        = true;
            }
        }

        private void SetErrorText() {
            ImportPage_errorLabel.Text = BuildImportReport();
        }

        /// <summary>
        /// Builds a plain-text report from the current Progress and the process log. The status
        /// header is written only for Succeeded or Failed; any other status writes no header. A
        /// blank line follows, then either a no-warnings line or each log entry prefixed by "* ".
        /// The writer writes into sb, which is returned as the whole report.
        /// </summary>
        private string BuildImportReport() {
            StringBuilder    sb = new StringBuilder();
            StringWriter     w  = new StringWriter(sb);
            ProgressReport   pr = _initProcess.Progress;

            if (pr.status == ProgressReport.Status.Succeeded) {
                w.WriteLine("Import succeeded!");
            } else if (pr.status == ProgressReport.Status.Failed) {
                w.WriteLine("Import failed.  Error message: ");
                w.WriteLine(pr.failureMessage);
                w.WriteLine("Progress: ");
                // The progress state is appended after the failure message.
                w.WriteLine(pr.ToString());
            }

            w.WriteLine();
            List<string> log                 = _initProcess.LogMessages;

            if (log.Count == 0) {
                w.WriteLine("There were no warnings.");
            } else {
                w.WriteLine("Diagnostic messages and warnings:");

                foreach (string line in log) {
                    w.Write("* ");
                    w.WriteLine(line);
                }
            }

            w.Flush();

            return sb.ToString();
        }

        /// <summary>
        /// The report is rebuilt before copying, so the clipboard gets the current state rather
        /// than whatever the label held after the last tick.
        /// </summary>
        private void BtnCopyToClipboardClick(object sender, EventArgs e) {
            SetErrorText();
            Lib.ClipboardSetText(ImportPage_errorLabel.Text);
        }
		#endregion PageImport
		#region PageRestoreType



        /// <summary>
        /// Diagnostic mode is enabled only when it is allowed and its option is checked. The local
        /// option leads to the file restore page, and any other choice goes to the portal precheck.
        /// </summary>
        private void PageRestoreTypeBeforeMoveNext(object sender, CancelEventArgs e) {
            if (AllowDiagnosticMode && _rbDiagnosticRestore.Checked) {
                DbHelper.EnableDiagnosticMode(Session.State.Token);
            }

            pageRestoreType.NextPage=  rbRestoreLocal.Checked ? pageRestoreFromFile : pageRestoreFromPortalPrecheck;
        }

		#endregion PageRestoreType
		#region PageRestoreFromFile

        /// <summary>
        /// Only *.backup files are offered. A cancelled dialog leaves the path text unchanged.
        /// </summary>
        private void BtnOpenBackupFileClick(object sender, EventArgs e) {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter         = "MelleRix GT Backup file (*.backup)|*.backup";

            if (dialog.ShowDialog() == DialogResult.OK) {
                txtOpenBackupFile.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// This only ever enables Next. Whether the file exists is checked in
        /// PageRestoreFromFileBeforeMoveNext.
        /// </summary>
        private void TxtOpenBackupFileTextChanged(object sender, EventArgs e) {
            if (!Str.IsEmpty(txtOpenBackupFile.Text)) {
                pageRestoreFromFile.AllowMoveNext = true;
            }
        }

        private void PageRestoreFromFileBeforeMoveNext(object sender, CancelEventArgs e) {
            // The path is trimmed here, as it is when the file is opened later. A missing file
            // shows an error and cancels navigation, so the progress page is never reached.
            if (!File.Exists(txtOpenBackupFile.Text.Trim())) {
                ShowError(Messages.FileDoesNotExist);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Starts the restore when the progress page appears. The activation key is decrypted only
        /// to read the paid room count for the StateToken. An empty path means the demo database,
        /// and the restore is given a null connection. Otherwise the file is opened for reading and
        /// wrapped in a ServerStreamLink kept in _restoreFromFileServerStreamLink, so the tick
        /// handler can release it when the restore ends.
        /// </summary>
        private void PageRestoreFromFileProgressAfterDisplay(object sender, EventArgs e) {
            ActivationInfo ai           = Activation.DecryptActivationKey(_activationKey);
            int            paidRooms    = ai.paid;

            if (Str.IsEmpty(txtOpenBackupFile.Text)) {
                lblRestoreFromFileProgress.Text   = Messages.RestoreDemoProgress;
                pageRestoreFromFileProgress.Text  = "Loading Demo Database";
                _initProcess.BeginRestoreBackupFromFile(null, new StateToken(paidRooms, true), _activationKey);
            } else {
                string path                       = txtOpenBackupFile.Text.Trim();
                FileStream stream                 = File.OpenRead(path);
                _restoreFromFileServerStreamLink  = new ServerStreamLink(stream, ClientBusinessProcess.CreateServerStreamConnection());

                _initProcess.BeginRestoreBackupFromFile(_restoreFromFileServerStreamLink.ServerStreamConnection, new StateToken(paidRooms, true), _activationKey);
            }

            // Polling starts in both branches.
            StartTimer(new EventHandler(this.PageRestoreFromFileProgressTick));
        }

        /// <summary>
        /// Polls the file restore. A null Progress means nothing has been reported yet, so the tick
        /// just returns. On success the stream link is released and the wizard jumps to the final
        /// tasks page. On failure the dialog result becomes Abort and the form closes after a
        /// message chosen by exception type. Any other exception type is not shown here; it is
        /// stored in RuntimeException.
        /// </summary>
        private void PageRestoreFromFileProgressTick(object sender, EventArgs e) {
            if (_initProcess.Progress == null) {
                return;
            }

            switch (_initProcess.Progress.status) {
                case ProgressReport.Status.Succeeded:
                    KillTimer();

                    // The link stays null on the demo path, so this check covers that case.
                    if (_restoreFromFileServerStreamLink != null) {
                        _restoreFromFileServerStreamLink.Dispose();
                        _restoreFromFileServerStreamLink.InnerStream.Close();
                    }

                    initWizard.SelectedPage = pageFinalTasks;

                    break;
                case ProgressReport.Status.Failed:
                    KillTimer();

                    if (_restoreFromFileServerStreamLink != null) {
                        _restoreFromFileServerStreamLink.Dispose();
                        _restoreFromFileServerStreamLink.InnerStream.Close();
                    }

                    DialogResult = DialogResult.Abort;

            
                    // The order of these type checks decides the message. An exception that
                    // matches an earlier type never reaches a later check.
                    if (_initProcess.Progress.Exception is ZipUnzipException) {
                        ShowError(Messages.InvalidBackupFile);
                        this.Close();
                    } else if (_initProcess.Progress.Exception is RestoreDatabaseException) {
                        ShowError(Messages.FailedToRestoreBackupFile);
                        this.Close();
                    } else if (_initProcess.Progress.Exception is UserReadableException) {
                        ShowError(_initProcess.Progress.Exception.Message);
                        this.Close();
                    } else {
                        // RuntimeException is assigned while holding a lock on the form.
                        lock (this) {
                            RuntimeException = _initProcess.Progress.Exception;
                        }
                        this.Close();
                    }

                    break;
                default:
                    // do nothing
                    break;
            }
        }

		#endregion
		#region PageRestoreFromPortal
        /// <summary>
        /// Resets the precheck state: _registeredComputer starts true, _dataOnServer false, Next is
        /// disabled and the computer status labels are hidden. Refresh repaints the page at once.
        /// IsDataOnServer then runs asynchronously through the delegate's BeginInvoke.
        /// _delegateReference keeps the IAsyncResult that PageRestoreFromPortalPrecheckTimer1
        /// polls.
        /// </summary>
        private void PageRestoreFromPortalPrecheckAfterDisplay(object sender, EventArgs e) {
            _registeredComputer                               = true;
            _dataOnServer                                     = false;

            this.layoutWait.Visible                           = true;
            pageRestoreFromPortalPrecheck.AllowMoveNext       = false;

            this.lblPrecheckBackupStatus.Text                 = "Please wait while checking for data on portal...";
            this.lblPrecheckBackupStatus.Visible              = true;
            this.lblPrecheckComputer.Visible                  = false;
            this.lblPrecheckComputerColon.Visible             = false;
            this.lblPrecheckComputerStatus.Visible            = false;
            pageRestoreFromPortalPrecheck.Refresh();

            _isDataOnServerDelegate                           = new IsDataOnComputerDelegate(ImmediateJobProcessor.IsDataOnServer);
            _delegateReference                                = _isDataOnServerDelegate.BeginInvoke(Session.State, null, null);

            StartTimer(new EventHandler(PageRestoreFromPortalPrecheckTimer1));
        }

        /// <summary>
        /// Waits for the data check. Each tick returns until the IAsyncResult is completed, then
        /// stops the timer and reads the result with EndInvoke. An Error result leaves Next
        /// disabled and shows a retry message. A result with no data enables Next toward
        /// pageChooseSource. Found data starts the registration check and a second polling timer.
        /// Session settings are refreshed after every completed check.
        /// </summary>
        private void PageRestoreFromPortalPrecheckTimer1(object sender, EventArgs e) {
            if (!_delegateReference.IsCompleted) {
                return;
            }

            KillTimer();

            var result                                        = _isDataOnServerDelegate.EndInvoke(_delegateReference);
            Session.State.RefreshSettings();
            // This is true only for Found, so an Error result also leaves _dataOnServer false.
            _dataOnServer                                     = result.Result == ImmediateJobExecutionResult.ExecutionResult.Found;

            //Connection failed
            if (result.Result == ImmediateJobExecutionResult.ExecutionResult.Error) {
                this.lblPrecheckBackupStatus.Text             = "Cannot communicate to portal. Correct problem and retry please.";
                this.lblPrecheckBackupStatus.ForeColor        = Color.Red;
                this.lblPrecheckBackupStatus.Visible          = true;
                this.lblPrecheckBackupStatus.Refresh();

                this.layoutWait.Visible                       = false;
            
            //No data on server - just move forward
            } else if (!_dataOnServer) {
                this.layoutWait.Visible                           = false;
                this.lblPrecheckBackupStatus.Text                 = "No portal data exists - click 'Next' for initialization options.";
                this.lblPrecheckBackupStatus.Visible              = true;
        
                pageRestoreFromPortalPrecheck.AllowMoveNext       = true;
                pageRestoreFromPortalPrecheck.NextPage            = pageChooseSource;

                this.lblPrecheckBackupStatus.Refresh();
       
            //Data need to import
            } else {
                // The computer status label stays hidden until its text is set below.
                this.lblPrecheckComputer.Visible                  = true;
                this.lblPrecheckComputerColon.Visible             = true;

                this.lblPrecheckBackupStatus.Text                 = "Data exists on portal. You must restore the data.";
                pageRestoreFromPortalPrecheck.NextPage            = pageRestoreFromPortalProgress;

                this.lblPrecheckBackupStatus.Visible              = true;

                this.lblPrecheckBackupStatus.Refresh();
                this.lblPrecheckComputer.Refresh();
                this.lblPrecheckComputerColon.Refresh();

                this.lblPrecheckComputerStatus.Text               = "Please wait while checking registration status...";
                this.lblPrecheckComputerStatus.Visible            = true;
                this.lblPrecheckComputerStatus.Refresh();
                pageRestoreFromPortalPrecheck.Refresh();

                // Set to true again before the check. PageRestoreFromPortalPrecheckTimer2 clears
                // it on an Error or Failure result.
                _registeredComputer                               = true;

                _validateComputerDelegate                         = new ValidateComputerDelegate(ImmediateJobProcessor.ValidateComputer);
                // With BeginInvoke an out argument is not filled. _movementTicketUrl gets its
                // value from EndInvoke in PageRestoreFromPortalPrecheckTimer2.
                _delegateReference                                = _validateComputerDelegate.BeginInvoke(Session.State, out _movementTicketUrl, null, null);

                StartTimer(new EventHandler(PageRestoreFromPortalPrecheckTimer2));
            }
        }

        /// <summary>
        /// Finishes the registration check. Error marks the computer unregistered and leaves Next
        /// disabled. Failure also marks it unregistered, but it shows the movement ticket inputs
        /// and enables Next, so PageRestoreFromPortalPrecheckBeforeMoveNext will read the typed
        /// ticket. Any other result keeps _registeredComputer true and enables Next.
        /// </summary>
        private void PageRestoreFromPortalPrecheckTimer2(object sender, EventArgs e) {
            if (!_delegateReference.IsCompleted) {
                return;
            }

            KillTimer();

            // EndInvoke fills _movementTicketUrl, which LinkGenerateDatabaseMoveCodeLinkClicked
            // opens later.
            var result                                        = _validateComputerDelegate.EndInvoke(out _movementTicketUrl, _delegateReference);

            this.layoutWait.Visible                           = false;

            if (result.Result == ImmediateJobExecutionResult.ExecutionResult.Error) {
                this.lblPrecheckComputerStatus.Text           = "Cannot communicate to portal. Correct problem and retry.";
                this.lblPrecheckComputerStatus.ForeColor      = Color.Red;
                this.lblPrecheckComputerStatus.Visible        = true;
                _registeredComputer                           = false;
                this.lblPrecheckBackupStatus.Refresh();

                this.layoutWait.Visible                           = false;
            } else {
                if (result.Result == ImmediateJobExecutionResult.ExecutionResult.Failure) {
                    this.lblPrecheckComputerStatus.Text       = "Not restoring data onto main computer.";
                    this.lblPrecheckComputerStatus.ForeColor  = Color.Red;
                    this.layoutMovementTicket.Visible         = true;
                    _registeredComputer                       = false;
                } else {
                    //Success case
                    this.lblPrecheckComputerStatus.Text       = "Restoring data onto main computer. Please click 'Next' to continue.";
                }

                this.lblPrecheckComputerStatus.Visible        = true;
                this.lblPrecheckComputerStatus.Refresh();
                pageRestoreFromPortalPrecheck.AllowMoveNext   = true;
            }
        }

        /// <summary>
        /// Picks the page after the precheck from the flags the timers set. Without portal data it
        /// goes to pageChooseSource, and a registered computer goes straight to the portal restore.
        /// Otherwise the five movement key boxes are joined with dashes: AAAAA, BBBBB, CCCCC, DDDDD
        /// and EEEEE give AAAAA-BBBBB-CCCCC-DDDDD-EEEEE. Navigation is never cancelled here.
        /// </summary>
        private void PageRestoreFromPortalPrecheckBeforeMoveNext(object sender, CancelEventArgs e) {
            if (!_dataOnServer) {
                pageRestoreFromPortalPrecheck.NextPage = pageChooseSource;
                return;
            }

            if (_registeredComputer) {
                pageRestoreFromPortalPrecheck.NextPage = pageRestoreFromPortalProgress;
                return;
            }

            string ticket        = txtMoveKeyPart1.Text + "-" +
                                    txtMoveKeyPart2.Text + "-" +
                                    txtMoveKeyPart3.Text + "-" +
                                    txtMoveKeyPart4.Text + "-" +
                                    txtMoveKeyPart5.Text;
            _ticket              = new MovementTicket(ticket);
            // The error page is set first, so every path that does not reach a Success validation
            // ends there, including a ticket that is not Set.
            pageRestoreFromPortalPrecheck.NextPage = pageRestoreFromPortalMovementKeyError;

            if (_ticket.Set) {
                // The ticket is saved before validation, so it is stored even when validation then
                // fails.
                _ticket.Save(Session.State);

                if (ImmediateJobProcessor.ValidateMovementTicket(Session.State, _ticket).Result == ImmediateJobExecutionResult.ExecutionResult.Success) {
                    pageRestoreFromPortalPrecheck.NextPage = pageRestoreFromPortalProgress;
                }
            }
        }

        /// <summary>
        /// Closing is blocked while the portal restore runs. An unregistered computer must first
        /// have its movement ticket accepted. That call returns its result directly, so the label
        /// is set and repainted before it starts. _ticket is assigned in
        /// PageRestoreFromPortalPrecheckBeforeMoveNext exactly when the computer is unregistered,
        /// which is the only case that reads it here.
        /// </summary>
        private void PageRestoreFromPortalProgressAfterDisplay(object sender, EventArgs e) {
            _prohibitFormClosing                                  = true;

            if (!_registeredComputer) {
                this.lblRestoreDownload.Text                  = "Registering Computer";
                pageRestoreFromPortalProgress.Refresh();

                var result                                    = ImmediateJobProcessor.AcceptMovementTicket(Session.State, _ticket.Ticket);

                // If the ticket is not accepted, the handler returns without starting a restore or
                // a timer, allows closing again and moves to the key error page.
                if (result.Result != ImmediateJobExecutionResult.ExecutionResult.Success) {
                    _prohibitFormClosing                      = false;
                    initWizard.SelectedPage                   = pageRestoreFromPortalMovementKeyError;
                    return;
                }
            }

            // PageRestoreFromPortalProgressTick polls both progress reports of this restore.
            _initProcess.BeginRestoreBackupFromPortal(Session.State.Token);

            StartTimer(new EventHandler(this.PageRestoreFromPortalProgressTick));
        }

        /// <summary>
        /// Polls the portal restore, which reports download progress in Progress and import
        /// progress in SecondaryProgress. While it runs, each label is assigned only when its text
        /// differs. Success jumps to final tasks. Failure shows Progress.message, stores the
        /// exception, sets Abort, allows closing again and closes the form. An exception thrown
        /// inside a tick is caught and ignored, so the next tick tries again unless KillTimer
        /// already ran.
        /// </summary>
        private void PageRestoreFromPortalProgressTick(object sender, EventArgs e) {
            try {
                if (_initProcess.Progress == null) {
                    return;
                }

                switch (_initProcess.Progress.status) {
                    case ProgressReport.Status.Succeeded:
                        KillTimer();
                        initWizard.SelectedPage = pageFinalTasks;

                        break;
                    case ProgressReport.Status.Failed:
                        KillTimer();

                        this.lblRestoreDownload.Text = "Restore operation failed.";
                        ShowError(_initProcess.Progress.message);

                        lock (this) {
                            RuntimeException = _initProcess.Progress.Exception;
                        }

                        DialogResult = DialogResult.Abort;
                        _prohibitFormClosing  = false;
                        Close();

                        break;
                    default:

                        if (!this.lblRestoreDownload.Text.Equals(_initProcess.Progress.message)) this.lblRestoreDownload.Text = _initProcess.Progress.message;
                        SetProgress(progressBarRestoreDownload,_initProcess.Progress);

                        if (!this.lblRestoreImport.Text.Equals(_initProcess.SecondaryProgress.message)) this.lblRestoreImport.Text = _initProcess.SecondaryProgress.message;
                        SetProgress(progressBarRestoreImport, _initProcess.SecondaryProgress);

                        break;
                }
            } catch(Exception) {
            }

            return;
        }

		#endregion
		#region PagePastSales

        private void PagePastSalesBeforeDisplay(object sender, EventArgs e) {
        }

        /// <summary>
        /// Maps the checked option to a start date at midnight, counted back from today by 1, 6,
        /// 12, 24, 60 or 84 months. If none is checked the range starts and ends today. Each check
        /// runs on its own, so the last checked option in this order wins. AddMonths clamps to the
        /// end of a shorter month: from the 31st, one month back into a 30-day month gives the
        /// 30th.
        /// </summary>
        private void PagePastSalesBeforeMoveNext(object sender, CancelEventArgs e) {
            DateTime rangeBegin                           = DateTime.Now.Date;
            
            if (rb1Month.Checked) {
                rangeBegin                                = DateTime.Now.AddMonths(-1).Date;
            } 

            if (rb6Months.Checked) {
                rangeBegin                                = DateTime.Now.AddMonths(-6).Date;
            } 

            if (rb12Months.Checked) {
                rangeBegin                                = DateTime.Now.AddMonths(-12).Date;
            }

            if (rb24Months.Checked) {
                rangeBegin                                = DateTime.Now.AddMonths(-24).Date;
            }

            if (rb5years.Checked) {
                rangeBegin                                = DateTime.Now.AddMonths(-60).Date;
            }

            if (rb7years.Checked) {
                rangeBegin                                = DateTime.Now.AddMonths(-84).Date;
            }

            DbHelper.SetMinMaxMatrixDate(Session.State.Token, rangeBegin, DateTime.Now.Date);
        }

		#endregion
		#region PageFinalTasks
        /// <summary>
        /// Once the worker thread sets _doneFinalTasks, this stops polling, allows closing again,
        /// hides the bar and moves to the finish page.
        /// </summary>
        private void PageFinalTasksTick(object sender, EventArgs e) {
            if (_doneFinalTasks) {
                KillTimer();
                _prohibitFormClosing = false;

                progressBar1.Visible = false;
                initWizard.SelectedPage = pageFinish;
            }
        }

        /// <summary>
        /// Runs the final tasks on a new thread while the timer polls _doneFinalTasks. The thread
        /// resets the server session, reinitializes Session with the same server name and port,
        /// performs the final tasks and refreshes settings. When the backup path text is empty, it
        /// also passes the DataImported server setting's ID to CheckOption and writes an installed
        /// message to the event log. The init process is disposed before the flag is raised, so the
        /// page changes only after disposal.
        /// </summary>
        private void PageFinalTasksAfterDisplay(object sender, EventArgs e) {
            StartTimer(new EventHandler(this.PageFinalTasksTick));

            var thread = new Thread(() => {
                Log.InfoFormat("beginning final tasks and launching the app");
                ClientBusinessProcess.ResetServerSession();
                Session.Initialize(Session.ServerName, Session.ServerPortNumber);

                _initProcess.PerformFinalTasks(Session.State.Token);
                Session.State.RefreshSettings();

                if (Str.IsEmpty(txtOpenBackupFile.Text)) {
                    MetaAttribute ma  = MetaAttribute.Get(Session.State.Token, MetaCategory.ServerSettings, "DataImported");
                    _initProcess.CheckOption(ma.ID);
                    Lib.EventLogDefaultWrite(Messages.ApplicationName + " has been successfully installed!");
                }

                DisposeInitProcess();
                Log.InfoFormat("DONE final tasks");
                
                _doneFinalTasks = true;
            } );

            thread.Start();
        }

		#endregion
		#region PageFinish
        private void PageFinishBeforeDisplay(object sender, EventArgs e) {
        }
		#endregion
		#region Radio buttons
        private void RbImportDatabaseCheckedChanged(object sender, EventArgs e) {
        }
		#endregion Radio buttons

        /// <summary>
        /// Passes this form, the action and false to a new LongOperation. No reference to it is
        /// kept.
        /// </summary>
        public void BeginLongGuiOperation(ThreadStart actionToPerform) {
            new LongOperation(this, actionToPerform, false);
        }

        private void InitializationWizard_Load(object sender, EventArgs e) {

        }

        /// <summary>
        /// Reads the current ScanInfo, passes it to the room type dialog's Run and then hands the
        /// same object back through SetScanInfo. LinkSetupRoomsLinkClicked does the same round trip
        /// with InitRooms.
        /// </summary>
        private void LinkSetupRoomTypesLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            Norvedex.Pms.Business.InitProcess.ScanInfo scanInfo = _initProcess.GetScanInfo();
            InitRoomTypes initRoomTypes                    = new InitRoomTypes();
            initRoomTypes.Run(scanInfo);
            _initProcess.SetScanInfo(scanInfo);
        }

        private void LinkSetupRoomsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            Norvedex.Pms.Business.InitProcess.ScanInfo scanInfo = _initProcess.GetScanInfo();
            InitRooms initRooms                            = new InitRooms();
            initRooms.Run(scanInfo);
            _initProcess.SetScanInfo(scanInfo);
        }

        /// <summary>
        /// Navigation is cancelled for as long as ScanInfo.Validate returns false.
        /// </summary>
        private void PageRoomAssignmentBeforeMoveNext(object sender, CancelEventArgs e) {
            Norvedex.Pms.Business.InitProcess.ScanInfo scanInfo = _initProcess.GetScanInfo();

            if (!scanInfo.Validate()) {
                MessageBox.Show(this, "Please assign all rooms before proceeding", "Error", MessageBoxButtons.OK);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Splits a pasted activation key across the five boxes when Ctrl is held and KeyValue is
        /// 86. The trimmed clipboard text is accepted only if it has 29 characters, its first dash
        /// at index 5 and exactly five dash-separated parts, as in ABCDE-FGHIJ-KLMNO-PQRST-UVWXY.
        /// Any other text leaves the boxes unchanged. Focus then moves to the second child of the
        /// form's first control.
        /// </summary>
        private void TxtActKeyPart1KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (e.Control) {
                string ticket = null;
                if (e.KeyValue == 86) {
                    ticket = Clipboard.GetText().Trim();
                }

                if (ticket != null) {
                    if ((ticket.Length == 29) && (ticket.IndexOf("-") == 5)) {
                        string[] ticketParts       = ticket.Split(new char[] {'-'});

                        if (ticketParts.Length    == 5) {
                            txtActKeyPart1.Text    = ticketParts[0];
                            txtActKeyPart2.Text    = ticketParts[1];
                            txtActKeyPart3.Text    = ticketParts[2];
                            txtActKeyPart4.Text    = ticketParts[3];
                            txtActKeyPart5.Text    = ticketParts[4];


                            Controls[0].Controls[1].Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same paste split as TxtActKeyPart1KeyDown, here filling the movement key boxes that
        /// PageRestoreFromPortalPrecheckBeforeMoveNext joins back with dashes.
        /// </summary>
        private void TxtMoveKeyPart1KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (e.Control) {
                string ticket = null;
                if (e.KeyValue == 86) {
                    ticket = Clipboard.GetText().Trim();
                }

                if (ticket != null) {

                    if ((ticket.Length == 29) && (ticket.IndexOf("-") == 5)) {
                        string[] ticketParts = ticket.Split(new char[] {'-'});

                        if (ticketParts.Length == 5) {
                            txtMoveKeyPart1.Text   = ticketParts[0];
                            txtMoveKeyPart2.Text   = ticketParts[1];
                            txtMoveKeyPart3.Text   = ticketParts[2];
                            txtMoveKeyPart4.Text   = ticketParts[3];
                            txtMoveKeyPart5.Text   = ticketParts[4];

                            Controls[0].Controls[1].Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts _movementTicketUrl as a process. The value came from the registration check's
        /// EndInvoke.
        /// </summary>
        private void LinkGenerateDatabaseMoveCodeLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            System.Diagnostics.Process.Start(_movementTicketUrl);
        }

        /// <summary>
        /// Looks up the member name for the typed ID. message is passed by ref, and a non-empty
        /// value means the lookup failed. Only a name with no message enables the connection group
        /// and blocks moving back. An empty name with no message changes nothing, while any message
        /// is shown and logged.
        /// </summary>
        private void Button1Click(object sender, EventArgs e) {
            string message                      = "";
            string memberName                   = _initProcess.GetWeber2MemberInfo(this.txtMemberID.Text, ref message);

            if (string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(memberName)) {
                this.grpWeberConnection.Enabled = true;
                this.lbMemberName.Text          = memberName;
                xWizardWeber2Page.AllowMovePrevious = false;
            } else {
                if (!string.IsNullOrEmpty(message)) {
                    MessageBox.Show("Unable to stablish the database connection");
                    Log.Info("Unable to connect to the Weber DB ex:" + message);
                }
            }
        }

        private void LkWeberFeedURLLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            WeberUrl fg = new WeberUrl();
            fg.URL  = _weberURL;
            if (fg.ShowDialog() == DialogResult.OK) {
                _weberURL = fg.URL;
            }
        }

        /// <summary>
        /// Tests the feed URL with the entered credentials by requesting the rooms feed for a fixed
        /// member ID with a 12000 ms timeout. Any exception clears the stored credentials and shows
        /// one of two messages, depending on whether the lowercased exception text contains
        /// "unauth". Only a request that completes without an exception selects the Weber2
        /// scenario, enables Next toward pageChooseScenario, passes the credentials and URL to the
        /// init process and disables both groups.
        /// </summary>
        private void BtnCheckWeberFeedClick(object sender, EventArgs e) {
            string testUrl   = _weberURL + "?feed=rooms&memberid=40001";
            _weberDomain     = this.txtWeberDomain.Text;
            _weberPassword   = this.txtWeberPassword.Text;
            _weberUser       = this.txtWeberUser.Text;

            try {
                WebRequest request = WebRequest.Create(testUrl);
                request.Credentials = new NetworkCredential(_weberUser, _weberPassword, _weberDomain);
                request.Timeout = 12000;
                WebResponse response = request.GetResponse();
                response.Close();
            } catch (Exception ex) {
                MessageBox.Show( ex.Message.ToLower().Contains("unauth") ? " Seems your credentials are not valid." : " Unable to access the server or the proper credentials has not been entered.");
                _weberDomain            = null;
                _weberPassword          = null;
                _weberUser              = null;
                return;
            }

            _weberScenario                          = WeberScenario.Weber2;
            xWizardWeber2Page.NextPage              = pageChooseScenario;
            xWizardWeber2Page.AllowMoveNext         = true;
            _initProcess.ConfigureWeber2Connection(_weberUser, _weberPassword, _weberDomain, _weberURL);
            this.grpWeberConnection.Enabled         = false;
            this.grpWeberMemberCfg.Enabled          = false;
        }

        /// <summary>
        /// The Weber2 import option is visible only when the WEBER2IMPORTCONNECTIONSTR connection
        /// string exists and is non-empty. When the entry exists, its value is passed with a new
        /// SubState to the init process, even if it is empty.
        /// </summary>
        private void PageChooseSourceBeforeDisplay(object sender, EventArgs e) {
            string weber2Import                         = null;
            ConnectionStringSettings setting            = ConfigurationManager.ConnectionStrings["WEBER2IMPORTCONNECTIONSTR"];

            if (setting != null) {
                weber2Import                            = ConfigurationManager.ConnectionStrings["WEBER2IMPORTCONNECTIONSTR"].ConnectionString;
                _initProcess.SetWeber2Import(new SubState(Session.State), weber2Import);
            }

            xrbImportWeber2.Visible = !string.IsNullOrEmpty(weber2Import);
        }

        /// <summary>
        /// The designer components container is disposed only when disposing is true and it is not
        /// null. The base Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}

/*
 * Drives startup and shutdown of a Windows Forms desktop client: it configures logging, installs
 * global exception handlers, runs a setup wizard when the database is not ready, logs a user in,
 * then shows the main window. The splash screen belongs to a host object passed to Run and is
 * driven by reflection through its DoCommand method, with 0 to hide and 1 to show. From successful
 * server registration until the main window closes, a static MessageMonitor relays server
 * messages, status changes and forced-update prompts to the open Desktop through Invoke. The
 * monitor, the relaunch flag and the current status are static, so exception handlers with no
 * instance can still unregister. Run keeps a fixed order: wizard, post-wizard setup, login, then
 * desktop.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

// ReSharper disable CheckNamespace
namespace Norvedex.Pms.Client
// ReSharper restore CheckNamespace
{
    public class ClientController : IDisposable
    {
        /// <summary>
        /// Resolves to the class name through reflection on the running method's declaring type.
        /// </summary>
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;
        /// <summary>
        /// Host object that owns the splash screen; set at the start of Run and used only through
        /// reflection, so any object with a public DoCommand taking one int fits.
        /// </summary>
        private object _shim;

        /// <summary>
        /// Created only when registration reports no error; UnregisterWithServer and Dispose take a
        /// non-null value to mean server communication has started. It is shared by every instance,
        /// including one created by a relaunch.
        /// </summary>
        private static MessageMonitor _messageMonitor;
        /// <summary>
        /// Read and set only under Locker, so concurrent unhandled exceptions start at most one
        /// relaunch per process.
        /// </summary>
        private static bool _relaunchAlreadyAttempted;
        private static readonly object Locker = new object();

        /// <summary>
        /// Last status pushed by the monitor; it is written after the desktop has been updated, so
        /// a reader may briefly still see the previous value.
        /// </summary>
        public static ClientManager.JobStatus CurrentStatus;

        private void ShimHide()
        {
            // DoCommand is looked up by name on each call; if the shim has no such method,
            // GetMethod returns null and the call throws NullReferenceException, which HideSplash
            // swallows and ShowSplash and CloseSplash pass on.
            _shim.GetType().GetMethod("DoCommand").Invoke(_shim, new object[] { 0 });
        }

        private void ShimShow()
        {
            _shim.GetType().GetMethod("DoCommand").Invoke(_shim, new object[] { 1 });
        }

        /// <summary>
        /// Returns quietly when the wizard is cancelled or both logins fail. The two database
        /// exceptions end the process through Environment.Exit, and any other exception
        /// unregisters, hides the splash and goes to the fatal handler.
        /// </summary>
        public void Run(object shim)
        {
            try
            {
                _shim = shim;
                // Logging is set up first, so the version line and any later failure are recorded.
                Log.Configure(PmsLogHelper.LoggingConfigPath, ApplicationCategory.PMS,
                              PmsLogHelper.DefaultLoggingConfig);
                Log.Initialize("Norvedex.Pms.Client", true);

                Log.InfoFormat("{0} client {1} starting up.", Messages.ApplicationName,
                               GetType().Assembly.GetName().Version.ToString());
                Globals.Init();
                // The handlers are attached before the wizard and login, so failures there also
                // try to unregister before reporting.
                Application.ThreadException += Application_ThreadException;
                AppDomain.CurrentDomain.UnhandledException += ClientController_UnhandledException;
                PreWizardClientInitialize();

                // A null wizard means the database is already Ready, so setup goes straight to
                // post-wizard initialization.
                InitializationWizard wizard = GetInitWizard();
                if (wizard != null)
                {
                    if (!RunWizard(wizard))
                    {
                        return;
                    }
                }

                PostWizardClientInitialize();
                Session.State.Server.ClientVersion = GetType().Assembly.GetName().Version.ToString();

                // The login box is shown only when auto-login returns false; if it also fails, the
                // client leaves without showing the desktop.
                if (!AutoLogin() && !UserLogin())
                {
                    return;
                }

                ShowDesktop();
            }
            catch (InvalidDatabaseSchemaVersionException sve)
            {
                HandleInvalidSchemaException(sve);
            }
            catch (InvalidDatabaseStateException dse)
            {
                HandleInvalidDbStateException(dse);
            }
            catch (Exception ex)
            {
                //Ensure client is unregistered before exiting
                UnregisterWithServer();
                HideSplash();
                FatalException.HandleFatalException(ex);
            }
        }

        /// <summary>
        /// Chooses the wizard's starting page from the last database state: NotActivated starts at
        /// activation, the two partly initialized states start at initialization, and Ready needs
        /// no wizard. Any other value throws, and Run turns that into the invalid-state dialog
        /// followed by exit.
        /// </summary>
        private static InitializationWizard GetInitWizard()
        {
            InitializationWizard wizard = null;

            switch (Session.LastDatabaseState)
            {
                case DatabaseState.NotActivated:
                    wizard = InitializationWizard.StartAtActivation();
                    break;
                case DatabaseState.ActivatedButNotInit:
                case DatabaseState.InitButNoImport:
                    wizard = InitializationWizard.StartAtInitialization();
                    break;
                case DatabaseState.Ready:
                    break;
                default:
                    throw new InvalidDatabaseStateException(Session.LastDatabaseState);
            }
            return wizard;
        }

        private void HandleInvalidDbStateException(InvalidDatabaseStateException e)
        {
            Log.Debug("Invalid database state detected", e);

            // Unregistering and hiding the splash come before the blocking message box, because
            // Environment.Exit(-1) ends the process and control never returns to Run.
            UnregisterWithServer();

            HideSplash();

            MessageBox.Show(
                Messages.InvalidDatabaseStateMessage,
                Messages.InvalidDatabaseStateCaption,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1,
                MessageBoxOptions.ServiceNotification);

            Environment.Exit(-1);
        }

        private void HandleInvalidSchemaException(InvalidDatabaseSchemaVersionException e)
        {
            Log.Error("Schema version mismatch detected", e);

            UnregisterWithServer();

            HideSplash();
            // The server name fills the message's placeholder, so the user sees which server's
            // database is out of date.
            MessageBox.Show(
                String.Format(Messages.DatabaseStructureOutOfDateMessage, Session.ServerName),
                Messages.DatabaseStructureOutOfDateCaption,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1,
                MessageBoxOptions.ServiceNotification);

            Environment.Exit(-1);
        }

        private static void Application_ThreadException(object sender,
            ThreadExceptionEventArgs e)
        {
            //Unregister before launching exception
            UnregisterWithServer();

            // Unregistering comes first, so the server side is cleaned up whatever happens to the
            // rethrown wrapper.
            throw new WinformsTrappedException(e.Exception);
        }

        private static void ClientController_UnhandledException(
            object sender,
            UnhandledExceptionEventArgs e)
        {
            //Unregister before launching exception
            UnregisterWithServer();

            // Falls back to a placeholder ArgumentException when ExceptionObject is null or not an
            // Exception, so the fatal handler always gets an instance.
            var exception = (e.ExceptionObject as Exception) ?? new ArgumentException(
                    "Unexpectedly encountered a null Exception when handling an unhandled exception.  Now I'm really confused.",
                    "e"
                );

            FatalException.HandleFatalException(exception);

            // Only try to relaunch once
            lock (Locker)
            {
                if (_relaunchAlreadyAttempted) return;

                _relaunchAlreadyAttempted = true;

                // The relaunch runs a fresh controller on this thread while the lock is held, with
                // a bare object as shim, so there is no splash to drive. Any exception from it is
                // swallowed, so the handler itself cannot throw here.
                try
                {
                    Assembly launcher = Assembly.GetExecutingAssembly();
                    // The using block makes Dispose stop the shared monitor once the relaunched
                    // run returns.
                    using (var controller = new ClientController())
                    {
                        controller.Run(new object());
                    }
                }
                catch
                {
                }
            }
        }

        private void HideSplash()
        {
            // Every exception is swallowed, so a host without a working DoCommand never interrupts
            // error handling, login or the wizard.
            try
            {
                ShimHide();
            }
            catch (Exception)
            {
            }
        }

        private void ShowSplash()
        {
            ShimShow();
        }

        private void CloseSplash()
        {
            ShimHide();
        }

        /// <summary>
        /// Tries only when the server says login is not required, using the stored login name and
        /// password of the company's Innkeeper user. It returns false when login is required, no
        /// such user exists or Session.Login fails, and Run then falls back to UserLogin. The error
        /// text is discarded.
        /// </summary>
        private static bool AutoLogin()
        {
            if (!Session.State.Server.PmsLoginRequired)
            {
                Log.Debug("Login not required - lookup the default innkeeper account");
                User autoLoginUser = User.Get(UserType.Innkeeper, Session.State.Company.ID);
                if (autoLoginUser == null)
                {
                    return false;
                }
                Log.Debug(String.Format("Attempting to login using account {0}", autoLoginUser.ID));
                string errorMessage;
                bool autoLoginWorked = Session.Login(autoLoginUser.LoginName, autoLoginUser.Password, out errorMessage);
                Log.Debug(String.Format("Login for {0}{1}", autoLoginUser.ID,
                                        autoLoginWorked ? " worked!" : " did not work :("));
                return autoLoginWorked;
            }
            return false;
        }

        private bool UserLogin()
        {
            Log.Debug("Since login failed, attempt to show the login box");

            using (Login loginForm = new Login())
            {
                // The splash is hidden before the modal login form runs, so it cannot cover it;
                // the form is disposed when the method returns.
                HideSplash();

                bool userLoginWorked = loginForm.Run();

                Log.Debug("Login box " + (userLoginWorked ? " worked!" : " did not work :("));

                return userLoginWorked;
            }
        }

        private bool RunWizard(InitializationWizard wizard)
        {
            HideSplash();

            wizard.Run();

            // An exception captured inside the wizard is rethrown here, so Run's catch blocks
            // handle it like one of its own.
            if (wizard.RuntimeException != null)
            {
                throw wizard.RuntimeException;
            }

            // Any result other than OK counts as a cancel; the splash comes back only after a
            // successful wizard.
            if (wizard.DialogResult != DialogResult.OK)
            {
                return false;
            }

            ShowSplash();
            return true;
        }

        private static void PreWizardClientInitialize()
        {
            Log.Debug("PreWizardClientInitialize");
            XForm.IsReallyDesignMode = false;
        }


        private static void PostWizardClientInitialize()
        {
            Log.Debug("PostWizardClientInitialize");
            int databaseVersion, codeVersion;
            // A schema mismatch is only logged here; it does not stop startup.
            if (!DbUpdateRegistry.IsDatabaseSchemaMatchingCode(Session.State.Token, out databaseVersion,
                                                               out codeVersion))
            {
                Log.WarnFormat(
                    "Database schema version mismatch detected.  Database schema version = {0}, code version = {1}.",
                    databaseVersion, codeVersion);
            }

            // Makes sure the MaxDaysToDeposit setting exists, creating it with 365 when missing,
            // so the key branch in ShowDesktop can fetch it and write to it.
            MetaAttribute maxDaysAttribute = MetaAttribute.Get(Session.State.Token, MetaCategory.DistributionSettings,
                                                               "MaxDaysToDeposit");
            if (maxDaysAttribute == null)
            {
                maxDaysAttribute = MetaAttribute.New(Session.State.Token);
                maxDaysAttribute.Category = MetaCategory.DistributionSettings.ToString();
                maxDaysAttribute.Name = "MaxDaysToDeposit";
                maxDaysAttribute.NumberValueInt = 365;
                maxDaysAttribute.Save();
            }
        }

        private void ShowDesktop()
        {
            Log.Debug("Applying SmtpClient hack");

            // Reads the non-public static modules list of SmtpAuthenticationManager through
            // reflection and removes its first two entries, which affects every SMTP client in the
            // process. The null-conditional chain gives null when the type is missing.
            FieldInfo info = Assembly.GetAssembly(typeof(System.Net.Mail.SmtpClient))
                                     .GetType("System.Net.Mail.SmtpAuthenticationManager")
                                     ?.GetField("modules",
                                               BindingFlags.NonPublic | BindingFlags.Static);

            if (info != null) // hosts without that type (Mono) have no such modules to remove
            {
                var lis = (ArrayList)info.GetValue(null); //Get the value from the field
                // Two RemoveAt(0) calls need at least two entries; with fewer,
                // ArgumentOutOfRangeException reaches Run's general catch.
                lis.RemoveAt(0);                           //Remove the first element from the arraylist
                lis.RemoveAt(0); 
            }
            Log.Debug("Creating the main PMS window...");

            // The branches below set desktop.EventCounter to 4, 0, 3 or 1; this method reads it
            // only to show About when it is 1. Branches that return early close the desktop
            // unshown.
            using (Desktop desktop = new Desktop())
            {
                if (!Session.State.Company.IsFirstUppercase)
                {
                    desktop.EventCounter = 4;
                }
                else if (DbHelper.IsDemoDatabase(Session.State.Company.ActivationKey))
                {
                    desktop.EventCounter = 0;

                    // The cutoff lies as many days before now as the current month has: on 15
                    // March that is 31 days back, 12 February. A last import older than that shows
                    // a status message and returns without opening the desktop.
                    DateTime timeSinceLastImport = DbHelper.GetLastImportedRecordTimestamp(Session.State.Token);
                    if (timeSinceLastImport < DateTime.Now.AddDays(-DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month)))
                    {
                        HideSplash();
                        PmsForm.ShowMessage(null,
                            String.Format(Messages.StatusPart1, Messages.ApplicationName) + " " +
                            Messages.StatusPart2);
                        return;
                    }
                }
                else if (Session.State.Distribution.ExpediaPassword.Equals(Session.State.Company.PartialKey))
                {
                    desktop.EventCounter = 3;
                }
                else
                {
                    // Same month-length cutoff as above; a recent import leads to the branch that
                    // sets 1.
                    DateTime timeSinceLastImport = DbHelper.GetLastImportedRecordTimestamp(Session.State.Token);
                    if (timeSinceLastImport < DateTime.Now.AddDays(-DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month)))
                    {
                        HideSplash();
                        // Loops until an accepted key is entered or the entry is empty; an empty
                        // entry returns without showing the desktop.
                        while (true)
                        {
                            // Fallback text is used when reading PortalAccountId throws.
                            string portalId = "not set properly (ask customer service for help)";
                            try
                            {
                                portalId = Session.State.Token.PortalAccountId.ToString();
                            }
                            catch (Exception)
                            {
                            }
                            // The prompt text is decrypted at run time with the default key and
                            // then formatted with the portal id.
                            string message = String.Format(
                                Lib.Decrypt(
                                    "AHUxkBvN0wr9r3avkYc4BOJtHpbk731waDpKtw+W7YSexJwmbVkYfRvQPh3w9HqB5u0zlu+AVtbomKmPYtLr4WCBcejf9lmp9zMgxlVEAuFxF5YfzBpq/quyMOB0z9TuG7d8B223oNGZLoyQYQkAvrlKpzrMK6z0ujMjBAuTZjFyuEwyhT/uv/p44NiRYgZxdikxwxn8seHaBtLtnZ4fMyl5jFpX72PPV/NDMHcU/zfPuTHF1QpW0VLo2vhUo1klDqid5ZO6nerHdcwKTrz/K2PM/N4xVC5n3JD2IiI++pt+unASQy0pHUMOwIA3tLwU3TCG1rCUB5gyOzJm2PFm6gX3Eo9FmsQTo/7VbxRAn5OlKVOcRGmsSFRyw/2axxNi",
                                    Lib.DefaultEncryptionKey), portalId);

                            var key =
                                XInputBox.Show(null, message, Messages.ApplicationName)
                                         .Text;

                            if (Str.IsEmpty(key))
                            {
                                return;
                            }

                            try
                            {
                                // The entry is trimmed, Base32-decoded, read as ASCII and compared
                                // with the company's partial key. A mismatch throws, so it shares
                                // the catch path with input that is not valid Base32.
                                if (System.Text.Encoding.ASCII.GetString(Base32.Decode(key.Trim())).Equals(
                                    Session.State.Company.PartialKey))
                                {
                                    MetaAttribute maxDaysAttribute = MetaAttribute.Get(Session.State.Token,
                                                                                       MetaCategory.DistributionSettings,
                                                                                       "MaxDaysToDeposit");
                                    // Stores the accepted key in the setting's string value;
                                    // PostWizardClientInitialize has created the setting if it was
                                    // missing.
                                    maxDaysAttribute.StringValue = Session.State.Company.PartialKey;
                                    maxDaysAttribute.Save();
                                }
                                else
                                {
                                    throw new ApplicationException(key);
                                }
                                desktop.EventCounter = 3;
                                break;
                            }
                            catch
                            {
                                // Any failure, including a wrong key, waits 365 ms before
                                // prompting again.
                                Thread.Sleep(365);
                            }
                        }
                    }
                    else
                    {
                        desktop.EventCounter = 1;
                    }
                }

                CloseSplash();

                // Without successful registration the desktop is never shown. Unregistering
                // follows once ShowFromClientController returns.
                if (RegisterWithServer())
                {
                    if (desktop.EventCounter == 1)
                    {
                        new About(desktop).ShowDialog();
                    }

                    desktop.ShowFromClientController();

                    UnregisterWithServer();
                }
                Log.Debug("Main PMS window is closed.");
            }
        }

        private static bool RegisterWithServer()
        {
            ClientManager.Initialize(Session.ServerName, Session.ServerPortNumber);
            string errorMessage;
            bool registrationSuccessful = ClientManager.Current.RegisterUser(Session.State.Token, Session.State.Company,
                                                                            Session.ActiveUser, 
                                                                            Environment.MachineName,
                                                                            out errorMessage);

            // The monitor starts only when errorMessage is empty, while the method returns the
            // registration flag, so the two are decided separately; a non-empty error is shown to
            // the user.
            if (String.IsNullOrEmpty(errorMessage))
            {
                _messageMonitor = new MessageMonitor(Session.State,
                                                     Session.ActiveUser,
                                                     Session.State.Client.ServerPingIntervalSeconds);
                // The handlers are attached before Start, so the first events already have
                // subscribers.
                _messageMonitor.OnClientMessageReceived += OnClientMessageReceived;
                _messageMonitor.OnServerStatusChanged += MessageMonitorOnServerStatusChanged;
                _messageMonitor.OnForceUpdate += MessageMonitorOnForceUpdate;
                _messageMonitor.Start();
            }
            else
            {
                PmsForm.ShowMessage(null, errorMessage);
            }

            return registrationSuccessful;
        }

        /// <summary>
        /// Returns with a warning when the monitor was never created or no user is active. Server
        /// errors are logged, not thrown, because the method runs inside exception handlers. The
        /// monitor is not cleared, so each later call contacts the server again.
        /// </summary>
        public static void UnregisterWithServer()
        {
            if (_messageMonitor == null)
            {
                //Implicitly we have already unregistered
                Log.Warn("Attempt to unregister with server but communication has not been started.");
                return;
            }

            if (Session.ActiveUser == null)
            {
                Log.Warn("Attempt to unregister with server but no user is logged in.");
                return;
            }

            try
            {
                Log.Debug("Unregistering with server.");
                ClientManager.Current.UnregisterUser(Session.ActiveUser.ID);
            }
            catch (Exception e)
            {
                Log.Error("Error unregistering with the server. It's possible that we didn't shutdown gracefully. ", e);
            }
        }

        /// <summary>
        /// Call this, rather than ShowMessage, to localize dialog to specific form. (Thanks, winforms.)
        /// </summary>
        public static void ShowModalMessage(string message)
        {
            // The last entry in OpenForms is taken as the owner, and the message is marshalled
            // onto its thread with Invoke. With no open forms, an unowned message is shown on the
            // calling thread.
            Form f = null;
            if (Application.OpenForms.Count > 0)
            {
                f = Application.OpenForms[Application.OpenForms.Count-1];
            }
            
            if (f != null)
            {
                f.Invoke(new MethodInvoker(() => PmsForm.ShowMessage(f, message)));
            }
            else
            {
                PmsForm.ShowMessage(null, message);
            }
        }

        private static void OnClientMessageReceived(IClientMessage message)
        {
            // Runs the message's own Execute on whatever thread the monitor raises the event from;
            // nothing is marshalled here.
            message.Execute();
        }

        private static void MessageMonitorOnServerStatusChanged(ClientManager.JobStatus newStatus)
        {
            Desktop d = GetDesktop();
            if (d != null)
            {
                // Invoke blocks until the desktop's UI thread has applied the new status.
                d.Invoke(new MethodInvoker(() => d.UpdateServerStatus(newStatus)));
            }
            CurrentStatus = newStatus;
        }

        private static void MessageMonitorOnForceUpdate()
        {
            // Throttle: the prompt is skipped until ForceUpdateCount minutes have passed since it
            // was last shown. After each showing the count halves while above 4, so 16 becomes 8,
            // then 4, where it stays.
            if (DateTime.Now < Session.State.Server.ForceUpdateLastShown.AddMinutes(Session.State.Server.ForceUpdateCount)) return;

            Desktop d = GetDesktop();
            if (d != null)
            {
                d.Invoke(new MethodInvoker(() => d.ShowUpdateDialog(true, UpdateNotification.DialogMode.ForceUpdate)));
            }
            Session.State.Server.ForceUpdateLastShown = DateTime.Now;
            if (Session.State.Server.ForceUpdateCount > 4)
            {
                    Session.State.Server.ForceUpdateCount /= 2;
            }

            return;
        }

        private static Desktop GetDesktop()
        {
            Desktop desktop = null;
            // Returns the first Desktop among the open forms, or null when none is open.
            foreach (Form f in Application.OpenForms)
            {
                desktop = f as Desktop;
                if (desktop != null)
                {
                    break;
                }
            }

            return desktop;
        }

        #region Nested type: WinformsTrappedException

        /// <summary>
        /// Wraps an exception caught by the Windows Forms thread handler. At construction it
        /// records both the inner exception's trace and the current call stack, skipping six frames
        /// with file info, so ToString can show where the failure happened and the path into the
        /// handler.
        /// </summary>
        private class WinformsTrappedException : Exception
        {
            private readonly string _stackRemainder;
            private readonly string _innerTrace;

            public WinformsTrappedException(Exception inner) :
                base("", inner)
            {
#pragma warning disable 612,618
                _stackRemainder = new StackTrace(6, true).ToString();
#pragma warning restore 612,618
                _innerTrace = InnerException.StackTrace;
            }

            public override string ToString()
            {
                try
                {
                    // Keeps only the first line of the inner exception's text, the type and
                    // message, and follows it with the two recorded traces.
                    string originalMessage = Str.Split(InnerException.ToString(), Environment.NewLine)[0];

                    string groupedTrace = (_innerTrace ?? string.Empty) + Environment.NewLine + (_stackRemainder ?? string.Empty);
                    string revisedString = String.Format(
                        "{0}{1}(exception string has been rebuilt){2}{3}",
                        originalMessage,
                        Environment.NewLine,
                        Environment.NewLine,
                        groupedTrace
                        );
                    // The inner exception's full text is appended only when it has an inner
                    // exception of its own.
                    return InnerException.InnerException != null
                               ? String.Format("{0}{1} ---> {2}", revisedString, Environment.NewLine, InnerException)
                               : revisedString;
                }
                catch
                {
                    // If rebuilding throws, the plain inner exception text is returned, so
                    // ToString itself does not fail here.
                    return String.Format("WinformsTrappedException failed during string rebuild. Appending inner exception: {0}{1}",
                        Environment.NewLine, InnerException.ToString());
                }
            }
        }

        #endregion

        public void Dispose()
        {
            // The monitor is static, so disposing any instance stops it for the whole process;
            // this does not unregister from the server.
            if (_messageMonitor != null)
            {
                _messageMonitor.Stop();
            }
        }
    }
}

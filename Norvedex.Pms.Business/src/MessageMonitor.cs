/*
 * Polls the client manager on a separate thread for server status changes, forced-update
 * conditions and messages for one user, and reports them through three events. Start launches the
 * loop and Stop aborts it. Events are raised on the monitor thread, so handlers run there and not
 * on the thread that called Start. Most failures in a pass are logged and the loop continues after
 * sleeping for the ping interval. A lost registration triggers a re-register attempt.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    public class MessageMonitor
    {
        #region Events and Event Handlers

        public delegate void ClientMessageReceivedHandler(IClientMessage message);
        public event ClientMessageReceivedHandler OnClientMessageReceived;

        public delegate void ServerStatusChangeHandler(ClientManager.JobStatus newStatus);
        public event ServerStatusChangeHandler OnServerStatusChanged;

        public delegate void ForceUpdateHandler();
        public event ForceUpdateHandler OnForceUpdate;

        #endregion

        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        private Thread _thread;
        private readonly State _state;
        private readonly User _user;
        /// <summary>
        /// Seconds between polls, converted to milliseconds before sleeping.
        /// </summary>
        private readonly int _pingInterval;
        /// <summary>
        /// Once an update file has been found, this stays true and the file is not looked for
        /// again.
        /// </summary>
        private bool _hasUpdate = false;
        private DateTime _lastUpdateCheck;

        public MessageMonitor(State state, User user, int pingInterval)
        {
            Norvedex.Common.Log.Info("Initializing the message monitor...");

            _state = state;
            _user = user;
            _pingInterval = pingInterval;
            // Set one day back so the first pass is not held off by the one-minute throttle on
            // update checks.
            _lastUpdateCheck = DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// Changed only when a status-change handler is attached, so a status seen with no
        /// subscriber still counts as new once one subscribes.
        /// </summary>
        ClientManager.JobStatus _lastStatus = ClientManager.JobStatus.Uninitialized;

        public void Start()
        {
            _thread = new Thread(
                delegate()
                {
                    _state.Server.Refresh();
                    Norvedex.Common.Log.InfoFormat("Message monitor started. Will check for messages every {0} seconds.", _pingInterval);
                    while (true)
                    {
                        Norvedex.Common.Log.Debug(ClientBusinessProcess.GetDiagnostics());
                        System.Diagnostics.Trace.Flush();
                        try
                        {
                            ClientManager.JobStatus curentStatus = ClientManager.Current.GetCurrentServerStatus();

                            // Fires only on a change from the last recorded status. The starting
                            // value Uninitialized makes the first real status count as a change.
                            if (OnServerStatusChanged != null && curentStatus != _lastStatus)
                            {
                                if (curentStatus != _lastStatus)
                                {
                                    Log.InfoFormat("Server status changed to " + curentStatus);
                                    _lastStatus = curentStatus;
                                }
                                OnServerStatusChanged(_lastStatus);
                            }
                            // Three gates: the server asks for a forced update, someone handles
                            // the event, and a minute has passed since the last check. The inner
                            // test adds ForceUpdateCount minutes to when the prompt was last
                            // shown, so with a count of 3 the prompt is due three minutes after it
                            // was last shown.
                            if (_state.Server.ForceUpdate && OnForceUpdate != null && _lastUpdateCheck.AddMinutes(1) < DateTime.Now)
                            {
                                if (DateTime.Now > _state.Server.ForceUpdateLastShown.AddMinutes(_state.Server.ForceUpdateCount))
                                {
                                    if (!_hasUpdate)
                                    {
                                        _hasUpdate = ClientBusinessProcess.Server.CheckForUpdateFile(_state.Server.UpdateFolderName);
                                    }
                                    if (_hasUpdate)
                                    {
                                        OnForceUpdate();
                                    }
                                    // Recorded only when the inner gate passes, so the one-minute
                                    // throttle counts from the last real check.
                                    _lastUpdateCheck = DateTime.Now;
                                }
                            }

                            // A null list means there is nothing to deliver. Each message is
                            // logged and handed to the handler in order.
                            List<IClientMessage> messages = ClientManager.Current.GetMessages(_user.ID);
                            if (messages != null)
                            {
                                foreach (IClientMessage message in messages)
                                {
                                    Log.InfoFormat("Message received from server: {0}", message);

                                    if (OnClientMessageReceived != null)
                                    {
                                        OnClientMessageReceived(message);
                                    }
                                }
                            }
                        }
                        catch (UserNotRegisteredException exception)
                        {
                            Norvedex.Common.Log.Warn("Connection to server timed out. Attempting to reconnect.");

                            string reason = null;
                            try
                            {
                                ClientManager.Current.RegisterUser(_state.Token, _state.Company, _user, Environment.MachineName, out reason);
                            }
                            catch (Exception registerException)
                            {
                                // A failed attempt is logged and retried on the next ping.
                                reason = null;
                                Norvedex.Common.Log.Error("Attempt to reconnect to the server threw an exception", registerException);
                            }
                            // A refused registration (no free seat, or the user is logged in
                            // elsewhere) still ends the monitor as before.
                            if (!String.IsNullOrEmpty(reason))
                            {
                                // An exception thrown inside a catch clause is not caught by the
                                // sibling catch (Exception) below, so it leaves the loop. The
                                // message ends in a {0} placeholder, and reason is passed as its
                                // argument.
                                throw new RegisterUserFailedException("An error occurred connecting to the ClientManager. " + '{' + "0" + '}' + "", exception, reason);
                            }
                        }
                        catch (Exception exception)
                        {
                            // Any other failure, including errors thrown by event handlers, is
                            // logged and the loop carries on after the usual wait.
                            Norvedex.Common.Log.Error("Attempt to get server messages threw an exception", exception);
                        }
                        // A ping interval of 30 sleeps 30000 ms. An interval of 0 would loop
                        // without pause, so it is raised to 2 seconds.
                        int waitTime = _pingInterval * 1000;
                        if (waitTime == 0)
                        {
                            waitTime = 2000;
                        }
                        Thread.Sleep(waitTime);
                    }
                });
            _thread.Start();
        }

        /// <summary>
        /// Abort raises ThreadAbortException in the polling loop, and Join waits for the thread to
        /// finish. Calling Stop before Start does nothing.
        /// </summary>
        public void Stop()
        {
            if (_thread != null)
            {
                _thread.Abort();
                _thread.Join();
            }
        }
    }
}

 using System;
 using System.Collections.Generic;
 using System.Security;
 using System.Web;
 using System.Reflection;
 using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    /// <summary>
    /// The <see cref="ClientManager" /> class is a Singleton that can be returned as
    /// a MarshalByRef object to remoting clients, which will allow them to access
    /// the same single instance of the manager. It contains all of the logic necessary
    /// for determining if the user are is authorized to login, if they're authorized to
    /// perform certain actions, and can track messages that need to be sent to individual
    /// clients.
    /// </summary>
    [Serializable]
    public class ClientManager : MarshalByRefObject
    {
        private static readonly String LogContext;
        private static readonly List<BaseJobMessageTranslator> Translators;

        private ClientManager()
        {
        }

        static ClientManager()
        {
            // Inside the static constructor the current method is the type initializer, so
            // DeclaringType.Name yields "ClientManager".
            LogContext = MethodInfo.GetCurrentMethod().DeclaringType.Name;
            Translators = new List<BaseJobMessageTranslator>();
            // Translators are tried in list order and the first one whose ExpectedMessageName
            // matches wins.
            Translators.Add(new ServerEventJobMessageTranslator());
        }

        /// <summary>
        /// Disables default timeout for remote objects
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            // A null lease means the remote object never expires and lives as long as its
            // application domain.
            return null;
        }

        /// <summary>
        /// Returns the number of registered users.
        /// </summary>
        public int GetRegisteredUserCount()
        {
            return _activeUsers.Count;
        }

        /// <summary>
        /// Returns the list of user ids that are currently registered as logged in.
        /// </summary>
        public List<Double> GetRegisteredUsers()
        {
            var output = new List<Double>();
            foreach(var user in _activeUsers)
            {
                output.Add(user.UserId);
            }
            return output;
        }

        /// <summary>
        /// Returns true if the given userId is registered as logged in.
        /// </summary>
        public Boolean IsUserRegistered(Double userId)
        {
            return FindUser(userId) != null;
        }

        /// <summary>
        /// Registers the given user with the <see cref="ClientManager" /> and returns
        /// <code>true</code>, if the login is authorized. Also checks feature set for
        /// available seats, and will return <code>false</code> and set an error message
        /// if all seats are used, as well as if this user is already logged in on another
        /// machine.
        /// </summary>
        /// <returns>True if the login is authorized, false if they are not.</returns>
        public Boolean RegisterUser(StateToken state, Company company, User user, String machineName, out String errorMessage)
        {
            // Pruning first keeps users who stopped polling from holding seats in the count below.
            RemoveTimedOutUsers();
            errorMessage = "";
            
            var featureManager = new FeatureManager(state, company);
            featureManager.Load();

            UserDescriptor orphanDescriptor;

            lock (_lock)
            {
                // A feature set might designate unlimited seats
                // If so, skip the seat check
                if (!featureManager.CurrentFeatures.IsUnlimitedSeats && 
                    featureManager.CurrentFeatures.Seats < _activeUsers.Count + 1)
                {
                    errorMessage = string.Format(Resources.Messages.NotEnoughLicenses);
                    return false;
                }


                // Search for an existing UserDescriptor with the user's id.
                orphanDescriptor = FindUser(user.ID);

                // If the same user is trying to login from the same machine, let them in. This happens
                // when a ClientManager on a user's machine is interrupted (for example, by a Cancel operation)
                // and then that user tries to use other parts of PMS (like Explore).
                if (orphanDescriptor != null && orphanDescriptor.MachineName == machineName)
                    return true;

                if (orphanDescriptor != null)
                {
                    Log.InfoFormat("ClientManager: Attempt to login on multiple machines by user {0}", user.ID);
                    errorMessage = String.Format(Resources.Messages.UserAlreadyLoggedIn, user.LoginName,
                                                 orphanDescriptor.MachineName);
                    return false;
                }

                Log.InfoFormat("ClientManager: User {0} successfully logged in.", user.ID);
                // This is the only place descriptors are added, and LastCall starts at the time of
                // registration.
                _activeUsers.Add(new UserDescriptor(user.ID, machineName));
            }

            return true;
        }



        private Boolean ContainsUser(Double userId)
        {
            return FindUser(userId) != null;
        }

        private UserDescriptor FindUser(Double userId)
        {
            // User ids are compared as doubles with exact equality.
            return _activeUsers.Find(check => check.UserId == userId);
        }

        private readonly Object _lock = new Object();
        private readonly List<UserDescriptor> _activeUsers = new List<UserDescriptor>();

        /// <summary>
        /// Unregisters a given userId from the <see cref="ClientManager" />.
        /// </summary>
        public void UnregisterUser(Double userId)
        {
            lock (_lock)
            {
                if (ContainsUser(userId))
                {
                    Log.InfoFormat("ClientManager: Unregistering user {0}", userId);
                    _activeUsers.Remove(FindUser(userId));

                    // Loop in reverse to avoid index problems deleting from a list
                    for (Int32 i = _stateCache.OpenLocks.Count - 1; i >= 0; i--)
                    {
                        var openLock = _stateCache.OpenLocks[i];
                        if (openLock.UserId == userId)
                            _stateCache.OpenLocks.RemoveAt(i);
                    }
                }
                else
                {
                    Log.InfoFormat("ClientManager: An unknown user {0} tried to unregister.", userId);
                }
            }
        }

        /// <summary>
        /// Sends a message to all registered users.
        /// </summary>
        /// <param name="message">The message to send.</param>
        public void SendMessageToAllClients(IClientMessage message)
        {
            lock(_lock)
            {
                // SendMessage takes _lock again on the same thread and only appends to each
                // descriptor's queue, so _activeUsers does not change during this loop.
                foreach(var descriptor in _activeUsers)
                {
                    SendMessage(descriptor.UserId, message);
                }
            }
        }

        /// <summary>
        /// Queues a <see cref="IClientMessage" /> object to be sent to the given userId.
        /// </summary>
        public void SendMessage(Double toUserId, IClientMessage message)
        {
            // A null message is dropped without error.
            if(message == null)
            {
                return;
            }
            lock(_lock)
            {
                // Messages addressed to a user who is not registered are discarded without error.
                if(ContainsUser(toUserId))
                {
                    Log.InfoFormat("ClientManager: Sending {0} to client {1}", message, toUserId);
                    FindUser(toUserId).Messages.Add(message);
                }
            }
        }

        /// <summary>
        /// Returns all currently queued messages for the given User Id, and
        /// then removes them from the queue.
        /// </summary>
        public List<IClientMessage> GetMessages(Double userId)
        {
            RemoveTimedOutUsers();
            UserDescriptor user;

            List<IClientMessage> lockFreeMessages;
            
            lock(_lock)
            {
                user = FindUser(userId);
                if(user == null)
                {
                    // A client that stopped polling for longer than the timeout has already been
                    // pruned above, so it lands here and has to register again.
                    throw new UserNotRegisteredException(userId);
                }

                user.LastCall = DateTime.Now;
                // The queue is copied and then cleared under the lock, so each message is handed
                // out exactly once, and the returned list is not shared with the queue.
                lockFreeMessages =
                    new List<IClientMessage>(user.Messages);
                user.Messages.Clear();
            }
            
            return lockFreeMessages;
        }

        /// <summary>
        /// Internal function which checks for timed out clients and removes them as necessary.
        /// </summary>
        private void RemoveTimedOutUsers()
        {
            lock(_lock)
            {
                for(Int32 i = _activeUsers.Count - 1; i >= 0; i--)
                {
                    var user = _activeUsers[i];
                    // A user is pruned once fifteen seconds pass without a GetMessages call; with
                    // LastCall at 10:00:00 the entry expires after 10:00:15. Only GetMessages
                    // refreshes LastCall, so clients must poll it more often than
                    // ConnectionTimeoutInSeconds.
                    if(user.LastCall.AddSeconds(ConnectionTimeoutInSeconds) < DateTime.Now)
                    {
                        // Monitor locks are re-entrant on the same thread, so UnregisterUser can
                        // take _lock again here without deadlocking. The loop runs in reverse
                        // because UnregisterUser removes this entry, which shifts only the indexes
                        // above i that were already visited.
                        UnregisterUser(user.UserId);
                    }
                }
            }
        }

        /// <summary>
        /// Converts a JobMessage into an appropriate IClientMessage, and then sends it to 
        /// all of the currently registered clients.
        /// </summary>
        /// <param name="jobMessage"></param>
        public void SendJobMessage(JobMessage jobMessage)
        {
            IClientMessage message = TranslateJobMessage(jobMessage);
            if(message != null)
            {
                SendMessageToAllClients(message);
            }
        }


        private IClientMessage TranslateJobMessage(JobMessage message) 
        {
            IClientMessage translatedMessage = null;

            foreach(var translator in Translators)
            {
                if(translator.ExpectedMessageName == message.MessageName)
                {
                    translatedMessage = translator.Translate(message);
                    break;
                }
            }

            // An unmatched message yields null, so SendJobMessage sends nothing; only its name and
            // details are logged.
            if(translatedMessage == null)
            {
                String details = "";
                if (message.Details != null)
                {
                    // Any exception while reading Details replaces the collected text with the
                    // failure reason, so logging the unknown message never throws.
                    try
                    {
                        foreach (String key in message.Details.Keys)
                        {
                            details += String.Format("Details[{0}] = {1}. ", key, message.Details[key]);
                        }
                    }
                    catch (Exception ex)
                    {
                        details = String.Format("Could not determine the Message Details. Reason: {0}", ex.Message);
                    }
                }

                // Messages named "PortalApi" are dropped without a log entry.
                if (message.MessageName != "PortalApi")
                    Log.InfoFormat("An unknown JobMessage was returned. MessageName: {0}. {1}",
                               message.MessageName, details);
            }
            else
            {
                // Job status updates are kept in the state cache for GetCurrentServerStatus and
                // are not broadcast; nulling the message stops SendJobMessage from sending it.
                if (translatedMessage is JobStatusUpdateMessage)
                {
                    _stateCache.CurrentJobStatus = new JobStatus(((JobStatusUpdateMessage)(translatedMessage)).JobStatusClass, ((JobStatusUpdateMessage)(translatedMessage)).Info);
                    translatedMessage = null;
                }
            }
            return translatedMessage;
        }

        /// <summary>
        /// Serializable Container For Job Status
        /// </summary>
        [Serializable]
        public struct JobStatus
        {
            public JobStatus(JobStatusClass jobClass, String info)
            {
                Class = jobClass;
                Info = info;
            }

            public JobStatusClass Class;
            public String Info;

            /// <summary>
            /// Every new StateCache starts from this value until the first job status update
            /// arrives.
            /// </summary>
            public static JobStatus Uninitialized = new JobStatus(JobStatusClass.Working, "Initializing...");

            /// <summary>
            /// The struct's Equals compares the fields by value, so two statuses are equal when
            /// both Class and Info match.
            /// </summary>
            public static bool operator ==(JobStatus a, JobStatus b)
            {
                return a.Equals(b);
            }

            public static bool operator !=(JobStatus a, JobStatus b)
            {
                return !a.Equals(b);
            }
        }

        /// <summary>
        /// Contains the messages and most recent call from a given client.
        /// </summary>
        private class UserDescriptor
        {
            public readonly List<IClientMessage> Messages;
            public readonly Double UserId;
            public readonly String MachineName;
            public DateTime LastCall;

            public UserDescriptor(Double userId, String machineName)
            {
                Messages = new List<IClientMessage>();
                UserId = userId;
                LastCall = System.DateTime.Now;
                MachineName = machineName;
            }
        }

        private const int ConnectionTimeoutInSeconds = 15;

        /// <summary>
        /// Returns true if a ClientManager singleton currently exists.
        /// </summary>
        public static bool HasCurrent
        {
            get{ return _singleton != null; }
        }

        /// <summary>
        /// Returns the current ClientManager singleton, creating it if necessary.
        /// </summary>
        public static ClientManager Current
        {
            get
            {
                // The null check is repeated inside the lock so that concurrent first callers
                // create only one proxy.
                if(_singleton == null)
                {
                    lock(typeof(ClientManager))
                    {
                        if(_singleton == null)
                        {
                            // Initialize must be called first with a non-empty server name and a
                            // port that is not negative.
                            if(String.IsNullOrEmpty(_serverName) || _portNumber < 0)
                            {
                                throw new ClientManagerInvalidServerException("ClientManager attempted " +
                                                                              "to be initialized without a remoting context. This is " +
                                                                              "bad because it's a singleton!");
                            }

                            _singleton =
                                (ClientManager) Activator.GetObject(
                                                    typeof (ClientManager),
                                                    String.Format("tcp://{0}:{1}/{2}.rem",
                                                                  _serverName, _portNumber,
                                                                  typeof (ClientManager).Name));
                        }
                    }
                }

                return _singleton;
            }
        }

        /// <summary>
        /// Initialize with the server name and port number.
        /// </summary>
        public static void Initialize(String serverName, Int32 portNumber)
        {
            lock(typeof(ClientManager))
            {
                // Until the proxy exists, later calls overwrite the settings. Once it exists,
                // repeating the same values is allowed and different values throw.
                if(_singleton == null)
                {
                    _serverName = serverName;
                    _portNumber = portNumber;
                }
                else if(_serverName != serverName || _portNumber != portNumber)
                {
                    throw new ClientManagerAlreadyInitializedException("You cannot set the remoting configuration once the ClientManager has been initialized.");
                }
            }
        }

        // This object is a Singleton, and cannot be constructed directly.
        private static ClientManager _singleton;

        // The name of the server which the ClientManager runs on.
        private static String _serverName;

        // The port number which the ClientManager is listening to.
        private static Int32 _portNumber;

        public JobStatus GetCurrentServerStatus()
        {
            return _stateCache.CurrentJobStatus;
        }

        public void GetRestoreStatus(out RestoreStatus status, out int target, out int importProgress, out int downloadProgress)
        {
            status = _stateCache.CurrentRestoreStatus;
            target = _stateCache.RestoreTarget;
            downloadProgress = _stateCache.RestoreDownloadProgress;
            importProgress = _stateCache.RestoreImportProgress;
        }

        public void SetRestoreStatus(RestoreStatus status)
        {
            _stateCache.CurrentRestoreStatus = status;
        }

        public void SetRestoreImportProgress(int importProgress)
        {
            _stateCache.RestoreImportProgress = importProgress;
        }

        public void SetRestoreDownloadProgress(int downloadProgress)
        {
            _stateCache.RestoreDownloadProgress = downloadProgress;
        }

        public void SetRestoreTarget(int target)
        {
            _stateCache.RestoreTarget = target;
        }

        public MovementTicketJobStatus GetMovementTicketStatus()
        {
            return _stateCache.MovementTicketProgress;
        }

        public string GetMovementTicketGenerationUrl()
        {
            return _stateCache.MovementTicketGenerationUrl;
        }

        public void ResetMovementTicketStatus()
        {
            // Only the progress is reset; the stored generation URL is kept.
            _stateCache.MovementTicketProgress = MovementTicketJobStatus.Processing;
        }

        public void SetMovementTicketStatus(MovementTicketJobStatus status, string movementTicketGenerationUrl)
        {
            _stateCache.MovementTicketProgress = status;
            // A null URL leaves the previously stored URL in place.
            if (movementTicketGenerationUrl != null)
                _stateCache.MovementTicketGenerationUrl = movementTicketGenerationUrl;
        }   

        /// <summary>
        /// Replacing the cache clears restore progress, movement ticket progress, job status, the
        /// authorization flag and all open locks in a single step.
        /// </summary>
        public void ResetStateCache()
        {
            lock (_lock)
            {
                _stateCache = new StateCache();
            }
        }

        private class StateCache
        {
            public RestoreStatus CurrentRestoreStatus;
            public int RestoreTarget;
            public int RestoreImportProgress;
            public int RestoreDownloadProgress;
            public MovementTicketJobStatus MovementTicketProgress;
            public String MovementTicketGenerationUrl;

            public JobStatus CurrentJobStatus = JobStatus.Uninitialized;

            public bool AuthorizationBlock;

            public readonly List<ClientLock> OpenLocks = new List<ClientLock>(); 
        }

        private class ClientLock
        {
            public readonly Double ReferenceId;
            public readonly String Action;
            public readonly Double UserId;
            public readonly String UserName;
            public readonly String ComputerName;

            public ClientLock(Double userId, String userName, String computerName, Double referenceId, String action)
            {
                ReferenceId = referenceId;
                UserId = userId;
                UserName = userName;
                ComputerName = computerName;
                Action = action;
            }
        }
        /// <summary>
        /// This state belongs to the instance and lives only as long as the server-side object.
        /// </summary>
        private StateCache _stateCache = new StateCache();

        /// <summary>
        /// Attempts to obtain a lock against a given reference id and action combo.
        /// </summary>
        /// <param name="requestedBy">The logged in user.</param>
        /// <param name="requestedOnComputer">The computer from which the user logs in.</param>
        /// <param name="referenceId">The referenceId to lock against.</param>
        /// <param name="lockedByUserName">The username that currently has the lock (if it is unavailable).</param>
        /// <param name="action">A specific action to lock against.</param>
        /// <param name="lockedOnComputer">The computer on which the lock resides. </param>
        /// <returns>True if the lock was successful, and false if there is already a lock.</returns>
        public bool TryGetLock(User requestedBy, String requestedOnComputer, Double referenceId, String action, out String lockedByUserName, out String lockedOnComputer)
        {
            lockedByUserName = null;
            lockedOnComputer = null;
            Boolean success;
            lock (_lock)
            {
                var existingLock = FindLock(referenceId, action);
                // A lock is keyed by the pair of reference id and action. Any existing holder
                // refuses the request, the requesting user included, and the holder's name and
                // computer are returned.
                success = existingLock == null;
                if(success)
                {
                    _stateCache.OpenLocks.Add(new ClientLock(requestedBy.ID, requestedBy.LoginName, requestedOnComputer, referenceId, action));
                }
                else
                {
                    lockedByUserName = existingLock.UserName;
                    lockedOnComputer = existingLock.ComputerName;
                }
            }
            return success;
        }

        public bool LockExists(double ignoreLocksForUserId, double referenceId, string action)
        {
            String byUser, onComputer;
            return LockExists(ignoreLocksForUserId, referenceId, action, out byUser, out onComputer);
        }

        public bool LockExists(double ignoreLocksForUserId, double referenceId, string action, out String byUser, out String onComputer)
        {
            byUser = null;
            onComputer = null;
            var lockObj = FindLock(referenceId, action);
            // A lock held by ignoreLocksForUserId is reported as absent, so callers can ignore
            // their own locks.
            if (lockObj != null && lockObj.UserId != ignoreLocksForUserId)
            {
                byUser = lockObj.UserName;
                onComputer = lockObj.ComputerName;
                return true;
            }
            return false;
        }

        public void DisposeLock(User requestedBy, Double referenceId, String action)
        {
            lock(_lock)
            {
                var lockObj = FindLock(referenceId, action);
                // Only the user holding the lock can release it; requests from anyone else are
                // ignored.
                if(lockObj != null && lockObj.UserId == requestedBy.ID)
                {
                    _stateCache.OpenLocks.Remove(lockObj);
                }
            }
        }

        private ClientLock FindLock(Double referenceId, String action)
        {
            return _stateCache.OpenLocks.Find(
                l => l.ReferenceId == referenceId 
                    && l.Action == action);
        }

        public void Deauthorize(IClientMessage messageToSend)
        {
            // The flag is set before the broadcast, so it is already in place when clients receive
            // the message.
            _stateCache.AuthorizationBlock = true;
            SendMessageToAllClients(messageToSend);
        }

        public void Authorize()
        {
            _stateCache.AuthorizationBlock = false;
        }
    }

}

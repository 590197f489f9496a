using System;

using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The client's connection to the server and its logged-in user. Norvedex.Pms.Loader's Splash finds Initialize by
    /// name through reflection, so it must stay the only public method of that name.
    /// </summary>
    public static class Session
    {
        private static State _state;
        private static string _serverName;
        private static int _portNumber;
        private static DatabaseState _lastDatabaseState = DatabaseState.Unknown;
        private static User _activeUser;
        private static global::Norvedex.Pms.Business.Settings.User _userSettings;

        public static State State { get { return _state; } }
        public static string ServerName { get { return _serverName; } }
        public static int ServerPortNumber { get { return _portNumber; } }

        /// <summary>The database state the server reported at the last Initialize.</summary>
        public static DatabaseState LastDatabaseState { get { return _lastDatabaseState; } }

        public static User ActiveUser { get { return _activeUser; } }
        public static global::Norvedex.Pms.Business.Settings.User UserSettings { get { return _userSettings; } }
        public static bool IsLoggedIn { get { return _activeUser != null; } }

        /// <summary>
        /// Points the data portal and the business process at the server's remoting endpoints, fills
        /// the state and reads the database state. Returns an error message, empty when all went well.
        /// </summary>
        public static string Initialize(string serverName, int portNumber)
        {
            string errorMessage;

            // The lock serializes initialization, because it replaces the shared state and the remoting settings.
            lock (typeof(Session))
            {
                _serverName = serverName;
                _portNumber = portNumber;

                DataPortalSettings.PortalServer = "";
                DataPortalSettings.SecondaryPortalServerInfo = "tcp://" + serverName + ":" + portNumber.ToString() + "/" + typeof(ServerDataPortal).Name + ".rem";
                Log.Debug("Client remoting URL: " + DataPortalSettings.SecondaryPortalServerInfo);

                ClientBusinessProcess.Initialize(serverName, portNumber);

                _state = new State();

                // The portal calls that run on the client (activation, movement tickets) read the portal's URL from here.
                Norvedex.Pms.ImmediateJobs.Session.Initialize(_state.Server.PortalUrl, _state.Server.NorvedexPortalTimeout);

                // Db and Common settings exist once the database is initialized; before that the wizard sets it up.
                _lastDatabaseState = ClientBusinessProcess.Server.GetDatabaseState(out errorMessage);
                if (_lastDatabaseState >= DatabaseState.InitButNoImport)
                {
                    DbSettings.Initialize(new MetaProvider(MetaCategory.DbSettings));
                    CommonSettings.Initialize(new MetaProvider(MetaCategory.CommonSettings));

                    _state.Common = CommonSettings.Current;
                    _state.Db = DbSettings.Current;
                }
            }

            return errorMessage;
        }

        /// <summary>Logs the user in; on failure returns false with the reason in error.</summary>
        public static bool Login(string login, string password, out string error)
        {
            User user = User.Login(login, password);
            if (user == null)
            {
                error = Messages.LoginFailed;
                return false;
            }

            _activeUser = user;
            _userSettings = new global::Norvedex.Pms.Business.Settings.User(_state.Token, user.ID);
            error = null;
            return true;
        }

        public static void LogOut()
        {
            _activeUser = null;
            _userSettings = null;
        }

        /// <summary>A string of the client's Messages resources by name.</summary>
        public static string GetResourceString(string name)
        {
            return Messages.ResourceManager.GetString(name, Messages.Culture);
        }
    }
}

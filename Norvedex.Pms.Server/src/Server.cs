using System.Threading;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UpdateHelper;
using System;
using System.Configuration;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.ServiceProcess;
using Norvedex.Pms.Loader;
using Norvedex.Pms.Launcher;
using System.Diagnostics;
using System.Net;
using Norvedex.Common.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;
using Norvedex.Pms.Client;
using Microsoft.Win32;

namespace Norvedex.Pms.Server
{
    /// <summary>
    /// The main entry point for the process
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Main entry point for the process.
        /// </summary>
        static void Main()
        {
            Lib.EventLogDefaultWrite("MelleRix GT Property Manager is entering Program.Main()");

            // start the service
            Service rmService = new Service();
            ServiceBase.Run(rmService);
        }

        /// <summary>
        /// Declared to use when logging, so that ILogger objects can tell where the messages
        /// were initiated
        /// </summary>
        private static readonly string LogContext = "Server";
    }


    /// <summary>
    /// A ServiceBase is an instance that receives commands from the Windows Services subsystem
    /// and calls handlers.  This service provides a wrapper around the communication classes
    /// to expose services to thin clients.  This wrapper is what is shipped to the property
    /// site.
    /// </summary>
    public class Service : ServiceBase
    {
        public Service()
        {
        }

        protected override void OnStop()
        {
            DoStopService();
        }

        /// <summary>
        /// Starts tracing, remoting and the database initialization on a background thread,
        /// and starts the timer that periodically cleans up memory.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            
            Log.Info("MelleRix GT Property Manager is loading the database instance.");

            var alririxGTthread = new Thread(() =>
            {

                Lib.EventLogDefaultWrite("MelleRix Property Manager is initializing the tracing...");

               // clean up old logs.
                PmsLogHelper.CleanupOldLogs();

                // Initialize the trace framework.
                Log.Configure( 
                    PmsLogHelper.LoggingConfigPath,
                    ApplicationCategory.Server,
                    PmsLogHelper.DefaultLoggingConfig 
                    );
                Log.Initialize( MethodBase.GetCurrentMethod().DeclaringType, true );

                Lib.EventLogDefaultWrite("MelleRix GT Property Manager has initialized the tracing framework.");

                LoaderService._serverHealth = new LoaderService.ServerHealth(false, "AlririxGT Service is still initializing.  Please try again in a moment.");

                // Initialize .NET remoting framework.
                InitializeRemoting();

                // pass over the Microsoft not available message
                LoaderService._serverHealth = new LoaderService.ServerHealth(
                        false, 
                        "MelleRix GT cannot start because the SQL database service is not running. Please wait and try again. If the problem persists, please restart your computer."    
                     );

                while (true)
                {
                    try
                    {
                        // Attempt to initialize database.  Will retry until success.
                        InitializeDatabase();

                        LoaderService._serverHealth = new LoaderService.ServerHealth(false, "AlririxGT Service is still initializing.  Please try again in a moment.");

                        // This just initializes the DAO service.
                        Log.Info("Entering DoStartService()");
                        DoStartService();

                        // let the loader now we are good to go.
                        LoaderService._serverHealth = new LoaderService.ServerHealth(true, "Service OK");
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Failed to start Service!" + ex.Message);
                        Log.Error("Attempting db initialization again...");

                        Thread.Sleep(3000);
                        continue;

                    }
                    break;
                }
        
            });

            alririxGTthread.Start();

            // we will clear up memory usage every 60 seconds.  We have spots where
            // large GC usage happens, especially when updating and making server/client changes
            _CleanUpMem = new Timer(delegate
                              {
                                  GC.Collect();
                              }, null, 30 * 1000, 60 * 1000);

        }

        private void InitializeDatabase()
        {
            bool useSQLExpress = true;
            
            try
            {
                useSQLExpress = Boolean.Parse(ConfigurationManager.AppSettings["IsSQLExpress"]);
                Log.Info("Using SQLExpress: " + useSQLExpress.ToString());
            }
            catch (Exception)
            {
                useSQLExpress = true;
                Log.Info("No configuration option for NON-SQLExpress usage");
            }
            for (int index = 0; index < 10; index++)
            {
                Log.Info("Database ping attempt #" + index);
                try
                {
                    // Force a ping attempt.
                    Db.Instance = new DbInstance("MelleRixPropertyManager");
                    string connectionString = Db.DatabaseConnectionString;
                    SqlConnectionStringBuilder conSB = new SqlConnectionStringBuilder(connectionString);

                    //mask of the attached database file to test with a generic conneciton
                    conSB.AttachDBFilename = "";

                    Log.Info("Running DB Conn Test");
                    Db.Instance = DbInstance.FromConnectionString(conSB.ToString(), false);
                    
                    Db.SelectInteger("SELECT 1 + 1");
                    Log.Info("DB Conn Test Successful");
                                     
                    //Conntection Test Successful, now Test Rezavation Connection
                    Db.Instance = DbInstance.FromConnectionString(connectionString, false);
                    String maskedConnString = Regex.Replace(
                                connectionString,
                                "=[^;]*",
                                "=MASKED");
                    Log.Info("Using Alririx Connection String:  " + maskedConnString);
                    

                    //now test the Mellerixsupport.mdf avilibilty when running sqlexpress
                    if (useSQLExpress)
                    {
                        RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\MelleRixPropertyManager");
                        String filepath = (string)regkey.GetValue("ImagePath");
                        filepath = filepath.Replace("\"", "");
                        filepath = filepath.Replace("MelleRixPropertyManager.exe", "Mellerix.mdf");
                        conSB = new SqlConnectionStringBuilder(connectionString);
                       
                        Log.Info("Verifying completed install for:  " + filepath);                        
                       
                        if (File.Exists(filepath))
                        {//do this test only if we can see teh database file.
                            Log.Info("Running Mellerix Catalog Test");
                            System.Data.DataTable companies = new System.Data.DataTable();
                            Db.Select(companies, "SELECT * FROM COMPANIES");
                            Log.Info("Mellerix Catalog Test Successful");
                        }
                        else
                        {//no existing database
                            Log.Info("New Install!  Skipping Catalog Test.");
                        }                        
                    }
                   
                    Log.InfoFormat("Database is responding on attempt #{0}", index);
                    return;
                }
                catch ( Exception exception )
                {
                    Log.WarnFormat("Database is not yet responding on attempt # {0}. \n\nexception: {1}", index, exception);
                }
            }

            Lib.EventLogDefaultWrite("MelleRix Property Manager has failed to start after 300 attempts. Giving up :(");
            string errorMessage = "Microsoft SQL Express is not responding.  AlririxGT service cannot start.";
            Log.Error(errorMessage);
            LoaderService._serverHealth = new LoaderService.ServerHealth(
                    false,
                    errorMessage
                 );
            throw new Exception(errorMessage);
        }

        /// <summary>
        /// Starts the remoting.
        /// </summary>
        private void InitializeRemoting()
        {
            using ( Log.PushContext( MethodBase.GetCurrentMethod().Name ) )
            {
                Proc proc = null;

                Log.Info("Pms.Server is initializing remoting now.");

                int port = 0;
                try
                {
                    long remoteAttemptsTimeLimitInms = 200*1000;  // if you want infinite amount of time enter sth like long.MaxValue here.
                    if (proc == null)
                    {
                        proc = delegate
                        {
                            // Set server to respond to Remote calls from client
                            // will add server objects that our system needs to expose to client

                            BinaryServerFormatterSinkProvider binarySinkProvider;
                            binarySinkProvider = new BinaryServerFormatterSinkProvider();
                            binarySinkProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full; // This must be set in order to serialize DataSet objects across the wire
                            BinaryClientFormatterSinkProvider binaryClientProvider = new BinaryClientFormatterSinkProvider();

                            System.Collections.IDictionary properties = new System.Collections.Hashtable();
                            port = GetPortNumber();
                            properties["port"] = port;

                            Log.DebugFormat("^^^ Attempting to register remoting channel from Service on port {0}", port);

                            _channel = new TcpChannel(properties, binaryClientProvider, binarySinkProvider);
                            Log.Debug("^^^ after TcpChannel()");
                            ChannelServices.RegisterChannel(_channel, false);
                            Log.Debug("^^^ after RegisterChannel()");

                        };
                    }

                    Lib.TryUntilSuccessful(remoteAttemptsTimeLimitInms, proc);

                    NewUpdateProcessMonitor.IsServer = true;

                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(LaunchService), "LaunchService.rem", WellKnownObjectMode.SingleCall);
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(LoaderService), "LoaderService.rem", WellKnownObjectMode.SingleCall);
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(BusinessProcess), "BusinessProcess.rem", WellKnownObjectMode.SingleCall );
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(ServerDataPortal), "ServerDataPortal.rem", WellKnownObjectMode.SingleCall );
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(NewUpdateProcess), "NewUpdateProcess.rem", WellKnownObjectMode.SingleCall);
                    ClientManager.Initialize(Environment.MachineName, port);
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(ClientManager), "ClientManager.rem", WellKnownObjectMode.Singleton);
                }
                catch ( Exception exception )
                {
                    Log.ErrorFormat("There are currently {0} channels registered!", ChannelServices.RegisteredChannels.Length);
                    Log.Error("Crash during InitializeRemoting: Mellerix Property Manager service failed to start.", exception);
                }
            }
        }

        /// <summary>
        /// Starts the service.
        /// </summary>
        public void DoStartService()
        {
            using ( Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name) )
            {
                Log.Info("Trying to initialize session and job manager...");
                try
                {
                    Log.Info("Calling Session.Initialize...");
                    string errorMessage = Session.Initialize(GetPortNumber());
                    if (!string.IsNullOrEmpty(errorMessage))
                        throw new Exception(errorMessage);

                    Log.Info("Setting service callback...");
                    BusinessProcess.ServiceCallback = BusinessProcessCallback;

                    Log.Info("Calling AutoStartManager()...");
                    AutoStartJobManager();

                    Lib.EventLogDefaultWrite("MelleRix Property Manager is fully initialized now.");
                }
                catch (Exception exception)
                {
                    Log.Error("Mellerix Property Manager service failed to start.", exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Logs off all the clients and closes services, getting ready for shut downs.
        /// </summary>
        public void DoStopService()
        {
            using ( Log.PushContext(LogContext, MethodBase.GetCurrentMethod().Name) )
            {
                Log.Info("MelleRixPropertyManager Service received the Stop command.");

                try
                {
                    try
                    {
                        LogoffClients();
                    }
                    catch (Exception) { /* remember it is no big deal if the logoff fails. Just shut down. */ }

                    // shut down Remote access
                    foreach (IChannel chan in ChannelServices.RegisteredChannels)
                        ChannelServices.UnregisterChannel(chan);

                    // stop the jobs, if my instance started them
                    if (_jobManagerThread != null)
                        StopJobManager();



                }
                catch (Exception exception)
                {
                    Log.Error( "OnStop failed", exception  );
                    throw;
                }

                Log.Info("MelleRixPropertyManager Service stopped OK.");
            }
        }

        /// <summary>
        /// Sends the EmergencyShutdownMessage to all clients and waits until they 
        /// log off or we give up with a time-out.
        /// </summary>
        private static void LogoffClients()
        {
            ClientManager.Current.SendMessageToAllClients(new EmergencyShutdownMessage());

            // give the clients up to 6 seconds to shut down.
            for (int i = 0; i < 6; i++)
            {
                if (ClientManager.Current.GetRegisteredUserCount() <= 0)
                    return;
                else
                    System.Threading.Thread.Sleep(1000);
            }
        }

        private void AutoStartJobManager()
        {
            string errorMessage;
            using ( Log.PushContext(MethodBase.GetCurrentMethod().Name) )
            {
                if (ClientBusinessProcess.Server.GetDatabaseState(out errorMessage) < DatabaseState.ActivatedButNotInit)
                {
                    Log.Warn("Mellerix Property Manager service did not auto-start the jobs because this database instance has not been activated yet.");
                    return;
                }

                StartJobManager();
            }
        }

        private void StartJobManager()
        {
            using ( Log.PushContext(MethodBase.GetCurrentMethod().Name) )
            {
                if ( Session.State.Jobs.JobsEnabled )
                {
                    // Start the job manager.
                    Log.Info("Starting Job Controller Thread.");
                    _jobManagerThread = new Thread(JobManager.StartJobController);
                    _jobManagerThread.Start();
                }
                else
                {
                    Log.WarnFormat("Jobs are disabled. Change the JobsEnabled setting to get them running. HostName = {0}", Dns.GetHostName());
                }

                // start the server daemon
                Log.Info("Starting Server Daemon.");
                _serverDaemon = new ServerDaemon(new ServerCallbacks(), Session.State, ClientManager.Current);
                _serverDaemon.Start();
            }
        }
        
        private void StopJobManager()
        {
            using ( Log.PushContext(MethodBase.GetCurrentMethod().Name) )
            {
                Log.Info("Telling job manager to stop...");

                // tell the job manager to stop the next time they check
                JobManager.Exit();
                _serverDaemon.Stop();

if ( _jobManagerThread != null )
{
    Log.Info("Waiting for job manager thread to stop...");
    _jobManagerThread.Join();
    Log.Info("Job manager is finished.");
    Trace.Flush();
}
                _jobManagerThread = null;
            }
        }

        /// <summary>
        /// Handles a callback from the BusinessProcess object
        /// </summary>
        /// <param name="message">Type of message</param>
        /// <param name="args">Argument for that message</param>
        public void BusinessProcessCallback(PmsServiceMessage message, object args)
        {
            lock (this)
            {
                switch (message)
                {
                    case PmsServiceMessage.StartJobController:
                        Log.Info("BusinessProcess requested to start the Job Manager");
                        if (_jobManagerThread == null)
                            StartJobManager();
                        break;

                    case PmsServiceMessage.StopJobController:
                        Log.Info("BusinessProcess requested to stop the Job Manager");
                        StopJobManager();
                        break;

                    case PmsServiceMessage.ResetSession:
                        Session.Initialize(GetPortNumber());
                        break;

                    default:
                        throw new SwitchCaseNotFoundException(message);
                }
            }
        }

        private int GetPortNumber()
        {
            string portNumberStr = ConfigurationManager.AppSettings.Get("ServerPortNumber");
            if (string.IsNullOrEmpty( portNumberStr ))
            {
                Log.Error("The ServerPortNumber is missing or incomplete in the config file!");
                throw new ConfigurationErrorsException(Resources.PmsServiceExceptionMessages.PortNumberNotFound);
            }

            if (!Str.IsInt( portNumberStr ))
            {
                Log.Error("The ServerPortNumber in the config file is non-numeric!");
                throw new ConfigurationErrorsException(Resources.PmsServiceExceptionMessages.PortNumberNotValid);
            }

            return int.Parse( portNumberStr );
        }

        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        // tracks the service that does our jobs
        private Thread _jobManagerThread;

        // our channel (i.e. comms pipeline).  This is virtual to abstract the type of comm's we use (TCP/IP, HTTP) 
        private TcpChannel _channel;

        // the daemon that passes heart beats around the server & clients to know if they are alive
        private ServerDaemon _serverDaemon;

        /// <summary>
        /// tracks the timer that is used for cleaning up memory
        /// </summary>
        private Timer _CleanUpMem;
    }
}

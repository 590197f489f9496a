using System;
using System.Threading;
using Norvedex.Pms.Business;
using Norvedex.Common;
using System.IO;
using System.Security.Policy;
using System.Collections;
using System.Reflection;
using Norvedex.Common.Data;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Text;

namespace Norvedex.Pms.Server
{
	/// <summary>
	/// JobManager spawns jobs on the server.  It's a singleton.
	/// </summary>
    public static class JobManager
    {
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

		private const string JobsPluginSubfolder = "Jobs";

		private static Norvedex.Pms.Jobs.Controller _controller;
        private static ArrayList _assemblies;
		private static bool _serviceIsShuttingDown = false;


        [ DllImport("shell32.dll", EntryPoint = "SHGetSpecialFolderPath")]
        static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);
        

		/// <summary>
		/// Have all the property-based jobs go through their Execute cycles (or whatever) until
		/// update is needed or some other time-out is met (such as the amount of time elapsed
		/// since some job(s) last ran).
		/// 
		/// CurrentAppDomain.BaseDirectory contains the location of the server executable,
		/// from which all server processes are run.
		/// </summary>
		public static void StartJobController()
		{

			do 
			{


				try
				{
						
 
					// let pass till update is needed
 					while (true)
					{
						if (_serviceIsShuttingDown)
							break;

						// first, update my own job files that 
						Log.Info("Updating job files prior to starting job threads.");
						UpdateJobFiles();

						// create appdomain so that we can load the files from it
 						Log.Info( "Creating a new appdomain for updating job files." );	
						AppDomain jobsDomain = CreateAppDomain();

						// create my own instance of the job controller
                        Log.Info("Creating the remote job controller...");
						_controller = (Norvedex.Pms.Jobs.Controller)jobsDomain.CreateInstanceAndUnwrap("Norvedex.Pms.Jobs", "Norvedex.Pms.Jobs.Controller");

						// Pass the job controller the SQL address the server uses.
						// They need it to create their session data.

                        Log.Info("Entering the job controller...");
                        string serverConnectionString = Db.DatabaseConnectionString;


                        if (serverConnectionString.Contains("|DataDirectory|\\"))
                        {
                            //Resolve directory to absolute path
                            serverConnectionString = serverConnectionString.Replace("|DataDirectory|\\", System.AppDomain.CurrentDomain.BaseDirectory);
                            String serverConnStr = Regex.Replace(
                                        Db.DatabaseConnectionString,
                                        "=[^;]*",
                                        "=MASKED");

                            String resolvedConnStr = Regex.Replace(
                                        serverConnectionString,
                                        "=[^;]*",
                                        "=MASKED");
                            Log.Info("Replaced connection string from '" + serverConnStr + "' to '" + resolvedConnStr + "'.");
                        }

                        try
                        {                        
                            GenerateBatchReset();
                        }
                        catch ( Exception e )
                        {
                            Log.Info("BATCHRESETFILE , The file coudn't be created, exception: " + e.Message);   
                        }



                        try
                        {
                            _controller.RunJobsUntilUpdateIsNeeded(serverConnectionString, "127.0.0.1", Session.ServerPortNumber);
                        }
                        catch (System.BadImageFormatException e)
                        {
                            Log.Error("A job file(s) has become corrupted.  Re-Downloading with hope of repairing", e);

                            _serviceIsShuttingDown = false;
                        }

                        if ( !_serviceIsShuttingDown )
                            Log.Info("Job controller exited voluntarily. Let's update the job files and start it again.");
                        
	 					_controller = null;

                        Log.Info("Unloading the jobs AppDomain...");
						AppDomain.Unload(jobsDomain);
 						jobsDomain = null;

 					}


				}
				catch (Exception ex)		
				{ 
					Log.Error("Critical unhandled exception in jobs", ex);	

					// if we have an exception, This means that something is broken. We don't want to keep this
					// error message going 10x/sec, so pause before we go round again.
					//
					// have the same total amount of delay, but some way to break out of this for loop quicker.
					// we don't want to wait for the whole delay when the server is shutting down.
					for ( int o = 0; o < 100; o ++ )
					{
						if ( _serviceIsShuttingDown )
							break;

						// go back to sleep
						Thread.Sleep( Session.State.Jobs.CriticalExceptionDelay * 10 ); 
					}

				}
			}
			while ( !_serviceIsShuttingDown );

			//reset the server shutting down so that we can start this service running again
			// in the future if need be.  It's static so it'll stay this way until Alririx is restarted
			_serviceIsShuttingDown = false;

			// Remember, if you exit this while loop, the outer Service class
			// sets _jobManagerThread = null, so you cannot attempt to join
			// _jobManagerThread again or you'll get a NullObjectReferenceException
		}

        private static void GenerateBatchReset()
        {
          
            int CSIDL_PROGRAMS = 23;
            StringBuilder programsPath;

            //uses the generic findicon before it goes down to the server path to find the shortcut folder
            programsPath = new StringBuilder(260);
            SHGetSpecialFolderPath(IntPtr.Zero, programsPath, CSIDL_PROGRAMS, false);
            DirectoryInfo programsFolder;
            programsFolder = new DirectoryInfo(programsPath.ToString());
            if (programsFolder.Exists)
            {
                Log.Info("BATCHRESETFILE , StartMenu\\Programs reachable  " + programsFolder.FullName);

                DirectoryInfo[] MelleRix = programsFolder.GetDirectories("MelleRix", SearchOption.AllDirectories);
                if ((MelleRix.Length > 0) &&
                    (MelleRix[0].GetFileSystemInfos("Restart MelleRix Service.bat").Length == 0))
                {//filesystem exists and the batch file is not found on it
                    Log.Info("BATCHRESETFILE ,  restart batch file not found, ");
                    StreamWriter batchFile = new StreamWriter(System.IO.Path.Combine(MelleRix[0].FullName, "Restart MelleRix Service.bat"));
                    batchFile.WriteLine("net stop \"MelleRix Property Manager\"");
                    batchFile.WriteLine("net stop \"SQL Server (SQLEXPRESS)\"");
                    batchFile.WriteLine("net start \"SQL Server (SQLEXPRESS)\"");
                    batchFile.WriteLine("net start \"MelleRix Property Manager\"");
                    batchFile.Flush();
                    batchFile.Close();
                    Log.Info("BATCHRESETFILE ,  restart batch file created, ");
                }
                else
                {
                    Log.Info("BATCHRESETFILE ,  restart batch file found or  MelleRix directories count: " + MelleRix.Length.ToString() + "   ");
                }

            }
            else
            {
                Log.Info("BATCHRESETFILE , Start Menu not reachable");
            }

        }

		/// <summary>
		/// Call from another thread to tell job manager to shut down.
		/// </summary>
		public static void Exit()
		{
			// this method is called from some outside wrapper that should be two layers down
			// in a service class.  Build that layer if you need.
			lock( typeof(JobManager) )
			{
				Log.Info("JobManager received command to exit.");

				_serviceIsShuttingDown = true;

				// if our controller is running, tell it to kill itself
				if (_controller != null)
					_controller.Exit();
			}
		}

		private static AppDomain CreateAppDomain()
		{
			Log.Info("Creating new AppDomain for jobs");

			AppDomainSetup domainSetup = new AppDomainSetup();
			domainSetup.ApplicationBase = System.IO.Path.Combine( AppDomain.CurrentDomain.BaseDirectory, JobsPluginSubfolder) ;
			domainSetup.ApplicationName = "Mellerix Property Manager Jobs";
			domainSetup.ShadowCopyFiles = "true";

			// creates dll sandbox object
			AppDomain jobDomain = AppDomain.CreateDomain("MelleRixJobs", null, domainSetup);

			// ah - preload all of the methods... 'load the tools one at a time...'
			Log.Info("Preloading the job assemblies" );
			try
			{
				// hope that this is not too much of a memory issue here due to the creation of 
				// this object
				_assemblies = new ArrayList();

				// in order to load the assemblies from there we have to have previously stored
				//    the job files in the database.
				// 
				// Yup, that method must be run on the server setting up this app domain before
				// we can use this command.
				// see ClientBusinessProcess.UpdateJobFiles();
				ClientJobFiles.GetOverallCheckSum( domainSetup.ApplicationBase );

				foreach ( FileDescriptor fi in ClientJobFiles.AllFiles )
				{
					if ( fi.Name.ToLower().EndsWith( ".dll" ) )
					{
						AssemblyName name = new AssemblyName( Path.GetFileNameWithoutExtension( fi.Name) );

						// get methods from disk, cached
						_assemblies.Add( jobDomain.Load( name ) );
					}
				}
					
			}
			catch( Exception ex)
			{
				Log.Error( "Exception loading job files", ex );
				Console.WriteLine( ex.Message );
				// quite possibly we cannot find the files that we are looking for.  What to do?
			}

			return jobDomain;
		}

		public static void UpdateJobFiles()
		{
			MetaAttribute marker = MetaAttribute.Get( Session.State.Token, MetaCategory.JobSettings, "NewJobDownload" );
			string targetDir = System.IO.Path.Combine( AppDomain.CurrentDomain.BaseDirectory, JobsPluginSubfolder);

			// if you don't have this directory, someone has done something wrong
			if ( !Directory.Exists( targetDir ) )
			{
				Directory.CreateDirectory( targetDir );
				
				FileDescriptor[] newfiles = FileDescriptor.LoadFileDescriptorsFromType( typeof(ClientJobFiles), AppDomain.CurrentDomain.BaseDirectory, false, false );
				foreach ( FileDescriptor fd in newfiles )
					File.Copy( System.IO.Path.Combine( AppDomain.CurrentDomain.BaseDirectory, fd.Name ), System.IO.Path.Combine( targetDir, fd.Name ) );
			}

			if (marker == null || !marker.BoolValue)
			{
				// Legacy mode.
				Log.Info( "Attempting to update the job files the old way..." );
				{
					// get all the job files.
					MetaAttributeCollection files = MetaAttributeCollection.Get( new MetaAttributeCollection.Criteria( null, MetaCategory.JobFiles.ToString(), null ) );
					foreach( MetaAttribute file in files )
					{
						string destFilePath = System.IO.Path.Combine(targetDir, file.Name);

						Log.Info(destFilePath);
						// copy the file over
						if (File.Exists( destFilePath ))  //do we have to remove old files before we copy new ones?
							File.Delete( destFilePath );

						FileStream fs = new FileStream( destFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 8192 );
						fs.Write( file.BlobValue, 0, file.BlobValue.Length );
						fs.Flush();
						fs.Close();
					}

					Log.Info( "Successfully updated " + files.Count + " job files." );

					Log.Info( "Setting NewJobDownload MA to let everyone know we support the new method..." );
					marker = MetaAttribute.Ensure( Session.State.Token, MetaCategory.JobSettings, "NewJobDownload", true );

					// whack the old files out of our database
					Log.Info("Deleting the job files from the db - shouldn't need them again...");
					Db.Run( "Delete from MetaAttributes where category='jobfiles'" );
				}
			}
			else
			{
				// New mode - write to JobsPlugin directory.
				Log.Info("Updating the job files the new way...");
				{
					DirectoryInfo di = new DirectoryInfo(targetDir);
					FileSystemInfo[] newFiles = di.GetFileSystemInfos("*.*");
					foreach (FileSystemInfo staged in newFiles)
					{
						if (staged.Name.EndsWith("New"))
						{
							string destName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(staged.FullName), staged.Name.Substring(0, staged.Name.Length - "New".Length));
                            File.Delete(destName);
                            File.Move(staged.FullName, destName);
						}
					}
				}
			}
		}
	}
}

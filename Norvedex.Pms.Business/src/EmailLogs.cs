/*
 * Gathers diagnostic logs into one temporary folder, zips them and emails the archive.
 * SendLogFiles drives the run: each Upload method copies or writes one log into TemporalLogFolder
 * and reports whether it succeeded, and every one that did is listed in the mail body. LoadAndZip
 * then zips the files named by LogFilesPackager's descriptors, found in the current directory,
 * which SendLogFiles points at the temporary folder for that call. The static _tempdir is shared
 * by all instances and cleared after each send, so the next run empties the folder again. Logs are
 * cut to their last _MaxFileSize*1000 bytes by TrimFileSize or FetchServiceLog.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Norvedex.Common;
using Norvedex.Common.Email;
using ICSharpCode.SharpZipLib.Zip;

using System.Text;
using System.Data;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business 
{
	[Serializable]
	public class EmailLogs
	{
		/// <summary>
		/// Each public static FileDescriptor field here names one file that LoadAndZip looks for,
		/// so adding such a field adds that file to the archive with no other change.
		/// </summary>
		public class LogFilesPackager
		{
			public static FileDescriptor Applog = new FileDescriptor("Application.log");
			public static FileDescriptor SystemLog = new FileDescriptor("System.log");
			public static FileDescriptor ClientLog = new FileDescriptor("Client.log");
			public static FileDescriptor ServerLog = new FileDescriptor("Server.log");
			public static FileDescriptor JobsLog = new FileDescriptor("Jobs.log");
			public static FileDescriptor MsInfoLog = new FileDescriptor("sysInfo.nfo");
	
			private static string _overallChecksum;
	
			/// <summary>
			/// Adds files by their bare names, so they resolve against Environment.CurrentDirectory
			/// and keep those names inside the zip.
			/// </summary>
			public static byte[] LoadAndZip()
			{
				Type packagerType = typeof(LogFilesPackager);
				
				Log.Debug("Loading file descriptors for type '" +
				                   packagerType.Namespace +
				                   "' from location: " + Environment.CurrentDirectory );
			
				List<FileDescriptor> fds = new List<FileDescriptor>();
				FieldInfo[] fieldList = packagerType.GetFields(BindingFlags.Static | BindingFlags.Public);
				FileDescriptor fdescriptor;
	
				MemoryStream memStream = new MemoryStream();
				// The archive is built in memory, and BeginUpdate starts a batch of additions that
				// CommitUpdate writes out in one go.
				ZipFile file = ZipFile.Create(memStream);
				file.BeginUpdate(); 
	
				//Reading Public Fields from the Current Packager Class
				foreach(FieldInfo fieldInfo in fieldList)
				{
					if (fieldInfo.FieldType.Equals(typeof(FileDescriptor)))
					{
						fdescriptor = (FileDescriptor)fieldInfo.GetValue(null);
						// a log the Upload step could not gather (SendLogFiles lists those it did) is left out
						if (File.Exists(fdescriptor.Name))
							file.Add(fdescriptor.Name);
					}
				}
				
				// CommitUpdate must come before the bytes are taken, because until then the
				// entries are not written into memStream. ToArray still works on the closed
				// MemoryStream.
				file.CommitUpdate();
				file.Close();
	
				return memStream.ToArray();
			}
		}
		
		private static DirectoryInfo _tempdir ;
		/// <summary>
		/// Passed as maxSize to TrimFileSize and FetchServiceLog, which multiply it by 1000, so
		/// each log is capped at 8,000,000 bytes.
		/// </summary>
		public const int _MaxFileSize = 8000; 

		/// <summary>
		/// On first use this empties an existing AlririxLogs folder or creates one. The result is
		/// cached until SendLogFiles clears _tempdir, so the next run starts from an empty folder.
		/// </summary>
		public static DirectoryInfo TemporalLogFolder
		{
			get
			{
				if (_tempdir != null)
				{
					return _tempdir;
				}
				
				else
				{
					DirectoryInfo TmpDir = new DirectoryInfo(Path.GetTempPath());
					DirectoryInfo[] dirList = TmpDir.GetDirectories();
					
					foreach (DirectoryInfo dir in dirList)
					{
						if (dir.Name == "AlririxLogs")
						{
							_tempdir = dir;
							FileSystemInfo[] finfo= _tempdir.GetFileSystemInfos();
							
							foreach (FileSystemInfo info in finfo)
							{
								info.Delete();
							}
							break;
						}
						
					}
					
					if (_tempdir == null)
					{
						TmpDir.CreateSubdirectory("AlririxLogs");
						_tempdir = new DirectoryInfo(System.IO.Path.Combine(TmpDir.FullName,"AlririxLogs"));
					}
				}
				return _tempdir;
			}
		}
	
		/// <summary>
		/// Looks for Client.log in a MelleRixGT folder directly under the user's temp path, copies
		/// it into TemporalLogFolder and trims it. Gives false when either the folder or the file
		/// is missing, otherwise TrimFileSize's result.
		/// </summary>
		public bool UploadClientLog()
		{
			DirectoryInfo TmpDir = new DirectoryInfo(Path.GetTempPath());
			DirectoryInfo[] dirList;
			FileSystemInfo[] finfo;
			dirList = TmpDir.GetDirectories();
			foreach (DirectoryInfo dir in dirList)
			{
				if (dir.Name == "MelleRixGT")
				{
					finfo= dir.GetFileSystemInfos();
					foreach (FileSystemInfo info in finfo)
					{
						if (info.Name == EmailLogs.LogFilesPackager.ClientLog.Name)
						{
							File.Copy(info.FullName,System.IO.Path.Combine(TemporalLogFolder.FullName,EmailLogs.LogFilesPackager.ClientLog.Name));
							return TrimFileSize(System.IO.Path.Combine(TemporalLogFolder.FullName,EmailLogs.LogFilesPackager.ClientLog.Name),_MaxFileSize);
						}
					}
				}
			}			
			return false;
		}

		public bool UploadJobsLogs()
		{
			// FetchServiceLog is reached by name through ClientDataPortal.Invoke with the log name
			// and _MaxFileSize. A null result, which FetchServiceLog returns when it finds no
			// file, writes nothing and gives false.
			byte[] JobsLog =  (byte[])ClientDataPortal.Invoke(this,"FetchServiceLog",new object[] {LogFilesPackager.JobsLog.Name,_MaxFileSize});
			if (JobsLog != null)
			{
				// CreateNew throws if Jobs.log already exists here, which is why TemporalLogFolder
				// empties the folder when a run first reads it.
				System.IO.FileStream file = new System.IO.FileStream(Path.Combine(TemporalLogFolder.FullName,EmailLogs.LogFilesPackager.JobsLog.Name),FileMode.CreateNew,FileAccess.Write);
				file.Write(JobsLog,0,JobsLog.Length);
				file.Flush();
				file.Close();
				return true;
			}
			return false;
		}
		
		public bool UploadServerLogs()
		{
			// Same steps as UploadJobsLogs, but for Server.log. The bytes arrive already cut to
			// the tail, so no TrimFileSize call follows.
			byte[] ServerLog =  (byte[])ClientDataPortal.Invoke(this,"FetchServiceLog",new object[] {LogFilesPackager.ServerLog.Name,_MaxFileSize});
			if (ServerLog != null)
			{
				System.IO.FileStream file = new System.IO.FileStream(Path.Combine(TemporalLogFolder.FullName,EmailLogs.LogFilesPackager.ServerLog.Name),FileMode.CreateNew,FileAccess.Write);
				file.Write(ServerLog,0,ServerLog.Length);
				file.Flush();
				file.Close();
				return true;
			}
			return false;
		}

		

		/// <summary>
		/// Writes every entry of the local Application event log as "[TimeGenerated ] [Category]
		/// [TimeWritten] Message" and then keeps only the file's tail. A message containing line
		/// breaks spans several lines.
		/// </summary>
		public bool UploadWindowsAppEvents()
		{
			System.IO.StreamWriter file =  new System.IO.StreamWriter(Path.Combine(TemporalLogFolder.FullName,EmailLogs.LogFilesPackager.Applog.Name));
			EventLog log = new EventLog("Application");
			
			log.MachineName = ".";
			
			foreach(EventLogEntry entry in log.Entries)
			{
				file.Write("["+entry.TimeGenerated + " ] [" + entry.Category + "] [" + entry.TimeWritten + "] ");
				file.WriteLine(entry.Message);
			}
			
			log.Close();			
			file.Flush();
			file.Close();
			return TrimFileSize(System.IO.Path.Combine(TemporalLogFolder.FullName,EmailLogs.LogFilesPackager.Applog.Name),_MaxFileSize);
		}

		/// <summary>
		/// Same steps as UploadWindowsAppEvents, reading the System event log into System.log.
		/// </summary>
		public bool UploadWindosSystemEvents()
		{
			System.IO.StreamWriter file =  new System.IO.StreamWriter(Path.Combine(TemporalLogFolder.FullName,EmailLogs.LogFilesPackager.SystemLog.Name));
			EventLog log = new EventLog("System");
			
			log.MachineName = ".";
			
			foreach(EventLogEntry entry in log.Entries)
			{
				file.Write("["+entry.TimeGenerated + " ] [" + entry.Category + "] [" + entry.TimeWritten + "] ");
				file.WriteLine(entry.Message);
			}
			
			log.Close();			
			file.Flush();
			file.Close();
			return TrimFileSize(System.IO.Path.Combine(TemporalLogFolder.FullName,EmailLogs.LogFilesPackager.SystemLog.Name),_MaxFileSize);
		}

		/// <summary>
		/// Has msinfo32 write an .nfo report, waits for it, copies it into TemporalLogFolder as
		/// sysInfo.nfo, deletes the source and trims the copy. Any exception gives false.
		/// </summary>
		public bool UploadSystemInformation()
		{
			try
			{
				string programdir = System.IO.Path.Combine( Environment.GetEnvironmentVariable("programfiles") ,"Common Files\\Microsoft Shared\\MSInfo\\msinfo32.exe");
				string nfoFile =  System.IO.Path.Combine( Environment.GetEnvironmentVariable("systemroot") ,"Temp\\MellerixGT\\sysInfo");
								
				if (File.Exists(programdir))
				{
					// msinfo32 is started only if found at this path, yet the wait below runs
					// either way. The report may appear with or without the .nfo extension, so
					// both names are checked.
					Process p = Process.Start(programdir,"/nfo " + nfoFile);
				}
				
				// Polls once a second for either name and gives up with false after 61 failed
				// checks, about a minute.
				int i = 0;
				while (!(File.Exists(nfoFile + ".nfo") || File.Exists(nfoFile)) )
				{
					Thread.Sleep(1000);
					i++;
					if (i > 60)
					{
						return false;
					}
				}

				FileInfo nfo;
				if ( File.Exists(nfoFile) )
				{
					nfo =  new FileInfo(nfoFile);
				}
				else
				{
					nfo =  new FileInfo(nfoFile+ ".nfo");					
				}
				
				// The file can exist before its content is written, so this polls each second
				// until the length is nonzero. This wait has no limit.
				while (nfo.Length <= 0 )
				{
					Thread.Sleep(1000);
					nfo.Refresh();
				}
				bool copied = false;
				i = 0;
				// Retries once a second while File.Copy throws, and the 121st failure returns
				// false.
				while (! copied)
				{
					try
					{
						File.Copy(nfo.FullName, System.IO.Path.Combine(TemporalLogFolder.FullName,EmailLogs.LogFilesPackager.MsInfoLog.Name));
						copied = true;
					}
					catch(Exception)
					{
						Thread.Sleep(1000);
						i++;
						if (i > 120)
						{
							return false;
						}
					}
				}
				
				// The source report is deleted only after a successful copy.
				nfo.Delete();
				
				return TrimFileSize(System.IO.Path.Combine(TemporalLogFolder.FullName,EmailLogs.LogFilesPackager.MsInfoLog.Name),_MaxFileSize);				
				
			}
			catch(Exception)
			{
				return false;
			}
		}
		
		/// <summary>
		/// Runs the Upload steps in turn and lists in the body each file whose step returned true.
		/// It then zips the folder and mails the zip as one attachment named filename. Gives false
		/// only when sending throws. A zip of 150 bytes or less is not mailed, yet the method still
		/// returns true.
		/// </summary>
		public bool SendLogFiles(DeliveryInfo deliveryInfo, string bodyMessage, string to, string from, string subject, string filename)
		{
			System.Text.StringBuilder strb = new System.Text.StringBuilder(bodyMessage);
			strb.AppendLine(" --------Files Included---------");
			Log.Info("Started Collecting Client Log");
			if (UploadClientLog())
			{
				strb.AppendLine(" Client.log ");
			}

			Log.Info("Collecting Server and Jobs Logs");
			if ( UploadJobsLogs())
			{
				strb.AppendLine(" Jobs.log ");
			}

			if ( UploadServerLogs() )
			{
				strb.AppendLine(" Server.log ");
			}

			Log.Info("Collecting Windows System Logs");
			if ( UploadWindosSystemEvents() )
			{
				strb.AppendLine(" System.log - System Events Log");
			}

			Log.Info("Collecting Windows Application Logs");
			if ( UploadWindowsAppEvents() )
			{
				strb.AppendLine(" Application.log - Windows Application Events Log");
			}

			Log.Info("Collecting MSInfo Logs");
			if ( UploadSystemInformation() )
			{
				strb.AppendLine(" sysInfo.nfo - Hardware Specifications");
			}
			
			Log.Info("Packing started");
			string dir = Environment.CurrentDirectory;
			// LoadAndZip resolves names against the current directory, so it is pointed at the
			// temporary folder for that call and restored right after. The setting is process-wide
			// and affects other threads meanwhile.
			Environment.CurrentDirectory = TemporalLogFolder.FullName;
			byte[] LogFiles = LogFilesPackager.LoadAndZip();
			Environment.CurrentDirectory = dir;
			Log.Info("Packing Ended.. Sending Email");
			try
			{
				if (LogFiles.Length > 150)
				{
					Norvedex.Common.Email.Email.SendOneAttachment (Norvedex.Common.Email.Email.Format.Text, deliveryInfo, strb.ToString(), to, from, subject, "", "", new MemoryStream ( LogFiles ), filename);
					Log.Info("Email sent to " + to);
				}
				return true;
			}
			catch(Exception e)
			{
				Log.Info("Email couldn't be sent :" + e.Message);
				return false;
			}
			finally
			{
				// Runs after either outcome. It saves the zip into the still-cached folder as
				// filename, then clears _tempdir so the next run empties the folder.
				Lib.WriteBinaryFile(System.IO.Path.Combine(TemporalLogFolder.FullName,filename),LogFiles);
				_tempdir = null;
			}
		}
		/// <summary>
		/// This method takes the File indicated by the Path, truncate to a maxSize 
		/// </summary>
		public static bool TrimFileSize(string path, int maxSize)
		{
				// Keeps the last maxSize*1000 bytes. With maxSize 8000, a 10,000,000-byte file is
				// read from offset 2,000,000, and the 8,000,000-byte tail replaces it through
				// temporal.tmp in the same folder. Smaller files are left alone, and the result is
				// true whenever the file exists.
				if (File.Exists(path))
				{
					FileInfo file = new FileInfo(path);
					if (file.Length >  maxSize * 1000)
					{
						FileStream current = file.OpenRead();
						FileStream newFile = new FileStream(file.Directory.FullName + "\\temporal.tmp",FileMode.Create);
						byte[] buffer = new byte [maxSize * 1000];
						current.Seek(current.Length - (maxSize*1000),System.IO.SeekOrigin.Begin);
						current.Read(buffer,0,maxSize*1000);
						newFile.Write(buffer,0,maxSize*1000);
						newFile.Flush();
						newFile.Close();
						current.Close();		
						System.IO.File.Replace(newFile.Name,file.FullName,null);
					}
					return true;
				}
			return false;
		}

		/// <summary>
		/// Returns the tail of the named file in %systemroot%\temp\MelleRixGT, at most
		/// maxSize*1000 bytes, or null if no such file exists.
		/// </summary>
		public byte[] FetchServiceLog(string fileName, int maxSize)
		{
			// the service's own temp path where there is no %systemroot%, as PmsLogHelper places its logs
			string systemdir = Environment.GetEnvironmentVariable("systemroot");
			DirectoryInfo tempFolder = new DirectoryInfo(systemdir == null ? Path.GetTempPath() : Path.Combine( systemdir,"temp"));
			DirectoryInfo[] dirList = tempFolder.GetDirectories();
			foreach (DirectoryInfo dir in dirList)
			{
				if (dir.Name == "MelleRixGT")
				{
					FileSystemInfo[] finfo= dir.GetFileSystemInfos();
					foreach (FileSystemInfo info in finfo)
					{
						if (info.Name == fileName)
						{
							FileStream file = new FileStream(info.FullName,FileMode.Open, FileAccess.Read);
							// A 3,000,000-byte file with maxSize 8000 comes back whole, while a
							// 9,000,000-byte one is read from offset 1,000,000.
							int toRead = file.Length > maxSize * 1000 ? maxSize * 1000:(int)file.Length;
							byte[] buffer = new byte[toRead];
							file.Seek(file.Length - toRead, System.IO.SeekOrigin.Begin);
							file.Read(buffer, 0,toRead );
							file.Close();
							return buffer;
						}
					}
				}
			}
			return null;
		}
	}
}

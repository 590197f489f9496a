/*
 * Stops a Windows service and reads its install folder from the registry. It then copies update
 * files from a subfolder into the service, Jobs and parent folders, runs a job-file update through
 * reflection, and restarts the service. GetAlririxServicePath must run before ProcessFiles and
 * HandleJobFilesUpdate, because both read the static path it sets. Progress is written to a log
 * file in the current working directory, which is closed on both success and failure. A nested
 * helper can encrypt a matching connection string in an executable's configuration file.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.IO;
using Microsoft.Win32;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using System.ServiceProcess;
using System.Configuration;
using System.Security.Cryptography;
using System.Security.Policy;

namespace Norvedex.Pms.UpdateHelper
{

    public class SaneUpdater
    {
        #region  Private Fields

        /// <summary>
        /// The service's folder, uppercased and without a trailing separator. It is set by
        /// GetAlririxServicePath and read by ProcessFiles, HandleJobFilesUpdate and RunUpdate's
        /// return value.
        /// </summary>
        private static string _alririxPath;
        /// <summary>
        /// Opened at the start of RunUpdate. Calling LogMessage before that throws
        /// NullReferenceException.
        /// </summary>
        private static StreamWriter _logWriter;
        /// <summary>
        /// Passed to ServiceController for stop and start. The registry lookup uses a separate key
        /// name.
        /// </summary>
        private static readonly string _serviceName = "Mellerix Property Manager";

        #endregion

        #region Methods
        /// <summary>
        /// Runs the update of the PMS, Admin and the Jobs folders.
        /// </summary>
        public static string RunUpdate()
        {
            // The relative name resolves against the current working directory, and each run
            // starts with a fresh log.
            FileInfo fileInfo = new FileInfo("PmsUpdater.log");
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }

            _logWriter = new StreamWriter(fileInfo.Create());
            LogMessage("Starting Client Update");
            try
            {
                // The service is stopped before any file under its folder is overwritten. The
                // fixed pauses add about 15 seconds to every successful run.
                StopService();
                Thread.Sleep(5000);
                GetAlririxServicePath();                
                ProcessFiles();
                HandleJobFilesUpdate();

                Thread.Sleep(5000);
                StartService();
                Thread.Sleep(5000);
            }
            catch (Exception exc)
            {                
                // The log is flushed and closed before rethrowing so the failure entry is kept.
                // The caller receives the exception.
                LogMessage(exc.Message + ": " + exc.StackTrace);
                _logWriter.Flush();
                _logWriter.Close();
                throw exc;
            }

            LogMessage("Ending Client Update");
            _logWriter.Flush();
            _logWriter.Close();

            // Returns the parent of the service folder, e.g. "C:\APP\SERVER" gives "C:\APP".
            return (new DirectoryInfo(_alririxPath)).Parent.FullName;
        }

        private static void LogMessage(string msg)
        {
            // Only the short date is written, so entries carry no time of day.
            _logWriter.WriteLine(DateTime.Now.ToShortDateString() + ": " + msg);
        }

        private static void GetAlririxServicePath()
        {
            // If the key is absent, OpenSubKey returns null and GetValue throws, which RunUpdate
            // logs and rethrows.
            RegistryKey reg = Registry.LocalMachine.OpenSubKey(
                @"SYSTEM\CurrentControlSet\Services\MelleRixPropertyManager");

            _alririxPath = (string)reg.GetValue("ImagePath");
            _alririxPath = _alririxPath.Replace("\"", "");

            // Example: "\"C:\App\Server\<exe>\"" loses its quotes, is uppercased, and has the
            // executable's name removed, giving "C:\APP\SERVER". Windows paths ignore case, so the
            // later file operations still work.
            _alririxPath = _alririxPath.ToUpper().Replace(@"\MELLERIXPROPERTYMANAGER.EXE", "");
        }

        private static void ProcessFiles()
        {
            string updateFolder = _alririxPath + "\\AlriRixUpdates";
            string updaterPath = updateFolder + "\\MellerixUpdateHelper.exe";
            // The new domain resolves assemblies from the update folder and starts from the
            // current domain's evidence. This lets the freshly delivered assemblies be loaded and
            // then released by unloading the domain.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = updateFolder;
            Evidence evidence = AppDomain.CurrentDomain.Evidence;
            Evidence newEvidence = new Evidence(evidence);
            newEvidence.AddAssembly(updaterPath);
            AppDomain domain = AppDomain.CreateDomain("FileChecker", newEvidence, setup);
            FileInfoChecker fileChecker = new FileInfoChecker();
            // The instance is created inside the new domain, and a proxy is returned here.
            FileInfoChecker finalChecker = (FileInfoChecker)domain.CreateInstanceAndUnwrap(fileChecker.GetType().Assembly.FullName,"Norvedex.Pms.UpdateHelper.FileInfoChecker");

            DirectoryInfo dir = new DirectoryInfo(updateFolder);
            // The lists are read before Unload because the proxy cannot be used afterwards. The
            // copies already received stay valid.
            finalChecker.GenerateFileLists(updateFolder);
            List<string> serverFiles = finalChecker.ServerFiles;
            List<string> jobsFiles = finalChecker.JobFiles;
            List<string> clientFiles = finalChecker.ClientFiles;
            AppDomain.Unload(domain);

            // Each non-zip file is copied once per list that names it. Server files go to the
            // service folder, job files to its Jobs subfolder, and client files to the folder
            // above. For "C:\APP\SERVER\AlriRixUpdates", a client file lands in "C:\APP".
            FileInfo[] allfiles = dir.GetFiles();
            foreach (FileInfo file in allfiles)
            {
                dir = new DirectoryInfo(updateFolder);
                // Any name containing ".zip" anywhere is skipped for copying but still reaches the
                // delete step.
                if (file.Name.IndexOf(".zip") == -1)
                {
                    dir = new DirectoryInfo(updateFolder).Parent;
                    if (serverFiles.Contains(file.Name))
                    {
                        CheckOnCopy(file, dir.FullName + "\\" + file.Name);
                    }
                    if (jobsFiles.Contains(file.Name))
                    {
                        CheckOnCopy(file, dir.FullName + "\\Jobs\\" + file.Name);
                    }
                    dir = dir.Parent;
                    if (clientFiles.Contains(file.Name))
                    {
                        CheckOnCopy(file, dir.FullName + "\\" + file.Name);
                    }

                }
                // Every file whose name lacks this case-sensitive substring is deleted, including
                // zips and files on no list.
                if (file.Name.IndexOf("MelleRixUpdateHelper.exe") == -1)
                {
                    file.Delete();
                }
            }

            // The AdminBase subfolder must exist, or GetFiles throws. Only its top-level files are
            // removed, so the non-recursive Delete throws IOException if subfolders remain.
            dir = new DirectoryInfo(updateFolder + "\\AdminBase");
            allfiles = dir.GetFiles();
            foreach (FileInfo file in allfiles)
            {
                file.Delete();
            }
            dir.Delete();
        }

        /// <summary>
        /// Overwrites destFileName with the file. If the existing target has the System attribute,
        /// its attributes are first reset to Archive so the overwrite succeeds. After the copy, the
        /// target is set to Hidden, System and Archive, whatever else it had before.
        /// </summary>
        private static void CheckOnCopy(FileInfo file, string destFileName)
        {
            bool hidden = false;
            if (File.Exists(destFileName))
            {
                FileAttributes fa = File.GetAttributes(destFileName);
                if ((fa & FileAttributes.System) == FileAttributes.System)
                {
                    hidden = true;
                    File.SetAttributes(destFileName, FileAttributes.Archive);
                    file.CopyTo(destFileName, true);
                    File.SetAttributes(destFileName, FileAttributes.Hidden | FileAttributes.System | FileAttributes.Archive);
                }
            }
            if (!hidden)
            {
                file.CopyTo(destFileName, true);
            }
        }

        /// <summary>
        /// Loads the business assembly from the service folder after the copy step, so the newly
        /// copied version is used. Its static RunUpdate must return exactly "OK". Any other string
        /// becomes an exception, and the service is not restarted.
        /// </summary>
        private static void HandleJobFilesUpdate()
        {
            Assembly assm = Assembly.LoadFrom(_alririxPath + "\\Norvedex.Pms.Business.dll");
            Type type = assm.GetType("Norvedex.Pms.Business.Updates.JobFileUpdateHelper");
            MethodInfo method = type.GetMethod("RunUpdate");
            string message = (string)method.Invoke(null, new object[] { _alririxPath });
            if (message != "OK")
            {
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Loops until the service reports Stopped, calling Stop only when no stop is pending. Each
        /// wait lasts up to 180 seconds. Any exception, such as a timeout or a missing service,
        /// instead kills every process whose uppercased name contains the service's executable
        /// name.
        /// </summary>
        private static void StopService()
        {
            try
            {
                ServiceController sc = new ServiceController(_serviceName);
                while (sc.Status != ServiceControllerStatus.Stopped)
                {
                    if (sc.Status != ServiceControllerStatus.StopPending)
                    {
                        sc.Stop();
                    }
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 180));
                }
            }
            catch (Exception)
            {
                Process[] processes = Process.GetProcesses();
                foreach (Process process in processes)
                {
                    if (process.ProcessName.ToUpper().IndexOf("MELLERIXPROPERTYMANAGER") > -1)
                    {
                        process.Kill();
                    }
                }
            }
        }

        /// <summary>
        /// Has no fallback: a start timeout throws to RunUpdate, which logs and rethrows it.
        /// </summary>
        private static void StartService()
        {
            ServiceController sc = new ServiceController(_serviceName);

            if (sc.Status != ServiceControllerStatus.Running)
            {
                if (sc.Status != ServiceControllerStatus.StartPending)
                {
                    sc.Start();
                }
                sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 180));
            }
        }
        #endregion

        /// <summary>
        /// Checks machine-level connection strings first. A name match there returns false without
        /// changes. Otherwise the first matching entry in the executable's configuration that looks
        /// like plain text is encrypted and saved, returning true. Any exception yields false.
        /// </summary>
        private class UpdateEncryption
        {
            private static string stringKey = "<ENCRYPTION_KEY>";
            public static bool EncryptConnectionString(string appName, string exeFilePath)
            {
                try
                {

                    // find machine level connection string first
                    foreach (ConnectionStringSettings cs in ConfigurationManager.OpenMachineConfiguration().ConnectionStrings.ConnectionStrings)
                    {
                        string name = cs.Name.ToUpper();
                        // The conditional operator binds looser than ||, so the false branch is
                        // the whole || test. An empty appName matches only
                        // "DATABASECONNECTIONSTRING". Otherwise "pms" matches "PMS" or
                        // "PMS.DATABASECONNECTIONSTRING", ignoring case.
                        if (string.IsNullOrEmpty(appName) ? name.Equals("DATABASECONNECTIONSTRING") : name == appName.ToUpper() || name == appName.ToUpper() + ".DATABASECONNECTIONSTRING")
                        {
                            return false;// no encryption for machine level connection string
                        }
                    }

                    // find local connection string next
                    Configuration config = ConfigurationManager.OpenExeConfiguration(exeFilePath);
                    foreach (ConnectionStringSettings cs in config.ConnectionStrings.ConnectionStrings)
                    {
                        string name = cs.Name.ToUpper();
                        if (string.IsNullOrEmpty(appName) ? name.Equals("DATABASECONNECTIONSTRING") : name == appName.ToUpper() || name == appName.ToUpper() + ".DATABASECONNECTIONSTRING")
                        {
                            string connectionString = cs.ConnectionString;
                            // encrypt plain text connection string only
                            if (connectionString.Contains("Source") || connectionString.Contains("Catalog") ||
                                connectionString.Contains("AttachDBFileName"))
                            {
                                string cipherText = Encrypt(connectionString, stringKey);
                                cs.ConnectionString = cipherText;
                                // Minimal mode writes only modified settings back to the file.
                                config.Save(ConfigurationSaveMode.Minimal);
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                return false;
            }

            /// <summary>
            /// ASCII encoding replaces any non-ASCII character with '?' before encryption.
            /// </summary>
            private static string Encrypt(string strData, string key)
            {
                //get byte data via ASCII
                byte[] data = System.Text.Encoding.ASCII.GetBytes(strData);

                //return the result in a base64 encoded text string; 
                return Convert.ToBase64String(EncryptBinary(data, key));
            }

            private static byte[] EncryptBinary(byte[] data, string encryptionKey)
            {
                using (TripleDESCryptoServiceProvider cdp = new TripleDESCryptoServiceProvider())
                {
                    using (MD5CryptoServiceProvider mdp = new MD5CryptoServiceProvider())
                    {
                        // The MD5 digest supplies a 16-byte key, which TripleDES accepts as a
                        // two-key key.
                        cdp.Key = mdp.ComputeHash(System.Text.Encoding.ASCII.GetBytes(encryptionKey));
                    }
                    // ECB uses no IV, so equal plaintexts give equal ciphertexts. With the default
                    // PKCS7 padding, 30 input bytes become 32, which is 44 Base64 characters.
                    cdp.Mode = CipherMode.ECB;
                    using (ICryptoTransform cryptoTransform = cdp.CreateEncryptor())
                    {
                        return cryptoTransform.TransformFinalBlock(data, 0, data.Length);
                    }
                }
            }
        }


    }
}

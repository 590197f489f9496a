/*
 * Changes the level in the logging.config files on both the server and the client. SetModeStatus
 * runs SetServerLogginMode remotely through ClientDataPortal and then updates the local client
 * file. Each side rewrites its own file only if that file already exists.
 */
using System;
using System.IO;
using System.Xml;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class ManageLogginMode 
    {
        public void SetModeStatus(LoggingModes mode)
        {
            // The server method is invoked by its name as a string, so renaming
            // SetServerLogginMode breaks this call without any compile error.
            ClientDataPortal.Invoke(this, "SetServerLogginMode", new object[] { mode });
            SetClientLogginMode(mode); 
        }

        public void SetServerLogginMode(LoggingModes mode)
        {
            // The server file sits under the Windows temp folder (the service's own temp path where
            // there is no %systemroot%, as PmsLogHelper places it); the client file sits under the
            // current user's temp path.
            string systemroot = Environment.GetEnvironmentVariable("systemroot");
            string temppath = systemroot == null ? Path.Combine(Path.GetTempPath(), "MelleRixGT") : Path.Combine(systemroot, "temp\\MelleRixGT");
            var logginFile = new FileInfo(Path.Combine(temppath, "logging.config"));            
            ChangeFile(logginFile, mode);            
        }

        public void SetClientLogginMode(LoggingModes mode)
        {
            var temppath = Path.Combine(Path.GetTempPath(), "MelleRixGT");            
            var logginFile = new FileInfo(Path.Combine(temppath, "logging.config"));            
            ChangeFile(logginFile, mode);
        }

        private static void ChangeFile(FileInfo logginFile, LoggingModes mode)
        {
            // A missing config file is skipped silently, so no file is created.
            if (File.Exists(logginFile.FullName))
            {
                var xmlDoc = new XmlDocument();
                // With the resolver cleared, loading does not fetch external DTDs or entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(logginFile.FullName);
                XmlNode xmlNode = xmlDoc.DocumentElement;
                // Only the first child named "level" under the "root" element is changed; its
                // value attribute is set to the enum name, for example "INFO".
                var rootNode = xmlNode.SelectSingleNode("root");
                foreach (XmlNode node in rootNode)
                {
                    if (node.Name == "level")
                    {
                        node.Attributes["value"].Value = mode.ToString();
                        break;
                    }
                    
                }
                xmlDoc.Save(logginFile.FullName);
            }


        }

    }
}

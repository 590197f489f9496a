/*
 * Update step that records this machine's network adapter and disk drive details as property
 * settings, then replaces the update helper program next to the installed service with a
 * downloaded copy. ApplyUpdate runs these in that order. The machine scan swallows its own
 * failures, while any failure while replacing the helper propagates to the caller of ApplyUpdate.
 */
using System;
using Norvedex.Common;
using System.Data;
using Norvedex.Common.Data;
using Microsoft.Win32;
using System.Net;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Norvedex.Pms.Business
{
    public class DbUpdateV043 : DbUpdateBase
    {
        public DbUpdateV043(int schemaVersion) : base(schemaVersion) { }

		public override void ApplyUpdate(StateToken stateToken, IDbTransaction trans)
        {
            GetMachineInfo(stateToken, trans);
            GetNewUpdateHelper();
        }

        private void GetMachineInfo(StateToken stateToken, IDbTransaction trans)
        {
            // Each scan has its own try block, so a failed network scan still lets the disk scan
            // run, and neither failure reaches ApplyUpdate.
            try
            {
                string networkData = ComputerIdentification.GetXMLStringForNetworkAdapters(stateToken.PortalAccountId);
                // Ensure is given a placeholder value before Set writes the scanned XML under the
                // same category and name.
                MetaAttribute.Ensure(stateToken, MetaCategory.PropertySettings, "NetworkData", "Empty");
                MetaAttribute.Set(stateToken, MetaCategory.PropertySettings, "NetworkData", networkData);
            }
            catch
            {
                // who cares if we blow up, moving on to disk scan
            }
            try
            {
                string diskData = ComputerIdentification.GetXMLStringForDiskDrives(stateToken.PortalAccountId);
                MetaAttribute.Ensure(stateToken, MetaCategory.PropertySettings, "DiskData", "Empty");
                MetaAttribute.Set(stateToken, MetaCategory.PropertySettings, "DiskData", diskData);
            }
            catch
            {
                // who cares if we blow up, moving on
            }
        }

        private void GetNewUpdateHelper()
        {
            // The service's ImagePath value gives the executable path. Stripping the quotes and
            // the executable file name leaves its folder, which is the base for both the download
            // target and the helper path.
            RegistryKey serviceKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\MelleRixPropertyManager");
            string servicePath = (string)serviceKey.GetValue("ImagePath");
            servicePath = servicePath.Replace("\"", "");
            servicePath = servicePath.Replace("MelleRixPropertyManager.exe", "");

            string savePath = servicePath + "\\MelleRixUpdateHelper.exe";
            servicePath = servicePath + "\\MelleRixUpdateHelper.zip";
            
            WebClient Client = new WebClient();
            Client.DownloadFile("https://updates.example/Api/MelleRixUpdateHelper.zip", servicePath);
            FileSecurity fSecurity = new FileSecurity();
            // The rule grants the world SID (Everyone) read and execute rights. The same security
            // object is applied to both the backup and the new helper.
            FileSystemAccessRule fsar = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.ReadAndExecute, AccessControlType.Allow);
            fSecurity.AddAccessRule(fsar);

            // File.Move fails when the destination already exists, so an older backup is deleted
            // first. The current helper is then renamed to .bak, and the downloaded file is copied
            // onto the helper path, overwriting it.
            if (File.Exists(savePath + ".bak"))
            {
                File.Delete(savePath + ".bak");
            }
            File.Move(savePath, savePath + ".bak");
            File.SetAccessControl(savePath + ".bak", fSecurity);
            File.Copy(servicePath, savePath, true);
            File.SetAccessControl(savePath, fSecurity);
        }
    }
}

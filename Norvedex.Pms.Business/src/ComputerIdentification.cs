/*
 * Builds a hardware fingerprint of the local Windows machine from WMI data and tracks how well
 * later scans agree with it. The XML builders query Win32_NetworkAdapter, Win32_DiskDrive and
 * Win32_PhysicalMedia, join each drive to its medium by matching the drive's Name to the medium's
 * Tag, and emit one child element per device under a root tagged with the given paid. GetMachineID
 * sends the work through the client data portal to GetMachineIDBase. That method rescans at most
 * every ten minutes while the cached list is complete, keeps the list in static fields shared by
 * every caller in the process, and counts daily mismatches against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Norvedex.Common.Xml;
using System.Xml;
using Norvedex.Common;
using System.Text.RegularExpressions;

namespace Norvedex.Pms.Business
{
    [Serializable]
    public class ComputerIdentification
    {
        /// <summary>
        /// Time the latest scan started; DateTime.MinValue until the first scan, which also keeps
        /// GetMachineIDBase from sending a daily report on that first call.
        /// </summary>
        private static DateTime _lastCheck = DateTime.MinValue;
        /// <summary>
        /// Identifiers from the cached scan: MAC addresses first, then disk identifiers, in WMI
        /// enumeration order. Null until GetMachineIDBase has run once.
        /// </summary>
        private static List<string> _devices;

		/// <summary>
		/// True while the cache is empty or came from a scan that had a device without an
		/// identifier, no adapter, or no drive. While true, each scan replaces the cache and the
		/// ten-minute shortcut is off.
		/// </summary>
		private static bool _nullDevice = true;

		/// <summary>
		/// Scans today that matched the cache at under 70 percent. Each such scan also counts in
		/// _errors100Today, and both counters reset when the day changes.
		/// </summary>
		private static int _errors70Today = 0;
		private static int _errors100Today = 0;

        /// <summary>
        /// The cached list joined with a double-quote character as separator, so entries X and Y
        /// give X"Y. The string overload of CompareDeviceLists splits on the same character. Empty
        /// while nothing is cached.
        /// </summary>
        public static string MachineId
        {
            get
            {
                if (_devices == null)
                {
                    return "";
                }

                return String.Join("\"", _devices.ToArray());
            }
        }

        #region XML FOR COMPUTER DEVICES

        /// <summary>
        /// Serialises the whole combined document, root element and its paid attribute included.
        /// </summary>
        public static string GetXMLStringForComputerDevices(int paid)
        {
            return GetXMLDocumentForComputerDevices(paid).OuterXml;
        }

        public static XmlDocument GetXMLDocumentForComputerDevices(int paid)
        {
            XmlDocument document = XmlHelper.New("ComputerInformation");
            XmlElement baseElement = document.DocumentElement;

            // Returns null when XmlHelper.New yields a document without a root element.
            if (baseElement == null)
            {
                return null;
            }

            baseElement.SetAttribute("paid", paid.ToString());

            // In the combined document this container is named NetworkAdapters, while
            // GetXMLDocumentForNetworkAdapters uses networkAdapters as its root, so readers of the
            // two formats must expect different names.
            XmlElement networkAdapterBaseElement = document.CreateElement("NetworkAdapters");
            networkAdapterBaseElement.SetAttribute("paid", paid.ToString());

            GetNetworkAdaptorsElement(paid, networkAdapterBaseElement, document);

            baseElement.AppendChild(networkAdapterBaseElement);

            XmlElement diskDriveBaseElement = document.CreateElement("diskDrives");
            diskDriveBaseElement.SetAttribute("paid", paid.ToString());

            GetDiskDrivesElement(paid, diskDriveBaseElement, document);

            baseElement.AppendChild(diskDriveBaseElement);

            return document;
        }

        #endregion XML FOR COMPUTER DEVICES

        #region XML FOR NETWORK ADAPTORS

        /// <summary>
        /// Returns only the root's inner XML, the NetworkAdapter elements without the wrapping
        /// element and its paid attribute; empty when the document has no root.
        /// </summary>
        public static string GetXMLStringForNetworkAdapters(int paid)
        {
            XmlDocument document = GetXMLDocumentForNetworkAdapters(paid);

            if (document.DocumentElement == null)
            {
                return "";
            }

            return document.DocumentElement.InnerXml;
        }

        public static XmlDocument GetXMLDocumentForNetworkAdapters(int paid)
        {
            XmlDocument document = XmlHelper.New("networkAdapters");
            XmlElement baseElement = document.DocumentElement;

            if (baseElement == null)
            {
                return null;
            }

            baseElement.SetAttribute("paid", paid.ToString());

            GetNetworkAdaptorsElement(paid, baseElement, document);

            return document;
        }

        #endregion XML FOR NETWORK ADAPTORS

        #region XML FOR DISK DRIVES

        /// <summary>
        /// Returns only the diskDrive elements, without the root and its paid attribute; empty when
        /// the document has no root.
        /// </summary>
        public static string GetXMLStringForDiskDrives(int paid)
        {
            XmlDocument document = GetXMLDocumentForDiskDrives(paid);

            if (document.DocumentElement == null)
            {
                return "";
            }

            return document.DocumentElement.InnerXml;
        }

        public static XmlDocument GetXMLDocumentForDiskDrives(int paid)
        {
            XmlDocument document = XmlHelper.New("diskDrives");
            XmlElement baseElement = document.DocumentElement;

            if (baseElement == null)
            {
                return null;
            }

            baseElement.SetAttribute("paid", paid.ToString());

            GetDiskDrivesElement(paid, baseElement, document);

            return document;
        }

        /// <summary>
        /// Appends one diskDrive element for each Win32_DiskDrive whose Name equals the Tag of a
        /// Win32_PhysicalMedia instance; drives without such a match are left out.
        /// </summary>
        private static void GetDiskDrivesElement(int paid, XmlElement baseElement, XmlDocument document)
        {
            Dictionary<string, ManagementObject> lookup = new Dictionary<string, ManagementObject>();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
            ManagementObjectCollection moc = searcher.Get();

            foreach (ManagementObject mo in moc)
            {
                // Keyed by Tag so each drive can find its medium; a later instance with the same
                // Tag replaces an earlier one.
                lookup[mo["Tag"].ToString()] = mo;
            }

            searcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            moc = searcher.Get();

            int driveCount = 0;

            foreach (ManagementObject mo in moc)
            {
                if (mo["Name"] != null && lookup.ContainsKey(mo["Name"].ToString()))
                {
                    ManagementObject physicalMedia = lookup[mo["Name"].ToString()];
                    // The ordinal is counted before the element is built, so a drive whose element
                    // throws, for example on a null Caption or PNPDeviceID, still uses a number
                    // and later ordinals show a gap.
                    driveCount++;
                    try
                    {
                        XmlElement element = document.CreateElement("diskDrive");

                        XmlNode paidNode = document.CreateElement("paid");
                        paidNode.AppendChild(document.CreateTextNode(paid.ToString()));
                        element.AppendChild(paidNode);

                        XmlNode ordinalNode = document.CreateElement("ordinal");
                        ordinalNode.AppendChild(document.CreateTextNode(driveCount.ToString()));
                        element.AppendChild(ordinalNode);

                        XmlNode captionNode = document.CreateElement("caption");
                        captionNode.AppendChild(document.CreateTextNode(mo["Caption"].ToString()));
                        element.AppendChild(captionNode);

                        XmlNode pnpNode = document.CreateElement("PNPDevice");
                        pnpNode.AppendChild(document.CreateTextNode(mo["PNPDeviceID"].ToString()));
                        element.AppendChild(pnpNode);
                        
                        // A null serial number is written as an empty element. Unlike
                        // GetMachineIDBase, the value is not trimmed here.
                        string serialNumber = physicalMedia["SerialNumber"] == null ? "" : physicalMedia["SerialNumber"].ToString();
                        XmlNode serialNumberNode = document.CreateElement("serialNumber");
                        serialNumberNode.AppendChild(document.CreateTextNode(serialNumber));
                        element.AppendChild(serialNumberNode);

                        // Appended only after every child node was built, so a drive that throws
                        // leaves no partial element.
                        baseElement.AppendChild(element);
                    }
                    catch (Exception) 
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Lists every adapter whose Description, PNPDeviceID and MACAddress are all non-empty.
        /// IsGood is not applied here, so adapters it rejects can appear in this XML but not in the
        /// machine ID.
        /// </summary>
        private static void GetNetworkAdaptorsElement(int paid, XmlElement baseElement, XmlDocument document)
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter");
            ManagementObjectCollection moc = searcher.Get();
            int adapterCount = 0;

            foreach (ManagementObject mo in moc)
            {
                if (mo["Description"] != null && !String.IsNullOrEmpty(mo["Description"].ToString()) &&
                    mo["PNPDeviceID"] != null && !String.IsNullOrEmpty(mo["PNPDeviceID"].ToString()) &&
                    mo["MACAddress"] != null && !String.IsNullOrEmpty(mo["MACAddress"].ToString()))
                {
                    adapterCount++;
                    try 
                    {
                        XmlElement element = document.CreateElement("NetworkAdapter");

                        XmlNode paidNode = document.CreateElement("paid");
                        paidNode.AppendChild(document.CreateTextNode(paid.ToString()));
                        element.AppendChild(paidNode);

                        XmlNode ordinalNode = document.CreateElement("ordinal");
                        ordinalNode.AppendChild(document.CreateTextNode(adapterCount.ToString()));
                        element.AppendChild(ordinalNode);

                        XmlNode descriptionNode = document.CreateElement("description");
                        descriptionNode.AppendChild(document.CreateTextNode(mo["Description"].ToString()));
                        element.AppendChild(descriptionNode);

                        XmlNode pnpNode = document.CreateElement("PNPDevice");
                        pnpNode.AppendChild(document.CreateTextNode(mo["PNPDeviceID"].ToString()));
                        element.AppendChild(pnpNode);

                        XmlNode macNode = document.CreateElement("MACAddress");
                        macNode.AppendChild(document.CreateTextNode(mo["MACAddress"].ToString()));
                        element.AppendChild(macNode);

                        baseElement.AppendChild(element);
                    }
                    catch (Exception) 
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a device counts toward the machine ID. Returns false for a missing
        /// PNPDeviceID, for IDs containing USBSTOR\DISK, ROOT\ or SW\, and, when isNetworkDevice is
        /// set, for a Description containing Miniport. Regex.IsMatch is unanchored, so each pattern
        /// matches anywhere in the string, not only at the start.
        /// </summary>
        private static bool IsGood(ManagementObject mo, bool isNetworkDevice)
        {
            if (mo["PNPDeviceID"] == null)
            {
                return false;
            }

            string pnpDeviceId = mo["PNPDeviceID"].ToString();

            if (Regex.IsMatch(pnpDeviceId, @"USBSTOR\\DISK.*"))
            {
                return false;
            }

            if (isNetworkDevice && Regex.IsMatch(mo["Description"].ToString(), @".*Miniport.*"))
            {
                return false;
            }

            if (Regex.IsMatch(pnpDeviceId, @"ROOT\\.*"))
            {
                return false;
            }

            if (Regex.IsMatch(pnpDeviceId, @"SW\\.*"))
            {
                return false;
            }

            return true;
        }

        #endregion XML FOR DISK DRIVES

        public static string getMachineID(StateToken token)
        {
            return GetMachineID(token);
        }

        /// <summary>
        /// Calls GetMachineIDBase on a new instance through ClientDataPortal.Invoke, which names
        /// the method by string, so renaming GetMachineIDBase requires changing this string too.
        /// Only the portal account id is passed along.
        /// </summary>
        public static string GetMachineID(StateToken token)
        {
			ComputerIdentification ci = new ComputerIdentification();
			string machineId = (string)Common.ClientDataPortal.Invoke(ci, "GetMachineIDBase", token.PortalAccountId);
			return machineId;
        }

        /// <summary>
        /// Scans devices and returns the cached machine ID. That ID may differ from the list just
        /// scanned, because a complete cache is not replaced.
        /// </summary>
        public string GetMachineIDBase(int portalId)
        {
            StateToken token = new StateToken(portalId, true);

            // Shortcut when the cache is complete and the last scan started under ten minutes ago.
            // For example, a scan started at 9:00 is reused until 9:10 without touching WMI.
            if (!_nullDevice && !string.IsNullOrEmpty(MachineId) && _lastCheck.AddMinutes(10) > DateTime.Now)
            {
                return MachineId;
            }

            // First scan of a new day: reports the previous day's counters if any scan missed 100
            // percent, then clears both. A 70-percent miss also raises _errors100Today, so testing
            // that one counter covers both kinds.
            if (_lastCheck.Date != DateTime.MinValue && _lastCheck.Date != DateTime.Now.Date)
            {
                if (_errors100Today != 0)
                {
                    Activity.Write(String.Format("Paid {0} MachineId Match failures", token.PortalAccountId)
                                     , String.Format("paid '{0}' had {1} 100% computerId match failures and {2} 70% match computerId failures", token.PortalAccountId, _errors100Today, _errors70Today)
                                     , Activity.ActivityEvent.MachineIdMismatchInfo
                                     , State.GetSystemUserID(token)
                                     , token);
                }
                _errors70Today = 0;
                _errors100Today = 0;
            }

            // Set before scanning, so the ten-minute window counts from this scan even when the
            // scan turns out incomplete.
            _lastCheck = DateTime.Now;

            List<string> result = new List<string>();
            // Result for this scan only; it is copied into _nullDevice only when the cache is
            // replaced.
            bool nullDevice = false;

            #region NETWORK ADAPTERS

            ManagementObjectSearcher networkSearch = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter"); 
            ManagementObjectCollection networkCollection = networkSearch.Get();

            int adapter = 0;

            foreach(ManagementObject i in networkCollection)
            {
                if (!IsGood(i, true))
                {
                    continue;
                }

                // An accepted adapter without a MAC address marks the scan incomplete instead of
                // adding an empty entry.
                if (i["MACAddress"] == null || string.IsNullOrEmpty(i["MACAddress"].ToString().Trim()))
                {
                    nullDevice = true;
                    continue;
                }

                result.Add(i["MACAddress"].ToString());
                adapter++;
            }
            #endregion NETWORK ADAPTERS

            #region DISK DRIVES

            // Same Tag-to-medium lookup as GetDiskDrivesElement.
            Dictionary<string, ManagementObject> lookup = new Dictionary<string, ManagementObject>();
            ManagementObjectSearcher physicalMediaSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
            ManagementObjectCollection physicalMediaCollection = physicalMediaSearcher.Get();

            foreach (ManagementObject mo in physicalMediaCollection)
            {
                lookup[mo["Tag"].ToString()] = mo;
            }

            ManagementObjectSearcher diskDriveSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            ManagementObjectCollection diskDriveCollection = diskDriveSearcher.Get();
            
            int drive = 0;

            foreach (ManagementObject i in diskDriveCollection)
            {
                if (!IsGood(i, true) || i["Name"] == DBNull.Value || !lookup.ContainsKey(i["Name"].ToString()))
                {
                    continue;
                }

                ManagementObject physicalMedia = lookup[i["Name"].ToString()];

                // The trimmed serial number is preferred, and the PNP device ID is used only when
                // the serial is empty. A drive with neither marks the scan incomplete.
                string serialNumber = physicalMedia["SerialNumber"] == null ? "" : physicalMedia["SerialNumber"].ToString().Trim();
                string pnp = i["PNPDeviceID"].ToString().Trim();

                if (String.IsNullOrEmpty(serialNumber) && String.IsNullOrEmpty(pnp))
                {
                    nullDevice = true;
                    continue;
                }

                result.Add(String.IsNullOrEmpty(serialNumber) ? pnp : serialNumber);
                drive++;
            }
            #endregion DISK DRIVES

            // A scan with no usable adapter or no usable drive counts as incomplete, so it cannot
            // become the permanent cache.
            if (adapter == 0 || drive == 0)
            {
                nullDevice = true;
            }

            // A null cache counts as a match, so the first scan records no error. Example: a cache
            // of A,B,C,D and a scan of A,B,C,E share 3 of 4 entries, which is 75 percent. That
            // passes the 70 check but fails the 100 check, so only _errors100Today rises.
            if (!CompareDeviceLists(_devices, result, 70))
            {
                _errors70Today++;
                _errors100Today++;
            }
            else if (!CompareDeviceLists(_devices, result, 100))
            {
                _errors100Today++;
            }

            // The cache is replaced only while it is empty or incomplete. Once a complete scan is
            // stored, later scans only add to the counters, and the returned ID stays fixed for
            // the life of the process.
            if (MachineId == "" || _nullDevice)
            {
                _nullDevice = nullDevice;
                _devices = result;
            }

            return MachineId;
        }

        /// <summary>
        /// Compares two joined machine IDs by splitting them on the double-quote separator used by
        /// MachineId.
        /// </summary>
        public static bool CompareDeviceLists(string devices1, string devices2, float percent)
        {
            return CompareDeviceLists(new List<string>(devices1.Split('"')), new List<string>(devices2.Split('"')), percent);
        }

        /// <summary>
        /// A null first list counts as a match and a null second list as a mismatch. Otherwise the
        /// lists pass if either covers the other to the given percentage, so argument order does
        /// not matter.
        /// </summary>
        private static bool CompareDeviceLists(List<string> devices1, List<string> devices2, float percent)
        {
            if (devices1 == null)
            {
                return true;
            }

            if (devices2 == null)
            {
                return false;
            }

            return DoListsMatchToPercentage(devices1, devices2, percent) || DoListsMatchToPercentage(devices2, devices1, percent);
        }

        /// <summary>
        /// Counts the entries of listToCheck found in listToCheckAgainst and divides by the size of
        /// listToCheckAgainst. Duplicates in listToCheck are counted each time, so the ratio can
        /// exceed 1. An empty listToCheckAgainst gives 0/0, which is NaN in float arithmetic and
        /// fails the test.
        /// </summary>
        private static bool DoListsMatchToPercentage(List<string> listToCheckAgainst, IEnumerable<string> listToCheck, float percent)
        {
            float totalCount = listToCheckAgainst.Count;

            float matchCount = 0f;
            foreach (var str in listToCheck)
            {
                if (listToCheckAgainst.Contains(str))
                {
                    matchCount += 1;
                }
            }
            var percentage = matchCount / totalCount;
            // percent is on a 0 to 100 scale, so 70 is tested as 0.7.
            return percentage >= (percent / 100d);
        }
    }
}

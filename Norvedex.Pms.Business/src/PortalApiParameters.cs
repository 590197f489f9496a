using System;

using Norvedex.Common;

namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Container class for parameters to the PORTAL web service that are created by the OTA client.
	/// It decodes the parameters in the constructor and provides read-only access to the decoded values.
	/// </summary>
	public class PortalApiParameters
	{
        /// <summary>
        /// Values from the four-string constructor have every "-" stripped; the single-string
        /// constructor keeps them as sliced.
        /// </summary>
        private string _instanceID;
        private string _encryptionKey;
		private string _jobFilesHash;
		private string _machineID;

		public string InstanceID { get { return _instanceID; } }
		public string EncryptionKey { get { return _encryptionKey; } }
		public string JobFilesHash { get { return _jobFilesHash; } }
		public string MachineId { get { return _machineID; } }

		/// <summary>
		/// Static and shared by all instances, so the debug line is written only when the instance
		/// ID changes from the previous one.
		/// </summary>
		private static string _lastInstanceIDTraced = "";

		public PortalApiParameters(string instanceID, string encryptionKey, string jobFilesHash)
			: this(instanceID, encryptionKey, jobFilesHash, "")
		{
		}

		public PortalApiParameters(string instanceID, string encryptionKey, string jobFilesHash, string machineID)
		{
            // Only the instance ID may be null; a null encryption key or job files hash throws a
            // NullReferenceException.
            if(instanceID!=null)
			_instanceID = instanceID.Replace("-", "");
			_encryptionKey = encryptionKey.Replace("-", "");
			_jobFilesHash = jobFilesHash.Replace("-", "");
			_machineID = machineID == null ? "" : machineID;
			if(instanceID!=null && !instanceID.Equals(_lastInstanceIDTraced))
			{
				Log.DebugFormat("PortalApiParameters set to: InstanceID={0}; JobFilesHash={1}; machineId={2}", this.InstanceID, this.JobFilesHash, this.MachineId);
				_lastInstanceIDTraced = instanceID;
			}
		}

		/// <summary>
		/// Layout: 32 characters of instance ID, 16 of encryption key, then the job files hash,
		/// optionally followed by "-" and the machine ID.
		/// </summary>
		public PortalApiParameters(string clientFilesChecksum)
		{
			// validate parameter
			if (string.IsNullOrEmpty(clientFilesChecksum))
				throw new ArgumentNullException("clientFilesChecksum", "Portal parameter must not be empty.");
			// Needs at least one hash character after the first 48, so length 49 is the minimum.
			if (clientFilesChecksum.Length <= (32 + 16))
				throw new ArgumentException("Portal parameter is invalid (invalid checksum)", "clientFilesChecksum");

			// after decodeing we will have machineID that could either be at index 0 or not at all
			int offset = clientFilesChecksum.Contains("-") ? clientFilesChecksum.IndexOf('-') : 0;

			// Example for a 60-character value with "-" at index 55: ID = 0..31, key = 32..47,
			// hash = 48..54 (7 characters), machine ID = 56..59.
			_instanceID = clientFilesChecksum.Substring(0, 32);
			_encryptionKey = clientFilesChecksum.Substring(32, 16);
			if (offset != 0)
			{
				// Assumes the first "-" comes after index 48; an earlier one makes the length
				// negative and Substring throws.
				_jobFilesHash = clientFilesChecksum.Substring((32 + 16), (offset-(32+16)));
				_machineID = clientFilesChecksum.Substring(offset+1);
			}
			else
			{
				_jobFilesHash = clientFilesChecksum.Substring((32 + 16));
				_machineID = "";
			}
		}

		/// <summary>
		/// Encodes the parameters into the format expected by the PORTAL API layer.
		/// </summary>
		/// <returns></returns>
		public string EncodePortalPmsApiParameter()
		{
            // Always appends "-", even with an empty machine ID, so decoding the result always
            // takes the "-" branch.
            return (_instanceID + _encryptionKey + _jobFilesHash + '-' + _machineID);
		}

		/// <summary>
		/// Returns a debug-friendly string representation of the contents with
		/// readable labels for each value.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Includes the encryption key, unlike the debug line written by the constructor.
			return string.Format("InstanceID={0}; EncryptionKey={1}; JobFilesHash={2}; machineId={3}", this.InstanceID, this.EncryptionKey, this.JobFilesHash, this.MachineId);
		}
	}
}

/*
 * Manages license codes stored as company meta attributes under Companies/LicenseCodes and turns
 * them into a seat count. Install cleans and decodes a code, rejects it if decoding fails or its
 * UID is already stored, then saves it with the current time and reloads. Load decodes every
 * stored code and totals them into CurrentFeatures. A version-1 code is 15 bytes (type, seat
 * count, UID and an 11-byte MD5 prefix), encrypted with the company's key and Base32-encoded.
 * Decoding reverses these steps and checks the digest. CurrentFeatures stays null until Load or
 * Install has run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using Norvedex.Common;
using System.Reflection;

namespace Norvedex.Pms.Business
{
    public class FeatureManager
    {
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        private StateToken _token;
        private string _encryptionKey;
        private FeatureState _currentFeatures;
        private double _companyId;

        public FeatureManager(StateToken token, Company company)
        {
            _companyId = company.ID;
            _token = token;
            _encryptionKey = company.EncryptionKey;
        }

        public FeatureState CurrentFeatures
        {
            get { return _currentFeatures; }
        }

        public void Load() 
        {
            _currentFeatures = LoadFromDatabase();
        }

        public MetaAttributeCollection FetchMAC()
        {
            return MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(_companyId, "Companies", "LicenseCodes"));
        }

        /// <summary>
        /// Example: " 1-abcde-fghij " becomes "1ABCDEFGHIJ". Removing dashes also undoes the ones
        /// PrettyCode adds, so a displayed code installs as typed. A null code throws
        /// NullReferenceException.
        /// </summary>
        public string Clean(string code)
        {
            return code.Trim().ToUpper().Replace("-", "");
        }

        public void Install(string code)
        {
            code = Clean(code);
            FeatureBase feature = Decode(code);
            if (feature == null)
            {
                throw new InstallationFailedException("Error validating license code");
            }
            else
            {
                // Reads the stored codes again instead of using CurrentFeatures, so the duplicate
                // check works even before Load. Stored codes that fail to decode are skipped, so
                // only valid codes block a UID.
                FeatureState existingFeatures = LoadFromDatabase();
                if (existingFeatures.Uids.ContainsKey(feature.Uid))
                {
                    throw new InstallationFailedException("License code already in use");
                }
            }

            MetaAttributeCollection mac = FetchMAC();
            MetaAttribute metaAttribute = mac.AddNew(_token);
            metaAttribute.RecordID = _companyId;
            metaAttribute.Category = "Companies";
            metaAttribute.Name = "LicenseCodes";
            // The cleaned code, version character included, is what gets stored. LoadFromDatabase
            // later decodes this same string.
            metaAttribute.StringValue = code;
            metaAttribute.DateTimeValue = DateTime.Now;
            mac.Save();
            Load();
        }

        public bool Validate(string code)
        {
            code = Clean(code);
            FeatureBase feature = Decode(code);
            return (feature != null);
        }

        private FeatureState LoadFromDatabase()
        {
            MetaAttributeCollection mac = FetchMAC();

            List<FeatureBase> features = new List<FeatureBase>();
            foreach (MetaAttribute m in mac)
            {
                string code = m.StringValue;
                FeatureBase feature = Decode(code);
                // An undecodable stored code is logged and left out of the totals, so one bad code
                // does not fail the load.
                if (feature == null)
                {
                    Log.Warn("Invalid license code discovered: " + m.StringValue);
                }
                else
                {
                    features.Add(feature);
                }
            }

            return AnalyzeFeatures(features);
        }

        #region Encoding and Decoding

        public FeatureBase Decode(string code)
        {
            try
            {
                // The first character selects the format and the rest is passed on. An empty or
                // null code throws here. The catch below turns that into null, as it does when a
                // null from Decode_1 is used on the next line.
                char versionChar = code[0];
                code = code.Mid(1);

                switch (versionChar)
                {
                    case '1':
                        FeatureBase feature = Decode_1(code);
                        feature.FormatVersion = "1";
                        // Code keeps only the part after the version character, which is what
                        // PrettyCode formats behind its "1-" prefix.
                        feature.Code = code;
                        return feature;
                    default:
                        return null;
                }
            }
            catch
            {
                // We're not going to log this as an error.  Pretty much every condition here
                // results from an invalid code, so no need to clutter up our logs with exceptions.
                return null;
            }
        }

        public string Encode_1(FeatureBase feature, ushort uid)
        {
            // Layout: byte 0 is the type (1 for a seat pack, 2 for unlimited, and 0 otherwise,
            // which Decode_1 rejects), byte 1 the seat count, bytes 2 to 3 the UID from
            // BitConverter, and bytes 4 to 14 the first 11 bytes of the MD5 of bytes 0 to 3.
            byte[] plain = new byte[15];
            if (feature is Seat)
            {
                plain[0] = 0x01;
                plain[1] = ((Seat)feature).Seats;
            }
            else if (feature is UnlimitedSeats)
            {
                plain[0] = 0x02;
            }
            Array.Copy(BitConverter.GetBytes((ushort)uid), 0, plain, 2, 2);
            byte[] checksum = (new MD5CryptoServiceProvider()).ComputeHash(plain, 0, 4);
            Array.Copy(checksum, 0, plain, 4, 11);

            feature.Uid = uid;
            // The UID is stored on the feature so the caller's object matches the code. PrettyCode
            // is built from the Code set here.
            feature.Code = Base32.Encode(Lib.EncryptBinary(plain, _encryptionKey), false);
            return feature.PrettyCode;
        }

        private FeatureBase Decode_1(string code)
        {
            // Six characters are appended before Base32 decoding. The bytes at 16 to 19 must come
            // out zero, and only the first 16 bytes are treated as ciphertext.
            byte[] enc = Base32.Decode(code + "AAAAAA");
            for (int i = 0; i < 4; i++)
            {
                if (enc[i + 16] != 0x00)
                {
                    throw new FeatureBaseDecodingException("Unexpected nonzero padding byte");
                }
            }

            byte[] enc2 = new byte[16];
            Array.Copy(enc, enc2, 16);

            byte[] plain = Lib.DecryptBinary(enc2, _encryptionKey);
            byte[] featureBytes = new byte[2];
            byte[] uidBytes = new byte[2];
            byte[] checksumBytes = new byte[11];
            Array.Copy(plain, 0, featureBytes, 0, 2);
            Array.Copy(plain, 2, uidBytes, 0, 2);
            Array.Copy(plain, 4, checksumBytes, 0, 11);

            byte[] checksumBytesTest = new byte[11];
            // The digest is recomputed over decrypted bytes 0 to 3 and compared with the stored
            // 11-byte prefix. A mismatch returns null.
            byte[] checksumTest = (new MD5CryptoServiceProvider()).ComputeHash(plain, 0, 4);
            Array.Copy(checksumTest, checksumBytesTest, 11);

            if (Lib.CompareByteArrays(checksumBytes, checksumBytesTest) != 0)
            {
                return null;
            }

            FeatureBase feature = null;
            // Type 0 and any unknown type byte both yield null. Only types 1 and 2 produce a
            // feature.
            switch (plain[0])
            {
                case 0x00:
                    return null;
                case 0x01:
                    feature = new Seat(plain[1]);
                    break;
                case 0x02:
                    feature = new UnlimitedSeats();
                    break;
            }
            if (feature != null)
            {
                feature.Uid = BitConverter.ToUInt16(uidBytes, 0);
            }
            return feature;
        }

        #endregion

        #region Feature Analysis

        private FeatureState AnalyzeFeatures(List<FeatureBase> features)
        {
            // Starts at one seat and adds each seat pack, so packs of 5 and 3 give 9. Any
            // unlimited code replaces the total with int.MaxValue. Uids.Add throws on a repeated
            // UID, which fails the whole load.
            FeatureState state = new FeatureState();
            state.Seats = 1;
            foreach (FeatureBase feature in features)
            {
                state.Uids.Add(feature.Uid, feature);
                if (feature is Seat)
                {
                    state.Seats += ((Seat)feature).Seats;
                }
                if (feature is UnlimitedSeats)
                {
                    state.IsUnlimitedSeats = true;
                }
            }
            if (state.IsUnlimitedSeats)
            {
                state.Seats = int.MaxValue;
            }
            return state;
        }

        public class InstallationFailedException : Exception
        {
            public InstallationFailedException(string why)
                : base(why)
            {
            }
        }

        public abstract class FeatureBase
        {
            public string FormatVersion;
            public string Code;
            public abstract string Description { get; }
            public abstract string PrettyCode { get; }
            public ushort Uid;
        }

        public abstract class FeatureBase_1 : FeatureBase
        {
            public FeatureBase_1()
            {
                FormatVersion = "1";
            }
            public override string PrettyCode
            {
                get
                {
                    return "1-" + Code.Chunk('-', 5);
                }
            }
        }

        public class Seat : FeatureBase_1
        {
            /// <summary>
            /// A byte, so one code carries at most 255 seats.
            /// </summary>
            public byte Seats = 0;
            public Seat(byte seats)
            {
                Seats = seats;
            }
            public override string Description
            {
                get
                {
                    return string.Format("{0} User{1}", Seats, ((int)Seats).Pluralize());
                }
            }
        }

        public class UnlimitedSeats : FeatureBase_1
        {
            public override string Description
            {
                get
                {
                    return "Unlimited Users";
                }
            }
        }

        #endregion
    }
}

/*
 * Describes an update package file and reads its version from the file name at construction;
 * construction fails when the name carries no readable version.
 */
using System;
using System.Reflection;
using Norvedex.Common;

namespace Norvedex.Pms.Business
{
    public class UpdateFileDescriptor : FileDescriptor
    {
        private static readonly String LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        private Version _version;

        public Version Version
        {
            get { return _version; }
        }

        public UpdateFileDescriptor(String fileName, String path) : base(fileName, path)
        {
            Log.DebugFormat("UpdateFileDescriptor created for fileName: {0} at path {1}", fileName, path);
            ExtractVersionNumber(fileName);
        }

        private void ExtractVersionNumber(String fileName)
        {
            Log.Debug("Attempting to extract version information from update file " + fileName);

            // Expects a format of fileName_d_d_d_d.zip
            // Or for newer format of fileName_d_d_d_d.update
            int pos = fileName.IndexOf("_");
            if (pos > -1)
            {
                pos++;
                int end = fileName.IndexOf(".zip");
                if (end == -1)
                {
                    end = fileName.IndexOf(".update");
                }
                if (end > -1)
                {
                    // Takes the text between the first underscore and the extension, checking
                    // ".zip" before ".update"; e.g. "pms_1_2_3_4.zip" gives version 1.2.3.4. An
                    // earlier underscore, as in "my_pms_1_2.zip", leaves "pms.1.2", and the
                    // Version constructor throws.
                    String ver = fileName.Substring(pos, end - pos);
                    ver = ver.Replace("_", ".");
                    _version = new Version(ver);
                    return;
                }
            }
            // something wasn't right
            Log.Error(".zip file was not in the expected format");
            // Reached when the name has no underscore or neither extension, for .update names as
            // well.
            throw new Exception(".zip file was not in the expected format");
        }
    }
}

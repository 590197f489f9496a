/*
 * Keeps the fixed set of client files the loader distributes, each paired with a hash of the copy
 * next to the running program. The array is built once and cached, so the hashes reflect the files
 * as they were on the first call. The service hands the array to clients and uses the name list to
 * decide which files it will serve.
 */
using System.Collections.Generic;
namespace Norvedex.Pms.Loader
{
    public class ClientFileList
    {
        private static FileDescriptor[] _allFiles;
        private ClientFileList() { }
        public static FileDescriptor[] GetFileDescriptors()
        {
            if (_allFiles == null)
            {
                // Building each descriptor hashes its file at once, and a file that can't be read
                // leaves that Hash null.
                _allFiles = new FileDescriptor[] {
						    new FileDescriptor("DSOFramer.dll"),
						    new FileDescriptor("Norvedex.Common.dll"),				
						    new FileDescriptor("Norvedex.Common.HAPI.dll"),	
						    new FileDescriptor("Norvedex.Common.Data.dll"),
						    new FileDescriptor("Norvedex.Common.UI.Win.dll"),
						    new FileDescriptor("Norvedex.Common.Reporting.dll"),
						    new FileDescriptor("Norvedex.Pms.UI.Win.dll"),	
						    new FileDescriptor("Norvedex.Pms.Business.dll"),	
						    new FileDescriptor("Norvedex.Pms.ImmediateJobs.dll"),	
						    new FileDescriptor("Norvedex.Pms.Client.dll"),	
						    new FileDescriptor("MelleRix.chm")	
						};
            }
            return _allFiles;
        }
        public static List<string> FilesToUpdate()
        {
            List<string> allFiles = new List<string>();
            foreach (FileDescriptor fd in ClientFileList.GetFileDescriptors())
            {
                allFiles.Add(fd.FileName);
            }
            return allFiles;
        }
    }
}

/*
 * Runs on the server as a remoting object that clients reach through a proxy, reporting a shared
 * health status and serving the listed client files. GetFile refuses any name not in
 * ClientFileList, so only those files can be read through it.
 */
using System;
using System.IO;

namespace Norvedex.Pms.Loader
{
    public class LoaderService : MarshalByRefObject
    {
        /// <summary>
        /// Shared by every call. Until assigned it holds the default struct, with AllowLogin false
        /// and Message null.
        /// </summary>
        public static ServerHealth _serverHealth;
        [Serializable]
        public struct ServerHealth
        {
            public string Message;
            public bool AllowLogin;
            public ServerHealth(bool allowLogin, string message)
            {
                this.AllowLogin = allowLogin;
                this.Message = message;
            }
        }
        public ServerHealth CurrentServerHealth
        {
            get
            {
                return _serverHealth;
            }
        }
        public FileDescriptor[] GetClientFileList()
        {
            return ClientFileList.GetFileDescriptors();
        }

        public byte[] GetFile(FileDescriptor descriptor, out string errorMessage)
        {
            errorMessage = "";

            try
            {
                if (!ClientFileList.FilesToUpdate().Contains(descriptor.FileName))
                {
                    throw new UnauthorizedAccessException("'" + descriptor.FileName + "' is not in the client file list.");
                }

                FileStream fileStream = new FileStream
                    (Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, descriptor.FileName),
                    FileMode.Open, FileAccess.Read, FileShare.Read, 8192);

                var data = new byte[fileStream.Length];

                fileStream.Read(data, 0, (int)fileStream.Length);
                fileStream.Close();

                return data;
            }
            catch (Exception ex)
            {
                Utils.LogException(ex);
                // Any failure, including a refused name, reaches the caller as a null array plus
                // this message; the exception itself is only logged on the server.
                errorMessage = descriptor.FileName + " is missing or locked.";
                return null;
            }

        }
    }
}

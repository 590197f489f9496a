/*
 * Supplies the server-side callbacks: a deauthorization shutdown message and a read stream over
 * the file named templates in the application's base directory.
 */
using System;
using System.IO;

using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client;
using Norvedex.Pms.Server.Resources;


namespace Norvedex.Pms.Server
{
    public class ServerCallbacks : IServerCallbacks
    {
        #region IServerCallbacks Members

        public IClientMessage GetDeauthorizeMessage()
        {
            return new DeauthorizedShutdownMessage();
        }

        public System.IO.Stream OpenTemplatesArchive()
        {
            return File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templates"));
        }

        #endregion
    }
}

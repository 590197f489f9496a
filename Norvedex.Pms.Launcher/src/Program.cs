using System;
using Norvedex.Pms.Loader;

namespace Norvedex.Pms.Launcher
{
    /// <summary>
    /// The client launcher: MellerixGT.exe server:port (as the update helper starts it).
    /// The loader shows the splash, synchronizes the client files and starts the client.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string[] serverAndPort = args[0].Split(':');

            new LoaderClient().Run(serverAndPort[0], int.Parse(serverAndPort[1]));
        }
    }
}

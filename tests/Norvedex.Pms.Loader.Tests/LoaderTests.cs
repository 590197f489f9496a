/*
 * Tests the file loader by giving each side a temporary folder and an app domain of its own. Each
 * folder holds the loader and test assemblies plus one text file per name that
 * ClientFileList.FilesToUpdate returns. A Side unwrapped in that domain acts with the folder as
 * its base. One folder serves LoaderService over TCP remoting, and another calls
 * LoaderClient.SynchronizeFiles against that port. The tests check which files GetFile hands out,
 * that a changed file reaches the client, and the error text when nothing listens.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Norvedex.Pms.Loader;
using Xunit;

namespace Norvedex.Pms.Loader.Tests
{
    /// <summary>Runs in an app domain of its own, whose application base is a service or a client folder.</summary>
    public class Side : MarshalByRefObject
    {
        public void Serve(int port)
        {
            // Binds the given port and publishes one shared LoaderService instance at
            // LoaderService.rem for the client side to call.
            ChannelServices.RegisterChannel(new TcpChannel(port), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(LoaderService), "LoaderService.rem", WellKnownObjectMode.Singleton);
        }

        public string GetFile(string fileName, out string errorMessage)
        {
            // Calls the service in-process rather than through remoting; a null result means the
            // file was refused and errorMessage holds why.
            byte[] data = new LoaderService().GetFile(new FileDescriptor(fileName), out errorMessage);
            return data == null ? null : System.Text.Encoding.ASCII.GetString(data);
        }

        public string Synchronize(int port)
        {
            // The current directory is shared by the whole process, so it is set to this side's
            // folder just before each synchronization.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            return LoaderClient.SynchronizeFiles("127.0.0.1", port);
        }
    }

    public class LoaderTests
    {
        static (string dir, Side side) Folder(string name)
        {
            // A new GUID parent per call keeps the server and client folders of one test, and
            // separate runs, apart.
            string dir = Path.Combine(Path.GetTempPath(), "loadertest-" + Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(dir);
            // The new domain resolves assemblies from this folder, so both Side and LoaderService
            // must be copied in.
            foreach (var dll in new[] { typeof(LoaderService).Assembly.Location, typeof(Side).Assembly.Location })
            {
                File.Copy(dll, Path.Combine(dir, Path.GetFileName(dll)));
            }
            // Every listed file starts as "release 1 of <name>", so a test marks a change by
            // writing other text on one side.
            foreach (var file in ClientFileList.FilesToUpdate())
            {
                File.WriteAllText(Path.Combine(dir, file), "release 1 of " + file);
            }
            var domain = AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = dir });
            var side = (Side)domain.CreateInstanceAndUnwrap(typeof(Side).Assembly.FullName, typeof(Side).FullName);
            return (dir, side);
        }

        static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is read and released so the test can
            // use it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void GetFileServesListedFilesOnly()
        {
            var server = Folder("server");
            // Exists on disk but is not in the list, so GetFile must refuse it.
            File.WriteAllText(Path.Combine(server.dir, "secret.config"), "not for clients");

            Assert.Equal("release 1 of MelleRix.chm", server.side.GetFile("MelleRix.chm", out string error));
            // On success the error is the empty string, not null.
            Assert.Equal("", error);

            Assert.Null(server.side.GetFile("secret.config", out error));
            Assert.Equal("secret.config is missing or locked.", error);
        }

        [Fact]
        public void SynchronizeFilesFetchesChangedFiles()
        {
            var server = Folder("server");
            var client = Folder("client");
            // Only this file differs between the folders, so it is the one that has to be fetched.
            File.WriteAllText(Path.Combine(server.dir, "Norvedex.Pms.Client.dll"), "release 2");
            int port = FreePort();
            server.side.Serve(port);

            Assert.Equal("", client.side.Synchronize(port));

            Assert.Equal("release 2", File.ReadAllText(Path.Combine(client.dir, "Norvedex.Pms.Client.dll")));
            Assert.Equal("release 1 of MelleRix.chm", File.ReadAllText(Path.Combine(client.dir, "MelleRix.chm")));
        }

        [Fact]
        public void SynchronizeFilesReportsAFailedConnection()
        {
            var client = Folder("client");
            int port = FreePort();

            // Nothing listens on the freshly freed port, so the connection fails and the error
            // text names host and port.
            Assert.Equal("Sorry, the connection to 127.0.0.1:" + port + " has failed.", client.side.Synchronize(port));
        }
    }
}

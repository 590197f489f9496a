/*
 * Exercises the data portal with PortalItem, a small BusinessBase whose static New and Get go
 * through ClientDataPortal with a private Criteria, and PortalItemList, a collection of them. The
 * tests save in process, where the portal hands back the same object, and over a TCP remoting
 * channel set up in the test, where it hands back another one. They also check that broken rules
 * stop a save and that CancelEdit on the list undoes both edits and removals.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Norvedex.Common;
using Xunit;

namespace Norvedex.Common.Tests
{
    /// <summary>A business object as Norvedex.Pms.Business's are made: created and fetched through the portal by a nested criteria.</summary>
    [Serializable]
    public class PortalItem : BusinessBase
    {
        private string _name;
        /// <summary>
        /// Counts DataPortal_Update calls; as a field of a serializable object it comes back with
        /// the copy a remote save returns, so the server-side count can be read.
        /// </summary>
        public int Updates;

        private PortalItem() { }

        /// <summary>
        /// Null breaks the required rule; "Far too long a name" has 19 characters and breaks the
        /// limit of 10, while "Suite 1" passes both.
        /// </summary>
        [RequiredRule("Name is required")]
        [LengthRule("Name is too long", 10)]
        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }

        /// <summary>
        /// Nothing sets the name on create, so a new item stays invalid until Name is given.
        /// </summary>
        public static PortalItem New() => (PortalItem)ClientDataPortal.Create(new Criteria(null));
        public static PortalItem Get(string name) => (PortalItem)ClientDataPortal.Fetch(new Criteria(name));

        /// <summary>
        /// Marked Serializable so it can travel with the portal call when the portal is remote.
        /// </summary>
        [Serializable]
        private class Criteria
        {
            public string Name;
            public Criteria(string name) { Name = name; }
        }

        protected override void DataPortal_Create(object criteria) { }

        /// <summary>
        /// MarkOld leaves a fetched item neither new nor dirty, which is why a list of two fetched
        /// items starts clean.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            _name = ((Criteria)criteria).Name;
            MarkOld();
        }

        /// <summary>
        /// After the count, MarkOld clears IsNew and IsDirty, as both save tests expect.
        /// </summary>
        protected override void DataPortal_Update(object criteria)
        {
            Updates++;
            MarkOld();
        }
    }

    [Serializable]
    public class PortalItemList : BusinessCollectionBase
    {
        public PortalItem this[int index] => (PortalItem)List[index];
        public void Add(PortalItem item) => List.Add(item);
    }

    public class DataPortalTests
    {
        [Fact]
        public void SaveInProcessRunsDataPortalUpdateAndMarksTheObjectOld()
        {
            PortalItem item = PortalItem.New();
            Assert.True(item.IsNew && item.IsDirty);
            item.Name = "Suite 1";

            PortalItem saved = (PortalItem)item.Save();

            // In process the portal updates and returns the very instance that was saved.
            Assert.Same(item, saved);
            Assert.Equal(1, saved.Updates);
            Assert.False(saved.IsNew);
            Assert.False(saved.IsDirty);
        }

        [Theory]
        [InlineData(null, "Name is required")]
        [InlineData("Far too long a name", "Name is too long")]
        public void BrokenRuleStopsTheSave(string name, string message)
        {
            PortalItem item = PortalItem.New();
            if (name != null) item.Name = name;

            Assert.False(item.IsValid);
            Assert.Equal(message, item.BrokenRulesCollection.RuleForProperty("Name").Description);
            Assert.Throws<ValidationException>(() => item.Save());
            Assert.Equal(0, item.Updates);
        }

        [Fact]
        public void CancelEditBringsBackRemovedChildAndUndoesEdits()
        {
            PortalItemList list = new PortalItemList();
            list.Add(PortalItem.Get("a"));
            list.Add(PortalItem.Get("b"));
            Assert.False(list.IsDirty);

            // CancelEdit has to restore the edited name, put the removed item back and make the
            // list its parent again.
            list.BeginEdit();
            list[0].Name = "changed";
            list.RemoveAt(1);
            Assert.True(list.IsDirty);
            list.CancelEdit();

            Assert.Equal(2, list.Count);
            Assert.False(list.IsDirty);
            Assert.Equal("a", list[0].Name);
            Assert.Same(list, list[1].Parent);
        }

        [Fact]
        public void ClientDataPortalReachesServerDataPortalOverTcp()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Binding to port 0 lets the system pick a free port, which is read and released so
            // the channel can use it.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The service's channel (Norvedex.Pms.Server Server.cs): tcp, binary formatter at full type filter level.
            string config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration><system.runtime.remoting><application><channels>" +
                "<channel ref=\"tcp\" port=\"" + port + "\" bindTo=\"127.0.0.1\"><serverProviders>" +
                "<formatter ref=\"binary\" typeFilterLevel=\"Full\" /></serverProviders></channel>" +
                "</channels></application></system.runtime.remoting></configuration>");
            RemotingConfiguration.Configure(config, false);
            // SingleCall makes a new ServerDataPortal for each call.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ServerDataPortal), "ServerDataPortal.rem", WellKnownObjectMode.SingleCall);
            DataPortalSettings.SecondaryPortalServerInfo = "tcp://127.0.0.1:" + port + "/ServerDataPortal.rem";
            try
            {
                PortalItem item = PortalItem.New();
                item.Name = "Suite 2";

                PortalItem saved = (PortalItem)item.Save();

                // Over the channel the saved object is a deserialized copy: the server's copy is
                // updated and old, while the local item stays new.
                Assert.NotSame(item, saved);
                Assert.Equal(1, saved.Updates);
                Assert.False(saved.IsNew || saved.IsDirty);
                Assert.True(item.IsNew);
            }
            finally
            {
                DataPortalSettings.SecondaryPortalServerInfo = "";
                // Channel names must be unique in an app domain, so the tcp channel is removed to
                // let another test register one again.
                foreach (IChannel channel in ChannelServices.RegisteredChannels) if (channel.ChannelName == "tcp") ChannelServices.UnregisterChannel(channel);
                File.Delete(config);
            }
        }
    }
}

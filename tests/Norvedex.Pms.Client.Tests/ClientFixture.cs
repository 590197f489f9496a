using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelleRixPropertyManager.Tests;
using Norvedex.Common.Data;
using Norvedex.Pms.Business;
using Xunit;

// WinForms and the client's Session are one per process: the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>
    /// The client behind the activation check, as the client's job tests share it: a database brought to the state that
    /// activation and first-time setup leave by DbHelper's own steps (no key is made or stored), the service started on
    /// it, the client's Session initialized against it and logged in as the Administrator, and ClientManager initialized.
    /// </summary>
    public sealed class ClientFixture : IDisposable
    {
        public const int PortalAccountId = 4242;
        public readonly StartedService Service;

        public ClientFixture()
        {
            Service = new StartedService(false, SetUpActivatedDatabase);
            Session.Initialize("127.0.0.1", Service.Port);
            string error;
            if (!Session.Login("Administrator", "password", out error))
                throw new InvalidOperationException(error);
            ClientManager.Initialize(Session.ServerName, Session.ServerPortNumber);
        }

        static object Call(string name, params object[] args)
        {
            return typeof(DbHelper).GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
        }

        /// <summary>The steps that a completed activation and first-time setup run for a portal account.</summary>
        static void SetUpActivatedDatabase(string connectionString)
        {
            Db.Instance = DbInstance.FromConnectionString(connectionString);
            ClientBusinessProcess.Initialize(null, 0);
            Call("CleanOutDBData");
            Call("CreatePAIDTriggers", new object[] { null });
            var token = new StateToken(PortalAccountId, true);
            Company company = Company.New(token);
            typeof(Company).GetMethod("SetMetaProperty", BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(typeof(int))
                .Invoke(company, new object[] { "PortalAccountID", PortalAccountId });
            company.Name = "Test Inn";
            company.AutoCorrectRules();
            company.Save();
            DbHelper.CreateOrUpdatePmsSettings(token, true);
            Call("PopulateTables");
            Call("CreateMissingSystemJobs", token);
            DbHelper.CreateInitialEntities(token, company.ID);
            DbHelper.SetImportCompleteFlags(token, true);
        }

        public object Sql(string sql) { return Service.Sql(sql); }

        /// <summary>
        /// Runs start, which may show modal forms, and while it runs hands each open form to handle, as a user would
        /// act on what comes up; returns once start returns.
        /// </summary>
        public static void Drive(Action start, Action<Form> handle)
        {
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        if (!form.IsDisposed && form.Visible) handle(form);
                };
                timer.Start();
                start();
            }
        }

        /// <summary>Runs start, closing each message box it shows; returns the messages.</summary>
        public static List<string> ClosingMessageBoxes(Action start)
        {
            var messages = new List<string>();
            Drive(start, form =>
            {
                if (form.GetType().Name != "MessageBoxForm") return;
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                form.Close();
            });
            return messages;
        }

        public void Dispose()
        {
            Session.LogOut();
            Service.Dispose();
        }
    }

    [CollectionDefinition("Client")]
    public class ClientCollection : ICollectionFixture<ClientFixture> { }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelleRixPropertyManager.Tests;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Xunit;

// WinForms and the client's Session are one per process: the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>
    /// The client behind the activation check, as the client's job tests share it: a database brought to the state that
    /// activation and first-time setup leave by DbHelper's own steps (StartedService's ready database; no key is made or
    /// stored), the service started on it, the client's Session initialized against it and logged in as the Administrator, and ClientManager initialized.
    /// </summary>
    public sealed class ClientFixture : IDisposable
    {
        public const int PortalAccountId = 4242;
        public readonly StartedService Service;

        public ClientFixture()
        {
            Service = new StartedService(true, ready: true);
            XForm.IsReallyDesignMode = false; // as the client's start sets it (ClientController.PreWizardClientInitialize)
            Session.Initialize("127.0.0.1", Service.Port);
            string error;
            if (!Session.Login("Administrator", "password", out error))
                throw new InvalidOperationException(error);
            ClientManager.Initialize(Session.ServerName, Session.ServerPortNumber);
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

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>A field of the object or its base types, else a property, by name, whatever its access.</summary>
        public static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
            return o.GetType().GetProperty(name, Any).GetValue(o, null);
        }

        /// <summary>A method of the object or its base types with that many arguments, whatever its access, called.</summary>
        public static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null) return m.Invoke(m.IsStatic ? null : o, args);
            }
            throw new MissingMethodException(o.GetType().Name, name);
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

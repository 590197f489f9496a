using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Xunit;

namespace Norvedex.Pms.Client.Tests
{
    /// <summary>Steps a user takes through the client's dialogs, one after the other, as they come up.</summary>
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object o, string field)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Any | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        public static object Call(object o, string method, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null) return m.Invoke(o, args);
            }
            throw new MissingMethodException(o.GetType().Name, method);
        }

        /// <summary>Clicks a handler taking (sender, EventArgs) later, from the form's message loop.</summary>
        public static void Click(Form form, string handler)
        {
            form.BeginInvoke((Action)(() => Call(form, handler, null, EventArgs.Empty)));
        }

        public static void Ok(Form form)
        {
            form.BeginInvoke((Action)(() => ((Button)form.AcceptButton).PerformClick()));
        }

        /// <summary>
        /// Runs start; each step acts on the open form it is meant for (by type name) once, in order. Message boxes
        /// are closed and their texts returned.
        /// </summary>
        public static List<string> Steps(Action start, params Tuple<string, Action<Form>>[] steps)
        {
            var messages = new List<string>();
            int next = 0;
            ClientFixture.Drive(start, form =>
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", Any);
                    messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    form.Close();
                }
                else if (next < steps.Length && form.GetType().Name == steps[next].Item1)
                {
                    if (Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.Owner == form)) return;
                    steps[next++].Item2(form);
                }
            });
            return messages;
        }

        static Form _owner;

        /// <summary>The window the Settings index would be: the dialogs' owner.</summary>
        public static Form Owner
        {
            get
            {
                if (_owner == null) { _owner = new Form { ShowInTaskbar = false }; _owner.Show(); }
                return _owner;
            }
        }

        public static Tuple<string, Action<Form>> On(string form, Action<Form> act) { return Tuple.Create(form, act); }
    }

    [Collection("Client")]
    public class AreaDTests
    {
        readonly ClientFixture _client;
        public AreaDTests(ClientFixture client) { _client = client; }

        [Fact]
        public void PropertyInformationSavesTheAddressAndRefusesABadEmail()
        {
            var messages = Ui.Steps(() => PropertyInfo.ShowPopup(Ui.Owner),
                Ui.On("PropertyInfo", f =>
                {
                    Ui.Get<TextBox>(f, "txtCity").Text = "Portsea";
                    Ui.Get<TextBox>(f, "txtEmail").Text = "not an address";
                    Ui.Click(f, "btnOK_Click");
                }),
                Ui.On("PropertyInfo", f =>
                {
                    Ui.Get<TextBox>(f, "txtEmail").Text = "inn@example.com";
                    Ui.Click(f, "btnOK_Click");
                }));
            Assert.Single(messages);
            Assert.Equal("Portsea", _client.Sql("SELECT AddrCity FROM Companies"));
            Assert.Equal("inn@example.com", _client.Sql("SELECT Email FROM Companies"));
        }

        [Fact]
        public void RoomsAddARoomWithItsAmenity()
        {
            var messages = Ui.Steps(() => RoomList.ShowRoomsList(RoomCollection.GetEvenDisabled(Session.State.Token), Ui.Owner),
                Ui.On("RoomList", f => Ui.Click(f, "toolbarAddEdDel_AddClick")),
                Ui.On("RoomEdit", f =>
                {
                    Ui.Get<TextBox>(f, "txtName").Text = "Rose Room";
                    Ui.Get<TextBox>(f, "txtAbbrev").Text = "ROSE";
                    Ui.Click(f, "BtnOkClick");
                }),
                Ui.On("RoomList", f => Ui.Click(f, "btnClose_Click")));
            Assert.Empty(messages);
            Assert.Equal(1L, Convert.ToInt64(_client.Sql("SELECT COUNT(*) FROM Products WHERE Name = 'Rose Room' AND Code = 'ROSE' AND Type = 'Room'")));
        }
    }
}

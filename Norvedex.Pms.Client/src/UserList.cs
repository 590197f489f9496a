/*
 * Shows the innkeeper users in a modal list and saves each change at once. The constructor loads
 * the collection with UserCollection.Get, builds the list and buttons, and fills the list. Add,
 * Edit and Set Password open a dialog and Delete marks the chosen user. On OK or a confirmed
 * delete, SaveUsers stores the collection and redraws the list. Add and Edit redraw the list
 * without saving when their dialog is cancelled. Users marked Deleted stay in _users and are only
 * hidden from the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The people who log in to the client (the innkeeper users the login screen lists): each is
    /// added and edited in UserEdit, given a password in UserSetPassword, or deleted (not the user
    /// logged in, nor one still in use). Each change is saved at once.
    /// </summary>
    public class UserList : PmsForm
    {
        /// <summary>
        /// Replaced by the collection that Save returns, so each later edit works on the saved
        /// objects. Any reference to an older collection goes stale.
        /// </summary>
        private UserCollection _users;
        private readonly ListBox listUsers;

        private UserList()
        {
            Text = "Users";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            Size = new Size(420, 360);
            // Items are User objects, so SelectedItem casts back to User. Only FullName is shown.
            listUsers = new ListBox { Dock = DockStyle.Fill, DisplayMember = "FullName" };
            listUsers.DoubleClick += delegate { EditUser(); };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.LeftToRight, AutoSize = true, Padding = new Padding(4) };
            XButton btnAdd = new XButton { Text = "&Add...", AutoSize = true }, btnEdit = new XButton { Text = "&Edit...", AutoSize = true },
                btnPassword = new XButton { Text = "Set &Password...", AutoSize = true }, btnDelete = new XButton { Text = "&Delete", AutoSize = true },
                btnClose = new XButton { Text = "&Close", AutoSize = true, DialogResult = DialogResult.Cancel };
            btnAdd.Click += delegate
            {
                if (UserEdit.ShowAdd(_users, this) == DialogResult.OK)
                    SaveUsers();
                else
                    RefreshList();
            };
            btnEdit.Click += delegate { EditUser(); };
            btnPassword.Click += delegate
            {
                User user = listUsers.SelectedItem as User;
                if (user == null) return;
                // Puts the collection in edit mode before the password dialog changes the user. On
                // OK, SaveUsers stores the new password.
                _users.BeginEdit();
                if (UserSetPassword.ShowDialog(user, this) == DialogResult.OK)
                    SaveUsers();
            };
            btnDelete.Click += delegate { DeleteUser(); };
            buttons.Controls.AddRange(new Control[] { btnAdd, btnEdit, btnPassword, btnDelete, btnClose });
            Controls.Add(listUsers);
            Controls.Add(buttons);
            // Escape closes the dialog just as the Close button does.
            CancelButton = btnClose;
            _users = UserCollection.Get(UserType.Innkeeper);
            RefreshList();
        }

        private void RefreshList()
        {
            listUsers.Items.Clear();
            // Users whose Status is Deleted are skipped, so they vanish from view while still in
            // the collection.
            foreach (User user in _users)
                if (user.Status != Status.Deleted)
                    listUsers.Items.Add(user);
        }

        private void SaveUsers()
        {
            // Save returns a collection, and the cast back to UserCollection keeps the field's
            // type.
            _users = (UserCollection)_users.Save();
            RefreshList();
        }

        private void EditUser()
        {
            User user = listUsers.SelectedItem as User;
            if (user == null) return;
            if (UserEdit.ShowEdit(user, this) == DialogResult.OK)
                SaveUsers();
            else
                RefreshList();
        }

        private void DeleteUser()
        {
            User user = listUsers.SelectedItem as User;
            if (user == null) return;
            // Users are matched by ID with the session's active user. This blocks removing your
            // own login.
            if (user.ID == Session.ActiveUser.ID)
            {
                ShowError("Delete", "You cannot delete the user you are logged in as.");
                return;
            }
            // A non-empty message means the user is still in use. It is shown as the error and the
            // delete stops.
            string inUse = user.GetIsInUseMessage();
            if (!String.IsNullOrEmpty(inUse))
            {
                ShowError("Delete", inUse);
                return;
            }
            if (ShowDeleteConfirmation(String.Format("Are you sure you want to delete the user {0}?", user.FullName), "Delete User") == DialogResult.Yes)
            {
                // Deletion is only a status change. The save that follows is what stores it.
                user.Status = Status.Deleted;
                SaveUsers();
            }
        }

        public static void ShowPopup(Control owner)
        {
            // The using block disposes the form once the modal dialog closes.
            using (UserList form = new UserList())
            {
                form.ShowDialog(owner);
            }
        }
    }
}

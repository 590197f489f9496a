using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Merges customers: the user picks the one to keep, and every other one is merged into it
    /// (User.MergeUser moves its reservations, charges, payment accounts, correspondence and
    /// details over and deletes it).
    /// </summary>
    public class CustomerMerge : PmsForm
    {
        private readonly XListBox listUsers;

        private CustomerMerge(List<User> users, User selected)
        {
            DialogLayout layout = new DialogLayout(this, "Merge Customers", btnOK_Click);
            layout.Add(null, new XLabel { Text = "Choose the customer to keep. The others are merged into it and deleted.", AutoSize = true, MaximumSize = new Size(360, 0) });
            listUsers = layout.Add(null, new XListBox { DisplayMember = "FullName", Width = 360, Height = 140 });
            foreach (User user in users)
                listUsers.Items.Add(user);
            listUsers.SelectedIndex = Math.Max(0, users.FindIndex(delegate(User u) { return selected != null && u.ID == selected.ID; }));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            CheckForError(listUsers.SelectedItem == null, Messages.AUserMustBeSelected);
        }

        /// <summary>
        /// On OK <paramref name="user"/> is the customer kept, as saved after the merge.
        /// </summary>
        public static DialogResult ShowCustomerMerge(ref User user, List<User> users, Form owner)
        {
            User keep;
            using (CustomerMerge form = new CustomerMerge(users, user))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return DialogResult.Cancel;
                keep = (User)form.listUsers.SelectedItem;
            }
            new LongOperation(owner, delegate
            {
                foreach (User other in users)
                {
                    if (other.ID != keep.ID)
                        keep.MergeUser(other);
                }
            }, true, "Merging Customers", "Please wait...");
            user = User.Get(keep.ID);
            return DialogResult.OK;
        }
    }
}

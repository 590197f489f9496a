using System;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using UserSettings = Norvedex.Pms.Business.Settings.User;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// Screens and dialogs that one user at a time may work in. The lock is named by the member's
    /// string and taken against reference id 0, as the desktop does for its screens.
    /// </summary>
    public enum ClientFormLock
    {
        ManageOOS,
        ReservationsFutureShow,
        Retrieve
    }

    /// <summary>
    /// A form that edits something only one user may change at a time. The lock is kept by the
    /// service's ClientManager: an invoice is locked by its ID under the action "Invoice", a screen
    /// by the ClientFormLock's name under ID 0.
    /// </summary>
    public class LockablePmsForm : PmsForm
    {
        private const string InvoiceLock = "Invoice";

        /// <summary>False, after telling the user, when the user may not change reservation and
        /// customer data.</summary>
        public static bool AssertUpdatePmsDataPermission(Control owner, User user)
        {
            if (user.CanUpdatePmsData)
                return true;
            ShowMessage(owner, "You do not have permission to change reservations or customers. Please contact your system administrator.");
            return false;
        }

        /// <summary>False, after telling the user who holds it, when another user has the invoice open.</summary>
        public static bool AssertNotLocked(Control owner, User user, Invoice invoice)
        {
            return AssertNotLocked(owner, user, invoice.ID, InvoiceLock, "This reservation");
        }

        /// <summary>False, after telling the user who holds it, when another user has the screen open.</summary>
        public static bool AssertNotLocked(Control owner, User user, ClientFormLock formLock)
        {
            return AssertNotLocked(owner, user, 0, formLock.ToString(), "This screen");
        }

        private static bool AssertNotLocked(Control owner, User user, double referenceId, string action, string what)
        {
            string byUser, onComputer;
            if (!ClientManager.Current.LockExists(user.ID, referenceId, action, out byUser, out onComputer))
                return true;
            ShowMessage(owner, LockedMessage(what, byUser, onComputer) + " Please try again later.");
            return false;
        }

        private static string LockedMessage(string what, string byUser, string onComputer)
        {
            return string.Format("{0} is in use by {1} on {2}.", what, byUser, onComputer);
        }

        /// <summary>
        /// Shows the dialog holding the invoice's lock. When another user holds it, the dialog opens
        /// read only: the user is told so (unless the HideReadOnlyFormWarning setting is set) and the
        /// result is Cancel, whatever the dialog returns, so no change is kept.
        /// </summary>
        public DialogResult ShowDialogWithLock(IWin32Window owner, User user, UserSettings settings, Invoice invoice)
        {
            return ShowDialogWithLock(owner, user, settings, invoice.ID, InvoiceLock, "This reservation");
        }

        public DialogResult ShowDialogWithLock(IWin32Window owner, User user, UserSettings settings, ClientFormLock formLock)
        {
            return ShowDialogWithLock(owner, user, settings, 0, formLock.ToString(), "This screen");
        }

        private DialogResult ShowDialogWithLock(IWin32Window owner, User user, UserSettings settings, double referenceId, string action, string what)
        {
            string byUser, onComputer;
            if (!ClientManager.Current.TryGetLock(user, Environment.MachineName, referenceId, action, out byUser, out onComputer))
            {
                InfoBoxWithMemory.ShowDialog(owner, "Read Only",
                    LockedMessage(what, byUser, onComputer) + " It opens read only: changes made now will not be saved.",
                    "HideReadOnlyFormWarning", settings, MessageBoxButtons.OK);
                ShowDialog(owner);
                return DialogResult.Cancel;
            }
            try
            {
                return ShowDialog(owner);
            }
            finally
            {
                ClientManager.Current.DisposeLock(user, referenceId, action);
            }
        }
    }
}

/*
 * Shows the stored movement ticket as soon as the dialog opens. The Get button asks the
 * server-side job for a new ticket, then rereads the stored ticket from the session state rather
 * than taking it from the job result. There is no dialog result to act on, since OK has an empty
 * handler and Cancel is hidden.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.ImmediateJobs;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Moving the server to another computer: asks the data portal for a movement ticket
    /// (ImmediateJobProcessor.GetMovementTicket, which stores it on this server) and shows it, to
    /// be entered on the new computer when it restores the data from the portal.
    /// </summary>
    public class SettingsMovingServer : PmsForm
    {
        private readonly XTextBox txtTicket;
        private readonly XLabel lblStatus;

        private SettingsMovingServer()
        {
            DialogLayout layout = new DialogLayout(this, "Move Server to Another Computer", delegate { });
            layout.CancelButton.Visible = false;
            layout.Add(null, new XLabel { AutoSize = true, MaximumSize = new System.Drawing.Size(420, 0),
                Text = "To move " + Messages.ApplicationName + " to another computer, install it there, choose to restore your data from the portal and enter this movement ticket when asked." });
            // Read only, so the ticket can be selected and copied but not altered.
            txtTicket = layout.Add("Movement ticket:", new XTextBox { ReadOnly = true });
            lblStatus = layout.Add(null, new XLabel { AutoSize = true });
            XButton btnGet = layout.Add(null, new XButton { Text = "&Get Movement Ticket", AutoSize = true });
            btnGet.Click += delegate { GetTicket(); };
            // Reading the ticket from the session state shows a ticket issued earlier, when one is
            // set.
            MovementTicket current = new MovementTicket(Session.State);
            if (current.Set)
                ShowTicket(current);
        }

        private void ShowTicket(MovementTicket ticket)
        {
            txtTicket.Text = ticket.Ticket;
            lblStatus.Text = "Issued on " + ticket.Date.ToString("g");
        }

        private void GetTicket()
        {
            ImmediateJobExecutionResult result = null;
            // The request runs inside BeginLongGuiOperation; a null result is treated as a
            // failure, like any result other than Success.
            BeginLongGuiOperation(delegate { result = Norvedex.Pms.Business.ImmediateJobProcessor.GetMovementTicket(Session.State); });
            if (result != null && result.Result == ImmediateJobExecutionResult.ExecutionResult.Success)
                ShowTicket(new MovementTicket(Session.State));
            else
                ShowError("Movement Ticket", "The data portal did not issue a movement ticket" + (result == null || String.IsNullOrEmpty(result.Error) ? "." : ": " + result.Error));
        }

        public static void ShowPopup(Control owner)
        {
            using (SettingsMovingServer form = new SettingsMovingServer())
            {
                form.ShowDialog(owner);
            }
        }
    }
}

/*
 * Shows a modal message with a link under it, built with DialogLayout and with only the OK button
 * visible. OK doubles as the cancel button, so Escape also closes the dialog. A click on the link
 * passes the link text to Process.Start, and any failure is shown in an error box instead of being
 * thrown.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// A message with a link under it (such as the pricing page), opened in the browser when
    /// clicked.
    /// </summary>
    public class LinkMessage : PmsForm
    {
        private LinkMessage(string title, string message, string link)
        {
            DialogLayout layout = new DialogLayout(this, title, delegate { });
            layout.CancelButton.Visible = false;
            // Mapping cancel to the OK button lets Escape close the dialog even though the Cancel
            // button is hidden.
            CancelButton = layout.OkButton;
            // A maximum width of 400 with a height of 0 wraps long messages at 400 pixels and
            // leaves the height unlimited.
            layout.Add(null, new XLabel { Text = message, AutoSize = true, MaximumSize = new Size(400, 0) });
            XLinkLabel lnk = layout.Add(null, new XLinkLabel { Text = link, AutoSize = true });
            lnk.LinkClicked += delegate
            {
                // The link text is handed to Process.Start as it is. Any exception is caught and
                // shown with its message, so the dialog stays open.
                try { Process.Start(link); }
                catch (System.Exception ex) { ShowError(Messages.GenericErrorTitle, Messages.BrowserException + "\n" + ex.Message); }
            };
        }

        public static void ShowLinkMessage(Form owner, string title, string message, string link)
        {
            using (LinkMessage form = new LinkMessage(title, message, link))
            {
                // The form is disposed as soon as it closes.
                form.ShowDialog(owner);
            }
        }
    }
}

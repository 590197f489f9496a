/*
 * Fills a DialogLayout with the About box rows, showing only an OK button, and opens the web site
 * link through the shell, showing any failure in an error box rather than letting it leave the
 * click handler.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The About box: product, version, the server the client is connected to, the property and
    /// the web site. The desktop opens it modally over itself.
    /// </summary>
    public class About : PmsForm
    {
        public About(Desktop desktop)
        {
            DialogLayout layout = new DialogLayout(this, "About " + Messages.ApplicationName, delegate { });
            layout.CancelButton.Visible = false;
            // With Cancel hidden, the OK button also answers Escape.
            CancelButton = layout.OkButton;
            layout.Add(null, new PictureBox { Image = Branding.icon_48x48, SizeMode = PictureBoxSizeMode.AutoSize });
            layout.Add(null, new XLabel { Text = Messages.ApplicationName, AutoSize = true, Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold) });
            layout.Add("Version:", new XLabel { Text = Assembly.GetExecutingAssembly().GetName().Version.ToString(), AutoSize = true });
            layout.Add("Server:", new XLabel { Text = Session.ServerName + ":" + Session.ServerPortNumber, AutoSize = true });
            // The property row is skipped when the session has no state or no company, so
            // Company.Name is never read through null.
            if (Session.State != null && Session.State.Company != null)
                layout.Add("Property:", new XLabel { Text = Session.State.Company.Name, AutoSize = true });
            XLinkLabel lnkWebsite = layout.Add(null, new XLinkLabel { Text = Messages.WebsiteMellerix, AutoSize = true });
            lnkWebsite.LinkClicked += delegate
            {
                try { Process.Start(Messages.WebsiteMellerix); }
                catch (Exception ex) { ShowError(Messages.GenericErrorTitle, Messages.BrowserException + "\n" + ex.Message); }
            };
        }
    }
}

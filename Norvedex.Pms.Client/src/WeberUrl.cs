/*
 * Modal dialog with one text box for the feed address. URL returns the text trimmed and stores
 * null as empty. When ValidateUrl rejects the address, OK leaves the dialog open.
 */
using System;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Asks for the address of the Webervations 2 feed the initialization wizard imports from.
    /// </summary>
    public class WeberUrl : PmsForm
    {
        private readonly Norvedex.Common.UI.Win.XTextBox txtUrl;

        public WeberUrl()
        {
            DialogLayout layout = new DialogLayout(this, "Webervations Feed Address", btnOK_Click);
            txtUrl = layout.AddText("Feed URL:", "");
            txtUrl.Width = 360;
        }

        public string URL
        {
            get { return txtUrl.Text.Trim(); }
            set { txtUrl.Text = value ?? ""; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult to None cancels the close the OK button started.
            if (!ValidateUrl(txtUrl, null))
                DialogResult = System.Windows.Forms.DialogResult.None;
        }
    }
}

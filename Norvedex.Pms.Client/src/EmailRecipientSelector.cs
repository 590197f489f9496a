using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.Email;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The To and Subject lines of the client's e-mail dialogs. When several customers are mailed
    /// at once (multi) each gets the mail at their own address, so To is not editable.
    /// </summary>
    public class EmailRecipientSelector : UserControl
    {
        public XTextBox txtTo;
        private readonly XTextBox txtSubject;
        private bool _multi;

        public EmailRecipientSelector()
        {
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            txtTo = new XTextBox { Name = "txtTo", Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 340 };
            txtSubject = new XTextBox { Name = "txtSubject", Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 340 };
            table.Controls.Add(new XLabel { Text = "To:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(txtTo, 1, 0);
            table.Controls.Add(new XLabel { Text = "Subject:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            table.Controls.Add(txtSubject, 1, 1);
            Controls.Add(table);
            Size = new Size(430, 78);
        }

        /// <summary>Shows the details' recipient and subject.</summary>
        public void Prepare(bool multi, EmailDetails details)
        {
            _multi = multi;
            txtTo.Text = multi ? "(each customer's own address)" : details.To ?? "";
            txtTo.ReadOnly = multi;
            txtSubject.Text = details.Subject ?? "";
        }

        /// <summary>Writes the edited recipient (not in multi mode) and subject back.</summary>
        public void Save(ref EmailDetails details)
        {
            if (!_multi)
                details.To = txtTo.Text.Trim();
            details.Subject = txtSubject.Text;
        }
    }
}

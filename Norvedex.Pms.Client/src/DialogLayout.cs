using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Lays out the client's plain edit dialogs in code: a two-column table of labelled fields
    /// above OK and Cancel. OK calls the dialog's handler, which sets DialogResult (None keeps the
    /// dialog open); Cancel closes with Cancel.
    /// </summary>
    internal class DialogLayout
    {
        public readonly TableLayoutPanel Table;
        public readonly XButton OkButton;
        public readonly XButton CancelButton;

        public DialogLayout(PmsForm form, string title, EventHandler okClick)
        {
            form.Text = title;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
            form.AutoSize = true;
            form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            form.Padding = new Padding(8);

            Table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Location = new Point(8, 8) };
            Table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            Table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(0, 8, 0, 0) };
            CancelButton = new XButton { Text = "&Cancel", DialogResult = DialogResult.Cancel, Size = new Size(75, 23) };
            OkButton = new XButton { Text = "&OK", Size = new Size(75, 23) };
            // the handler runs as the dialog closes with OK (Mono starts closing a modal form as soon as its
            // DialogResult is set); a handler that sets DialogResult back to None keeps it open
            bool okPressed = false;
            OkButton.Click += delegate { okPressed = true; form.DialogResult = DialogResult.OK; };
            form.FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                if (!okPressed) return;
                okPressed = false;
                okClick(OkButton, e);
                e.Cancel = form.DialogResult == DialogResult.None;
            };
            buttons.Controls.Add(CancelButton);
            buttons.Controls.Add(OkButton);

            form.Controls.Add(Table);
            form.Controls.Add(buttons);
            form.AcceptButton = OkButton;
            form.CancelButton = CancelButton;
            form.Load += delegate { buttons.Location = new Point(Table.Right - buttons.Width, Table.Bottom); };
        }

        /// <summary>Adds a row: the label (none when null) and the control.</summary>
        public T Add<T>(string label, T control) where T : Control
        {
            int row = Table.RowCount++;
            if (label != null)
                Table.Controls.Add(new XLabel { Text = label, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 3) }, 0, row);
            if (control is TextBox || control is ComboBox || control is DateTimePicker || control is NumericUpDown)
            {
                if (control.Width < 260 && !(control is NumericUpDown)) control.Width = 260;
            }
            Table.Controls.Add(control, 1, row);
            return control;
        }

        /// <summary>Adds a text box holding the text.</summary>
        public XTextBox AddText(string label, string text)
        {
            return Add(label, new XTextBox { Text = text ?? "" });
        }

        /// <summary>Adds a drop-down list of the items with the selected one chosen.</summary>
        public XComboBox AddList(string label, object[] items, object selected)
        {
            XComboBox combo = Add(label, new XComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            combo.Items.AddRange(items);
            combo.SelectedItem = selected;
            return combo;
        }
    }
}

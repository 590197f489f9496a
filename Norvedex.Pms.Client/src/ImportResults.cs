/*
 * Collects the outcome of an import in a resizable window. AddMessage appends lines to a read-only
 * text box. AddReject keeps each rejected row and turns on the save button. Save Rejects writes
 * HeaderString with an added Error column, then every kept row as quoted CSV, so HeaderString
 * should be set before the user saves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The outcome of a customer import: its messages, and the rejected rows, which can be saved
    /// as a CSV file (the import's header plus an error column) to correct and import again.
    /// </summary>
    public class ImportResults : PmsForm
    {
        private readonly XTextBox txtMessages;
        private readonly XButton btnSaveRejects;
        /// <summary>
        /// Rows are written in the order they were added, and each row's last value lines up under
        /// the Error column.
        /// </summary>
        private readonly List<IList<string>> _rejects = new List<IList<string>>();

        public ImportResults()
        {
            Text = "Import Results";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            Size = new Size(560, 360);
            txtMessages = new XTextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
            XButton btnClose = new XButton { Text = "&Close", DialogResult = DialogResult.OK };
            // Stays disabled until the first AddReject, so an import with no rejects has nothing
            // to save.
            btnSaveRejects = new XButton { Text = "&Save Rejects...", AutoSize = true, Enabled = false };
            btnSaveRejects.Click += btnSaveRejects_Click;
            buttons.Controls.AddRange(new Control[] { btnClose, btnSaveRejects });
            Controls.Add(txtMessages);
            Controls.Add(buttons);
            // Close serves as both the Enter and the Escape button and closes the window with OK.
            AcceptButton = CancelButton = btnClose;
        }

        /// <summary>The import file's header line (the column names, comma separated).</summary>
        public string HeaderString { get; set; }

        public void AddMessage(string message)
        {
            txtMessages.AppendText(message + Environment.NewLine);
        }

        /// <summary>A row that was not imported; its last value is the reason.</summary>
        public void AddReject(IList<string> values)
        {
            _rejects.Add(values);
            btnSaveRejects.Enabled = true;
        }

        private void btnSaveRejects_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV files (*.csv)|*.csv", FileName = "rejects.csv" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                StringBuilder csv = new StringBuilder();
                // The header is written as given, unquoted; a null HeaderString leaves only
                // ",Error" on the first line.
                csv.AppendLine(HeaderString + ",Error");
                foreach (IList<string> row in _rejects)
                {
                    List<string> cells = new List<string>();
                    foreach (string value in row)
                        cells.Add("\"" + (value ?? "").Replace("\"", "\"\"") + "\"");
                    csv.AppendLine(String.Join(",", cells.ToArray()));
                }
                // File.WriteAllText replaces any existing file of that name and writes UTF-8.
                File.WriteAllText(dialog.FileName, csv.ToString());
            }
        }
    }
}

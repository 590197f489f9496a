using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Lets the user pick the columns of a CSV export: one check box per field, all checked at
    /// first. OK marks the chosen fields IsRequested (at least one must be chosen); the caller then
    /// writes those fields to its stream.
    /// </summary>
    public class SelectReporFields : PmsForm
    {
        private readonly List<DataFieldReporter> _fields;
        private readonly CheckedListBox listFields;

        /// <param name="stream">The stream the caller exports to; the dialog writes nothing to it.</param>
        public SelectReporFields(Stream stream, List<DataFieldReporter> fields)
        {
            _fields = fields;
            DialogLayout layout = new DialogLayout(this, "Select Fields to Export", btnOK_Click);
            listFields = layout.Add("Fields:", new CheckedListBox { Width = 260, Height = 260, CheckOnClick = true });
            foreach (DataFieldReporter field in fields)
                listFields.Items.Add(field.TextToShow, true);
            FlowLayoutPanel links = layout.Add(null, new FlowLayoutPanel { AutoSize = true });
            foreach (bool check in new[] { true, false })
            {
                bool value = check;
                XLinkLabel link = new XLinkLabel { Text = value ? "Select all" : "Clear all", AutoSize = true };
                link.LinkClicked += delegate { for (int i = 0; i < listFields.Items.Count; i++) listFields.SetItemChecked(i, value); };
                links.Controls.Add(link);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (CheckForError(listFields.CheckedIndices.Count == 0, "Please select at least one field."))
                return;
            for (int i = 0; i < _fields.Count; i++)
                _fields[i].IsRequested = listFields.GetItemChecked(i);
        }
    }
}

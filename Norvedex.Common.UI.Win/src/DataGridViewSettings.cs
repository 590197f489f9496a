/*
 * Saves and restores DataGridView column widths as XML. The Columns map decides which columns take
 * part. AppendSettingsXml writes one col element per map entry under an element named after the
 * grid. ReadSettings finds that element under the cp root and copies the stored widths into both
 * the map and the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Norvedex.Common.Xml;

namespace Norvedex.Common.UI.Win
{
    public class DataGridViewSettings : ControlSettingsBase
    {
        public Dictionary<string, Int32> Columns
        {
            get { return _columns; }
        }
        private Dictionary<string, Int32> _columns = new Dictionary<string, Int32>();

        public DataGridViewSettings(DataGridView v)
            : base(v)
        {
        }

        public override void AppendSettingsXml(XmlDocument doc)
        {
            DataGridView dataGridView = _control as DataGridView;
            XmlElement node = doc.CreateElement(dataGridView.Name);
            doc.DocumentElement.AppendChild(node);
            XmlNode columnNode;
            XmlAttribute columnName;

            // Widths come from the Columns map, not from the live grid, so the map must hold
            // current widths before saving; an entry Name with width 120 becomes a col element
            // with n set to Name and w set to 120.
            foreach (string columnKey in Columns.Keys)
            {
                columnNode = XmlHelper.AppendNode(doc, node, "col", "");
                columnName = doc.CreateAttribute("n");
                columnName.Value = columnKey;
                columnNode.Attributes.Append(columnName);
                columnName = doc.CreateAttribute("w");
                columnName.Value = Columns[columnKey].ToString();
                columnNode.Attributes.Append(columnName);
            }
        }

        public override void ReadSettings(XmlDocument doc)
        {
            DataGridView dataGridView = _control as DataGridView;
            dataGridView.SuspendLayout();
            // The lookup path starts at a root named cp, so nothing is restored from a document
            // with any other root.
            XmlNode node = doc.SelectSingleNode("/cp/" + dataGridView.Name);
            if (node != null)
            {
                XmlNodeList columnNodes = node.SelectNodes("./col");
                String colName;
                foreach (XmlNode columnNode in columnNodes)
                {
                    colName = columnNode.Attributes["n"].InnerText;
                    // Stored columns that are missing from the map or from the grid are skipped,
                    // and their widths stay as they were.
                    if (Columns.ContainsKey(colName) && dataGridView.Columns.Contains(colName))
                    {
                        Columns[colName] = Str.ToInt(columnNode.Attributes["w"].InnerText);
                        dataGridView.Columns[colName].Width = Columns[colName];
                    }
                }
            }
            dataGridView.ResumeLayout();
        }
    }
}

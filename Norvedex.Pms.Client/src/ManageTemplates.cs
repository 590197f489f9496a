using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The template manager for one or more template types: a ManageTemplatesPanel per type (on
    /// tabs when there are several), where templates are duplicated, checked out and in, deleted
    /// and set as default. The panels save their own changes; the dialog only closes.
    /// </summary>
    public class ManageTemplates : PmsForm
    {
        public ManageTemplates()
        {
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            Size = new Size(640, 420);
        }

        private ManageTemplatesPanel NewPanel(TemplateType type)
        {
            return new ManageTemplatesPanel { Dock = DockStyle.Fill, FormParent = this, TemplateType = type };
        }

        /// <summary>Shows the templates of the given types under the title.</summary>
        public DialogResult ShowDialog(string title, params TemplateType[] templateTypes)
        {
            Text = "Manage Templates - " + title;
            if (templateTypes.Length == 1)
            {
                Controls.Add(NewPanel(templateTypes[0]));
            }
            else
            {
                TabControl tabs = new TabControl { Dock = DockStyle.Fill };
                foreach (TemplateType type in templateTypes)
                {
                    TabPage page = new TabPage(type.ToString().Substring(type.ToString().LastIndexOf('_') + 1));
                    page.Controls.Add(NewPanel(type));
                    tabs.TabPages.Add(page);
                }
                Controls.Add(tabs);
            }
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
            XButton btnClose = new XButton { Text = "&Close", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(btnClose);
            Controls.Add(buttons);
            CancelButton = btnClose;
            using (this)
            {
                return ShowDialog();
            }
        }
    }
}

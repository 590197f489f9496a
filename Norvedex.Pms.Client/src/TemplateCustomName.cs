using System;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Sets the custom name of a template: the subject its e-mails are sent with (shown in the
    /// template list's Email Subject column). Kept in the template's "TemplateCustomName" meta
    /// attribute; an empty name removes it.
    /// </summary>
    public class TemplateCustomName : PmsForm
    {
        private const string AttributeName = "TemplateCustomName";
        private readonly Norvedex.Common.UI.Win.XTextBox txtName;

        private TemplateCustomName(string name)
        {
            DialogLayout layout = new DialogLayout(this, "Email Subject", delegate { });
            txtName = layout.AddText("Email subject:", name);
            txtName.Width = 360;
        }

        public static void ShowCustomTemplateName(PmsForm owner, double templateId)
        {
            MetaAttribute attribute = MetaAttribute.Get(templateId, MetaCategory.TemplateBlob.ToString(), AttributeName);
            using (TemplateCustomName form = new TemplateCustomName(attribute == null ? "" : attribute.StringValue))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return;
                string name = form.txtName.Text.Trim();
                if (attribute == null)
                {
                    if (name.Length == 0)
                        return;
                    attribute = MetaAttribute.New(Session.State.Token);
                    attribute.RecordID = templateId;
                    attribute.Category = MetaCategory.TemplateBlob.ToString();
                    attribute.Name = AttributeName;
                }
                if (name.Length == 0)
                    attribute.Status = Status.Deleted;
                attribute.StringValue = name;
                attribute.Save();
            }
        }
    }
}

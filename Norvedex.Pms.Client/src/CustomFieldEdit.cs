/*
 * Shows a DialogLayout dialog for one custom field's name and active flag, and on OK writes them
 * straight into the given MetaAttribute without saving it.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Renames a custom field or check box of customers or reservations, or turns it off. The
    /// field list (CustomFieldListEdit) saves the change with the rest of the list.
    /// </summary>
    public class CustomFieldEdit : PmsForm
    {
        private readonly MetaAttribute _field;
        private readonly XTextBox txtName;
        private readonly XCheckBox chkActive;

        private CustomFieldEdit(MetaAttribute field, string fieldType, string fieldOwner)
        {
            _field = field;
            // Only the exact fieldType "Checkbox" titles the dialog as a check box; any other
            // value titles it as a field.
            DialogLayout layout = new DialogLayout(this, GenerateFormTitle(false, fieldOwner + " " + (fieldType == "Checkbox" ? "Check Box" : "Field"), field.StringValue), btnOK_Click);
            txtName = layout.AddText("Name:", field.StringValue);
            chkActive = layout.Add(null, new XCheckBox { Text = "Active", AutoSize = true, Checked = field.Status == Status.Active });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A name made only of spaces counts as empty.
            if (CheckForError(txtName.Text.Trim().Length == 0, Messages.NameRequired))
                return;
            _field.StringValue = txtName.Text.Trim();
            // Unchecked stores Inactive, whatever other status the field had before.
            _field.Status = chkActive.Checked ? Status.Active : Status.Inactive;
        }

        public static DialogResult ShowPopup(Control owner, MetaAttribute field, string fieldType, string fieldOwner)
        {
            // A null field opens no dialog and reports Cancel.
            if (field == null)
                return DialogResult.Cancel;
            using (CustomFieldEdit form = new CustomFieldEdit(field, fieldType, fieldOwner))
            {
                return form.ShowDialog(owner);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Email;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Adds or edits a customer (a guest User): name, company, other names, contact details, both
    /// addresses, source, marketing permission, notes and custom fields. The customer is saved through the User business object when the
    /// dialog closes with OK, and the caller gets the saved copy back. Also holds the customer
    /// helpers the lists and report managers share: deleting a customer and confirming the
    /// recipient and subject of an e-mail.
    /// </summary>
    public class CustomerEdit : PmsForm
    {
        private readonly User _user;
        private readonly XTextBox txtPrefix, txtFirstName, txtLastName, txtEmail1, txtEmail2, txtPhone1, txtPhone2, txtPhone3,
            txtFax, txtStreet1, txtStreet2, txtCity, txtState, txtZip, txtCountry, txtNotes, txtCompany, txtOtherNames,
            txt2Street1, txt2Street2, txt2City, txt2State, txt2Zip, txt2Country;
        private readonly XComboBox ddlSource;
        private readonly CustomerCustomFields customFields;
        private readonly XCheckBox chkMarketing;

        private CustomerEdit(User user, bool isAdd)
        {
            _user = user;
            DialogLayout layout = new DialogLayout(this, GenerateFormTitle(isAdd, "Customer", user.FullName), btnOK_Click);
            txtPrefix = layout.AddText("Prefix:", user.Prefix);
            txtFirstName = layout.AddText("First name:", user.FirstName);
            txtLastName = layout.AddText("Last name:", user.LastName);
            txtCompany = layout.AddText("Company:", user.CompanyName);
            txtOtherNames = layout.AddText("Other names:", user.OtherNames);
            txtEmail1 = layout.AddText("Email:", user.Email1);
            txtEmail2 = layout.AddText("Alternate email:", user.Email2);
            txtPhone1 = layout.AddText("Phone:", user.Phone1);
            txtPhone2 = layout.AddText("Phone 2:", user.Phone2);
            txtPhone3 = layout.AddText("Phone 3:", user.Phone3);
            txtFax = layout.AddText("Fax:", user.Fax);
            // the second address stands beside the first, in a third column
            layout.Add(null, new XLabel { Text = "Address", AutoSize = true });
            AddBeside(layout, new XLabel { Text = "Second address", AutoSize = true });
            txtStreet1 = layout.AddText("Street:", user.AddressStreet1);
            txt2Street1 = AddBeside(layout, new XTextBox { Width = 260, Text = user.Address2Street1 ?? "" });
            txtStreet2 = layout.AddText("", user.AddressStreet2);
            txt2Street2 = AddBeside(layout, new XTextBox { Width = 260, Text = user.Address2Street2 ?? "" });
            txtCity = layout.AddText("City:", user.AddressCity);
            txt2City = AddBeside(layout, new XTextBox { Width = 260, Text = user.Address2City ?? "" });
            txtState = layout.AddText("State:", user.AddressState);
            txt2State = AddBeside(layout, new XTextBox { Width = 260, Text = user.Address2State ?? "" });
            txtZip = layout.AddText("Zip:", user.AddressZip);
            txt2Zip = AddBeside(layout, new XTextBox { Width = 260, Text = user.Address2Zip ?? "" });
            txtCountry = layout.AddText("Country:", user.AddressCountry);
            txt2Country = AddBeside(layout, new XTextBox { Width = 260, Text = user.Address2Country ?? "" });
            ddlSource = layout.Add("Source:", new XComboBox());
            foreach (MetaAttribute source in MetaAttributeCollection.Get(new MetaAttributeCollection.Criteria(Session.State.Token, MetaCategory.Enumerators, EnumeratorType.SourceType)))
                ddlSource.Items.Add(source.StringValue);
            ddlSource.Text = user.Source ?? "";
            chkMarketing = layout.Add(null, new XCheckBox { Text = "May receive marketing", AutoSize = true, Checked = user.MarketingPermission });
            txtNotes = layout.Add("Notes:", new XTextBox { Multiline = true, Height = 60, ScrollBars = ScrollBars.Vertical, Text = user.Notes ?? "" });
            customFields = layout.Add(null, new CustomerCustomFields { MinimumSize = new Size(260, 0), FieldValues = new List<string>(user.CustomFields), CheckValues = new List<bool>(user.CustomBooleans) });
            foreach (TableLayoutPanel table in customFields.Controls)
                table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            StartPosition = FormStartPosition.CenterScreen;
        }

        private static T AddBeside<T>(DialogLayout layout, T control) where T : Control
        {
            layout.Table.Controls.Add(control, 2, layout.Table.RowCount - 1);
            return control;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (CheckForError(txtFirstName.Text.Trim().Length == 0 && txtLastName.Text.Trim().Length == 0, Messages.NameRequired))
                return;
            foreach (XTextBox box in new[] { txtEmail1, txtEmail2 })
            {
                if (box.Text.Trim().Length > 0 && !ValidateEmail(box))
                {
                    DialogResult = DialogResult.None;
                    return;
                }
            }
            _user.Prefix = txtPrefix.Text.Trim();
            _user.FirstName = txtFirstName.Text.Trim();
            _user.LastName = txtLastName.Text.Trim();
            _user.CompanyName = txtCompany.Text.Trim();
            _user.OtherNames = txtOtherNames.Text.Trim();
            _user.Email1 = txtEmail1.Text.Trim();
            _user.Email2 = txtEmail2.Text.Trim();
            _user.Phone1 = txtPhone1.Text.Trim();
            _user.Phone2 = txtPhone2.Text.Trim();
            _user.Phone3 = txtPhone3.Text.Trim();
            _user.Fax = txtFax.Text.Trim();
            _user.AddressStreet1 = txtStreet1.Text.Trim();
            _user.AddressStreet2 = txtStreet2.Text.Trim();
            _user.AddressCity = txtCity.Text.Trim();
            _user.AddressState = txtState.Text.Trim();
            _user.AddressZip = txtZip.Text.Trim();
            _user.AddressCountry = txtCountry.Text.Trim();
            _user.Address2Street1 = txt2Street1.Text.Trim();
            _user.Address2Street2 = txt2Street2.Text.Trim();
            _user.Address2City = txt2City.Text.Trim();
            _user.Address2State = txt2State.Text.Trim();
            _user.Address2Zip = txt2Zip.Text.Trim();
            _user.Address2Country = txt2Country.Text.Trim();
            _user.Source = ddlSource.Text.Trim();
            _user.CustomFields = customFields.FieldValues;
            _user.CustomBooleans = customFields.CheckValues;
            _user.MarketingPermission = chkMarketing.Checked;
            _user.Notes = txtNotes.Text;
            Save(_user);
        }

        /// <summary>
        /// Shows the customer; on OK the customer is saved and <paramref name="user"/> is the saved
        /// copy. A customer whose changes are dropped keeps the values it had.
        /// </summary>
        public static DialogResult ShowCustomerEdit(ref User user, bool isAdd, Control owner)
        {
            user.BeginEdit();
            DialogResult result;
            using (CustomerEdit form = new CustomerEdit(user, isAdd))
            {
                result = form.ShowDialog(owner);
            }
            if (result == DialogResult.OK)
            {
                user.ApplyEdit();
                user = user.Save();
            }
            else
            {
                user.CancelEdit();
            }
            return result;
        }

        /// <summary>
        /// Deletes the customer (marks it Deleted and saves it) when nothing uses it. Unless
        /// <paramref name="silent"/> (deleting several at once), the user confirms first and is
        /// told when the customer is in use. True when the customer was deleted.
        /// </summary>
        public static bool DeleteCustomer(User user, PmsForm owner, bool silent)
        {
            string inUse = user.GetIsInUseMessage();
            if (!String.IsNullOrEmpty(inUse))
            {
                if (!silent)
                    ShowError(owner, "Delete", inUse);
                return false;
            }
            if (!silent && owner.ShowDeleteConfirmation(String.Format("Are you sure you want to delete the customer {0}?", user.FullName), "Delete Customer") != DialogResult.Yes)
                return false;
            user.Status = Status.Deleted;
            user.Save();
            return true;
        }

        /// <summary>
        /// Fills in the recipient (when one address is sent to) and the subject of an e-mail made
        /// from a template (the template's e-mail subject, else its name, as the server settings
        /// shape it) and lets the user confirm them. False when the user cancels.
        /// </summary>
        public static bool GetEmailDetails(PmsForm owner, bool multi, string to, TemplateType type, double templateId, ref EmailDetails details)
        {
            if (!multi)
                details.To = to;
            if (String.IsNullOrEmpty(details.Subject))
            {
                MetaAttribute customName = MetaAttribute.Get(templateId, MetaCategory.TemplateBlob.ToString(), "TemplateCustomName");
                string subject = customName != null && !String.IsNullOrEmpty(customName.StringValue)
                    ? customName.StringValue
                    : Template.Get(templateId).Name;
                details.Subject = Session.State.Server.GenerateEmailSubject(String.IsNullOrEmpty(subject) ? type.ToString() : subject);
            }
            return ChooseEmail.ShowDialog(owner, ref details, multi) == DialogResult.OK;
        }
    }
}

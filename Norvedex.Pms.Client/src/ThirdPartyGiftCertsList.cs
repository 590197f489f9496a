/*
 * ShowPopup opens an edit scope on the collection before the list form exists and closes it
 * according to the form's result: ApplyEdit and Save on OK, CancelEdit otherwise. Inside the list,
 * adding, editing and deleting all change the collection directly and then rebuild the list box
 * from it. Each issuer is edited in the nested IssuerEdit dialog, which validates the name and
 * writes the name and format into the issuer on its own OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The third-party gift certificate issuers: each with its name and how its certificates are
    /// identified (certificate number, or order number and certificate number). Issuers are added,
    /// edited and deleted (unless in use) in the given collection, which is saved when the list
    /// closes with OK and left as it was on Cancel.
    /// </summary>
    public class ThirdPartyGiftCertsList : PmsForm
    {
        private readonly ThirdPartyGiftCertificateCollection _issuers;
        private readonly ListBox listIssuers;

        private ThirdPartyGiftCertsList(ThirdPartyGiftCertificateCollection issuers)
        {
            _issuers = issuers;
            DialogLayout layout = new DialogLayout(this, "Third-Party Gift Certificates", delegate { Save(_issuers); });
            // DisplayMember makes the list show each issuer's Name property.
            listIssuers = layout.Add("Issuers:", new ListBox { Width = 260, Height = 160, DisplayMember = "Name" });
            listIssuers.DoubleClick += delegate { EditIssuer(); };
            FlowLayoutPanel buttons = layout.Add(null, new FlowLayoutPanel { AutoSize = true, Margin = new Padding(0) });
            XButton btnAdd = new XButton { Text = "Add...", AutoSize = true }, btnEdit = new XButton { Text = "Edit...", AutoSize = true }, btnDelete = new XButton { Text = "Delete", AutoSize = true };
            btnAdd.Click += delegate
            {
                // A new issuer is added to the collection before its dialog opens and removed
                // again unless that dialog returns OK, so cancelling an add leaves no empty issuer
                // behind.
                ThirdPartyGiftCertificate issuer = _issuers.AddNew(Session.State.Token);
                if (IssuerEdit.Show(this, issuer, true) != DialogResult.OK)
                    _issuers.Remove(issuer);
                RefreshList();
            };
            btnEdit.Click += delegate { EditIssuer(); };
            btnDelete.Click += delegate { DeleteIssuer(); };
            buttons.Controls.AddRange(new Control[] { btnAdd, btnEdit, btnDelete });
            RefreshList();
        }

        private void RefreshList()
        {
            // Rebuilt from scratch after every change, so the list never holds a removed issuer or
            // a stale name.
            listIssuers.Items.Clear();
            foreach (MetaAttribute issuer in _issuers)
                listIssuers.Items.Add(issuer);
        }

        private void EditIssuer()
        {
            ThirdPartyGiftCertificate issuer = listIssuers.SelectedItem as ThirdPartyGiftCertificate;
            // No selection, or an item that is not a ThirdPartyGiftCertificate, does nothing.
            if (issuer == null) return;
            // The result is not checked because IssuerEdit changes the issuer only on its OK; the
            // list is refreshed either way so a new name shows.
            IssuerEdit.Show(this, issuer, false);
            RefreshList();
        }

        private void DeleteIssuer()
        {
            ThirdPartyGiftCertificate issuer = listIssuers.SelectedItem as ThirdPartyGiftCertificate;
            if (issuer == null) return;
            // A new issuer is not looked up for use, while any other issuer that is in use gets an
            // error instead of the confirmation.
            string inUse = issuer.IsNew ? null : issuer.GetIsInUseMessage();
            if (!String.IsNullOrEmpty(inUse))
            {
                ShowError("Delete", inUse);
                return;
            }
            if (ShowDefaultDeleteConfirmation("issuer") == DialogResult.Yes)
            {
                // Removal only changes the collection; it reaches storage when the list closes
                // with OK and the collection is saved.
                _issuers.Remove(issuer);
                RefreshList();
            }
        }

        /// <summary>Edits the issuers; on OK the collection is saved.</summary>
        public static void ShowPopup(ThirdPartyGiftCertificateCollection issuers, Control owner)
        {
            issuers.BeginEdit();
            using (ThirdPartyGiftCertsList form = new ThirdPartyGiftCertsList(issuers))
            {
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    issuers.ApplyEdit();
                    issuers.Save();
                }
                else
                {
                    issuers.CancelEdit();
                }
            }
        }

        /// <summary>One issuer's name and certificate ID format.</summary>
        private class IssuerEdit : PmsForm
        {
            private readonly ThirdPartyGiftCertificate _issuer;
            private readonly XTextBox txtName;
            private readonly XComboBox ddlFormat;

            private IssuerEdit(ThirdPartyGiftCertificate issuer, bool isNew)
            {
                _issuer = issuer;
                DialogLayout layout = new DialogLayout(this, GenerateFormTitle(isNew, "Gift Certificate Issuer", issuer.Name), btnOK_Click);
                txtName = layout.AddText("Name:", issuer.Name);
                ddlFormat = layout.AddList("Certificates identified by:", new object[] { "Certificate number", "Order number and certificate number" },
                    null);
                // Any format other than OrderNumAndCertNum shows as the first entry, so saving
                // such an issuer stores CertNum.
                ddlFormat.SelectedIndex = issuer.IdFormat == GiftCertIdFormat.OrderNumAndCertNum ? 1 : 0;
            }

            private void btnOK_Click(object sender, EventArgs e)
            {
                // An empty or blank name keeps the dialog open, and the stored name is trimmed.
                if (CheckForError(txtName.Text.Trim().Length == 0, Messages.NameRequired))
                    return;
                _issuer.Name = txtName.Text.Trim();
                // Index 1 maps to OrderNumAndCertNum; anything else, including no selection, maps
                // to CertNum.
                _issuer.IdFormat = ddlFormat.SelectedIndex == 1 ? GiftCertIdFormat.OrderNumAndCertNum : GiftCertIdFormat.CertNum;
                Save(_issuer);
            }

            public static DialogResult Show(IWin32Window owner, ThirdPartyGiftCertificate issuer, bool isNew)
            {
                using (IssuerEdit form = new IssuerEdit(issuer, isNew))
                {
                    return form.ShowDialog(owner);
                }
            }
        }
    }
}

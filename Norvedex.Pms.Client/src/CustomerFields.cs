/*
 * Edits two lists of custom definitions, text fields and check boxes, in one dialog built by
 * DialogLayout, each list bound to its own enumerator type. ShowPopup opens it with the customer
 * types, and a derived dialog can pass other types, a title and an owner through the protected
 * constructor. OK saves both lists.
 */
using System;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The custom text fields and check boxes of customers (or, in InvoiceFields, of
    /// reservations): their names, order and whether they are in use. Saved on OK.
    /// </summary>
    public class CustomerFields : PmsForm
    {
        private readonly CustomFieldListEdit _fields, _checkboxes;

        protected CustomerFields(string title, string owner, EnumeratorType fieldType, EnumeratorType checkboxType)
        {
            DialogLayout layout = new DialogLayout(this, title, btnOK_Click);
            _fields = layout.Add(null, new CustomFieldListEdit());
            // Each list is added to the layout first and then initialized with its enumerator
            // type, its captions and the owner name.
            _fields.Initialize(fieldType, "Fields", "Field", owner);
            _checkboxes = layout.Add(null, new CustomFieldListEdit());
            _checkboxes.Initialize(checkboxType, "Check boxes", "Checkbox", owner);
        }

        private CustomerFields() : this("Customer Fields", "Customer", EnumeratorType.CustomUserFieldType, EnumeratorType.CustomUserBooleanType)
        {
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Nothing here sets DialogResult to None, so DialogLayout lets the dialog close with
            // OK after this handler; the fields list is saved before the check boxes.
            BeginLongGuiOperation(delegate
            {
                _fields.Save();
                _checkboxes.Save();
            });
        }

        public static void ShowPopup(Control owner)
        {
            using (CustomerFields form = new CustomerFields())
            {
                form.ShowDialog(owner);
            }
        }
    }
}

/*
 * Opens the shared custom-field editor of CustomerFields for reservations, passing the reservation
 * text-field and check-box enumerator types.
 */
using System.Windows.Forms;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The custom text fields and check boxes of reservations.
    /// </summary>
    public class InvoiceFields : CustomerFields
    {
        private InvoiceFields() : base("Reservation Fields", "Reservation", EnumeratorType.CustomInvoiceFieldType, EnumeratorType.CustomInvoiceBooleanType)
        {
        }

        /// <summary>
        /// Declared with new, so this hides the base ShowPopup and opens the reservation variant
        /// instead.
        /// </summary>
        public new static void ShowPopup(Control owner)
        {
            using (InvoiceFields form = new InvoiceFields())
            {
                form.ShowDialog(owner);
            }
        }
    }
}

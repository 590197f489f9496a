using System;
using System.Windows.Forms;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Dialog box that allows the user to update affected reservations when
    /// they change tax settings.
    /// </summary>
    public partial class TaxUpdateDialog : PmsForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaxUpdateDialog"/> class.
        /// </summary>
        public TaxUpdateDialog()
        {
            InitializeComponent();

            // The date is set to today with the time part dropped, so a dialog opened at 15:30
            // starts at today's midnight.
            dtUpdateDate.Value = DateTime.Now.Date;
            // Checking one option up front means one of the three always holds, so the final else
            // is UpdateSome.
            rbRecalculateSome.Checked = true;
        }

        /// <summary>
        /// The result returned by this form's dialog.
        /// </summary>
        public enum Result
        {
            UpdateSome, UpdateAll, UpdateNone
        }

        /// <summary>
        /// Static function for showing the update form.
        /// </summary>
        /// <param name="type">Type of tax that was modified.</param>
        /// <param name="name">Name of the tax that was modified.</param>
        /// <param name="updateDate">Out param: The date from which to update taxes.</param>
        /// <param name="owner">Owner of the TaxUpdateForm.</param>
        public static Result ShowTaxUpdateDialog(string type, string name, out DateTime? updateDate, Control owner)
        {
            updateDate = null;
            // The wait cursor is reset only after the dialog is disposed; an exception in between
            // leaves it on the owner.
            owner.Cursor = Cursors.WaitCursor;

            Result result;
            using (TaxUpdateDialog dlg = new TaxUpdateDialog())
            {
                // lblheader1's designer text has {0} and {1} placeholders, filled here with the
                // tax type and name; a brace added to that text would make string.Format throw.
                dlg.lblheader1.Text = string.Format(dlg.lblheader1.Text, type, name);
                DialogResult dlgresult = dlg.ShowDialog(owner);

                // Closing the dialog any other way than OK counts as no recalculation, whatever
                // option was checked.
                if (dlgresult != DialogResult.OK || dlg.rbRecalculateNone.Checked)
                {
                    result = Result.UpdateNone;
                }
                else if (dlg.rbRecalculateAll.Checked)
                {
                    result = Result.UpdateAll;
                }
                else
                {
                    result = Result.UpdateSome;
                    // Only this branch sets updateDate; for UpdateAll and UpdateNone it stays
                    // null.
                    updateDate = dlg.dtUpdateDate.Value;
                }
            }

            owner.Cursor = Cursors.Default;
            return result;
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.Business.Settings;
using Norvedex.Pms.UI.Win;


namespace Norvedex.Pms.Client
{
    public partial class PaymentAccountList : PmsForm
    {
        // Fields
        PaymentAccountCollection _accounts;
        PaymentAccountBase.PaymentAccountType _type;
        /// <summary>
        /// The default value is Ascending, which decides the first toggle's result.
        /// </summary>
        ListSortDirection _magicSortDirection;
        
        /// <summary>
        /// Resolves to the class name, "PaymentAccountList", and is used as the log context for
        /// this form.
        /// </summary>
        private static readonly string LogContext = MethodBase.GetCurrentMethod().DeclaringType.Name;

        /// <summary>
        /// Gets the selected account.
        /// </summary>
        /// <value>The selected account.</value>
        PaymentAccountBase SelectedAccount
        {
            // Null when nothing is selected or when the bound item is not a PaymentAccountBase.
            get { return gridAccounts.SelectedRows.Count > 0 ? gridAccounts.SelectedRows[0].DataBoundItem as PaymentAccountBase : null; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentAccountList"/> class.
        /// </summary>
        public PaymentAccountList()
        {
            InitializeComponent();
            gridAccounts.User = Session.UserSettings;
            gridAccounts.ParentForm = Name;

            LoadFormPositions("PaymentAccountListPositions", Session.UserSettings);
            SearchReset();
        }

        /// <summary>
        /// Reset search controls
        /// </summary>
        void SearchReset()
        {
            btnClear.Enabled = false;
            txtSearch.Text = null;
        }

        /// <summary>
        /// Adds the bindings.
        /// </summary>
        void AddBindings(string userName)
        {
            gridAccounts.DataSource = _accounts;
            // Delete is enabled only while exactly one row is selected.
            toolbarAddEdDel.DataBindings.Add("DeleteEnabled", gridAccounts, "HasSingleSelectedRow");
            gridAccounts.ContextMenuStrip = toolbarAddEdDel.DerivedContextMenuStrip;

            if (_type == PaymentAccountBase.PaymentAccountType.CreditCard)
            {
                // Same one-time rule as the form title. A null userName leaves the name part
                // empty.
                lblCardFor.Text = string.Format(lblCardFor.Text, userName);

                colAccountType.Visible = true;
                colPurchaser.Visible
                    = colAccountName.Visible
                    = colFrom.Visible
                    = colTo.Visible
                    = colBalance.Visible = false;
            }
            else if (_type == PaymentAccountBase.PaymentAccountType.GiftCertificate || _type == PaymentAccountBase.PaymentAccountType.PrePaid)
            {
                tblCards.Controls.Remove(lblCardFor);
                tblControls.Controls.Remove(toolbarAddEdDel);
                // With the toolbar removed, its fixed 70-pixel column shrinks to 1 so the search
                // panel can take the width. Gift certificate and pre-paid lists offer no delete.
                tblControls.ColumnStyles[2] = new ColumnStyle(SizeType.Absolute, 1);
                colAccountType.Visible
                    = colAccountName.Visible = false;

                colPurchaser.Visible
                    = colFrom.Visible
                    = colTo.Visible
                    = colBalance.Visible = true;

                // Pre-paid overrides the gift certificate setup: name shown, From, To and expiry
                // hidden.
                if (_type == PaymentAccountBase.PaymentAccountType.PrePaid)
                {
                    colAccountName.Visible = true;
                    colFrom.Visible = colTo.Visible = colExpDate.Visible = false;
                }
            }
        }

        /// <summary>
        /// Formats the appropriate columns for the gift certificate list.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellFormattingEventArgs"/> instance containing the event data.</param>
        void GridCardsCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            using (Log.PushContext(LogContext))
            {
                try
                {
                    // Formatting can be raised for indexes outside the row range, such as -1 for
                    // headers, and those are ignored.
                    if (e == null || e.RowIndex >= gridAccounts.Rows.Count || e.RowIndex < 0)
                        return;

                    CreditCardAccount creditCard = gridAccounts.Rows[e.RowIndex].DataBoundItem as CreditCardAccount;
                    if (creditCard != null && e.ColumnIndex == colAccountType.Index)
                    {
                        e.Value = CreditCardAccount.CreditCardNames[creditCard.CardType];
                    }
                    GiftCertificateAccount giftCertificate = gridAccounts.Rows[e.RowIndex].DataBoundItem as GiftCertificateAccount;
                    if (giftCertificate != null)
                    {
                        if (e.ColumnIndex == colTo.Index)
                        {
                            e.Value = giftCertificate.To;
                        }
                        else if (e.ColumnIndex == colFrom.Index)
                        {
                            e.Value = giftCertificate.From;
                        }
                        else if (e.ColumnIndex == colBalance.Index)
                        {
                            e.Value = giftCertificate.Balance;
                        }
                    }

                    PrePaidAccount prepaidAccount = gridAccounts.Rows[e.RowIndex].DataBoundItem as PrePaidAccount;
                    if (prepaidAccount != null && e.ColumnIndex == colBalance.Index)
                    {
                        e.Value = prepaidAccount.Balance;
                    }
                }
                catch (IndexOutOfRangeException ioore)
                {
                    string row = "";
                    if (e != null)
                    {
                        row = e.RowIndex.ToString();
                    }
                    Log.Warn(string.Format("Attempt to display invalid row {0} in {1}", row, LogContext), ioore);
                }
            }
        }

        /// <summary>
        /// When the delete button is clicked
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void ToolbarAddEdDelDeleteClick(object sender, EventArgs e)
        {
            DeleteEntityFromGrid<PaymentAccountBase>(gridAccounts, colAccountID.Name, _accounts, GetTitle(_type));
        }

        /// <summary>
        /// When the cancel button is clicked
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void BtnCancelClick(object sender, EventArgs e)
        {
            // Same rule as OK: with focus in the search box, the search runs and the dialog stays
            // open.
            if (txtSearch.Focused)
            {
                FindNow();
                return;
            }

            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// When the OK button is clicked
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void BtnOKClick(object sender, EventArgs e)
        {
            // While the search box has focus, this button runs the search instead of closing the
            // dialog.
            if (txtSearch.Focused)
            {
                FindNow();
                return;
            }

            if (!gridAccounts.HasSingleSelectedRow)
            {
                string entityType = GetTitle(_type);
                // The title is lower-cased inside the sentence, for example "You have not selected
                // a credit card."
                MessageBox.Show(this, "You have not selected a " + entityType.ToLower() + ".", entityType + " Not Selected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Setting None keeps the modal dialog open so a row can still be picked.
                DialogResult = DialogResult.None;
                return;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Shows the Credit Card List.
        /// </summary>
        /// <param name="creditCards">The credit cards.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="selectedAccount">The selected account.</param>
        /// <returns></returns>
        public static DialogResult ShowList<T>(PaymentAccountCollection creditCards, Control owner, out T selectedAccount) where T : PaymentAccountBase
        {
            return ShowList<T>(null, creditCards, owner, out selectedAccount);
        }

        /// <summary>
        /// Shows the list of accounts of type T; userName fills the credit card caption.
        /// selectedAccount is null unless the list closes with OK.
        /// </summary>
        public static DialogResult ShowList<T>(string userName, PaymentAccountCollection accounts, Control owner, out T selectedAccount) where T : PaymentAccountBase
        {
            using (PaymentAccountList list = new PaymentAccountList())
            {
                // _accounts and _type must be set before AddBindings, which binds the grid and
                // chooses columns from them.
                list._accounts = accounts;
                list._type = DetermineType(typeof(T));
                // The designer text holds a {0} placeholder that is filled only once. Formatting
                // it a second time would find no placeholder.
                list.Text = string.Format(list.Text, GetTitle(list._type));
                list.AddBindings(userName);
                DialogResult result = list.ShowDialog(owner);
                // The result is null unless the dialog closed with OK, and also when the selected
                // item is not a T.
                selectedAccount = result == DialogResult.OK ? list.SelectedAccount as T : null;
                return result;
            }
        }

        /// <summary>
        /// Determines the type of the given account type
        /// </summary>
        /// <param name="t">The t.</param>
        /// <returns></returns>
        public static PaymentAccountBase.PaymentAccountType DetermineType(Type t)
        {
            // Only the exact types are matched. A subclass of one of these throws like any other
            // type.
            if (t == typeof(CreditCardAccount))
            {
                return PaymentAccountBase.PaymentAccountType.CreditCard;
            }
            if (t == typeof(GiftCertificateAccount))
            {
                return PaymentAccountBase.PaymentAccountType.GiftCertificate;
            }
            if (t == typeof(PrePaidAccount))
            {
                return PaymentAccountBase.PaymentAccountType.PrePaid;
            }
            throw new ArgumentException("The payment account type specified is not supported", "t");
        }

        /// <summary>
        /// Gets the title of the list so that the dialog has the right title
        /// and headers.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static string GetTitle(PaymentAccountBase.PaymentAccountType type)
        {
            switch (type)
            {
                case PaymentAccountBase.PaymentAccountType.CreditCard:
                    return "Credit Card";

                case PaymentAccountBase.PaymentAccountType.GiftCertificate:
                    return "Gift Certificate";

                case PaymentAccountBase.PaymentAccountType.PrePaid:
                    return "Pre-Paid Account";

                default:
                    // Unknown enum values throw, and this also stops ShowList before the dialog is
                    // built.
                    throw new ArgumentException("The payment account type specified is not supported", "type");
            }
        }

        void GridAccountsColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Sorting acts only on a collection wrapped in a BindingSource. Any other data source
            // makes the header click do nothing.
            BindingSource dataSource = gridAccounts.DataSource as BindingSource;
            if (dataSource == null)
            {
                return;
            }
            PaymentAccountCollection collection = dataSource.DataSource as PaymentAccountCollection;
            DataGridViewColumn clickedColumn = gridAccounts.Columns[e.ColumnIndex];

            gridAccounts.SuspendLayout();
            if (collection != null && clickedColumn != null)
            {
                // The assignment inside the argument flips the stored direction before the sort
                // uses it. The field starts as Ascending, so the first header click sorts
                // descending. One direction is shared by all columns, so clicking a new column
                // continues the alternation instead of starting over.
                collection.MagicSort(clickedColumn.DataPropertyName,
                                     _magicSortDirection = _magicSortDirection == ListSortDirection.Ascending
                                                               ? ListSortDirection.Descending
                                                               : ListSortDirection.Ascending);
                this.colAccountNum.HeaderCell.SortGlyphDirection = _magicSortDirection == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;

                // btnClear is enabled only while a search has matched, so the filter is run again
                // over the re-ordered rows.
                if (btnClear.Enabled)
                {
                    FindNow();
                }

                gridAccounts.Refresh();
            }
            // Pairs with the SuspendLayout above and runs whether or not a sort happened.
            gridAccounts.ResumeLayout();
        }

        #region Search
        /// <summary>
        /// Searches the Credit Card List.
        /// </summary>
        void FindNow()
        {
            // An empty search behaves like Clear and also resets the text.
            if (string.IsNullOrEmpty(txtSearch.Text))
            {
                Clear(true);
            }
            else
            {
                // The trimmed text is written back so the box shows what was searched. Text made
                // only of spaces, tabs or line breaks trims to empty, which every non-empty cell
                // contains, so every row with text stays visible.
                txtSearch.Text = txtSearch.Text.Trim(new char[] { ' ', '\t', '\r', '\n' });
                int iMatches = SearchRows();
                if (iMatches == 0)
                {
                    // The search text was not found anywhere in the
                    // rows currently in the grid before the search was executed,
                    // so this means that the search text was not found, so
                    // restore all rows to visible.
                    foreach (DataGridViewRow r in gridAccounts.Rows)
                    {
                        r.Visible = true;
                    }

                    ShowError("Search Not Found", string.Format("String '{0}' not found in list.", txtSearch.Text));
                    // The text is kept so it can be corrected. Rows were already made visible
                    // above.
                    Clear(false);
                }
                else
                {
                    // Found it!
                    btnClear.Enabled = true;
                }
            }

            gridAccounts.ResumeLayout();
        }

        /// <summary>
        /// Find the text given in the search box and show the rows at the top of the list
        /// </summary>
        int SearchRows()
        {
            // Balance, expiry and last-used columns are left out, so their text is never searched.
            var allColumnsToSearch = new List<DataGridViewTextBoxColumn>(new[]
                                                    {
                                                        colAccountID,
                                                        colAccountType,
                                                        colAccountName,
                                                        colAccountNum,
                                                        colPurchaser,
                                                        colFrom,
                                                        colTo,
                                                    });
            int iMatches = 0;
            
            // Hiding a row while it is the currency manager's current position throws, so binding
            // is suspended for the whole pass and resumed once every row's visibility is set.
            CurrencyManager cm = (System.Windows.Forms.CurrencyManager)this.BindingContext[gridAccounts.DataSource];
            cm.SuspendBinding();

            // Perform for each row
            foreach (DataGridViewRow dgvr in gridAccounts.Rows)
            {
                // Every row starts hidden and is shown again by its first matching cell. When
                // nothing matches, FindNow has to undo this.
                dgvr.Visible = false;

                // Perform for all cells
                foreach (DataGridViewTextBoxColumn dgvc in allColumnsToSearch)
                {
                    // Only visible columns are searched, so the hidden ID column and whatever
                    // AddBindings hid for this account type never match.
                    if (dgvc.Visible)
                    {
                        DataGridViewCell dataGridViewCell = dgvr.Cells[dgvc.Name];
                        string textData = (string)dataGridViewCell.FormattedValue;

                        // The match is a case-insensitive substring test. iMatches counts matching
                        // cells, not rows, so a row matching in both name and purchaser adds 2.
                        // Callers only test it against zero.
                        if (! string.IsNullOrEmpty(textData) && textData.ToLowerInvariant().Contains(txtSearch.Text.ToLowerInvariant()))
                        {
                            iMatches++;
                            dgvr.Visible = true;
                        }
                    }
                }

            }

            cm.ResumeBinding();

            return iMatches;
        }

        /// <summary>
        /// Clear search results
        /// </summary>
        /// <param name="clearText">if set to <c>true</c> the search text is cleared.</param>
        void Clear(bool clearText)
        {
            btnClear.Enabled = false;
            if (clearText)
            {
                txtSearch.Text = "";
            }

            foreach (DataGridViewRow dgvr in gridAccounts.Rows)
            {
                dgvr.Visible = true;
            }
        }
        #endregion Search

        #region Events
        /// <summary>
        /// Find rows that match txtSearch.Text
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void BtnOKBtnFindNow(object sender, EventArgs e)
        {
            FindNow();
        }

        /// <summary>
        /// Restore the original grid data, showing all rows.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void BtnOKBtnClear(object sender, EventArgs e)
        {
            Clear(true);
        }

        /// <summary>
        /// When the reveal button is clicked on the credit card list
        /// it will pop up the reveal form
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void BtnRevealClick(object sender, EventArgs e)
        {
            // The cast relies on btnReveal being visible only when a single selected row holds a
            // CreditCardAccount with IsHapi set.
            CreditCardAccount c = (CreditCardAccount) gridAccounts.SelectedRows[0].DataBoundItem;
            CreditCardReveal.ShowDialog(this, c);
        }

        /// <summary>
        /// When the grid's selection changes, if the selected card
        /// is a HAPI one, show the button to reveal.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void GridAccountsSelectionChanged(object sender, EventArgs e)
        {
            // Hidden first so any selection other than one IsHapi credit card leaves Reveal
            // hidden.
            btnReveal.Visible = false;
            if (gridAccounts.HasSingleSelectedRow)
            {
                PaymentAccountBase accountBase = (PaymentAccountBase)gridAccounts.SelectedRows[0].DataBoundItem;
                btnReveal.Visible = (accountBase is CreditCardAccount && ((CreditCardAccount)accountBase).IsHapi);
            }
        }
        #endregion
    }
}

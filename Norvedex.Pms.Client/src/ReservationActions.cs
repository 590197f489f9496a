/*
 * A Windows Forms control that holds the invoice being edited and the helpers its host screen
 * supplies, and passes save and refresh requests on to subscribers through events. The host sets
 * the transaction manager and binding helper through write-only properties before it assigns
 * SelectedInvoice, which then raises the protected data-binding event for this class and its
 * subclasses. Assigning the invoice through InvoiceBridge skips that check and raises
 * RefreshLineItems instead. Subclasses call onSaveInvoice to ask subscribers to save.
 */
using System;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public class ReservationActions : UserControl, IInvoiceBridge
    {
        #region Members And Properties

        protected Invoice _invoice;
        protected BindingSource _invoiceWrapper;
        
        protected TransactionManager _transManager;
        internal ReservationEdit.InvoiceTransactionBindingHelper _bindHelp;

        protected UserCollectionROLite _autoCompleteUsers;

        protected InvoiceLockableForm _owner;

        #endregion

        public ReservationActions()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves _owner null; only this overload stores an owning
        /// form.
        /// </summary>
        public ReservationActions(InvoiceLockableForm owner)
        {
            _owner = owner;
        }

        #region IInvoiceBridge implementation

        public Invoice InvoiceBridge
        {
            get 
            {
                return _invoice;
            }
            set
            {
                _invoice = value; 
                // Every assignment raises the refresh, even when the value is null or the same
                // invoice.
                RefreshInvoiceItems(); 
            }
        }

        #endregion

        internal TransactionManager TransactionManager
        {
            set { _transManager = value; }
        }

        internal ReservationEdit.InvoiceTransactionBindingHelper BindingHelper
        {
            set { _bindHelp = value; }
        }

        internal PaymentAccountBase.PaymentAccountType? RetailSaleType { get; set; }
        
        internal BindingSource InvoiceWrapper
        {
            set { _invoiceWrapper = value; }
        }

        internal UserCollectionROLite AutoCompleteUsers
        {
            set { _autoCompleteUsers = value; }
        }

        internal Invoice SelectedInvoice
        {
            get { return _invoice; }
            set
            {
                // Both helpers are checked before _invoice changes, so a failed assignment logs,
                // throws MissingFieldException and keeps the previous invoice.
                if (_transManager == null || _bindHelp == null)
                {
                    Log.Error("Missing TransactionManager/BindingHelper on LineItemsActions, Reservation Edit Screen");
                    throw new MissingFieldException(" TransactionManager and BindHelper needs to be specified before the SelectedInvoice");
                }
                _invoice = value;
                if (onDataBindings != null)
                {
                    onDataBindings();
                }
            }
        }

        #region Events


  
        public AddEditDeletePanel Toolbar { get; protected set; }

        protected PmsDataGridView GridView { get; set; }

        public bool EditEnabled
        {
            // Reads the grid that a subclass assigns, so GridView must be set before this is read.
            get { return GridView.HasSingleSelectedRow; }
        }

        public delegate void ExecuteAction();
        public delegate void ExecuteConditional(bool condition);


        /// <summary>
        /// Raised only by the SelectedInvoice setter, not by InvoiceBridge.
        /// </summary>
        protected event ExecuteAction onDataBindings;
        public event ExecuteConditional SaveInvoice;
        public event ExecuteAction RefreshLineItems;


        protected virtual void onSaveInvoice()
        {
            if (SaveInvoice != null)
            {
                // The flag is always false here; what it means is left to the handlers.
                SaveInvoice(false);
            }
        }

        public virtual void RefreshInvoiceItems()
        {
            if (RefreshLineItems != null)
            {
                RefreshLineItems();
            }
        }

        #endregion
    }
}

using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;

using System.ComponentModel;
using Norvedex.Common;
using Norvedex.Common.UI;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;
using Norvedex.Pms.Client.ReportManagement.Controls;
using Norvedex.Common.Data;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Norvedex.Pms.Client
{
    public partial class ReservationEdit : InvoiceLockableForm
    {
        #region Controls

        private IContainer components;
        private XPanel panLeft;
        private XPanel panRight;
        private PmsTemplateButtonBase btnEmail;
        private PmsTemplateButtonBase btnPrint;
        private XButton btnSave;
        private XButton btnCancel;

        private XGroupBox grpAdditionalInfo;
        private XTableLayoutPanel tblAdditional2;
        private PmsDataGridView gridCorrespondence;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCorrID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCorrDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCorrType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCorrDetails;
        private XLabel lblInternalNotes;
        private XLabel lblGuestNotes;
        private AddEditDeletePanel toolbarCorrespondence;
        private XLabel lblCorres;
        private ReservationCustomFields customFields;
        private XTextBox txtGuestNotes;
        private XTextBox txtInternalNotes;

        private XTableLayoutPanel tblAdditional;

        private XLabel lblConfirmNum;
        private XLabel lblGroupName;
        private XLabel lblStatus;
        private XLabel lblTakenBy;

        private XTextBox txtStatus;
        private XTextBox txtConfirmNum;
        private XTextBox txtGroupName;
        private XComboBox ddlSource;
        private XComboBox ddlReason;

        private XGroupBox grpTransactions;
        private XGroupBox grpPrimaryGuest;
        private XGroupBox grpReservationInfo;
        private XTableLayoutPanel tblReservationInfo;

        private XLabel lblArrival;
        private XDateTimePicker dateArrival;
        private XDateTimePicker dateDeparture;

        private XLabel lblDeparture;
        private XTextBox txtArrivalTime;
        private XTextBox txtDepartureTime;

        private XTableLayoutPanel tblNumAdults;
        private XLabel lblAdultsLabel;
        private XTableLayoutPanel tblNumKids;
        private XLabel lblKidsLabel;

        private XTableLayoutPanel tblPrimaryGuest;


        private AutocompleteNamePanel autoComplete;
        private XLabel lblFindExisting;

        private XLabel lblAddressLabel;
        private XLabel lblPhoneLabel;
        private XLabel lblEmailLabel;
        private XLabel lblCompanyLabel;

        private XLabel lblAddress;
        private XLabel lblPhone;
        private XLabel lblEmail;
        private XLabel lblCompany;

        private XSplitButton btnActions;
        private XTableLayoutPanel tblBalance;

        private XTableLayoutPanel tblPayments;
        private XLabel lblPaymentsLabel;
        private XLabel lblPayments;
        private XLabel lblBalanceLabel;
        private XLabel lblBalance;

        private XLinkLabel linkReason;
        private XLinkLabel linkSource;

        private XTableLayoutPanel tblDateOfSale;
        private XLabel lblDateOfSale;
        private XDateTimePicker dateOfSale;
        private XContextMenuStrip menuActions;
        private Norvedex.Common.UI.Win.XBindableToolStripMenuItem btnCheckIn;
        private Norvedex.Common.UI.Win.XBindableToolStripMenuItem btnCheckOut;
        private Norvedex.Common.UI.Win.XBindableToolStripMenuItem btnChangeDates;
        private Norvedex.Common.UI.Win.XBindableToolStripMenuItem btnCancelRes;
        private Norvedex.Common.UI.Win.XBindableToolStripMenuItem btnDeleteRes;
        private XLabel lblKids;
        private XLabel lblAdults;
        private XTableLayoutPanel tblPaymentsTop;
        private DateRangeController dateRangeController;
        private XComboBox ddlTakenBy;
        private PaymentsAddEditDeletePanel toolbarPayments;
        private PmsToolbar toolBarCapture;
        private Norvedex.Common.UI.Win.XToolStripButton btnPaymentAction;
        private Label lblCreatedOn;
        private Norvedex.Common.UI.Win.XBindableToolStripMenuItem btnWaitlistRes;
        private XGroupBox grpLineItems;
        private XLinkLabel linkGroupLabel;
        private Label lblAvFunds;
        private Label lblFunds;
        private Button btnApplyFunds;
        private System.Windows.Forms.ToolStripMenuItem btnGroupReservation;
        private System.Windows.Forms.TreeView treePayments;

        #endregion

        #region Fields

        //* Holder for setting up transaction grid bindings....
        private InvoiceTransactionBindingHelper _bindHelp;

        //* For passing ito the managers
        private readonly BindingSource _invoiceWrapper;

        /// <summary>
        ///		Current invoice, assumes user already has rights to view invoice
        /// </summary>
        private Invoice _invoice;

        ///<summary>
        ///	Cached user defined sources
        ///</summary>
        private readonly MetaAttributeCollection _sources;
        ///<summary>
        ///	Cached user defined reasons
        ///</summary>
        private readonly MetaAttributeCollection _reasons;

        private TransactionManager _transManager;
        private TransactionCollection _displayTransactions;

        //* Used to cache user source for auto complete textBox
        private UserCollectionROLite _autoCompleteUsers;

        //* Used in order to refresh payment accounts on Add group res.
        private PaymentAccountCollection _accountsCache;

        private readonly MetaAttributeCollection _settings;

        //* Used to track changes made only to payments
        private bool _bookingpaymentchanges;

        //*Group can be added more than once to the reservation
        private bool _groupadded;

        //*Controls hidden for an existing guest, gets to be a long list of them
        private readonly List<Control> _showHideGuest;

        //*Controls hidden for an existing invoice
        private readonly List<Control> _showHideInvoiceType;

        //*Menu items disabled for new reservation
        private readonly List<System.Windows.Forms.ToolStripMenuItem> _hideActions;

        //*One stop shopping for adding, editing and removing line items
        private ReservationActions _lineItems;

        //*Toolbar for managing Line items in reservation
        private AddEditDeletePanel _toolbarLineItems;

        //*Are we editing an existing or creating a new Res/Invoice
        private bool _isAdd;

        //* Used for default printing... 
        private InvoiceReportManager _printManager;

        //* Used for emailing... 
        private InvoiceReportManager _emailManager;

        //* Used after saving a reservation, but before closing res screen
        private PaymentAccountBase.PaymentAccountType? _retailSaleType;

        //* Used for User swiped card in the middle of saving a new reservation
        private bool _prepareforPayment;

        //* Used after new reservation
        private IButtonControl _buttoncontrol;

        //*Used to save line item description before the payment description for posting.
        private readonly Dictionary<double, string> _shortTransaction;

        private static bool _splitIntoGroup;
        
        #endregion Fields

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

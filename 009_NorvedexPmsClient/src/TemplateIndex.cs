using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class TemplateIndex : PmsUserControl, IDesktopScreen
    {
        public ClientFormLock? LockType
        {
            // The screen always asks for the Retrieve lock type, whatever the user opens from it.
            get { return ClientFormLock.Retrieve; }
        }

        /// <summary>
        /// Maps each link label to the template types its manager shows. The keys are the
        /// designer's label instances, so a label renamed or recreated in the designer must also be
        /// re-registered here.
        /// </summary>
        readonly Dictionary<Common.UI.Win.XLinkLabel,TemplateType[]> _linkToTemplateTypeMap = new Dictionary<Common.UI.Win.XLinkLabel, TemplateType[]>();
        
        public TemplateIndex()
        {
            // The designer fields are null until InitializeComponent runs, so the map entries
            // below have to come after it.
            InitializeComponent();

            _linkToTemplateTypeMap[linkHousekeeping] = new[] {TemplateType.Housekeeping};

            // One Reservations link covers all reservation-status report types.
            _linkToTemplateTypeMap[linkReservations] = new[]
                                              {
                                                  TemplateType.Inhouse,
                                                  TemplateType.Arrival,
                                                  TemplateType.Departure,
                                                  TemplateType.NoShow,
                                                  TemplateType.Block,
                                                  TemplateType.WaitList,
                                                  TemplateType.NotInhouse
                                              };

                _linkToTemplateTypeMap[linkOccupancy] = new[] {TemplateType.RoomQueue};

                _linkToTemplateTypeMap[linkPayments] = new[]
                                             {
                                                 TemplateType.BalanceDue,
                                                 TemplateType.Credit,
                                                 TemplateType.NoCheckoutScheduled
                                             };

                _linkToTemplateTypeMap[linkGiftCertificates] = new[]
                                                    {
                                                        TemplateType.GiftCertificateIssued,
                                                        TemplateType.GiftCertificateSold,
                                                        TemplateType.GiftCertificateRedeemed
                                                    };

                // Revenue covers every daily, monthly, year-to-date and flash variant, detail
                // forms included.
                _linkToTemplateTypeMap[linkRevenue] = new[]
                                                  {
                                                      TemplateType.Departmental,
                                                      TemplateType.Daily,
                                                      TemplateType.Monthly,
                                                      TemplateType.YearToDate, 
                                                      TemplateType.Flash,
                                                      TemplateType.DailyDetail, 
                                                      TemplateType.MonthlyDetail,
                                                      TemplateType.YearToDateDetail,
                                                      TemplateType.DailyFlash, 
                                                      TemplateType.DailyMonthToDate, 

                                                  };

                _linkToTemplateTypeMap[linkTaxes] = new[] {TemplateType.Taxes};

                _linkToTemplateTypeMap[linkSummary] = new[] { TemplateType.DailySummary, TemplateType.MonthlySummary };

                _linkToTemplateTypeMap[linkComparison] = new[] { TemplateType.Comparison };

                _linkToTemplateTypeMap[linkBEConfirmation] = new[] { TemplateType.BEConfirmation };

                _linkToTemplateTypeMap[linkBEItinerary] = new[] { TemplateType.BEItinerary };

                // The reservation "Blank Email" link, named linkReservationEmail, maps to
                // ReservationCustomEmail.
                _linkToTemplateTypeMap[linkReservationEmail] = new[] { TemplateType.ReservationCustomEmail };

                //	Reservation Documents
                _linkToTemplateTypeMap[linkCancellation] = new[] { TemplateType.Cancellation };
                _linkToTemplateTypeMap[linkConfirmation] = new[] { TemplateType.Confirmation };
                // The Folio link opens both Invoice and Folio templates in one manager.
                _linkToTemplateTypeMap[linkInvoice] = new[] { TemplateType.Invoice, TemplateType.Folio }; //maps to two since it applies to both Invoice and Folio
                _linkToTemplateTypeMap[linkGiftCertificate] = new[] { TemplateType.GiftCertificate };
                _linkToTemplateTypeMap[linkRegistration] = new[] { TemplateType.Registration };
                _linkToTemplateTypeMap[linkSchedReminder] = new[] { TemplateType.ReservationReminderScheduled};
                _linkToTemplateTypeMap[linkSchedFollowup] = new[] { TemplateType.ReservationFollowupScheduled};
                // The reservation "Miscellaneous Letters" link uses GuestLetter, which is a
                // different type from the customer one below that uses CustomerLetter.
                _linkToTemplateTypeMap[linkReservationMisc] = new[] { TemplateType.GuestLetter};
                
                //	Customer Documents
                _linkToTemplateTypeMap[linkGuestLetters] = new[] { TemplateType.CustomerCustomEmail};
                _linkToTemplateTypeMap[linkCustomerDetails] = new[] { TemplateType.CustomerDetails};
                _linkToTemplateTypeMap[linkEnvelope] = new[] { TemplateType.Envelope};
                _linkToTemplateTypeMap[linkScheduled] = new[] { TemplateType.CustomerOccasionReminderScheduled};
                _linkToTemplateTypeMap[linkCustomerMisc] = new[] { TemplateType.CustomerLetter};

                // The Discount link covers both Discount and BEDiscount templates.
                _linkToTemplateTypeMap[xLinkDiscount] = new[] { TemplateType.Discount, TemplateType.BEDiscount}; //maps to two since it applies to both Discount codes
                // The Accounts Receivable & Payable link lists receivable and payable templates
                // together.
                _linkToTemplateTypeMap[xLinkAccReceivable] = new[] { TemplateType.AccReceivable, TemplateType.AccPayable }; //maps to two since it applies to both acc receivable and acc payable

        }

        /// <summary>
        /// Does nothing when deactivated because the screen holds no state; each manager dialog is
        /// modal and is closed before the user can leave.
        /// </summary>
        public void HandleDeactivate()
        {
        }

        public void FocusDefaultControl()
        {
            // Housekeeping is the first row of the report group, so keyboard focus starts there.
            linkHousekeeping.Focus();
        }

        private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Every link wired to LinkClicked must have an entry here, because the indexer throws
            // KeyNotFoundException for a label that was never added in the constructor.
            TemplateType[] templateTypes = _linkToTemplateTypeMap[(Common.UI.Win.XLinkLabel)sender];
            // An empty array is the marker for a link whose types are not defined; it shows an
            // error rather than opening the manager with nothing to list.
            if (templateTypes.Length == 0)
            {
                ((Desktop)ParentForm).ShowError(Messages.ApplicationName, Messages.FeatureNotSupportedYet);
                return;
            }
            // The designer text doubles the ampersand so the label shows one literal "&" and no
            // mnemonic, so "Accounts Receivable && Payable" becomes "Accounts Receivable &
            // Payable" for the dialog title.
            new ManageTemplates().ShowDialog(((Common.UI.Win.XLinkLabel)sender).Text.Replace("&&", "&"), templateTypes);
        }
    }
}

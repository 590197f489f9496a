/*
 * Shows a white screen of template links in four groups: reports, reservation documents, booking
 * engine documents and customer documents. The constructor fills a map from each link label to the
 * template types it stands for. The designer wires every link's LinkClicked to one shared handler.
 * That handler looks up the clicked label and opens a ManageTemplates dialog titled with the link
 * text for those types. InitializeComponent must run before the map is filled, because the labels
 * used as keys are created there.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class TemplateIndex : PmsUserControl, IDesktopScreen
    {
        /// <summary>
        /// The getter returns ClientFormLock.Retrieve on every read and has no other logic.
        /// </summary>
        public ClientFormLock? LockType
        {
            get { return ClientFormLock.Retrieve; }
        }

        /// <summary>
        /// Keyed by label instance. Every label the designer wires to LinkClicked needs an entry
        /// here, or the handler's indexer throws KeyNotFoundException. The 27 wired labels
        /// currently match the 27 entries.
        /// </summary>
        readonly Dictionary<Common.UI.Win.XLinkLabel,TemplateType[]> _linkToTemplateTypeMap = new Dictionary<Common.UI.Win.XLinkLabel, TemplateType[]>();
        
        public TemplateIndex()
        {
            // The link fields stay null until this call, and a null key would make the dictionary
            // indexer throw ArgumentNullException.
            InitializeComponent();

            _linkToTemplateTypeMap[linkHousekeeping] = new[] {TemplateType.Report_Housekeeping_HK};

            _linkToTemplateTypeMap[linkReservations] = new[]
                                              {
                                                  TemplateType.Report_Rez_ByArrivalStatus,
                                                  TemplateType.Report_Rez_ByPaymentStatus,
                                                  TemplateType.Report_Rez_ByBookingDateSum,
                                                  TemplateType.Report_Rez_ByBookingDateDetail,
                                                  TemplateType.Report_Rez_Group,
                                                  TemplateType.Report_Rez_Balance,
                                                  TemplateType.Report_Rez_Forecast
                                              };

                // Only a few links map to a single type; the report links group several related
                // report types under one dialog.
                _linkToTemplateTypeMap[linkOccupancy] = new[] {TemplateType.Report_Occupancy_Occupancy};

                _linkToTemplateTypeMap[linkPayments] = new[]
                                             {
                                                 TemplateType.Report_Payments_Summary,
                                                 TemplateType.Report_Payments_Detail,
                                                 TemplateType.Report_Payments_DepositsUsed
                                             };

                _linkToTemplateTypeMap[linkGiftCertificates] = new[]
                                                    {
                                                        TemplateType.Report_GC_HouseGC,
                                                        TemplateType.Report_GC_ThirdPartyGC,
                                                        TemplateType.Report_GC_PrePaid
                                                    };

                _linkToTemplateTypeMap[linkRevenue] = new[]
                                                  {
                                                      TemplateType.Report_Revenue_ByAccount,
                                                      TemplateType.Report_Revenue_ByDate,
                                                      TemplateType.Report_Revenue_ByRoom,
                                                      TemplateType.Report_Revenue_ByRateType, 
                                                      TemplateType.Report_Revenue_BySource,
                                                      TemplateType.Report_Revenue_ByReason, 
                                                      TemplateType.Report_Revenue_ByTakenBy,
                                                      TemplateType.Report_Revenue_ByBookingAgent,
                                                      TemplateType.Report_Revenue_ByItem, 
                                                      TemplateType.Report_Revenue_ByPackage, 

                                                  };

                _linkToTemplateTypeMap[linkTaxes] = new[] {TemplateType.Report_Taxes_Tax};

                _linkToTemplateTypeMap[linkSummary] = new[] { TemplateType.Report_Summary_DailySummary, TemplateType.Report_Summary_Summary };

                _linkToTemplateTypeMap[linkComparison] = new[] { TemplateType.Report_Comparison_ByUnit };

                _linkToTemplateTypeMap[linkBEConfirmation] = new[] { TemplateType.BE_RezReceipt };

                _linkToTemplateTypeMap[linkBEItinerary] = new[] { TemplateType.BE_Itinerary };

                // linkReservationEmail is the "Blank Email" row in the reservation group. It maps
                // to a different type from the customer group's "Blank Email" link below.
                _linkToTemplateTypeMap[linkReservationEmail] = new[] { TemplateType.Document_ReservationBlankEmail };

                //	Reservation Documents
                _linkToTemplateTypeMap[linkCancellation] = new[] { TemplateType.Document_Cancellation };
                _linkToTemplateTypeMap[linkConfirmation] = new[] { TemplateType.Document_Confirmation };
                _linkToTemplateTypeMap[linkInvoice] = new[] { TemplateType.Document_GroupFolio, TemplateType.Document_Folio }; //maps to two since it applies to both Invoice and Folio
                _linkToTemplateTypeMap[linkGiftCertificate] = new[] { TemplateType.Document_GiftCertificate };
                _linkToTemplateTypeMap[linkRegistration] = new[] { TemplateType.Document_RegistrationCard };
                _linkToTemplateTypeMap[linkSchedReminder] = new[] { TemplateType.Document_ReservSchdledReminder};
                _linkToTemplateTypeMap[linkSchedFollowup] = new[] { TemplateType.Document_ReservSchdledFollowUp};
                _linkToTemplateTypeMap[linkReservationMisc] = new[] { TemplateType.Document_ReservMiscellaneous};
                
                //	Customer Documents
                _linkToTemplateTypeMap[linkGuestLetters] = new[] { TemplateType.Document_BlankEmail};
                _linkToTemplateTypeMap[linkCustomerDetails] = new[] { TemplateType.Document_CustomerDetail};
                _linkToTemplateTypeMap[linkEnvelope] = new[] { TemplateType.Document_Envelope};
                _linkToTemplateTypeMap[linkScheduled] = new[] { TemplateType.Document_CustomerScheduled};
                _linkToTemplateTypeMap[linkCustomerMisc] = new[] { TemplateType.Document_CustMiscellaneous};

                _linkToTemplateTypeMap[xLinkDiscount] = new[] { TemplateType.Report_Disc_DiscountDetail, TemplateType.Report_Disc_DiscountSummary}; //maps to two since it applies to both Discount codes
                _linkToTemplateTypeMap[xLinkAccReceivable] = new[] { TemplateType.Report_AccReceivable_AR, TemplateType.Report_AccReceivable_AP }; //maps to two since it applies to both acc receivable and acc payable

        }

        /// <summary>
        /// Does nothing on deactivation; the only state kept is the map, which is built once in the
        /// constructor.
        /// </summary>
        public void HandleDeactivate()
        {
        }

        public void FocusDefaultControl()
        {
            // Housekeeping sits in row 0 of the report table, which the outer layout places in the
            // top-left cell, so focus starts at the first link there.
            linkHousekeeping.Focus();
        }

        private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The cast holds because this handler is only attached to XLinkLabel instances. A
            // label missing from the map throws here rather than falling to the empty-array
            // branch.
            TemplateType[] templateTypes = _linkToTemplateTypeMap[(Common.UI.Win.XLinkLabel)sender];
            // An entry holding an empty array shows a not-supported error instead of opening the
            // dialog. ParentForm is cast to Desktop, so this relies on the control being hosted in
            // that form.
            if (templateTypes.Length == 0)
            {
                ((Desktop)ParentForm).ShowError(Messages.ApplicationName, Messages.FeatureNotSupportedYet);
                return;
            }
            // WinForms label text uses "&&" to show a literal ampersand. It is unescaped for the
            // dialog title, so "Accounts Receivable && Payable" becomes "Accounts Receivable &
            // Payable". Each click creates a new dialog and shows it modally.
            new ManageTemplates().ShowDialog(((Common.UI.Win.XLinkLabel)sender).Text.Replace("&&", "&"), templateTypes);
        }
    }
}

/*
 * A desktop screen built as a user control that lays out the management index: a status area and
 * several grouped settings sections. Its fields hold the controls for these. Status rows pair a
 * caption label with a current-value label, then a comment label or a switch link. Settings
 * sections are group boxes holding table layouts of panels, each panel declared with one link
 * label. As an IDesktopScreen it takes deactivate calls, and its Dispose override releases the
 * component container before the base control's own cleanup.
 */
using System.Drawing;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using System.ComponentModel;

namespace Norvedex.Pms.Client
{
    public partial class ManagementIndex : PmsUserControl, IDesktopScreen
    {
        private const string contactAlririx = "(contact Northwind Lodging support at 800-555-0100)";
        /// <summary>
        /// Container for non-visual components; it is disposed only when Dispose runs with
        /// disposing true, and may be null, which is why Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private XTableLayoutPanel tblLayout;
        private XTableLayoutPanel tblLayoutLeft;
        private XTableLayoutPanel tblLayoutRight;
        /// <summary>
        /// Heads the status column; the panels below it each group one status row of caption,
        /// current value and a comment or switch link.
        /// </summary>
        private XLabel lblTopStatus;
        private XPanel panPmsStatus;
        private XLabel lblPmsStatusLabel;
        private XLabel lblPmsStatusCurrent;
        private XLabel lblPmsStatusComment;
        private XPanel panBEStatus;
        private XLabel lblBEStatusLabel;
        private XLabel lblBEStatusCurrent;
        private XLinkLabel linkBEStatusSwitch;
        private XPanel panEvdaRiaStatus;
        private XLabel lblEvdaRiaStatusLabel;
        private XLabel lblEvdaRiaStatusCurrent;
        private XLabel lblEvdaRiaStatusComment;
        private XPanel panSyncStatus;
        private XLabel lblSyncStatusLabel;
        private XLabel lblSyncStatusCurrent;
        private XLinkLabel linkSyncStatusSwitch;
        private XPanel panUpdateStatus;
        private XLinkLabel linkAutoUpdatesSwitch;
        private XLabel lblUpdatesStatusCurrent;
        private XLabel lblAutoUpdates;
        /// <summary>
        /// Each group box below wraps a table layout, and the panels declared after it are paired
        /// with one link label apiece for a settings entry.
        /// </summary>
        private XGroupBox grpRequiredPropertySettings;
        private XTableLayoutPanel tblRequiredPropertySettings;
        private XPanel panPropertyInfo;
        private XLinkLabel linkPropertyInformation;
        private XPanel panRevenueAccounts;
        private XLinkLabel linkRevenueAccounts;
        private XPanel panTaxes;
        private XLinkLabel linkTaxPlans;
        private XPanel panRateTypes;
        private XLinkLabel linkRateTypes;
        private XPanel panRoomTypes;
        private XLinkLabel linkRoomTypes;
        private XPanel panRooms;
        private XLinkLabel linkRooms;
        private XPanel panBaseRates;
        private XLinkLabel linkBaseRates;
        private XPanel panRateMatrix;
        private XLinkLabel linkRateMatrix;
        private XPanel panEmail;
        private XLinkLabel linkEmail;
        private XPanel panPaymentsDeposits;
        private XLinkLabel linkPaymentsDeposits;
        private XGroupBox grpOptionalPropertySettings;
        private XTableLayoutPanel tblOptionalPropertySettings;
        private XPanel panHouseGc;
        private XLinkLabel linkHouseGc;
        private XPanel panThirdPartyGc;
        private XLinkLabel linkThirdParty;
        private XPanel panSources;
        private XLinkLabel linkSources;
        private XPanel panReasons;
        private XLinkLabel linkReasons;
        private XPanel panExtras;
        private XLinkLabel linkExtras;
        private XPanel panPackages;
        private XLinkLabel linkPackages;
        private XPanel panRoomAmenities;
        private XLinkLabel linkRoomAmenities;
        /// <summary>
        /// Online reservation section; its three panel and link pairs mirror the BE and EvdaRia
        /// names used in the status rows above.
        /// </summary>
        private XGroupBox grpOnlineReservationSettings;
        private XTableLayoutPanel tblOnlineReservationSettings;
        private XPanel panCommonSettings;
        private XLinkLabel linkCommonSettings;
        private XPanel panBESettings;
        private XLinkLabel linkBESettings;
        private XPanel panEvdaRiaSettings;
        private XLinkLabel linkEvdaRiaSettings;
        private XGroupBox grpPaymentAndAccouting;
        private XTableLayoutPanel tblPaymentAndAccouting;
        private XPanel panCreditCardProcessing;
        private XLinkLabel linkCreditCardProcessing;
        private XPanel panQuickbooksSynch;
        private XLinkLabel linkQuickbooksSynch;
        private XPanel panQuickBooksExport;
        private XLinkLabel linkQuickBooksExport;
        private XGroupBox grpListsAndFields;
        private XTableLayoutPanel tblListsAndFields;
        private XPanel panOccasions;
        private XLinkLabel linkOccasions;
        private XPanel panInterests;
        private XLinkLabel linkInterests;
        private XPanel panCustomerFields;
        private XLinkLabel linkCustomerFields;
        private XPanel panReservationFields;
        private XLinkLabel linkReservationFields;
        private XGroupBox grpAdditionalSettings;
        private XTableLayoutPanel tblAdditionalSettings;
        private XPanel panStartupOptions;
        private XLinkLabel linkStartupOptions;
        private XPanel panUsers;
        private XLinkLabel linkUsers;
        private XPanel panListsAndOccMap;
        private XLinkLabel linkListsAndOccMap;
        private XPanel panReports;
        private XLinkLabel linkReports;
        private XPanel xPanel1;
        private XPanel PanelGeneral;
        private XLinkLabel linkCustomColors;
        private XPanel xPanel2;
        private XLinkLabel xLinkDisocunts;
        #region IDesktopScreen Members

        /// <summary>
        /// Required by IDesktopScreen; the body is empty, so a deactivate call leaves every control
        /// and status value on this screen unchanged.
        /// </summary>
        public void HandleDeactivate() {
        }
        #endregion

        /// <summary>
        /// Standard control disposal pattern: disposing is true for an explicit Dispose call and
        /// false during finalization, when managed objects must not be touched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Both tests are needed: the container is skipped during finalization, and a null
            // container would throw here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Called on both paths and last, so the base control always frees its own handle and
            // child controls after this class's resources are gone.
            base.Dispose(disposing);
        }
    }
}

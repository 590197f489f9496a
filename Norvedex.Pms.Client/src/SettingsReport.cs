/*
 * A modal dialog for report-related server settings. ShowPopup refreshes the settings, builds the
 * dialog, calls AddBindings to copy the current Session.State.Server values into the controls,
 * then shows it. Nothing is written back until OK is clicked. At that point btnOK_Click copies
 * every control into Session.State.Server, and also stores the timeout as a server-settings meta
 * attribute. Cancel discards the edits, because no control writes to the session on its own.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Common.Reporting;
using Norvedex.Common.UI;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public partial class SettingsReport : PmsForm
    {
        /// <summary>
        /// Keys are seconds, in ascending order. cbTimeout is not sorted, so list positions 0–5
        /// follow this array, and the index thresholds in AddBindings depend on that order.
        /// </summary>
        private static readonly TimeRate[] timeconverter = new TimeRate[]
        {
            new TimeRate(30, "30 seconds"), 
            new TimeRate(60, "1 minute"), 
            new TimeRate(120, "2 minutes"), 
            new TimeRate(180, "3 minutes"), 
            new TimeRate(300, "5 minutes"), 
            new TimeRate(600, "10 minutes"), 
        };

        public SettingsReport()
        {
            InitializeComponent();
            LoadFormPositions(nameof(SettingsReport), Session.UserSettings);

            // The items must be present before AddBindings assigns cbTimeout.SelectedIndex; on an
            // empty list that assignment would throw.
            cbTimeout.Items.AddRange(timeconverter);
        }

        void AddBindings()
        {
            cbOccupancy.Checked = Session.State.Server.RepSettingUseOutOfService;
            ddlChangeSheets.SelectedItem = Session.State.Server.RepSettingChangeSheets.ToString();
            // If the stored value matches none of the three, no button is checked. btnOK_Click
            // then leaves the stored sort order unchanged.
            if (Session.State.Server.RepSettingSortRoomsBy == RoomSortBy.RoomName)
            {
                rbRoomName.Checked = true;
            }
            else if (Session.State.Server.RepSettingSortRoomsBy == RoomSortBy.RoomAbbreviation)
            {
                rbRoomAbbreviation.Checked = true;
            }
            else if (Session.State.Server.RepSettingSortRoomsBy == RoomSortBy.RoomType)
            {
                rbRoomType.Checked = true;
            }
            
            if (Session.State.Server.EvdaRiaPaymentOnCheckOut)
            {
                rbDeparture.Checked = true;

            }
            else
            {
                rbArrival.Checked = true;
            }

            // The combo is Sorted, and these names are already alphabetical, so indices 0, 1 and 2
            // stay Maximized, Minimized and Normal. Both the switch below and the one in
            // btnOK_Click rely on those positions.
            cbReportWdState.Items.AddRange(new[] {"Maximized", "Minimized", "Normal"});
            switch (Session.State.Server.ReportWindowState)
            {
                case ReportUtils.WdWindowState.wdWindowStateMaximize:
                    cbReportWdState.SelectedIndex = 0;
                    break;
                case ReportUtils.WdWindowState.wdWindowStateMinimize:
                    cbReportWdState.SelectedIndex = 1;
                    break;
                case ReportUtils.WdWindowState.wdWindowStateNormal:
                    cbReportWdState.SelectedIndex = 2;
                    break;
            }

            // Rounds the stored value up to the nearest listed timeout. For example, 90 seconds
            // selects index 2 ("2 minutes"), and anything above 300, such as 450, selects "10
            // minutes".
            if (Session.State.Server.NorvedexReportTimeout <= 30)
            {
                cbTimeout.SelectedIndex = 0;
            }
            else if (Session.State.Server.NorvedexReportTimeout <= 60)
            {
                cbTimeout.SelectedIndex = 1;
            }
            else if (Session.State.Server.NorvedexReportTimeout <= 120)
            {
                cbTimeout.SelectedIndex = 2;
            }
            else if (Session.State.Server.NorvedexReportTimeout <= 180)
            {
                cbTimeout.SelectedIndex = 3;
            }
            else if (Session.State.Server.NorvedexReportTimeout <= 300)
            {
                cbTimeout.SelectedIndex = 4;
            }
            else
            {
                cbTimeout.SelectedIndex = 5;
            }
        }

        

        /// <summary>
        /// btnOk has DialogResult.OK, so the dialog closes after this handler returns.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Session.State.Server.RepSettingUseOutOfService = cbOccupancy.Checked;
            Session.State.Server.RepSettingChangeSheets = Convert.ToInt32(ddlChangeSheets.SelectedItem);
            if (rbRoomName.Checked)
            {
                Session.State.Server.RepSettingSortRoomsBy = RoomSortBy.RoomName;
            }
            else if (rbRoomAbbreviation.Checked)
            {
                Session.State.Server.RepSettingSortRoomsBy = RoomSortBy.RoomAbbreviation;
            }
            else if (rbRoomType.Checked)
            {
                Session.State.Server.RepSettingSortRoomsBy = RoomSortBy.RoomType;
            }
            if (rbDeparture.Checked)
            {
                Session.State.Server.EvdaRiaPaymentOnCheckOut = true;
            }
            else
            {
                Session.State.Server.EvdaRiaPaymentOnCheckOut = false;
            }

            // The default branch covers index 0 and also -1, so no selection saves Maximize.
            switch (cbReportWdState.SelectedIndex)
            {
                case 2:
                    Session.State.Server.ReportWindowState = ReportUtils.WdWindowState.wdWindowStateNormal;
                    break;
                case 1:
                    Session.State.Server.ReportWindowState = ReportUtils.WdWindowState.wdWindowStateMinimize;
                    break;
                default:
                    Session.State.Server.ReportWindowState = ReportUtils.WdWindowState.wdWindowStateMaximize;
                    break;
            }

            // The cast assumes an item is selected; AddBindings always selects one of the six.
            Session.State.Server.NorvedexReportTimeout = ((TimeRate)cbTimeout.SelectedItem).Key;
            MetaAttribute.SetOrCreate(Session.State.Token,
                MetaCategory.ServerSettings, "NorvedexReportTimeout",
                ((TimeRate) cbTimeout.SelectedItem).Key);
        }

        public static void ShowPopup(Control owner)
        {
            // The wait cursor covers the settings refresh and dialog construction, and it is reset
            // only after the modal dialog closes.
            owner.Cursor = Cursors.WaitCursor;
            // update for missing settings
            DbHelper.CreateOrUpdatePmsSettings(Session.State.Token, false);

            using (var dlg = new SettingsReport())
            {
                // Bindings run before ShowDialog so the controls show current values when the
                // dialog opens. They run only once, because AddBindings appends the window-state
                // items each time it is called.
                dlg.AddBindings();
                dlg.ShowDialog(owner);
            }
            owner.Cursor = Cursors.Default;
        }
    }
}

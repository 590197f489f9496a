/*
 * A dialog that marks the selected rooms Out of Service, or opens them again, over a date range,
 * with an optional reason. The constructor fills the room filter with every room keyed by its ID,
 * sets both dates to today, limits the pickers to the server's matrix date range, and ties the
 * reason box to the Mark choice. On OK the work runs through BeginLongOperation: the dates are
 * bounded, an out-of-service manager is created for that span, the chosen rooms are marked, and
 * the result is saved.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	public partial class ManageOutOfService : LockablePmsForm
	{
		public ManageOutOfService()
		{
			InitializeComponent();

            RoomCollection rooms = RoomCollection.Get(Session.State.Token);
            Dictionary<double, string> roomItems = new Dictionary<double, string>();
            foreach (Room room in rooms)
            {
                // IDs are stored as double because btnOk_Click reads the selection back with
                // GetSelectedKeys<double>, and the two types must match.
                roomItems.Add((double)room.ID, room.Name);
            }

            filterRooms.SetFilters<double>(roomItems);
            filterRooms.Text = "";

            DateTime today = DateTime.Now.Date;
            this.dateFilter.StartDate = this.dateFilter.EndDate = today;
            this.dateFilter.SetDateRange(Session.State.Server.MinDateInMatrixes, Session.State.Server.MaxDateInMatrixes);

            // The reason group is enabled only while Mark is checked, and OnPropertyChanged
            // updates it as soon as the radio button changes.
            grpLabel.DataBindings.Add("Enabled", rbMark, "Checked", false, DataSourceUpdateMode.OnPropertyChanged);
		}

        private void btnOk_Click(object sender, EventArgs e)
        {
            BeginLongOperation((ThreadStart) delegate
            {
                // The picked dates are combined with the server's matrix limits, and the same span
                // goes to both the manager and Mark.
                DateTime startDate = CollectionHelper.Max(this.dateFilter.StartDate, Session.State.Server.MinDateInMatrixes);
                DateTime endDate = CollectionHelper.Min(this.dateFilter.EndDate, Session.State.Server.MaxDateInMatrixes);
                var oosManager = ClientBusinessProcess.CreateOutOfServiceManager(Session.State.Token, startDate, endDate);
                try
                {
                    var oosStatus = this.rbMark.Checked ? OutOfServiceStatus.OutOfService : OutOfServiceStatus.Open;
                    string note = txtLabel.Text;
                    // An empty reason is sent as null, not as an empty string.
                    if (note == "")
                    {
                        note = null;
                    }
                    oosManager.Mark(this.filterRooms.GetSelectedKeys<double>(), startDate, endDate, oosStatus, note);
                    oosManager.Save();
                }
                finally
                {
                    // The manager is disposed even when Mark or Save throws.
                    if (oosManager != null)
                    {
                        oosManager.Dispose();
                    }
                }
            });
        }
	}
}

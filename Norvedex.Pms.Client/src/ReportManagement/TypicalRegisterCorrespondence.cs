/*
 * Records a correspondence activity against an invoice or a user. Each method adds a new activity
 * to the entity's Correspondence using the session token. It links the activity to the entity by
 * ID and table name, stamps it with the active user, the event type and the subject as its name,
 * then saves the entity and returns the same instance.
 */
using System.Windows.Forms;

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client.ReportManagement
{
	public class TypicalRegisterCorrespondence
    {
        # region Booking Cycle Methods

        public Invoice InvoiceProc(Invoice inv, Activity.ActivityEvent type, string subject)
        {
            var activity = inv.Correspondence.AddNew(Session.State.Token);
            activity.ReferenceID = inv.ID;
            activity.ReferenceTableName = EntityTypeMap.GetTableNameByEntityType(typeof(Invoice));
            activity.UserID = Session.ActiveUser.ID;
            activity.Event = type;
            activity.Name = subject;
            // Save runs only after every activity field has been filled.
            inv.Save();
            return inv;
        }

		public User CustomerProc(User user, Activity.ActivityEvent type, string subject)
		{
			var activity = user.Correspondence.AddNew(Session.State.Token);
			activity.ReferenceID = user.ID;
			activity.ReferenceTableName = EntityTypeMap.GetTableNameByEntityType(typeof(User));
			activity.UserID = Session.ActiveUser.ID;
			activity.Event = type;
			activity.Name = subject;
			user.Save();
			return user;
		}

        # endregion
    }
}

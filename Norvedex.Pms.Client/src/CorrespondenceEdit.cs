/*
 * Builds a correspondence dialog on DialogLayout, fills its fields from an Activity, and copies
 * them back into that activity only when OK closes it. The add path wraps the owner's collection
 * in BeginEdit, creates the activity there with its reference, author and time preset, then
 * applies or cancels the edit depending on the dialog result. The edit path shows the dialog on an
 * existing activity without that wrapping.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Adds or edits a correspondence entry (call, e-mail, letter …) of a reservation or customer:
    /// its kind, date, subject and notes. The entry belongs to the owner's correspondence
    /// collection and is saved with the owner.
    /// </summary>
    public class CorrespondenceEdit : PmsForm
    {
        private readonly Activity _activity;
        private readonly XComboBox ddlEvent;
        private readonly DateTimePicker dtDate;
        private readonly XTextBox txtName, txtNotes;

        private CorrespondenceEdit(Activity activity, bool isAdd)
        {
            _activity = activity;
            DialogLayout layout = new DialogLayout(this, GenerateFormTitle(isAdd, Messages.Correspondence, activity.Name), btnOK_Click);
            // AddList takes object[], so the event values are boxed into a new array.
            object[] events = Array.ConvertAll(Activity.CorrespondenceEvents, delegate(Activity.ActivityEvent ev) { return (object)ev; });
            ddlEvent = layout.AddList("Type:", events, isAdd ? events[0] : (object)activity.Event);
            // DateTime.MinValue marks a date that was never set, and such an entry opens on today.
            dtDate = layout.Add("Date:", new DateTimePicker { Format = DateTimePickerFormat.Short, Value = activity.EventDate == DateTime.MinValue ? DateTime.Today : activity.EventDate });
            txtName = layout.AddText("Subject:", activity.Name);
            txtNotes = layout.Add("Notes:", new XTextBox { Multiline = true, Height = 80, ScrollBars = ScrollBars.Vertical, Text = activity.Notes ?? "" });
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Nothing is written to the activity while no type is chosen, because this check runs
            // before any assignment.
            if (CheckForError(ddlEvent.SelectedItem == null, "Please choose the type of correspondence."))
                return;
            _activity.Event = (Activity.ActivityEvent)ddlEvent.SelectedItem;
            // Keeps the stored time of day when the day is unchanged. An entry added at 14:32 on 5
            // March stays at 14:32 if left on 5 March, but becomes 6 March 00:00 when moved to the
            // 6th.
            _activity.EventDate = dtDate.Value.Date == _activity.EventDate.Date ? _activity.EventDate : dtDate.Value.Date;
            _activity.Name = txtName.Text.Trim();
            _activity.Notes = txtNotes.Text;
            Save(_activity);
        }

        private static DialogResult Show(Activity activity, bool isAdd, Control owner)
        {
            using (CorrespondenceEdit form = new CorrespondenceEdit(activity, isAdd))
            {
                return form.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Adds an entry about the referenced record (e.g. the invoice), written by the active
        /// user now; it is dropped again when the user cancels.
        /// </summary>
        public static DialogResult ShowCorrespondenceAdd(ActivityCollection correspondence, double referenceId, Type referenceType, Control owner)
        {
            // BeginEdit comes before AddNew so that CancelEdit, which runs on any result other
            // than OK, also removes the new entry.
            correspondence.BeginEdit();
            Activity activity = correspondence.AddNew(Session.State.Token);
            activity.ReferenceID = referenceId;
            activity.ReferenceTableName = EntityTypeMap.GetTableNameByEntityType(referenceType);
            activity.UserID = Session.ActiveUser.ID;
            activity.EventDate = DateTime.Now;
            DialogResult result = Show(activity, true, owner);
            if (result == DialogResult.OK)
                correspondence.ApplyEdit();
            else
                correspondence.CancelEdit();
            return result;
        }

        public static DialogResult ShowCorrespondenceEdit(Activity activity, Control owner)
        {
            return Show(activity, false, owner);
        }
    }
}

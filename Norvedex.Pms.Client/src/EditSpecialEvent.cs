/*
 * Shows a DialogLayout dialog for one SpecialEvent, filled from its fields, with a button whose
 * background colour holds the chosen colour. On OK the handler checks the name and dates, then
 * writes every field back into the same object. Cancel leaves the event untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Edits a special event shown on the occupancy map: name, description, dates, whether it
    /// recurs every year, and its colour. The event is changed only on OK; the caller saves it.
    /// </summary>
    public class EditSpecialEvent : PmsForm
    {
        private readonly SpecialEvent _event;
        private readonly XTextBox txtName, txtDescription;
        private readonly DateTimePicker dtStart, dtEnd;
        private readonly XCheckBox chkRecurring, chkGradient;
        private readonly XButton btnColor;

        private EditSpecialEvent(SpecialEvent specialEvent)
        {
            _event = specialEvent;
            // An event with no name counts as new: its title says add, and both dates open on
            // today instead of its stored dates.
            bool isNew = String.IsNullOrEmpty(specialEvent.EventName);
            DialogLayout layout = new DialogLayout(this, GenerateFormTitle(isNew, "Special Event", specialEvent.EventName), btnOK_Click);
            txtName = layout.AddText("Name:", specialEvent.EventName);
            txtDescription = layout.Add("Description:", new XTextBox { Multiline = true, Height = 48, Text = specialEvent.Description ?? "" });
            dtStart = layout.Add("Start date:", new DateTimePicker { Format = DateTimePickerFormat.Short, Value = isNew ? DateTime.Today : specialEvent.StartDate });
            dtEnd = layout.Add("End date:", new DateTimePicker { Format = DateTimePickerFormat.Short, Value = isNew ? DateTime.Today : specialEvent.EndDate });
            chkRecurring = layout.Add(null, new XCheckBox { Text = "Every year", AutoSize = true, Checked = specialEvent.Recurring });
            // A stored colour of 0 is treated as unset and shown as LightSkyBlue, which OK then
            // stores in its place.
            btnColor = layout.Add("Color:", new XButton { Text = "Choose...", BackColor = Color.FromArgb(specialEvent.SelectedColor == 0 ? Color.LightSkyBlue.ToArgb() : specialEvent.SelectedColor) });
            btnColor.Click += btnColor_Click;
            chkGradient = layout.Add(null, new XCheckBox { Text = "Gradient", AutoSize = true, Checked = specialEvent.Gradient });
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            // The picker opens on the button's current colour, and cancelling it leaves that
            // colour as it was.
            using (ColorDialog dialog = new ColorDialog { Color = btnColor.BackColor })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    btnColor.BackColor = dialog.Color;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The checks short-circuit: the name is checked first, then the dates. A one-day event
            // with equal start and end passes.
            if (CheckForError(txtName.Text.Trim().Length == 0, Messages.NameRequired)
                || CheckForError(dtEnd.Value.Date < dtStart.Value.Date, Messages.InvalidDateRange))
                return;
            _event.EventName = txtName.Text.Trim();
            _event.Description = txtDescription.Text;
            // .Date drops any time part the pickers hold, so both bounds are stored at midnight.
            _event.StartDate = dtStart.Value.Date;
            _event.EndDate = dtEnd.Value.Date;
            _event.Recurring = chkRecurring.Checked;
            _event.SelectedColor = btnColor.BackColor.ToArgb();
            _event.Gradient = chkGradient.Checked;
        }

        /// <summary>
        /// The ref parameter is never reassigned; the dialog edits the passed object itself.
        /// </summary>
        public static DialogResult ShowSpecialEdit(Control owner, ref SpecialEvent specialEvent)
        {
            using (EditSpecialEvent form = new EditSpecialEvent(specialEvent))
            {
                return form.ShowDialog(owner);
            }
        }
    }
}

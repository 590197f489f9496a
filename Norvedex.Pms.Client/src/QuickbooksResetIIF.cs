using System;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Resets the exported dates of the QuickBooks (IIF) export. The export starts its date range
    /// where the last export, recorded in the activity log, ended; resetting deletes those records,
    /// so the next export may again cover any dates.
    /// </summary>
    public class QuickbooksResetIIF : PmsForm
    {
        private readonly ActivityCollection _exports;

        public QuickbooksResetIIF()
        {
            _exports = ActivityCollection.GetMostRecent(null, null, Activity.ActivityEvent.QuickBooksExport);
            DialogLayout layout = new DialogLayout(this, "Reset Exported Dates", btnOK_Click);
            layout.OkButton.Text = "&Reset";
            Activity last = _exports.Count > 0 ? _exports[_exports.Count - 1] : null;
            layout.Add(null, new XLabel { AutoSize = true, MaximumSize = new System.Drawing.Size(420, 0), Text = last == null
                ? "No export file has been created yet, so there are no exported dates to reset."
                : "The last export was made on " + last.CreationDate.ToString("g") + " for " + last.Notes + ". " + _exports.Count
                  + " export(s) are recorded. Resetting forgets them, so the next export is not limited to the dates after the last one; revenue exported before may be exported again." });
            layout.OkButton.Enabled = last != null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (ShowDefaultNoYesWarning("Reset Exported Dates", "Are you sure you want to reset the exported dates?") != DialogResult.Yes)
            {
                DialogResult = DialogResult.None;
                return;
            }
            while (_exports.Count > 0)
                _exports.Remove(_exports[0]);
            _exports.Save();
        }
    }
}

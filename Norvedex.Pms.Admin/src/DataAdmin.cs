/*
 * Builds a fixed-size dialog whose single-column layout stacks four tool links and a Close button
 * in the order they are added. AddTool turns each tool delegate into a link that asks for
 * confirmation when one is given, runs the delegate through LongOperation, and then logs and shows
 * the message the delegate returns. The rebuild and reorder tools go through
 * WithLongCommandTimeout, which raises the shared Db.Instance timeout around the call.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.Data;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Admin
{
  /// <summary>
  /// The data management tools: shrinking the database and compressing, rebuilding or reordering its largest
  /// table, EntityHistory, through DbHelper. The caller initializes the session first.
  /// </summary>
  public class DataAdmin : XForm
  {
    private XTableLayoutPanel tblLayout;

    public DataAdmin()
    {
      tblLayout = new XTableLayoutPanel { ColumnCount = 1, Dock = DockStyle.Fill, AutoSize = true };
      Controls.Add(tblLayout);
      Padding = new Padding(8, 5, 8, 9);
      ClientSize = new System.Drawing.Size(338, 180);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Data Management Tools";

      AddTool("Click here to shrink the database", null, () =>
      {
        DbHelper.ShrinkDatabase();
        return "Done shrinking database.";
      });
      AddTool("Click here to compress EntityHistory", "This may take a few hours. Do you want to continue?", () =>
      {
        // This tool does not go through WithLongCommandTimeout, so it runs at whatever command
        // timeout Db.Instance already has.
        DbHelper.CompressAllEntityHistoryForPaid(Db.SelectInteger("select top 1 PAID from Companies"), 1);
        return "Done compressing EntityHistory.";
      });
      AddTool("Click here to rebuild EntityHistory", "Please backup this database before continuing. After the backup, this process may take a few hours. Do you want to continue?", () =>
        WithLongCommandTimeout(paid => DbHelper.RebuildTableUsingFileSystem("EntityHistory", "Id", paid))
          ? "Successfully rebuilt EntityHistory." : "An error occurred when rebuilding EntityHistory. Look at the logs for details.");
      AddTool("Click here to reorder EntityHistory", "Please backup this database before continuing. After the backup, this process may take a few hours. Do you want to continue?", () =>
        WithLongCommandTimeout(DbHelper.ReorderEntityHistoryTableUsingFileSystem)
          ? "Successfully Reordered EntityHistory." : "An error occurred when Reordering EntityHistory. Look at the logs for details.");

      // DialogResult.OK closes the dialog when it is shown modally. As AcceptButton, this button
      // also answers the Enter key.
      XButton btnClose = new XButton { Text = "Close", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom, Margin = new Padding(3, 10, 3, 10) };
      tblLayout.Controls.Add(btnClose);
      AcceptButton = btnClose;
    }

    /// <summary>
    /// Adds a link that runs the tool in a long operation, after the confirmation when one is given, and shows
    /// the tool's result.
    /// </summary>
    private void AddTool(string text, string confirmation, System.Func<string> tool)
    {
      // LinkArea(0, 10) makes only the first ten characters clickable. That is "Click here" in
      // every text passed in.
      XLinkLabel link = new XLinkLabel { Text = text, AutoSize = true, Margin = new Padding(0, 4, 0, 4), LinkArea = new LinkArea(0, 10) };
      link.LinkClicked += (sender, e) =>
      {
        // With no confirmation the answer counts as OK. Any other answer, such as Cancel, is still
        // logged on the next line and then stops the tool.
        DialogResult answer = confirmation == null ? DialogResult.OK
          : MessageBox.Show(this, confirmation, Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        Log.InfoFormat("ADMIN: {0}: Post-confirmation. Result: {1}", text, answer);
        if (answer != DialogResult.OK)
          return;

        string result = null;
        // The constructor returns only after the worker has ended, so result is read only once the
        // tool has set it. If the tool throws, result stays null, LongOperation reports the error,
        // and no second message box appears.
        new LongOperation(this, () => result = tool(), true);
        if (result != null)
        {
          Log.InfoFormat("ADMIN: {0}", result);
          MessageBox.Show(this, result, Text);
        }
      };
      tblLayout.Controls.Add(link);
    }

    /// <summary>
    /// Runs a rebuild of the company's EntityHistory with the command timeout raised, and puts it back afterwards.
    /// </summary>
    private static bool WithLongCommandTimeout(System.Func<int, bool> rebuild)
    {
      int oldCommandTimeout = Db.Instance.CommandTimeout;
      // The value is 60 * 1000 = 60000. Db.Instance is shared, so every command run on it in the
      // meantime gets this timeout too.
      Db.Instance.CommandTimeout = 60 * 1000;
      try
      {
        // The PAID query runs inside the try, so it also runs with the raised timeout.
        return rebuild(Db.SelectInteger("select top 1 PAID from Companies"));
      }
      finally
      {
        // The earlier timeout comes back whether the rebuild returns true, returns false or
        // throws.
        Db.Instance.CommandTimeout = oldCommandTimeout;
      }
    }
  }
}

using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Common;

namespace Norvedex.Pms.Admin
{
  /// <summary>
  /// Runs a long action on a worker thread and returns once it has ended. Meanwhile the owner keeps painting
  /// and, when showWaitWindow is set, a "Please wait..." window stands over it. An exception from the action
  /// is logged and shown to the user.
  /// </summary>
  public class LongOperation
  {
    public LongOperation(Control owner, ThreadStart actionToPerform, bool showWaitWindow)
    {
      Exception failure = null;
      Form waitWindow = showWaitWindow ? CreateWaitWindow(owner.Text) : null;
      Thread worker = new Thread(() =>
      {
        try { actionToPerform(); }
        catch (Exception ex) { failure = ex; }
        finally
        {
          if (waitWindow != null)
            waitWindow.BeginInvoke(new MethodInvoker(waitWindow.Close));
        }
      });
      worker.IsBackground = true;

      Cursor previousCursor = owner.Cursor;
      owner.Cursor = Cursors.WaitCursor;
      try
      {
        if (waitWindow != null)
        {
          // The worker starts only once the window is shown, so that it can always close the window.
          waitWindow.Shown += (sender, e) => worker.Start();
          waitWindow.ShowDialog(owner);
          worker.Join();
          waitWindow.Dispose();
        }
        else
        {
          worker.Start();
          while (!worker.Join(100))
            Application.DoEvents();
        }
      }
      finally
      {
        owner.Cursor = previousCursor;
      }

      if (failure != null)
      {
        Log.Error("The long operation failed", failure);
        MessageBox.Show(owner, "The operation failed with the following exception: \n" + failure, owner.Text,
            MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }
    }

    private static Form CreateWaitWindow(string title)
    {
      Form window = new Form
      {
        Text = title,
        FormBorderStyle = FormBorderStyle.FixedDialog,
        ControlBox = false,
        ShowInTaskbar = false,
        StartPosition = FormStartPosition.CenterParent,
        ClientSize = new Size(260, 70)
      };
      window.Controls.Add(new Label { Text = "Please wait...", Location = new Point(12, 12), AutoSize = true });
      window.Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 36), Size = new Size(236, 18) });
      return window;
    }
  }
}

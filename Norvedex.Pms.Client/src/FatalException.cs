using System;
using System.Windows.Forms;

using Norvedex.Common;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// The client's last stop for exceptions: logs them and tells the user. A fatal one ends the
    /// client's run (the callers unregister and exit or relaunch afterwards); a non-fatal one only
    /// aborts the action that raised it.
    /// </summary>
    internal static class FatalException
    {
        public static void HandleFatalException(Exception e)
        {
            Log.Fatal("Unhandled exception, the client stops", e);
            Show(e, "{0} has met an error it cannot recover from and will close.{1}{1}{2}");
        }

        public static void HandleNonFatalException(Exception e)
        {
            Log.Error("Unexpected exception", e);
            Show(e, "{0} has met an unexpected error.{1}{1}{2}");
        }

        private static void Show(Exception e, string format)
        {
            MessageBox.Show(string.Format(format, Messages.ApplicationName, Environment.NewLine, e.Message),
                Messages.GenericErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

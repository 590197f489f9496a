using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// Runs a piece of work and returns when it is done. In the background the work runs on its own
    /// thread while a small "please wait" window keeps the owner from being used; otherwise it runs
    /// on the calling (GUI) thread under the wait cursor, so it may touch controls. Either way an
    /// exception thrown by the work is thrown again to the caller.
    /// </summary>
    public class LongOperation
    {
        /// <summary>
        /// Set when the user stopped waiting for abandonable work: it goes on running, and its result
        /// and any exception are dropped.
        /// </summary>
        internal bool Abandoned { get; private set; }

        public LongOperation(Control owner, ThreadStart action, bool inBackground)
            : this(owner, action, inBackground, "Please wait", "Working...")
        {
        }

        public LongOperation(Control owner, ThreadStart action, bool inBackground, string title, string message)
            : this(owner, action, inBackground, title, message, false)
        {
        }

        internal LongOperation(Control owner, ThreadStart action, bool inBackground, string title, string message, bool abandonable)
        {
            if (!inBackground)
            {
                Cursor cursor = owner == null ? Cursors.Default : owner.Cursor;
                if (owner != null) owner.Cursor = Cursors.WaitCursor;
                try
                {
                    action();
                }
                finally
                {
                    if (owner != null) owner.Cursor = cursor;
                }
                return;
            }

            Exception error = null;
            Thread worker = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            worker.IsBackground = true;
            worker.Start();

            using (WaitWindow window = new WaitWindow(worker, title, message, abandonable))
            {
                // A short job finishes before the window would even show.
                if (!worker.Join(200))
                    window.ShowDialog(owner == null ? null : owner.FindForm());
            }
            if (worker.IsAlive)
            {
                Abandoned = true;
                return;
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Closes itself when the worker ends; Cancel (when offered) stops the waiting.</summary>
        private class WaitWindow : Form
        {
            private readonly Thread _worker;
            private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();

            public WaitWindow(Thread worker, string title, string message, bool abandonable)
            {
                _worker = worker;
                Text = title;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                ControlBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new Size(300, abandonable ? 100 : 70);
                Controls.Add(new Label { Text = message, Location = new Point(12, 12), Size = new Size(276, 20) });
                Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(12, 38), Size = new Size(276, 18) });
                if (abandonable)
                {
                    Button cancel = new Button { Text = "Cancel", Location = new Point(213, 66), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
                    Controls.Add(cancel);
                    CancelButton = cancel;
                }
                _timer.Interval = 100;
                // Mono ignores Close() while another modal form (the owner) is the active one
                _timer.Tick += delegate { if (!_worker.IsAlive) DialogResult = DialogResult.OK; };
                _timer.Start();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) _timer.Dispose();
                base.Dispose(disposing);
            }
        }
    }
}

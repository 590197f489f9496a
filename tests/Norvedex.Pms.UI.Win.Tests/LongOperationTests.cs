/*
 * Checks that LongOperation's "Please wait" window closes once its work ends, even when the X
 * input focus stays on the owner form. The owner is shown modally. Two hundred milliseconds later
 * the start timer moves the focus to it, runs 300 ms of work through LongOperation, times that
 * call and closes the owner.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Pms.UI.Win;
using Xunit;

namespace Norvedex.Pms.UI.Win.Tests
{
    public class LongOperationTests
    {
        /// <summary>
        /// Xlib calls, so this test needs an X display.
        /// </summary>
        [DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")] static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);
        [DllImport("libX11")] static extern int XCloseDisplay(IntPtr display);

        [Fact]
        public void WaitWindowClosesWhenTheWorkEndsWhileItsOwnerIsStillActive()
        {
            long waited = 0;
            using (Form owner = new Form())
            using (System.Windows.Forms.Timer start = new System.Windows.Forms.Timer { Interval = 200 })
            using (System.Windows.Forms.Timer giveUp = new System.Windows.Forms.Timer { Interval = 5000 })
            {
                start.Tick += delegate
                {
                    start.Stop();
                    // Under Mono the X input focus names the active form; a window manager may leave
                    // it on the modal owner (as after the report's "Microsoft Word" note).
                    IntPtr display = XOpenDisplay(IntPtr.Zero);
                    // Focus is put on the owner just before the wait window opens.
                    XSetInputFocus(display, owner.Handle, 1, IntPtr.Zero);
                    XCloseDisplay(display);
                    giveUp.Start();
                    Stopwatch watch = Stopwatch.StartNew();
                    new LongOperation(owner, () => Thread.Sleep(300), true);
                    // Read once the constructor returns, so it covers the whole wait.
                    waited = watch.ElapsedMilliseconds;
                    owner.Close();
                };
                giveUp.Tick += delegate
                {
                    // After five seconds any wait window still open is cancelled, so the test
                    // fails on the measured time instead of hanging.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Please wait").ToList())
                        form.DialogResult = DialogResult.Cancel;
                };
                // Starts the timer only once the owner is on screen.
                owner.Shown += delegate { start.Start(); };
                owner.ShowDialog();
            }
            // At least the 300 ms of work, and well under the five-second cancel.
            Assert.InRange(waited, 300, 3000);
        }
    }
}

/*
 * Shows a borderless splash while a background thread updates the client files and hands control
 * to the client assembly. Splash_Shown starts Initialization on an STA thread, which runs file
 * sync, assembly load, the server health check, session initialization and then the controller's
 * Run, in that order. The controller gets a Shim that hides or shows the splash through the UI
 * thread. A failure closes the splash and shows a message, and the application is then told to
 * exit either way.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Norvedex.Pms.Loader;

namespace Norvedex.Pms.Loader
{
    public class Splash : Form
    {
        /// <summary>
        /// Label that paints its own text with anti-aliasing and uses only the horizontal part of
        /// TextAlign. The text always starts at the top, because the StringFormat's vertical
        /// alignment is left at its default.
        /// </summary>
        class AboutLabel : Label
        {
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

                using (StringFormat sf = new StringFormat())
                {
                    switch (base.TextAlign)
                    {
                        case ContentAlignment.TopLeft:
                        case ContentAlignment.MiddleLeft:
                        case ContentAlignment.BottomLeft:
                            sf.Alignment = StringAlignment.Near;
                            break;

                        case ContentAlignment.TopCenter:
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.BottomCenter:
                            sf.Alignment = StringAlignment.Center;
                            break;

                        case ContentAlignment.TopRight:
                        case ContentAlignment.MiddleRight:
                        case ContentAlignment.BottomRight:
                            sf.Alignment = StringAlignment.Far;
                            break;
                    }

                    using (SolidBrush brush = new System.Drawing.SolidBrush(base.ForeColor))
                    {

                        e.Graphics.DrawString(base.Text, base.Font, brush, base.ClientRectangle, sf);
                    }
                }
            }
        }
        private string _serverName;
        private int _portNumber;

        public Splash(string serverName, int portNumber)
		{
            this._serverName = serverName;
            this._portNumber = portNumber;

			InitializeComponent();
			this.lblVersion.Text			= this.GetType().Assembly.GetName().Version.ToString();
			this.lblCopyright.Text			= string.Format("© 2006-{0} MelleRix LLC", DateTime.Now.Year);
		}

        private void Initialization()
        {
		    try
		    {
                while (!this.Visible)
                {
                    Thread.Sleep(1);
                }

                string errorMessage = LoaderClient.SynchronizeFiles(_serverName, _portNumber);

			    if (!string.IsNullOrEmpty(errorMessage)) 
			    {
		            throw new ApplicationException(errorMessage);
			    }

                // Loaded only after synchronization, so the freshly written dll is the one used.
                // Once loaded into the domain, it stays for the life of the process.
                Assembly assembly = AppDomain.CurrentDomain.Load(new AssemblyName("Norvedex.Pms.Client"));

                var ServerHealth = LoaderClient.GetServerHealth();
                if (!ServerHealth.AllowLogin)
                {
                    throw new ApplicationException(ServerHealth.Message);
                }

                Type sessionType = assembly.GetType("Norvedex.Pms.Client.Session");
                MethodInfo initialize = sessionType.GetMethod("Initialize");

                // Session.Initialize is static (null target) and reports failure by returning a
                // non-empty string rather than throwing.
                errorMessage = (string)initialize.Invoke(null, new object[] { _serverName, _portNumber });

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    throw new ApplicationException(errorMessage);
                }

                IDisposable controller = assembly.CreateInstance("Norvedex.Pms.Client.ClientController") as IDisposable;

                try
                {
                    MethodInfo run = controller.GetType().GetMethod("Run");
                    // Run executes on this worker thread. The Shim lets the client hide or restore
                    // the splash, which must happen on the UI thread.
                    run.Invoke(controller, new Object[] { new Shim(this) });
                }

                finally
                {
                    if (controller != null)
                    {
                        controller.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Close must run on the UI thread that owns the form; the message box is then
                // shown from this worker thread.
                this.Invoke(new ThreadStart(delegate { Close(); }));
                ShowError(ex.Message);
		    }

            try
            {
                Application.Exit();
            }
            catch
            {
                // Last resort if Exit itself throws, so the process does not stay alive with no
                // window.
                Process.GetCurrentProcess().Kill();
            }
        }

        class Shim
        {
            Form f;

            public Shim(Form f)
            {
                this.f = f;
            }
            /// <summary>
            /// cmd 0 hides the splash and any other value shows it. Invoke blocks until the UI
            /// thread has done it.
            /// </summary>
            public void DoCommand(int cmd)
            {
                this.f.Invoke(new MethodInvoker(delegate
                   {
                       if (cmd == 0)
                       {
                           this.f.Hide();
                       }
                       else
                       {
                           this.f.Show();
                       }
                   }));
            }
        }

        private void Splash_Shown(object sender, EventArgs e)
        {
            var thread = new Thread(new ThreadStart(this.Initialization));
            // STA is set because the client's forms, and any COM controls it creates, run on this
            // thread, and Windows Forms expects a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public void ShowError(string errorMessage)
        {
            MessageBox.Show(errorMessage, "Mellerix GT", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void Splash_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private AboutLabel lblVersion;
        private AboutLabel lblCopyright;
        private void InitializeComponent()
        {
            this.lblCopyright = new AboutLabel();
            this.lblVersion = new AboutLabel();
            this.SuspendLayout();
            // 
            // lblCopyright
            // 
            this.lblCopyright.AutoEllipsis = true;
            this.lblCopyright.BackColor = System.Drawing.Color.Transparent;
            this.lblCopyright.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblCopyright.ForeColor = System.Drawing.Color.NavajoWhite;
            this.lblCopyright.Location = new System.Drawing.Point(92, 243);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(212, 17);
            this.lblCopyright.TabIndex = 1;
            this.lblCopyright.Text = "© 2006 MelleRix LLC";
            this.lblCopyright.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblCopyright.UseWaitCursor = true;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoEllipsis = true;
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblVersion.ForeColor = System.Drawing.Color.NavajoWhite;
            this.lblVersion.Location = new System.Drawing.Point(140, 226);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(164, 17);
            this.lblVersion.TabIndex = 0;
            this.lblVersion.Text = "Version 4.2";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblVersion.UseWaitCursor = true;
            // 
            // Splash
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::Norvedex.Pms.Loader.Properties.Resources.Splash_NoTextBevel;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(425, 280);
            this.ControlBox = false;
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Splash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mellerix GT";
            this.TopMost = true;
            this.UseWaitCursor = true;
            this.Shown += new System.EventHandler(this.Splash_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Splash_FormClosing);
            this.ResumeLayout(false);
        }
    }
}

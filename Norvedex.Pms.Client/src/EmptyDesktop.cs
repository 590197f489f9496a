/*
 * Blank desktop screen: an auto-sizing user control with the workspace background and nothing on
 * it. It satisfies IDesktopScreen with no lock type, forwards Show, Select and Hide to the
 * control's own methods, and does nothing on deactivate.
 */
using System.Windows.Forms;
using System.Drawing;

using Norvedex.Pms.Business;
using Norvedex.Pms.Client.ReportManagement;


namespace Norvedex.Pms.Client
{
    public class EmptyDesktop : Norvedex.Pms.UI.Win.PmsUserControl, Norvedex.Pms.Client.IDesktopScreen
    {
        private System.ComponentModel.IContainer components;

        public EmptyDesktop()
		{
			InitializeComponent();
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.Name = "EmptyDesktop";
            this.Size = new System.Drawing.Size(0, 0);
            this.ResumeLayout(false);
        }

		#region IDesktopScreen implementation

		public Norvedex.Pms.UI.Win.ClientFormLock? LockType
		{
			get { return null; }
		}

		void IDesktopScreen.Show() { Show(); }
		void IDesktopScreen.Select() { Select(); }
		void IDesktopScreen.Hide() { Hide(); }
		public void HandleDeactivate() { }

		#endregion
    }
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvedex.Pms.UpdateHelper
{
	/// <summary>
	/// This is a caption-only wait window with no control box, so the user cannot close it during
	/// the update.
	/// </summary>
	public class UpdatePms : Form
	{
		#region Constructors (1) 

		public UpdatePms()
		{
			InitializeComponent();
		}

		#endregion Constructors 

        /// <summary>
        /// This handler is wired to the label's Click event in InitializeComponent, so removing it
        /// breaks the designer code.
        /// </summary>
        private void xLabel1_Click(object sender, EventArgs e)
        {

        }

		#region Windows Form Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.xLabel1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // xLabel1
            // 
            this.xLabel1.AutoSize = true;
            this.xLabel1.Location = new System.Drawing.Point(11, 9);
            this.xLabel1.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.xLabel1.Name = "xLabel1";
            this.xLabel1.Size = new System.Drawing.Size(233, 26);
            this.xLabel1.TabIndex = 0;
            this.xLabel1.Text = "Please wait while MelleRix GT updates itself.\r\nThis process may take several m" +
                "inutes.\r\n";
            this.xLabel1.Click += new System.EventHandler(this.xLabel1_Click);
            // 
            // UpdatePms
            // 
            this.ClientSize = new System.Drawing.Size(308, 48);
            this.ControlBox = false;
            this.Controls.Add(this.xLabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "UpdatePms";
            this.Text = "MelleRix GT Update";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label xLabel1;



	}
}

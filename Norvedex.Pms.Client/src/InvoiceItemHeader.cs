/*
 * A fixed 632×28 header strip for invoice item lists, built by the designer. A dark-gray panel
 * fills the control and holds bold column titles at fixed X positions.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
	public class InvoiceItemHeader : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label linkName;
		private System.Windows.Forms.Label lblCharge;
		private System.Windows.Forms.Label lblRoom;
		private System.Windows.Forms.Panel pnlMain;
        private Label lblBeforeTax;
        private Label lblDue;

		public InvoiceItemHeader()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Nothing here assigns components, so it can be null at this point.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		private void InitializeComponent()
		{
            this.linkName = new System.Windows.Forms.Label();
            this.lblCharge = new System.Windows.Forms.Label();
            this.lblRoom = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblDue = new System.Windows.Forms.Label();
            this.lblBeforeTax = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // linkName
            // 
            this.linkName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.linkName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.linkName.Location = new System.Drawing.Point(3, 7);
            this.linkName.Name = "linkName";
            this.linkName.Size = new System.Drawing.Size(243, 13);
            this.linkName.TabIndex = 3;
            this.linkName.TabStop = true;
            this.linkName.Text = "Reservation Primary Guest";
            // 
            // lblCharge
            // 
            this.lblCharge.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblCharge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCharge.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCharge.Location = new System.Drawing.Point(373, 6);
            this.lblCharge.Name = "lblCharge";
            this.lblCharge.Size = new System.Drawing.Size(68, 13);
            this.lblCharge.TabIndex = 6;
            this.lblCharge.Text = "Charges";
            // 
            // lblRoom
            // 
            this.lblRoom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblRoom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRoom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRoom.Location = new System.Drawing.Point(252, 6);
            this.lblRoom.Name = "lblRoom";
            this.lblRoom.Size = new System.Drawing.Size(115, 13);
            this.lblRoom.TabIndex = 4;
            this.lblRoom.Text = "Rooms";
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.DarkGray;
            this.pnlMain.Controls.Add(this.lblDue);
            this.pnlMain.Controls.Add(this.linkName);
            this.pnlMain.Controls.Add(this.lblCharge);
            this.pnlMain.Controls.Add(this.lblRoom);
            this.pnlMain.Controls.Add(this.lblBeforeTax);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(5);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(632, 28);
            this.pnlMain.TabIndex = 12;
            // 
            // lblDue
            // 
            this.lblDue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblDue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDue.Location = new System.Drawing.Point(453, 6);
            this.lblDue.Name = "lblDue";
            this.lblDue.Size = new System.Drawing.Size(68, 13);
            this.lblDue.TabIndex = 7;
            this.lblDue.Text = "Due";
            // 
            // lblBeforeTax
            // 
            this.lblBeforeTax.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBeforeTax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBeforeTax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblBeforeTax.Location = new System.Drawing.Point(527, 6);
            this.lblBeforeTax.Name = "lblBeforeTax";
            this.lblBeforeTax.Size = new System.Drawing.Size(102, 13);
            this.lblBeforeTax.TabIndex = 5;
            this.lblBeforeTax.Text = "Apply Payments";
            // 
            // InvoiceItemHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Linen;
            this.Controls.Add(this.pnlMain);
            this.Name = "InvoiceItemHeader";
            this.Size = new System.Drawing.Size(632, 28);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

	}
}

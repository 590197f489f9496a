namespace Norvedex.Pms.Client {
  partial class ChooseEmailEx {
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseEmailEx));
      this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.btnNotReallyCancel = new Norvedex.Common.UI.Win.XButton();
      this.btnDontThinkImOK = new Norvedex.Common.UI.Win.XButton();
      this.dsoFramer = new AxDSOFramer.AxFramerControl();
      this.panelRecipient = new Norvedex.Pms.Client.EmailRecipientSelector();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.flowLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dsoFramer)).BeginInit();
      this.SuspendLayout();
      // 
      // flowLayoutPanel2
      // 
      this.flowLayoutPanel2.AutoSize = true;
      this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this.flowLayoutPanel2.Location = new System.Drawing.Point(10, 12);
      this.flowLayoutPanel2.Name = "flowLayoutPanel2";
      this.flowLayoutPanel2.Size = new System.Drawing.Size(0, 0);
      this.flowLayoutPanel2.TabIndex = 13;
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.AutoSize = true;
      this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.flowLayoutPanel1.Controls.Add(this.btnNotReallyCancel);
      this.flowLayoutPanel1.Controls.Add(this.btnDontThinkImOK);
      this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 496);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(8);
      this.flowLayoutPanel1.Size = new System.Drawing.Size(777, 39);
      this.flowLayoutPanel1.TabIndex = 15;
      // 
      // btnNotReallyCancel
      // 
      this.btnNotReallyCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnNotReallyCancel.Location = new System.Drawing.Point(686, 8);
      this.btnNotReallyCancel.Margin = new System.Windows.Forms.Padding(0);
      this.btnNotReallyCancel.Name = "btnNotReallyCancel";
      this.btnNotReallyCancel.Size = new System.Drawing.Size(75, 23);
      this.btnNotReallyCancel.TabIndex = 4;
      this.btnNotReallyCancel.Text = "&Cancel";
      this.btnNotReallyCancel.UseVisualStyleBackColor = true;
      this.btnNotReallyCancel.Click += new System.EventHandler(this.btnNotReallyCancel_Click);
      // 
      // btnDontThinkImOK
      // 
      this.btnDontThinkImOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnDontThinkImOK.Location = new System.Drawing.Point(607, 8);
      this.btnDontThinkImOK.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
      this.btnDontThinkImOK.Name = "btnDontThinkImOK";
      this.btnDontThinkImOK.Size = new System.Drawing.Size(75, 23);
      this.btnDontThinkImOK.TabIndex = 3;
      this.btnDontThinkImOK.Text = "&Send";
      this.btnDontThinkImOK.UseVisualStyleBackColor = true;
      this.btnDontThinkImOK.Click += new System.EventHandler(this.btnDontThinkImOK_Click);
      // 
      // dsoFramer
      // 
      this.dsoFramer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dsoFramer.Enabled = true;
      this.dsoFramer.Location = new System.Drawing.Point(0, 78);
      this.dsoFramer.Name = "dsoFramer";
      this.dsoFramer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("dsoFramer.OcxState")));
      this.dsoFramer.Size = new System.Drawing.Size(777, 418);
      this.dsoFramer.TabIndex = 16;
      // 
      // panelRecipient
      // 
      this.panelRecipient.AutoSize = true;
      this.panelRecipient.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.panelRecipient.BackColor = System.Drawing.SystemColors.Control;
      this.panelRecipient.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelRecipient.Location = new System.Drawing.Point(0, 0);
      this.panelRecipient.Margin = new System.Windows.Forms.Padding(0);
      this.panelRecipient.Name = "panelRecipient";
      this.panelRecipient.Size = new System.Drawing.Size(777, 78);
      this.panelRecipient.TabIndex = 14;
      // 
      // ChooseEmailEx
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.ClientSize = new System.Drawing.Size(777, 535);
      this.Controls.Add(this.dsoFramer);
      this.Controls.Add(this.flowLayoutPanel1);
      this.Controls.Add(this.panelRecipient);
      this.Controls.Add(this.flowLayoutPanel2);
      this.MaximizeBox = true;
      this.MinimizeBox = true;
      this.Name = "ChooseEmailEx";
      this.controlPositionProvider.SetPersistLayout(this, true);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
      this.Text = "Send Email";
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.flowLayoutPanel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dsoFramer)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    private EmailRecipientSelector panelRecipient;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private Norvedex.Common.UI.Win.XButton btnNotReallyCancel;
    private Norvedex.Common.UI.Win.XButton btnDontThinkImOK;
    private AxDSOFramer.AxFramerControl dsoFramer;
  }
}

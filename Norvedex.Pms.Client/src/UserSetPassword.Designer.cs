namespace Norvedex.Pms.Client {
  partial class UserSetPassword {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing ) {
      if( disposing && (components != null) ) {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.tblPasswords = new Norvedex.Common.UI.Win.XTableLayoutPanel();
      this.lblPassword = new Norvedex.Common.UI.Win.XLabel();
      this.txtPassword = new Norvedex.Common.UI.Win.XTextBox();
      this.lblConfirmPassword = new Norvedex.Common.UI.Win.XLabel();
      this.txtConfirmPassword = new Norvedex.Common.UI.Win.XTextBox();
      this.btnDontSayImOK = new Norvedex.Common.UI.Win.XButton();
      this.btnCancel = new Norvedex.Common.UI.Win.XButton();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.tblPasswords.SuspendLayout();
      this.SuspendLayout();
      // 
      // tblPasswords
      // 
      this.tblPasswords.ColumnCount = 2;
      this.tblPasswords.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.94012F));
      this.tblPasswords.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70.05988F));
      this.tblPasswords.Controls.Add(this.lblPassword, 0, 0);
      this.tblPasswords.Controls.Add(this.txtPassword, 1, 0);
      this.tblPasswords.Controls.Add(this.lblConfirmPassword, 0, 1);
      this.tblPasswords.Controls.Add(this.txtConfirmPassword, 1, 1);
      this.tblPasswords.Location = new System.Drawing.Point(12, 9);
      this.tblPasswords.Name = "tblPasswords";
      this.tblPasswords.RowCount = 2;
      this.tblPasswords.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tblPasswords.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tblPasswords.Size = new System.Drawing.Size(334, 65);
      this.tblPasswords.TabIndex = 0;
      // 
      // lblPassword
      // 
      this.lblPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lblPassword.AutoSize = true;
      this.lblPassword.Location = new System.Drawing.Point(3, 9);
      this.lblPassword.Margin = new System.Windows.Forms.Padding(3);
      this.lblPassword.Name = "lblPassword";
      this.lblPassword.Size = new System.Drawing.Size(56, 13);
      this.lblPassword.TabIndex = 10;
      this.lblPassword.Text = "Password:";
      this.lblPassword.UseMnemonic = false;
      this.lblPassword.UseTransparentPainting = false;
      // 
      // txtPassword
      // 
      this.txtPassword.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.errorProvider.SetIconAlignment(this.txtPassword, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
      this.txtPassword.Location = new System.Drawing.Point(132, 6);
      this.txtPassword.Name = "txtPassword";
      this.txtPassword.Size = new System.Drawing.Size(199, 20);
      this.txtPassword.TabIndex = 8;
      this.txtPassword.UseSystemPasswordChar = true;
      this.ruleValidationProvider.SetValidateRules(this.txtPassword, true);
      // 
      // lblConfirmPassword
      // 
      this.lblConfirmPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.lblConfirmPassword.AutoSize = true;
      this.lblConfirmPassword.Location = new System.Drawing.Point(3, 42);
      this.lblConfirmPassword.Margin = new System.Windows.Forms.Padding(3);
      this.lblConfirmPassword.Name = "lblConfirmPassword";
      this.lblConfirmPassword.Size = new System.Drawing.Size(93, 13);
      this.lblConfirmPassword.TabIndex = 11;
      this.lblConfirmPassword.Text = "Confirm password:";
      this.lblConfirmPassword.UseMnemonic = false;
      this.lblConfirmPassword.UseTransparentPainting = false;
      // 
      // txtConfirmPassword
      // 
      this.txtConfirmPassword.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.errorProvider.SetIconAlignment(this.txtConfirmPassword, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
      this.txtConfirmPassword.Location = new System.Drawing.Point(132, 38);
      this.txtConfirmPassword.Name = "txtConfirmPassword";
      this.txtConfirmPassword.Size = new System.Drawing.Size(199, 20);
      this.txtConfirmPassword.TabIndex = 9;
      this.txtConfirmPassword.UseSystemPasswordChar = true;
      this.ruleValidationProvider.SetValidateRules(this.txtConfirmPassword, true);
      this.txtConfirmPassword.Validating += new System.ComponentModel.CancelEventHandler(this.txtConfirmPassword_Validating);
      // 
      // btnDontSayImOK
      // 
      this.btnDontSayImOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnDontSayImOK.Location = new System.Drawing.Point(187, 77);
      this.btnDontSayImOK.Name = "btnDontSayImOK";
      this.btnDontSayImOK.Size = new System.Drawing.Size(75, 23);
      this.btnDontSayImOK.TabIndex = 1;
      this.btnDontSayImOK.Text = "OK";
      this.btnDontSayImOK.UseVisualStyleBackColor = true;
      this.btnDontSayImOK.Click += new System.EventHandler(this.btnDontSayImOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(268, 77);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // UserSetPassword
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.ClientSize = new System.Drawing.Size(358, 112);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnDontSayImOK);
      this.Controls.Add(this.tblPasswords);
      this.Name = "UserSetPassword";
      this.controlPositionProvider.SetPersistLayout(this, true);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Set Password";
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.tblPasswords.ResumeLayout(false);
      this.tblPasswords.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private Norvedex.Common.UI.Win.XTableLayoutPanel tblPasswords;
    private Norvedex.Common.UI.Win.XLabel lblPassword;
    private Norvedex.Common.UI.Win.XTextBox txtPassword;
    private Norvedex.Common.UI.Win.XLabel lblConfirmPassword;
    private Norvedex.Common.UI.Win.XTextBox txtConfirmPassword;
    private Norvedex.Common.UI.Win.XButton btnDontSayImOK;
    private Norvedex.Common.UI.Win.XButton btnCancel;
  }
}

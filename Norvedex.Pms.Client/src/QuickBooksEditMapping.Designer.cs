namespace Norvedex.Pms.Client
{
   public partial class QuickBooksEditMapping : Norvedex.Pms.UI.Win.PmsForm
   {
      private System.ComponentModel.IContainer components;
      private Norvedex.Common.UI.Win.XLabel lblAccountName;
      private Norvedex.Common.UI.Win.XTextBox txtAccountName;
      private Norvedex.Common.UI.Win.XRadioGroupPanel grpAccountType;
      private Norvedex.Common.UI.Win.XRadioButton rbAssetAccount;
      private Norvedex.Common.UI.Win.XRadioButton rbBankAccount;
      private Norvedex.Common.UI.Win.XButton btnOK;
      private Norvedex.Common.UI.Win.XButton btnCancel;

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
         lblAccountName = new Norvedex.Common.UI.Win.XLabel();
         txtAccountName = new Norvedex.Common.UI.Win.XTextBox();
         grpAccountType = new Norvedex.Common.UI.Win.XRadioGroupPanel();
         rbAssetAccount = new Norvedex.Common.UI.Win.XRadioButton();
         rbBankAccount = new Norvedex.Common.UI.Win.XRadioButton();
         btnOK = new Norvedex.Common.UI.Win.XButton();
         btnCancel = new Norvedex.Common.UI.Win.XButton();
         ((System.ComponentModel.ISupportInitialize)(errorProvider)).BeginInit();
         grpAccountType.SuspendLayout();
         SuspendLayout();
         // 
         // lblAccountName
         // 
         lblAccountName.AutoSize = true;
         lblAccountName.Location = new System.Drawing.Point(10, 14);
         lblAccountName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
         lblAccountName.Name = "lblAccountName";
         lblAccountName.Size = new System.Drawing.Size(219, 13);
         lblAccountName.TabIndex = 0;
         lblAccountName.Text = "lblAccountName will be dynamically assigned";
         lblAccountName.UseMnemonic = false;
         lblAccountName.UseTransparentPainting = false;
         // 
         // txtAccountName
         // 
         txtAccountName.Location = new System.Drawing.Point(12, 30);
         txtAccountName.MaxLength = 50;
         txtAccountName.Name = "txtAccountName";
         txtAccountName.Size = new System.Drawing.Size(363, 20);
         txtAccountName.TabIndex = 1;
         ruleValidationProvider.SetValidateRules(txtAccountName, true);
         // 
         // grpAccountType
         // 
         grpAccountType.Controls.Add(rbAssetAccount);
         grpAccountType.Controls.Add(rbBankAccount);
         grpAccountType.Location = new System.Drawing.Point(12, 57);
         grpAccountType.Name = "grpAccountType";
         grpAccountType.SelectedIndex = -1;
         grpAccountType.SelectedValue = null;
         grpAccountType.Size = new System.Drawing.Size(322, 23);
         grpAccountType.TabIndex = 2;
         // 
         // rbAssetAccount
         // 
         rbAssetAccount.AutoSize = true;
         rbAssetAccount.Dock = System.Windows.Forms.DockStyle.Left;
         rbAssetAccount.Location = new System.Drawing.Point(104, 0);
         rbAssetAccount.Name = "rbAssetAccount";
         rbAssetAccount.Size = new System.Drawing.Size(93, 23);
         rbAssetAccount.TabIndex = 1;
         rbAssetAccount.TabStop = true;
         rbAssetAccount.Text = "Asset account";
         rbAssetAccount.UseVisualStyleBackColor = true;
         // 
         // rbBankAccount
         // 
         rbBankAccount.AutoSize = true;
         rbBankAccount.Dock = System.Windows.Forms.DockStyle.Left;
         rbBankAccount.Location = new System.Drawing.Point(0, 0);
         rbBankAccount.Name = "rbBankAccount";
         rbBankAccount.Padding = new System.Windows.Forms.Padding(0, 0, 12, 0);
         rbBankAccount.Size = new System.Drawing.Size(104, 23);
         rbBankAccount.TabIndex = 0;
         rbBankAccount.TabStop = true;
         rbBankAccount.Text = "Bank account";
         rbBankAccount.UseVisualStyleBackColor = true;
         // 
         // btnOK
         // 
         btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         btnOK.Location = new System.Drawing.Point(219, 91);
         btnOK.Name = "btnOK";
         btnOK.Size = new System.Drawing.Size(75, 23);
         btnOK.TabIndex = 4;
         btnOK.Text = "OK";
         btnOK.UseVisualStyleBackColor = true;
         btnOK.Click += new System.EventHandler(btnOK_Click);
         // 
         // btnCancel
         // 
         btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         btnCancel.Location = new System.Drawing.Point(300, 91);
         btnCancel.Name = "btnCancel";
         btnCancel.Size = new System.Drawing.Size(75, 23);
         btnCancel.TabIndex = 3;
         btnCancel.Text = "Cancel";
         btnCancel.UseVisualStyleBackColor = true;
         // 
         // QuickBooksEditMapping
         // 
         AcceptButton = btnOK;
         AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         CancelButton = btnCancel;
         ClientSize = new System.Drawing.Size(387, 126);
         Controls.Add(btnOK);
         Controls.Add(btnCancel);
         Controls.Add(grpAccountType);
         Controls.Add(txtAccountName);
         Controls.Add(lblAccountName);
         FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         Name = "QuickBooksEditMapping";
         controlPositionProvider.SetPersistLayout(this, true);
         SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftToRight);
         Text = "[Dynamically assigned]";
         ((System.ComponentModel.ISupportInitialize)(errorProvider)).EndInit();
         grpAccountType.ResumeLayout(false);
         grpAccountType.PerformLayout();
         ResumeLayout(false);
         PerformLayout();
      }
   }
}

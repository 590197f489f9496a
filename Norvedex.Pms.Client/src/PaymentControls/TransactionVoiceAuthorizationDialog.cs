/*
 * A modal dialog that asks the user for an authorization code. OK closes it with DialogResult.OK
 * only when the text box is not empty, and Cancel closes it through its own DialogResult. The
 * caller then reads AuthorizationCode.
 */
namespace Norvedex.Pms.Client.PaymentControls
{
	using System;

	using System.ComponentModel;
	using System.Windows.Forms;

	using Norvedex.Pms.UI.Win;
	using Norvedex.Pms.Business;
	using Norvedex.Common.UI.Win;

	public class TransactionVoiceAuthorizationDialog : Norvedex.Pms.UI.Win.PmsForm
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.Button btnOk;
		protected TextBox txtAuthCode;

		public TransactionVoiceAuthorizationDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public string AuthorizationCode
		{
			get
			{
				// Returns the raw text as typed, with no trimming, so it is meaningful only after
				// an OK result.
				return this.txtAuthCode.Text;
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// An empty box leaves the dialog open without any message; whitespace-only text still
			// counts as entered.
			if (!string.IsNullOrEmpty(this.txtAuthCode.Text))
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransactionVoiceAuthorizationDialog));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtAuthCode = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(158, 119);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 44;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnOk.Location = new System.Drawing.Point(77, 119);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 43;
			this.btnOk.Text = "OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(74, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(225, 73);
			this.label1.TabIndex = 45;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// txtAuthCode
			// 
			this.txtAuthCode.Location = new System.Drawing.Point(34, 85);
			this.txtAuthCode.Name = "txtAuthCode";
			this.txtAuthCode.Size = new System.Drawing.Size(242, 20);
			this.txtAuthCode.TabIndex = 53;
			this.ruleValidationProvider.SetValidateRules(this.txtAuthCode, true);
			// 
			// TransactionVoiceAuthorizationDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(311, 145);
			this.Controls.Add(this.txtAuthCode);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Name = "TransactionVoiceAuthorizationDialog";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
			this.Text = "Voice Authorization Required";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

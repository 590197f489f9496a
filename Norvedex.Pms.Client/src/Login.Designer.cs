using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Pms.Business;
using Norvedex.Pms.Client.Properties;
using Norvedex.Pms.UI.Win;
using Norvedex.Common;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
	partial class Login : PmsForm
	{
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnLogin = new Norvedex.Common.UI.Win.XButton();
			this.btnCancel = new Norvedex.Common.UI.Win.XButton();
			this.ddlLoginName = new Norvedex.Common.UI.Win.XComboBox();
			this.txtPassword = new Norvedex.Common.UI.Win.XTextBox();
			this.lblLoginName = new Norvedex.Common.UI.Win.XLabel();
			this.lblPassword = new Norvedex.Common.UI.Win.XLabel();
			this.imgAlririxGlobe = new Norvedex.Common.UI.Win.XPictureBox();
			this.lblLogin = new Norvedex.Common.UI.Win.XLabel();
			this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.xTableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnLogin
			// 
			this.btnLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnLogin.AutoSize = true;
			this.btnLogin.Location = new System.Drawing.Point(103, 149);
			this.btnLogin.Name = "btnLogin";
			this.btnLogin.Size = new System.Drawing.Size(75, 23);
			this.btnLogin.TabIndex = 2;
			this.btnLogin.Text = "OK";
			this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(186, 149);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// xTableLayoutPanel1
			// 
			this.xTableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.xTableLayoutPanel1.ColumnCount = 2;
			this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.64217F));
			this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 76.35783F));
			this.xTableLayoutPanel1.Controls.Add(this.ddlLoginName, 1, 0);
			this.xTableLayoutPanel1.Controls.Add(this.txtPassword, 1, 1);
			this.xTableLayoutPanel1.Controls.Add(this.lblLoginName, 0, 0);
			this.xTableLayoutPanel1.Controls.Add(this.lblPassword, 0, 1);
			this.xTableLayoutPanel1.Location = new System.Drawing.Point(27, 76);
			this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
			this.xTableLayoutPanel1.RowCount = 2;
			this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.xTableLayoutPanel1.Size = new System.Drawing.Size(313, 71);
			this.xTableLayoutPanel1.TabIndex = 4;
			// 
			// ddlLoginName
			// 
			this.ddlLoginName.DisplayMember = "FullNameFirstFirst";
			this.ddlLoginName.Dock = System.Windows.Forms.DockStyle.Right;
			this.ddlLoginName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddlLoginName.FormattingEnabled = true;
			this.ddlLoginName.Location = new System.Drawing.Point(76, 3);
			this.ddlLoginName.Name = "ddlLoginName";
			this.ddlLoginName.Size = new System.Drawing.Size(234, 21);
			this.ddlLoginName.TabIndex = 10;
			this.ruleValidationProvider.SetValidateRules(this.ddlLoginName, true);
			this.ddlLoginName.ValueMember = "ID";
			// 
			// txtPassword
			// 
			this.txtPassword.Dock = System.Windows.Forms.DockStyle.Right;
			this.txtPassword.HideSelection = false;
			this.txtPassword.Location = new System.Drawing.Point(76, 38);
			this.txtPassword.MaxLength = 30;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '●';
			this.txtPassword.Size = new System.Drawing.Size(234, 20);
			this.txtPassword.TabIndex = 11;
			this.txtPassword.UseSystemPasswordChar = true;
			this.ruleValidationProvider.SetValidateRules(this.txtPassword, false);
			this.txtPassword.WordWrap = false;
			// 
			// lblLoginName
			// 
			this.lblLoginName.AutoSize = true;
			this.lblLoginName.Location = new System.Drawing.Point(3, 3);
			this.lblLoginName.Margin = new System.Windows.Forms.Padding(3);
			this.lblLoginName.Name = "lblLoginName";
			this.lblLoginName.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
			this.lblLoginName.Size = new System.Drawing.Size(29, 17);
			this.lblLoginName.TabIndex = 13;
			this.lblLoginName.Text = "User";
			this.lblLoginName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblLoginName.UseMnemonic = false;
			this.lblLoginName.UseTransparentPainting = false;
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new System.Drawing.Point(3, 38);
			this.lblPassword.Margin = new System.Windows.Forms.Padding(3);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
			this.lblPassword.Size = new System.Drawing.Size(53, 17);
			this.lblPassword.TabIndex = 12;
			this.lblPassword.Text = "Password";
			this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblPassword.UseMnemonic = false;
			this.lblPassword.UseTransparentPainting = false;
			// 
			// imgAlririxGlobe
			// 
			this.imgAlririxGlobe.Image = global::Norvedex.Pms.Client.Branding.icon_48x48;
			this.imgAlririxGlobe.Location = new System.Drawing.Point(12, 12);
			this.imgAlririxGlobe.Name = "imgAlririxGlobe";
			this.imgAlririxGlobe.Size = new System.Drawing.Size(48, 48);
			this.imgAlririxGlobe.TabIndex = 5;
			// 
			// lblLogin
			// 
			this.lblLogin.Location = new System.Drawing.Point(67, 22);
			this.lblLogin.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblLogin.Name = "lblLogin";
			this.lblLogin.Size = new System.Drawing.Size(270, 36);
			this.lblLogin.TabIndex = 6;
			this.lblLogin.Text = "Please provide your account information to begin using MelleRix GT.";
			this.lblLogin.UseMnemonic = false;
			this.lblLogin.UseTransparentPainting = false;
			// 
			// Login
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(352, 184);
			this.Controls.Add(this.lblLogin);
			this.Controls.Add(this.imgAlririxGlobe);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnLogin);
			this.Controls.Add(this.xTableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = false;
			this.Name = "Login";
			this.controlPositionProvider.SetPersistLayout(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.FromLeftToRight);
			this.Text = "Login";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Login_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.xTableLayoutPanel1.ResumeLayout(false);
			this.xTableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		private IContainer components;
		private XButton btnLogin;
		private XButton btnCancel;
		private XTableLayoutPanel xTableLayoutPanel1;
		private XComboBox ddlLoginName;
		private XTextBox txtPassword;
		private XLabel lblLoginName;
		private XLabel lblPassword;
		private XPictureBox imgAlririxGlobe;
		private XLabel lblLogin;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

using System;

namespace Norvedex.Pms.Client
{
    public partial class SettingsStartup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
        private void InitializeComponent()
        {
            this.btnOK = new Norvedex.Common.UI.Win.XButton();
            this.btnCancel = new Norvedex.Common.UI.Win.XButton();
            this.grpLoginScreenOption = new Norvedex.Common.UI.Win.XRadioGroupBox();
            this.tblLoginScreenOption = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbLoginWithPasswords = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbDisableLogin = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbLoginWithoutPasswords = new Norvedex.Common.UI.Win.XRadioButton();
            this.linkSetPassword = new Norvedex.Common.UI.Win.XLinkLabel();
            this.grpInitialViewOption = new Norvedex.Common.UI.Win.XGroupBox();
            this.xTableLayoutPanel1 = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.rbCustomerList = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbOccupancyMap = new Norvedex.Common.UI.Win.XRadioButton();
            this.rbReservationList = new Norvedex.Common.UI.Win.XRadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpLoginScreenOption.SuspendLayout();
            this.tblLoginScreenOption.SuspendLayout();
            this.grpInitialViewOption.SuspendLayout();
            this.xTableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(281, 169);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(362, 169);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpLoginScreenOption
            // 
            this.grpLoginScreenOption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLoginScreenOption.Controls.Add(this.tblLoginScreenOption);
            this.grpLoginScreenOption.Location = new System.Drawing.Point(13, 68);
            this.grpLoginScreenOption.Name = "grpLoginScreenOption";
            this.grpLoginScreenOption.SelectedIndex = -1;
            this.grpLoginScreenOption.SelectedValue = null;
            this.grpLoginScreenOption.Size = new System.Drawing.Size(424, 95);
            this.grpLoginScreenOption.TabIndex = 4;
            this.grpLoginScreenOption.TabStop = false;
            this.grpLoginScreenOption.Text = "Login screen";
            // 
            // tblLoginScreenOption
            // 
            this.tblLoginScreenOption.ColumnCount = 2;
            this.tblLoginScreenOption.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLoginScreenOption.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 221F));
            this.tblLoginScreenOption.Controls.Add(this.rbLoginWithPasswords, 0, 2);
            this.tblLoginScreenOption.Controls.Add(this.rbDisableLogin, 0, 0);
            this.tblLoginScreenOption.Controls.Add(this.rbLoginWithoutPasswords, 0, 1);
            this.tblLoginScreenOption.Controls.Add(this.linkSetPassword, 1, 2);
            this.tblLoginScreenOption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblLoginScreenOption.Location = new System.Drawing.Point(3, 16);
            this.tblLoginScreenOption.Name = "tblLoginScreenOption";
            this.tblLoginScreenOption.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.tblLoginScreenOption.RowCount = 3;
            this.tblLoginScreenOption.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblLoginScreenOption.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblLoginScreenOption.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblLoginScreenOption.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tblLoginScreenOption.Size = new System.Drawing.Size(418, 76);
            this.tblLoginScreenOption.TabIndex = 0;
            // 
            // rbLoginWithPasswords
            // 
            this.rbLoginWithPasswords.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rbLoginWithPasswords.AutoSize = true;
            this.rbLoginWithPasswords.Location = new System.Drawing.Point(13, 54);
            this.rbLoginWithPasswords.Name = "rbLoginWithPasswords";
            this.rbLoginWithPasswords.Size = new System.Drawing.Size(179, 17);
            this.rbLoginWithPasswords.TabIndex = 6;
            this.rbLoginWithPasswords.TabStop = true;
            this.rbLoginWithPasswords.Text = "Use login screen with passwords";
            this.rbLoginWithPasswords.UseVisualStyleBackColor = true;
            // 
            // rbDisableLogin
            // 
            this.rbDisableLogin.AutoSize = true;
            this.tblLoginScreenOption.SetColumnSpan(this.rbDisableLogin, 2);
            this.rbDisableLogin.Location = new System.Drawing.Point(13, 3);
            this.rbDisableLogin.Name = "rbDisableLogin";
            this.rbDisableLogin.Size = new System.Drawing.Size(120, 17);
            this.rbDisableLogin.TabIndex = 0;
            this.rbDisableLogin.TabStop = true;
            this.rbDisableLogin.Text = "Disable login screen";
            this.rbDisableLogin.UseVisualStyleBackColor = true;
            // 
            // rbLoginWithoutPasswords
            // 
            this.rbLoginWithoutPasswords.AutoSize = true;
            this.tblLoginScreenOption.SetColumnSpan(this.rbLoginWithoutPasswords, 2);
            this.rbLoginWithoutPasswords.Location = new System.Drawing.Point(13, 28);
            this.rbLoginWithoutPasswords.Name = "rbLoginWithoutPasswords";
            this.rbLoginWithoutPasswords.Size = new System.Drawing.Size(194, 17);
            this.rbLoginWithoutPasswords.TabIndex = 1;
            this.rbLoginWithoutPasswords.TabStop = true;
            this.rbLoginWithoutPasswords.Text = "Use login screen without passwords";
            this.rbLoginWithoutPasswords.UseVisualStyleBackColor = true;
            // 
            // linkSetPassword
            // 
            this.linkSetPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.linkSetPassword.AutoSize = true;
            this.linkSetPassword.LinkArea = new System.Windows.Forms.LinkArea(1, 12);
            this.linkSetPassword.Location = new System.Drawing.Point(200, 56);
            this.linkSetPassword.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.linkSetPassword.Name = "linkSetPassword";
            this.linkSetPassword.Size = new System.Drawing.Size(81, 17);
            this.linkSetPassword.TabIndex = 5;
            this.linkSetPassword.TabStop = true;
            this.linkSetPassword.Text = "(Set Password)";
            this.linkSetPassword.UseCompatibleTextRendering = true;
            this.linkSetPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSetPassword_LinkClicked);
            // 
            // grpInitialViewOption
            // 
            this.grpInitialViewOption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpInitialViewOption.AutosizeWidth = true;
            this.grpInitialViewOption.Controls.Add(this.xTableLayoutPanel1);
            this.grpInitialViewOption.Location = new System.Drawing.Point(13, 13);
            this.grpInitialViewOption.Name = "grpInitialViewOption";
            this.grpInitialViewOption.Size = new System.Drawing.Size(424, 47);
            this.grpInitialViewOption.TabIndex = 5;
            this.grpInitialViewOption.TabStop = false;
            this.grpInitialViewOption.Text = "Initial view at startup";
            // 
            // xTableLayoutPanel1
            // 
            this.xTableLayoutPanel1.ColumnCount = 3;
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.xTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.xTableLayoutPanel1.Controls.Add(this.rbOccupancyMap, 0, 0);
            this.xTableLayoutPanel1.Controls.Add(this.rbReservationList, 0, 0);
            this.xTableLayoutPanel1.Controls.Add(this.rbCustomerList, 0, 0);
            this.xTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xTableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.xTableLayoutPanel1.Name = "xTableLayoutPanel1";
            this.xTableLayoutPanel1.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.xTableLayoutPanel1.RowCount = 1;
            this.xTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.xTableLayoutPanel1.Size = new System.Drawing.Size(418, 28);
            this.xTableLayoutPanel1.TabIndex = 0;
            // 
            // rbCustomerList
            // 
            this.rbCustomerList.AutoSize = true;
            this.rbCustomerList.Dock = System.Windows.Forms.DockStyle.Left;
            this.rbCustomerList.Location = new System.Drawing.Point(13, 3);
            this.rbCustomerList.Name = "rbCustomerList";
            this.rbCustomerList.Size = new System.Drawing.Size(88, 22);
            this.rbCustomerList.TabIndex = 0;
            this.rbCustomerList.Text = "Customer List";
            this.rbCustomerList.UseVisualStyleBackColor = true;
            // 
            // rbOccupancyMap
            // 
            this.rbOccupancyMap.AutoSize = true;
            this.rbOccupancyMap.Dock = System.Windows.Forms.DockStyle.Left;
            this.rbOccupancyMap.Location = new System.Drawing.Point(285, 3);
            this.rbOccupancyMap.Name = "rbOccupancyMap";
            this.rbOccupancyMap.Size = new System.Drawing.Size(104, 22);
            this.rbOccupancyMap.TabIndex = 6;
            this.rbOccupancyMap.TabStop = true;
            this.rbOccupancyMap.Text = "Occupancy Map";
            this.rbOccupancyMap.UseVisualStyleBackColor = true;
            // 
            // rbReservationList
            // 
            this.rbReservationList.AutoSize = true;
            this.rbReservationList.Dock = System.Windows.Forms.DockStyle.Left;
            this.rbReservationList.Location = new System.Drawing.Point(149, 3);
            this.rbReservationList.Name = "rbReservationList";
            this.rbReservationList.Size = new System.Drawing.Size(101, 22);
            this.rbReservationList.TabIndex = 5;
            this.rbReservationList.TabStop = true;
            this.rbReservationList.Text = "Reservation List";
            this.rbReservationList.UseVisualStyleBackColor = true;
            // 
            // SettingsStartup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(449, 204);
            this.Controls.Add(this.grpInitialViewOption);
            this.Controls.Add(this.grpLoginScreenOption);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SettingsStartup";
            controlPositionProvider.SetPersistLayout(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.LeftToRightTopToBottom);
            this.Text = "Startup and Login Options";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpLoginScreenOption.ResumeLayout(false);
            this.tblLoginScreenOption.ResumeLayout(false);
            this.tblLoginScreenOption.PerformLayout();
            this.grpInitialViewOption.ResumeLayout(false);
            this.xTableLayoutPanel1.ResumeLayout(false);
            this.xTableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        
        private Norvedex.Common.UI.Win.XButton btnOK;
        private Norvedex.Common.UI.Win.XButton btnCancel;
        private Norvedex.Common.UI.Win.XRadioGroupBox grpLoginScreenOption;
        private Norvedex.Common.UI.Win.XTableLayoutPanel tblLoginScreenOption;
        private Norvedex.Common.UI.Win.XRadioButton rbDisableLogin;
        private Norvedex.Common.UI.Win.XRadioButton rbLoginWithoutPasswords;
        private Norvedex.Common.UI.Win.XRadioButton rbLoginWithPasswords;
        private Norvedex.Common.UI.Win.XLinkLabel linkSetPassword;
        private Norvedex.Common.UI.Win.XGroupBox grpInitialViewOption;
        private Norvedex.Common.UI.Win.XTableLayoutPanel xTableLayoutPanel1;
        private Norvedex.Common.UI.Win.XRadioButton rbCustomerList;
        private Norvedex.Common.UI.Win.XRadioButton rbOccupancyMap;
        private Norvedex.Common.UI.Win.XRadioButton rbReservationList;
    }
}

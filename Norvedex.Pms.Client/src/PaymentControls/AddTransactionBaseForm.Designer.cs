namespace Norvedex.Pms.Client.PaymentControls
{
    partial class AddTransactionBaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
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
            this.pnlTopOne = new Norvedex.Common.UI.Win.XPanel();
            this.pnlTopTwo = new Norvedex.Common.UI.Win.XPanel();
            this.pnlTopThree = new Norvedex.Common.UI.Win.XPanel();
            this.selectGuestControl = new Norvedex.Pms.Client.PaymentControls.SelectGuestControl();
            this.pnlBottom = new Norvedex.Common.UI.Win.XPanel();
            this.pnlBalanceButtons = new Norvedex.Common.UI.Win.XPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tblBalance = new Norvedex.Common.UI.Win.XTableLayoutPanel();
            this.lblStatusInfo = new Norvedex.Common.UI.Win.XLabel();
            this.lblBalanceAmount = new Norvedex.Common.UI.Win.XLabel();
            this.txtNotes = new System.Windows.Forms.TextBox();
            this.lblNotes = new System.Windows.Forms.Label();
            this.pnlBody = new Norvedex.Common.UI.Win.XPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlTopThree.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlBalanceButtons.SuspendLayout();
            this.tblBalance.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTopOne
            // 
            this.pnlTopOne.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopOne.Location = new System.Drawing.Point(0, 0);
            this.pnlTopOne.Name = "pnlTopOne";
            this.pnlTopOne.Size = new System.Drawing.Size(613, 78);
            this.pnlTopOne.TabIndex = 10;
            // 
            // pnlTopTwo
            // 
            this.pnlTopTwo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopTwo.Location = new System.Drawing.Point(0, 78);
            this.pnlTopTwo.Name = "pnlTopTwo";
            this.pnlTopTwo.Size = new System.Drawing.Size(613, 78);
            this.pnlTopTwo.TabIndex = 11;
            // 
            // pnlTopThree
            // 
            this.pnlTopThree.Controls.Add(this.selectGuestControl);
            this.pnlTopThree.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopThree.Location = new System.Drawing.Point(0, 156);
            this.pnlTopThree.Name = "pnlTopThree";
            this.pnlTopThree.Size = new System.Drawing.Size(613, 82);
            this.pnlTopThree.TabIndex = 12;
            // 
            // selectGuestControl
            // 
            this.selectGuestControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectGuestControl.EditGuestEnabled = true;
            this.selectGuestControl.Location = new System.Drawing.Point(0, 0);
            this.selectGuestControl.Name = "selectGuestControl";
            this.selectGuestControl.OtherGuestEnabled = true;
            this.selectGuestControl.Size = new System.Drawing.Size(613, 82);
            this.selectGuestControl.TabIndex = 0;
            this.selectGuestControl.GuestSelected += new System.EventHandler<Norvedex.Pms.Client.PaymentControls.SelectGuestControlEventArgs>(this.selectGuestControl_GuestSelected);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.pnlBalanceButtons);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 416);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(613, 64);
            this.pnlBottom.TabIndex = 14;
            // 
            // pnlBalanceButtons
            // 
            this.pnlBalanceButtons.Controls.Add(this.btnCancel);
            this.pnlBalanceButtons.Controls.Add(this.btnOk);
            this.pnlBalanceButtons.Controls.Add(this.tblBalance);
            this.pnlBalanceButtons.Controls.Add(this.txtNotes);
            this.pnlBalanceButtons.Controls.Add(this.lblNotes);
            this.pnlBalanceButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBalanceButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlBalanceButtons.Name = "pnlBalanceButtons";
            this.pnlBalanceButtons.Size = new System.Drawing.Size(613, 64);
            this.pnlBalanceButtons.TabIndex = 6;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(526, 34);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 41;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(445, 34);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 40;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // tblBalance
            // 
            this.tblBalance.ColumnCount = 2;
            this.tblBalance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblBalance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblBalance.Controls.Add(this.lblStatusInfo, 0, 0);
            this.tblBalance.Controls.Add(this.lblBalanceAmount, 1, 0);
            this.tblBalance.Location = new System.Drawing.Point(9, 34);
            this.tblBalance.Margin = new System.Windows.Forms.Padding(0);
            this.tblBalance.Name = "tblBalance";
            this.tblBalance.RowCount = 1;
            this.tblBalance.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblBalance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tblBalance.Size = new System.Drawing.Size(422, 22);
            this.tblBalance.TabIndex = 39;
            // 
            // lblStatusInfo
            // 
            this.lblStatusInfo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblStatusInfo.AutoSize = true;
            this.lblStatusInfo.Location = new System.Drawing.Point(0, 4);
            this.lblStatusInfo.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblStatusInfo.Name = "lblStatusInfo";
            this.lblStatusInfo.Size = new System.Drawing.Size(72, 13);
            this.lblStatusInfo.TabIndex = 0;
            this.lblStatusInfo.Text = "Balance Due:";
            this.lblStatusInfo.UseMnemonic = false;
            this.lblStatusInfo.UseTransparentPainting = false;
            // 
            // lblBalanceAmount
            // 
            this.lblBalanceAmount.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblBalanceAmount.AutoSize = true;
            this.lblBalanceAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblBalanceAmount.ForeColor = System.Drawing.Color.Red;
            this.lblBalanceAmount.Location = new System.Drawing.Point(75, 4);
            this.lblBalanceAmount.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblBalanceAmount.Name = "lblBalanceAmount";
            this.lblBalanceAmount.Size = new System.Drawing.Size(39, 13);
            this.lblBalanceAmount.TabIndex = 1;
            this.lblBalanceAmount.Text = "$0.00";
            this.lblBalanceAmount.UseMnemonic = false;
            this.lblBalanceAmount.UseTransparentPainting = false;
            // 
            // txtNotes
            // 
            this.txtNotes.Location = new System.Drawing.Point(65, 8);
            this.txtNotes.Name = "txtNotes";
            this.txtNotes.Size = new System.Drawing.Size(501, 20);
            this.txtNotes.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.txtNotes, true);
            // 
            // lblNotes
            // 
            this.lblNotes.AutoSize = true;
            this.lblNotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNotes.Location = new System.Drawing.Point(9, 11);
            this.lblNotes.Name = "lblNotes";
            this.lblNotes.Size = new System.Drawing.Size(44, 13);
            this.lblNotes.TabIndex = 0;
            this.lblNotes.Text = "Notes:";
            // 
            // pnlBody
            // 
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 238);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(613, 178);
            this.pnlBody.TabIndex = 15;
            // 
            // AddTransactionBaseForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(613, 480);
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlTopThree);
            this.Controls.Add(this.pnlTopTwo);
            this.Controls.Add(this.pnlTopOne);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AddTransactionBaseForm";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "AddTransaction";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlTopThree.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBalanceButtons.ResumeLayout(false);
            this.pnlBalanceButtons.PerformLayout();
            this.tblBalance.ResumeLayout(false);
            this.tblBalance.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        protected Norvedex.Common.UI.Win.XPanel pnlTopOne;
        protected Norvedex.Common.UI.Win.XPanel pnlTopTwo;
        protected Norvedex.Common.UI.Win.XPanel pnlTopThree;
        protected Norvedex.Common.UI.Win.XPanel pnlBottom;
        protected Norvedex.Common.UI.Win.XPanel pnlBody;
        protected SelectGuestControl selectGuestControl;
        protected Norvedex.Common.UI.Win.XPanel pnlBalanceButtons;
        protected Norvedex.Common.UI.Win.XTableLayoutPanel tblBalance;
        protected Norvedex.Common.UI.Win.XLabel lblStatusInfo;
        protected Norvedex.Common.UI.Win.XLabel lblBalanceAmount;
        protected System.Windows.Forms.Label lblNotes;
        protected System.Windows.Forms.TextBox txtNotes;
        protected System.Windows.Forms.Button btnOk;
        protected System.Windows.Forms.Button btnCancel;
    }
}

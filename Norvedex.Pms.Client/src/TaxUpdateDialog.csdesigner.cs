/*
 * Designer half of the tax-update dialog: it builds three recalculation radio buttons, a date
 * picker and two header labels. The first label's text holds {0} and {1} placeholders for the tax
 * type and name. btnClose closes the dialog with OK.
 */
namespace Norvedex.Pms.Client
{
    partial class TaxUpdateDialog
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base disposal runs whether or not disposing is true.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new Norvedex.Common.UI.Win.XButton();
            this.rbRecalculateSome = new System.Windows.Forms.RadioButton();
            this.rbRecalculateAll = new System.Windows.Forms.RadioButton();
            this.rbRecalculateNone = new System.Windows.Forms.RadioButton();
            this.dtUpdateDate = new System.Windows.Forms.DateTimePicker();
            this.lblheader1 = new System.Windows.Forms.Label();
            this.lblheader2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(445, 98);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 36;
            this.btnClose.Text = "Continue";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // rbRecalculateSome
            // 
            this.rbRecalculateSome.AutoSize = true;
            this.rbRecalculateSome.Location = new System.Drawing.Point(41, 55);
            this.rbRecalculateSome.Name = "rbRecalculateSome";
            this.rbRecalculateSome.Size = new System.Drawing.Size(286, 17);
            this.rbRecalculateSome.TabIndex = 37;
            this.rbRecalculateSome.TabStop = true;
            this.rbRecalculateSome.Text = "Recalculate taxes on all reservations arriving on or after";
            this.rbRecalculateSome.UseVisualStyleBackColor = true;
            // 
            // rbRecalculateAll
            // 
            this.rbRecalculateAll.AutoSize = true;
            this.rbRecalculateAll.Location = new System.Drawing.Point(41, 79);
            this.rbRecalculateAll.Name = "rbRecalculateAll";
            this.rbRecalculateAll.Size = new System.Drawing.Size(297, 17);
            this.rbRecalculateAll.TabIndex = 38;
            this.rbRecalculateAll.TabStop = true;
            this.rbRecalculateAll.Text = "Recalculate taxes on ALL reservations regardless of date.";
            this.rbRecalculateAll.UseVisualStyleBackColor = true;
            // 
            // rbRecalculateNone
            // 
            this.rbRecalculateNone.AutoSize = true;
            this.rbRecalculateNone.Location = new System.Drawing.Point(41, 103);
            this.rbRecalculateNone.Name = "rbRecalculateNone";
            this.rbRecalculateNone.Size = new System.Drawing.Size(247, 17);
            this.rbRecalculateNone.TabIndex = 39;
            this.rbRecalculateNone.TabStop = true;
            this.rbRecalculateNone.Text = "Do not recalculate taxes, I will do this manually.";
            this.rbRecalculateNone.UseVisualStyleBackColor = true;
            // 
            // dtUpdateDate
            // 
            this.dtUpdateDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtUpdateDate.Location = new System.Drawing.Point(333, 55);
            this.dtUpdateDate.Name = "dtUpdateDate";
            this.dtUpdateDate.Size = new System.Drawing.Size(88, 20);
            this.dtUpdateDate.TabIndex = 40;
            // 
            // lblheader1
            // 
            this.lblheader1.AutoSize = true;
            this.lblheader1.Location = new System.Drawing.Point(13, 17);
            this.lblheader1.Name = "lblheader1";
            this.lblheader1.Size = new System.Drawing.Size(378, 13);
            this.lblheader1.TabIndex = 41;
            this.lblheader1.Text = "{0} \'{1}\' has been updated. If you wish, you can automatically recalculate taxes";
            // 
            // lblheader2
            // 
            this.lblheader2.AutoSize = true;
            this.lblheader2.Location = new System.Drawing.Point(12, 30);
            this.lblheader2.Name = "lblheader2";
            this.lblheader2.Size = new System.Drawing.Size(319, 13);
            this.lblheader2.TabIndex = 42;
            this.lblheader2.Text = "on affected reservations. Please choose one of the options below:";
            // 
            // TaxUpdateDialog
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(532, 132);
            this.Controls.Add(this.lblheader2);
            this.Controls.Add(this.lblheader1);
            this.Controls.Add(this.dtUpdateDate);
            this.Controls.Add(this.rbRecalculateNone);
            this.Controls.Add(this.rbRecalculateAll);
            this.Controls.Add(this.rbRecalculateSome);
            this.Controls.Add(this.btnClose);
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.Name = "TaxUpdateDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.NONE);
            this.Text = "Taxes";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Also the accept button, so Enter closes with OK; any other close gives UpdateNone.
        /// </summary>
        private Norvedex.Common.UI.Win.XButton btnClose;
        private System.Windows.Forms.RadioButton rbRecalculateSome;
        private System.Windows.Forms.RadioButton rbRecalculateAll;
        private System.Windows.Forms.RadioButton rbRecalculateNone;
        /// <summary>
        /// Read only when rbRecalculateSome is checked, becoming updateDate.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtUpdateDate;
        private System.Windows.Forms.Label lblheader1;
        private System.Windows.Forms.Label lblheader2;
    }
}

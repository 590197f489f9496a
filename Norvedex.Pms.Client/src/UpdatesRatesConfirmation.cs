/*
 * Asks, as a modal dialog, whether a room change should also change the rates, and turns the two
 * radio buttons into the form's DialogResult. InitializeComponent builds the controls, then the
 * constructor restores the saved layout. Pressing OK runs btnYes_Click, which reads the option
 * that starts checked and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Pms.Client.Properties;
using Norvedex.Pms.UI.Win;
using Norvedex.Common.UI.Win;
using System.Data.SqlClient;
using System.Timers;
using Business = Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Modal prompt for whether rates follow a room change. The caller reads DialogResult: No keeps
    /// the rates and Yes updates them. Closing with the title-bar box yields Cancel, which is
    /// neither.
    /// </summary>
    public class UpdatesRatesConfirmation : Norvedex.Pms.UI.Win.PmsForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.RadioButton rbDontUpdate;
        private System.Windows.Forms.RadioButton radioButton1;

        protected override void Dispose(bool disposing)
        {
            // The null check is needed because InitializeComponent never creates components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.btnYes = new System.Windows.Forms.Button();
            this.rbDontUpdate = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(374, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Would you like to update the rates based on the new room or keep the same?";
            // 
            // btnYes
            // 
            this.btnYes.Location = new System.Drawing.Point(160, 95);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 3;
            this.btnYes.Text = "OK";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // rbDontUpdate
            // 
            this.rbDontUpdate.AutoSize = true;
            this.rbDontUpdate.Checked = true;
            this.rbDontUpdate.Location = new System.Drawing.Point(15, 38);
            this.rbDontUpdate.Name = "rbDontUpdate";
            this.rbDontUpdate.Size = new System.Drawing.Size(373, 17);
            this.rbDontUpdate.TabIndex = 5;
            this.rbDontUpdate.TabStop = true;
            this.rbDontUpdate.Text = "No, DO NOT update rates (you can always manually adjust the rates later)";
            this.rbDontUpdate.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(15, 61);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(129, 17);
            this.radioButton1.TabIndex = 6;
            this.radioButton1.Text = "Yes, update the rates ";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // UpdatesRatesConfirmation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 130);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.rbDontUpdate);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.label1);
            this.HelpButton = false;
            this.Name = "UpdatesRatesConfirmation";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabOrderProvider.SetTabScheme(this, Norvedex.Common.UI.Win.XTabOrderManager.TabScheme.RowWise);
            this.Text = "Update Room Rates?";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public UpdatesRatesConfirmation()
        {
            InitializeComponent();

            // This runs after InitializeComponent so that the saved layout is applied last.
            LoadFormPositions("UpdatesRatesConfirmation", Session.UserSettings);
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            // Only the "don't update" option is tested. It starts checked, so pressing OK without
            // a change gives No.
            if (rbDontUpdate.Checked)
            {
                this.DialogResult = DialogResult.No;
            }
            else
            {
                // Reaching here means radioButton1 is checked, since both radio buttons sit on
                // this form and so act as one group.
                this.DialogResult = DialogResult.Yes;
            }
            this.Close();
        }
    }
}

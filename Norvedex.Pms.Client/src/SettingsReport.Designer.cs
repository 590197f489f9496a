using System.Windows.Forms;
using Norvedex.Common.UI.Win;

namespace Norvedex.Pms.Client
{
    partial class SettingsReport
    {
        private System.ComponentModel.IContainer components = null;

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
            this.btnCancel = new XButton();
            this.btnOk = new XButton();
            this.grpDefaults = new XGroupBox();
            this.cbOccupancy = new CheckBox();
            this.grpHousekeeping = new GroupBox();
            this.label1 = new Label();
            this.ddlChangeSheets = new XComboBox();
            this.grpRoomSortBy = new GroupBox();
            this.rbRoomAbbreviation = new RadioButton();
            this.rbRoomType = new RadioButton();
            this.rbRoomName = new RadioButton();
            this.groupBox1 = new GroupBox();
            this.rbDeparture = new RadioButton();
            this.rbArrival = new RadioButton();
            this.groupBox2 = new GroupBox();
            this.label2 = new Label();
            this.cbReportWdState = new XComboBox();
            this.groupBox3 = new GroupBox();
            this.label3 = new Label();
            this.cbTimeout = new XComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpDefaults.SuspendLayout();
            this.grpHousekeeping.SuspendLayout();
            this.grpRoomSortBy.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(244, 437);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(163, 437);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpDefaults
            // 
            this.grpDefaults.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grpDefaults.AutosizeWidth = true;
            this.grpDefaults.Controls.Add(this.cbOccupancy);
            this.grpDefaults.Location = new System.Drawing.Point(12, 10);
            this.grpDefaults.Name = "grpDefaults";
            this.grpDefaults.Size = new System.Drawing.Size(307, 52);
            this.grpDefaults.TabIndex = 2;
            this.grpDefaults.TabStop = false;
            this.grpDefaults.Text = "Occupancy";
            // 
            // cbOccupancy
            // 
            this.cbOccupancy.AutoSize = true;
            this.cbOccupancy.Location = new System.Drawing.Point(6, 19);
            this.cbOccupancy.Name = "cbOccupancy";
            this.cbOccupancy.Size = new System.Drawing.Size(291, 17);
            this.cbOccupancy.TabIndex = 0;
            this.cbOccupancy.TabStop = false;
            this.cbOccupancy.Text = "Include out of service rooms in occupancy % calculation";
            this.cbOccupancy.UseVisualStyleBackColor = true;
            // 
            // grpHousekeeping
            // 
            this.grpHousekeeping.Controls.Add(this.label1);
            this.grpHousekeeping.Controls.Add(this.ddlChangeSheets);
            this.grpHousekeeping.Location = new System.Drawing.Point(12, 69);
            this.grpHousekeeping.Name = "grpHousekeeping";
            this.grpHousekeeping.Size = new System.Drawing.Size(307, 54);
            this.grpHousekeeping.TabIndex = 3;
            this.grpHousekeeping.TabStop = false;
            this.grpHousekeeping.Text = "Housekeeping";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(49, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(207, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Number of nights between sheet changes.";
            // 
            // ddlChangeSheets
            // 
            this.ddlChangeSheets.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ddlChangeSheets.FormattingEnabled = true;
            this.ddlChangeSheets.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7"});
            this.ddlChangeSheets.Location = new System.Drawing.Point(6, 19);
            this.ddlChangeSheets.Name = "ddlChangeSheets";
            this.ddlChangeSheets.Size = new System.Drawing.Size(37, 21);
            this.ddlChangeSheets.Sorted = true;
            this.ddlChangeSheets.TabIndex = 0;
            this.ruleValidationProvider.SetValidateRules(this.ddlChangeSheets, true);
            // 
            // grpRoomSortBy
            // 
            this.grpRoomSortBy.Controls.Add(this.rbRoomAbbreviation);
            this.grpRoomSortBy.Controls.Add(this.rbRoomType);
            this.grpRoomSortBy.Controls.Add(this.rbRoomName);
            this.grpRoomSortBy.Location = new System.Drawing.Point(12, 129);
            this.grpRoomSortBy.Name = "grpRoomSortBy";
            this.grpRoomSortBy.Size = new System.Drawing.Size(307, 102);
            this.grpRoomSortBy.TabIndex = 4;
            this.grpRoomSortBy.TabStop = false;
            this.grpRoomSortBy.Text = "Sort Rooms By";
            // 
            // rbRoomAbbreviation
            // 
            this.rbRoomAbbreviation.AutoSize = true;
            this.rbRoomAbbreviation.Location = new System.Drawing.Point(6, 42);
            this.rbRoomAbbreviation.Name = "rbRoomAbbreviation";
            this.rbRoomAbbreviation.Size = new System.Drawing.Size(115, 17);
            this.rbRoomAbbreviation.TabIndex = 2;
            this.rbRoomAbbreviation.TabStop = true;
            this.rbRoomAbbreviation.Text = "Room Abbreviation";
            this.rbRoomAbbreviation.UseVisualStyleBackColor = true;
            // 
            // rbRoomType
            // 
            this.rbRoomType.AutoSize = true;
            this.rbRoomType.Location = new System.Drawing.Point(6, 65);
            this.rbRoomType.Name = "rbRoomType";
            this.rbRoomType.Size = new System.Drawing.Size(80, 17);
            this.rbRoomType.TabIndex = 1;
            this.rbRoomType.TabStop = true;
            this.rbRoomType.Text = "Room Type";
            this.rbRoomType.UseVisualStyleBackColor = true;
            // 
            // rbRoomName
            // 
            this.rbRoomName.AutoSize = true;
            this.rbRoomName.Location = new System.Drawing.Point(6, 19);
            this.rbRoomName.Name = "rbRoomName";
            this.rbRoomName.Size = new System.Drawing.Size(84, 17);
            this.rbRoomName.TabIndex = 0;
            this.rbRoomName.TabStop = true;
            this.rbRoomName.Text = "Room Name";
            this.rbRoomName.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbDeparture);
            this.groupBox1.Controls.Add(this.rbArrival);
            this.groupBox1.Location = new System.Drawing.Point(12, 241);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(307, 73);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Configure BB.com Direct Deposits  Date";
            // 
            // rbDeparture
            // 
            this.rbDeparture.AutoSize = true;
            this.rbDeparture.Location = new System.Drawing.Point(6, 42);
            this.rbDeparture.Name = "rbDeparture";
            this.rbDeparture.Size = new System.Drawing.Size(198, 17);
            this.rbDeparture.TabIndex = 2;
            this.rbDeparture.TabStop = true;
            this.rbDeparture.Text = "Set Direct Deposit on departure date";
            this.rbDeparture.UseVisualStyleBackColor = true;
            // 
            // rbArrival
            // 
            this.rbArrival.AutoSize = true;
            this.rbArrival.Location = new System.Drawing.Point(6, 19);
            this.rbArrival.Name = "rbArrival";
            this.rbArrival.Size = new System.Drawing.Size(181, 17);
            this.rbArrival.TabIndex = 0;
            this.rbArrival.TabStop = true;
            this.rbArrival.Text = "Set Direct Deposit on arrival date";
            this.rbArrival.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.cbReportWdState);
            this.groupBox2.Location = new System.Drawing.Point(12, 320);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(307, 49);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Report Document";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(116, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Open report document ";
            // 
            // cbReportWdState
            // 
            this.cbReportWdState.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbReportWdState.FormattingEnabled = true;
            this.cbReportWdState.Location = new System.Drawing.Point(128, 17);
            this.cbReportWdState.Name = "cbReportWdState";
            this.cbReportWdState.Size = new System.Drawing.Size(128, 21);
            this.cbReportWdState.Sorted = true;
            this.cbReportWdState.TabIndex = 0;
            this.ruleValidationProvider.SetValidateRules(this.cbReportWdState, true);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.cbTimeout);
            this.groupBox3.Location = new System.Drawing.Point(12, 372);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(307, 49);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Report Timeout";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Report timeout:";
            // 
            // cbTimeout
            // 
            this.cbTimeout.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbTimeout.FormattingEnabled = true;
            this.cbTimeout.Location = new System.Drawing.Point(128, 17);
            this.cbTimeout.Name = "cbTimeout";
            this.cbTimeout.Size = new System.Drawing.Size(128, 21);
            this.cbTimeout.TabIndex = 0;
            this.ruleValidationProvider.SetValidateRules(this.cbTimeout, true);
            // 
            // SettingsReport
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(331, 470);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpRoomSortBy);
            this.Controls.Add(this.grpHousekeeping);
            this.Controls.Add(this.grpDefaults);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximumSize = new System.Drawing.Size(337, 495);
            this.MinimumSize = new System.Drawing.Size(337, 495);
            this.Name = "SettingsReport";
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Report Settings";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpDefaults.ResumeLayout(false);
            this.grpDefaults.PerformLayout();
            this.grpHousekeeping.ResumeLayout(false);
            this.grpHousekeeping.PerformLayout();
            this.grpRoomSortBy.ResumeLayout(false);
            this.grpRoomSortBy.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        private XButton btnCancel;
        private XButton btnOk;
        private XGroupBox grpDefaults;
        private CheckBox cbOccupancy;
        private GroupBox grpHousekeeping;
        private Label label1;
        private XComboBox ddlChangeSheets;
        private GroupBox grpRoomSortBy;
        private RadioButton rbRoomAbbreviation;
        private RadioButton rbRoomType;
        private RadioButton rbRoomName;
        private GroupBox groupBox1;
        private RadioButton rbDeparture;
        private RadioButton rbArrival;
        private GroupBox groupBox2;
        private Label label2;
        private XComboBox cbReportWdState;
        private GroupBox groupBox3;
        private Label label3;
        private XComboBox cbTimeout;
    }
}

using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    partial class CustomFieldListEdit
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Norvedex.Pms.Client.AddEditDeletePanel toolbarAddEdDel;
        private Norvedex.Common.UI.Win.XListBox listFields;
        private Norvedex.Common.UI.Win.XLabel lblTitle;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.listFields = new Norvedex.Common.UI.Win.XListBox();
            this.lblTitle = new Norvedex.Common.UI.Win.XLabel();
            this.toolbarAddEdDel = new Norvedex.Pms.Client.AddEditDeletePanel();
            this.SuspendLayout();
            // 
            // listFields
            // 
            this.listFields.FormattingEnabled = true;
            this.listFields.Location = new System.Drawing.Point(8, 27);
            this.listFields.Name = "listFields";
            this.listFields.Size = new System.Drawing.Size(203, 95);
            this.listFields.TabIndex = 5;
            this.listFields.DoubleClick += new System.EventHandler(this.listFields_DoubleClick);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblTitle.Location = new System.Drawing.Point(5, 7);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(40, 13);
            this.lblTitle.TabIndex = 6;
            this.lblTitle.Text = "Fields";
            this.lblTitle.UseMnemonic = false;
            this.lblTitle.UseTransparentPainting = false;
            // 
            // toolbarAddEdDel
            // 
            this.toolbarAddEdDel.AddEnabled = false;
            this.toolbarAddEdDel.AddVisible = false;
            this.toolbarAddEdDel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.toolbarAddEdDel.AutoSize = false;
            this.toolbarAddEdDel.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarAddEdDel.DeleteEnabled = false;
            this.toolbarAddEdDel.DeleteVisible = false;
            this.toolbarAddEdDel.Dock = System.Windows.Forms.DockStyle.None;
            this.toolbarAddEdDel.EditEnabled = true;
            this.toolbarAddEdDel.EditVisible = true;
            this.toolbarAddEdDel.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbarAddEdDel.Location = new System.Drawing.Point(150, 2);
            this.toolbarAddEdDel.Name = "toolbarAddEdDel";
            this.toolbarAddEdDel.Size = new System.Drawing.Size(61, 25);
            this.toolbarAddEdDel.TabIndex = 4;
            this.toolbarAddEdDel.UnbindableAddEnabled = true;
            this.toolbarAddEdDel.UnbindableDeleteEnabled = true;
            this.toolbarAddEdDel.UnbindableEditEnabled = true;
            this.toolbarAddEdDel.EditClick += new System.EventHandler(this.toolbarAddEdDel_EditClick);
            // 
            // CustomFieldListEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.toolbarAddEdDel);
            this.Controls.Add(this.listFields);
            this.Name = "CustomFieldListEdit";
            this.Size = new System.Drawing.Size(214, 125);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		
		#endregion
    }
}

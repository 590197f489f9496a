namespace Norvedex.Pms.Client {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Norvedex.Common.UI.Win;
    
    public partial class FilterRow {
        
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private IContainer components = null;
        private XButton btnDelete;
        private XComboBox ddlConditionalR;
        private XComboBox ddlField;
        private XFlowLayoutPanel flpMain;
        
        private FilterOperandPanel fltOperandPanelR;
        private FilterOperandPanel fltPreOperandPanelP;
        private XComboBox ddlConditionalP;
        private FilterOperandPanel fltOperandPanelP;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flpRegular;
        private FlowLayoutPanel flpPreConditional;
        
        public FilterRow() {
            this.InitializeComponent();
            fltOperandPanelP.FilterApply += this.FilterOperandPanelFilterApply;
            fltOperandPanelR.FilterApply += this.FilterOperandPanelFilterApply;
            fltPreOperandPanelP.FilterApply += this.FilterOperandPanelFilterApply;
        }

        void FilterRow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
            }
        }

        public void SetFilters(System.Collections.Generic.IList<Norvedex.Pms.Business.IFilterTemplate> filterTemplates) {
            this._filterTemplates = System.Linq.Enumerable.ToArray(filterTemplates);
            this.ddlField.DisplayMember = "FieldText";
            this.ddlField.DataSource = this._filterTemplates;
            this.ddlField.SelectedIndex = 0;
        }
        
        public void SetFormDefault(string filterData) {
            Norvedex.Pms.Business.SerializableDictionary dictionary = new Norvedex.Pms.Business.SerializableDictionary( filterData );
            foreach (System.Collections.Generic.KeyValuePair<string, object> de in dictionary.Data) {
                switch (de.Key) {
                    case "ddlField":
                        ddlField.SelectedIndex = (int)de.Value;
                        break;
                    case "ddlConditionalP":
                        string val = (string)de.Value;
                        if (ddlConditionalP.FindStringExact(val) >= 0) {
                            ddlConditionalP.Text = val;
                        }
                        break;
                    case "ddlConditionalR":
                        val = (string)de.Value;
                        if (ddlConditionalR.FindStringExact(val) >= 0) {
                            ddlConditionalR.Text = val;
                        }
                        break;
                    case "fltOperandPanelR":
                        fltOperandPanelR.SetFormDefault((string)de.Value);
                        break;
                    case "fltPreOperandPanelP":
                        fltPreOperandPanelP.SetFormDefault((string)de.Value);
                        break;
                    case "fltOperandPanelP":
                        fltOperandPanelP.SetFormDefault((string)de.Value);
                        break;
                }
            }
        }
        
        public string GetFormDefault() {
            Norvedex.Pms.Business.SerializableDictionary dictionary = new Norvedex.Pms.Business.SerializableDictionary();
            dictionary["ddlField"] = ddlField.SelectedIndex;
            dictionary["ddlConditionalP"] = ddlConditionalP.Text;
            dictionary["ddlConditionalR"] = ddlConditionalR.Text;
            dictionary["fltOperandPanelR"] = fltOperandPanelR.GetFormDefault();
            dictionary["fltPreOperandPanelP"] = fltPreOperandPanelP.GetFormDefault();
            dictionary["fltOperandPanelP"] = fltOperandPanelP.GetFormDefault();
            
            return dictionary.ToString();
        }

        public bool ShowDelete
        {
            get { return _showDelete; }
            set
            {
                _showDelete = value;
                btnDelete.Visible = value;
            }
        }

        public event EventHandler Deleted;
        
        public Norvedex.Pms.Business.Filter GetFilter() {
            Norvedex.Pms.Business.IFilterTemplate filterTemplate = (Norvedex.Pms.Business.IFilterTemplate)this.ddlField.SelectedValue;
            if (flpRegular.Enabled)
            {
                Norvedex.Pms.Business.Conditional conditional = ((Norvedex.Pms.Business.BindableConditional)ddlConditionalR.SelectedValue).Value;
                var operandValues = this.fltOperandPanelR.OperandValues;
                return new Norvedex.Pms.Business.Filter(filterTemplate, conditional, operandValues);
            }
            Norvedex.Pms.Business.Conditional conditionalP = ((Norvedex.Pms.Business.BindableConditional)ddlConditionalP.SelectedValue).Value;
            var operandValuesP = this.fltOperandPanelP.OperandValues;
            return new Norvedex.Pms.Business.Filter(filterTemplate, conditionalP, operandValuesP) { PreConditionalOperandValues = fltPreOperandPanelP.OperandValues };
        }
        
        public bool ValidateOperands()
        {
            if (flpRegular.Enabled)
                return fltOperandPanelR.ValidateOperands();
            return fltPreOperandPanelP.ValidateOperands() && fltOperandPanelP.ValidateOperands();
        }

        private void BtnDeleteClick(object sender, EventArgs e) {
            if (Deleted != null) {
                Deleted(this, new EventArgs());
            }
        }
        
        private void DdlFieldSelectedIndexChanged(object sender, EventArgs e) {
            Norvedex.Pms.Business.IFilterTemplate filterTemplate = (Norvedex.Pms.Business.IFilterTemplate)ddlField.SelectedValue;

            if (filterTemplate == null)
            {
                return;
            }

            var preConditionalOperand = filterTemplate.GetPreConditionalOperand();
            if ((preConditionalOperand is Norvedex.Pms.Business.NullOperandInfo))
            {
                flpRegular.Show();
                flpPreConditional.Hide();

                flpRegular.Enabled = true;
                flpPreConditional.Enabled = false;

                ddlConditionalR.DisplayMember = "Name";
                ddlConditionalR.DataSource = Norvedex.Pms.Business.BindableConditional.GetListFromConditionalList(filterTemplate.Conditionals);
                ddlConditionalR.SelectedIndex = 0;
                RefreshROperands();
            }
            else
            {
                flpRegular.Hide();
                flpPreConditional.Show();

                flpRegular.Enabled = false;
                flpPreConditional.Enabled = true;

                fltPreOperandPanelP.OperandInfo = preConditionalOperand;

                ddlConditionalP.DisplayMember = "Name";
                ddlConditionalP.DataSource = Norvedex.Pms.Business.BindableConditional.GetListFromConditionalList(filterTemplate.Conditionals);
                ddlConditionalP.SelectedIndex = 0;
                RefreshPOperands();
            }
        }
        
        private void DdlConditionalRSelectedValueChanged(object sender, EventArgs e) {
            RefreshROperands();
        }
        
        private void RefreshROperands() {
            Norvedex.Pms.Business.IFilterTemplate filterTemplate = (Norvedex.Pms.Business.IFilterTemplate)ddlField.SelectedValue;
            if (filterTemplate == null)
                return;
            Norvedex.Pms.Business.Conditional conditional = ((Norvedex.Pms.Business.BindableConditional)ddlConditionalR.SelectedItem).Value;
            
            fltOperandPanelR.OperandInfo = filterTemplate.GetOperand(conditional);
        }

        private void DdlConditionalPSelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshPOperands();
        }

        private void RefreshPOperands()
        {
            Norvedex.Pms.Business.IFilterTemplate filterTemplate = (Norvedex.Pms.Business.IFilterTemplate)ddlField.SelectedValue;
            if (filterTemplate == null)
                return;
            Norvedex.Pms.Business.Conditional conditional = ((Norvedex.Pms.Business.BindableConditional)ddlConditionalP.SelectedItem).Value;

            fltOperandPanelP.OperandInfo = filterTemplate.GetOperand(conditional);
        }

        public event EventHandler<FilterApplyEventArgs> FilterApply;
        private System.Collections.Generic.IList<Business.IFilterTemplate> _filterTemplates;
        private bool _showDelete;
        
        private void FilterOperandPanelFilterApply(object sender, FilterOperandPanel.FilterApplyEventArgs e)
        {
            FilterApply(this, new FilterApplyEventArgs());
        }

        public class FilterApplyEventArgs : EventArgs
        {
            public FilterApplyEventArgs()
            {
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// 
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// 
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterRow));
            this.flpMain = new Norvedex.Common.UI.Win.XFlowLayoutPanel();
            this.ddlField = new Norvedex.Common.UI.Win.XComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flpRegular = new System.Windows.Forms.FlowLayoutPanel();
            this.ddlConditionalR = new Norvedex.Common.UI.Win.XComboBox();
            this.fltOperandPanelR = new FilterOperandPanel();
            this.flpPreConditional = new System.Windows.Forms.FlowLayoutPanel();
            this.fltPreOperandPanelP = new FilterOperandPanel();
            this.ddlConditionalP = new Norvedex.Common.UI.Win.XComboBox();
            this.fltOperandPanelP = new FilterOperandPanel();
            this.btnDelete = new Norvedex.Common.UI.Win.XButton();
            this.flpMain.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flpRegular.SuspendLayout();
            this.flpPreConditional.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpMain
            // 
            this.flpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpMain.Controls.Add(this.ddlField);
            this.flpMain.Controls.Add(this.flowLayoutPanel1);
            this.flpMain.Controls.Add(this.btnDelete);
            this.flpMain.Location = new System.Drawing.Point(0, 0);
            this.flpMain.Margin = new System.Windows.Forms.Padding(0);
            this.flpMain.Name = "flpMain";
            this.flpMain.Size = new System.Drawing.Size(734, 55);
            this.flpMain.TabIndex = 0;
            this.flpMain.AutoSize = true;
            // 
            // ddlField
            // 
            this.ddlField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlField.FormattingEnabled = true;
            this.ddlField.Location = new System.Drawing.Point(3, 3);
            this.ddlField.Name = "ddlField";
            this.ddlField.Size = new System.Drawing.Size(154, 21);
            this.ddlField.TabIndex = 0;
            this.ddlField.SelectedIndexChanged += new System.EventHandler(this.DdlFieldSelectedIndexChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.flpRegular);
            this.flowLayoutPanel1.Controls.Add(this.flpPreConditional);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(160, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(546, 55);
            this.flowLayoutPanel1.TabIndex = 5;
            // 
            // flpRegular
            // 
            this.flpRegular.Controls.Add(this.ddlConditionalR);
            this.flpRegular.Controls.Add(this.fltOperandPanelR);
            this.flpRegular.Location = new System.Drawing.Point(0, 0);
            this.flpRegular.Margin = new System.Windows.Forms.Padding(0);
            this.flpRegular.Name = "flpRegular";
            this.flpRegular.Size = new System.Drawing.Size(546, 28);
            this.flpRegular.TabIndex = 2;
            // 
            // ddlConditionalR
            // 
            this.ddlConditionalR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlConditionalR.FormattingEnabled = true;
            this.ddlConditionalR.Location = new System.Drawing.Point(3, 3);
            this.ddlConditionalR.Name = "ddlConditionalR";
            this.ddlConditionalR.Size = new System.Drawing.Size(154, 21);
            this.ddlConditionalR.TabIndex = 1;
            this.ddlConditionalR.SelectedIndexChanged += new System.EventHandler(this.DdlConditionalRSelectedValueChanged);
            // 
            // fltOperandPanelR
            // 
            this.fltOperandPanelR.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.fltOperandPanelR.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fltOperandPanelR.Location = new System.Drawing.Point(163, 3);
            this.fltOperandPanelR.Name = "fltOperandPanelR";
            this.fltOperandPanelR.OperandInfo = null;
            this.fltOperandPanelR.Size = new System.Drawing.Size(336, 21);
            this.fltOperandPanelR.TabIndex = 4;
            // 
            // flpPreConditional
            // 
            this.flpPreConditional.Controls.Add(this.fltPreOperandPanelP);
            this.flpPreConditional.Controls.Add(this.ddlConditionalP);
            this.flpPreConditional.Controls.Add(this.fltOperandPanelP);
            this.flpPreConditional.Location = new System.Drawing.Point(0, 28);
            this.flpPreConditional.Margin = new System.Windows.Forms.Padding(0);
            this.flpPreConditional.Name = "flpPreConditional";
            this.flpPreConditional.Size = new System.Drawing.Size(546, 27);
            this.flpPreConditional.TabIndex = 6;
            // 
            // fltPreOperandPanelP
            // 
            this.fltPreOperandPanelP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fltPreOperandPanelP.Location = new System.Drawing.Point(3, 3);
            this.fltPreOperandPanelP.Name = "fltPreOperandPanelP";
            this.fltPreOperandPanelP.OperandInfo = null;
            this.fltPreOperandPanelP.Size = new System.Drawing.Size(165, 22);
            this.fltPreOperandPanelP.TabIndex = 5;
            // 
            // ddlConditionalP
            // 
            this.ddlConditionalP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlConditionalP.FormattingEnabled = true;
            this.ddlConditionalP.Location = new System.Drawing.Point(174, 3);
            this.ddlConditionalP.Name = "ddlConditionalP";
            this.ddlConditionalP.Size = new System.Drawing.Size(154, 21);
            this.ddlConditionalP.TabIndex = 1;
            this.ddlConditionalP.SelectedIndexChanged += new System.EventHandler(this.DdlConditionalPSelectedIndexChanged);
            // 
            // fltOperandPanelP
            // 
            this.fltOperandPanelP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.fltOperandPanelP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fltOperandPanelP.Location = new System.Drawing.Point(334, 3);
            this.fltOperandPanelP.Name = "fltOperandPanelP";
            this.fltOperandPanelP.OperandInfo = null;
            this.fltOperandPanelP.Size = new System.Drawing.Size(195, 22);
            this.fltOperandPanelP.TabIndex = 4;
            // 
            // btnDelete
            // 
            this.btnDelete.FlatAppearance.BorderSize = 0;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.Location = new System.Drawing.Point(709, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(22, 22);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Visible = false;
            this.btnDelete.Click += new System.EventHandler(this.BtnDeleteClick);
            this.btnDelete.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDelete.AutoSize = true;
            // 
            // FilterRow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flpMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FilterRow";
            this.Size = new System.Drawing.Size(734, 55);
            this.flpMain.ResumeLayout(false);
            this.flpMain.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flpRegular.ResumeLayout(false);
            this.flpPreConditional.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

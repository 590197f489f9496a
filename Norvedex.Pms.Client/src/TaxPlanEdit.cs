/*
 * A modal dialog edits one tax plan's name and the set of tax IDs it includes. A static entry
 * point for add or edit starts an edit on the plan's parent collection. ShowTaxPlanEditForm then
 * builds the form, calls AddBindings to bind the name and create one check box per tax, and shows
 * it. Each check box toggle writes straight into the plan's TaxIds list and rebuilds the summary
 * label. After the dialog closes, the snapshots taken in AddBindings are compared with the current
 * state to decide whether the parent edit is applied or cancelled. An out flag tells the caller
 * whether the tax selection changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;
using Norvedex.Pms.Business;

namespace Norvedex.Pms.Client
{
    public class TaxPlanEdit : PmsForm
    {
        /// <summary>
        /// ShowTaxPlanEditForm assigns this and _taxes before AddBindings runs, and every other
        /// instance method reads them, so both must be set first.
        /// </summary>
        private TaxPlan _taxPlan;
        private TaxCollection _taxes;

        /// <summary>
        /// Keyed by tax ID; the value records whether that tax was in the plan when the form
        /// opened.
        /// </summary>
        private Dictionary<double, bool> originalTaxes;
        private Dictionary<double, XCheckBox> taxCheckBoxes;

        private string originalName;

        private IContainer components;
        private XButton btnCancel;
        private XButton btnOK;
        private XLabel lblDescription;
        private XGroupBox grpTaxes;
        private XTableLayoutPanel tblName;
        private XLabel lblName;
        private XTextBox txtName;
        private XTableLayoutPanel tblTaxes;
        private XLabel lblNoTaxes;
        private XTableLayoutPanel tblBottom;
        private XPanel panTaxes;

        /// <summary>
        /// Compares against the snapshot rather than tracking edits, so renaming a plan and then
        /// typing the old name back reports no change.
        /// </summary>
        private bool NameChanged
        {
            get
            {
                return originalName != _taxPlan.Name;
            }
        }

        private bool TaxesChanged
        {
            get
            {
                // With no taxes defined both dictionaries are empty and this reports no change.
                foreach (double id in originalTaxes.Keys)
                {
                    // Every key in originalTaxes also has an entry in taxCheckBoxes because
                    // AddBindings fills both in the same loop, so this lookup cannot miss.
                    if (originalTaxes[id] != taxCheckBoxes[id].Checked)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        
        public TaxPlanEdit()
        {
            InitializeComponent();
            LoadFormPositions("TaxPlanEditPositions", Session.UserSettings);
        }
        
        private void AddBindings()
        {
            DefaultBind(txtName, _taxPlan, "Name");

            // Snapshots of the name and of each tax's checked state are taken here, before the
            // user can edit, so NameChanged and TaxesChanged can later compare against them.
            originalName = _taxPlan.Name;
            originalTaxes = new Dictionary<double, bool>();
            taxCheckBoxes = new Dictionary<double, XCheckBox>();

            if (_taxes.Count > 0)
            {
                // The placeholder label occupies row 0; it is removed so each tax check box can
                // take rows 0 through Count - 1.
                tblTaxes.Controls.Remove(lblNoTaxes);
                // With three taxes, RowCount becomes 3, and the loop adds one AutoSize row style
                // for each of rows 0, 1 and 2.
                tblTaxes.RowCount = _taxes.Count;
                
                for (int i = 0; i < _taxes.Count; i++)
                {
                    Tax tax = _taxes[i];
                    tblTaxes.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                    XCheckBox taxCheck = new XCheckBox();
                    taxCheck.Text = tax.Name;
                    // The ID is stored as a boxed double because TaxCheck_CheckedChanged unboxes
                    // it with a direct double cast, which throws if the Tag holds any other type.
                    taxCheck.Tag = tax.ID;
                    taxCheck.AutoSize = true;
                    bool inPlan = _taxPlan.TaxIds.Contains(tax.ID);
                    taxCheck.Checked = inPlan;
                    // Checked is set before the handler is attached below, so this initial state
                    // does not write back into TaxIds.
                    originalTaxes[tax.ID] = inPlan;
                    taxCheckBoxes[tax.ID] = taxCheck;

                    taxCheck.CheckedChanged += new EventHandler(TaxCheck_CheckedChanged);
                    tblTaxes.Controls.Add(taxCheck);
                    tblTaxes.SetRow(taxCheck, i);
                }
            }


            // Runs once here so the label already shows the plan's existing taxes before the user
            // touches a check box.
            UpdateLabel();
            
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Unlike btnCancel, btnOK is given no DialogResult in InitializeComponent, so the OK
            // result that ShowTaxPlanEditForm tests has to come out of Save.
            Save(_taxPlan);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Cancel(_taxPlan);
        }
        

        /// <summary>
        /// Closing by the window's close box also gives Cancel, so this rolls back the plan the
        /// same way as the Cancel button.
        /// </summary>
        private void TaxPlanEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
            {
                Cancel(_taxPlan);
            }
        }

        private void TaxCheck_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox taxCheck = (CheckBox)sender;
            double taxId = (double)taxCheck.Tag;

            // Unchecking removes the ID, and checking adds it only when it is absent, so toggling
            // a box on and off repeatedly leaves at most one copy of that ID from this path.
            if (!taxCheck.Checked)
            {
                _taxPlan.TaxIds.Remove(taxId);
            }
            else if (!_taxPlan.TaxIds.Contains(taxId))
            {
                _taxPlan.TaxIds.Add(taxId);
            }  

            UpdateLabel();
        }

        private void UpdateLabel()
        {
            // A plan holding a 0.05 percentage tax and a fixed tax of 2 yields "Total tax =
            // 5.0000% + " followed by the amount in the current culture's currency format and the
            // lowercased calculation name. A tax of any other amount type adds no term but still
            // gets its separator.
            if (_taxPlan.TaxIds.Count > 0)
            {
                lblDescription.Text = "Total tax = ";
                foreach (double taxId in _taxPlan.TaxIds)
                {
                    // Every ID in TaxIds is looked up in _taxes; the label assumes each one is
                    // present there.
                    Tax tax = _taxes.GetByID(taxId);
                    switch (tax.GetAmountType(DateTime.Now))
                    {
                        case AmountType.PercentageAdjust:
                            // A Flat amount is treated as a fraction and shown as a percentage,
                            // e.g. 0.0825 becomes "8.2500%".
                            lblDescription.Text += (tax.GetAmount(DateTime.Now) * 100).ToString("F4") + "%";
                            break;
                        case AmountType.FixedAdjust:
                            lblDescription.Text += tax.GetAmount(DateTime.Now).ToString("C2");
                            lblDescription.Text += " " + NameAttribute.GetValue(tax.GetCalculation(DateTime.Now)).ToLower();
                            break;
                    }

                    // The separator is skipped by comparing the ID to the last list entry, so the
                    // final term gets no trailing " + "; an ID appearing twice in the list would
                    // also suppress the separator at its earlier position.
                    if (taxId != _taxPlan.TaxIds[_taxPlan.TaxIds.Count - 1])
                    {
                        lblDescription.Text += " + ";
                    }
                }
            }
            else
            {
                lblDescription.Text = "";
            }

        }

        /// <summary>
        /// BeginEdit comes before AddNew so the new plan falls inside the same parent edit that
        /// ShowTaxPlanEditForm later applies or cancels; isAdd only changes the form title.
        /// </summary>
        public static DialogResult ShowTaxPlanAdd(TaxPlanCollection taxPlans, TaxCollection taxes, Control owner, out bool taxesChanged)
        {
            taxPlans.BeginEdit();
            TaxPlan taxPlan = taxPlans.AddNew(Session.State.Token);
            return ShowTaxPlanEditForm(taxPlan, taxes, true, owner, out taxesChanged);
        }

        public static DialogResult ShowTaxPlanEdit(TaxPlan taxPlan, TaxCollection taxes, Control owner, out bool taxesChanged)
        {
            // A plan without a parent is edited in place with no begin/apply/cancel around it.
            if (taxPlan.Parent != null)
            {
                taxPlan.Parent.BeginEdit();
            }

            return ShowTaxPlanEditForm(taxPlan, taxes, false, owner, out taxesChanged);
        }

        private static DialogResult ShowTaxPlanEditForm(TaxPlan taxPlan, TaxCollection taxes, bool isAdd, Control owner, out bool taxesChanged)
        {
            DialogResult result = DialogResult.Abort;
            // Captured once before the dialog opens and reused after it closes to decide whether
            // there is a parent edit to apply or cancel.
            bool hasParent = false;

            if (taxPlan.Parent != null)
            {
                hasParent = true;
            }

            // The wait cursor stays on the owner until the dialog closes and is reset only on a
            // normal return.
            owner.Cursor = Cursors.WaitCursor;
            using (TaxPlanEdit editForm = new TaxPlanEdit())
            {
                editForm._taxPlan = taxPlan;
                editForm._taxes = taxes;

                editForm.AddBindings();
                // The title is built from the name at open time and is not refreshed while the
                // user edits the name box.
                editForm.Text = GenerateFormTitle(isAdd, Messages.TaxPlan, taxPlan.Name);

                // ShowDialog blocks until the form closes, so TaxPlanEdit_FormClosing and the
                // button handlers have already run by the time the result is examined.
                result = editForm.ShowDialog(owner);
                // Read after ShowDialog returns but before the form is disposed, since it compares
                // the check boxes still held by the form against the snapshot.
                taxesChanged = editForm.TaxesChanged;
                // The parent edit is committed only on OK with an actual change; OK with nothing
                // changed, Cancel, or closing the window all roll the parent back, undoing even
                // the AddNew done by ShowTaxPlanAdd.
                if (result == DialogResult.OK && hasParent && (editForm.NameChanged || taxesChanged))
                {
                    taxPlan.Parent.ApplyEdit();
                }
                else
                {
                    if (hasParent)
                    {
                        taxPlan.Parent.CancelEdit();
                    }
                }
            }

            owner.Cursor = Cursors.Default;
            
            return result;
        }

        /// <summary>
        /// Called with disposing true when the using block in ShowTaxPlanEditForm ends;
        /// base.Dispose then releases the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: a name row docked at the top, a bottom table holding the
        /// description and buttons, and the taxes group filling the rest. Escape maps to btnCancel,
        /// whose DialogResult is Cancel, and Enter maps to btnOK. lblNoTaxes starts in row 0 of
        /// tblTaxes, and AddBindings removes it when any taxes exist.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new XButton();
            this.btnOK = new XButton();
            this.lblDescription = new XLabel();
            this.grpTaxes = new XGroupBox();
            this.panTaxes = new XPanel();
            this.tblTaxes = new XTableLayoutPanel();
            this.lblNoTaxes = new XLabel();
            this.tblName = new XTableLayoutPanel();
            this.lblName = new XLabel();
            this.txtName = new XTextBox();
            this.tblBottom = new XTableLayoutPanel();
            ((ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpTaxes.SuspendLayout();
            this.panTaxes.SuspendLayout();
            this.tblTaxes.SuspendLayout();
            this.tblName.SuspendLayout();
            this.tblBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(242, 25);
            this.btnCancel.Margin = new Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(163, 25);
            this.btnOK.Margin = new Padding(0, 0, 4, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.tblBottom.SetColumnSpan(this.lblDescription, 2);
            this.lblDescription.Location = new Point(0, 6);
            this.lblDescription.Margin = new Padding(0, 0, 3, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Padding = new Padding(0, 0, 0, 6);
            this.lblDescription.Size = new Size(74, 19);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "Total tax = {0}";
            this.lblDescription.UseMnemonic = false;
            this.lblDescription.UseTransparentPainting = false;
            // 
            // grpTaxes
            // 
            this.grpTaxes.AutoSize = true;
            this.grpTaxes.AutosizeWidth = true;
            this.grpTaxes.Controls.Add(this.panTaxes);
            this.grpTaxes.Dock = DockStyle.Fill;
            this.grpTaxes.Location = new Point(8, 39);
            this.grpTaxes.Name = "grpTaxes";
            this.grpTaxes.Size = new Size(317, 149);
            this.grpTaxes.TabIndex = 3;
            this.grpTaxes.TabStop = false;
            this.grpTaxes.Text = "Taxes included in this tax plan";
            // 
            // panTaxes
            // 
            this.panTaxes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panTaxes.AutoScroll = true;
            this.panTaxes.Controls.Add(this.tblTaxes);
            this.panTaxes.Location = new Point(6, 19);
            this.panTaxes.Name = "panTaxes";
            this.panTaxes.Size = new Size(305, 124);
            this.panTaxes.TabIndex = 1;
            // 
            // tblTaxes
            // 
            this.tblTaxes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tblTaxes.AutoSize = true;
            this.tblTaxes.ColumnCount = 1;
            this.tblTaxes.ColumnStyles.Add(new ColumnStyle());
            this.tblTaxes.Controls.Add(this.lblNoTaxes, 0, 0);
            this.tblTaxes.Location = new Point(0, 0);
            this.tblTaxes.Name = "tblTaxes";
            this.tblTaxes.RowCount = 1;
            this.tblTaxes.RowStyles.Add(new RowStyle());
            this.tblTaxes.Size = new Size(302, 114);
            this.tblTaxes.TabIndex = 0;
            // 
            // lblNoTaxes
            // 
            this.lblNoTaxes.AutoSize = true;
            this.lblNoTaxes.Location = new Point(0, 0);
            this.lblNoTaxes.Margin = new Padding(0, 0, 3, 0);
            this.lblNoTaxes.Name = "lblNoTaxes";
            this.lblNoTaxes.Size = new Size(144, 13);
            this.lblNoTaxes.TabIndex = 0;
            this.lblNoTaxes.Text = "No taxes have been defined.";
            this.lblNoTaxes.UseMnemonic = false;
            this.lblNoTaxes.UseTransparentPainting = false;
            // 
            // tblName
            // 
            this.tblName.AutoSize = true;
            this.tblName.ColumnCount = 2;
            this.tblName.ColumnStyles.Add(new ColumnStyle());
            this.tblName.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblName.Controls.Add(this.lblName, 0, 0);
            this.tblName.Controls.Add(this.txtName, 1, 0);
            this.tblName.Dock = DockStyle.Top;
            this.tblName.Location = new Point(8, 10);
            this.tblName.Name = "tblName";
            this.tblName.RowCount = 1;
            this.tblName.RowStyles.Add(new RowStyle());
            this.tblName.Size = new Size(317, 29);
            this.tblName.TabIndex = 4;
            // 
            // lblName
            // 
            this.lblName.Anchor = AnchorStyles.Left;
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(0, 5);
            this.lblName.Margin = new Padding(0, 0, 3, 6);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(80, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Tax Plan Name";
            this.lblName.UseMnemonic = false;
            this.lblName.UseTransparentPainting = false;
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new Point(86, 3);
            this.txtName.Margin = new Padding(3, 3, 3, 6);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(228, 20);
            this.txtName.TabIndex = 1;
            this.ruleValidationProvider.SetValidateRules(this.txtName, true);
            // 
            // tblBottom
            // 
            this.tblBottom.AutoSize = true;
            this.tblBottom.ColumnCount = 2;
            this.tblBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblBottom.ColumnStyles.Add(new ColumnStyle());
            this.tblBottom.Controls.Add(this.lblDescription, 0, 0);
            this.tblBottom.Controls.Add(this.btnOK, 0, 1);
            this.tblBottom.Controls.Add(this.btnCancel, 1, 1);
            this.tblBottom.Dock = DockStyle.Bottom;
            this.tblBottom.Location = new Point(8, 188);
            this.tblBottom.Margin = new Padding(0);
            this.tblBottom.Name = "tblBottom";
            this.tblBottom.Padding = new Padding(0, 6, 0, 0);
            this.tblBottom.RowCount = 2;
            this.tblBottom.RowStyles.Add(new RowStyle());
            this.tblBottom.RowStyles.Add(new RowStyle());
            this.tblBottom.Size = new Size(317, 48);
            this.tblBottom.TabIndex = 5;
            // 
            // TaxPlanEdit
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(333, 246);
            this.Controls.Add(this.grpTaxes);
            this.Controls.Add(this.tblBottom);
            this.Controls.Add(this.tblName);
            this.MinimumSize = new Size(341, 273);
            this.Name = "TaxPlanEdit";
            this.Padding = new Padding(8, 10, 8, 10);
            this.controlPositionProvider.SetPersistLayout(this, true);
            this.tabOrderProvider.SetTabScheme(this, XTabOrderManager.TabScheme.AcrossFirst);
            this.Text = "Add/Edit Tax Plan";
            this.FormClosing += new FormClosingEventHandler(this.TaxPlanEdit_FormClosing);
            ((ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpTaxes.ResumeLayout(false);
            this.panTaxes.ResumeLayout(false);
            this.panTaxes.PerformLayout();
            this.tblTaxes.ResumeLayout(false);
            this.tblTaxes.PerformLayout();
            this.tblName.ResumeLayout(false);
            this.tblName.PerformLayout();
            this.tblBottom.ResumeLayout(false);
            this.tblBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

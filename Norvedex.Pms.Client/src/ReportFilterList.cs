/*
 * User control that shows a checklist of report filters with Select All and Clear Selection
 * toolbar buttons. SetFilters fills it with keys boxed as KeyValuePair<object, string>, every item
 * checked. GetFilters, GetSelectedKeys and GetSelectedValues read the items back, casting keys to
 * the caller's T. SetSelectedValues checks items by matching their display strings. Every check
 * change raises ItemCheck, which recomputes which buttons are enabled.
 */
namespace Norvedex.Pms.Client
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class ReportFilterList : Norvedex.Pms.UI.Win.PmsUserControl
    {
        private System.ComponentModel.IContainer components;
        private Norvedex.Common.UI.Win.XLabel lblFilter;
        private PmsToolbar toolBar;
        private Norvedex.Common.UI.Win.XToolStripButton btnSelectAll;
        private Norvedex.Common.UI.Win.XToolStripButton btnClearSelection;
        private Norvedex.Common.UI.Win.XCheckedListBox listFilters;

        public ReportFilterList()
        {
            this.InitializeComponent();
            // The placeholder args have an Indeterminate current value, so SetButtonStates counts
            // CheckedItems plus one. For an empty list that gives 1, which enables both buttons.
            this.SetButtonStates(new ItemCheckEventArgs(-1, CheckState.Indeterminate, CheckState.Indeterminate));
            this.listFilters.ContextMenuStrip = this.toolBar.DerivedContextMenuStrip;
        }

        /// <summary>
        /// Text reads and writes the caption label, not the control's own text.
        /// </summary>
        public override string Text
        {
            get { return this.lblFilter.Text; }
            set { this.lblFilter.Text = value; }
        }

        public void SetFilters<T>(Dictionary<T, string> filters)
        {
            this.SetFilters<T>(filters, true);
        }

        /// <summary>
        /// A null dictionary only clears the items and returns, leaving Sorted and the button
        /// states unchanged.
        /// </summary>
        public void SetFilters<T>(Dictionary<T, string> filters, bool sorted)
        {
            if (filters == null)
            {
                this.listFilters.Items.Clear();
                return;
            }

            this.listFilters.Sorted = sorted;

            this.listFilters.Items.Clear();

            // Keys are boxed to object so one list can hold any key type. Readers must cast back
            // with the same T, or the cast throws.
            KeyValuePair<object, string> item;

            foreach (KeyValuePair<T, string> de in filters)
            {
                item = new KeyValuePair<object, string>(de.Key, de.Value);
                this.listFilters.Items.Add(item, CheckState.Checked);
            }

            this.SetButtonStates(new ItemCheckEventArgs(-1, CheckState.Indeterminate, CheckState.Indeterminate));
        }

        /// <summary>
        /// Returns every item whatever its check state. Two items with equal keys make
        /// Dictionary.Add throw.
        /// </summary>
        public Dictionary<T, string> GetFilters<T>()
        {
            var filters = new Dictionary<T, string>();

            foreach (KeyValuePair<object, string> kvp in this.listFilters.Items)
            {
                filters.Add((T)kvp.Key, kvp.Value);
            }

            return filters;
        }

        public List<T> GetSelectedKeys<T>()
        {
            var keys = new List<T>();

            foreach (KeyValuePair<object, string> item in this.listFilters.CheckedItems)
            {
                keys.Add((T)item.Key);
            }

            return keys;
        }

        public List<string> GetSelectedValues()
        {
            var values = new List<string>();

            foreach (KeyValuePair<object, string> item in this.listFilters.CheckedItems)
            {
                values.Add(item.Value);
            }

            return values;
        }

        /// <summary>
        /// Matching is by display value, not key. Each item not found in the list is unchecked.
        /// </summary>
        public void SetSelectedValues(IList<string> list)
        {
            for (int i = 0; i < this.listFilters.Items.Count; i++)
            {
                string value = ((KeyValuePair<object, string>)(this.listFilters.Items[i])).Value;
                bool check = list.Contains(value);
                this.listFilters.SetItemChecked(i, check);
            }
        }

        private void ListFiltersItemCheck(object sender, ItemCheckEventArgs e)
        {
            this.SetButtonStates(e);
        }

        /// <summary>
        /// ItemCheck fires before the new state is applied, so CheckedItems still holds the old
        /// count. The count is moved by one toward the coming state. Example: 5 items, 4 checked,
        /// an unchecked one being checked gives 5, so Select All is disabled and Clear Selection
        /// enabled.
        /// </summary>
        private void SetButtonStates(ItemCheckEventArgs e)
        {
            var wasChecked = e.CurrentValue == CheckState.Checked;
            var checkedItems = wasChecked ? this.listFilters.CheckedItems.Count - 1 : this.listFilters.CheckedItems.Count + 1;

            this.btnClearSelection.Enabled = checkedItems > 0;
            this.btnSelectAll.Enabled = !(this.listFilters.Items.Count == checkedItems);
        }

        private void BtnSelectAllClick(object sender, EventArgs e)
        {
            this.SelectAll();
        }

        /// <summary>
        /// Each SetItemCheckState raises ItemCheck, which keeps the buttons in step item by item.
        /// </summary>
        private void BtnClearSelectionClick(object sender, EventArgs e)
        {
            for (int i = 0; i < this.listFilters.Items.Count; i++)
            {
                this.listFilters.SetItemCheckState(i, CheckState.Unchecked);
            }
        }

        /// <summary>
        /// Displays only the value text instead of the pair's default "[key, value]" string.
        /// </summary>
        private void ListFiltersFormat(object sender, ListControlConvertEventArgs e)
        {
            var thisObjComPart = (KeyValuePair<object, string>)(e.ListItem);
            e.Value = (object)thisObjComPart.Value;
        }

        public void SelectAll()
        {
            for (int i = 0; i < this.listFilters.Items.Count; i++)
            {
                this.listFilters.SetItemCheckState(i, CheckState.Checked);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblFilter = new Norvedex.Common.UI.Win.XLabel();
            this.listFilters = new Norvedex.Common.UI.Win.XCheckedListBox();
            this.toolBar = new PmsToolbar();
            this.btnSelectAll = new Norvedex.Common.UI.Win.XToolStripButton();
            this.btnClearSelection = new Norvedex.Common.UI.Win.XToolStripButton();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(-3, 6);
            this.lblFilter.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(37, 13);
            this.lblFilter.TabIndex = 0;
            this.lblFilter.Text = "Filters:";
            this.lblFilter.UseMnemonic = false;
            this.lblFilter.UseTransparentPainting = false;
            // 
            // listFilters
            // 
            this.listFilters.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listFilters.CheckOnClick = true;
            this.listFilters.FormattingEnabled = true;
            this.listFilters.Location = new System.Drawing.Point(0, 24);
            this.listFilters.Name = "listFilters";
            this.listFilters.ScrollAlwaysVisible = true;
            this.listFilters.Size = new System.Drawing.Size(1639, 124);
            this.listFilters.Sorted = true;
            this.listFilters.TabIndex = 2;
            this.listFilters.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ListFiltersItemCheck);
            this.listFilters.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.ListFiltersFormat);
            // 
            // toolBar
            // 
            this.toolBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.toolBar.BackColor = System.Drawing.Color.Transparent;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.btnSelectAll, this.btnClearSelection });
            this.toolBar.Location = new System.Drawing.Point(1500, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(139, 25);
            this.toolBar.TabIndex = 1;
            this.toolBar.Text = "pmsToolbar1";
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectAll.Margin = new System.Windows.Forms.Padding(0);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(54, 25);
            this.btnSelectAll.Text = "Select All";
            this.btnSelectAll.Click += new System.EventHandler(this.BtnSelectAllClick);
            // 
            // btnClearSelection
            // 
            this.btnClearSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnClearSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClearSelection.Margin = new System.Windows.Forms.Padding(0);
            this.btnClearSelection.Name = "btnClearSelection";
            this.btnClearSelection.Size = new System.Drawing.Size(82, 25);
            this.btnClearSelection.Text = "Clear Selection";
            this.btnClearSelection.Click += new System.EventHandler(this.BtnClearSelectionClick);
            // 
            // ReportFilterList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.Controls.Add(this.listFilters);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.lblFilter);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ReportFilterList";
            this.Size = new System.Drawing.Size(1639, 150);
            this.toolBar.ResumeLayout(false);
            this.toolBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Holds a top-down, auto-sizing stack of FilterRow controls and keeps _filters in the same order
 * as the flow panel's controls. Templates given to SetFilters are passed to each row created
 * afterwards. Adding or removing rows adjusts the delete buttons so that a single remaining row
 * cannot be deleted, then raises FilterCountChanged with the new count. Each row's Deleted event
 * leads to RemoveFilterRow, and its FilterApply event is re-raised as this control's FilterApply.
 * GetFilters and ValidateOperands walk the rows in order.
 */
using System.Collections.Generic;
using System;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	public class FilterRowCollection : PmsUserControl
	{
		//Private Fields
		private System.ComponentModel.IContainer components;
		private XFlowLayoutPanel xFlowLayoutPanel1;
		/// <summary>
		/// These are the same rows held in the flow panel, so every add or remove must update both.
		/// </summary>
		private readonly List<FilterRow> _filters = new List<FilterRow>();
		private IList<IFilterTemplate> _filterTemplates;
		public FilterRowCollection() {
            InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.xFlowLayoutPanel1 = new XFlowLayoutPanel();
			this.SuspendLayout();
			// 
			// xFlowLayoutPanel1
			// 
			this.xFlowLayoutPanel1.AutoSize = true;
			this.xFlowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.xFlowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.xFlowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.xFlowLayoutPanel1.Name = "xFlowLayoutPanel1";
			this.xFlowLayoutPanel1.Size = new System.Drawing.Size(0, 0);
			this.xFlowLayoutPanel1.TabIndex = 1;
			// 
			// FilterRowCollection
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.xFlowLayoutPanel1);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "FilterRowCollection";
			this.Size = new System.Drawing.Size(6, 6);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public List<FilterRow> Filters {
			get { return _filters; }
		}

		public void SetFilters(IList<IFilterTemplate> filterTemplates) {
			// The templates are only stored; rows that already exist keep the templates they had.
			_filterTemplates = filterTemplates;
		}

		/// <summary>
		/// Checking stops at the first row whose operands are invalid.
		/// </summary>
		public bool ValidateOperands() {
			foreach (FilterRow filter in Filters) {
				if (!filter.ValidateOperands()) {
					return false;
				}
			}
			return true;
		}

		public void RemoveFilterRow(FilterRow fr) {
			// Painting is frozen while the panel and the list change, so no repaint happens
			// between the two steps.
			FreezePainting = true;
			this.xFlowLayoutPanel1.Controls.Remove(fr);
			Filters.Remove(fr);
			// When one row remains, its delete button is hidden, so that row cannot be removed
			// through the UI.
			if (Filters.Count == 1) {
				Filters[0].ShowDelete = false;
			}
			OnFilterCountChanged();
			FreezePainting = false;
		}
		
		/// <summary>
		/// Reset leaves exactly one row, without a delete button. Listeners are notified twice,
		/// both times with a count of 1.
		/// </summary>
		public void Reset() {
			xFlowLayoutPanel1.Controls.Clear();
			Filters.Clear();
			AddFilterRow();
			OnFilterCountChanged();
		}

        /// <summary>
        /// Clear leaves no rows and reports a count of 0.
        /// </summary>
        public void Clear()
        {
            xFlowLayoutPanel1.Controls.Clear();
            Filters.Clear();
            OnFilterCountChanged();
        }
		
		public FilterRow AddFilterRow() {
			FreezePainting = true;
			FilterRow fvp = new FilterRow();
			if(_filterTemplates != null) fvp.SetFilters(_filterTemplates);
			fvp.Visible = true;
			fvp.ShowDelete = true;
			// The count is checked before the new row is added. With 0 rows, the new row is alone
			// and hides delete. With 1, both rows show delete. With 2 or more, the existing rows
			// already show it.
			if (Filters.Count == 1)
			{
				fvp.ShowDelete = true;
				Filters[0].ShowDelete = true;
			}
			else if (Filters.Count == 0)
			{
				fvp.ShowDelete = false;
			}
			fvp.Deleted += filterRow_Deleted;
			fvp.FilterApply += filterOperandPanel_FilterApply;
			Filters.Add(fvp);
			xFlowLayoutPanel1.Controls.Add(fvp);
			
			OnFilterCountChanged();
			FreezePainting = false;
			return fvp;
		}
		
		public void AddFilterRow(List<string> settings) {
			AddFilterRow();
		}

		public void GetFilterRow() {
		}

		public event EventHandler<FilterCountChangedEventArgs> FilterCountChanged;

		public class FilterCountChangedEventArgs : EventArgs {
			public int NewCount;
			public FilterCountChangedEventArgs(int newCount) {
				NewCount = newCount;
			}
		}


		public event EventHandler<FilterApplyEventArgs> FilterApply;
		public class FilterApplyEventArgs : EventArgs { }

		/// <summary>
		/// A row's apply request is forwarded as this control's FilterApply, with empty arguments.
		/// </summary>
		private void filterOperandPanel_FilterApply(object sender, FilterRow.FilterApplyEventArgs e) {
			FilterApply(this, new FilterApplyEventArgs());
		}

		/// <summary>
		/// Returns one Filter for each row, in display order.
		/// </summary>
		public IList<Filter> GetFilters() {
			var r = new List<Filter>();
			foreach (FilterRow fr in Filters) {
				r.Add(fr.GetFilter());
			}
			return r;
		}

		/// <summary>
		/// The grandparent must be a PmsUserControl; its painting is frozen around the removal as
		/// well.
		/// </summary>
		private void filterRow_Deleted(object sender, EventArgs e) {
			((PmsUserControl)Parent.Parent).FreezePainting = true;
			var fr = (FilterRow)sender;
			RemoveFilterRow(fr);
			((PmsUserControl)Parent.Parent).FreezePainting = false;
		}

		#region Protected function
		/// <summary>
		/// The count passed is the number of rows after the change.
		/// </summary>
		protected void OnFilterCountChanged() {
			if (FilterCountChanged != null) {
				FilterCountChanged(this, new FilterCountChangedEventArgs(Filters.Count));
			}
		}
		#endregion

		
	}
}

/*
 * Extends DataGridView so that each assigned DataSource is wrapped in a fresh BindingSource, which
 * FindIndex, BeginEdit and ApplyEdit then work through. Replaced binding sources are kept until
 * the grid is disposed and are then disposed together. Selection changes are published both
 * through INotifyPropertyChanged and through per-flag Changed events, so the selection flags can
 * be bound. Mouse clicks outside any row clear the selection, and a cell's context menu first
 * selects that cell's row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Norvedex.Common.UI.Win
{
    [ToolboxBitmap(typeof(DataGridView))]
    public class XDataGridView : DataGridView, INotifyPropertyChanged
    {
        /// <summary>
        /// The current wrapper, which stays null until DataSource is first set.
        /// </summary>
        protected BindingSource _bindSource;
        /// <summary>
        /// Earlier wrappers, kept so they can be disposed together with the grid.
        /// </summary>
        List<BindingSource> oldBindings = new List<BindingSource>();

        public new object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                // The previous wrapper is kept rather than disposed here, and a new wrapper is
                // made on every set, even for null or for the same value.
                if (_bindSource != null)
                {
                    oldBindings.Add(_bindSource);
                }

                _bindSource = new BindingSource();

                _bindSource.DataSource = value;

                base.DataSource = _bindSource;
            }
        }

        protected override void Dispose(bool disposing)
        {
            foreach (var binding in oldBindings)
            {
                binding.Dispose();
            }

            oldBindings.Clear();

            base.Dispose(disposing);

        }

        public virtual int FindIndex(string propertyName, object key)
        {
            // Throws if DataSource was never set, because there is no BindingSource to search.
            if (_bindSource == null)
                throw new InvalidOperationException("DataGrid not bound.");

            // Returns the index of the first item whose named property equals key, or -1 if there
            // is none, as BindingSource.Find does.
            return _bindSource.Find(propertyName, key);
        }
        
        public int SelectedIndex
        {
            get
            {
                // Guards SelectedRows[0]: with zero rows or several rows selected, it throws
                // instead of returning an arbitrary row.
                if (!HasSingleSelectedRow)
                    throw new IndexOutOfRangeException(
                       "Cannot use SelectedIndex property unless a single row is selected");

                return SelectedRows[0].Index;
            }
        }

        public virtual bool HasSelectedRows
        {
            get { return SelectedRows.Count > 0; }
        }
        public virtual bool HasSingleSelectedRow
        {
            get { return SelectedRows.Count == 1; }
        }
        public virtual bool HasMultipleSelectedRows
        {
            get { return SelectedRows.Count > 1; }
        }

        /// <summary>Raised with the selection, for bindings to HasSelectedRows, HasSingleSelectedRow and HasMultipleSelectedRows.</summary>
        public event EventHandler HasSelectedRowsChanged;
        public event EventHandler HasSingleSelectedRowChanged;
        public event EventHandler HasMultipleSelectedRowsChanged;

        /// <summary>
        /// Pairs with ApplyEdit: while list-change events are off, changes to the source do not
        /// update the grid item by item.
        /// </summary>
        public void BeginEdit()
        {
            if (_bindSource != null)
            {
                _bindSource.RaiseListChangedEvents = false;
            }
        }

        public void ApplyEdit()
        {
            if (_bindSource != null)
            {
                _bindSource.RaiseListChangedEvents = true;
                // ResetBindings(false) makes bound controls reread every item, which catches up on
                // all changes made while events were off.
                _bindSource.ResetBindings(false);
            }
        }
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);

            // Each flag also has its own Changed event, which Mono's bindings listen to.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs("HasSelectedRows"));
                _propertyChanged(this, new PropertyChangedEventArgs("HasSingleSelectedRow"));
            }
            if (HasSelectedRowsChanged != null)
                HasSelectedRowsChanged(this, e);
            if (HasSingleSelectedRowChanged != null)
                HasSingleSelectedRowChanged(this, e);
            if (HasMultipleSelectedRowsChanged != null)
                HasMultipleSelectedRowsChanged(this, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var hitInfo = HitTest(e.X, e.Y);

            // HitTest gives a RowIndex of -1 for headers and empty space, and the upper check also
            // excludes any index past the last row. So a click off the rows clears the selection
            // before base handling runs.
            if (hitInfo.RowIndex < 0 || hitInfo.RowIndex > Rows.Count - 1)
            {
                ClearSelection();
            }

            base.OnMouseDown(e);
        }

        protected override void OnCellContextMenuStripNeeded(DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            // A negative RowIndex means a column header cell, which has no row to select.
            if (e.RowIndex >= 0)
            {
                // Selecting the row under the pointer before the menu opens lets menu commands
                // that read SelectedRows act on that row.
                if (!Rows[e.RowIndex].Selected)
                {
                    Rows[e.RowIndex].Selected = true;
                }
            }

            base.OnCellContextMenuStripNeeded(e);
        }

        /// <summary>
        /// Backing delegate for PropertyChanged. The accessors lock on the grid so that concurrent
        /// subscribe and unsubscribe calls do not lose handlers.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                lock (this)
                {
                    _propertyChanged += value;
                }
            }

            remove
            {
                lock (this)
                {
                    _propertyChanged -= value;
                }
            }
        }
    }
}

namespace Norvedex.Common.UI.Win
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Wraps its data source in a BindingSource so that BeginEdit can pause list-change
    /// notifications and ApplyEdit can resume them, as XComboBox does.
    /// </summary>
    [ToolboxBitmap(typeof(ListBox))]
    public class XListBox : ListBox
    {
        private BindingSource _bindSource;

        /// <summary>Raised with the selection, for bindings to HasSingleSelectedItem and HasSelectedItems.</summary>
        public event System.EventHandler HasSingleSelectedItemChanged, HasSelectedItemsChanged;

        public bool HasSingleSelectedItem
        {
            get { return SelectedItems.Count == 1; }
        }

        public bool HasSelectedItems
        {
            get { return SelectedItems.Count > 0; }
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (HasSingleSelectedItemChanged != null)
                HasSingleSelectedItemChanged(this, e);
            if (HasSelectedItemsChanged != null)
                HasSelectedItemsChanged(this, e);
        }

        public new object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                if (value == null)
                {
                    this._bindSource = null;
                    base.DataSource = null;
                }
                else
                {
                    this._bindSource = new BindingSource { DataSource = value };
                    base.DataSource = this._bindSource;
                }
            }
        }

        /// <summary>
        /// Resumes list-change notifications and re-shows the edits made after BeginEdit.
        /// </summary>
        public void ApplyEdit()
        {
            if (this._bindSource != null)
            {
                this._bindSource.RaiseListChangedEvents = true;
                this._bindSource.ResetBindings(false);
            }
        }

        /// <summary>
        /// Changes to the list are not pushed to the box until ApplyEdit is called. Nothing happens
        /// when no data source is set.
        /// </summary>
        public void BeginEdit()
        {
            if (this._bindSource != null)
            {
                this._bindSource.RaiseListChangedEvents = false;
            }
        }
    }
}

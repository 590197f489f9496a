/*
 * Combo box whose DataSource setter wraps each non-null list in a private BindingSource, so change
 * notifications can be paused during a batch of edits. Call BeginEdit before changing the
 * underlying list and ApplyEdit afterwards. Both do nothing when no list is bound.
 */
namespace Norvedex.Common.UI.Win
{
    using System.Drawing;
    using System.Windows.Forms;

    [ToolboxBitmap(typeof(ComboBox))]
    public class XComboBox : ComboBox
    {
        private BindingSource _bindSource;

        /// <summary>
        /// The property hides the base one, so only code typed as XComboBox or a subclass goes
        /// through this wrapping.
        /// </summary>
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

        public void ApplyEdit()
        {
            if (this._bindSource != null)
            {
                this._bindSource.RaiseListChangedEvents = true;
                // ResetBindings(false) makes bound controls reread the whole list once, because
                // changes made while events were off were not announced.
                this._bindSource.ResetBindings(false);
            }
        }

        public void BeginEdit()
        {
            if (this._bindSource != null)
            {
                this._bindSource.RaiseListChangedEvents = false;
            }
        }
    }
}

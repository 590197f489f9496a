/*
 * Lets a menu item take part in Windows Forms data binding by implementing IBindableComponent. It
 * keeps its own BindingContext and ControlBindingsCollection, creating each lazily on first read.
 * On dispose it clears the bindings and drops the context before the base item is disposed.
 */
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    public class XBindableToolStripMenuItem : ToolStripMenuItem, IBindableComponent
    {
        private BindingContext _bindingContext;
        private ControlBindingsCollection _dataBindings;

        public BindingContext BindingContext
        {
            get
            {
                if (_bindingContext == null)
                {
                    // If no context has been assigned, one is created on first read, so a menu
                    // item not hosted in a bound form still has a context to resolve its bindings
                    // against.
                    _bindingContext = new BindingContext();
                }

                return _bindingContext;
            }

            set
            {
                _bindingContext = value;
            }
        }

        public ControlBindingsCollection DataBindings
        {
            get
            {
                if (_dataBindings == null)
                    _dataBindings = new ControlBindingsCollection(this);

                return _dataBindings;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A collection that was never read is skipped, since it was never created.
            if (_dataBindings != null)
            {
                _dataBindings.Clear();
            }

            _bindingContext = null;
            base.Dispose(disposing);
        }
    }    
}

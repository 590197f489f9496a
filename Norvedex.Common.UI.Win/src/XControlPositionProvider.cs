/*
 * Designer extender that adds a PersistLayout property to forms and DataGridViews and records
 * their layout so it can be saved to XML and restored from it. Each extended control gets a
 * ControlItem, created on the first get or set of the property. That item picks a settings object
 * by control type and subscribes to the control's events, so the settings track the live window
 * position, size and state, or the grid's column widths. GetPositioningXml collects the settings
 * of items with PersistLayout true into one document, and SetPositions feeds a document back to
 * the same items.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Norvedex.Common.Xml;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// The designer shows PersistLayout on each control that CanExtend accepts, and routes reads
    /// and writes through GetPersistLayout and SetPersistLayout.
    /// </summary>
    [ProvideProperty("PersistLayout", typeof(Control))]
    [ToolboxBitmap(typeof(XControlPositionProvider))]
    public class XControlPositionProvider : System.ComponentModel.Component, IExtenderProvider
    {
        /// <summary>
        /// Maps each extended Control to its ControlItem. Entries are added only by
        /// EnsureControlItem and are removed all at once on dispose.
        /// </summary>
        private Hashtable _items;
        /// <summary>
        /// Holds the last id handed out; the first item gets 1, the next 2, and so on.
        /// </summary>
        private int _itemIdCounter;
        private ContainerControl _parentControl;

        [Description("Whether or not layout should be persisted between instances."), Category("Misc")]
        public bool GetPersistLayout(Control control)
        {
            // Reading creates the item if it is missing, so merely reading the property starts
            // tracking the control, with PersistLayout set to true.
            return EnsureControlItem(control).PersistLayout;
        }

        public void SetPersistLayout(Control control, bool persistLayout)
        {
            EnsureControlItem(control).PersistLayout = persistLayout;
        }

        public XControlPositionProvider() : base()
        {
            _items = new Hashtable();
        }

        public XControlPositionProvider(IContainer container) : this()
        {
            // Registers the component in the designer container so that it is disposed along with
            // the container.
            container.Add(this);
        }

        public XControlPositionProvider(ContainerControl parentControl) : this()
        {
            _parentControl = parentControl;
        }

        public bool CanExtend(Object extendee)
        {
            // Only forms and grids can be extended, matching the two cases that
            // ControlItem.AddEvents handles.
            return extendee is Form || extendee is DataGridView;
        }

        #region Helper methods
        private ControlItem EnsureControlItem(Control control)
        {
            // A null control throws here rather than being looked up or stored as a key.
            if (control == null)
                throw new ArgumentNullException("control");

            var item = (ControlItem)_items[control];

            if (item == null)
            {
                // Pre-increment, so ids start at 1 and the counter always equals the number of
                // items created.
                var itemIdCounter = ++_itemIdCounter;
                item = new ControlItem(this, control, new IntPtr(itemIdCounter));
                _items[control] = item;
            }

            return item;
        }
        #endregion

        #region Saving and restoring

        public XmlDocument GetPositioningXml()
        {
            // Creates a root element named cp; each persisted item appends its own settings to
            // this one document.
            var doc = XmlHelper.New("cp");

            foreach (ControlItem item in _items.Values)
            {
                if (item.PersistLayout)
                {
                    item.Settings.AppendSettingsXml(doc);
                }
            }

            return doc;
        }

        /// <summary>
        /// Each persisted item reads its settings from the whole document. Controls that have no
        /// item yet in the map are not restored, so the property must have been touched for a
        /// control before this call.
        /// </summary>
        public void SetPositions(XmlDocument positionXml)
        {
            foreach (ControlItem item in _items.Values)
            {
                if (item.PersistLayout)
                {
                    item.Settings.ReadSettings(positionXml);
                }
            }
        }

        #endregion

        #region Classes

        /// <summary>
        /// Per-control record that holds the settings object and the event handlers keeping it
        /// current. Dispose removes the same handlers that AddEvents added.
        /// </summary>
        internal class ControlItem : IDisposable
        {
            private Control _control;
            private IntPtr _id;
            private XControlPositionProvider _provider;
            private bool _persist;
            private ControlSettingsBase _settings;

            public IntPtr Id
            {
                get { return _id; }
            }

            public Control Control
            {
                get { return _control; }
            }

            public bool PersistLayout
            {
                get { return _persist; }
                set { _persist = value; }
            }    

            public ControlSettingsBase Settings
            {
                get { return _settings; }
            }

            public ControlItem(XControlPositionProvider provider, Control control, IntPtr id)
            {
                _id = id;
                _control = control;
                _provider = provider;
                // New items persist by default, which is also what a plain GetPersistLayout call
                // yields.
                _persist = true;
                AddEvents(control);
            }

            /// <summary>
            /// Chooses FormSettings or DataGridViewSettings by control type. For any other control,
            /// _settings stays null and no events are hooked.
            /// </summary>
            private void AddEvents(Control control)
            {
                var form = control as Form;

                if (form != null)
                {
                    _settings = new FormSettings(form);

                    // WindowState is captured only when the form closes, while Location and
                    // ClientSize are overwritten on every move or resize, so the last values
                    // before closing are the ones kept.
                    form.FormClosing += FormClosing;
                    form.Move += FormMove;
                    form.SizeChanged += FormSizeChanged;
                }
                else
                {
                    var dataGrids = control as DataGridView;

                    if (dataGrids != null)
                    {
                        _settings = new DataGridViewSettings(dataGrids);

                        dataGrids.ColumnNameChanged += ColumnNameChanged;
                        dataGrids.ColumnAdded += ColumnAdded;
                        dataGrids.ColumnRemoved += ColumnRemoved;
                        dataGrids.ColumnWidthChanged += ColumnWidthChanged;
                        dataGrids.ColumnDisplayIndexChanged += ColumnDisplayIndexChanged;

                    }
                }
            }

            private void FormClosing(object sender, FormClosingEventArgs e)
            {
                // The cast holds because these handlers are attached only when _settings was built
                // as FormSettings.
                var settings = (FormSettings)_settings;

                settings.WindowState = ((Form)sender).WindowState;
            }

            private void FormSizeChanged(object sender, EventArgs e)
            {
                var settings = (FormSettings)_settings;

                settings.ClientSize = ((Form)sender).ClientSize;
            }

            private void FormMove(object sender, EventArgs e)
            {
                var settings = (FormSettings)_settings;

                settings.Location = ((Form)sender).Location;
            }


            void ColumnNameChanged(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
            {
                var settings = (DataGridViewSettings)_settings;

                // The columns map is keyed by column name and holds widths. Adding only when the
                // name is absent keeps one entry per name and leaves a recorded width untouched.
                if (!settings.Columns.ContainsKey(e.Column.Name))
                {
                    settings.Columns.Add(e.Column.Name, e.Column.Width);
                }
            }

            private void ColumnRemoved(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
            {
                var settings = (DataGridViewSettings)_settings;

                // Removal is guarded, so removing a column that was never recorded does nothing.
                if (settings.Columns.ContainsKey(e.Column.Name))
                {
                    settings.Columns.Remove(e.Column.Name);
                }
            }

            private void ColumnAdded(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
            {
                var settings = (DataGridViewSettings)_settings;

                if (!settings.Columns.ContainsKey(e.Column.Name))
                {
                    settings.Columns.Add(e.Column.Name, e.Column.Width);
                }
            }

            private void ColumnDisplayIndexChanged(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
            {
                var settings = (DataGridViewSettings)_settings;
                var containsKey = settings.Columns.ContainsKey(e.Column.Name);
            }

            private void ColumnWidthChanged(object sender, System.Windows.Forms.DataGridViewColumnEventArgs e)
            {
                var settings = (DataGridViewSettings)_settings;

                // Only columns already in the map are updated. For example, if column Name was
                // recorded at 100 and is dragged to 140, the entry becomes 140; a width change for
                // a name not in the map is ignored.
                if (settings.Columns.ContainsKey(e.Column.Name))
                {
                    settings.Columns[e.Column.Name] = e.Column.Width;
                }
            }

            #region IDisposable Members

            /// <summary>
            /// Unhooks exactly the handlers that AddEvents attached for the control's type, so the
            /// control no longer holds references to this item.
            /// </summary>
            public void Dispose()
            {
                if (_control is Form)
                {
                    ((Form)_control).FormClosing -= FormClosing;
                    ((Form)_control).SizeChanged -= FormSizeChanged;
                    ((Form)_control).Move -= FormMove;
                }
                else if (_control is DataGridView)
                {
                    ((DataGridView)_control).ColumnNameChanged -= ColumnNameChanged;
                    ((DataGridView)_control).ColumnWidthChanged -= ColumnWidthChanged;
                    ((DataGridView)_control).ColumnDisplayIndexChanged -= ColumnDisplayIndexChanged;
                    ((DataGridView)_control).ColumnAdded -= ColumnAdded;
                    ((DataGridView)_control).ColumnRemoved -= ColumnRemoved;
                }
            }

            #endregion
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops every control-to-item entry held by the provider.
                _items.Clear();
            }

            base.Dispose(disposing);
        }
    }
}

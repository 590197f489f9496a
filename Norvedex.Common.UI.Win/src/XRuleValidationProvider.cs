/*
 * Extender component that shows business-rule errors for controls bound to BusinessBase objects. A
 * ControlItem is created for a control on the first Get or Set of ValidateRules, and it watches
 * that control's DataBindings. When a binding to a BusinessBase is added, the item keeps that
 * object and the bound property. If an ErrorProvider is set at that moment, the item shows the
 * broken rule for the property after each Validated event. Validate goes through all items and
 * checks IsValid on their bound objects.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace Norvedex.Common.UI.Win
{
    [ToolboxBitmap(typeof(Norvedex.Common.UI.Win.XRuleValidationProvider))]
    [ProvideProperty("ValidateRules", typeof(Control))]
    public class XRuleValidationProvider : Component, IExtenderProvider
    {
        

        #region Fields

        /// <summary>
        /// One item per control, keyed by the control and filled only through EnsureControlItem.
        /// </summary>
        Dictionary<Control, ControlItem> _items;
        /// <summary>
        /// Last id handed out; the first item gets 1.
        /// </summary>
        int _itemIdCounter;
        private ContainerControl _parentControl;
        private ErrorProvider _errorProvider;

        #endregion



        #region Extender Properties (and matching fields)



        [Description("Whether or not rules should be validated based on data bindings.")]
        [Category("Focus")]
        public bool GetValidateRules(Control control)
        {
            // Reading the value also creates and registers an item for the control.
            return EnsureControlItem(control).ValidateRules;
        }

        public void SetValidateRules(Control control, bool validate)
        {
            EnsureControlItem(control).ValidateRules = validate;
        }

        [Description("The error provider used to display broken rules.")]
        public ErrorProvider ErrorProvider
        {
            get
            {
                return this._errorProvider;
            }
            set
            {
                if (this._errorProvider != value)
                {
                    this._errorProvider = value;
                }
            }
        }


        #endregion

        #region ctors

        public XRuleValidationProvider()
        {
            _items = new Dictionary<Control, ControlItem>();
        }

        /// <summary>
        /// Adds itself to the container, so the provider is disposed along with it.
        /// </summary>
        public XRuleValidationProvider(IContainer container)
            : this()
        {
            container.Add(this);
        }

        public XRuleValidationProvider(ContainerControl parentControl)
            : this()
        {
            this._parentControl = parentControl;
        }

        #endregion

        #region IExtenderProvider Members

        /// <summary>
        /// ValidateRules is offered only on text boxes and on list controls such as combo boxes and
        /// list boxes.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            return extendee is TextBoxBase 
                || extendee is ListControl;
        }

        #endregion

        



        #region Private Methods

        /// <summary>
        /// Returns the item for control and creates it on first use; a null control throws
        /// ArgumentNullException. The item subscribes to DataBindings when it is created, so only
        /// bindings added after this call are seen.
        /// </summary>
        private ControlItem EnsureControlItem(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            ControlItem controlItem;
            if (!_items.ContainsKey(control))
            {
                _itemIdCounter += 1;
                controlItem = new ControlItem(this, control, (IntPtr)_itemIdCounter);
                _items[control] = controlItem;
            }
            else
            {
                controlItem = _items[control];
            }
            return controlItem;
        }

        #region ValidateRulesForBindings

        public bool Validate()
        {
            return Validate(true);
        }

        /// <summary>
        /// With showOnProvider true, every item is checked, each invalid one is marked when an
        /// error provider is set, and the result is false if any object is invalid. With false, the
        /// walk stops at the first invalid object. Items with no bound object count as valid.
        /// </summary>
        public bool Validate(bool showOnProvider)
        {
            bool returnVal = true;
            foreach (ControlItem item in _items.Values)
            {
                if (item.DataSource != null)
                {
                    if (!item.DataSource.IsValid)
                    {
                        if (showOnProvider)
                        {
                            if (_errorProvider != null)
                                item.SetError();
                            returnVal = false;
                        }
                        else
                            return false;
                    }
                }
            }
            return returnVal;
        }

        #endregion
        
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _items.Clear();
            }
            base.Dispose(disposing);
        }

        #region ControlItem Class

        /// <summary>
        /// Represents one control that is having validation as it relates
        /// to attached business rules.
        /// </summary>
        internal class ControlItem
        {

            #region Fields

            private Control _control;
            private IntPtr _id;
            private XRuleValidationProvider _provider;
            private bool _validateRules;
            /// <summary>
            /// Set from the most recently added binding to a BusinessBase. It stays null until such
            /// a binding is added, and until then Validate skips the item.
            /// </summary>
            private BusinessBase _dataSource;
            private string _property;

            #endregion

            #region Properties
            public IntPtr Id
            {
                get { return _id; }
            }

            public Control Control
            {
                get { return _control; }
            }

            public BusinessBase DataSource
            {
                get { return _dataSource; }
            }

            public bool ValidateRules
            {
                get { return _validateRules; }
                set { _validateRules = value; }
            }
            #endregion

            #region ctor
            public ControlItem(XRuleValidationProvider provider, Control control, IntPtr id)
            {
                this._id = id;
                this._control = control;
                this._provider = provider;

                // Set defaults
                this._validateRules = true;

                // Listen to events
                this._control.DataBindings.CollectionChanged += new CollectionChangeEventHandler(DataBindings_CollectionChanged);
            } 
            #endregion

            #region Event Handlers

            private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
            {
                // ValidateRules is read only when a binding is added, so switching it off later
                // does not undo a binding already taken up. Only additions are handled; removing a
                // binding leaves the stored object in place.
                if (!this.ValidateRules) return;

                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        Binding binding = e.Element as Binding;
                        if (CheckDataBinding(binding))
                        {
                            _dataSource = (BusinessBase) binding.DataSource;
                            // The bound field must name a public property of the data source's
                            // type. A dotted path or a name that is not a property gives null here
                            // and throws ArgumentException.
                            PropertyInfo pi = binding.DataSource.GetType().GetProperty(binding.BindingMemberInfo.BindingField);
                            if (pi == null)
                                throw new ArgumentException(string.Format("The property '{0}' does not exist for the object",binding.BindingMemberInfo.BindingField),"propertyName");
                            _property = pi.Name;
                            // The Validated handler is attached only if an ErrorProvider is set at
                            // the moment the binding is added.
                            if (_provider.ErrorProvider != null)
                                this._control.Validated += new EventHandler(_control_Validated);
                
                        }
                        break;
                }
            }

            void _control_Validated(object sender, EventArgs e)
            {
                SetError();
            }

            public void SetError()
            {
                // Shows the description of the broken rule for the bound property. A null or empty
                // description clears the error by setting an empty string.
                BrokenRules.Rule rule = _dataSource.BrokenRulesCollection.RuleForProperty(_property);
                if (!string.IsNullOrEmpty(rule.Description))
                {
                    _provider.ErrorProvider.SetError(_control, rule.Description);
                }
                else
                {
                    _provider.ErrorProvider.SetError(_control, string.Empty);
                }
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// A binding qualifies only when its data source is itself a BusinessBase. A
            /// BindingSource or a list that wraps one is ignored.
            /// </summary>
            private bool CheckDataBinding(Binding binding)
            {
                if (binding == null || binding.DataSource == null) return false;
                BusinessBase pObj = binding.DataSource as BusinessBase;
                if (pObj == null) return false;
                return true;
            }
            #endregion
        }

        #endregion

    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Extender that gives forms and user controls a TabScheme; when the control's handle is
    /// created at run time, XTabOrderManager numbers its controls' tab order by that scheme.
    /// </summary>
    [ProvideProperty("TabScheme", typeof(Control))]
    public class XTabSchemeProvider : Component, IExtenderProvider
    {
        private Dictionary<Control, XTabOrderManager.TabScheme> _schemes = new Dictionary<Control, XTabOrderManager.TabScheme>();

        public bool CanExtend(object extendee)
        {
            return extendee is Form || extendee is UserControl;
        }

        [Category("Behavior"), DefaultValue(XTabOrderManager.TabScheme.None), Description("The order in which the controls are tabbed through.")]
        public XTabOrderManager.TabScheme GetTabScheme(Control control)
        {
            XTabOrderManager.TabScheme scheme;
            return _schemes.TryGetValue(control, out scheme) ? scheme : XTabOrderManager.TabScheme.None;
        }

        /// <summary>
        /// A later call replaces the scheme, so a derived form's designer code overrides its base's.
        /// </summary>
        public void SetTabScheme(Control control, XTabOrderManager.TabScheme scheme)
        {
            if (!_schemes.ContainsKey(control))
                control.HandleCreated += new EventHandler(Control_HandleCreated);
            _schemes[control] = scheme;
        }

        private void Control_HandleCreated(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            // At design time the designed TabIndex values stay as they are.
            if (control.Site != null && control.Site.DesignMode)
                return;
            new XTabOrderManager(control).SetTabOrder(_schemes[control]);
        }
    }
}

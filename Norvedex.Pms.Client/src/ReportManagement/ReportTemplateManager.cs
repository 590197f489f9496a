/*
 * Loads report templates for one or more template types and turns them into report menus, either
 * as ToolStrip items or as classic MenuItem trees. Setting TemplateType or TemplateTypes replaces
 * the loaded (type, collection) pairs, which are fetched with the current session token. Each
 * FillMenu overload then walks those pairs in order and adds one item per latest active revision;
 * every item carries a ReportTemplateTag naming the template, the pair's position, this manager
 * and an optional customer. Per-position display names and data can be attached through
 * OverrideReportName and SetIndexData, keyed by that same position.
 */
using System;
using System.Collections.Generic;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using System.Windows.Forms;
using Norvedex.Common;
using System.Collections;
using System.Drawing;
using Norvedex.Common.Reporting;

namespace Norvedex.Pms.Client.ReportManagement
{
    public class ReportTemplateManager
    {
        #region Properties

        /// <summary>
        /// Linear search over the loaded pairs that returns the collection of the first matching
        /// type; an unloaded type throws KeyNotFoundException whose message is the literal word
        /// "type".
        /// </summary>
        public TemplateCollection GetTemplateCollection(TemplateType type)
        {
            foreach (var templ in _templates)
            {
                if (templ.Key == type) return templ.Value;
            }
            throw new KeyNotFoundException("type");
        }

        /// <summary>
        /// Reads as the first loaded type, or the enum's zero value when nothing is loaded; setting
        /// it discards all loaded types and loads just the one given.
        /// </summary>
        public TemplateType TemplateType
        {
            get
            {
                foreach (var templ in _templates)
                {
                    return templ.Key;
                }

                return 0;
            }
            set
            {
                // In design mode nothing is fetched and the current templates are kept.
                if (Norvedex.Common.UI.Win.XForm.IsReallyDesignMode) return;
                _templates.Clear();
                _templates.Add(new KeyValuePair<TemplateType, TemplateCollection>(
                    value, TemplateCollection.Get(Session.State.Token, value, null, false)));
            }
        }

        /// <summary>
        /// The getter returns a new list in load order, so changing it does not affect the manager.
        /// </summary>
        public IList<TemplateType> TemplateTypes
        {
            get
            {
                List<TemplateType> result = new List<TemplateType>();
                foreach (var templ in _templates)
                {
                    result.Add(templ.Key);
                }
                return result;
            }
            set
            {
                if (Norvedex.Common.UI.Win.XForm.IsReallyDesignMode) return;
                // Clears before fetching, so if a fetch throws part-way only the types before it
                // remain loaded; a type listed twice is loaded and shown twice.
                _templates.Clear();
                foreach (var type in value)
                {
                    _templates.Add(new KeyValuePair<TemplateType, TemplateCollection>(
                        type, TemplateCollection.Get(Session.State.Token, type, null, false)));
                }
            }
        }

        /// <summary>
        /// Customers shown as separate folio submenus; used only for the Document_Folio type and
        /// only when the list is non-empty.
        /// </summary>
        public List<User> FolioSubTypes
        {
            get { return _folioSubTypes; }
            set { _folioSubTypes = value; }
        }



        #endregion

        #region WinForms Methods

        public void FillMenu(ToolStripItemCollection items, Font boldFont, ToolStripItemClickedEventHandler clickHandler)
        {
            /// When true, treats each [Template Type] as an individual MENU (folder) rather than
            /// just one big list of templates.
            bool includeParentMenuItems = _templates.Count > 1;

            for (int i = 0; i < _templates.Count; i++)
            {
                // The loop position i becomes the tag's Index and the key into the name overrides,
                // so it must match the order of _templates.
                var templ = _templates[i];
                ToolStripItemCollection addTo = items;
                if (includeParentMenuItems)
                {
                    ToolStripMenuItem parentMenu = new ToolStripMenuItem();
                    // A name set by OverrideReportName for this position wins over the type's
                    // NameAttribute value.
                    parentMenu.Text =
                        _templateNames.ContainsKey(i) ? _templateNames[i] :
                        NameAttribute.GetValue(templ.Key);
                    items.Add(parentMenu);
                    addTo = parentMenu.DropDownItems;
                    // With parent menus, a click on a template item arrives through the parent's
                    // DropDownItemClicked.
                    parentMenu.DropDownItemClicked += clickHandler.Invoke;
                }
                if (templ.Key == TemplateType.Document_Folio && _folioSubTypes != null && _folioSubTypes.Count > 0)
                {
                    // The null id marks the whole-folio entry, which comes first, ahead of one
                    // submenu per customer.
                    CustomerFolioSubmenu(i, includeParentMenuItems, templ, clickHandler, "Complete Folio", null, boldFont, addTo);
                    foreach (var customer in _folioSubTypes)
                    {

                        // Joins Prefix, FirstName and LastName with single spaces and skips empty
                        // parts; for example Prefix "Dr", no first name and LastName "Lee" give
                        // "Dr Lee", and a customer with all three empty gets an empty caption.
                        string displayedname, customerName = "";
                        if (!string.IsNullOrEmpty(customer.Prefix))
                        { customerName += customer.Prefix; }
                        if (!string.IsNullOrEmpty(customer.FirstName))
                        {
                            if (!string.IsNullOrEmpty(customerName)) { customerName += " "; }
                            customerName += customer.FirstName;
                        }
                        if (!string.IsNullOrEmpty(customer.LastName))
                        {
                            if (!string.IsNullOrEmpty(customerName)) { customerName += " "; }
                            customerName += customer.LastName;
                        }
                        displayedname = customerName;
                        CustomerFolioSubmenu(i, includeParentMenuItems, templ, clickHandler, displayedname, customer.ID, boldFont, addTo);
                    }
                }
                else
                    GetTemplateSubmenus(i, includeParentMenuItems, templ, clickHandler, boldFont, addTo, null, null);
            }
        }

        private void CustomerFolioSubmenu(int i, bool includeSubMenus, KeyValuePair<TemplateType, TemplateCollection> pair, ToolStripItemClickedEventHandler clickHandler, string customer, double? id, Font boldFont, ToolStripItemCollection addTo)
        {
            // Wraps the template items for one customer in a submenu whose caption and id are also
            // stored in each item's tag.
            ToolStripMenuItem subCustomer = new ToolStripMenuItem(customer);
            GetTemplateSubmenus(i, includeSubMenus, pair, clickHandler, boldFont, subCustomer.DropDownItems, customer, id);
            subCustomer.DropDownItemClicked += clickHandler.Invoke;
            addTo.Add(subCustomer);
        }

        private void GetTemplateSubmenus(int i, bool includeSubMenus, KeyValuePair<TemplateType, TemplateCollection> pair, ToolStripItemClickedEventHandler clickHandler,
            Font boldFont, ToolStripItemCollection addTo, string subValueString, double? SubValueId)
        {
            // Only the latest active revision of each template is listed, in the order of that
            // collection's values.
            var latestRevisionsActive = pair.Value.LatestActiveRevisions;
            foreach (var templ in latestRevisionsActive.Values)
            {
                var item = new ToolStripMenuItem();
                var tag = new ReportTemplateTag();
                tag.Template = templ;
                tag.Index = i;
                tag.Manager = this;
                tag.SubValueString = subValueString;
                tag.SubValueId = SubValueId;
                item.Tag = tag;
                item.Text = templ.Name;
                // The collection's default template is shown in the bold font passed by the
                // caller.
                if (templ.ID == pair.Value.DefaultTemplate.ID)
                {
                    item.Font = boldFont;
                }
                addTo.Add(item);
                // Without parent menus, the handler is attached to each template item's own
                // DropDownItemClicked instead.
                if (!includeSubMenus) item.DropDownItemClicked += clickHandler.Invoke;
            }
        }

        #endregion

        public void OverrideReportName(int reportIndex, string newName)
        {
            // Rejects negative positions and positions above the count of loaded types; the name
            // is stored by position and is not cleared when the loaded types change.
            if (reportIndex < 0 || reportIndex > _templates.Count) throw new ArgumentOutOfRangeException("reportIndex");
            _templateNames[reportIndex] = newName;
        }

        /// <summary>
        /// Stores any caller value for a position with no range check, replacing an earlier value
        /// at the same position.
        /// </summary>
        public void SetIndexData(int reportIndex, object data)
        {
            _templateData[reportIndex] = data;
        }

        /// <summary>
        /// Returns null for a position that was never set, since a Hashtable yields null for a
        /// missing key.
        /// </summary>
        public object GetIndexData(int reportIndex)
        {
            return _templateData[reportIndex];
        }

        #region Non-WinForms

        /// <summary>
        /// Same menu layout as the ToolStrip overload, but built from MenuItem objects, with no
        /// bold default and with the Click handler attached to parent menus, customer submenus and
        /// every template item.
        /// </summary>
        public void FillMenu(MenuItem item, EventHandler clickHandler)
        {
            /// When true, treats each [Template Type] as an individual MENU (folder) rather than
            /// just one big list of templates.
            bool includeParentMenuItems = _templates.Count > 1;

            for (int i = 0; i < _templates.Count; i++)
            {
                var templ = _templates[i];
                Menu.MenuItemCollection addTo = item.MenuItems;
                if (includeParentMenuItems)
                {
                    MenuItem parentMenu = new MenuItem();
                    parentMenu.Text =
                        _templateNames.ContainsKey(i) ? _templateNames[i] :
                        NameAttribute.GetValue(templ.Key);
                    // Parent menus are added under the given item, and the templates then go under
                    // the parent.
                    addTo.Add(parentMenu);
                    addTo = parentMenu.MenuItems;
                    parentMenu.Click += clickHandler.Invoke;
                }

                if (templ.Key == TemplateType.Document_Folio && _folioSubTypes != null && _folioSubTypes.Count > 0)
                {
                    CustomerFolioSubmenu(i, includeParentMenuItems, templ, clickHandler, "Complete Folio", null, addTo);
                    foreach (var customer in _folioSubTypes)
                    {

                        string displayedname, customerName = "";
                        if (!string.IsNullOrEmpty(customer.Prefix))
                        { customerName += customer.Prefix; }
                        if (!string.IsNullOrEmpty(customer.FirstName))
                        {
                            if (!string.IsNullOrEmpty(customerName)) { customerName += " "; }
                            customerName += customer.FirstName;
                        }
                        if (!string.IsNullOrEmpty(customer.LastName))
                        {
                            if (!string.IsNullOrEmpty(customerName)) { customerName += " "; }
                            customerName += customer.LastName;
                        }
                        displayedname = customerName;
                        CustomerFolioSubmenu(i, includeParentMenuItems, templ, clickHandler, displayedname, customer.ID, addTo);
                    }
                }
                else
                    GetTemplateSubmenus(i, includeParentMenuItems, templ, clickHandler, addTo, null, null);
            }
        }

        private void CustomerFolioSubmenu(int i, bool includeSubMenus, KeyValuePair<TemplateType, TemplateCollection> pair, EventHandler clickHandler, string customer, double? id, Menu.MenuItemCollection addTo)
        {
            MenuItem subCustomer = new MenuItem(customer);
            GetTemplateSubmenus(i, includeSubMenus, pair, clickHandler, subCustomer.MenuItems, customer, id);
            subCustomer.Click += clickHandler.Invoke;
            addTo.Add(subCustomer);
        }

        private void GetTemplateSubmenus(int i, bool includeSubMenus, KeyValuePair<TemplateType, TemplateCollection> pair, EventHandler clickHandler, Menu.MenuItemCollection addTo,
            string subValueString, double? SubValueId)
        {
            var latestRevisionsActive = pair.Value.LatestActiveRevisions;
            foreach (var templ in latestRevisionsActive.Values)
            {
                var item = new MenuItem();
                var tag = new ReportTemplateTag();
                tag.Template = templ;
                tag.Index = i;
                tag.Manager = this;
                tag.SubValueString = subValueString;
                tag.SubValueId = SubValueId;
                item.Tag = tag;
                item.Text = templ.Name;
                addTo.Add(item);
                item.Click += clickHandler.Invoke;
            }
        }
        #endregion
        #region Fields
        /// <summary>
        /// Loaded template types with their collections, in the order used for menu positions.
        /// </summary>
        List<KeyValuePair<TemplateType, TemplateCollection>> _templates = new List<KeyValuePair<TemplateType, TemplateCollection>>();
        /// <summary>
        /// Display names set by OverrideReportName, keyed by position in _templates.
        /// </summary>
        Dictionary<int, string> _templateNames = new Dictionary<int, string>();
        /// <summary>
        /// Caller data set by SetIndexData, keyed by boxed int position.
        /// </summary>
        Hashtable _templateData = new Hashtable();
        List<User> _folioSubTypes;
        #endregion
    }
}

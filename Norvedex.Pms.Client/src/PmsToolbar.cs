/*
 * Base toolbar for the client: it applies a shared renderer, hides the grip, and on first request
 * builds a context menu that mirrors its buttons. Each top-level XToolStripButton, and each
 * XToolStripMenuItem inside a drop-down button, gets a menu item whose Text, Enabled and Image are
 * data-bound to the source and whose Click re-raises the source's click. Only top-level buttons
 * are recorded in _buttons, which the Opening handler uses to copy Visible across and Dispose uses
 * to release both sides. The menu reflects Items as they stand at first access, so items must be
 * added or removed before then.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    public class PmsToolbar : XToolStrip
    {
        /// <summary>
        /// Both stay null until DerivedContextMenuStrip is first read; Dispose tests _buttons for
        /// null to tell whether the menu was built.
        /// </summary>
        protected XContextMenuStrip _menu;
        protected Dictionary<XBindableToolStripMenuItem, ToolStripItem> _buttons;

        public virtual ContextMenuStrip DerivedContextMenuStrip
        {
            get
            {
                if (_menu == null)
                {
                    _menu = new XContextMenuStrip();
                    _buttons = new Dictionary<XBindableToolStripMenuItem, ToolStripItem>();

                    // Walks Items in order, so menu entries follow toolbar order, with each
                    // drop-down button's options flattened into the top level at that button's
                    // position.
                    for (int i = 0; i < Items.Count; i++)
                    {
                        var button = Items[i] as XToolStripButton;
                        if (button != null)
                        {
                            var menuItem = CreateMenuItemFromToolStripButton(button);
                            _buttons.Add(menuItem, button);
                            // button is declared inside the loop, so each lambda captures its own
                            // button rather than the last one seen.
                            menuItem.Click += (sender, e) => button.RaiseClickEvent(e);
                            _menu.Items.Add(menuItem);
                        }

                        var menuButton = Items[i] as ToolStripDropDownButton;
                        if (menuButton != null)
                        {
                            for (int j = 0; j < menuButton.DropDownItems.Count; j++)
                            {
                                var item = menuButton.DropDownItems[j] as XToolStripMenuItem;
                                if (item != null)
                                {
                                    // Drop-down options get menu items but are not added to
                                    // _buttons, so Opening does not copy their visibility and
                                    // Dispose does not release them.
                                    var option = CreateMenuItemFromToolStripButton(item);
                                    option.Click += (sender, e) => item.RaiseClickEvent(e);
                                    _menu.Items.Add(option);
                                }
                            }
                        }
                    }

                    // The name is taken from the toolbar's Name at first access and does not
                    // follow later renames.
                    _menu.Name = "menuContext" + this.Name;
                    _menu.Size = new Size(153, 92);

                    _menu.Opening += _menu_Opening;
                }
                return _menu;
            }
        }

        /// <summary>
        /// Visible is not among the bindings, so it is copied from each button every time the menu
        /// opens; a button hidden through AddVisible, for instance, loses its menu entry on the
        /// next open.
        /// </summary>
        protected void _menu_Opening(object sender, CancelEventArgs e)
        {
            foreach (var pair in _buttons)
            {
                pair.Key.Visible = pair.Value.Visible;
            }
        }

        /// <summary>
        /// Takes any ToolStripItem because drop-down menu items go through it too. Text and Image
        /// write back to the source on change, while Enabled never writes back. The name is the
        /// source name plus Context, e.g. _addButton becomes _addButtonContext.
        /// </summary>
        protected static XBindableToolStripMenuItem CreateMenuItemFromToolStripButton(ToolStripItem button)
        {
            return new XBindableToolStripMenuItem
            {
                Name = button.Name + "Context",
                Size = new System.Drawing.Size(152, 22),
                DataBindings =
                {
                    {"Text", button, "Text", true, DataSourceUpdateMode.OnPropertyChanged},
                    // Never: Mono disables the menu while a modal form is open, which must not disable the button
                    {"Enabled", button, "Enabled", true, DataSourceUpdateMode.Never},
                    {"Image", button, "Image" , true, DataSourceUpdateMode.OnPropertyChanged}
                }
            };
        }

        /// <summary>
        /// Every toolbar shares the single PmsToolbarRenderer instance; Dispose sets Renderer back
        /// to null only when disposing.
        /// </summary>
        public PmsToolbar()
        {
            Renderer = PmsToolbarRenderer.Instance;
            GripStyle = ToolStripGripStyle.Hidden;
        }

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // _buttons stays null until the context menu has been requested. Both the menu items
            // and the mirrored buttons are disposed here, and the renderer let go, when disposed (not when finalized:
            // setting the renderer lays out the parent, whose font may already be gone).
            if (disposing && _buttons != null)
            {
                foreach (var pair in _buttons)
                {
                    pair.Key.Click -= (sender, e) => { };
                    pair.Key.Dispose();
                    pair.Value.Dispose();
                }
            }

            if (disposing)
                Renderer = null;

            base.Dispose(disposing);
        }

        #endregion
    }
}

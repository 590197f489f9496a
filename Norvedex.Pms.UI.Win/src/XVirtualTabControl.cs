using System;
using System.Windows.Forms;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// A tab control whose tabs all show the same content: the controls of the selected page move
    /// to the newly selected one, and VirtualTabChanged tells the owner to show that tab's data.
    /// </summary>
    public class XVirtualTabControl : TabControl
    {
        private TabPage _contentPage;
        private int _virtualTabs;

        public event EventHandler<VirtualTabChangedEventArgs> VirtualTabChanged;

        /// <summary>Adds a tab; the first one takes over the page the designer made.</summary>
        public void AddVirtualTab(string name)
        {
            if (_virtualTabs++ == 0 && TabPages.Count > 0)
                TabPages[0].Text = name;
            else
                TabPages.Add(new TabPage(name) { UseVisualStyleBackColor = true });
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            TabPage from = _contentPage ?? (TabPages.Count > 0 ? TabPages[0] : null);
            TabPage to = SelectedTab;
            if (from != null && to != null && from != to)
            {
                Control[] content = new Control[from.Controls.Count];
                from.Controls.CopyTo(content, 0);
                to.SuspendLayout();
                to.Controls.AddRange(content);
                to.ResumeLayout(true);
            }
            if (to != null)
                _contentPage = to;
            base.OnSelectedIndexChanged(e);
            if (VirtualTabChanged != null)
                VirtualTabChanged(this, new VirtualTabChangedEventArgs());
        }

        public class VirtualTabChangedEventArgs : EventArgs
        {
        }
    }
}

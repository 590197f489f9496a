using System;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Represents an "extended" ToolStripMenuItem control that contains the properties of the base class 
    /// and belongs to UIProjectType.Win type of project.
    /// </summary>
    public class XToolStripMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Invokes the protected method to raise the Click event.  This means the menu item 
        /// can be programmatically clicked without a visible click on the menu item.
        /// </summary>
        /// <param name="e"></param>
        public void RaiseClickEvent(EventArgs e) 
        {
            // Calls the base OnClick directly, so no check of Enabled or Visible is made before
            // Click handlers run.
            OnClick(e);
        }
    }
}

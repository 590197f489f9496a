using System;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Represents an "extended" ToolStripButton control that contains the properties of the base class 
    /// and belongs to UIProjectType.Win type of project.
    /// </summary>
    public class XToolStripButton : ToolStripButton
    {
        /// <summary>
        /// Invokes the protected method to raise the Click event.  This means the button 
        /// can be programmatically clicked without a visible click on the button.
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

using System.Windows.Forms.Design;

namespace Norvedex.Common.UI.Win.Design
{
    /// <summary>
    /// Designer for bevel lines; it currently keeps the base selection rules unchanged.
    /// </summary>
    public class XBevelLineDesigner : ControlDesigner
    {
        /// <summary>
        /// Gets the selection rules that indicate the movement capabilities of a component.
        /// </summary>
        public override SelectionRules SelectionRules
        {
            get
            {
                // Kept as an override so the rules can be narrowed here without changing callers.
                SelectionRules selectionRules = base.SelectionRules;
                return selectionRules;
            }
        }
    }
}

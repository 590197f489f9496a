using System.Collections.Generic;
using System.Windows.Forms;

namespace Norvedex.Common.UI.Win
{
    /// <summary>
    /// Numbers the TabIndex of a container's controls, and of their children in turn, from the
    /// controls' positions: across the rows first or down the columns first.
    /// </summary>
    public class XTabOrderManager
    {
        /// <summary>
        /// The order to tab in. None keeps the TabIndex values as designed. The names after DownFirst
        /// are those the forms' designer code uses; each stands for one of the three orders.
        /// </summary>
        public enum TabScheme
        {
            None,
            AcrossFirst,
            DownFirst,
            NONE = None,
            Custom = None,
            UseTabIndex = None,
            VerticalFirst = DownFirst,
            Vertical = DownFirst,
            TopDown = DownFirst,
            Top2Bottom = DownFirst,
            TopDownLeftRight = DownFirst,
            TopBottomLeftRight = DownFirst,
            ColumnFirst = DownFirst,
            HorizontalFirst = AcrossFirst,
            RowWise = AcrossFirst,
            LeftRight = AcrossFirst,
            LeftToRight = AcrossFirst,
            FromLeftToRight = AcrossFirst,
            LeftToRightTopToBottom = AcrossFirst,
            LeftToRightOuterTopToBottom = AcrossFirst,
            LeftToRightFollows = AcrossFirst,
            LeftRightTopBottom = AcrossFirst,
            LeftRightDownUpTabScheme = AcrossFirst,
            Logical = AcrossFirst,
            Format = AcrossFirst,
            Final = AcrossFirst,
            Auto = AcrossFirst,
            DataEntry = AcrossFirst,
            XTabScheme = AcrossFirst,
            Alphabetical = AcrossFirst,
            LayoutPanels = AcrossFirst,
            PanelFill = AcrossFirst,
            TabThroughChildren = AcrossFirst,
        }

        private Control _container;

        public XTabOrderManager(Control container)
        {
            _container = container;
        }

        /// <summary>
        /// Sets the tab order of every control inside the container.
        /// </summary>
        public void SetTabOrder(TabScheme scheme)
        {
            if (scheme != TabScheme.None)
                SetTabOrder(_container, scheme);
        }

        private static void SetTabOrder(Control container, TabScheme scheme)
        {
            List<Control> controls = new List<Control>();
            foreach (Control control in container.Controls)
                controls.Add(control);
            // Across first sorts by row (Top) then column (Left); down first the other way round.
            controls.Sort(delegate(Control a, Control b)
            {
                int first = scheme == TabScheme.DownFirst ? a.Left.CompareTo(b.Left) : a.Top.CompareTo(b.Top);
                if (first != 0)
                    return first;
                return scheme == TabScheme.DownFirst ? a.Top.CompareTo(b.Top) : a.Left.CompareTo(b.Left);
            });
            for (int i = 0; i < controls.Count; i++)
            {
                controls[i].TabIndex = i;
                if (controls[i].Controls.Count > 0)
                    SetTabOrder(controls[i], scheme);
            }
        }
    }
}

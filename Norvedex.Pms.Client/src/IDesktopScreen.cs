using System.Windows.Forms;

using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Contract the main window uses to show, select, hide and deactivate screens; LockType is null
    /// when the screen has no lock.
    /// </summary>
    public interface IDesktopScreen
    {
        DockStyle Dock { get; set; }
        ClientFormLock? LockType { get; }

        /// <summary>
        /// Show windows
        /// </summary>
        void Show();

        /// <summary>
        /// Select window if one already exist 
        /// </summary>
        void Select();

        /// <summary>
        /// Hide windows
        /// </summary>
        void Hide();

        /// <summary>
        /// Handle deactivation of window
        /// </summary>
        void HandleDeactivate();

    }
}

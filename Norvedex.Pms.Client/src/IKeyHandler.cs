using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// A screen that takes the desktop's keys while it is registered (Desktop.RegisterKeyHandler).
    /// Returns true when it handled the key.
    /// </summary>
    public interface IKeyHandler
    {
        bool HandleKeyDown(KeyEventArgs e);
        bool HandleKeyUp(KeyEventArgs e);
    }
}

/*
 * Shows a modal message whose answer can be remembered in a bool property of the user's settings,
 * found by name through reflection. ShowDialog first reads that property and skips the box when it
 * is true. Otherwise it builds the form, shows it and sets the property to true only when the user
 * answers OK or Yes with the box ticked. The private constructor lays out the text, the check box
 * and the buttons that the buttons argument asks for.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using UserSettings = Norvedex.Pms.Business.Settings.User;

namespace Norvedex.Pms.UI.Win
{
    /// <summary>
    /// A message with a "Do not show this message again" box. The key names a bool setting of the
    /// user's settings (HideCheckInConfirmation, ShowEvdaRiaRate …); once it is set the message is
    /// skipped and counts as accepted. It is set only when the user accepts with the box ticked, so a
    /// remembered answer is never a refusal.
    /// </summary>
    public class InfoBoxWithMemory : Form
    {
        private readonly CheckBox _dontShowAgain;

        private InfoBoxWithMemory(string title, string text, MessageBoxButtons buttons)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            panel.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(0, 0, 0, 12) });
            _dontShowAgain = new CheckBox { Text = "Do not show this message again", AutoSize = true };
            panel.Controls.Add(_dontShowAgain);

            // Right-to-left flow puts the first button added at the far right, so Cancel, added
            // first, ends up rightmost: YesNoCancel reads Yes, No, Cancel.
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Anchor = AnchorStyles.Right };
            bool yesNo = buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel;
            if (buttons == MessageBoxButtons.OKCancel || buttons == MessageBoxButtons.YesNoCancel)
                SetCancel(AddButton(buttonPanel, "Cancel", DialogResult.Cancel));
            if (yesNo)
            {
                SetCancel(AddButton(buttonPanel, "No", DialogResult.No));
                AcceptButton = AddButton(buttonPanel, "Yes", DialogResult.Yes);
            }
            else
            {
                // Every value other than the two Yes/No kinds, OKCancel included, gets OK as the
                // accept button.
                AcceptButton = AddButton(buttonPanel, "OK", DialogResult.OK);
            }
            panel.Controls.Add(buttonPanel);
            Controls.Add(panel);
        }

        private static Button AddButton(FlowLayoutPanel panel, string text, DialogResult result)
        {
            // Because the button carries a DialogResult, clicking it closes the modal form with
            // that result, with no click handler needed.
            Button button = new Button { Text = text, DialogResult = result };
            panel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Keeps only the first candidate, so with YesNoCancel the Escape key answers Cancel rather
        /// than No.
        /// </summary>
        private void SetCancel(Button button)
        {
            if (CancelButton == null) CancelButton = button;
        }

        public static bool ShowDialog(IWin32Window owner, string title, string text, string key, UserSettings settings)
        {
            // Asks with Yes and No buttons.
            return ShowDialog(owner, title, text, key, settings, MessageBoxButtons.YesNo);
        }

        /// <summary>True when the message is skipped or answered with OK or Yes.</summary>
        public static bool ShowDialog(IWin32Window owner, string title, string text, string key, UserSettings settings, MessageBoxButtons buttons)
        {
            PropertyInfo setting = typeof(UserSettings).GetProperty(key);
            // With null settings the message is always shown and nothing is remembered.
            if (settings != null && (bool)setting.GetValue(settings, null))
                return true;

            using (InfoBoxWithMemory box = new InfoBoxWithMemory(title, text, buttons))
            {
                DialogResult result = box.ShowDialog(owner);
                // Closing the window with its close box yields Cancel, so that counts as a refusal
                // and is never remembered.
                bool accepted = result == DialogResult.OK || result == DialogResult.Yes;
                if (accepted && box._dontShowAgain.Checked && settings != null)
                    setting.SetValue(settings, true, null);
                return accepted;
            }
        }
    }
}

/*
 * Shows a modal update dialog whose single designer layout is reshaped per mode before display.
 * The static ShowDialog builds a fresh instance, fills the version labels or removes rows from the
 * label table, may collapse the two buttons into one OK button, then shows it and disposes it. The
 * link handlers open a web page and show a message box if starting it throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.UI.Win;


namespace Norvedex.Pms.Client
{
	public partial class UpdateNotification : PmsForm
	{
		/// <summary>
		/// Each value selects one branch in ShowDialog; a value with no case there throws
		/// SwitchCaseNotFoundException.
		/// </summary>
		public enum DialogMode
		{
			Notification,
			UserDrivenAutomaticallyDownloaded,
			UserDrivenManuallyDownloaded,
			NoUpdateAutoUpdatesOn,
			NoUpdateAutoUpdatesOff,
			ForceUpdate
		}

		public UpdateNotification()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The designer attaches this handler; NoUpdateAutoUpdatesOff mode swaps it out.
		/// </summary>
		private void linkReleaseNotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start("http://www.vendor.example/updates/updates.html");
			}
			catch (Exception)
			{
				MessageBox.Show(Messages.BrowserException, "MelleRix GT", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Attached only in NoUpdateAutoUpdatesOff mode, in place of the release-notes handler.
		/// </summary>
		private void linkDownloadInstructions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start("http://www.vendor.example/updates/updates.html");
			}
			catch (Exception)
			{
				MessageBox.Show(Messages.BrowserException, "MelleRix GT", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Returns Yes or No from the designer buttons, or OK once SetupOkButton has run; the using
		/// block disposes the dialog after the modal call returns.
		/// </summary>
		public static DialogResult ShowDialog(DialogMode mode, System.Version currentVersion, System.Version newVersion, Control owner)
		{
			using(UpdateNotification dialog = new UpdateNotification())
			{
				dialog.AutoSize = true;

				switch (mode)
				{
					case DialogMode.ForceUpdate:
						dialog.SetVersionLabels(currentVersion, newVersion);
						dialog.lblPrompt.Text = "You are being required to update.  Please click OK to begin the update process.  If you click Cancel this dialog will reappear after a short interval.";	
						break;

					case DialogMode.Notification:
						dialog.SetVersionLabels(currentVersion, newVersion);
						break;

					case DialogMode.UserDrivenAutomaticallyDownloaded:
						dialog.SetVersionLabels(currentVersion, newVersion);
						dialog.lblPrompt.Text = "Would you like to install this update now?";
						break;
					
					case DialogMode.NoUpdateAutoUpdatesOn:
						dialog.SetupOkButton();
						dialog.lblInstructions.Text = "No updates are currently available for your version of MelleRix GT.";
						dialog.RemoveVersionControls();
						dialog.HideLabel(dialog.linkReleaseNotes);
						dialog.HideLabel(dialog.lblPrompt);
						break;
				
					case DialogMode.NoUpdateAutoUpdatesOff:
						dialog.SetupOkButton();
						dialog.lblInstructions.Text = "Automatic Updates are currently OFF.  Please go to the Program Configuration section and enable Automatic Updates.";
						dialog.RemoveVersionControls();
						dialog.HideLabel(dialog.lblPrompt);
						dialog.linkReleaseNotes.Text = "If you would prefer to download updates manually, please click here for instructions.";
						// Index 57 with length 10 covers exactly "click here" in the new text, so
						// only those words act as the link.
						dialog.linkReleaseNotes.LinkArea = new LinkArea(57, 10);
						// Detaching the designer handler first means a click runs one handler and
						// opens one page, not two.
						dialog.linkReleaseNotes.LinkClicked -= new LinkLabelLinkClickedEventHandler(dialog.linkReleaseNotes_LinkClicked);
						dialog.linkReleaseNotes.LinkClicked += new LinkLabelLinkClickedEventHandler(dialog.linkDownloadInstructions_LinkClicked);
						break;

					case DialogMode.UserDrivenManuallyDownloaded:
						dialog.SetVersionLabels(currentVersion, newVersion);
						dialog.HideLabel(dialog.lblInstructions);
						dialog.SetupOkButton();
						dialog.lblPrompt.Text = "Please click OK to begin the update process.";
						break;
				
					default:
						throw new SwitchCaseNotFoundException(mode);
				}

				return dialog.ShowDialog(owner);
			}
		}

		/// <summary>
		/// Controls are removed rather than hidden, so the auto-sized rows collapse and the
		/// auto-sized form shrinks.
		/// </summary>
		private void RemoveVersionControls()
		{
			HideLabel(this.lblNewVerLabel);
			HideLabel(this.lblNewVer);
			HideLabel(this.lblCurrVerLabel);
			HideLabel(this.lblCurrVer);
		}

		/// <summary>
		/// Both versions must be non-null or ToString throws; the no-update modes skip this call.
		/// </summary>
		private void SetVersionLabels(Version currentVersion, Version newVersion)
		{
			this.lblCurrVer.Text = currentVersion.ToString();
			this.lblNewVer.Text = newVersion.ToString();
		}

		private void SetupOkButton()
		{
			tblButtons.Controls.Remove(this.btnNo);
			// Spanning both columns and anchoring only to Bottom centres the lone button in the
			// merged cell.
			tblButtons.SetColumnSpan(this.btnYes, 2);
			
			this.btnYes.Anchor = AnchorStyles.Bottom;
			this.btnYes.Text = "OK";
			this.btnYes.DialogResult = DialogResult.OK;
		}
		
		private void HideLabel(Control control)
		{
			this.tblLabels.Controls.Remove(control);
		}



	}
}

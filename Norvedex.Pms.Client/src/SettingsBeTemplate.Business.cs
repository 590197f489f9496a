/*
 * Drives a four-step dialog for a custom booking-engine HTML template: the user saves a
 * placeholder image, picks a template path, validates it, then previews or uploads it. The check
 * handler loads the path into the _pagePackage field and sets its IsValidated flag, and the upload
 * and preview handlers work on that same package. Step 4 is enabled only by
 * txtValidationResults_TextChanged, which reads the flag, and editing the path disables it again.
 * ShowPopup opens the form modally.
 */
using System;
using System.Windows.Forms;
using Norvedex.Common;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
	public partial class SettingsBeTemplate : PmsForm
	{
		/// <summary>
		/// Set by the check handler and read by upload, preview and the step 4 gate; it stays null
		/// until a check loads a package.
		/// </summary>
		private WebPagePackage _pagePackage;

		public SettingsBeTemplate()
		{
			InitializeComponent();

			// Runs after InitializeComponent, so the saved layout is applied to controls that
			// already exist.
			LoadFormPositions("SettingsBeTemplatePositions", Session.UserSettings);
		}

		private void btnCheckHtml_Click(object sender, EventArgs e)
		{
			var errors = new System.Collections.Generic.List<string>();

			Uri targetUri;
			// An absolute Windows path such as C:\site\template.html parses as a file URI, so
			// typed paths and web addresses both pass; a bare name like template.html is relative
			// and fails here.
			if ((Uri.TryCreate(txtTemplateLocation.Text, UriKind.Absolute, out targetUri)))
			{
				try
				{
					_pagePackage = WebPagePackage.New(targetUri);
				}
				catch (Exception exc)
				{
					errors.Add("Failed: error retrieving template: " + exc.Message);
				}

				if (_pagePackage == null)
				{
					errors.Add("Failed: unable to read your template's HTML");
				}
				else
				{
					_pagePackage.IsValidated = false;
	
					var hasContentToken = System.Text.RegularExpressions.Regex.IsMatch(_pagePackage.Html, "##MelleRixGTBookingEngine##");
					var hasPreviewImage = System.Text.RegularExpressions.Regex.IsMatch(_pagePackage.Html, "BE-Template-Placeholder.png");

					// Either marker is enough: HTML holding only the placeholder image name
					// passes, and the three errors are added only when both are absent.
					if ((!hasContentToken) && (!hasPreviewImage))
					{
						errors.Add(string.Format("Unable to locate Booking Engine preview image '{0}' within your template.",
							"BE-Template-Placeholder.png"));
						errors.Add(string.Format("Unable to locate Booking Engine content token '{0}' within your template.",
							"##MelleRixGTBookingEngine##"));
						errors.Add("Failed: must contain either preview image or content token.");
					}
				}
			}
			else
			{
				errors.Add("Unable to retrieve your template HTML.");
			}

			// The final line is appended to the same list, so the results box never ends up empty.
			if (errors.Count == 0)
			{
				if (_pagePackage != null)
					_pagePackage.IsValidated = true;
				errors.Add("Successfully validated your template!");
			}
			else
			{
				if( _pagePackage != null )
					_pagePackage.IsValidated = false;
				errors.Add("Unable to successfully validate your template.");
			}

			// Assigning Lines fires txtValidationResults_TextChanged only when the text changes, so
			// the handler is also called directly; it reads IsValidated.
			// Both branches above must set the flag before this line, or step 4 shows a stale
			// state.
			txtValidationResults.Lines = errors.ToArray();
			txtValidationResults_TextChanged(txtValidationResults, EventArgs.Empty);
		}

		private void btnClose_Click( object sender, EventArgs e )
		{
			Close();
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			// Replaces the filter set in the designer; *.htm* covers both .htm and .html. FileName
			// is cleared so the dialog does not open on the designer's default name.
			openTemplateDialog.Filter = "HTML files (*.html, *.htm)|*.htm*|All files (*.*)|*.*";
			openTemplateDialog.FilterIndex = 1;
			openTemplateDialog.FileName = "";
			openTemplateDialog.AddExtension = true;
			openTemplateDialog.CheckFileExists = true;

			// Setting the path fires txtTemplateLocation_TextChanged, which enables Check HTML and
			// locks step 4 until the new file is checked.
			if (openTemplateDialog.ShowDialog() == DialogResult.OK)
			{
				txtTemplateLocation.Text = openTemplateDialog.FileName;
			}
		}

		private void btnUploadHtml_Click(object sender, EventArgs e)
		{
			// The failure text is the default and is replaced only after Save returns, so a null
			// template object or any exception leaves it showing; the label is made visible on
			// every path.
			lblUploadStatus.Visible = false;
			lblUploadStatus.Text = "Unable to store your custom HTML template. Try again later.";
			
			if (_pagePackage != null)
			{
				try
				{
					var cbt = CustomBeTemplate.New(Session.State.Token);
					if (cbt != null)
					{
						cbt.Package = _pagePackage;
						cbt.Save();

						lblUploadStatus.Text = "Custom HTML template stored.  It will be available for use shortly.";
					}
				}
				catch (Exception exc)
				{
					Log.Error("Unable to store custom booking engine template.", exc);
				}
			}
			lblUploadStatus.Visible = true;
		}

		private void AddBindings(MetaAttributeCollection settings)
		{
		}

		public static void ShowPopup(Control owner)
		{
			// The wait cursor covers form construction and the settings load, and is reset after
			// the dialog closes and the using block disposes the form.
			owner.Cursor = Cursors.WaitCursor;

			using (SettingsBeTemplate sp = new SettingsBeTemplate())
			{

				var session = Session.State;

				sp.AddBindings(MetaAttributeCollection.Get(
						new MetaAttributeCollection.Criteria(session.Token, MetaCategory.DistributionSettings, MetaCategory.DistributionSettings)));

				sp.ShowDialog(owner);
			}

			owner.Cursor = Cursors.Default;
		}

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // Cancelling the folder picker or a missing resource image ends the handler with no
            // message.
            if (browseFolders.ShowDialog(this) != DialogResult.OK) return;

            using (var bmp = ResourceAccessor.BE_Template_Placeholder)
            {
                if (bmp == null) return;

                try
                {
                    var savepath = browseFolders.SelectedPath;
                    // The file keeps the exact name the check searches for, so referencing it
                    // unchanged in the template satisfies validation.
                    var savefile = System.IO.Path.Combine(savepath, "BE-Template-Placeholder.png");
                    bmp.Save(savefile);

                    ShowMessage(string.Format(Messages.BePreviewImageSaved, savefile));
                }
                catch (Exception exc)
                {
                    Log.Error(string.Format("Unable to save booking engine preview image to '{0}'.", browseFolders.SelectedPath), exc);
                    ShowMessage(Messages.BePreviewImageSaveFailed);
                }
            }
        }

		private void txtTemplateLocation_TextChanged(object sender, EventArgs e)
		{
			if (String.IsNullOrEmpty(txtTemplateLocation.Text))
			{
				btnCheckHtml.Enabled = false;
				// Both branches disable step 4, so a changed path needs a new check before preview
				// or upload; the empty case also clears the old results.
				grpStep4.Enabled = false;
				txtValidationResults.Text = String.Empty;
			}
			else
			{
				btnCheckHtml.Enabled = true;
				grpStep4.Enabled = false;
			}
		}

		private void txtValidationResults_TextChanged(object sender, EventArgs e)
		{
			// Step 4 is unlocked only here, so it tracks the latest validation result. The check
			// handler calls this after writing the results, so IsValidated must be set first.
			grpStep4.Enabled = _pagePackage != null && _pagePackage.IsValidated;
		}

		private void openTemplateDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void btnCopyToken_Click(object sender, EventArgs e)
		{
			Lib.ClipboardSetText("##MelleRixGTBookingEngine##");

			ShowMessage(string.Format("The Booking Engine replacement token {0} has been copied to your clipboard. {1}{1}Place it into your custom template where you want the Booking Engine to put the reservation form.", "##MelleRixGTBookingEngine##", Environment.NewLine));
		}

		private void linkPreviewTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				if (_pagePackage != null)
				{
					// generate our temp folders
					var tmp = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
					// A fresh GUID-named folder per click keeps each preview's files apart from
					// earlier ones.
					var tmpdi = System.IO.Directory.CreateDirectory(tmp);

					// dump the files
					if (_pagePackage.StorePreview(tmpdi))
					{
						// show it
						var prv = System.IO.Path.Combine(tmp, "preview.html");
						// If StorePreview reports success but writes no preview.html, nothing
						// opens and no error is shown.
						if (System.IO.File.Exists(prv))
						{
							System.Diagnostics.Process.Start(prv);
						}
					}
					else
					{
						ShowError(Messages.CannotPreviewCustomTemplate, "Couldn't save preview data on the computer");
					}
				}
			}
			catch (Exception exc)
			{
				Log.ErrorFormat("Error when trying to preview BE Custom Template. Ex: {0}", exc.Message);
				ShowError(Messages.CannotPreviewCustomTemplate, exc.Message);
			}
		}
	}
}

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// This wizard page selects the square part of the photo the thumbnail is cut from.
	/// </summary>
	internal class PhotoUploadStep2 : WizardPage
	{
		private readonly PhotoArea photoArea;
		private readonly Label text1;

		public PhotoUploadStep2()
		{
			text1 = new Label { Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(24, 13), Size = new Size(591, 53), Text = PhotoUpload.PhotoUpload.Step2Text1 };
			photoArea = new PhotoArea { Area = new Size(1, 1), CornerBoxSize = 8, DefaultArea = 0.6D, Location = new Point(44, 69), MinimumScale = 30, Size = new Size(550, 355) };
			Size = new Size(640, 450); // before the controls, so the label anchored right keeps its width
			Controls.Add(text1);
			Controls.Add(photoArea);
			Name = "PhotoUploadStep2";
			SetActive += step2_SetActive;
			WizardNext += step2_WizardNext;
		}

		private void step2_SetActive(object sender, CancelEventArgs e)
		{
			SetPageHeader(PhotoUpload.PhotoUpload.Step2Title);
			SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
			photoArea.Photo = GetWizard().Photo;
		}

		private void step2_WizardNext(object sender, WizardPageEventArgs e)
		{
			// The thumbnail area is stored only when moving forward, as on the next page.
			GetWizard().thumbnailArea = photoArea.GetSelectedArea();
		}

		public override void KeyDownHandler(Keys k)
		{
			if (k == Keys.Add || k == Keys.Oemplus)
				photoArea.IncreaseSelection();
			else if (k == Keys.Subtract || k == Keys.OemMinus)
				photoArea.DecreaseSelection();
			else if (k == Keys.Left || k == Keys.Right || k == Keys.Up || k == Keys.Down)
				photoArea.MoveSelector(k);
		}
	}
}

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// The photo upload wizard as a component the room and property forms hold: each ShowDialog
	/// runs a new WizardDialog (choose the file, the thumbnail area, the full-size area, the
	/// description) and, on Finish, keeps its three images and the description.
	/// </summary>
	public class PhotoUploadWizard : Component
	{
		public string imageDesc;
		public Image thumbnailImage;
		public Image largeThumbnailImage;
		public Image fullsizeImage;

		public PhotoUploadWizard(IContainer container)
		{
			if (container != null)
				container.Add(this);
		}

		public DialogResult ShowDialog(IWin32Window owner)
		{
			using (WizardDialog wizard = new WizardDialog())
			{
				wizard.description = imageDesc;
				DialogResult result = wizard.ShowDialog(owner);
				if (result == DialogResult.OK)
				{
					thumbnailImage = wizard.thumbnailImage;
					largeThumbnailImage = wizard.largeThumbnailImage;
					fullsizeImage = wizard.fullsizeImage;
					imageDesc = wizard.description;
				}
				return result;
			}
		}
	}
}

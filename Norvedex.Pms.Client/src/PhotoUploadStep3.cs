/*
 * A wizard page where the user selects an area of the uploaded photo. Each time the page is
 * activated, it sets the header, enables Back and Next, and passes the wizard's photo to the photo
 * area. On Next, it stores the selected area in the wizard's fullsizeArea. Key presses forwarded
 * from the wizard resize the selection with plus and minus and move it with the arrow keys.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
	internal class PhotoUploadStep3 : WizardPage
	{
        private IContainer components;
		private PhotoArea photoArea;
        private Label text1;

		public PhotoUploadStep3()
		{
            InitializeComponent();
            text1.Text = PhotoUpload.PhotoUpload.Step3Text1;
		}

		private void step3_SetActive(object sender, CancelEventArgs e)
		{
			SetPageHeader(PhotoUpload.PhotoUpload.Step3Title);
			SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
			photoArea.Photo = GetWizard().Photo;
		}

		private void step3_WizardNext(object sender, WizardPageEventArgs e)
		{
			GetWizard().fullsizeArea = photoArea.GetSelectedArea();
		}

		public override void KeyDownHandler(Keys k)
		{
			if (k == Keys.Add || k == Keys.Oemplus)
			{
				photoArea.IncreaseSelection();
			}
			else if (k == Keys.Subtract || k == Keys.OemMinus)
			{
				photoArea.DecreaseSelection();
			}

			// No key is both a plus or minus key and an arrow, so each key press triggers at most
			// one action.
			switch (k)
			{
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:

					photoArea.MoveSelector(k);

					break;
			}
		}

        #region Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.photoArea = new PhotoArea();
            this.text1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // photoArea
            // 
            this.photoArea.Area = new System.Drawing.Size(4, 3);
            this.photoArea.CornerBoxSize = 8;
            this.photoArea.DefaultArea = 0.6D;
            this.photoArea.Location = new System.Drawing.Point(44, 69);
            this.photoArea.MinimumScale = 30;
            this.photoArea.Name = "photoArea";
            this.photoArea.Photo = null;
            this.photoArea.Size = new System.Drawing.Size(550, 355);
            this.photoArea.TabIndex = 0;
            // 
            // text1
            // 
            this.text1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.text1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.text1.Location = new System.Drawing.Point(24, 13);
            this.text1.Name = "text1";
            this.text1.Size = new System.Drawing.Size(591, 53);
            this.text1.TabIndex = 1;
            this.text1.Text = "text1";
            // 
            // PhotoUploadStep3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.text1);
            this.Controls.Add(this.photoArea);
            this.Name = "PhotoUploadStep3";
            this.Size = new System.Drawing.Size(640, 450);
            this.WizardNext += new Norvedex.Pms.Client.WizardPageEventHandler(this.step3_WizardNext);
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.step3_SetActive);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}

/*
 * Wizard page that previews the wizard's photo at three sizes and lets the user edit its
 * description. On activation it resizes the wizard's photo into the thumbnail (73x73, cropped by
 * thumbnailArea), the large thumbnail (200x150) and the full size view (400x300, both cropped by
 * fullsizeArea), then loads the wizard's description. On finish it copies those rendered images
 * and the edited text back to the wizard, so data goes from the wizard dialog to this page and
 * back.
 */
namespace Norvedex.Pms.Client 
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Norvedex.Pms.Client.PhotoUpload;

	internal class PhotoUploadStep4 : WizardPage
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label text1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox thumbnailPhoto;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox fullsizePhoto;
		private System.Windows.Forms.Label text2;
		private System.Windows.Forms.TextBox descBox;
		private System.Windows.Forms.PictureBox largeThumbnailPhoto;
		private System.Windows.Forms.Label label3;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.text1 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.thumbnailPhoto = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.fullsizePhoto = new System.Windows.Forms.PictureBox();
			this.text2 = new System.Windows.Forms.Label();
			this.descBox = new System.Windows.Forms.TextBox();
			this.largeThumbnailPhoto = new System.Windows.Forms.PictureBox();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.thumbnailPhoto)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fullsizePhoto)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.largeThumbnailPhoto)).BeginInit();
			this.SuspendLayout();
			// 
			// text1
			// 
			this.text1.AutoSize = true;
			this.text1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.text1.Location = new System.Drawing.Point(24, 5);
			this.text1.Name = "text1";
			this.text1.Size = new System.Drawing.Size(33, 13);
			this.text1.TabIndex = 0;
			this.text1.Text = "text1";

			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label1.Location = new System.Drawing.Point(13, 38);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Thumbnail:";

			// 
			// thumbnailPhoto
			// 
			this.thumbnailPhoto.Location = new System.Drawing.Point(16, 54);
			this.thumbnailPhoto.Name = "thumbnailPhoto";
			this.thumbnailPhoto.Size = new System.Drawing.Size(73, 73);
			this.thumbnailPhoto.TabIndex = 2;
			this.thumbnailPhoto.TabStop = false;

			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label2.Location = new System.Drawing.Point(183, 38);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Full size:";

			// 
			// fullsizePhoto
			// 
			this.fullsizePhoto.Location = new System.Drawing.Point(226, 54);
			this.fullsizePhoto.Name = "fullsizePhoto";
			this.fullsizePhoto.Size = new System.Drawing.Size(400,300);
			this.fullsizePhoto.TabIndex = 4;
			this.fullsizePhoto.TabStop = false;

			// 
			// text2
			// 
			this.text2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.text2.Location = new System.Drawing.Point(24, 367);
			this.text2.Name = "text2";
			this.text2.Size = new System.Drawing.Size(140, 69);
			this.text2.TabIndex = 5;
			this.text2.Text = "text2";

			// 
			// descBox
			// 
			this.descBox.AcceptsReturn = true;
			this.descBox.Location = new System.Drawing.Point(226, 364);
			this.descBox.MaxLength = 300;
			this.descBox.Multiline = true;
			this.descBox.Name = "descBox";
			this.descBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.descBox.Size = new System.Drawing.Size(400, 56);
			this.descBox.TabIndex = 10;

			// 
			// largeThumbnailPhoto
			// 
			this.largeThumbnailPhoto.Location = new System.Drawing.Point(16, 166);
			this.largeThumbnailPhoto.Name = "largeThumbnailPhoto";
			this.largeThumbnailPhoto.Size = new System.Drawing.Size(200,150);
			this.largeThumbnailPhoto.TabIndex = 11;
			this.largeThumbnailPhoto.TabStop = false;

			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label3.Location = new System.Drawing.Point(13, 150);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(87, 13);
			this.label3.TabIndex = 12;
			this.label3.Text = "Large thumbnail:";

			// 
			// PhotoUploadStep4
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.largeThumbnailPhoto);
			this.Controls.Add(this.descBox);
			this.Controls.Add(this.text2);
			this.Controls.Add(this.fullsizePhoto);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.thumbnailPhoto);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.text1);
			this.Name = "PhotoUploadStep4";
			this.Size = new System.Drawing.Size(640, 471);
			this.WizardFinish += new System.ComponentModel.CancelEventHandler(this.step4_WizardFinish);
			this.SetActive += new System.ComponentModel.CancelEventHandler(this.step4_SetActive);
			((System.ComponentModel.ISupportInitialize)(this.thumbnailPhoto)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fullsizePhoto)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.largeThumbnailPhoto)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region Constructor
		public PhotoUploadStep4() : base()
		{
			InitializeComponent();

			text1.Text = PhotoUpload.PhotoUpload.Step4Text1; 
			text2.Text = PhotoUpload.PhotoUpload.Step4Text2; 
		}
		#endregion


		#region Step 4 events
		/// <summary>
		/// The images are rebuilt on every activation, so coming back from an earlier step renders
		/// them again from the current crop areas.
		/// </summary>
		private void step4_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
		{			
			SetPageHeader(PhotoUpload.PhotoUpload.Step4Title);
			SetWizardButtons(WizardButtons.Back | WizardButtons.Finish);

			Norvedex.Pms.Client.WizardDialog wiz = GetWizard();

			// Each target size equals the size of its picture box set in InitializeComponent.
			thumbnailPhoto.Image = Norvedex.Pms.Business.Photo.ResizeImage(wiz.Photo, 73, 73, wiz.thumbnailArea);
			largeThumbnailPhoto.Image = Norvedex.Pms.Business.Photo.ResizeImage(wiz.Photo, 200, 150, wiz.fullsizeArea);
			fullsizePhoto.Image = Norvedex.Pms.Business.Photo.ResizeImage(wiz.Photo, 400, 300, wiz.fullsizeArea);

			descBox.Text = GetWizard().description;
		}
		
		#endregion

		private void step4_WizardFinish(object sender, System.ComponentModel.CancelEventArgs e)
		{
			WizardDialog wiz = GetWizard();
			// The stored images are the ones SetActive put into the picture boxes, so finish
			// relies on SetActive having run first.
			wiz.thumbnailImage = thumbnailPhoto.Image;
			wiz.largeThumbnailImage = largeThumbnailPhoto.Image;
			wiz.fullsizeImage = fullsizePhoto.Image;

			wiz.description = descBox.Text;
		}
	}
}

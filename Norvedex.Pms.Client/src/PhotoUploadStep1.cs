/*
 * Lets the user pick an image file, then loads and checks it before the wizard may advance. The
 * Browse button copies the path chosen in the dialog into the text box. SetActive sets the page
 * header and enables only Next. The WizardNext handler trims the path, loads the image into the
 * wizard's shared Photo property, and sets e.Cancel on every failure so the wizard stays on this
 * page.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Norvedex.Pms.Client
{
	/// <summary>
	/// This wizard page selects the image file.
	/// </summary>
	internal class PhotoUploadStep1 : WizardPage
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label text1;
		private System.Windows.Forms.OpenFileDialog photoDialog;
		private System.Windows.Forms.Button browseBtn;
		private System.Windows.Forms.TextBox filePathBox;
		private System.Windows.Forms.Label tipsLabel;
		private System.Windows.Forms.Label text2;

		public PhotoUploadStep1()
		{
			InitializeComponent();

			this.text1.Text = PhotoUpload.PhotoUpload.Step1Text1;
			this.text2.Text = PhotoUpload.PhotoUpload.Step1Text2;
		}

		/// <summary>
		/// Runs whenever the page is activated and offers only the Next button.
		/// </summary>
		private void step1_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SetPageHeader(PhotoUpload.PhotoUpload.Step1Title);
			SetWizardButtons(WizardButtons.Next);
		}

		private void browseBtn_Click(object sender, System.EventArgs e)
		{
			// Only an OK result replaces the text, so cancelling the dialog keeps whatever path
			// was already typed.
			if(this.photoDialog.ShowDialog() == DialogResult.OK)
			{
				this.filePathBox.Text = this.photoDialog.FileName;
			}
		}

		private void step1_WizardNext(object sender, WizardPageEventArgs e)
		{
			// validate the file path
			string path = this.filePathBox.Text.Trim();
			// A blank or whitespace-only path stops here, before any load is attempted.
			if(path.Length == 0)
			{
				MessageBox.Show("Please select image file",
					PhotoUpload.PhotoUpload.WizardName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
				e.Cancel = true;
				return;
			}

			// try to load the image
			try
			{
				// The image is assigned to the wizard before the size checks, so an image that
				// later fails the width or height test is still held in Photo.
				GetWizard().Photo = System.Drawing.Image.FromFile(path);
			}
			catch(OutOfMemoryException)
			{
				// Image.FromFile throws OutOfMemoryException when the file is not an image format
				// GDI+ can decode, so this branch reports a format error rather than a memory
				// problem.
				MessageBox.Show(PhotoUpload.PhotoUpload.ERROR_PHOTO_FORMAT,
					PhotoUpload.PhotoUpload.WizardName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				e.Cancel = true;
				return;
			}
			catch(FileNotFoundException)
			{
				MessageBox.Show(PhotoUpload.PhotoUpload.ERROR_PHOTO_NOT_FOUND,
					PhotoUpload.PhotoUpload.WizardName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				e.Cancel = true;
				return;
			}
			catch(Exception ex)
			{
				MessageBox.Show(PhotoUpload.PhotoUpload.ERROR_UNEXPECTED + ": " + ex.Message,
					PhotoUpload.PhotoUpload.WizardName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				e.Cancel = true;
				return;
			}

			// validate the image size
			if(GetWizard().Photo.Width < 200)
			{
				MessageBox.Show(PhotoUpload.PhotoUpload.ERROR_PHOTO_WIDTH,
					PhotoUpload.PhotoUpload.WizardName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
				e.Cancel = true;
				return;
			}
			if(GetWizard().Photo.Height < 150)
			{
				MessageBox.Show(PhotoUpload.PhotoUpload.ERROR_PHOTO_HEIGHT,
					PhotoUpload.PhotoUpload.WizardName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);
				e.Cancel = true;
				return;
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.text1 = new System.Windows.Forms.Label();
			this.photoDialog = new System.Windows.Forms.OpenFileDialog();
			this.browseBtn = new System.Windows.Forms.Button();
			this.filePathBox = new System.Windows.Forms.TextBox();
			this.tipsLabel = new System.Windows.Forms.Label();
			this.text2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// text1
			// 
			this.text1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.text1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.text1.Location = new System.Drawing.Point(24, 38);
			this.text1.Name = "text1";
			this.text1.Size = new System.Drawing.Size(597, 89);
			this.text1.TabIndex = 0;
			this.text1.Text = "text1";
			// 
			// photoDialog
			// 
			this.photoDialog.Filter = "Image files (jpg,gif,bmp)|*.jpg;*.gif;*.bmp|JPEG files|*.jpg|GIF files|*.gif|BMP files|*.bmp";
			// 
			// browseBtn
			// 
			this.browseBtn.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.browseBtn.Location = new System.Drawing.Point(546, 130);
			this.browseBtn.Name = "browseBtn";
			this.browseBtn.Size = new System.Drawing.Size(75, 23);
			this.browseBtn.TabIndex = 1;
			this.browseBtn.Text = "Browse ...";
			this.browseBtn.UseVisualStyleBackColor = true;
			this.browseBtn.Click += new System.EventHandler(this.browseBtn_Click);
			// 
			// filePathBox
			// 
			this.filePathBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.filePathBox.Location = new System.Drawing.Point(27, 130);
			this.filePathBox.Name = "filePathBox";
			this.filePathBox.Size = new System.Drawing.Size(513, 20);
			this.filePathBox.TabIndex = 2;
			// 
			// tipsLabel
			// 
			this.tipsLabel.AutoSize = true;
			this.tipsLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.tipsLabel.Location = new System.Drawing.Point(24, 165);
			this.tipsLabel.Name = "tipsLabel";
			this.tipsLabel.Size = new System.Drawing.Size(33, 13);
			this.tipsLabel.TabIndex = 3;
			this.tipsLabel.Text = "Tips:";
			// 
			// text2
			// 
			this.text2.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.text2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.text2.Location = new System.Drawing.Point(24, 191);
			this.text2.Name = "text2";
			this.text2.Size = new System.Drawing.Size(597, 120);
			this.text2.TabIndex = 4;
			this.text2.Text = "text2";
			// 
			// PhotoUploadStep1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.text2);
			this.Controls.Add(this.tipsLabel);
			this.Controls.Add(this.filePathBox);
			this.Controls.Add(this.browseBtn);
			this.Controls.Add(this.text1);
			this.Name = "PhotoUploadStep1";
			this.Size = new System.Drawing.Size(640, 400);
			this.WizardNext += new WizardPageEventHandler(this.step1_WizardNext);
			this.SetActive += new System.ComponentModel.CancelEventHandler(this.step1_SetActive);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

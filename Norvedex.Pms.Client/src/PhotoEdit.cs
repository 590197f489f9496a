/*
 * Shows a photo's stored image in a zoomed picture box with its description. OK writes the
 * description back to the photo record's StringValue, while Replace Image closes with Ignore so
 * the caller can run the upload.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Norvedex.Common.UI.Win;
using Norvedex.Pms.Business;
using Norvedex.Pms.UI.Win;

namespace Norvedex.Pms.Client
{
    /// <summary>
    /// Shows a room's photo with its description for editing. OK keeps the new description in the
    /// photo's record; Replace Image closes with Ignore, and the caller runs the upload wizard.
    /// </summary>
    public class PhotoEdit : PmsForm
    {
        private readonly MetaAttribute _photo;
        private readonly XTextBox txtDescription;

        private PhotoEdit(MetaAttribute photo)
        {
            _photo = photo;
            DialogLayout layout = new DialogLayout(this, GenerateFormTitle(false, Messages.Photo, null), btnOK_Click);
            PictureBox picture = layout.Add(null, new PictureBox { Size = new Size(400, 300), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle });
            // A missing or empty blob leaves the picture blank. Data that Image.FromStream rejects
            // with ArgumentException also leaves it blank instead of failing the dialog.
            if (photo.BlobValue != null && photo.BlobValue.Length > 0)
            {
                try { picture.Image = Image.FromStream(new MemoryStream(photo.BlobValue)); }
                catch (ArgumentException) { }
            }
            txtDescription = layout.AddText("Description:", photo.StringValue);
            // Ignore closes the dialog without btnOK_Click, so a changed description is not stored
            // when replacing the image.
            XButton btnReplace = new XButton { Text = "&Replace Image...", AutoSize = true, DialogResult = DialogResult.Ignore };
            layout.OkButton.Parent.Controls.Add(btnReplace);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the value in memory changes here; nothing is saved.
            _photo.StringValue = txtDescription.Text;
        }

        public static DialogResult ShowPhotoEdit(MetaAttribute photo, Control owner)
        {
            // The form is disposed once the dialog returns its result.
            using (PhotoEdit form = new PhotoEdit(photo))
            {
                return form.ShowDialog(owner);
            }
        }
    }
}

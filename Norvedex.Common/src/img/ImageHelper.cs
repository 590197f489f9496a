/*
 * Static GDI+ helpers: watermarking, fitting a size inside a box, cropping and scaling, choosing a
 * centered crop for a target aspect ratio, finding an encoder by MIME type, writing an ASCII EXIF
 * tag and classing images by size. Watermark, crop and resize draw into a new Bitmap and leave the
 * source image unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Norvedex.Common.img
{
	public class ImageHelper
	{
		public static Image AddWatermark(Image src, string imagePath, double percentWidth)
		{
			// The watermark image loaded from the file is disposed once it has been drawn,
			// which releases the file.
			using (Image watermark = Image.FromFile(imagePath))
				return AddWatermark(src, watermark, percentWidth);
		}
		/// <summary>
		/// Copies src into a bitmap of the same size, then draws the watermark at its own size or
		/// scaled down. Its left edge sits at x = 2 and its bottom on the bottom edge.
		/// </summary>
		public static Image AddWatermark(Image src, Image watermark, double percentWidth)
		{
			Bitmap result = new Bitmap(src.Width, src.Height);
			Graphics g = Graphics.FromImage(result);
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.DrawImage(src, 0, 0, src.Width, src.Height);
			Rectangle wmRect = CalculateWMRectangle(watermark, src.Width, src.Height, percentWidth);
			wmRect.Y = src.Height - wmRect.Height;
			wmRect.X = 2;
			g.DrawImage(watermark, wmRect, new Rectangle(0, 0, watermark.Width, watermark.Height), GraphicsUnit.Pixel);
			return result;
		}
		private static Rectangle CalculateWMRectangle(Image wm, int width, int height, double percentWidthImage)
		{
			Rectangle destRect = Rectangle.Empty;
			// Src width 800 at 25 percent gives a 200-pixel limit. A 400x100 watermark has scale 2
			// and is drawn at 200x50, while a 150x40 watermark keeps its size.
			if (wm.Width > (width * percentWidthImage * 0.01)) 
			{
				double imgScale = (double) wm.Width / (width * percentWidthImage * 0.01);
				destRect = new Rectangle(0, 0, (int) (wm.Width / imgScale) ,(int) (wm.Height / imgScale));
			}
			else
			{
				destRect = new Rectangle(0, 0, wm.Width, wm.Height);
			}

			return destRect;
		}
		/// <summary>
		/// Fills maxSize's width unless that makes the result too tall, in which case it fills the
		/// height instead. The aspect ratio is kept and the size can grow as well as shrink. With a
		/// maximum of 200x200, 1000x500 gives 200x100 and 500x1000 gives 100x200.
		/// </summary>
		public static Size CalculatePreviewSize(Image original, Size maxSize)
		{
			double factor = (double) original.Width / (double) maxSize.Width;
			int height = 0;
			int width = 0;
			if (original.Height / factor > maxSize.Height)
			{
				factor = (double) original.Height / (double) maxSize.Height;
				height = maxSize.Height;
				width = (int) (original.Width / factor);
			}
			else
			{
				height = (int) (original.Height / factor);
				width = maxSize.Width;
			}
			return new Size(width, height);
		}
		
		/// <summary>
		/// Stretches srcArea over the whole width by height bitmap without keeping its aspect
		/// ratio.
		/// </summary>
		public static Image CropAndResizeImage(Image src, Rectangle srcArea, int width, int height) {
			
			Log.InfoFormat("FileUploadSvc.cropAndResizeImage started with params(srcArea:{0}, width:{1}, height:{2}).", srcArea, width, height);
			
			Bitmap newImage = new Bitmap(width, height);
			Graphics g = Graphics.FromImage(newImage);
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			
			Rectangle dstArea = new Rectangle(0, 0, width, height);
			
			g.DrawImage(src, dstArea, srcArea, GraphicsUnit.Pixel);			
			return newImage;
			
		}
		/// <summary>
		/// Builds a crop box centered on src. Each dimension is first trimmed to ratioChange of its
		/// size, then one trim grows so the box matches width:height. Example: a 1000x500 source
		/// with target 200x100 and ratio 0.8 trims 200 and 100. The kept 800x400 already matches
		/// 2:1, so nothing is added and the result is (100, 50, 800, 400).
		/// </summary>
		public static Rectangle GetRectangleForTargetSize(Image src, int width, int height, double ratioChange)
		{
			bool reverseFactors = false;
			if (src.Width > src.Height)
			{
				float sourceHeight = (src.Height * width) / height;
				if (sourceHeight > src.Width)
					reverseFactors = true;
			}
			else
			{
				float sourceWidth = (src.Width * height) / width;
				if (sourceWidth <= src.Height)
					reverseFactors = true;
			}

			int factorX = src.Width - ((int) (src.Width * ratioChange));
			int factorY = src.Height - ((int) (src.Height * ratioChange));

			int xPixels = src.Width - factorX;
			int yPixels = src.Height - factorY;

			Rectangle result = Rectangle.Empty;

			if (reverseFactors)
			{
				factorY += Math.Abs(yPixels - ((int)(((float)height / width) * xPixels)));
			}
			else
			{
				factorX += Math.Abs(xPixels - ((int)(((float)width / height) * yPixels)));
			}
			int heightImage = Math.Abs(src.Height - factorY);
			int widthImage = Math.Abs(src.Width - factorX);
			result = new Rectangle((factorX / 2), (factorY / 2),
				widthImage, heightImage);
			return result;
		}
		/// <summary>
		/// Compares MIME types with exact, case-sensitive equality, such as "image/jpeg", and
		/// returns null when no encoder matches.
		/// </summary>
		public static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for(j = 0; j < encoders.Length; ++j)
			{
				if(encoders[j].MimeType == mimeType)
				{
					return encoders[j];
				}
			}
			return null;
		}
		
		public static Image ResizeImage(Image src, int width, int height)
		{
			return CropAndResizeImage(src, new Rectangle(0, 0, src.Width, src.Height), width, height);
		}
		
		/// <summary>
		/// Uses the bitmap's first existing property item as a template and sets its id, type 2
		/// (ASCII in EXIF) and bytes. A bitmap with no property items gets no tag, and characters
		/// outside ASCII are encoded as '?'.
		/// </summary>
		public static void WriteEXIFTag(Bitmap Bitmap, int TagNumber, String TagText) {
			System.Text.Encoding enc = new System.Text.ASCIIEncoding();
			System.Text.Encoder encoder = enc.GetEncoder();
			char[] chars = TagText.ToCharArray();
			int byteCount = encoder.GetByteCount(chars, 0, chars.Length, true);
			byte[] bytes = new byte[byteCount];
			encoder.GetBytes(chars, 0, chars.Length, bytes, 0, true);
			if ((Bitmap.PropertyItems != null) && (Bitmap.PropertyItems.Length > 0)) {
				PropertyItem pi = Bitmap.PropertyItems[0];
				pi.Id = TagNumber;
				pi.Type = 2;
				pi.Len = bytes.Length;
				pi.Value = bytes;
				Bitmap.SetPropertyItem(pi);
			}
		}
		#region public types
		/// <summary>
		/// Used for retriving the size according to a fine graded steps
		/// </summary>
		public enum ImageSize
		{
			Regular=0,
			Large=1,
			ExtraLarge=2
		}
		#endregion
		#region public static methods
		/// <summary>
		/// Width alone decides at 1600 or 1024. A tall image also qualifies when its height reaches
		/// that threshold and its width reaches 1200 or 768. So 800x1100 is Large and 1000x1000 is
		/// Regular.
		/// </summary>
		public static ImageSize GetImageSize(Image img)
		{
			if (img.Width>=1600 || ((img.Height>=1600) && (img.Width>=1200)))
				return Norvedex.Common.img.ImageHelper.ImageSize.ExtraLarge;
			
			if (img.Width>=1024 || ((img.Height>=1024) && (img.Width>=768)))
				return Norvedex.Common.img.ImageHelper.ImageSize.Large;
			
				return Norvedex.Common.img.ImageHelper.ImageSize.Regular;
		}
		#endregion
	}
}

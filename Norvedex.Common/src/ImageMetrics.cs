/*
 * Describes an image by pixel size, byte size, type and file name, either from values the caller
 * gives or read from a file on disk. It also builds a file-dialog filter from the supported type
 * names.
 */
using System;

namespace Norvedex.Common
{
	/// <summary>
	/// Cross application type of ImageMetrics for validation and operations of uploaded images
	/// </summary>
	public class ImageMetrics
	{
		private int _width;
		private int _height;
		private long _fileSize;
		private SupportedImageType _imageType;

		private string _fileName;

		/// <summary>
		/// This is a public field, so callers can change it after construction; GetMetricsForImage
		/// always sets it to false.
		/// </summary>
		public bool ExactSizeMatchRequired = false;

		/// <summary>
		/// Width in pixels
		/// </summary>
		public int Width
		{
			get { return _width; }
		}

		/// <summary>
		/// Height in pixels
		/// </summary>
		public int Height
		{
			get { return _height; }
		}

		/// <summary>
		/// File Size in bytes
		/// </summary>
		public long FileSize
		{
			get { return _fileSize; }
		}

		public SupportedImageType ImageType
		{
			get { return _imageType; }
		}

		public string FileName
		{
			get { return _fileName; }
		}

		/// <summary>
		/// Lists every SupportedImageType name in lower case, so with only GIF and JPG the result
		/// is "Image files (*.gif;*.jpg;) | *.gif;*.jpg;". The same list serves as both the label
		/// and the pattern.
		/// </summary>
		public static string SupportedImageFilter
		{
			get
			{
				string result = "Image files (";
				string imgTypes = "";
				foreach (string imgType in Enum.GetNames(typeof(SupportedImageType)))
				{
					imgTypes += "*." + imgType.ToLower() + ";";
				}
				result += imgTypes + ") | " + imgTypes;
				return result;
			}
		}

		public ImageMetrics(int width, int height, long fileSize,
									bool exactMatchRequired) : this(width, height, fileSize,exactMatchRequired,SupportedImageType.GIF) {
		}

		public ImageMetrics(int width, int height, long fileSize,
									bool exactMatchRequired, SupportedImageType imageType)
		{
			_width = width;
			_height = height;
			_fileSize = fileSize;
			_imageType = imageType;
			ExactSizeMatchRequired = exactMatchRequired;
		}

		/// <summary>
		/// The type is chosen from the extension before the file is opened, so an unsupported
		/// extension throws ApplicationException without loading anything, and .jpeg maps to JPG.
		/// The image is loaded only to read its width and height and is then disposed, while the
		/// byte size comes from FileInfo.
		/// </summary>
		public static ImageMetrics GetMetricsForImage(string fullImageFilePath)
		{
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(fullImageFilePath);

			string imageExtension = fileInfo.Extension.ToLower();
			SupportedImageType imageType;
			if (imageExtension.EndsWith(".gif"))
				imageType = SupportedImageType.GIF;
			else if (imageExtension.EndsWith(".jpg"))
				imageType = SupportedImageType.JPG;
			else if (imageExtension.EndsWith(".jpeg"))
				imageType = SupportedImageType.JPG;
			else
				throw new ApplicationException("Image type must be GIF or JPEG");

			System.Drawing.Image image = System.Drawing.Image.FromFile(fullImageFilePath);

			ImageMetrics result = new ImageMetrics(image.Width, image.Height, fileInfo.Length, false);
			image.Dispose();
			result._fileName = System.IO.Path.GetFileName(fullImageFilePath);
			// Overwrites the GIF default that the four-argument constructor sets.
			result._imageType = imageType;

			return result;
		}
	}
}

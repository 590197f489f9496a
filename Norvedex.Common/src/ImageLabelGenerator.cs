using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace Norvedex.Common
{

	/// <summary>
	/// Renders label text to GIF files in the cache folder and returns img attributes for them.
	/// Only static members are exposed, so the private constructor blocks instances.
	/// </summary>
	public class ImageLabelGenerator
	{

		private static Font _defaultFont = new Font("Verdana", 11f, FontStyle.Regular, GraphicsUnit.Pixel);
		private static Color _defaultForeground = Color.Black;
		private static Color _defaultBackground = Color.White;
		private static string _cacheFolder = null;

		private ImageLabelGenerator() {}

		/// <summary>
		/// gets the folder path where the generated images are cached
		/// </summary>
		public static string CacheFolder {
			get {
				// The folder is read from config once and then reused for the life of the process,
				// so a config change needs a restart.
				if (_cacheFolder == null) {
					System.Configuration.AppSettingsReader appSettings = new System.Configuration.AppSettingsReader();
					_cacheFolder = System.IO.Path.Combine((string) appSettings.GetValue("EVDARIA_IMG_PATH",typeof(String)),"bandb");
				}
				return _cacheFolder;
			}
		}


		/// <summary>
		/// Generates the src, width, height and alt attributes for the image, checking if the image is already avail.
		/// If it is not available is created in the output folder.
		/// </summary>
		/// <param name="visibleText">The text that will be rendered on the image</param>
		/// <param name="seoText">The text that will be the alt attribute</param>
		/// <returns>Attributes of the image generated or available</returns>
		public static string GenerateSrcWidthAndHeightAttributes(string visibleText, string seoText) {
			return GenerateSrcWidthAndHeightAttributes(visibleText,seoText,_defaultFont,_defaultForeground,_defaultBackground);
		}

		public static string GenerateSrcWidthAndHeightAttributes(string visibleText, string seoText, Font font, Color foreground, Color background) {

			// hacer nombre de archivo seo-friendly
			string simpleFileName = Str.RemovePunctuationAndNonLetters(Str.RemoveNonEnglishCharacters(seoText)).Replace("  ", " ").Replace("  ", " ").Replace(" ", "-").ToLower() + ".gif";

			return GenerateSrcWidthAndHeightAttributesSpecificFileName(simpleFileName, visibleText, seoText, font, foreground, background);
		}

		public static string GenerateSrcWidthAndHeightAttributesSpecificFileName(string fileName, string visibleText, string seoText, Font font, Color foreground, Color background) {

			//remove white spaces from the right and left of the text to render
			visibleText = visibleText.Trim();

			string fullFileName = System.IO.Path.Combine(CacheFolder, fileName);

			//If the File does't exist then we need to create it
			if (!System.IO.File.Exists(fullFileName)) {
				GenerateImageFile(fullFileName, visibleText, font, foreground, background);
			}

			// The file is read back even when it was just written, so that width and height always
			// match what is on disk. It is disposed straight away so the file is not left locked.
			System.Drawing.Image image = System.Drawing.Image.FromFile(fullFileName);
			// seoText goes into the alt attribute with markup characters escaped, and the src path is
			// fixed to /img/bandb, separate from CacheFolder.
			string resultSnippet = String.Format(" src=\"/img/bandb/{0}\" width=\"{1}\" height=\"{2}\" alt=\"{3}\" ",
				fileName, image.Width, image.Height, System.Security.SecurityElement.Escape(seoText));
			image.Dispose();

			return resultSnippet;
		}

		private static void GenerateImageFile(string fileNameWithPath, string visibleText, Font font, Color foreground, Color background) {
			Lib.Trace("GenerateBitmap invoked with file='" + fileNameWithPath + "', text='" + visibleText + "', font='" + font.ToString() + "', foreground='" + foreground.ToString() + "', background='" + background.ToString() + "'.");
			Bitmap result; // return image
			result = GenerateBitmap(visibleText, font, foreground, background);
			result.Save(fileNameWithPath, ImageFormat.Gif);
			result.Dispose();
		}

		private static Bitmap GenerateBitmap(string visibleText, Font font, Color foreground, Color background) {

			// transparent color
			Color transparentColor = Color.Transparent;

			// retrieve rectangles required by measuring
			Bitmap measureBitmap = new Bitmap(1, 1);
			Graphics measureGraphics = Graphics.FromImage(measureBitmap);
	
			// use StrFormat so we can have areas by character
			StringFormat format = new StringFormat();
			// NoWrap and NoClip keep the whole string on one measured line inside the 1000x1000
			// layout box.
			format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			format.SetMeasurableCharacterRanges(new CharacterRange[] {new CharacterRange(0, visibleText.Length)});
			Region[] regions = measureGraphics.MeasureCharacterRanges(visibleText, font, new Rectangle(0, 0, 1000, 1000), format);
			RectangleF textBounds = regions[0].GetBounds(measureGraphics);
			measureGraphics.Dispose();
			measureBitmap.Dispose();

			// create image the right size and colored background
			Size imageSize = new Size(((int) (textBounds.X + textBounds.Width))+1,((int) (textBounds.Y + textBounds.Height)));
			Bitmap image = new Bitmap(imageSize.Width, imageSize.Height);
	
			Graphics graph = Graphics.FromImage(image);

			if (background != Color.Transparent) {
				graph.FillRectangle(new SolidBrush(background), 0, 0, imageSize.Width, imageSize.Height);
			} else {
				// use foreground buffer to create transparent image
				transparentColor = Color.Black.Equals(foreground)?Color.White:Color.Black;
				graph.FillRectangle(new SolidBrush(transparentColor), 0, 0, imageSize.Width, imageSize.Height);
			}
			// draw text using prepared string format
			graph.DrawString(visibleText, font, new SolidBrush(foreground), 0, 0, format);

			graph.Dispose();

			// process for tranparency: the trick is to save an intermediate image as a gif
			// with a color map and then expand it in another image as the transparent color
			if (background == Color.Transparent) {
				using(MemoryStream memoryStream = new MemoryStream()) {
					image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Gif);
					// The original bitmap reference is replaced without being disposed.
					image = new Bitmap(MakeTransparent(memoryStream, transparentColor));
				}
			}

			return image;
		}
		
		/// <summary>
		///	Creates a gif with the given color made transparent
		/// </summary>
		/// <param name="origBitmapMemoryStream">bitmap stream where we want transparency</param>
		/// <param name="transparentColor">color that will become transparent</param>
		/// <returns>bitmap stream with desired tranparency</returns>
		private static MemoryStream MakeTransparent(MemoryStream origBitmapMemoryStream, Color transparentColor) {
			int transparentValue = transparentColor.ToArgb();

			using (Bitmap origBitmap = new Bitmap(origBitmapMemoryStream)) {
				using (Bitmap transparentBitmap = new Bitmap(origBitmap.Width, origBitmap.Height, origBitmap.PixelFormat)) {
					ColorPalette origPalette = origBitmap.Palette;
					ColorPalette newPalette = transparentBitmap.Palette;

					// copy palette to new bitmap and locate transparent color ARGB value
					int index = 0;
					int newTransparentIndex = -1;

					foreach (Color entry in origPalette.Entries) {
						// Every other entry is forced to be fully opaque.
						newPalette.Entries[index] = Color.FromArgb(255, entry);

						if (entry.ToArgb() == transparentValue) {
							newTransparentIndex = index;
						}
						++index;
					}

					if (-1 == newTransparentIndex) {
						return origBitmapMemoryStream; // do not need to do anything
					}

					newPalette.Entries[newTransparentIndex] = Color.FromArgb(0, transparentColor);
					transparentBitmap.Palette = newPalette;

					// copying bitmap content containing the original image
					Rectangle toBitmapRect = new Rectangle(0, 0, origBitmap.Width, origBitmap.Height);
					BitmapData origData = origBitmap.LockBits(toBitmapRect, ImageLockMode.ReadOnly, origBitmap.PixelFormat);
					BitmapData newData = transparentBitmap.LockBits(toBitmapRect, ImageLockMode.WriteOnly, transparentBitmap.PixelFormat);

					for (int y = 0; y < origBitmap.Height; ++y) {
						for (int x = 0; x < origBitmap.Width; ++x) {
							// we can read/write bytes; as we use palette here, they are the indexes into palette
							byte r = System.Runtime.InteropServices.Marshal.ReadByte(origData.Scan0, (origData.Stride * y) + x);
							System.Runtime.InteropServices.Marshal.WriteByte(newData.Scan0, (newData.Stride * y) + x, r);
						}
					}

					// Both bitmaps must be unlocked before the save below, or Save fails.
					transparentBitmap.UnlockBits(newData);
					origBitmap.UnlockBits(origData);

					// save resulting image to stream to prepare for saving
					MemoryStream newStream = new MemoryStream();
					// The new stream is left at the end after Save. The caller's Bitmap
					// constructor reads it anyway, and the stream is not disposed here.
					transparentBitmap.Save(newStream, System.Drawing.Imaging.ImageFormat.Gif);
					return newStream;
				}
			}

		}
	}
}

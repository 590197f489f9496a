/*
 * Wraps one MetaAttribute record as a stored photo. The record's Name holds the image type,
 * Category the photo category, NumberValue a version counter, StringValue the description and
 * BlobValue the image bytes. SetImage takes bytes either from a file or from an Image re-encoded
 * as JPEG. For a file, CheckImage first validates size and dimensions against the limits
 * GetPhotoCheckMetrics gives for the photo type. Both paths then set the category and bump the
 * version. GetImageFileName writes the stored bytes to a versioned file once and returns its name,
 * and CreateBlankImage keeps one blank bitmap per photo type in a static cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Norvedex.Common;
using Norvedex.Common.Data;


namespace Norvedex.Pms.Business
{
	/// <summary>
	/// Summary description for Photo.
	/// </summary>
	public class Photo
	{
		/// <summary>
		/// New stores this value in Ordinal.
		/// </summary>
		public const int AUTO_ASSIGN_ORDINAL = -1;
		/// <summary>
		/// Holds one blank bitmap per photo type, shared by every caller and never removed.
		/// </summary>
		[NonSerialized]
		private static Dictionary<PhotoType, Bitmap> _blanks = new Dictionary<PhotoType, Bitmap>();
		private MetaAttribute _record;

		public double ID
		{
			get { return _record.ID; }
		}

		public decimal VersionNumber
		{
			// .Value throws if NumberValue is null; New sets it to 1 and each SetImage adds one.
			get { return _record.NumberValue.Value; }
		}

		public string Description
		{
			get { return _record.StringValue; }
			set { _record.StringValue = value; }
		}

		public SupportedImageType ImageType
		{
			// Parses the record's Name case-sensitively; a name that is not a SupportedImageType
			// throws.
			get { return ( SupportedImageType ) Enum.Parse( typeof( SupportedImageType ), _record.Name, false ); }
			set { _record.Name = value.ToString(); }
		}

		public MetaCategory Category
		{
			get { return ( MetaCategory ) Enum.Parse( typeof( MetaCategory ), _record.Category, false ); }
			set { _record.Category = value.ToString(); }
		}

		public Status Status
		{
			get { return _record.Status; }
			set { _record.Status = value; }
		}

		public double RecordID
		{
			get { return _record.RecordID.Value; }
		}

		public int Ordinal
		{
			get { return _record.Ordinal; }
			set { _record.Ordinal = value; }
		}

		private Photo()
		{
		}

		#region Factory Methods
		// ==============================================================
		public static Photo New( StateToken token, double parentRecordID )
		{
			Photo photo = new Photo();

			photo._record = MetaAttribute.New( token );
			photo._record.Ordinal = AUTO_ASSIGN_ORDINAL;
			photo._record.RecordID = parentRecordID;
			// The version starts at 1, and the first SetImage raises it to 2.
			photo._record.NumberValue = 1;
			// Defaults to Jpg until an image is set.
			photo.ImageType = SupportedImageType.Jpg;

			return photo;
		}

		public static Photo Get( MetaAttribute record )
		{
			return new Photo { _record = record };
		}

		public static Photo Get( double id )
		{
			MetaAttribute record = MetaAttribute.Get( id );
			if ( record == null )
			{
				return null;
			}

			return new Photo { _record = record };
		}

		/// <summary>
		/// Create and/oretrieve an empty image for the given image type
		/// </summary>
		public static Bitmap CreateBlankImage( PhotoType type )
		{
			// The first call for a type builds a bitmap of that type's metric size; later calls
			// return the same instance, so all callers share it.
			if( ! _blanks.ContainsKey( type ) )
			{
				ImageMetrics metrics = GetPhotoCheckMetrics( type );
				var bmp = new Bitmap( metrics.Width, metrics.Height );
				_blanks.Add( type, bmp );
			}

			return _blanks[type];
		}

		#endregion


		public void OverrideID( double newID )
		{
			_record.OverrideID( newID );
		}

		public void Save()
		{
			_record.Save( true, false );
		}

		public bool SetImage( string imageFilePath, PhotoType photoType, out string errorMessage )
		{
			// CheckImage reports problems through errorMessage rather than by throwing; any
			// non-empty message stops here and leaves the record unchanged.
			ImageMetrics imageMetrics = CheckImage( imageFilePath, GetPhotoCheckMetrics( photoType ), out errorMessage );
			if( ! errorMessage.IsEmpty() ) return false;

			_record.BlobValue = Lib.ReadBinaryFile( imageFilePath );
			SetImageCommon( imageMetrics.ImageType, photoType );

			return true;
		}

		public void SetImage( Image image, PhotoType photoType )
		{
			using ( var mem = new MemoryStream() )
			{
				// The image is always re-encoded as JPEG, whatever its source format.
				image.Save( mem, ImageFormat.Jpeg );

				byte[] buffer = mem.ToArray();
				this._record.BlobValue = buffer;
			}

			// The recorded image type comes from the photo type's metrics, not from the encoding
			// used above.
			SetImageCommon( GetPhotoCheckMetrics( photoType ).ImageType, photoType );
		}

		private void SetImageCommon( SupportedImageType imageType, PhotoType photoType )
		{
			// NonStandard and PropertyPhoto both map to PhotoLarge; any other photo type throws
			// before the version is bumped.
			switch( photoType )
			{
				case PhotoType.NonStandard:
					this._record.Category = MetaCategory.PhotoLarge.ToString();
					break;
				case PhotoType.PropertyPhoto:
					this._record.Category = MetaCategory.PhotoLarge.ToString();
					break;
				case PhotoType.PropertyLargeThumbnail:
					this._record.Category = MetaCategory.PhotoLargeThumb.ToString();
					break;
				case PhotoType.PropertyThumbnail:
					this._record.Category = MetaCategory.PhotoThumb.ToString();
					break;
				case PhotoType.PropertyLogo:
					this._record.Category = MetaCategory.PhotoLogo.ToString();
					break;
				case PhotoType.PackagePhoto:
					this._record.Category = MetaCategory.PhotoPackageLarge.ToString();
					break;
				case PhotoType.PackageThumbnail:
					this._record.Category = MetaCategory.PhotoPackageThumb.ToString();
					break;
				default:
					throw new PhotoTypeNotSupportedException( photoType );
			}
			// The bump gives GetImageFileName a new name, e.g. photo 12 moves from 12v1.Jpg to
			// 12v2.Jpg.
			this._record.NumberValue++;	// version number

			this.ImageType = imageType;
		}

		public static Image ResizeImage( Image src, int width, int height, Rectangle srcArea )
		{
			var image = new Bitmap( width, height );

			// Draws srcArea of src stretched to fill the whole width by height bitmap, using
			// high-quality bicubic interpolation.
			Graphics gr = Graphics.FromImage( image );

			gr.SmoothingMode = SmoothingMode.HighQuality;
			gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
			gr.DrawImage( src, new Rectangle( 0, 0, width, height ), srcArea, GraphicsUnit.Pixel );
			return image;
		}

		public byte[] GetBytes()
		{
			return this._record.BlobValue;
		}

		/// <summary>
		/// Generate file name that is unique as the image may be changed
		/// </summary>
		public static string GetImageFileName( string baseFolderPath, double photoID, decimal versionNumber, SupportedImageType imageType )
		{
			// Come up with the photo file name
			string fileName = Path.Combine( baseFolderPath, String.Format( "{0}.{1}", ConvertPhotoIDToFileName( photoID, versionNumber ), imageType ) );
			// The file is written only when absent; because the name carries the version, a
			// changed image gets a new file instead of overwriting the old one.
			if( ! File.Exists( fileName ) )
			{
				MetaAttribute photo = MetaAttribute.Get( photoID );
				if( photo == null )
				{
					throw new PhotoNotFoundException( photoID );
				}
				// Locking on the Photo type serialises these file writes across all threads in the
				// process.
				lock ( typeof( Photo ) )
				{
					FileStream str = new FileStream( fileName, FileMode.Create, FileAccess.Write );
					BinaryWriter wr = new BinaryWriter( str );

					wr.Write( photo.BlobValue );
					str.Close();
				}
			}

			// Only the file name is returned, without the folder.
			return Path.GetFileName( fileName );
		}

		#region private

		private static string ConvertPhotoIDToFileName( double photoID, decimal imageVersion )
		{
			StringBuilder result = new StringBuilder();

			// Example: ID 12.5 with version 3 gives "12a5v3"; a minus sign becomes an underscore,
			// so ID -7 starts "_7v".
			result.Append( photoID.ToString().Replace( "-", "_" ).Replace( ".", "a" ) );
			result.Append( "v" );
			// F0 prints the version with no decimal places.
			result.Append( imageVersion.ToString( "F0" ) );

			return result.ToString();
		}

		private static ImageMetrics CheckImage( string imageFilePath, ImageMetrics metrics, out string errorMessage )
		{
			errorMessage = "";

			var fileInfo = new FileInfo( imageFilePath );
			// Opening the file throws here if it cannot be read, before any check runs.
			FileStream fileStrm = new FileStream( imageFilePath, FileMode.Open, FileAccess.Read );
			fileStrm.Close();

			// Check file size
			if( fileInfo.Length > metrics.FileSize )
			{
				errorMessage = string.Format( "Image file is too large. Maximum allowed size is {0:F2}Kb.", metrics.FileSize / 1024 );
			}

			ImageMetrics imageMetrics = null;

			// Check image size
			try
			{
				imageMetrics = ImageMetrics.GetMetricsForImage( imageFilePath );

				// Exact-match types must equal both dimensions, while others only need to fit
				// within them; when both width and height are too large, the height message is the
				// one kept.
				if( metrics.ExactSizeMatchRequired )
				{
					if( imageMetrics.Width != metrics.Width || imageMetrics.Height != metrics.Height )
					{
						errorMessage = string.Format( "Image size is invalid ( {0} x {1} pixels ). Please make sure that your image is {2} pixels wide and {3} pixels high.", imageMetrics.Width, imageMetrics.Height, metrics.Width, metrics.Height );
					}
				}
				else
				{
					if( imageMetrics.Width > metrics.Width )
					{
						errorMessage = string.Format( "Image width must be not larger than {0} pixels.", metrics.Width );
					}
					if( imageMetrics.Height > metrics.Height )
					{
						errorMessage = string.Format( "Image height must be not larger than {0} pixels.", metrics.Height );
					}
				}
			}
			catch( ApplicationException ex )
			{
				// An ApplicationException's message is shown to the user; any other exception gets
				// a generic message.
				errorMessage = string.Format( "Invalid image format: {0}", ex.Message );
			}
			catch( Exception )
			{
				errorMessage = "Invalid image format.";
			}

			// May return null when reading the metrics failed, so callers check errorMessage
			// first, as SetImage does.
			return imageMetrics;
		}

		public static ImageMetrics GetPhotoCheckMetrics( PhotoType photoType )
		{
			switch( photoType )
			{
				// The arguments are width, height and maximum file size in bytes: 400x300 within
				// 30720 bytes, with an exact size required.
				case PhotoType.PropertyPhoto:case PhotoType.PackagePhoto:
					return new ImageMetrics( 400, 300, 30 * 1024, true, SupportedImageType.Jpg );
				case PhotoType.PropertyLargeThumbnail:
					return new ImageMetrics( 200, 150, 20 * 1024, true, SupportedImageType.Jpg );
				case PhotoType.PropertyThumbnail:
				case PhotoType.PackageThumbnail:
					// Thumbnails may be smaller than 73x73 but not larger, and at most 4096 bytes.
					return new ImageMetrics( 73, 73, 4 * 1024, false, SupportedImageType.Jpg );
				case PhotoType.NonStandard:
					// Every limit is int.MaxValue, so any readable image passes.
					return new ImageMetrics( int.MaxValue, int.MaxValue, int.MaxValue, false  );
				case PhotoType.PropertyLogo:
					return new ImageMetrics( 468, 180, 20 * 1024, false );
				default:
					throw new PhotoTypeNotSupportedException( "Photo.GetPhotoCheckMetrics misses the definition of {0}", photoType );
			}
		}

		#endregion
	}
}

using System.IO;
using System.IO.Compression;
using System.Text;

namespace Norvedex.Common
{
	/// <summary>
	/// Compresses text for storage as a blob (EntityHistory.EntityBlob): GZip over UTF-8. A GZip
	/// header is not a valid raw Deflate block, so readers that try Lib.Unzip first fail over to Decode.
	/// </summary>
	public static class TextCompression
	{
		public static byte[] Encode(string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
			using (MemoryStream result = new MemoryStream())
			{
				using (GZipStream zip = new GZipStream(result, CompressionMode.Compress))
					zip.Write(bytes, 0, bytes.Length);
				return result.ToArray();
			}
		}

		public static string Decode(byte[] data)
		{
			using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
			using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
				return reader.ReadToEnd();
		}
	}
}

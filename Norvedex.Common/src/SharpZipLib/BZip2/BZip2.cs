using Norvedex.Common.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.BZip2;
using System;
using System.IO;

namespace Norvedex.Common.SharpZipLib.BZip2 
{

/// <summary>
/// An example class to demonstrate compression and decompression of BZip2 streams.
/// </summary>
/// <example> This sample shows how to compress and decompress data between a file and memory
/// using a BZip2 Outputstream / BZip2 InputStream.
/// <code>
/// using System;
/// using System.IO;
/// using Norvedex.Common.SharpZipLib.BZip2;
/// 
/// class MainClass
/// {
/// 	static int Main(string[] args) 
/// 	{
/// 		if(args.Length < 3) {
/// 			Console.WriteLine("Usage: BZip2 <<compress|decompress>> <<infile>> <<outfile>>");
///				Console.WriteLine("<<infile>> = '-' for stdin");
///				Console.WriteLine("<<outfile>> = '-' for stdout");
///				Environment.Exit(28);
/// 		}
/// 		
/// 		if		(args[0] == "compress")		Compress(args[1], args[2]);
///			else if	(args[0] == "decompress")	Decompress(args[1], args[2]);
/// 		else Console.WriteLine("Specify <<compress || decompress>>");
/// 		
///			return 0;
/// 	}
/// 	
/// 	public static void Compress(string infile, string outfile)
/// 	{
///			Stream inStream = infile == "-" ? Console.OpenStandardInput() : File.OpenRead(infile);
/// 		Stream outStream = outfile == "-" ? Console.OpenStandardOutput() : File.Create(outfile);
/// 		BZip2.Compress(inStream, outStream, 9);	// 900 k blocksize
/// 	}
/// 	
/// 	public static void Decompress(string infile, string outfile)
/// 	{
///			Stream inStream = infile == "-" ? Console.OpenStandardInput() : File.OpenRead(infile);
/// 		Stream outStream = outfile == "-" ? Console.OpenStandardOutput() : File.Create(outfile);
/// 		BZip2.Decompress(inStream, outStream);
/// 	}
/// }
/// </code>
/// </example>
public sealed class BZip2 
{
	/// <summary>
	/// Decompress the <paramref name="inStream">input</paramref> writing 
	/// uncompressed data to the <paramref name="outStream">output stream</paramref>
	/// </summary>
	/// <param name="inStream">The readable stream containing data to decompress.</param>
	/// <param name="outStream">The output stream to receive the decompressed data.</param>
	public static void Decompress(Stream inStream, Stream outStream)
	{
		if ( inStream == null ) 
			throw new ArgumentNullException("inStream");
		if (outStream == null)
			throw new ArgumentNullException("outStream");
		// outStream is disposed when this method returns or throws, so the caller cannot keep
		// writing to it afterward.
		using( outStream ) {
			using( BZip2InputStream bzipInput = new BZip2InputStream(inStream) ) {
			
				// ReadByte yields -1 only at the end of the data, so the cast below always gets a
				// value from 0 to 255.
				int data = bzipInput.ReadByte();
				while (data != -1) {
					outStream.WriteByte((byte) data);
					data = bzipInput.ReadByte();
				}
			}
		}
	}
	
	/// <summary>
	/// Compress the <paramref name="inStream">input stream</paramref> sending 
	/// result data to <paramref name="outStream">output stream</paramref>
	/// </summary>
	/// <param name="inStream">The readable stream containing data to compress.</param>
	/// <param name="outStream">The output stream to receive the compressed data.</param>
	/// <param name="blockSize">The block size to use for compression (1-9).</param>
	public static void Compress(Stream inStream, Stream outStream, int blockSize)
	{
		if(inStream == null )
			throw new ArgumentNullException("inStream");
		if ( outStream == null )
			throw new ArgumentNullException("outStream");
		// Here the input stream is disposed instead. outStream is handed to bzOut, and its
		// disposal is left to that.
		using( inStream ) {
			// BZip2 compresses whole blocks. The output is complete only once disposing bzOut at
			// the end of this block has written the last buffered block.
			using(BZip2OutputStream bzOut = new BZip2OutputStream(outStream, blockSize)) {
			
				int data = inStream.ReadByte();
				while (data != -1) {
					bzOut.WriteByte((byte)data);
					data = inStream.ReadByte();
				}
			}
		}
	}
	
	#region Constructors
	/// <summary>
	/// The class has only static members and is never instantiated.
	/// </summary>
	private BZip2() {}
	#endregion	
}

} 

using System;
using System.Data;
using System.IO;

namespace Norvedex.Common.Data
{
	/// <summary>
	/// 
	/// </summary>
	/// <remarks />
	public partial class DbUtils
	{
		/// <summary>
		/// Shared support logger; _Trace writes SQL trace lines to it at debug level.
		/// </summary>
		private static readonly Norvedex.Common.Logging.Log LOGGER = Norvedex.Common.Logging.Log.GetSupportLogger();

		/// <summary>
		/// Converts an IDbException to a DataException
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
        public static DataException WrapException( string message, Exception x )
		{
			// The original exception is kept as the inner exception so callers can still inspect
			// the provider error.
			return new DataException( message, x );
		}


		#region Logging functions


       private static void _Trace(string LogLine)
       {
           // Tracing is gated on one global switch, so callers may call Trace freely without
           // checking the setting themselves.
           if (!DbSettings.LogAllSql)
               return;

           LOGGER.Debug(LogLine);
       }

       public static void Trace( string FormatString, params object[] args )
       {
           // The format string is expanded with the args before it reaches the logger.
           _Trace( string.Format( FormatString, args ) );
       }

       public static void WriteLogFile(string LogLine)
       {
           // The path and file name are joined by plain concatenation, so LogPath must end with a
           // directory separator.
           WriteLineToFile(DbSettings.LogPath + DbSettings.LogFileName, LogLine);
       }

       public static void WriteDebugLogFile(string LogLine)
       {
           // Debug file logging is off when no debug path is configured.
           if (string.IsNullOrEmpty(DbSettings.LogDebugPath))
               return;

           WriteLineToFile(DbSettings.LogDebugPath + DbSettings.LogFileName, LogLine);
       }

       private static readonly object _logFileLock = new object();

       private static void WriteLineToFile(string path, string line)
       {
           // Appends one line; the lock keeps lines from several threads whole.
           lock (_logFileLock)
               File.AppendAllText(path, line + Environment.NewLine);
       }

       public static void LogExceptionToOutput( Exception x )
       {
           // The message and stack trace go to the log file; the full exception also goes to the
           // support logger.
           WriteLogFile("ERROR: " + x.Message + "\n" + x.StackTrace);
           LOGGER.Error(x);
       }
       #endregion LoggingFunctions

       #region Array reading and writing
       // The following methods are for marshalling between 
       // arrays of numeric types and binary/blob fields.  Because
       // host byte-ordering becomes an issue when writing out 
       // binary data, no assumptions are made and the byte order
       // is increasing in significance for each subsequent byte,
       // or, alternatively, little-endian ordering is used.


       // Read methods...

       /// <summary>
       /// Read unsigned 32-bit integers from a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> from which to retrieve bytes.
       /// </param>
       /// <param name="target">
       /// The array of unsigned 32-bit integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void ReadUInt32s(Stream stream, UInt32[] target)
       {
           // Values are assembled in little-endian order: the byte read at step j is shifted left
           // by 8*j. Example: bytes 0x01 0x02 0x03 0x04 give 0x04030201.
           for (int i = 0; i < target.Length; i++)
           {
               for (int j = 0; j < 4; j++)
               {
                   // ReadByte returns -1 at end of stream. Cast to UInt32 that is 0xFFFFFFFF,
                   // which ORs all bits on, so a short stream yields all-ones values rather than
                   // an error.
                   UInt32 data = (UInt32)stream.ReadByte();
                   // The byte is ORed into the existing element, so the target array must start
                   // zeroed for the result to equal the bytes read.
                   target[i] = target[i]|(data << (j * 8));
               }
           }

       }

       /// <summary>
       /// Read integers from a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> from which to retrieve bytes.
       /// </param>
       /// <param name="target">
       /// The array of integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void ReadInt32s(Stream stream, int[] target)
       {
           // The array is reinterpreted through Array rather than copied; the CLR allows int[] and
           // uint[] to alias. Bits are stored as read, so 0xFFFFFFFF reads back as -1.
           ReadUInt32s(stream, (uint [])(Array)target);
       }

       /// <summary>
       /// Read unsigned 64-bit integers from a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> to retrieve bytes from.
       /// </param>
       /// <param name="target">
       /// The array of unsigned 64-bit integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void ReadUInt64s(Stream stream, UInt64[] target)
       {
           // This is the same little-endian assembly over eight bytes; the shift goes up to 56
           // bits.
           for (int i = 0; i < target.Length; i++)
           {
               for (int j = 0; j < 8; j++)
               {
                   // At end of stream -1 becomes 0xFFFFFFFFFFFFFFFF and sets every bit of the
                   // element.
                   UInt64 data = (UInt64)stream.ReadByte();
                   target[i] = target[i]|(data << (j * 8));
               }
           }
       }

       /// <summary>
       /// Read unsigned 64-bit integers from a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> to retrieve bytes from.
       /// </param>
       /// <param name="target">
       /// The array of long integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void ReadInt64s(Stream stream, Int64[] target)
       {
           // Long[] and ulong[] alias the same storage, so the unsigned reader fills the signed
           // array directly.
           ReadUInt64s(stream, (UInt64[])(Array)target);
       }

       /// <summary>
       /// Read unsigned 16-bit integers from a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> from which to retrieve bytes.
       /// </param>
       /// <param name="target">
       /// The array of unsigned 16-bit integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void ReadUInt16s(Stream stream, UInt16[] target)
       {
           // Two bytes per value, low byte first. Example: 0x34 0x12 gives 0x1234.
           for (int i = 0; i < target.Length; i++)
           {
               for(int j = 0; j < 2; j++)
               {
                   // The shift promotes to int and the result is narrowed back to UInt16, so a -1
                   // from end of stream sets all 16 bits.
                   UInt16 data = (UInt16)stream.ReadByte();
                   target[i] = (UInt16)(target[i]|(data << (j * 8)));
               }
           }
       }

       /// <summary>
       /// Read unsigned 16-bit integers from a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> from which to retrieve bytes.
       /// </param>
       /// <param name="target">
       /// The array of unsigned 16-bit integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void ReadInt16s(Stream stream, Int16[] target)
       {
           // The array is reinterpreted, not copied, so 0xFFFF reads back as -1.
           ReadUInt16s(stream, (UInt16[])(Array)target);
       }

       /// <summary>
       /// Read booleans from a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> from which to retrieve bytes.
       /// </param>
       /// <param name="target">
       /// The array of booleans.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void ReadBooleans(Stream stream, bool[] target)
       {
           // Any nonzero byte is true. End of stream (-1) is also nonzero, so missing bytes read
           // as true.
           for (int i = 0; i < target.Length; i++) target[i] = (stream.ReadByte() != 0);
       }

       /// <summary>
       /// Read unsigned 8-bit integers from a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> from which to retrieve bytes.
       /// </param>
       /// <param name="target">
       /// The array of unsigned 8-bit integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void ReadUInt8s(Stream stream, byte[] target)
       {
           // Stream.Read may return fewer bytes than requested, so reading repeats until target is
           // full; a stream that ends first throws.
           int offset = 0;
           while (offset < target.Length)
           {
               int count = stream.Read(target, offset, target.Length - offset);
               if (count <= 0)
                   throw new EndOfStreamException();
               offset += count;
           }
       }

       /// <summary>
       /// Read a unicode string from a stream.  A one-byte header 
       /// indicates the number of characters (not bytes) to read.  
       /// Each character is stored in two bytes, low byte first.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> from which to retrieve bytes.
       /// </param>
       /// <param name="name">
       /// A <see cref="string"/> to receive characters.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void ReadString(Stream stream, out string name)
       {
           // Get the header...
           int length = stream.ReadByte();;

           // Construct the string...
           char[] value = new char[length];
           // Each character takes two bytes, low byte first. The one-byte header limits a string
           // to 255 characters.
           for (int i = 0; i < length; i++)
               value[i] = (char)(stream.ReadByte() | (stream.ReadByte() << 8));

           // Construct the string...
           name = new String(value);
       }


       // Write methods...

       /// <summary>
       /// Write unsigned 32-bit integers to a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> to return bytes to.
       /// </param>
       /// <param name="target">
       /// The unsigned 32-bit integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void WriteUInt32s(Stream stream, UInt32[] target)
       {
           // Output is little-endian, the exact inverse of ReadUInt32s. Example: 0x04030201 writes
           // 01 02 03 04.
           for (int i = 0; i < target.Length; i++)
               for (UInt32 j = 0, w = target[i]; j < 4; j++)
                   stream.WriteByte((byte)((w >> ((int)j * 8)) & 0xFF));
       }

       /// <summary>
       /// Write integers to a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> to return bytes to.
       /// </param>
       /// <param name="target">
       /// The integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void WriteInt32s(Stream stream, int[] target)
       {
           // Signed values are written with their two's-complement bits; -1 writes FF FF FF FF.
           WriteUInt32s(stream, (UInt32[])(Array)target);
       }

       /// <summary>
       /// Write unsigned 64-bit integers to a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> to return bytes to.
       /// </param>
       /// <param name="target">
       /// The unsigned 64-bit integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void WriteUInt64s(Stream stream, UInt64[] target)
       {
           // Eight bytes per value, least significant first.
           for (int i = 0; i < target.Length; i++)
               for (UInt64 j = 0, w = target[i]; j < 8; j++)
                   stream.WriteByte((byte)((w >> ((int)j * 8)) & 0xFF));
       }

       /// <summary>
       /// Write integers to a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> to return bytes to.
       /// </param>
       /// <param name="target">
       /// The integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void WriteInt64s(Stream stream, Int64[] target)
       {
           // The array is reinterpreted as unsigned, so the bit pattern is written unchanged.
           WriteUInt64s(stream, (UInt64[])(Array)target);
       }

       /// <summary>
       /// Write unsigned 16-bit integers to a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> to return bytes to.
       /// </param>
       /// <param name="target">
       /// The unsigned 16-bit integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void WriteUInt16s(Stream stream, UInt16[] target)
       {
           // w is an int holding the widened UInt16, so shifting by 8 yields the high byte.
           for (int i = 0; i < target.Length; i++)
               for (int j = 0, w = target[i]; j < 2; j++)
                   stream.WriteByte((byte)((w >> j * 8) & 0xFF));
       }

       /// <summary>
       /// Write unsigned 16-bit integers to a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> to return bytes to.
       /// </param>
       /// <param name="target">
       /// The unsigned 16-bit integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void WriteInt16s(Stream stream, Int16[] target)
       {
           // Reinterprets the array; -1 writes FF FF.
           WriteUInt16s(stream, (UInt16[])(Array)target);
       }

       /// <summary>
       /// Write bytes to a stream.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> to return bytes to.
       /// </param>
       /// <param name="target">
       /// The unsigned 8-bit integers.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void WriteUInt8s(Stream stream, byte[] target)

       {
           // The whole array is written with no length prefix, so the reader must already know the
           // count.
           stream.Write(target, 0, target.Length);
       }

       /// <summary>
       /// Write a unicode string to a stream.  A one-byte header 
       /// contains the length of the string (number of characters not bytes).
       /// Each character is written in two bytes, low byte first.
       /// </summary>
       /// <param name="stream">
       /// A <see cref="Stream"/> to return bytes to.
       /// </param>
       /// <param name="target">
       /// The <see cref="String"/> to write.
       /// </param>
       /// <exception cref="IOException">
       /// If an error occurs in the underlying stream.
       /// </exception>
       public static void WriteString(Stream stream, string target)
       {
           // Write the header...
           int length = Math.Min(target.Length, 255);
           stream.WriteByte((byte)length);

           // Write the characters...
           for (int i = 0; i < length; i++)
           {
               // Low byte first, matching ReadString.
               stream.WriteByte((byte)(target[i] & 0xFF));
               // The one-byte header limits the count to 255, and only that many characters are
               // written, so the reader stays in step.
               stream.WriteByte((byte)(target[i] >> 8));
           }
       }

       #endregion
	}
}

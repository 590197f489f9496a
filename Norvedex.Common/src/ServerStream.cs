/*
 * Presents a remote stream as a local Stream. Every member sends one message through the
 * ServerStreamConnection and blocks until the ServerStreamLink serving the other end answers. No
 * data or position is kept here, so each property read is a round trip. A failure on the serving
 * side surfaces here as ServerStreamConnectionException.
 */
using System;
using System.IO;
 
namespace Norvedex.Common
{
	public class ServerStream : Stream
	{
		ServerStreamConnection _conn;
		
		public ServerStream(ServerStreamConnection conn)
		{
			_conn = conn;
		}
		
		public override int Read (byte[] buffer, int offset, int count)
		{
			// The reply is an array holding the bytes read and the count. The bytes array has
			// exactly count elements, so copying count bytes stays within it, and the returned
			// count tells how many of them are valid.
			object[] res = (object[])_conn.Request (ServerStreamConnection.MessageType.Read, count);
			byte[] rb = (byte[]) res [0];
			Array.Copy (rb, 0, buffer, offset, count);
			return (int)res [1];
		}
		
		public override int ReadByte ()
		{
			return (int)_conn.Request (ServerStreamConnection.MessageType.ReadByte);
		}
		
		public override void Write (byte[] buffer, int offset, int count)
		{
			// The whole buffer travels with the offset and count, and the serving side applies
			// them.
			_conn.Request (ServerStreamConnection.MessageType.Write, buffer, offset, count);
		}
		
		public override void WriteByte (byte value)
		{
			_conn.Request (ServerStreamConnection.MessageType.WriteByte, value);
		}
		
		public override long Seek (long offset, SeekOrigin origin)
		{
			return (long)_conn.Request (ServerStreamConnection.MessageType.Seek, offset, origin);
		}
		
		public override void SetLength (long value)
		{
			_conn.Request (ServerStreamConnection.MessageType.SetLength, value);
		}
		
		public override void Flush ()
		{
			_conn.Request (ServerStreamConnection.MessageType.Flush);
		}
		
		/// <summary>
		/// Stream.Dispose calls Close, so disposing this object also closes the stream behind the
		/// link.
		/// </summary>
		public override void Close ()
		{
			_conn.Request (ServerStreamConnection.MessageType.Close);
		}

		public override bool CanRead {
			get {
				return (bool)_conn.Request (ServerStreamConnection.MessageType.CanRead);
			}
		}

		public override bool CanSeek {
			get {
				return (bool)_conn.Request (ServerStreamConnection.MessageType.CanSeek);
			}
		}

		public override bool CanWrite {
			get {
				return (bool)_conn.Request (ServerStreamConnection.MessageType.CanWrite);
			}
		}

		public override long Length {
			get {
				return (long)_conn.Request (ServerStreamConnection.MessageType.Length);
			}
		}

		public override long Position {
			get {
				return (long)_conn.Request (ServerStreamConnection.MessageType.GetPosition);
			}
			set {
				_conn.Request (ServerStreamConnection.MessageType.SetPosition, value);
			}
		}
		
	}
	
	public class ServerStreamConnectionException: Exception
	{
		/// <summary>
		/// Wraps the exception the serving side reported, keeping it as InnerException under a
		/// fixed message.
		/// </summary>
		public ServerStreamConnectionException (Exception inner): base("An exception was produced by the ServerStreamLink",inner)
		{
		}
	}
}

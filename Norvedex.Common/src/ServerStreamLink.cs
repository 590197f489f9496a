/*
 * Serves the requests of a ServerStreamConnection against a local Stream on a dedicated thread.
 * Connect starts that thread, which calls the connection's Connect and then loops: it takes each
 * request, runs the matching Stream member and answers with the result or the exception. The
 * constructor blocks until that first Connect call succeeds or ten seconds pass. Dispose sends
 * Disconnect, which makes the loop answer and exit, and aborts the thread if it has not ended ten
 * seconds later.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
 
namespace Norvedex.Common
{
	public class ServerStreamLink: IDisposable
	{
		Stream _stream;
		Thread _thread;
		ServerStreamConnection _conn;
		
		public ServerStreamConnection ServerStreamConnection {
			get { return _conn; }
		}
		
		public Stream InnerStream {
			get { return _stream; }
		}
		
		public void Dispose ()
		{
			// There is nothing to stop if the thread has already ended after a Disconnect, a
			// failed Connect or a failed GetRequest.
			if (!_thread.IsAlive) return;
			_conn.Disconnect();
			// Waits up to 10,000 ms for the thread to process Disconnect and end.
			if (!_thread.Join (1000 * 10))
				_thread.Abort ();
		}

		/// <summary>
		/// Create a ServerStreamLink based on a stream
		/// </summary>
		/// <param name="stream">
		/// Stream that serves the requests
		/// </param>
		/// <param name="conn">
		/// Connection to be linked to the stream
		/// </param>
		public ServerStreamLink (Stream stream, ServerStreamConnection conn)
		{
			_stream = stream;
			Connect (conn);
		}

		public void Connect (ServerStreamConnection conn)
		{
			_conn = conn;
			// Set only after conn.Connect returns, so a Connect that throws leaves it unset and
			// the caller times out.
			ManualResetEvent evtFinishedConnecting = new ManualResetEvent (false);
			
			_thread = new Thread (delegate () 
				{
					try {
						conn.Connect ();
					}
					catch {
						// A failed connection ends the thread without a report; the caller learns
						// of it only through the timeout below.
						return;
					}
					evtFinishedConnecting.Set ();
					
					try {
						while (true) {
							ServerStreamConnection.Message msg = conn.GetRequest ();
							object[] args = msg.Args;
							try {
							switch (msg.Type) {
							case ServerStreamConnection.MessageType.Read:
								int count = (int)args [0];
								// The buffer has exactly the requested size, and the reply pairs
								// it with the count actually read, which ServerStream.Read relies
								// on.
								byte[] bytes = new byte[count];
								int res = _stream.Read (bytes, 0, count);
								conn.Respond (new object[]{ bytes, res});
								break;
							case ServerStreamConnection.MessageType.ReadByte:
								conn.Respond (_stream.ReadByte ());
								break;
							case ServerStreamConnection.MessageType.Write:
								// The arguments arrive as the buffer, offset and count that were
								// passed to ServerStream.Write.
								_stream.Write ((byte[])args [0], (int)args [1], (int)args [2]);
								conn.Respond (null);
								break;
							case ServerStreamConnection.MessageType.WriteByte:
								_stream.WriteByte ((byte)args [0]);
								conn.Respond (null);
								break;
							case ServerStreamConnection.MessageType.Seek:
								conn.Respond (_stream.Seek ((long)args [0], (SeekOrigin)args [1]));
								break;
							case ServerStreamConnection.MessageType.SetLength:
								_stream.SetLength ((long)args [0]);
								conn.Respond (null);
								break;
							case ServerStreamConnection.MessageType.Flush:
								_stream.Flush ();
								conn.Respond (null);
								break;
							case ServerStreamConnection.MessageType.Close:
								_stream.Close ();
								conn.Respond (null);
								break;
							case ServerStreamConnection.MessageType.CanRead:
								conn.Respond (_stream.CanRead);
								break;
							case ServerStreamConnection.MessageType.CanSeek:
								conn.Respond (_stream.CanSeek);
								break;
							case ServerStreamConnection.MessageType.CanWrite:
								conn.Respond (_stream.CanWrite);
								break;
							case ServerStreamConnection.MessageType.Length:
								conn.Respond (_stream.Length);
								break;
							case ServerStreamConnection.MessageType.SetPosition:
								_stream.Position = (long)args [0];
								conn.Respond (null);
								break;
							case ServerStreamConnection.MessageType.GetPosition:
								conn.Respond (_stream.Position);
								break;
							case ServerStreamConnection.MessageType.Disconnect:
								conn.Respond (null);
								// After answering, the loop returns and the thread ends, so a
								// later Dispose finds it no longer alive.
								return;
							}
							}
							catch (System.Exception ex)
							{
								// Reports the stream failure to the waiting caller and keeps serving.
								conn.ReceiveException (ex);
							}
						}
					}
					catch (System.Exception ex)
					{
						// Reached when taking or answering a request fails. The error is reported
						// and the thread ends.
						conn.ReceiveException (ex);
					}
				});

			_thread.Start ();
			// Waits at most 10,000 ms. Passing false for exitContext keeps the wait inside the
			// current synchronization context.
			if (!evtFinishedConnecting.WaitOne (10000, false))
				throw new ApplicationException ("Timeout attempting to connect to ServerStreamConnection");
		}
	}
}

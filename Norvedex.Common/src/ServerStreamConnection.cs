/*
 * Hands one request at a time from a caller thread to a serving thread through a single message
 * slot and two auto-reset events. Request fills the slot and waits, GetRequest waits and then
 * takes it, and Respond or ReceiveException stores the outcome and releases the caller. Deriving
 * from MarshalByRefObject lets both sides share one instance across a remoting boundary.
 */
using System;
using System.Threading;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;

namespace Norvedex.Common
{
	public class ServerStreamConnection: MarshalByRefObject
	{
		AutoResetEvent _requestQueued = new AutoResetEvent (false);
		AutoResetEvent _responseReceived = new AutoResetEvent (false);
		Message _queuedMessage;
		object _currentResponse;
		Exception _currentException;
		

		// Keep the instance alive until the object is disconnected
		public override object InitializeLifetimeService ()
		{
			ILease lease = base.InitializeLifetimeService() as ILease;
			// A zero initial lease time means the lease never expires. The lease can be changed
			// only while it is still in its initial state.
			if (lease != null && lease.CurrentState == LeaseState.Initial)
				lease.InitialLeaseTime = TimeSpan.Zero;
			return lease;
		}

		/// <summary>
		/// Does nothing here. ServerStreamLink calls it first, so a failed call ends the serving
		/// thread before it takes any request.
		/// </summary>
		public void Connect ()
		{
		}
		
		public void Disconnect ()
		{
			Request (MessageType.Disconnect);
		}
		
		public void Respond (object response)
		{
			_currentResponse = response;
			_responseReceived.Set();
		}
		
		public void ReceiveException (Exception exception)
		{
			_currentException = exception;
			_responseReceived.Set();
		}
		
		public Message GetRequest ()
		{
			_requestQueued.WaitOne ();
			return _queuedMessage;
		}
		
		public object Request (MessageType messageType, params object[] args)
		{
			// The previous error is cleared so that a stale exception is not thrown for this
			// request.
			_currentException = null;
			_queuedMessage = new Message ();
			_queuedMessage.Type = messageType;
			_queuedMessage.Args = args;
			_requestQueued.Set();
			// Disconnect returns without waiting for the reply.
			if (messageType != MessageType.Disconnect)
				_responseReceived.WaitOne();
			if (_currentException != null)
				throw new ServerStreamConnectionException (_currentException);
			else
				return _currentResponse;
		}
		
		public enum MessageType
		{
			Read,
			ReadByte,
			Write,
			WriteByte,
			Seek,
			SetLength,
			Flush,
			Close,
			CanRead,
			CanSeek,
			CanWrite,
			Length,
			SetPosition,
			GetPosition,
			Disconnect
		}
		
		
		[Serializable]
		public class Message
		{
			public MessageType Type;
			public object[] Args;
		}
	}
}

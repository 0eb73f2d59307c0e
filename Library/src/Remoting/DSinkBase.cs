using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Permissions;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace Library.Remoting
{
	/// <summary>
	/// Abstract, unsafe, base class meant to be sub-classed to create custom sinks, by inheriting this class and
	/// checking the remoting sample, only 5-10 lines are needed to create a sink which will do something at the
	/// begininng of a call and at the end of a call.
	/// Only the public members are policed.
	/// </summary>
	[SecurityPermission(SecurityAction.InheritanceDemand,Flags = SecurityPermissionFlag.Infrastructure)]
	public abstract class DSinkBase:BaseChannelObjectWithProperties,IMessageSink
	{
		#region Private Members

		/// <summary>
		/// Wraps the caller's reply sink so the response hook runs on the async reply before it is
		/// passed on.
		/// </summary>
		class ReplySink : IMessageSink
		{
			public ReplySink(IMessageSink nextSink, DSinkBase parentSink, object state)
			{
				NextSink = nextSink;
				_ParentSink = parentSink;
				_State = state;
			}

			public IMessageSink NextSink
			{
				get; private set;
			}

			/// <summary>
			/// Reply sinks are only ever called synchronously here.
			/// </summary>
			public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
			{
				throw new NotSupportedException();
			}

			public IMessage SyncProcessMessage(IMessage replyMsg)
			{
				Stream stream = null;
				// The state from the request hook is carried to the response hook; no stream is
				// available for replies.
				_ParentSink.ProcessResponse(replyMsg, null, ref stream, _State);
				return NextSink.SyncProcessMessage(replyMsg);
			}


			private readonly DSinkBase _ParentSink;
			private readonly object _State;

		}

		#endregion

		protected DSinkBase()
		{
		}

		public IMessageSink NextSink { get; private set; }

		/// <summary>
		/// Asynchronously process the given message.
		/// </summary>
		/// <param name="msg">The message to process.</param>
		/// <param name="replySink">The reply sink for the reply message.</param>
		/// <returns>Returns an IMessageCtrl interface which provides the
		/// caller with a way to control the asynchronous message after it
		/// has been processed.</returns>
		public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
		{
			Stream stream = null;
			object state = null;

			// The request hook runs before forwarding, so it may change the message or set state
			// for the reply.
			ProcessRequest(msg, null, ref stream, ref state);

			var reply = new ReplySink(replySink, this, state);

			// NextSink must have been set through SetNextSink, or this throws.
			return NextSink.AsyncProcessMessage(msg, reply);
		}

		/// <summary>
		/// Synchronously process the given message.
		/// </summary>
		/// <param name="msg">The message to process.</param>
		/// <returns>An IMessage interface which is the response to the
		/// processed message if the input message ran to completion, or
		/// null if it is being processed asynchronously.</returns>
		public IMessage SyncProcessMessage(IMessage msg)
		{
			Stream stream = null;
			object state = null;

			ProcessRequest(msg, null, ref stream, ref state);

			// The response hook receives the reply, not the request, with the same state object.
			var response = NextSink.SyncProcessMessage(msg);
			//Ignore the request stream.
			stream = null;
			ProcessResponse(response, null, ref stream, state);

			return response;
		}


		/// <summary>
		/// Sets the next sink in the chain.
		/// </summary>
		/// <param name="nextSink">The next sink that the current sink should call.</param>
		public virtual void SetNextSink(object nextSink)
		{
			// A next sink that is not an IMessageSink leaves NextSink null.
			NextSink = nextSink as IMessageSink;

		}

		/// <summary>
		/// Process the given request message.
		/// </summary>
		/// <param name="message">Request message that the current client or server has made.</param>
		/// <param name="headers">Transport headers associated with the message</param>
		/// <param name="stream">The stream object that will be sent to the next sink in the chain.</param>
		/// <param name="state">State that should be persisted from the request to the response.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#")]
		[SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate")]
		protected virtual void ProcessRequest(IMessage message, ITransportHeaders headers,
			ref Stream stream, ref object state)
		{
		}

		/// <summary>
		/// Processes the given response message.
		/// </summary>
		/// <param name="message">Reply message from the call.</param>
		/// <param name="headers">Transport headers associated with the reply message.</param>
		/// <param name="stream">The stream object that will be sent to the next sink in the chain.</param>
		/// <param name="state">A state that was propagated from the request to the response.</param>	
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
		protected virtual void ProcessResponse(IMessage message, ITransportHeaders headers,
			ref Stream stream, object state)
		{
		}
	}


}

/*
 * A client-side remoting channel sink that lets a subclass see each outgoing request and its
 * reply. Both the synchronous and the asynchronous path call ProcessRequest before forwarding to
 * the next sink and ProcessResponse once the reply is back. Any state set for a request travels
 * with it: directly on the synchronous path, and through the sink stack on the asynchronous one.
 * SetNextSink must run before any message, because it is the only place NextChannelSink is set.
 */
namespace Library.Remoting {

    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Messaging;
    using System.Security.Permissions;

    /// <summary>
    /// Subclasses must hold the Infrastructure security permission.
    /// </summary>
    [SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.Infrastructure)]
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class DClientSink : DSinkBase, IClientChannelSink {

        public DClientSink()
            : base() {
        }

        /// <summary>
        /// 获取通道接收器链中的下一个通道接收器。
        /// </summary>
        public IClientChannelSink NextChannelSink { get; private set; }

        /// <summary>
        /// 异步处理请求，回复由 AsyncProcessResponse 处理。
        /// </summary>
        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream) {
            object state = null;
            // The request hook may replace the stream and set state. Both are forwarded as they
            // come back.
            this.ProcessRequest(msg, headers, ref stream, ref state);
            // The sink and its state are pushed before forwarding. The stack then already holds
            // them when the reply arrives and calls AsyncProcessResponse with that same state.
            sinkStack.Push(this, state);
            this.NextChannelSink.AsyncProcessRequest(sinkStack, msg, headers, stream);
        }

        /// <summary>
        /// 异步处理给定请求的回复。
        /// </summary>
        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream) {
            // No message is available on the reply path, so the response hook gets null.
            this.ProcessResponse(null, headers, ref stream, state);
            // Passes the reply on to the sinks that were pushed before this one.
            sinkStack.AsyncProcessResponse(headers, stream);
        }

        /// <summary>
        /// 请求流由传输接收器提供。
        /// </summary>
        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers) {
            // Returning null leaves the formatter sink to create its own request stream.
            return null;
        }

        /// <summary>
        /// 同步处理请求与回复。
        /// </summary>
        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream, out ITransportHeaders responseHeaders, out Stream responseStream) {
            object state = null;
            this.ProcessRequest(msg, requestHeaders, ref requestStream, ref state);
            // Blocks until the next sinks return the reply headers and stream.
            this.NextChannelSink.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
            // The response hook gets null for the message, the same as on the asynchronous path.
            this.ProcessResponse(null, responseHeaders, ref responseStream, state);
        }

        /// <summary>
        /// 设置下一个通道接收器
        /// </summary>
        public override void SetNextSink(object nextSink) {
            base.SetNextSink(nextSink);
            // The next sink must be a client channel sink. Otherwise NextChannelSink stays null
            // and forwarding a message throws.
            this.NextChannelSink = nextSink as IClientChannelSink;
        }
    }
}

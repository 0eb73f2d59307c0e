/*
 * Server-side remoting channel sink that runs the inherited ProcessRequest hook on each incoming
 * message, forwards the message to the next sink, and then runs ProcessResponse on the reply. The
 * state produced by ProcessRequest travels on the sink stack, so the same value reaches
 * ProcessResponse whether the reply returns at once or later through AsyncProcessResponse.
 * SetNextSink must have been called with an IServerChannelSink before any message arrives.
 */
namespace Library.Remoting {

    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Messaging;
    using System.Security.Permissions;

    [SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.Infrastructure)]
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class DServerSink : DSinkBase, IServerChannelSink {

        public DServerSink()
            : base() { 
        }

        /// <summary>
        /// 获取通道接收器链中的下一个通道接收器。
        /// </summary>
        public IServerChannelSink NextChannelSink { get; private set; }

        /// <summary>
        /// 异步处理给定请求的回复消息。
        /// </summary>
        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream) {
            // The sink stack calls this for replies that finished asynchronously; after
            // processing, the reply is passed on to the sinks further up the stack.
            this.ProcessResponse(msg, headers, ref stream, state);
            sinkStack.AsyncProcessResponse(msg, headers, stream);
        }

        /// <summary>
        /// 获取服务器端用于返回异步回复的以序列化消息的流。
        /// </summary>
        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers) {
            return null;
        }

        /// <summary>
        /// 用于处理消息的接收端
        /// </summary>
        public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream) {
            object state = null;
            this.ProcessRequest(requestMsg, requestHeaders, ref requestStream, ref state);
            // Pushing this sink with its state is what makes the stack call AsyncProcessResponse
            // later if the next sink answers asynchronously.
            sinkStack.Push(this, state);
            ServerProcessing result = this.NextChannelSink.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);
            // Only a Complete result has a reply ready now; Async replies arrive through
            // AsyncProcessResponse, and OneWay calls have no reply.
            if (result == ServerProcessing.Complete) {
                this.ProcessResponse(responseMsg, responseHeaders, ref responseStream, state);
            }
            return result;
        }

        /// <summary>
        /// 设置下一个通道接收器
        /// </summary>
        public override void SetNextSink(object nextSink) {
            base.SetNextSink(nextSink);
            // The as-cast leaves NextChannelSink null when the next sink is not a server channel
            // sink.
            this.NextChannelSink = nextSink as IServerChannelSink;
        }
    }
}

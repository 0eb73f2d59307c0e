using System.Runtime.Remoting.Channels;

namespace Library.Remoting
{
    /// <summary>
    /// 当监听被实施时创建服务器sink（没有实现客户端sink，客户端sink必须实现IClientChannelSinkProvider和IClientFormatterSinkProvider）
    /// </summary>
    /// <typeparam name="T">泛形实施的类型</typeparam>
    public class DServerSinkProvider<T> : IServerChannelSinkProvider where T : DServerSink, new()
    {
        /// <summary>
        /// 构造
        /// </summary>
        public DServerSinkProvider()
        {
        }

        /// <summary>
        /// 下一个Sink提供者
        /// </summary>
        public IServerChannelSinkProvider Next { get; set; }

        /// <summary>
        /// 收集数据
        /// </summary>
        /// <param name="channelData"></param>
        public void GetChannelData(IChannelDataStore channelData)
        {
        }

        /// <summary>
        /// 创建Sink
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            // next stays null when this provider is last in the chain, making the new sink the end
            // of the chain.
            IServerChannelSink next = null;
            if (Next != null)
            {
                //下一个Sink是通过调用next sink provider得到的
                next = Next.CreateSink(channel);
            }
            // A new T is made on every call, so each channel that asks gets its own sink instance.
            var mysink = new T();//泛形实施
            //下个Sink一定要串链到这个Sink
            mysink.SetNextSink(next);
            // The later providers' sinks are created first, so this sink is already linked when
            // the channel receives it.
            return mysink;
        }
    }
}

/*
 * Builds the rest of the client sink chain first through Next, then puts a new T in front of it,
 * so T sees each message before the sinks after it.
 */
using System.Runtime.Remoting.Channels;

namespace Library.Remoting
{
	public class DClientSinkProvider<T> : IClientChannelSinkProvider where T :DClientSink,new()
	{

		public IClientChannelSinkProvider Next { get; set; }

		public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
		{
			IClientChannelSink nextSink = null;
			if (Next != null)
			{
				nextSink = Next.CreateSink(channel, url, remoteChannelData);
			}

			var sink = new T();

			sink.SetNextSink(nextSink);

			return sink;
		}
	}


}

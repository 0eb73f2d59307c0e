/*
 * Runs a server and a client of one remoting service in the same process. It registers a TCP
 * server channel whose sinks log each request and reply, and publishes a CBLogic instance under a
 * well-known name. It then registers a TCP client channel with a logging sink behind the binary
 * formatter and calls the service through a proxy. Each call passes through the client sinks,
 * across TCP and through the server sinks to CBLogic, which prints what it receives. Both channels
 * are unregistered at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Text;
using Library.Log;
using Library.Remoting;
using Library.Utils;
using Zalroza.CBInterface;

namespace Example
{
    /// <summary>
    /// Publishes an ICBLogic service on the browser service's TCP endpoint, then calls it as a
    /// client, with a logging sink on each side. Usage: Example.exe [host]
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // A host argument points the client at another machine, while the server is still
            // published locally.
            var host = args.Length > 0 ? args[0] : "localhost";
            // Logging is set up before any channel exists, so every sink message has somewhere to
            // go. Linq, the largest level, is the level both sinks log at.
            LoggerManager.Ins.Init(new LoggerInitParmsTextFile(LoggerDiaplayType.Console, LogLevel.Linq, SystemExtend.TempPath.MyCombineFile("example.log")));

            var serverProps = new Hashtable
            {
                { CBNameDefinition.StrChannelName, CBNameDefinition.StrServerChannelName },
                { CBNameDefinition.StrPortName, CBNameDefinition.ServerPort }
            };
            // The logging sink comes before the binary formatter, so on the server it sees each
            // request before it is deserialized.
            var server = new TcpServerChannel(serverProps, new DServerSinkProvider<ServerLogSink> { Next = new BinaryServerFormatterSinkProvider() });
            ChannelServices.RegisterChannel(server, false);
            // Publishing under the well-known name must happen before the client calls, or they
            // find no object.
            RemotingServices.Marshal(new CBLogic(), CBNameDefinition.StrServerObjectFormat);

            var client = new TcpClientChannel(new Hashtable { { CBNameDefinition.StrChannelName, "CBrowserClient" } },
                new BinaryClientFormatterSinkProvider { Next = new DClientSinkProvider<ClientLogSink>() });
            ChannelServices.RegisterChannel(client, false);
            // This only builds a proxy; the first call opens the connection.
            var logic = (ICBLogic)Activator.GetObject(typeof(ICBLogic), string.Format(CBNameDefinition.StrClientObjectFormat, host));

            var headers = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("Referer", "http://www.example.com/") };
            // Only the bet item is not a GET, so it alone carries the POST body and the Referer
            // header.
            logic.DoNaviage("Company", "account",
                new MNavigateItem(ENavigateType.Info, true, "http://www.example.com/info", null),
                new MNavigateItem(ENavigateType.History, true, "http://www.example.com/history", null),
                new MNavigateItem(ENavigateType.Bet, false, "http://www.example.com/bet", headers, postData: Encoding.UTF8.GetBytes("amount=10&game=1")),
                new MNavigateItem(ENavigateType.Msg, true, "http://www.example.com/msg", null),
                new MNavigateItem(ENavigateType.Web, true, "http://www.example.com/", null),
                new List<Cookie> { new Cookie("ASP.NET_SessionId", "abc123", "/", "www.example.com") });
            logic.Exit();

            // The client is unregistered before the server, after both calls have returned.
            ChannelServices.UnregisterChannel(client);
            ChannelServices.UnregisterChannel(server);
        }
    }

    /// <summary>
    /// The browser service: prints what it receives.
    /// </summary>
    internal class CBLogic : MarshalByRefObject, ICBLogic
    {
        public void DoNaviage(string companyName, string accountName, MNavigateItem info, MNavigateItem history, MNavigateItem bet, MNavigateItem msg, MNavigateItem web, IList<Cookie> cookies)
        {
            Console.WriteLine("DoNaviage {0} {1}", companyName, accountName);
            foreach (var item in new[] { info, history, bet, msg, web })
            {
                // Each item prints its type, its method, its URL, its headers, its content type
                // and its body decoded as UTF-8, with an empty string when there is no body.
                Console.WriteLine("  {0} {1} {2} [{3}] {4} {5}", item.NaigateType, item.IsNavigateByGetMethod ? "GET" : "POST", item.Url,
                    string.Join(", ", item.Header), item.ContentType, item.PostData == null ? "" : Encoding.UTF8.GetString(item.PostData));
            }
            foreach (var cookie in cookies)
            {
                Console.WriteLine("  Cookie {0}={1}; domain={2}", cookie.Name, cookie.Value, cookie.Domain);
            }
        }

        public void Exit()
        {
            Console.WriteLine("Exit");
        }
    }

    internal class ServerLogSink : DServerSink
    {
        private static readonly LogDefinition LogDef = new LogDefinition(LogLevel.Linq, "ServerSink");

        protected override void ProcessRequest(IMessage message, ITransportHeaders headers, ref Stream stream, ref object state)
        {
            // The URI is read from the transport headers because this sink runs before the
            // formatter, where no message has been deserialized yet.
            LoggerManager.Ins.Log(LogDef, "request " + headers[CommonTransportKeys.RequestUri]);
        }

        protected override void ProcessResponse(IMessage message, ITransportHeaders headers, ref Stream stream, object state)
        {
            LoggerManager.Ins.Log(LogDef, "response");
        }
    }

    internal class ClientLogSink : DClientSink
    {
        private static readonly LogDefinition LogDef = new LogDefinition(LogLevel.Linq, "ClientSink");

        protected override void ProcessRequest(IMessage message, ITransportHeaders headers, ref Stream stream, ref object state)
        {
            // The cast holds because the client formatter passes the method message on to the
            // sinks after it.
            LoggerManager.Ins.Log(LogDef, "request " + ((IMethodMessage)message).MethodName);
        }

        protected override void ProcessResponse(IMessage message, ITransportHeaders headers, ref Stream stream, object state)
        {
            LoggerManager.Ins.Log(LogDef, "response");
        }
    }
}

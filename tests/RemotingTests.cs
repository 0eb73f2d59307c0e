/*
 * Runs the three remoting services in separate AppDomains of the test process and calls them over
 * TCP on localhost. The tests check that arguments and results cross by value and that the custom
 * sinks see every call. ServiceFixture registers one client channel, then creates a domain per
 * service. In each domain, Host unwraps a Services proxy and Publish registers a server channel
 * and marshals a fresh Services under the object name. Service methods store what they got in the
 * static Received of their own domain, which tests read back through Last on the fixture's proxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Library.Remoting;
using WHInterface.Model;
using Xunit;
using Zalroza.CBInterface;
using Zalroza.Comm.Enumerate;
using Zalroza.WHInterface;

namespace Zalroza.Tests
{
    public class CountingServerSink : DServerSink
    {
        /// <summary>
        /// Static, so each AppDomain holds its own pair and the test domain never sees the service
        /// domains' values directly; Services.SinkCounts reads them in place. Interlocked keeps the
        /// counts exact if calls arrive on more than one thread.
        /// </summary>
        public static int Requests, Responses;

        protected override void ProcessRequest(IMessage message, ITransportHeaders headers, ref Stream stream, ref object state)
        {
            Interlocked.Increment(ref Requests);
            // The state set here comes back to ProcessResponse for the same call, and the assert
            // there checks that the request and response are paired.
            state = "server";
        }

        protected override void ProcessResponse(IMessage message, ITransportHeaders headers, ref Stream stream, object state)
        {
            Assert.Equal("server", state);
            Interlocked.Increment(ref Responses);
        }
    }

    public class CountingClientSink : DClientSink
    {
        public static int Requests, Responses;

        protected override void ProcessRequest(IMessage message, ITransportHeaders headers, ref Stream stream, ref object state)
        {
            // This sink sits after the binary formatter in the client chain, yet it must still
            // receive a method call that carries a name.
            Assert.NotNull(((IMethodMessage)message).MethodName);
            Interlocked.Increment(ref Requests);
            state = "client";
        }

        protected override void ProcessResponse(IMessage message, ITransportHeaders headers, ref Stream stream, object state)
        {
            Assert.Equal("client", state);
            Interlocked.Increment(ref Responses);
        }
    }

    /// <summary>
    /// The three services, each published in its own AppDomain, since all three use the object
    /// name cad.rem, as they do in their own processes.
    /// </summary>
    public class Services : MarshalByRefObject, ICBLogic, IWHLogic, IWHLogicForMobil
    {
        /// <summary>
        /// Static, so the instance published under the object name and the instance the fixture
        /// holds share it, since both live in the same domain. Each call replaces it, so it keeps
        /// only the last call's arguments.
        /// </summary>
        public static object[] Received;

        public void Publish(string channelName, int port, string objectName)
        {
            var props = new Hashtable { { CBNameDefinition.StrChannelName, channelName }, { CBNameDefinition.StrPortName, port } };
            // On the server the counting sink runs ahead of the binary formatter, the mirror of
            // the client chain built in ServiceFixture.
            ChannelServices.RegisterChannel(new TcpServerChannel(props, new DServerSinkProvider<CountingServerSink> { Next = new BinaryServerFormatterSinkProvider() }), false);
            // Marshals a new instance rather than this one; the two share results only through the
            // static Received.
            RemotingServices.Marshal(new Services(), objectName);
        }

        public object[] Last()
        {
            return Received;
        }

        public int[] SinkCounts()
        {
            return new[] { CountingServerSink.Requests, CountingServerSink.Responses };
        }

        public void DoNaviage(string companyName, string accountName, MNavigateItem info, MNavigateItem history, MNavigateItem bet, MNavigateItem msg, MNavigateItem web, IList<Cookie> cookies)
        {
            // The cookies are copied into a List so the test can cast the stored entry back. The
            // last entry records whether bet arrived as a proxy, which must be false for an
            // MNavigateItem passed by value.
            Received = new object[] { companyName, accountName, info, history, bet, msg, web, cookies.ToList(), RemotingServices.IsTransparentProxy(bet) };
        }

        public OutLoginModel DoOutLogin(CompanyType company, string webAddress, string accountName, string accountPassword, OutLoginProxy proxy)
        {
            Received = new object[] { company, proxy, RemotingServices.IsTransparentProxy(proxy) };
            return Model(webAddress, accountName, accountPassword, proxy.Address + ":" + proxy.Port);
        }

        public OutLoginModel DoOutLoginByPost(CompanyType company, string webAddress, string accountName, string accountPassword, IList<KeyValuePair<string, string>> headers, string contentType = "application/x-www-form-urlencoded", byte[] postData = null, OutLoginProxy proxy = null)
        {
            Received = new object[] { headers.ToList(), contentType, postData, proxy };
            // OtherData echoes the content type, so the test can see which value the call carried
            // when it left out the trailing arguments.
            return Model(webAddress, accountName, accountPassword, contentType);
        }

        public OutLoginModel DoOutLogin(string webAddress, string accountName, string accountPassword)
        {
            // Tags the mobile overload's result with "mobile" so its caller can tell which service
            // answered.
            return Model(webAddress, accountName, accountPassword, "mobile");
        }

        private static OutLoginModel Model(string webAddress, string accountName, string accountPassword, string otherData)
        {
            var model = new OutLoginModel { NewWebAddress = webAddress + "home", LoginAccountName = accountName, Authorization = "Basic " + accountPassword, OtherData = otherData };
            model.LoginedCookies.Add(new Cookie("sid", accountName, "/", new Uri(webAddress).Host));
            return model;
        }

        public void Exit()
        {
            Received = new object[] { "Exit" };
        }
    }

    public sealed class ServiceFixture : IDisposable
    {
        private readonly List<AppDomain> _Domains = new List<AppDomain>();
        public readonly Services CB, WH, Mobil;

        public ServiceFixture()
        {
            // One client channel serves the whole test domain. Its chain runs the formatter first
            // and the counting sink after it, so the sink sits between the formatter and the
            // transport.
            ChannelServices.RegisterChannel(new TcpClientChannel(new Hashtable { { "name", "TestClient" } },
                new BinaryClientFormatterSinkProvider { Next = new DClientSinkProvider<CountingClientSink>() }), false);
            CB = Host(CBNameDefinition.StrServerChannelName, CBNameDefinition.ServerPort, CBNameDefinition.StrServerObjectFormat);
            WH = Host(WHNameDefinition.StrServerChannelName, WHNameDefinition.ServerPort, WHNameDefinition.StrServerObjectFormat);
            Mobil = Host(WHNameDefinition.StrServerChannelNameForMobil, WHNameDefinition.ServerPortForMobil, WHNameDefinition.StrServerObjectFormatForMobil);
        }

        private Services Host(string channelName, int port, string objectName)
        {
            // Each domain is named after its channel and reuses this domain's setup, so it
            // resolves the same assemblies from the same base directory.
            var domain = AppDomain.CreateDomain(channelName, null, AppDomain.CurrentDomain.SetupInformation);
            _Domains.Add(domain);
            // Services derives from MarshalByRefObject, so this returns a proxy. The Publish call
            // below therefore runs inside the new domain and registers its channel there.
            var services = (Services)domain.CreateInstanceAndUnwrap(typeof(Services).Assembly.FullName, typeof(Services).FullName);
            services.Publish(channelName, port, objectName);
            return services;
        }

        public static T Connect<T>(string format)
        {
            // The format's {0} takes the host, here localhost. GetObject only builds a proxy, and
            // nothing is sent until the first call.
            return (T)Activator.GetObject(typeof(T), string.Format(format, "localhost"));
        }

        public void Dispose()
        {
            // Unloading each domain takes down the channels and objects published in it.
            _Domains.ForEach(AppDomain.Unload);
        }
    }

    public class RemotingTests : IClassFixture<ServiceFixture>
    {
        private readonly ServiceFixture _Services;

        public RemotingTests(ServiceFixture services)
        {
            _Services = services;
        }

        [Fact]
        public void ICBLogic_CarriesNavigateItemsAndCookies()
        {
            var logic = ServiceFixture.Connect<ICBLogic>(CBNameDefinition.StrClientObjectFormat);
            var headers = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("Referer", "http://a.example/") };
            var body = new byte[] { 1, 2, 3 };
            // The arguments map to Received indexes 0 to 7, and index 8 holds the proxy check. bet
            // carries the full post form with headers, content type and body, and msg is built
            // empty.
            logic.DoNaviage("Co", "acc",
                new MNavigateItem(ENavigateType.Info, true, "http://a.example/info", null),
                new MNavigateItem(ENavigateType.History, true, "http://a.example/history", null),
                new MNavigateItem(ENavigateType.Bet, false, "http://a.example/bet", headers, "text/plain", body),
                new MNavigateItem(),
                new MNavigateItem(ENavigateType.Web, true, "http://a.example/", null),
                new List<Cookie> { new Cookie("sid", "7", "/", "a.example") });

            var received = _Services.CB.Last();
            Assert.Equal("Co", received[0]);
            Assert.Equal("acc", received[1]);
            var bet = (MNavigateItem)received[4];
            Assert.Equal(ENavigateType.Bet, bet.NaigateType);
            Assert.False(bet.IsNavigateByGetMethod);
            Assert.Equal("http://a.example/bet", bet.Url);
            Assert.Equal(headers, bet.Header);
            Assert.Equal("text/plain", bet.ContentType);
            Assert.Equal(body, bet.PostData);
            // info was built without a content type, so it arrives with the form-encoded default.
            Assert.Equal("application/x-www-form-urlencoded", ((MNavigateItem)received[2]).ContentType);
            // The parameterless constructor leaves the navigate type at None, and that survives
            // the trip.
            Assert.Equal(ENavigateType.None, ((MNavigateItem)received[5]).NaigateType);
            Assert.Equal("sid=7", ((List<Cookie>)received[7]).Single().ToString());
            // False means bet was serialized and copied rather than sent as a reference.
            Assert.False((bool)received[8]);
        }

        [Fact]
        public void IWHLogic_ReturnsLoginModelsByValue()
        {
            var logic = ServiceFixture.Connect<IWHLogic>(WHNameDefinition.StrClientObjectFormat);
            var model = logic.DoOutLogin(default(CompanyType), "http://wh.example/", "amy", "pw", new OutLoginProxy("10.1.1.1", 8080, "u", "p"));
            // The login model comes back as a copy, not a proxy to an object in the service
            // domain.
            Assert.False(RemotingServices.IsTransparentProxy(model));
            Assert.Equal("http://wh.example/home", model.NewWebAddress);
            Assert.Equal("amy", model.LoginAccountName);
            Assert.Equal("Basic pw", model.Authorization);
            Assert.Equal("10.1.1.1:8080", model.OtherData);
            Assert.Equal("wh.example", model.LoginedCookies.Single().Domain);
            // WH.Last reads the WH domain's Received: index 1 is the proxy argument and index 2
            // records whether it came as a proxy.
            var proxy = (OutLoginProxy)_Services.WH.Last()[1];
            Assert.Equal("u", proxy.UserName);
            Assert.False((bool)_Services.WH.Last()[2]);

            var headers = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("X-Token", "t") };
            var posted = logic.DoOutLoginByPost(default(CompanyType), "http://wh.example/", "amy", "pw", headers);
            Assert.Equal("application/x-www-form-urlencoded", posted.OtherData);
            // The last three arguments are omitted here, so the content type is the default and
            // postData and proxy are null. xUnit compares the stored header list with headers
            // element by element.
            Assert.Equal(new object[] { headers, "application/x-www-form-urlencoded", null, null }, _Services.WH.Last());

            // The mobile service has its own port and domain, so this call leaves WH's Received
            // untouched.
            var mobile = ServiceFixture.Connect<IWHLogicForMobil>(WHNameDefinition.StrClientObjectFormatForMobil).DoOutLogin("http://m.example/", "bob", "pw2");
            Assert.Equal("mobile", mobile.OtherData);
            Assert.Equal("bob", mobile.LoginedCookies.Single().Value);

            logic.Exit();
            Assert.Equal("Exit", _Services.WH.Last().Single());
        }

        [Fact]
        public void Sinks_SeeEachCall_PlainAndAsynchronous()
        {
            var logic = ServiceFixture.Connect<ICBLogic>(CBNameDefinition.StrClientObjectFormat);
            // The snapshot lets the test compare deltas rather than absolute counts, because
            // earlier calls in the same fixture also passed through the sinks.
            var client = new[] { CountingClientSink.Requests, CountingClientSink.Responses };
            // SinkCounts goes through the cross-domain proxy, not the TCP channel, so reading the
            // counts does not change them.
            var server = _Services.CB.SinkCounts();
            logic.Exit();
            Assert.Equal(new[] { client[0] + 1, client[1] + 1 }, new[] { CountingClientSink.Requests, CountingClientSink.Responses });
            Assert.Equal(new[] { server[0] + 1, server[1] + 1 }, _Services.CB.SinkCounts());

            Action exit = logic.Exit;
            // BeginInvoke on a delegate bound to the proxy method makes the same remote call
            // asynchronously, and each sink must still count it once.
            var call = exit.BeginInvoke(null, null);
            Assert.True(call.AsyncWaitHandle.WaitOne(10000));
            // EndInvoke rethrows any exception from the remote call, so a failure on the service
            // side fails the test here.
            exit.EndInvoke(call);
            Assert.Equal(new[] { client[0] + 2, client[1] + 2 }, new[] { CountingClientSink.Requests, CountingClientSink.Responses });
            Assert.Equal(new[] { server[0] + 2, server[1] + 2 }, _Services.CB.SinkCounts());
        }
    }
}

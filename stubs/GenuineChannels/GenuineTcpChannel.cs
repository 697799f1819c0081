// Stand-in for Belikov.GenuineChannels.GenuineTcp.GenuineTcpChannel (GenuineChannels, not served by any registry here).
// Written from its callers (004 Client.cs, 007 UtilNetwork): a TCP channel on one port. The real work is done by
// .NET remoting's TcpChannel, registered for this application domain, so two programs talk over the network.
using System;
using System.Collections;
using System.Net;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.GenuineTcp
{
	public class GenuineTcpChannel
	{
		private TcpChannel _channel;
		private int _localPort;
		private ITransportContext _transportContext;

		/// <summary>
		/// Listens on the given port (all addresses of this machine); throws if the port is taken.
		/// </summary>
		public GenuineTcpChannel(int port)
		{
			_transportContext = new TransportContextTcp();
			BinaryServerFormatterSinkProvider formatterServer = new BinaryServerFormatterSinkProvider();
			formatterServer.TypeFilterLevel = TypeFilterLevel.Full;
			RemoteHostServerSinkProvider serverProvider = new RemoteHostServerSinkProvider(_transportContext.KnownHosts);
			serverProvider.Next = formatterServer;
			BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
			clientProvider.Next = new RemoteHostClientSinkProvider("tcp://" + Dns.GetHostName() + ":" + port);
			IDictionary properties = new Hashtable();
			properties["name"] = "gtcp" + port;
			properties["port"] = port;
			_channel = new TcpChannel(properties, clientProvider, serverProvider);
			ChannelServices.RegisterChannel(_channel, false);
			_localPort = port;
			GenuineUtility.RegisterTransportContext(_transportContext);
		}

		public int LocalPort
		{
			get { return _localPort; }
		}

		public string UrlPrefix
		{
			get { return "tcp"; }
		}

		public ITransportContext ITransportContext
		{
			get { return _transportContext; }
		}
	}
}

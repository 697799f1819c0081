// Stand-in for Belikov.GenuineChannels.TransportContext.ITransportContext, KnownHosts and HostInformation
// (GenuineChannels, not served by any registry here). Written from the callers in 004 Client.cs: the hosts a channel
// knows, each with the physical address (an IPEndPoint) it is reached at.
using System;
using System.Collections;
using System.Net;
using Belikov.GenuineChannels.Connection;

namespace Belikov.GenuineChannels.TransportContext
{
	public interface ITransportContext
	{
		ConnectionManager ConnectionManager { get; }
		KnownHosts KnownHosts { get; }
	}

	internal class TransportContextTcp : ITransportContext
	{
		private KnownHosts _knownHosts = new KnownHosts();
		private ConnectionManager _connectionManager;

		public TransportContextTcp()
		{
			_connectionManager = new ConnectionManager(_knownHosts);
		}

		public ConnectionManager ConnectionManager
		{
			get { return _connectionManager; }
		}

		public KnownHosts KnownHosts
		{
			get { return _knownHosts; }
		}
	}

	public class KnownHosts
	{
		private Hashtable _hosts = new Hashtable();

		/// <summary>
		/// The host behind a channel URI ("tcp://address:port"), made on first use; null for a URI that names no host.
		/// </summary>
		public HostInformation Get(string uri)
		{
			if (uri == null)
			{
				return null;
			}
			lock (_hosts)
			{
				HostInformation host = (HostInformation)_hosts[uri];
				if (host == null)
				{
					IPEndPoint physicalAddress = ParseEndPoint(uri);
					if (physicalAddress == null)
					{
						return null;
					}
					host = new HostInformation(uri, physicalAddress);
					_hosts[uri] = host;
				}
				return host;
			}
		}

		internal void Remove(HostInformation host)
		{
			lock (_hosts)
			{
				if (host == null)
				{
					_hosts.Clear();
				}
				else
				{
					_hosts.Remove(host.Uri);
				}
			}
		}

		private static IPEndPoint ParseEndPoint(string uri)
		{
			int start = uri.IndexOf("://");
			string hostPort = start < 0 ? uri : uri.Substring(start + 3);
			int separator = hostPort.LastIndexOf(':');
			int port;
			if (separator <= 0 || !int.TryParse(hostPort.Substring(separator + 1), out port))
			{
				return null;
			}
			string hostName = hostPort.Substring(0, separator);
			IPAddress address;
			if (!IPAddress.TryParse(hostName, out address))
			{
				try
				{
					address = Dns.GetHostAddresses(hostName)[0];
				}
				catch (Exception)
				{
					return null;
				}
			}
			return new IPEndPoint(address, port);
		}
	}

	[Serializable]
	public class HostInformation
	{
		private string _uri;
		private object _physicalAddress;

		public HostInformation(string uri, object physicalAddress)
		{
			_uri = uri;
			_physicalAddress = physicalAddress;
		}

		public string Uri
		{
			get { return _uri; }
		}

		public object PhysicalAddress
		{
			get { return _physicalAddress; }
		}
	}
}

using System;
using System.Net;
using System.Net.Sockets;
using Belikov.GenuineChannels.GenuineTcp;

namespace Belmebex.GlobalUtil
{
	/// <summary>
	/// Addresses of this machine and of servers given as "host:port".
	/// </summary>
	public class UtilNetwork
	{
		private UtilNetwork()
		{
		}

		/// <summary>
		/// The IPv4 address others reach this machine at (the loopback address if it has none).
		/// </summary>
		public static IPAddress GetIPAddress()
		{
			try
			{
				foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
				{
					// Takes the first address in DNS order that is IPv4 and not loopback. A DNS
					// failure falls through to loopback.
					if (address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address))
					{
						return address;
					}
				}
			}
			catch (SocketException)
			{
			}
			return IPAddress.Loopback;
		}

		/// <summary>
		/// Splits "host:port" and resolves the host; null if the port is no number or the host can't be resolved.
		/// </summary>
		public static IPAddress SplitToHostAndPort(string hostPort, out int port)
		{
			port = 0;
			// The last colon splits, so the host part may itself contain colons. Example:
			// "server:8080" gives port 8080.
			int separator = hostPort.LastIndexOf(':');
			// A separator at index 0 means an empty host, which is rejected.
			if (separator <= 0 || !int.TryParse(hostPort.Substring(separator + 1), out port))
			{
				return null;
			}
			string host = hostPort.Substring(0, separator);
			IPAddress address;
			if (IPAddress.TryParse(host, out address))
			{
				return address;
			}
			try
			{
				foreach (IPAddress resolved in Dns.GetHostAddresses(host))
				{
					if (resolved.AddressFamily == AddressFamily.InterNetwork)
					{
						return resolved;
					}
				}
			}
			catch (SocketException)
			{
			}
			return null;
		}

		/// <summary>
		/// A GenuineTcpChannel on the first free port from portFirst to portLast; else the error (an ErrorResult).
		/// </summary>
		public static object CreateGenuineTcpChannel(int portFirst, int portLast)
		{
			Exception lastException = null;
			// Any failure counts as an unusable port and the next one is tried. If portFirst >
			// portLast, the ErrorResult carries a null exception.
			for (int port = portFirst; port <= portLast; port++)
			{
				try
				{
					return new GenuineTcpChannel(port);
				}
				catch (Exception ex)
				{
					lastException = ex;
				}
			}
			return new ErrorResult("tcpchannelcreateerror", lastException);
		}
	}
}

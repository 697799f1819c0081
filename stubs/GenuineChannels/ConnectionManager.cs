// Stand-in for Belikov.GenuineChannels.Connection.ConnectionManager and GenuineConnectionType (GenuineChannels, not
// served by any registry here). Written from the callers in 004 Client.cs: releasing the connections to a host makes
// the channel forget it (all hosts when none is given); the TCP connections themselves belong to .NET remoting.
using System;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.Connection
{
	//the caller passes (GenuineConnectionType)255: the connections of every kind
	public enum GenuineConnectionType
	{
	}

	public class ConnectionManager
	{
		private KnownHosts _knownHosts;

		internal ConnectionManager(KnownHosts knownHosts)
		{
			_knownHosts = knownHosts;
		}

		public void ReleaseConnections(HostInformation hostInformation, GenuineConnectionType genuineConnectionType, Exception reason)
		{
			_knownHosts.Remove(hostInformation);
		}
	}
}

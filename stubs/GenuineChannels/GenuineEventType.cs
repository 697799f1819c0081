// Stand-in for Belikov.GenuineChannels.DotNetRemotingLayer.GenuineEventType (GenuineChannels, not served by any registry
// here): the connection events 004 Client.cs reports.
namespace Belikov.GenuineChannels.DotNetRemotingLayer
{
	public enum GenuineEventType
	{
		NewConnectionEstablished,
		ConnectionClosed,
		ConnectionBroken
	}
}

// Part of the GenuineChannels stand-in (see GenuineTcpChannel.cs): GenuineChannels tells a server which host a call
// comes from (GenuineUtility.CurrentRemoteHost) and knows a connection's other end as the caller named it. .NET
// remoting's TcpChannel does not, so the stand-in's channel puts its own URI and the URI it sends to into the transport
// headers of each call and, on the receiving side, makes them the current remote and local host while the call runs.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.GenuineTcp
{
	internal class RemoteHostClientSinkProvider : IClientChannelSinkProvider
	{
		private IClientChannelSinkProvider _next;
		private string _localUri;

		public RemoteHostClientSinkProvider(string localUri)
		{
			_localUri = localUri;
		}

		public IClientChannelSinkProvider Next
		{
			get { return _next; }
			set { _next = value; }
		}

		public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
		{
			IClientChannelSink next = _next.CreateSink(channel, url, remoteChannelData);
			string objectUri;
			return next == null ? null : new RemoteHostClientSink(next, _localUri, GenuineUtility.Parse(url, out objectUri));
		}
	}

	internal class RemoteHostClientSink : IClientChannelSink
	{
		internal const string HeaderName = "GenuineRemoteHost";
		internal const string LocalHeaderName = "GenuineLocalHost";
		private IClientChannelSink _next;
		private string _localUri;
		private string _remoteUri;

		public RemoteHostClientSink(IClientChannelSink next, string localUri, string remoteUri)
		{
			_next = next;
			_localUri = localUri;
			_remoteUri = remoteUri;
		}

		public IClientChannelSink NextChannelSink
		{
			get { return _next; }
		}

		public IDictionary Properties
		{
			get { return null; }
		}

		public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream, out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			requestHeaders[HeaderName] = _localUri;
			requestHeaders[LocalHeaderName] = _remoteUri;
			_next.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
		}

		public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
		{
			headers[HeaderName] = _localUri;
			headers[LocalHeaderName] = _remoteUri;
			_next.AsyncProcessRequest(sinkStack, msg, headers, stream);
		}

		public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
		{
			sinkStack.AsyncProcessResponse(headers, stream);
		}

		public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
		{
			return _next.GetRequestStream(msg, headers);
		}
	}

	internal class RemoteHostServerSinkProvider : IServerChannelSinkProvider
	{
		private IServerChannelSinkProvider _next;
		private KnownHosts _knownHosts;

		public RemoteHostServerSinkProvider(KnownHosts knownHosts)
		{
			_knownHosts = knownHosts;
		}

		public IServerChannelSinkProvider Next
		{
			get { return _next; }
			set { _next = value; }
		}

		public IServerChannelSink CreateSink(IChannelReceiver channel)
		{
			return new RemoteHostServerSink(_next.CreateSink(channel), _knownHosts);
		}

		public void GetChannelData(IChannelDataStore channelData)
		{
		}
	}

	internal class RemoteHostServerSink : IServerChannelSink
	{
		private IServerChannelSink _next;
		private KnownHosts _knownHosts;

		public RemoteHostServerSink(IServerChannelSink next, KnownHosts knownHosts)
		{
			_next = next;
			_knownHosts = knownHosts;
		}

		public IServerChannelSink NextChannelSink
		{
			get { return _next; }
		}

		public IDictionary Properties
		{
			get { return null; }
		}

		public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			HostInformation previous = GenuineUtility.CurrentRemoteHost;
			HostInformation previousLocal = GenuineUtility.CurrentLocalHost;
			// The sender is known only from the header written by the calling side's
			// RemoteHostClientSink, unlike GenuineChannels, which knows it from its own
			// connection; a call whose header is missing or names no parsable host leaves
			// CurrentRemoteHost null.
			GenuineUtility.CurrentRemoteHost = _knownHosts.Get(requestHeaders[RemoteHostClientSink.HeaderName] as string);
			GenuineUtility.CurrentLocalHost = _knownHosts.Get(requestHeaders[RemoteHostClientSink.LocalHeaderName] as string);
			try
			{
				return _next.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);
			}
			finally
			{
				GenuineUtility.CurrentRemoteHost = previous;
				GenuineUtility.CurrentLocalHost = previousLocal;
			}
		}

		public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream)
		{
			sinkStack.AsyncProcessResponse(msg, headers, stream);
		}

		public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers)
		{
			return null;
		}
	}
}

// Part of the GenuineChannels stand-in (see GenuineTcpChannel.cs): GenuineChannels tells a server which host a call
// comes from (GenuineUtility.CurrentRemoteHost). .NET remoting's TcpChannel does not, so the stand-in's channel puts
// its own URI into the transport headers of each call it sends and, on the receiving side, makes it the current
// remote host while the call runs.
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
			return next == null ? null : new RemoteHostClientSink(next, _localUri);
		}
	}

	internal class RemoteHostClientSink : IClientChannelSink
	{
		internal const string HeaderName = "GenuineRemoteHost";
		private IClientChannelSink _next;
		private string _localUri;

		public RemoteHostClientSink(IClientChannelSink next, string localUri)
		{
			_next = next;
			_localUri = localUri;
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
			_next.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
		}

		public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
		{
			headers[HeaderName] = _localUri;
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
			GenuineUtility.CurrentRemoteHost = _knownHosts.Get(requestHeaders[RemoteHostClientSink.HeaderName] as string);
			try
			{
				return _next.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);
			}
			finally
			{
				GenuineUtility.CurrentRemoteHost = previous;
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

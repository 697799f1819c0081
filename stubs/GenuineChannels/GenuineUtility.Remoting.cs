// Stand-in for Belikov.GenuineChannels.GenuineUtility (GenuineChannels, not served by any registry here): the members
// 004 Client.cs calls to find the host behind a remote object (GenuineUtility.cs holds the stream member).
using System;
using System.Collections;
using System.Runtime.Remoting;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels
{
	public static partial class GenuineUtility
	{
		private static ArrayList _transportContexts = new ArrayList();
		[ThreadStatic]
		private static HostInformation _currentRemoteHost;
		[ThreadStatic]
		private static HostInformation _currentLocalHost;

		/// <summary>
		/// The host the call being served on this thread came from; null for a call within this program.
		/// </summary>
		public static HostInformation CurrentRemoteHost
		{
			get { return _currentRemoteHost; }
			internal set { _currentRemoteHost = value; }
		}

		/// <summary>
		/// This program's host as the call being served was sent to it (the address the caller connected to); null for
		/// a call within this program.
		/// </summary>
		public static HostInformation CurrentLocalHost
		{
			get { return _currentLocalHost; }
			internal set { _currentLocalHost = value; }
		}

		internal static void RegisterTransportContext(ITransportContext context)
		{
			lock (_transportContexts)
			{
				_transportContexts.Add(context);
			}
		}

		/// <summary>
		/// The URL a proxy points at and the transport context of the channel it goes through (null for a local object).
		/// </summary>
		public static void FetchChannelUriFromMbr(MarshalByRefObject marshalByRefObject, out string uri, out ITransportContext transportContext)
		{
			uri = null;
			transportContext = null;
			if (!RemotingServices.IsTransparentProxy(marshalByRefObject))
			{
				return;
			}
			ObjRef objRef = RemotingServices.GetObjRefForProxy(marshalByRefObject);
			uri = objRef == null ? null : objRef.URI;
			lock (_transportContexts)
			{
				if (_transportContexts.Count > 0)
				{
					transportContext = (ITransportContext)_transportContexts[_transportContexts.Count - 1];
				}
			}
		}

		/// <summary>
		/// Splits "prefix://host:port/objectUri" into the channel URI "prefix://host:port" (returned) and the object URI.
		/// </summary>
		public static string Parse(string url, out string objectUri)
		{
			objectUri = null;
			if (url == null)
			{
				return null;
			}
			int start = url.IndexOf("://");
			int slash = url.IndexOf('/', start < 0 ? 0 : start + 3);
			if (slash < 0)
			{
				return url;
			}
			objectUri = url.Substring(slash + 1);
			return url.Substring(0, slash);
		}
	}
}

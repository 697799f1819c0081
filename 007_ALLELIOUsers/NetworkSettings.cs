/*
 * Holds the network options as one lazily created instance, loaded from a binary file in the
 * settings directory and saved back by Serialize. After each load the port and timeout are re-read
 * from the application config and both remote passwords are blanked. Fields marked NonSerialized
 * are never written to the file. RemotePassword and RemoteUrl pick the LAN or Internet value
 * according to ConnectRemoteType.
 */
using System;
using System.Configuration;
using System.Collections.Specialized;

namespace Belmebex.GlobalUtil
{
	[Serializable]
	public class NetworkSettings
	{
		private static NetworkSettings _singleInstance;
		private static string _serializePath;

		[NonSerialized]
		private int _portNumberOriginal;
		[NonSerialized]
		private int _timeoutSeconds;
		private int _portNumberLive;

		private bool _postToGameServer;
		private string _localPassword;
		private string _networkAlias;

		private ConnectRemoteType _connectRemoteType;
		[NonSerialized]
		private string _remotePasswordLAN;
		private string _remoteUrlLAN;
		[NonSerialized]
		private string _remotePasswordInternet;
		private string _remoteUrlInternet;

		public int PortNumberOriginal { get { return _portNumberOriginal; } }
		public int PortNumberLive { get { return _portNumberLive; } set { _portNumberLive = value; } }
		public int TimeoutSeconds { get { return _timeoutSeconds; } }
		public bool PostToGameServer { get { return _postToGameServer; } set { _postToGameServer = value; } }
		public string LocalPassword { get { return _localPassword; } set { _localPassword = value; } }
		public string NetworkAlias { get { return _networkAlias; } set { _networkAlias = value; } }

		public ConnectRemoteType ConnectRemoteType { get { return _connectRemoteType; } set { _connectRemoteType = value; } }
		public string RemotePasswordLAN { get { return _remotePasswordLAN; } set { _remotePasswordLAN = value; } }
		public string RemoteUrlLAN { get { return _remoteUrlLAN; } set { _remoteUrlLAN = value; } }
		public string RemotePasswordInternet { get { return _remotePasswordInternet; } set { _remotePasswordInternet = value; } }
		public string RemoteUrlInternet { get { return _remoteUrlInternet; } set { _remoteUrlInternet = value; } }

		public string RemotePassword
		{
			get
			{
				switch (_connectRemoteType)
				{
					case ConnectRemoteType.LAN:
						return _remotePasswordLAN;
					case ConnectRemoteType.Internet:
						return _remotePasswordInternet;
				}
				// Any ConnectRemoteType other than LAN, including values not named in the switch,
				// falls back to the Internet value.
				return _remotePasswordInternet;
			}
		}
		public string RemoteUrl
		{
			get
			{
				switch (_connectRemoteType)
				{
					case ConnectRemoteType.LAN:
						return _remoteUrlLAN;
					case ConnectRemoteType.Internet:
						return _remoteUrlInternet;
				}
				return _remoteUrlInternet;
			}
		}

		public static NetworkSettings GetInstance()
		{
			if (_singleInstance == null)
			{
				// _serializePath is assigned only here, so GetInstance must run before any
				// Serialize call.
				_serializePath = System.IO.Path.Combine(UtilConstants.Dir_MyDocuments_Belmebex_Absolute, UtilConstants.DirectorySettings, "networksettings.bin");
				object si = UtilFile.DeSerializeObject(_serializePath, true);
				// Any result that is not a NetworkSettings, such as null, gives a fresh instance
				// with the constructor defaults.
				if (si is NetworkSettings)
				{
					_singleInstance = (NetworkSettings)si;
				}
				else
				{
					_singleInstance = new NetworkSettings();
				}
				// InitAppSettings also overwrites the saved live port with the configured one, so
				// a PortNumberLive set before Serialize does not survive a reload.
				_singleInstance.InitAppSettings();
				_singleInstance.RemotePasswordLAN = string.Empty;
				_singleInstance.RemotePasswordInternet = string.Empty;
			}
			return _singleInstance;
		}

		private NetworkSettings()
		{
			_postToGameServer = true;
			_localPassword = string.Empty;
			_connectRemoteType = ConnectRemoteType.Internet;
			_remotePasswordLAN = string.Empty;
			_remoteUrlLAN = string.Empty;
			_remotePasswordInternet = string.Empty;
			_remoteUrlInternet = string.Empty;
			_networkAlias = Environment.UserName;
		}

		private void InitAppSettings()
		{
			NameValueCollection appsettings = ConfigurationSettings.AppSettings;
			// Int32.Parse throws when the portnumber or timeout key is absent or is not an
			// integer, so both keys are required.
			_portNumberOriginal = Int32.Parse(appsettings["portnumber"]);
			_portNumberLive = _portNumberOriginal;
			_timeoutSeconds = Int32.Parse(appsettings["timeout"]);
		}

		public NetworkSettings Clone()
		{
			// A shallow copy, but every field is a value, an enum or a string, so changing the
			// copy leaves the single instance unchanged.
			return (NetworkSettings)this.MemberwiseClone();
		}

		public void Serialize()
		{
			UtilFile.SerializeObject(this, _serializePath);
		}
	}
}

/*
 * Keeps a server's client states in an ArrayList guarded by a lock on that list, and raises
 * ClientStateAdded, ClientStateRemoved or Cleared only after the lock is released, so handlers run
 * outside it. The events are not serialized, so a copy sent elsewhere carries the list but no
 * subscribers. Lookups scan in insertion order and return the first match or null.
 * GetAllClientStates hands out a copy of the list.
 */
using System;
using System.Collections;

namespace Belmebex.Server
{
	/// <summary>
	/// The clients of a server. Added and removed client states are the sender of their events.
	/// </summary>
	[Serializable]
	public class ClientStateManager
	{
		[field: NonSerialized]
		public event System.EventHandler Cleared;
		[field: NonSerialized]
		public event System.EventHandler ClientStateAdded;
		[field: NonSerialized]
		public event System.EventHandler ClientStateRemoved;

		private ArrayList _clientStates = new ArrayList();

		public ClientStateManager()
		{
		}

		public void Add(ClientState cs)
		{
			lock (_clientStates)
			{
				_clientStates.Add(cs);
			}
			if (ClientStateAdded != null)
			{
				ClientStateAdded(cs, System.EventArgs.Empty);
			}
		}

		public void Remove(ClientState cs)
		{
			lock (_clientStates)
			{
				// Contains and Remove compare by reference, since ClientState does not override
				// Equals, so a deserialized copy of a state is not found. An absent state returns
				// here without raising ClientStateRemoved.
				if (!_clientStates.Contains(cs))
				{
					return;
				}
				_clientStates.Remove(cs);
			}
			if (ClientStateRemoved != null)
			{
				ClientStateRemoved(cs, System.EventArgs.Empty);
			}
		}

		public void Clear()
		{
			lock (_clientStates)
			{
				_clientStates.Clear();
			}
			if (Cleared != null)
			{
				Cleared(this, System.EventArgs.Empty);
			}
		}

		public ClientState FindByNetworkAlias(string networkAlias)
		{
			lock (_clientStates)
			{
				// Aliases are compared as strings by value; if two states share an alias, the one
				// added first is returned.
				foreach (ClientState cs in _clientStates)
				{
					if (cs.NetworkAlias == networkAlias)
					{
						return cs;
					}
				}
			}
			return null;
		}

		public ArrayList GetAllClientStates()
		{
			lock (_clientStates)
			{
				return new ArrayList(_clientStates);
			}
		}

		public ClientState ClientStateAdmin
		{
			get
			{
				lock (_clientStates)
				{
					foreach (ClientState cs in _clientStates)
					{
						if (cs.IsAdmin)
						{
							return cs;
						}
					}
				}
				return null;
			}
		}
	}
}

using System;
using System.Net;

namespace Belmebex.Client
{
   /// <summary>
   /// The server a client is connected to (its own local server or another program's) and how many calls to it failed
   /// in a row: the first failure makes it disconnected, a call that succeeds again connected.
   /// </summary>
   public class ServerState
   {
      public event System.EventHandler ServerStateDisconnected;
      public event System.EventHandler ServerStateConnected;

      private Belmebex.Server.Server _server;
      private IPEndPoint _physicalAddress;
      private bool _isLocal;
      private int _numberOfFails = 0;

      public ServerState(Belmebex.Server.Server server, IPEndPoint physicalAddress, bool isLocal)
      {
         _server = server;
         _physicalAddress = physicalAddress;
         _isLocal = isLocal;
      }

      public Belmebex.Server.Server Server
      {
         get { return _server; }
      }

      public IPEndPoint PhysicalAddress
      {
         get { return _physicalAddress; }
      }

      public bool IsLocal
      {
         get { return _isLocal; }
      }

      /// <summary>
      /// Events fire only on transitions. 0 to any positive count raises Disconnected, a positive
      /// count back to 0 raises Connected, and 1 to 2 raises nothing. Handlers run synchronously on
      /// the setter's thread.
      /// </summary>
      public int NumberOfFails
      {
         get { return _numberOfFails; }
         set
         {
            int old = _numberOfFails;
            _numberOfFails = value;
            if (old == 0 && value > 0 && ServerStateDisconnected != null)
            {
               ServerStateDisconnected(this, System.EventArgs.Empty);
            }
            else if (old > 0 && value == 0 && ServerStateConnected != null)
            {
               ServerStateConnected(this, System.EventArgs.Empty);
            }
         }
      }
   }
}

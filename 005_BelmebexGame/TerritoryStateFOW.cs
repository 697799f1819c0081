using Belmebex.GlobalUtil;
using System.Runtime.CompilerServices;

#region

using System;
using System.Runtime.Serialization;

#endregion

namespace Belmebex.Game
{
    /// <summary>
    /// Territory state as seen through the fog of war
    /// </summary>
    [Serializable]
    public class TerritoryStateFOW : TerritoryState, IDeserializationCallback
    {
        #region Members

        // Ref to parent
        readonly GameStateVolatileFOW _gsVolFOW;

        // Props
        readonly FOWVisibility _fowVisibility;

        /// <summary>
        /// Status shown for this territory. Under the Light and Dark levels it can differ from the
        /// status reported by _fowVisibility.
        /// </summary>
        FOWStatusType _fowStatusDisplay;
        /// <summary>
        /// While displayed as CurrentlyExplored, this territory adds one visibility to its player's
        /// state and one to its continent's state. int.MinValue means no vote is held.
        /// </summary>
        int _playerVote; // connected to _fowStatusDisplay
        int _contVote;   // connected to _fowStatusDisplay

        // Armies/player are, in fact, properties, just like armies and player
        // But their values can be frozen
        int _armies_Frozen;
        /// <summary>
        /// Snapshot of armies and player, taken when the territory drops from CurrentlyExplored to
        /// PreviouslyExplored.
        /// </summary>
        int _player_Frozen;

        // Local cache's
        [NonSerialized]
        FastArrayList_Int32 _temp_Roads_Connected;
        #endregion

        #region Construction / destruction

        /// <summary>
        /// From another fog state, the frozen values, display status and votes are copied, and the
        /// visibility counter is cloned so both states count independently. Votes are assigned
        /// directly, not through the vote setters, so player and continent visibility is not
        /// incremented again. From a plain state, armies and player are cleared so the real values
        /// stay hidden, and the territory starts NeverExplored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal TerritoryStateFOW(TerritoryState src_terr_state, GameStateVolatileFOW gs_vol_fow)
            : base(src_terr_state, gs_vol_fow)
        {
            _gsVolFOW = gs_vol_fow;
            if (src_terr_state is TerritoryStateFOW)
            {
                // Priv
                var sfow = (TerritoryStateFOW) src_terr_state;
                _armies_Frozen = sfow.Armies_Frozen;
                _player_Frozen = sfow.Player_Frozen;

                // Priv - local copies
                _fowVisibility = sfow.FOWVisibility.Clone();
                // Attached to this copy so that its status changes drive this territory.
                _fowVisibility.FOWVisibilityChangedEvent += _fowVisibility_FOWVisibilityChangedEvent;

                // Pubs
                _fowStatusDisplay = sfow.FOWStatusDisplay;
                _playerVote = sfow._Get__playerVote();
                _contVote = sfow._Get__contVote();
            }
            else
            {
                // Priv
                _armies = 0;
                _player = int.MinValue;
                _armies_Frozen = 0;
                _player_Frozen = int.MinValue;

                // Priv - local copies
                _fowVisibility = new FOWVisibility();
                _fowVisibility.FOWVisibilityChangedEvent += _fowVisibility_FOWVisibilityChangedEvent;

                // Pubs
                _fowStatusDisplay = FOWStatusType.NeverExplored;
                _playerVote = int.MinValue;
                _contVote = int.MinValue;
            }
        }
        #endregion

        #region TBD

        public FOWStatusType FOWStatusDisplay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _fowStatusDisplay; }
        }

        public FOWVisibility FOWVisibility
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _fowVisibility; }
        }

        #region Power

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int _Get__playerVote()
        {
            return _playerVote;
        }

        /// <summary>
        /// Moves the vote: the previous holder loses one visibility and the new holder gains one,
        /// keeping the increments balanced. Setting the same value does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void _Set__playerVote(int value)
        {
            if (_playerVote != value)
            {
                if (_playerVote != int.MinValue)
                {
                    _gsVolFOW.GetPlayerState(_playerVote).DecreaseVisibility();
                }
                _playerVote = value;
                if (_playerVote != int.MinValue)
                {
                    _gsVolFOW.GetPlayerState(_playerVote).IncreaseVisibility();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int _Get__contVote()
        {
            return _contVote;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void _Set__contVote(int value)
        {
            if (_contVote != value)
            {
                if (_contVote != int.MinValue)
                {
                    _gsVolFOW.GetContinentState(_contVote).DecreaseVisibility();
                }
                _contVote = value;
                if (_contVote != int.MinValue)
                {
                    _gsVolFOW.GetContinentState(_contVote).IncreaseVisibility();
                }
            }
        }

        /// <summary>
        /// NeverExplored withdraws both votes; CurrentlyExplored gives them to the current player
        /// and continent. Any other status keeps the votes it had. The notification follows the
        /// vote update and carries the new status.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Set_FOWStatusDisplay(FOWStatusType value)
        {
            // this is a property as well
            if (_fowStatusDisplay != value)
            {
                _fowStatusDisplay = value;
                switch (_fowStatusDisplay)
                {
                    case (FOWStatusType.NeverExplored):
                        _Set__playerVote(int.MinValue);
                        _Set__contVote(int.MinValue);
                        break;
                    case (FOWStatusType.CurrentlyExplored):
                        _Set__playerVote(_player);
                        _Set__contVote(_continent);
                        break;
                }


                _gsVolFOW.OnTerritoryModified(this, (int)TerritoryStateModificationType.FOWStatusDisplay, (int)_fowStatusDisplay);
            }
        }
        #endregion

        #region Armies / player

        public int Armies_Frozen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _armies_Frozen; }
        }

        public int Player_Frozen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _player_Frozen; }
        }
        #endregion

        #region Neighbors

        /// <summary>
        /// AddNeighbor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void AddNeighbor(int neighbor)
        {
            // This code is being called on a GameStateVolatileFowMove, a GameStateFowTemp or a GameStateFowClient

            // This function additionaly Fills the neighbor territory FowState (TerritoryStateFOW) with data 
            // from the actually correct territory (TerritoryState) when this move were to be executed.
            // Necessary when the FOW is unlighted.

            base.AddNeighbor(neighbor);
            // Only a territory owned by the viewpoint lends sight to its neighbors; RemoveNeighbor
            // reverses exactly this.
            if (_player == _gsVolFOW.Viewpoint)
            {
                _gsVolFOW.GetTerritoryState(neighbor).IncreaseVisibility();
            }
        }

        /// <summary>
        /// RemoveNeighbor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void RemoveNeighbor(int neighbor)
        {
            base.RemoveNeighbor(neighbor);
            if (_player == _gsVolFOW.Viewpoint)
            {
                _gsVolFOW.GetTerritoryState(neighbor).DecreaseVisibility();
            }
        }

        /// <summary>
        /// ChangePlayer
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ChangePlayer(int player)
        {
            // This code is being called on a GameStateVolatileFowMove, a GameStateFowTemp or a GameStateFowClient

            // This function additionaly Fills the direct FowState associates with data from the actual state
            // depending on whether they can "see" this change/move or not.

            // People being attacked will be visible to the person on turn.
            if (player == _gsVolFOW.Viewpoint)
            {
                // Sight tied to the argument is withdrawn from the neighbors, the territory and
                // its roads. Sight tied to the current _player is then granted again, so when both
                // are the viewpoint the two passes cancel out.
                for (int i = 0; i < _neighbors.Count; i++)
                {
                    _gsVolFOW.GetTerritoryState(_neighbors[i]).DecreaseVisibility();
                }
                DecreaseVisibility();
                SetConnectingRoadsVisibility(false);
            }

            // The person on turn may be detected and therefor visible to the "person whose turn it will be"
            if (_player == _gsVolFOW.Viewpoint)
            {
                for (int i = 0; i < _neighbors.Count; i++)
                {
                    _gsVolFOW.GetTerritoryState(_neighbors[i]).IncreaseVisibility();
                }
                IncreaseVisibility();
                SetConnectingRoadsVisibility(true);
            }

            // twee soorten directe effecten op player allebei bij currently explored
            if (_fowStatusDisplay == FOWStatusType.CurrentlyExplored)
            {
                // Only the player vote moves, because the continent does not change with the
                // owner.
                _Set__playerVote(_player); // power veranderd
            }
        }


        /// <summary>
        /// Visibility is counted, not set, so each call with true must be matched by exactly one
        /// call with false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ApplyVisibility(bool visible)
        {
            // what this territory of the viewpoint lets it see: its neighbors, itself and its connecting roads
            for (int i = 0; i < _neighbors.Count; i++)
            {
                if (visible)
                    _gsVolFOW.GetTerritoryState(_neighbors[i]).IncreaseVisibility();
                else
                    _gsVolFOW.GetTerritoryState(_neighbors[i]).DecreaseVisibility();
            }
            if (visible)
                IncreaseVisibility();
            else
                DecreaseVisibility();
            SetConnectingRoadsVisibility(visible);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void IncreaseVisibility()
        {
            _fowVisibility.IncreaseVisibility();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DecreaseVisibility()
        {
            _fowVisibility.DecreaseVisibility();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetConnectingRoadsVisibility(bool setVisible)
        {
            // The field is not serialized, so it is also null after deserialization and is rebuilt
            // on first use.
            if (_temp_Roads_Connected == null)
            {
                _temp_Roads_Connected = new FastArrayList_Int32(4, 63, false); // 4 instead of 3 roads: NL_ZEE.030.w_1 has 4 connecting roads
            }
            _gsVol.FillConnectingRoads_FromTerr(_index, null, null, 1, _temp_Roads_Connected); // sea (type 2) not important: gameboards are created with one less sea road!

            if (setVisible)
            {
                for (int i = 0; i < _temp_Roads_Connected.Count; i++)
                {
                    int roadIndex = _temp_Roads_Connected[i];
                    _gsVolFOW.GetRoad(roadIndex).IncreaseVisibility();
                }
            }
            else
            {
                for (int i = 0; i < _temp_Roads_Connected.Count; i++)
                {
                    int roadIndex = _temp_Roads_Connected[i];
                    _gsVolFOW.GetRoad(roadIndex).DecreaseVisibility();
                }
            }
        }
        #endregion

        #region FOWLevel determines what Visiblity + Store means

        /// <summary>
        /// Transitions to NeverExplored or PreviouslyExplored are accepted only from
        /// CurrentlyExplored; anything else throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void _fowVisibility_FOWVisibilityChangedEvent(FOWStatusType newStatus, FOWStatusType oldStatus)
        {
            switch (newStatus)
            {
                case FOWStatusType.NeverExplored:
                    if (oldStatus != FOWStatusType.CurrentlyExplored)
                    {
                        throw new Exception("_fowVisibility_FOWVisibilityChangedEvent error");
                    }
                    Set_FOWStatusDisplay(FOWStatusType.NeverExplored);
                    return;
                case FOWStatusType.PreviouslyExplored:
                    if (oldStatus != FOWStatusType.CurrentlyExplored)
                    {
                        throw new Exception("_fowVisibility_FOWVisibilityChangedEvent error");
                    }
                    // Frozen before the display changes, so Armies_Frozen and Player_Frozen keep
                    // the last seen values. Under Light and Dark the display falls back to
                    // NeverExplored, withdrawing the votes. Under any other level the display
                    // status is left as it was.
                    _armies_Frozen = _armies;
                    _player_Frozen = _player;
                    switch (_gsVolFOW.GameStateConstant.NewGameSettings.FOWSettings.FOWLevel)
                    {
                        case FOWLevelType.Light:
                            Set_FOWStatusDisplay(FOWStatusType.NeverExplored);
                            return;
                        case FOWLevelType.Dark:
                            Set_FOWStatusDisplay(FOWStatusType.NeverExplored);
                            return;
                    }
                    return;
                case FOWStatusType.CurrentlyExplored:
                    Set_FOWStatusDisplay(FOWStatusType.CurrentlyExplored);
                    return;
            }
        }
        #endregion

        #region On Deserialize

        /// <summary>
        /// In case of serialization the OnSet functions must be restored (not seriealizable, sommier)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDeserialization(object sender)
        {
            // Deserialization does not run the constructor, so the handler the constructor
            // attaches is attached here instead.
            _fowVisibility.FOWVisibilityChangedEvent += _fowVisibility_FOWVisibilityChangedEvent;
        }
        #endregion

        #endregion
    }
}

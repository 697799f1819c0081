/*
 * Wraps the per-turn state of PlayerTurnBase for a GameStateVolatile and reports each change back
 * to it. Every internal setter here overrides a base setter and compares the new value with the
 * stored one. It writes the value through the base setter and only then calls
 * On_PlayerTurn_ValueChanged with the field's PlayerTurnParamNames index and the value as an int,
 * so assigning the same value again raises no notification. Booleans are sent as 0 or 1 and the
 * resource type as its enum integer, the same encoding ToArray and the array constructor use.
 * Attack availability is decided by asking each owned territory whether it can attack a neighbor.
 */
using System;
using Belmebex.Map.Roads;
using Belmebex.GlobalUtil;



namespace Belmebex.Game
{
    /// <summary>
    /// Adds change notification on top of PlayerTurnBase; the base keeps the fields and the rules
    /// that read them.
    /// </summary>
    [Serializable]
    public class PlayerTurn : PlayerTurnBase
    {
        #region Constructors and methods

        /// <summary>
        /// The base constructor runs first and calls Reset, which writes the fields directly rather
        /// than through the _Internal setters, so no notification is raised during construction;
        /// _gsVol is still null at that point and is assigned only afterwards.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PlayerTurn(GameStateVolatile game)
            :
            base(game)
        {
            _gsVol = game;
        }

        /// <summary>
        /// Restores a turn from an array in the layout ToArray produces; the base copies each slot
        /// by its PlayerTurnParamNames index without notifying, and the same state object is then
        /// kept here under its derived type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PlayerTurn(int[] playerTurnArray, GameStateVolatile gsVol)
            :
            base(playerTurnArray, gsVol)
        {
            _gsVol = gsVol;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Looks up the description on every read, so it follows later changes of the player index.
        /// </summary>
        public PlayerDescription PlayerDescription
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _gsVol.GetPlayerDescription(_player);
            }
        }

        /// <summary>
        /// Hides the base PlayerState with the GameStateVolatile-typed lookup; code inside
        /// PlayerTurnBase, such as CanHandInCards and MustHandInCards, still binds to the base
        /// property because that property is not virtual.
        /// </summary>
        public PlayerState PlayerState
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _gsVol.GetPlayerState(_player);
            }
        }

        #endregion

        #region Internal properties

        internal override int Player_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _player;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Equal values are skipped so the listener sees only real changes; the base setter
                // runs before the notification, so anything reading this turn from inside the
                // notification already sees the new value.
                if (value != _player)
                {
                    base.Player_Internal = value;
                    this._gsVol.On_PlayerTurn_ValueChanged(this, (int)GameStateVolatile.PlayerTurnParamNames.Player, value);
                }
            }
        }

        internal override bool HasMoved_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hasMoved;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value != _hasMoved)
                {
                    base.HasMoved_Internal = value;
                    // Convert.ToInt32 maps true to 1 and false to 0, which the array constructor
                    // reads back with Convert.ToBoolean.
                    this._gsVol.On_PlayerTurn_ValueChanged(this, (int)GameStateVolatile.PlayerTurnParamNames.HasMoved, Convert.ToInt32(value));
                }
            }
        }

        internal override bool HasAttacked_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hasAttacked;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value != _hasAttacked)
                {
                    base.HasAttacked_Internal = value;
                    this._gsVol.On_PlayerTurn_ValueChanged(this, (int)GameStateVolatile.PlayerTurnParamNames.HasAttacked, Convert.ToInt32(value));
                }
            }
        }

        internal override bool HasReinforced_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hasReinforced;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value != _hasReinforced)
                {
                    base.HasReinforced_Internal = value;
                    this._gsVol.On_PlayerTurn_ValueChanged(this, (int)GameStateVolatile.PlayerTurnParamNames.HasReinforced, Convert.ToInt32(value));
                }
            }
        }

        internal override bool HasHandedInCards_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _hasHandedInCards;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value != _hasHandedInCards)
                {
                    base.HasHandedInCards_Internal = value;
                    this._gsVol.On_PlayerTurn_ValueChanged(this, (int)GameStateVolatile.PlayerTurnParamNames.HasHandedInCards, Convert.ToInt32(value));
                }
            }
        }

        internal override int ArmiesToMove_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _armiesToMove;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value != _armiesToMove)
                {
                    base.ArmiesToMove_Internal = value;
                    // Integer counters are reported unchanged; for example, setting 3 when 5 is
                    // stored writes 3 and reports 3 under the ArmiesToMove index.
                    this._gsVol.On_PlayerTurn_ValueChanged(this, (int)GameStateVolatile.PlayerTurnParamNames.ArmiesToMove, value);
                }
            }
        }

        internal override int ArmiesToAdd_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _armiesToAdd;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value != _armiesToAdd)
                {
                    base.ArmiesToAdd_Internal = value;
                    this._gsVol.On_PlayerTurn_ValueChanged(this, (int)GameStateVolatile.PlayerTurnParamNames.ArmiesToAdd, value);
                }
            }
        }

        internal override int CountTerritoriesConquered_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _countTerritoriesConquered;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value != _countTerritoriesConquered)
                {
                    base.CountTerritoriesConquered_Internal = value;
                    this._gsVol.On_PlayerTurn_ValueChanged(this, (int)GameStateVolatile.PlayerTurnParamNames.CountTerritoriesConquered, value);
                }
            }
        }

        /// <summary>
        /// Unlike the other properties this one is public with an internal setter, and its backing
        /// field is private in the base, so the value is read and written only through
        /// base.RoadActionCountToDo.
        /// </summary>
        public override int RoadActionCountToDo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return base.RoadActionCountToDo;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                if (value != base.RoadActionCountToDo)
                {
                    base.RoadActionCountToDo = value;
                    // The notification uses the ActivationRoadInActionCount index, the same slot
                    // ToArray fills from this count.
                    this._gsVol.On_PlayerTurn_ValueChanged(this, (int)GameStateVolatile.PlayerTurnParamNames.ActivationRoadInActionCount, value);
                }
            }
        }

        public override ResourceType RoadActionTypeToDo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return base.RoadActionTypeToDo;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                if (value != base.RoadActionTypeToDo)
                {
                    base.RoadActionTypeToDo = value;
                    // The enum is reported as its integer value, matching the cast the array
                    // constructor uses to restore it.
                    this._gsVol.On_PlayerTurn_ValueChanged(this, (int)GameStateVolatile.PlayerTurnParamNames.ActivationRoadInActionResourceType, (int)value);
                }
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Supplies the territory test for CanAttack. It fetches the full territory array, walks
        /// the index list of the current player's territories and returns true at the first one
        /// whose CanAttackNeighbor reports true. A player with no territories gets false. Each
        /// entry of the list must be a valid position in allTerritories.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override Boolean CanAttack_Territory()
        {
            TerritoryStateBase[] allTerritories;


            _gsVolBase.GetAllObjects(out allTerritories);
            PlayerStateBase player = _gsVolBase.GetPlayerState(_player);
            FastArrayList_Int32_ReadOnly territories = player.Territories;
            Int32 territoryCount = territories.Count;
            for (Int32 i = 0; i < territoryCount; i++)
            {
                TerritoryStateBase t = allTerritories[territories[i]];
                if (t.CanAttackNeighbor() == true)
                {                    
                    return (true);
                }
            }

            return (false);
        }

        #endregion

        #region Private data

        /// <summary>
        /// The same object the base holds in _gsVolBase, kept with its derived type so
        /// notifications and typed lookups need no cast.
        /// </summary>
        protected GameStateVolatile _gsVol;

        #endregion
    }
}

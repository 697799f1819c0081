/*
 * Holds the state of one player's turn and decides which actions that player may take next. The
 * fields record the player and which of move, attack, reinforce and card hand-in have happened.
 * They also hold the armies still to move and to add, the territories conquered and any pending
 * activation road actions. A turn is built fresh through Reset, or restored from and saved to an
 * int array indexed by PlayerTurnParamNames. The Can methods combine these fields with the game
 * status and the player and territory state read from the shared GameStateVolatileBase. Subclasses
 * supply the attack test, may change the card rule and can hook writes through the internal
 * virtual setters.
 */
using System;
using Belmebex.Map.Roads;
using Belmebex.GlobalUtil;
using PlayerTurnParamNames = Belmebex.Game.GameStateVolatile.PlayerTurnParamNames;



namespace Belmebex.Game
{
    [Serializable]
    public abstract class PlayerTurnBase
    {
        #region Constructors and methods

        /// <summary>
        /// Starts an empty turn; Reset clears every flag and counter but not _player, which stays
        /// at its default of 0 until Player_Internal is set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected PlayerTurnBase(GameStateVolatileBase gsVol)
        {
            _gsVolBase = gsVol;

            Reset();
        }

        /// <summary>
        /// Reads each field from its slot, so the array must reach the highest index used, as the
        /// PlayerTurnParamNames.Num-length array from ToArray does; any non-zero flag slot restores
        /// as true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected PlayerTurnBase(int[] playerTurnArray, GameStateVolatileBase gsVol)
        {
            _gsVolBase = gsVol;
            _player = playerTurnArray[(int)PlayerTurnParamNames.Player];
            _hasMoved = Convert.ToBoolean(playerTurnArray[(int)PlayerTurnParamNames.HasMoved]);
            _hasAttacked = Convert.ToBoolean(playerTurnArray[(int)PlayerTurnParamNames.HasAttacked]);
            _hasReinforced = Convert.ToBoolean(playerTurnArray[(int)PlayerTurnParamNames.HasReinforced]);
            _hasHandedInCards = Convert.ToBoolean(playerTurnArray[(int)PlayerTurnParamNames.HasHandedInCards]);
            _armiesToMove = playerTurnArray[(int)PlayerTurnParamNames.ArmiesToMove];
            _armiesToAdd = playerTurnArray[(int)PlayerTurnParamNames.ArmiesToAdd];
            _countTerritoriesConquered = playerTurnArray[(int)PlayerTurnParamNames.CountTerritoriesConquered];
            _roadActionCountToDo = playerTurnArray[(int)PlayerTurnParamNames.ActivationRoadInActionCount];
            _roadActionTypeToDo = (ResourceType)playerTurnArray[(int)PlayerTurnParamNames.ActivationRoadInActionResourceType];
        }

        /// <summary>
        /// Clears the per-turn progress but keeps the current player; the fields are written
        /// directly, so subclasses that notify from their setters are not informed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Reset()
        {
            _hasMoved = false;
            _hasAttacked = false;
            _hasReinforced = false;
            _hasHandedInCards = false;
            _armiesToMove = 0;
            _armiesToAdd = 0;
            _countTerritoriesConquered = 0;
            _roadActionCountToDo = 0;
            _roadActionTypeToDo = ResourceType.None;
        }

        /// <summary>
        /// Inverse of the array constructor: flags become 0 or 1 and the resource type its enum
        /// integer, so passing the result back to that constructor rebuilds an equal turn.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int[] ToArray()
        {
            Int32[] playerTurn = new Int32[(int)PlayerTurnParamNames.Num];
            playerTurn[(int)PlayerTurnParamNames.Player] = _player;
            playerTurn[(int)PlayerTurnParamNames.HasMoved] = Convert.ToInt32(_hasMoved);
            playerTurn[(int)PlayerTurnParamNames.HasAttacked] = Convert.ToInt32(_hasAttacked);
            playerTurn[(int)PlayerTurnParamNames.HasReinforced] = Convert.ToInt32(_hasReinforced);
            playerTurn[(int)PlayerTurnParamNames.HasHandedInCards] = Convert.ToInt32(_hasHandedInCards);
            playerTurn[(int)PlayerTurnParamNames.ArmiesToMove] = _armiesToMove;
            playerTurn[(int)PlayerTurnParamNames.ArmiesToAdd] = _armiesToAdd;
            playerTurn[(int)PlayerTurnParamNames.CountTerritoriesConquered] = _countTerritoriesConquered;
            playerTurn[(int)PlayerTurnParamNames.ActivationRoadInActionCount] = _roadActionCountToDo;
            playerTurn[(int)PlayerTurnParamNames.ActivationRoadInActionResourceType] = (int)_roadActionTypeToDo;

            return (playerTurn);
        }

        #endregion

        #region CanINormalTurn

        /// <summary>
        /// Reinforcing is allowed only while playing and only as the first action of the turn. Any
        /// move, attack, earlier reinforcement, card hand-in or pending armies to add rules it out;
        /// otherwise the player state decides through CanAddArmies.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean CanReinforce()
        {
            if (_gsVolBase.GameStatus != GameStatusType.Playing)
                return (false);


            if (_hasMoved == true || _hasAttacked == true || _hasReinforced == true || _hasHandedInCards == true || _armiesToAdd > 0)
                return (false);


            return (_gsVolBase.GetPlayerState(_player).CanAddArmies());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean CanAttack()
        {
            if (_gsVolBase.GameStatus != GameStatusType.Playing)
                return (false);

            // A previous attack does not block another one; a move or reinforcement does, and
            // pending road actions, pending armies to add or a full hand must be settled first.
            if (_hasMoved == true || _hasReinforced == true || _roadActionCountToDo > 0 || _armiesToAdd > 0 || MustHandInCards() == true)
                return (false);


            // The remaining question is whether any territory can attack, which each subclass
            // answers.
            return (this.CanAttack_Territory());
        }

        /// <summary>
        /// Beyond the state gates, some owned territory with more than one army must border either
        /// an own territory below ArmiesMaxPerTerritory or a territory whose owner is
        /// Int32.MinValue.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean CanMove()
        {
            TerritoryStateBase[] allTerritories;
            

            if (_gsVolBase.GameStatus != GameStatusType.Playing)
                return (false);

            // A zero ArmiesToMove blocks moving, while an earlier move or attack does not.
            if (_hasReinforced == true || _roadActionCountToDo > 0 || _armiesToMove == 0 || _armiesToAdd > 0 || MustHandInCards() == true)
                return (false);

            _gsVolBase.GetAllObjects(out allTerritories);
            PlayerStateBase player = _gsVolBase.GetPlayerState(_player);
            FastArrayList_Int32_ReadOnly territories = player.Territories;
            Int32 territoryCount = territories.Count;
            Int32 armiesMaxPerTerritory = _gsVolBase.GameStateConstant.RuleProfile.ArmiesMaxPerTerritory;
            for (Int32 i = 0; i < territoryCount; i++)
            {
                TerritoryStateBase t = allTerritories[territories[i]];
                if (t.Armies > 1)
                {
                    FastArrayList_Int32_ReadOnly neighbors = t.Neighbors;
                    Int32 neighborCount = neighbors.Count;
                    for (Int32 n = 0; n < neighborCount; n++)
                    {
                        TerritoryStateBase nS = allTerritories[neighbors[n]];
                        // Example: with ArmiesMaxPerTerritory 10, an own neighbor holding 9 armies
                        // qualifies and one holding 10 does not; a neighbor owned by another
                        // player never qualifies here.
                        if ((nS.Player == _player && nS.Armies < armiesMaxPerTerritory) || nS.Player == Int32.MinValue)
                            return (true);
                    }
                }
            }

            return (false);
        }

        /// <summary>
        /// Handing in cards is blocked after a move or reinforcement and while road actions or
        /// armies to add are pending; an earlier attack or hand-in does not block it, and the card
        /// test itself belongs to the player state.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean CanHandInCards()
        {
            if (_gsVolBase.GameStatus != GameStatusType.Playing)
                return (false);

            if (_hasMoved == true || _hasReinforced == true || _roadActionCountToDo > 0 || _armiesToAdd > 0)
                return (false);

            // this.PlayerState binds to the base property typed PlayerStateBase, which is not
            // virtual, even when a subclass declares its own PlayerState.
            return (this.PlayerState.CanHandInCards());
        }

        /// <summary>
        /// Only the Playing and Placing statuses allow ending the turn, each with its own
        /// conditions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual Boolean CanEndTurn()
        {
            if (_gsVolBase.GameStatus != GameStatusType.Playing && _gsVolBase.GameStatus != GameStatusType.Placing)
                return (false);

            if (_gsVolBase.GameStatus == GameStatusType.Playing)
            {
                // While playing, the turn stays open as long as reinforcing is still possible, so
                // a player who can still add armies must reinforce first; pending road actions,
                // armies to add or a full hand also hold it open.
                if (this.CanReinforce() == true || _roadActionCountToDo > 0 || _armiesToAdd > 0 || this.MustHandInCards() == true)
                    return (false);
            }
            
            if (_gsVolBase.GameStatus == GameStatusType.Placing)
            {
                // While placing, only armies still to add hold the turn open.
                if (this._armiesToAdd > 0)
                    return (false);
            }

            return (true);
        }
        #endregion

        #region Activation road related

        /// <summary>
        /// True while playing whenever any road action is pending, whatever its type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean CanChangeActivationRoad()
        {
            if (_gsVolBase.GameStatus != GameStatusType.Playing)
                return (false);

            return (_roadActionCountToDo > 0);
        }

        /// <summary>
        /// Matches a road type against the pending resource: water-to-water roads need
        /// ActivationSeaBelmebex, territory-to-territory and territory-to-water roads need
        /// ActivationRoad, and any other road type returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean CanChangeActivationRoad(RoadType rt)
        {
            if (_gsVolBase.GameStatus != GameStatusType.Playing)
                return (false);

            if (_roadActionCountToDo == 0)
                return (false);

            switch (rt)
            {
                case RoadType.WaterToWater:
                    return (_roadActionTypeToDo == ResourceType.ActivationSeaBelmebex);

                case RoadType.TerritoryToTerritory:
                case RoadType.TerritoryToWater:
                    return (_roadActionTypeToDo == ResourceType.ActivationRoad);
            }

            return (false);
        }

        /// <summary>
        /// Same gates as the road-type overload, but the given resource type must equal the pending
        /// one exactly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean CanChangeActivationRoad(ResourceType rt)
        {
            if (_gsVolBase.GameStatus != GameStatusType.Playing)
                return (false);

            if (_roadActionCountToDo == 0)
                return (false);


            return (_roadActionTypeToDo == rt);
        }

        #endregion

        #region Public properties

        public Int32 Player
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_player);
            }
        }

        public Boolean HasMoved
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_hasMoved);
            }
        }

        public Boolean HasAttacked
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_hasAttacked);
            }
        }

        public Boolean HasReinforced
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_hasReinforced);
            }
        }

        public Boolean HasHandedInCards
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_hasHandedInCards);
            }
        }

        public Int32 ArmiesToMove
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_armiesToMove);
            }
        }

        public Int32 ArmiesToAdd
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_armiesToAdd);
            }
        }

        public Int32 CountTerritoriesConquered
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_countTerritoriesConquered);
            }
        }

        /// <summary>
        /// Virtual with an internal setter so PlayerTurn can notify on change; the backing field is
        /// private, so derived classes reach it only through this property.
        /// </summary>
        public virtual Int32 RoadActionCountToDo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_roadActionCountToDo);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                _roadActionCountToDo = value;
            }
        }

        public virtual ResourceType RoadActionTypeToDo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_roadActionTypeToDo);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                _roadActionTypeToDo = value;
            }
        }

        /// <summary>
        /// Looks up the player state on each read instead of caching it, so it follows the current
        /// _player.
        /// </summary>
        public PlayerStateBase PlayerState
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _gsVolBase.GetPlayerState(_player);
            }
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// The internal setters store the value without any check; PlayerTurn overrides them to
        /// compare and notify, so writes that go straight to the fields raise no notification.
        /// </summary>
        internal virtual Int32 Player_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_player);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _player = value;
            }
        }

        internal virtual Boolean HasMoved_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_hasMoved);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hasMoved = value;
            }
        }

        internal virtual Boolean HasAttacked_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_hasAttacked);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hasAttacked = value;
            }
        }

        internal virtual Boolean HasReinforced_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_hasReinforced);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hasReinforced = value;
            }
        }

        internal virtual Boolean HasHandedInCards_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_hasHandedInCards);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _hasHandedInCards = value;
            }
        }

        internal virtual Int32 ArmiesToMove_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_armiesToMove);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _armiesToMove = value;
            }
        }

        internal virtual Int32 ArmiesToAdd_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_armiesToAdd);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _armiesToAdd = value;
            }
        }

        internal virtual Int32 CountTerritoriesConquered_Internal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (_countTerritoriesConquered);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _countTerritoriesConquered = value;
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Each subclass says here whether the current player has an owned territory able to
        /// attack; CanAttack calls it only after its state gates pass.
        /// </summary>
        protected abstract Boolean CanAttack_Territory();

        /// <summary>
        /// A hand at or above CardsMax forces a hand-in: with CardsMax 5, holding 5 cards returns
        /// true and 4 returns false. CanAttack, CanMove and CanEndTurn all refuse while this is
        /// true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual Boolean MustHandInCards()
        {
            return (this.PlayerState.Cards.CardsCount >= _gsVolBase.GameStateConstant.RuleProfile.CardsMax);
        }

        #endregion

        #region Private data

        /// <summary>
        /// The shared game state every check reads; subclasses keep the same object again under
        /// their derived types.
        /// </summary>
        protected GameStateVolatileBase _gsVolBase;

        /// <summary>
        /// Index of the player whose turn this is, used for every player state lookup and compared
        /// with territory owners.
        /// </summary>
        protected Int32 _player;
        protected Boolean _hasMoved;
        protected Boolean _hasAttacked;
        protected Boolean _hasReinforced;
        protected Boolean _hasHandedInCards;
        protected Int32 _armiesToMove;
        protected Int32 _armiesToAdd;
        protected Int32 _countTerritoriesConquered;
        /// <summary>
        /// Count and type of pending activation road actions; they are private, so writes go
        /// through the virtual properties.
        /// </summary>
        private Int32 _roadActionCountToDo;
        private ResourceType _roadActionTypeToDo;
        #endregion
    }
}

/*
 * Holds the authoritative game and everything done to it. The NewGameSettings constructor builds
 * the state objects, precomputes road losses between all territory pairs, picks a random first
 * player and deals the territories as one move. Create_Move builds moves: IsMoveAllowed checks
 * them, then the base _Package methods assemble them in _moveNewTemp. ExecuteMove runs each move
 * and repeats it on every per-player fog of war view, while _movesHistory with _lastMove gives
 * take back and forward. ExecuteStateChange is the entry for network and replay changes, and every
 * state object reports its changes through RaiseModified, which stays silent while
 * _guiEventsDisabled is set.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using Belmebex.GlobalUtil;
using Belmebex.Game.Util;

namespace Belmebex.Game
{
    /// <summary>
    /// The real game state (authoritative, GUI, network, save game): built from the new-game settings, executes moves
    /// (history, take back/forward, fog of war views) and tells the GUI about every change.
    /// </summary>
    [Serializable]
    public class GameStateVolatile : GameStateVolatileBase
    {
        #region Nested types

        /// <summary>
        /// Num comes after the last name, so its value is the number of names; Player is also
        /// passed as the modification type when ChangeTurn switches the turn.
        /// </summary>
        public enum PlayerTurnParamNames
        {
            Player,
            HasMoved,
            HasAttacked,
            HasReinforced,
            HasHandedInCards,
            ArmiesToMove,
            ArmiesToAdd,
            CountTerritoriesConquered,
            ActivationRoadInActionCount,
            ActivationRoadInActionResourceType,
            Num
        }

        /// <summary>
        /// modificationType is an int from the enum that fits obj (player, territory, road,
        /// continent, turn or the state itself); modificationValue means whatever the raising
        /// method passes: a new value, an old value, a count or 0/1.
        /// </summary>
        public delegate void EventHandlerGSVolObjModifiedIntValue(object obj, int modificationType, int modificationValue);
        public delegate void EventHandlerGotoMove(int newLastMove, bool enableGUIMoveEvents);
        public delegate void EventHandlerMoveExecuted(Move move, MoveDirectionType md);

        /// <summary>
        /// The events are not serialized, so a loaded or received state has no subscribers until
        /// they are added again.
        /// </summary>
        [field: NonSerialized]
        public event EventHandlerGSVolObjModifiedIntValue GSVolObjModifiedIntValue;
        [field: NonSerialized]
        public event EventHandlerGotoMove GotoMoveStarted;
        [field: NonSerialized]
        public event EventHandlerGotoMove GotoMoveEnded;
        [field: NonSerialized]
        public event EventHandlerMoveExecuted MoveExecutionStarted;
        [field: NonSerialized]
        public event EventHandlerMoveExecuted MoveExecutionEnded;

        #endregion

        #region Fields

        protected PlayerDescription[] _playerDescriptions;
        /// <summary>
        /// Entries after _lastMove are moves that were taken back and can be taken forward; a new
        /// move drops them.
        /// </summary>
        protected FastArrayList<Move> _movesHistory;
        protected int _lastMove;
        protected bool _started;
        protected bool _replay;
        /// <summary>
        /// Holds one view per player, or null when the game has no fog of war; each view runs the
        /// same moves as this state.
        /// </summary>
        protected GameStateVolatileFOW[] _gssFOW;
        /// <summary>
        /// Points to this state for itself; a view copied in the copy constructor has it set to the
        /// copy that owns it.
        /// </summary>
        protected GameStateVolatile _gsReal;
        /// <summary>
        /// Not serialized: OnDeserialized makes a new generator.
        /// </summary>
        [NonSerialized]
        protected Random _random;
        /// <summary>
        /// Compared with each PlayerDescription.ApplicationID to find the players this program
        /// runs.
        /// </summary>
        protected Guid _applicationID;
        /// <summary>
        /// Not serialized, so it is false again after loading.
        /// </summary>
        [NonSerialized]
        protected bool _guiEventsDisabled;

        #endregion

        #region Constructors

        /// <summary>
        /// A new game: map, rule profile, fog of war, battle type, players and seed from the settings; territories dealt,
        /// armies to place, status Placing.
        /// </summary>
        public GameStateVolatile(NewGameSettings settings)
        {
            Belmebex.Map.Map map = settings.Map;
            // The game gets its own clone of the named profile, not the shared instance in
            // RuleProfiles.
            _gsConstBase = new GameStateConstantBase(map, ((RuleProfile)RuleProfiles.GetInstance().Profiles[settings.RuleProfile]).Clone(), settings);
            _gsReal = this;
            // Every random draw of the game (first player, shuffle, cards, random battles and
            // roads) comes from this seeded generator, so the same seed and the same calls give
            // the same game.
            _random = new Random(settings.Seed);

            ArrayList entries = settings.GetCurrentPlayerEntriesProfile();
            _playerDescriptions = new PlayerDescription[entries.Count];
            for (int i = 0; i < entries.Count; i++)
            {
                PlayerEntry entry = (PlayerEntry)entries[i];
                // Names must stay distinct, because ModifyPlayerDescription finds the entry to
                // replace by name.
                _playerDescriptions[i] = new PlayerDescription("Player " + (i + 1), entry.PlayerType, entry.PersonalityAI);
                _playerDescriptions[i].Color = entry.Color;
            }

            _territories = new TerritoryStateBase[map.Territories.Length];
            _continents = new ContinentStateBase[map.Continents.Length];
            _players = new PlayerStateBase[entries.Count];
            _roads = new RoadBase[map.Roads.Length];
            _temp_Terr_Roads_Activated = new FastArrayList_Int32[_territories.Length];
            for (int i = 0; i < _territories.Length; i++)
            {
                _temp_Terr_Roads_Activated[i] = new FastArrayList_Int32(5, false);
            }

            for (int i = 0; i < _territories.Length; i++)
            {
                _territories[i] = new TerritoryState(i, this);
            }
            for (int i = 0; i < _continents.Length; i++)
            {
                _continents[i] = new ContinentState(i, this);
                // Math.Round rounds halves to even: 3 armies at emphasis 0.5 gives 1.5 → 2, and 5
                // armies gives 2.5 → 2.
                _continents[i].Armies = (int)Math.Round(map.Continents[i].Armies * _gsConstBase.RuleProfile.ReinforceContinentEmphasis);
            }
            for (int i = 0; i < _players.Length; i++)
            {
                _players[i] = new PlayerState(i, this);
            }
            for (int i = 0; i < _roads.Length; i++)
            {
                _roads[i] = new Road(map.Roads[i], this);
            }

            // Needs the territory and road arrays filled above.
            CalcRoadDistances();

            _playerFirst = _random.Next(_players.Length);
            _turnCount = 0;
            _gameStatus = GameStatusType.Placing;
            // Multiplies before dividing, and the integer division drops the remainder: 3 per
            // territory, 42 territories and 4 players give 126 / 4 = 31.
            _placingArmiesToAdd = _gsConstBase.RuleProfile.ArmiesInitialPerTerritory * _territories.Length / _players.Length;
            _movesHistory = new FastArrayList<Move>(true);
            _lastMove = -1;
            _playerTurn = new PlayerTurn(this);
            _playerTurn.Player_Internal = _playerFirst;

            // The views exist before the deal so that the deal's ExecuteMove tells each of them
            // who owns what.
            if (IsFOWGame)
            {
                _gssFOW = new GameStateVolatileFOW[_players.Length];
                for (int i = 0; i < _players.Length; i++)
                {
                    _gssFOW[i] = new GameStateVolatileFOW(this, i);
                }
            }

            DealTerritories(settings.VerdeelTerritoriesType);

            // Each dealt territory already holds 1 army, so that many are taken off. Continuing
            // the example, the first player gets 11 of the 42 territories in an even deal, so 31 -
            // 11 = 20 remain to place.
            _playerTurn.ArmiesToAdd_Internal = _placingArmiesToAdd - _players[_playerFirst].Territories.Count;
            if (_gssFOW != null)
            {
                for (int i = 0; i < _gssFOW.Length; i++)
                {
                    _gssFOW[i].PlayerTurn.ArmiesToAdd_Internal = _playerTurn.ArmiesToAdd;
                }
            }
        }

        /// <summary>
        /// Copy (GUI copy, AI source).
        /// </summary>
        public GameStateVolatile(GameStateVolatile z)
            : base(z)
        {
            _gsReal = this;
            // The generator object is shared, not copied, so draws made through the copy also
            // advance the source's sequence.
            _random = z._random;
            _applicationID = z._applicationID;
            // This is a shallow array copy: the descriptions themselves are shared, but replacing
            // an entry, as ModifyPlayerDescription does, affects this copy only.
            _playerDescriptions = (PlayerDescription[])z._playerDescriptions.Clone();
            // A new list holding the same Move objects, so taking moves back or forward here
            // leaves the source's history and LastMove alone.
            _movesHistory = new FastArrayList<Move>(true);
            for (int i = 0; i < z._movesHistory.Count; i++)
            {
                _movesHistory.Add(z._movesHistory[i]);
            }
            _lastMove = z._lastMove;
            _started = z._started;
            _replay = z._replay;

            _territories = new TerritoryStateBase[z.TerritoriesCount];
            _continents = new ContinentStateBase[z.ContinentsCount];
            _players = new PlayerStateBase[z.PlayersCount];
            _roads = new RoadBase[z.RoadsCount];

            // When this object is a GameStateVolatileFOW, the arrays are only sized here; no state
            // objects, turn or views are made for it.
            if (!(this is GameStateVolatileFOW))
            {
                for (int i = 0; i < _players.Length; i++)
                {
                    _players[i] = new PlayerState(z.GetPlayerState(i), this);
                }
                for (int i = 0; i < _continents.Length; i++)
                {
                    _continents[i] = new ContinentState(z.GetContinentState(i), this);
                }
                for (int i = 0; i < _roads.Length; i++)
                {
                    _roads[i] = new Road(z.GetRoad(i), this);
                }
                for (int i = 0; i < _territories.Length; i++)
                {
                    _territories[i] = new TerritoryState(z.GetTerritoryState(i), this);
                }
                _playerTurn = new PlayerTurn(z.PlayerTurn.ToArray(), this);

                // The views are copied too and pointed at this copy, so this copy's ExecuteMove
                // drives them.
                if (z._gssFOW != null)
                {
                    _gssFOW = new GameStateVolatileFOW[z._gssFOW.Length];
                    for (int i = 0; i < _gssFOW.Length; i++)
                    {
                        _gssFOW[i] = new GameStateVolatileFOW(z._gssFOW[i]);
                        _gssFOW[i]._gsReal = this;
                    }
                }
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Reseeded from the game's seed plus the index of the last move: seed 100 at LastMove
            // 41 gives Random(141). The draws that follow differ from those the game would have
            // made had it not been saved.
            _random = new Random(_gsConstBase.NewGameSettings.Seed + _lastMove);
        }

        #endregion

        #region Setup

        private void CalcRoadDistances()
        {
            int count = _territories.Length;
            // Builds four count × count tables: armies lost and roads used for each pair, once
            // from the lists filled without a road list and once (_Best) from every road.
            _terr_SourceDest_ArmiesLost = new int[count, count];
            _terr_SourceDest_RoadsUsed = new int[count, count][];
            _terr_SourceDest_ArmiesLost_Best = new int[count, count];
            _terr_SourceDest_RoadsUsed_Best = new int[count, count][];

            int[] allRoads = new int[_roads.Length];
            for (int i = 0; i < allRoads.Length; i++)
            {
                allRoads[i] = i;
            }

            FastArrayList_Int32[] roadsActivated = new FastArrayList_Int32[count];
            FastArrayList_Int32[] roadsAll = new FastArrayList_Int32[count];
            for (int i = 0; i < count; i++)
            {
                roadsActivated[i] = new FastArrayList_Int32(5, false);
                FillConnectingRoads_FromTerr(i, null, null, 0, roadsActivated[i]);
                roadsAll[i] = new FastArrayList_Int32(5, false);
                FillConnectingRoads_FromTerr(i, allRoads, null, 0, roadsAll[i]);
            }

            for (int i = 0; i < count; i++)
            {
                // A territory to itself gets Int32.MaxValue armies lost and no road list.
                _terr_SourceDest_ArmiesLost[i, i] = Int32.MaxValue;
                _terr_SourceDest_ArmiesLost_Best[i, i] = Int32.MaxValue;
                // Only pairs with j > i are calculated, then written both ways, so each table is
                // symmetric; 42 territories take 861 pairs, each calculated twice.
                for (int j = i + 1; j < count; j++)
                {
                    int[] roads;
                    int armiesLost = Calc_ArmiesLost_BestFirst(i, j, roadsActivated[i], roadsActivated[j], out roads);
                    _terr_SourceDest_ArmiesLost[i, j] = _terr_SourceDest_ArmiesLost[j, i] = armiesLost;
                    _terr_SourceDest_RoadsUsed[i, j] = _terr_SourceDest_RoadsUsed[j, i] = roads;

                    armiesLost = Calc_ArmiesLost_BestFirst(i, j, roadsAll[i], roadsAll[j], out roads);
                    _terr_SourceDest_ArmiesLost_Best[i, j] = _terr_SourceDest_ArmiesLost_Best[j, i] = armiesLost;
                    _terr_SourceDest_RoadsUsed_Best[i, j] = _terr_SourceDest_RoadsUsed_Best[j, i] = roads;
                }
            }
        }

        /// <summary>
        /// Deals all territories (1 army each) in turn, through OccupyTerritory atoms so that the fog of war views learn
        /// the owners. VeryEasy/Easy give human players a larger share, Hard/VeryHard a smaller one.
        /// </summary>
        private void DealTerritories(VerdeelTerritoriesType type)
        {
            // Human players get this weight in the deal; every other player gets 1.
            float humanShare = 1f;
            switch (type)
            {
                case VerdeelTerritoriesType.VeryEasy: humanShare = 1.5f; break;
                case VerdeelTerritoriesType.Easy: humanShare = 1.25f; break;
                case VerdeelTerritoriesType.Hard: humanShare = 0.8f; break;
                case VerdeelTerritoriesType.VeryHard: humanShare = 0.6f; break;
            }

            int[] order = new int[_territories.Length];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            // Fisher–Yates shuffle of the territory order, using the game's generator.
            for (int i = order.Length - 1; i > 0; i--)
            {
                int j = _random.Next(i + 1);
                int tmp = order[i]; order[i] = order[j]; order[j] = tmp;
            }

            int[] dealt = new int[_players.Length];
            // The _Package calls build onto _moveNewTemp, as the Create_Move_ methods show by
            // returning it, so the whole deal is collected in this one move.
            Move deal = new Move();
            _moveNewTemp = deal;
            for (int i = 0; i < order.Length; i++)
            {
                // A placeholder: with at least one player, the first comparison against
                // Single.MaxValue replaces it.
                int player = Int32.MinValue;
                float lowest = Single.MaxValue;
                for (int k = 0; k < _players.Length; k++)
                {
                    // Players are tried in turn order from _playerFirst, and only a strictly lower
                    // dealt/share wins, so ties go to the earliest. Example with a human first and
                    // an AI at VeryEasy (1.5), values given as human vs AI: human (0 vs 0), AI
                    // (0.67 vs 0), human (0.67 vs 1), AI (1.33 vs 1), human (1.33 vs 2), human (2
                    // vs 2). The counts tend to 3 : 2.
                    int p = (_playerFirst + k) % _players.Length;
                    float share = _playerDescriptions[p].PlayerType == PlayerType.Human ? humanShare : 1f;
                    if (dealt[p] / share < lowest)
                    {
                        lowest = dealt[p] / share;
                        player = p;
                    }
                }
                dealt[player]++;
                OccupyTerritory_Package(order[i], 0, Int32.MinValue, 1, player, true);
            }
            // Runs through ExecuteMove, not ExecuteMoveHistory, so the deal reaches the views but
            // is not added to MovesHistory: LastMove stays -1, and taking back stops after the
            // deal.
            ExecuteMove(deal, MoveDirectionType.New);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hides the base member and adds a setter for the same field.
        /// </summary>
        public new GameStateConstantBase GameStateConstant
        {
            get { return _gsConstBase; }
            set { _gsConstBase = value; }
        }

        public new PlayerTurn PlayerTurn
        {
            get { return (PlayerTurn)_playerTurn; }
        }

        public override bool IsFOWGame
        {
            get { return _gsConstBase.IsFOWGame; }
        }

        public Guid ApplicationID
        {
            get { return _applicationID; }
            set { _applicationID = value; }
        }

        public bool Started
        {
            get { return _started; }
            set { _started = value; }
        }

        public bool Replay
        {
            get { return _replay; }
        }

        public bool IsNetworkGame
        {
            // Builds a new list on every read.
            get { return PlayersOfType(PlayerType.Network, PlayerType.Network).Count > 0; }
        }

        public bool PlayersAreInitialized
        {
            get { return _playerDescriptions != null; }
        }

        public FastArrayList_Int32_ReadOnly LocalPlayersAI
        {
            get { return LocalPlayersOfType(PlayerType.AI); }
        }

        public FastArrayList_Int32_ReadOnly LocalPlayersHuman
        {
            get { return LocalPlayersOfType(PlayerType.Human); }
        }

        public FastArrayList_Int32_ReadOnly PlayersHuman
        {
            // Network players count as human here.
            get { return PlayersOfType(PlayerType.Human, PlayerType.Network); }
        }

        public GameStateVolatileFOW[] GSSFOW
        {
            get { return _gssFOW; }
        }

        public GameStateVolatile GSReal
        {
            get { return _gsReal; }
        }

        /// <summary>
        /// Index in MovesHistory of the last executed move (-1 = none).
        /// </summary>
        public int LastMove
        {
            get { return _lastMove; }
        }

        public FastArrayList<Move> MovesHistory
        {
            get { return _movesHistory; }
        }

        /// <summary>
        /// The players of this program (whose ApplicationID is this state's): of the type, and network players it has taken.
        /// </summary>
        private FastArrayList_Int32 LocalPlayersOfType(PlayerType type)
        {
            FastArrayList_Int32 players = new FastArrayList_Int32(_playerDescriptions.Length, false);
            for (int i = 0; i < _playerDescriptions.Length; i++)
            {
                PlayerDescription pd = _playerDescriptions[i];
                // A player must carry this program's ApplicationID; asking for Human also returns
                // Network players whose description carries it.
                if (pd.ApplicationID == _applicationID && (pd.PlayerType == type || (type == PlayerType.Human && pd.PlayerType == PlayerType.Network && pd.ApplicationID != Guid.Empty)))
                    players.Add(i);
            }
            return players;
        }

        private FastArrayList_Int32 PlayersOfType(PlayerType type1, PlayerType type2)
        {
            // Passing the same type twice asks for that one type.
            FastArrayList_Int32 players = new FastArrayList_Int32(_playerDescriptions.Length, false);
            for (int i = 0; i < _playerDescriptions.Length; i++)
            {
                if (_playerDescriptions[i].PlayerType == type1 || _playerDescriptions[i].PlayerType == type2)
                    players.Add(i);
            }
            return players;
        }

        #endregion

        #region Typed getters

        public new TerritoryState GetTerritoryState(int index)
        {
            // These getters hide the base ones with typed versions; the cast throws when the entry
            // is of another class.
            return (TerritoryState)_territories[index];
        }

        public new PlayerState GetPlayerState(int index)
        {
            return (PlayerState)_players[index];
        }

        public new ContinentState GetContinentState(int index)
        {
            return (ContinentState)_continents[index];
        }

        public new Road GetRoad(int index)
        {
            return (Road)_roads[index];
        }

        public PlayerDescription GetPlayerDescription(int player)
        {
            return _playerDescriptions[player];
        }

        #endregion

        #region Overrides of the base

        protected override CardType GetNewCard()
        {
            // Exact card picking always gives a joker.
            if (_gsConstBase.CardPickingType == BattleType.Exact)
                return CardType.Joker;
            // r lies in [0, 1). Below ChanceAtJoker it is a joker; above that, each band
            // ChanceAtNonJoker wide is the next card type counting from 0. Example with 0.1 and
            // 0.3: r = 0.05 is a joker, 0.55 gives 0.45 / 0.3 = 1.5 → type 1, and 0.95 gives 2.83
            // → type 2.
            double r = _random.NextDouble();
            if (r < _gsConstBase.RuleProfile.ChanceAtJoker)
                return CardType.Joker;
            int nonJoker = (int)((r - _gsConstBase.RuleProfile.ChanceAtJoker) / _gsConstBase.RuleProfile.ChanceAtNonJoker);
            // When the chances add up to less than 1, the quotient can pass Engineer, so it is
            // clamped there.
            if (nonJoker > (int)CardType.Engineer)
                nonJoker = (int)CardType.Engineer;
            return (CardType)nonJoker;
        }

        protected override MoveBase GetMoveNewTemp()
        {
            // Returns a fresh Move on every call.
            return new Move();
        }

        protected override PlayerTurnBase Create_PlayerTurn()
        {
            return new PlayerTurn(this);
        }

        protected override PlayerTurnBase Create_PlayerTurn(int[] parameters)
        {
            return new PlayerTurn(parameters, this);
        }

        protected override void ChangeTurn(int[] pt)
        {
            base.ChangeTurn(pt);
            // The GUI hears of the new player only after the base has switched the turn.
            On_PlayerTurn_ValueChanged((PlayerTurn)_playerTurn, (int)PlayerTurnParamNames.Player, _playerTurn.Player);
        }

        #endregion

        #region Battle and road

        /// <summary>
        /// Outcome of an attack with armies from source on dest: armies arriving after the road, attackers left after
        /// the battle, armies left on the road, defenders left. Random or exact as the game's road and battle types say.
        /// </summary>
        public void AttackCalculation_Road_Battle(int source, int armies, out int armiesArriving, out int attackersLeft, int dest, out int roadLeft, out int defendersLeft)
        {
            // Uses the table built from the lists filled without a road list, not the _Best one.
            int armiesLost = _terr_SourceDest_ArmiesLost[source, dest];
            if (_gsConstBase.RoadType == BattleType.Random)
                BattleCalculation.RoadCalculation_Random(armies, out armiesArriving, armiesLost, out roadLeft, _random);
            else
                BattleCalculation.RoadCalculation_Exact(armies, out armiesArriving, armiesLost, out roadLeft);

            // When nothing arrives there is no battle: no attackers are left and the defenders
            // stay as they were.
            attackersLeft = 0;
            defendersLeft = _territories[dest].Armies;
            if (armiesArriving > 0)
            {
                if (_gsConstBase.BattleType == BattleType.Random)
                    BattleCalculation.BattleCalculation_Random(armiesArriving, out attackersLeft, _territories[dest].Armies, out defendersLeft, _random);
                else
                    BattleCalculation.BattleCalculation_Exact(armiesArriving, out attackersLeft, _territories[dest].Armies, out defendersLeft);
            }
        }

        /// <summary>
        /// Armies arriving at dest when moving armies from source along the road, and armies left on the road.
        /// </summary>
        public void MoveCalculation_Road(int source, int armies, out int armiesArriving, int dest, out int roadLeft)
        {
            int armiesLost = _terr_SourceDest_ArmiesLost[source, dest];
            if (_gsConstBase.RoadType == BattleType.Random)
                BattleCalculation.RoadCalculation_Random(armies, out armiesArriving, armiesLost, out roadLeft, _random);
            else
                BattleCalculation.RoadCalculation_Exact(armies, out armiesArriving, armiesLost, out roadLeft);
        }

        #endregion

        #region Create moves

        /// <summary>
        /// A move of the given type from its parameters (as MoveAI.ParametersOriginal holds them); when it is not
        /// allowed, the FunctionResult that says why.
        /// </summary>
        public object Create_Move(MoveType type, FastArrayList_Int32_NoBitIndex_ReadOnly parameters)
        {
            // Returns either a Move or the failing FunctionResult, so callers must test the type
            // of the result.
            FunctionResult allowed = IsMoveAllowed(type, parameters);
            if (!allowed.Succes)
                return allowed;
            switch (type)
            {
                case MoveType.AddArmies:
                    return Create_Move_AddArmies(parameters[0], parameters[1]);
                case MoveType.AttackFailure:
                case MoveType.AttackSucces:
                    {
                        int armiesArriving, attackersLeft, roadLeft, defendersLeft;
                        // The attack is calculated here, with random draws for the random types.
                        // The outcome alone picks failure or success, whichever of the two types
                        // was asked for. The parameters are source, dest and armies.
                        AttackCalculation_Road_Battle(parameters[0], parameters[2], out armiesArriving, out attackersLeft, parameters[1], out roadLeft, out defendersLeft);
                        if (defendersLeft > 0)
                            return Create_Move_Attack_Failure(parameters[0], parameters[1], parameters[2], armiesArriving, defendersLeft);
                        return Create_Move_Attack_Succes(parameters[0], parameters[1], parameters[2], armiesArriving, attackersLeft);
                    }
                case MoveType.Move:
                    // The parameters are source, dest, armies moved and armies arriving.
                    return Create_Move_Move(parameters[0], parameters[1], parameters[2], parameters[3]);
                case MoveType.Reinforce:
                    return Create_Move_Reinforce();
                case MoveType.HandInCards:
                    return Create_Move_HandInCards(CardCollectionResourceFrom(parameters));
                case MoveType.EndTurn:
                    return Create_Move_EndTurn();
                case MoveType.ChangeActivationRoad:
                    return Create_Move_ChangeActivationRoad(parameters[0]);
            }
            // Reached for any other move type.
            return new FunctionResult(false);
        }

        public Move Create_Move_AddArmies(int territory, int armies)
        {
            AddArmies_Package(territory, armies);
            return (Move)_moveNewTemp;
        }

        public Move Create_Move_Attack_Failure(int terrAttack, int terrDefend, int armiesAttack, int armiesArriving, int defendersLeft)
        {
            Attack_Failure_Package(terrAttack, terrDefend, armiesAttack, armiesArriving, defendersLeft);
            return (Move)_moveNewTemp;
        }

        public Move Create_Move_Attack_Succes(int terrAttack, int terrDefend, int armiesAttack, int armiesArriving, int attackersLeft)
        {
            Attack_Succes_Package(terrAttack, terrDefend, armiesAttack, armiesArriving, attackersLeft);
            return (Move)_moveNewTemp;
        }

        public Move Create_Move_Move(int terrSource, int terrDest, int armiesMove, int armiesArriving)
        {
            Move_Package(terrSource, terrDest, armiesMove, armiesArriving);
            return (Move)_moveNewTemp;
        }

        public Move Create_Move_Reinforce()
        {
            Reinforce_Package();
            return (Move)_moveNewTemp;
        }

        public Move Create_Move_HandInCards(CardCollectionResource cards)
        {
            HandInCards_Package(cards);
            return (Move)_moveNewTemp;
        }

        public Move Create_Move_EndTurn()
        {
            EndTurn_Package();
            return (Move)_moveNewTemp;
        }

        public Move Create_Move_ChangeActivationRoad(int road)
        {
            ChangeActivationRoad_Package(road);
            return (Move)_moveNewTemp;
        }

        public static CardCollectionResource CardCollectionResourceFrom(FastArrayList_Int32_NoBitIndex_ReadOnly parameters)
        {
            // The last two entries are not cards: the next-to-last is passed as the constructor's
            // second argument and the last is the resource type. Example: [0, 0, 1, 6, 2] gives
            // cards [0, 0, 1] with 6 and resource type 2. The copy reads the list's backing Array
            // from index 0.
            int[] cards = new int[parameters.Count - 2];
            Array.Copy(parameters.Array, 0, cards, 0, cards.Length);
            return new CardCollectionResource(cards, parameters[parameters.Count - 2], (ResourceType)parameters[parameters.Count - 1]);
        }

        /// <summary>
        /// Whether a move with these parameters may be made now (the rules of GameStateVolatileBase).
        /// </summary>
        private FunctionResult IsMoveAllowed(MoveType type, FastArrayList_Int32_NoBitIndex_ReadOnly p)
        {
            // Once the game has ended, no move is allowed.
            if (_gameStatus == GameStatusType.Ended)
                return new FunctionResult(false);
            switch (type)
            {
                case MoveType.AddArmies:
                    return IsAddArmiesAllowed(p[0], p[1]);
                case MoveType.AttackFailure:
                    if (!_playerTurn.CanAttack())
                        return new FunctionResult(false);
                    // The five-value form, which carries the outcome, is checked as such; the
                    // shorter form from Create_Move only checks that source may attack dest.
                    if (p.Count == 5)
                        return IsAttack_FailureAllowed(p[0], p[1], p[2], p[3], p[4]);
                    return IsAttackAllowed(p[0], p[1]);
                case MoveType.AttackSucces:
                    if (!_playerTurn.CanAttack())
                        return new FunctionResult(false);
                    if (p.Count == 5)
                        return IsAttack_SuccesAllowed(p[0], p[1], p[2], p[3], p[4]);
                    return IsAttackAllowed(p[0], p[1]);
                case MoveType.Move:
                    if (!_playerTurn.CanMove())
                        return new FunctionResult(false);
                    return IsMoveArmiesAllowed(p[0], p[1], p[2], p[3]);
                case MoveType.Reinforce:
                    return new FunctionResult(_playerTurn.CanReinforce());
                case MoveType.HandInCards:
                    if (!_playerTurn.CanHandInCards())
                        return new FunctionResult(false);
                    // The player's cards must contain the set built from the parameters.
                    return new FunctionResult(_playerTurn.PlayerState.Cards.Contains(CardCollectionResourceFrom(p)));
                case MoveType.EndTurn:
                    return new FunctionResult(_playerTurn.CanEndTurn());
                case MoveType.ChangeActivationRoad:
                    return IsChangeActivationRoadAllowed(p[0]);
            }
            return new FunctionResult(false);
        }

        #endregion

        #region Execute

        public bool CanExecuteMove(Move move, MoveDirectionType direction)
        {
            switch (direction)
            {
                case MoveDirectionType.New:
                    // A new move is checked against the rules with its original parameters; a
                    // history step only needs a move to exist in that direction.
                    return IsMoveAllowed(move.Type, move.ParametersOriginal).Succes;
                case MoveDirectionType.TakeForward:
                    return _lastMove + 1 < _movesHistory.Count;
                case MoveDirectionType.TakeBack:
                    return _lastMove >= 0;
            }
            return false;
        }

        /// <summary>
        /// Executes the move on this state and on the fog of war views; the GUI hears of it.
        /// </summary>
        public override void ExecuteMove(MoveBase move, MoveDirectionType direction)
        {
            // Both events are skipped while GUI events are off, as during a GotoMove without GUI
            // move events.
            if (!_guiEventsDisabled && MoveExecutionStarted != null)
                MoveExecutionStarted((Move)move, direction);

            base.ExecuteMove(move, direction);
            if (_gssFOW != null)
            {
                for (int i = 0; i < _gssFOW.Length; i++)
                {
                    // Each view runs the same move object in the same direction, after this state
                    // has run it.
                    _gssFOW[i].ExecuteMove(move, direction);
                }
            }

            if (!_guiEventsDisabled && MoveExecutionEnded != null)
                MoveExecutionEnded((Move)move, direction);
        }

        /// <summary>
        /// Executes a move of the history: New (drops the moves after LastMove), TakeForward or TakeBack.
        /// </summary>
        private void ExecuteMoveHistory(Move move, MoveDirectionType direction)
        {
            switch (direction)
            {
                case MoveDirectionType.New:
                    // Example: with 10 moves and LastMove 6, moves 7 to 9 are dropped, then the
                    // new move becomes entry 7 and LastMove becomes 7.
                    while (_movesHistory.Count > _lastMove + 1)
                    {
                        _movesHistory.RemoveAt(_movesHistory.Count - 1, false, false);
                    }
                    // The move is executed before it is added to the history.
                    ExecuteMove(move, direction);
                    _movesHistory.Add(move);
                    _lastMove++;
                    break;
                case MoveDirectionType.TakeForward:
                    // The move argument is ignored in both history directions and the stored move
                    // is used instead, which lets GotoMove pass null.
                    ExecuteMove(_movesHistory[_lastMove + 1], direction);
                    _lastMove++;
                    break;
                case MoveDirectionType.TakeBack:
                    // Taking back runs the move at LastMove in the TakeBack direction, then moves
                    // LastMove one earlier.
                    ExecuteMove(_movesHistory[_lastMove], direction);
                    _lastMove--;
                    break;
            }
        }

        /// <summary>
        /// Takes moves back or forward until LastMove is newLastMove.
        /// </summary>
        public void GotoMove(int newLastMove, bool enableGUIMoveEvents)
        {
            // The started and ended events are raised whether or not GUI events are enabled.
            if (GotoMoveStarted != null)
                GotoMoveStarted(newLastMove, enableGUIMoveEvents);
            // The previous setting is restored afterwards, so a GotoMove inside a silenced run
            // keeps it silenced.
            bool disabled = _guiEventsDisabled;
            _guiEventsDisabled = !enableGUIMoveEvents;
            // Both loops stop at the ends of the history, so a target below -1 stops at -1 and one
            // past the end stops at the last move. Example: going from LastMove 5 to 2 takes back
            // moves 5, 4 and 3.
            while (_lastMove > newLastMove && _lastMove >= 0)
            {
                ExecuteMoveHistory(null, MoveDirectionType.TakeBack);
            }
            while (_lastMove < newLastMove && _lastMove + 1 < _movesHistory.Count)
            {
                ExecuteMoveHistory(null, MoveDirectionType.TakeForward);
            }
            _guiEventsDisabled = disabled;
            if (GotoMoveEnded != null)
                GotoMoveEnded(newLastMove, enableGUIMoveEvents);
        }

        /// <summary>
        /// Applies a state change (network, replay, history); false when it does not belong to this game or is not allowed.
        /// </summary>
        public bool ExecuteStateChange(StateChange sc)
        {
            // Changes from another game (another UniqueID) are refused before anything else.
            if (sc.UniqueIDGSConst != _gsConstBase.UniqueID)
                return false;
            switch (sc.Type)
            {
                case StateChangeType.ExecuteMove:
                    {
                        StateChangeExecuteMove scem = (StateChangeExecuteMove)sc;
                        if (!CanExecuteMove(scem.Move, scem.MoveDirection))
                            return false;
                        ExecuteMoveHistory(scem.Move, scem.MoveDirection);
                        return true;
                    }
                case StateChangeType.GotoMove:
                    {
                        StateChangeGotoMove scgm = (StateChangeGotoMove)sc;
                        // Valid targets run from -1 (before every move) to the last history index.
                        if (scgm.NewLastMove < -1 || scgm.NewLastMove >= _movesHistory.Count)
                            return false;
                        GotoMove(scgm.NewLastMove, scgm.EnableGUIMoveEvents);
                        return true;
                    }
                case StateChangeType.ModifyPlayerDescription:
                    {
                        PlayerDescription pd = ((StateChangeModifyPlayerDescription)sc).PlayerDescription;
                        for (int i = 0; i < _playerDescriptions.Length; i++)
                        {
                            // The description is matched by name and replaced whole; one whose
                            // name matches none is refused, so this change cannot rename a player.
                            if (_playerDescriptions[i].Name == pd.Name)
                            {
                                _playerDescriptions[i] = pd;
                                RaiseModified(this, (int)GameStateVolatileModificationType.PlayerDescription, i);
                                return true;
                            }
                        }
                        return false;
                    }
                case StateChangeType.StartNetworkGame:
                case StateChangeType.ResumeGame:
                    // Starting a network game and resuming a game both only set Started and tell
                    // the GUI.
                    _started = true;
                    RaiseModified(this, (int)GameStateVolatileModificationType.Started, 1);
                    return true;
                case StateChangeType.ReplayGame:
                    _replay = true;
                    // A replay rewinds to before the first move, without GUI move events.
                    GotoMove(-1, false);
                    return true;
            }
            return false;
        }

        #endregion

        #region Notifications from the state objects

        protected void RaiseModified(object obj, int modificationType, int modificationValue)
        {
            // Every state-object notification below ends up here, so turning GUI events off
            // silences them all.
            if (!_guiEventsDisabled && GSVolObjModifiedIntValue != null)
                GSVolObjModifiedIntValue(obj, modificationType, modificationValue);
        }

        internal void LogEvent(PlayerState playerState, PlayerStateModificationType type, int value)
        {
            RaiseModified(playerState, (int)type, value);
        }

        internal void LogEvent(PlayerState playerState, PlayerStateModificationType type, int[] values)
        {
            // Only the number of values is passed on.
            RaiseModified(playerState, (int)type, values.Length);
        }

        internal void RaiseEventTerritoryStateChanged(TerritoryState territoryState, int field, int oldValue)
        {
            RaiseModified(territoryState, field, oldValue);
        }

        internal void NotifyChanged(Road road, RoadModificationType type, bool value)
        {
            // Passes true as 1 and false as 0.
            RaiseModified(road, (int)type, Convert.ToInt32(value));
        }

        internal void NotifyChanged(Road road, RoadModificationType type, FastArrayList_Point ges)
        {
            // A null list reports 0.
            RaiseModified(road, (int)type, ges == null ? 0 : ges.Count);
        }

        internal void NotifyChangedInt(Road road, RoadModificationType type, int value)
        {
            RaiseModified(road, (int)type, value);
        }

        internal void OnContinentPropertyValueChanged(ContinentState continentState, ContinentStateModificationType type, int value)
        {
            RaiseModified(continentState, (int)type, value);
        }

        internal void On_PlayerTurn_ValueChanged(PlayerTurn playerTurn, int type, int value)
        {
            RaiseModified(playerTurn, type, value);
        }

        #endregion
    }
}

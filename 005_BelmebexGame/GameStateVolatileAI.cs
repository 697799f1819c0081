/*
 * Holds an AI-side copy of the volatile game state, built from a GameStateVolatile, and builds
 * moves from compact parameter lists. The constructor and CopyDataFrom both take the source's last
 * move index and slice out the moves made since the most recent EndTurn. Except in the
 * GameStateVolatileAIFOW subclass, they also wrap every player, territory, continent and road in
 * its AI state object. Create_Move stores the caller's MoveAI as the shared temp move and
 * dispatches on the move type to a builder. The special end-turn and attack builders record each
 * change as a forward call (true) paired with its inverse call (false). ExecuteMove keeps
 * _moveStack in step with moves applied and taken back, then hands off to the base class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.Game.Influence.Attack;

namespace Belmebex.Game
{
	/// <summary>
	/// Keeps the base class's arrays but fills them with AI subtypes. The typed getters below cast
	/// entries back, so anything stored in those arrays must be of the AI type or derive from it,
	/// or the cast throws InvalidCastException.
	/// </summary>
	public class GameStateVolatileAI : GameStateVolatileBase
	{
		#region Indexers

		#region Instances

		/// <summary>
		/// Typed view of the constant state. The same object is also assigned to the base field
		/// _gsConstBase, so both views always refer to one instance. CopyDataFrom refreshes this
		/// object in place rather than replacing it.
		/// </summary>
		protected GameStateConstantAI _gsConstAI;

		/// <summary>
		/// Moves executed on this state, oldest first. ExecuteMove pushes on every direction except
		/// TakeBack, where it pops the last entry instead. CopyDataFrom empties the list.
		/// </summary>
		private List<MoveBase> _moveStack;

		/// <summary>
		/// Index into the source's MovesHistory. The moves-this-turn slice ends at this index,
		/// inclusive.
		/// </summary>
		private Int32 _lastMove;

		/// <summary>
		/// Moves after the most recent EndTurn, up to and including _lastMove. The array is empty
		/// when the move at _lastMove is itself an EndTurn.
		/// </summary>
		protected MoveBase[] _movesHistoryThisTurn;

		/// <summary>
		/// Scratch tally of how many territories one special attack took from each player, indexed
		/// by player number and sized to the player count. It is zeroed at the start of each
		/// special attack and in CopyDataFrom.
		/// </summary>
		protected Int32[] _terrPerPlayerConquered_AttackSpecial;

		/// <summary>
		/// Scratch list of every territory that one special-success attack occupies. It is passed
		/// to CalcVictoriousPlayer to test for a win, and cleared before each use and in
		/// CopyDataFrom.
		/// </summary>
		protected FastArrayList_Int32 _terrConquered_AttackSpecial;

		#endregion Instances

		#endregion Indexers

		#region Constructors

		/// <summary>
		/// Order matters here. The constant state, scratch buffers and element arrays are created
		/// first, and the arrays are sized from the source's counts. The turn slice is computed
		/// next, and the per-element AI wrappers come last, because each wrapper receives this. For
		/// the FOW subclass the four arrays are allocated but left holding nulls, and the player
		/// turn is not built here.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public GameStateVolatileAI(GameStateVolatile z)
			: base(z)
		{
			#region Initialize

			this._movesHistoryThisTurn = null;
			this._moveStack = new List<MoveBase>();

			#endregion Initialize

			#region CadetreeInit

			this._gsConstAI = new GameStateConstantAI(z.GameStateConstant);
			// The base class reads the constant state through _gsConstBase, so it must point at
			// the same AI constant object.
			this._gsConstBase = this._gsConstAI;
			#endregion CadetreeInit

			#region Instances

			this._lastMove = z.LastMove;

			// One counter per player index, so the tally can be indexed directly by a territory's
			// Player value.
			this._terrPerPlayerConquered_AttackSpecial = new Int32[z.PlayersCount];

			this._terrConquered_AttackSpecial = new FastArrayList_Int32(true);

			#endregion Instances

			#region CadetreeInit

			#region Instances

			this._players = new PlayerStateBase[z.PlayersCount];

			this._territories = new TerritoryStateBase[z.TerritoriesCount];

			this._continents = new ContinentStateBase[z.ContinentsCount];

			this._roads = new RoadBase[z.RoadsCount];

			#endregion Instances

			#region After player/.../road-states are created

			#region MovesThisTurn

			FastArrayList<Move> historyZ = z.MovesHistory;
			// The start index defaults to one past _lastMove. If the move at _lastMove is EndTurn,
			// the loop breaks at once and the slice is empty. If no EndTurn is found, start ends
			// at 0 and the slice is the whole history. With _lastMove = -1 the loop never runs,
			// start is 0, and the length comes out as 0.
			Int32 start = this._lastMove + 1;
			for (Int32 i = this._lastMove; i >= 0; i--)
			{
				MoveBase move = historyZ[i];
				if (move.Type == MoveType.EndTurn)
				{
					break;
				}
				start = i;
			}

			// The length is _lastMove - start + 1. For example, with _lastMove = 5 and an EndTurn
			// at index 3, the scan sets start to 5 and then 4, and breaks at 3. That gives an
			// array of 2 holding history[4] and history[5].
			this._movesHistoryThisTurn = new MoveBase[this._lastMove - start + 1];
			int c = 0;
			for (int i = start; i <= this._lastMove; i++)
			{
				this._movesHistoryThisTurn[c] = historyZ[i];
				c++;
			}

			#endregion MovesThisTurn

			#endregion After player/.../road-states are created

			// The FOW subclass builds its own element states, so the typed wrappers are created
			// only for this exact class.
			if (!(this is GameStateVolatileAIFOW))
			{
				#region After player/territory/continent-states are created

				// The turn is rebuilt from an array snapshot of the source turn, so this state
				// does not share the source's turn object.
				this._playerTurn = new PlayerTurnAI(z.PlayerTurn.ToArray(), this);

				// Each wrapper is built from the source element at the same index, so index i here
				// always mirrors index i in z.
				Int32 l = this._players.Length;
				for (Int32 i = 0; i < l; i++)
				{
					this._players[i] = new PlayerStateAI(z.GetPlayerState(i), this);
				}

				l = this._territories.Length;
				for (Int32 i = 0; i < l; i++)
				{
					this._territories[i] = new TerritoryStateAI(z.GetTerritoryState(i), this);
				}

				l = this._continents.Length;
				for (Int32 i = 0; i < l; i++)
				{
					this._continents[i] = new ContinentStateAI(z.GetContinentState(i), this);
				}

				l = this._roads.Length;
				for (Int32 i = 0; i < l; i++)
				{
					this._roads[i] = new RoadAI(z.GetRoad(i), this);
				}

				#endregion After player/territory/continent-states are created
			}

			#endregion CadetreeInit
		}

		#endregion Constructors

		#region Properties

		#region IsFOWGame

		/// <summary>
		/// Read from the constant state, which CopyDataFrom keeps current.
		/// </summary>
		public override Boolean IsFOWGame
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				return this._gsConstAI.IsFOWGame;
			}
		}

		#endregion IsFOWGame

		#region LastMove

		/// <summary>
		/// Last move in MovesHistory.
		/// </summary>
		public Int32 LastMove
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				return this._lastMove;
			}
		}

		#endregion LastMove

		#region CadetreeInit

		#region GameStateConstant

		/// <summary>
		/// Typed access to the same object the base class holds as _gsConstBase.
		/// </summary>
		public GameStateConstantAI GameStateConstant
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				return this._gsConstAI;
			}
		}


		#endregion GameStateConstant

		#region PlayerTurn

		/// <summary>
		/// The cast holds while _playerTurn comes from this class's own code paths: the
		/// constructor, CopyDataFrom, Create_PlayerTurn and the ChangeTurn arrays all produce
		/// PlayerTurnAI.
		/// </summary>
		public PlayerTurnAI PlayerTurn
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				return (PlayerTurnAI) this._playerTurn;
			}
		}

		#endregion PlayerTurn

		#region MovesHistoryThisTurn

		/// <summary>
		/// Returns the live array, not a copy. CopyDataFrom replaces it with a new array, so
		/// callers holding the old reference keep the old slice.
		/// </summary>
		public MoveBase[] MovesHistoryThisTurn
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				return this._movesHistoryThisTurn;
			}
		}

		#endregion MovesHistoryThisTurn

		#region MoveStack

		/// <summary>
		/// Returns the live list, so callers see later pushes and pops from ExecuteMove.
		/// </summary>
		public List<MoveBase> MoveStack
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				return this._moveStack;
			}
		}

		#endregion MoveStack

		#endregion CadetreeInit

		#endregion Properties

		#region Methods

		#region CadetreeInit

		#region CopyDataFrom

		/// <summary>
		/// Refreshes this state in place from a GameStateVolatile. A source of any other
		/// GameStateVolatileBase type makes the cast throw. The existing wrappers are reused
		/// through their own CopyDataFrom, so the source must have the same element counts as the
		/// state this object was built from. The player turn is rebuilt as a new PlayerTurnAI
		/// rather than copied. The scratch buffers are reset, and the move stack is emptied last,
		/// because the moves it held were applied to the previous contents.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public override void CopyDataFrom(GameStateVolatileBase z)
		{
			base.CopyDataFrom(z);

			GameStateVolatile zv = (GameStateVolatile)z;

			this._gsConstAI.CopyDataFrom(zv.GameStateConstant);
			this._gsConstBase = this._gsConstAI;

			this._lastMove = zv.LastMove;

			Array.Clear(this._terrPerPlayerConquered_AttackSpecial, 0, this._terrPerPlayerConquered_AttackSpecial.Length);
			this._terrConquered_AttackSpecial.Clear();

			#region MovesThisTurn

			// Same backward scan as the constructor: the slice runs from just after the latest
			// EndTurn through _lastMove.
			FastArrayList<Move> historyZ = zv.MovesHistory;
			Int32 start = this._lastMove + 1;
			for (Int32 i = this._lastMove; i >= 0; i--)
			{
				MoveBase move = historyZ[i];
				if (move.Type == MoveType.EndTurn)
				{
					break;
				}
				start = i;
			}

			this._movesHistoryThisTurn = new MoveBase[this._lastMove - start + 1];
			int c = 0;
			for (int i = start; i <= this._lastMove; i++)
			{
				this._movesHistoryThisTurn[c] = historyZ[i];
				c++;
			}

			#endregion MovesThisTurn

			// The FOW subclass refreshes its own element states.
			if (!(this is GameStateVolatileAIFOW))
			{
				this._playerTurn = new PlayerTurnAI(zv.PlayerTurn.ToArray(), this);

				// Copies into the existing wrappers by index. This relies on the arrays having
				// been sized from a source with the same counts.
				Int32 l = this._players.Length;
				for (Int32 i = 0; i < l; i++)
				{
					this._players[i].CopyDataFrom(zv.GetPlayerState(i));
				}

				l = this._territories.Length;
				for (Int32 i = 0; i < l; i++)
				{
					this._territories[i].CopyDataFrom(zv.GetTerritoryState(i));
				}

				l = this._continents.Length;
				for (Int32 i = 0; i < l; i++)
				{
					this._continents[i].CopyDataFrom(zv.GetContinentState(i));
				}

				l = this._roads.Length;
				for (Int32 i = 0; i < l; i++)
				{
					this._roads[i].CopyDataFrom(zv.GetRoad(i));
				}
			}

			this._moveStack.Clear();
		}

		#endregion CopyDataFrom

		#region Create_Key_Move Methods

		/// <summary>
		/// Appends the tag value 10, followed by the unit definition, to the next move atom chosen
		/// by key_bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Key_ModifyTerritory_Road_NeutralIndex(Int32[] unit_definition, Boolean key_bool)
		{
			FastArrayList_Int32_NoBitIndex key = this.GetNextMoveAtom(key_bool);
			key.Add((Int32) 10);
			key.Add(unit_definition);
		}

		/// <summary>
		/// Same as the helper above, but the tag value is 11.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Key_ModifyTerritory_Road_NeutralIndexDuplicate(Int32[] unit_definition, Boolean key_bool)
		{
			FastArrayList_Int32_NoBitIndex key = this.GetNextMoveAtom(key_bool);
			key.Add((Int32) 11);
			key.Add(unit_definition);
		}

		/// <summary>
		/// Appends the tag value 9 and the street count together to the next move atom chosen by
		/// key_bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Key_ModifyTerritory_Road_AttackAllowances(Int32 streets, Boolean key_bool)
		{
			FastArrayList_Int32_NoBitIndex key = this.GetNextMoveAtom(key_bool);
			key.Add((Int32) 9, streets);
		}

		#endregion Create_Key_Move Methods

		#region Temps

		/// <summary>
		/// Decides which card the special builders deal out. Exact card picking yields Joker, and
		/// any other picking type yields Joker_Virtueel.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected override CardType GetNewCard()
		{
			if (this._gsConstAI.CardPickingType == BattleType.Exact)
			{
				return CardType.Joker;
			}
			else
			{
				return CardType.Joker_Virtueel;
			}
		}

		/// <summary>
		/// Returns the shared temp move stamped with the player whose turn it is. The same object
		/// is returned on every call, so each call overwrites Player on it.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected override MoveBase GetMoveNewTemp()
		{
			return this.GetMoveNewTemp(this._playerTurn.Player);
		}

		/// <summary>
		/// The cast requires _moveNewTemp to be a MoveAI. Create_Move guarantees this by storing
		/// the caller's MoveAI there before any builder runs.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected MoveBase GetMoveNewTemp(Int32 player)
		{
			((MoveAI) this._moveNewTemp).Player = player;
			return this._moveNewTemp;
		}

		#endregion Temps

		#region Create

		/// <summary>
		/// Factory the base class uses, so that turns created there are PlayerTurnAI and the
		/// PlayerTurn cast stays valid.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected override PlayerTurnBase Create_PlayerTurn()
		{
			return new PlayerTurnAI(this);
		}

		/// <summary>
		/// Array-based factory counterpart. ChangeTurn_Package snapshots produced by ToArray can be
		/// turned back into a PlayerTurnAI.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected override PlayerTurnBase Create_PlayerTurn(Int32[] arr)
		{
			return new PlayerTurnAI(arr, this);
		}

		#endregion Create

		#region Get

		/// <summary>
		/// Typed accessor. It throws on an out-of-range index, or if the entry is not a
		/// TerritoryStateAI.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public TerritoryStateAI GetTerritoryState(Int32 index)
		{
			return (TerritoryStateAI) this._territories[index];
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public PlayerStateAI GetPlayerState(Int32 index)
		{
			return (PlayerStateAI) this._players[index];
		}


		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ContinentStateAI GetContinentState(Int32 index)
		{
			return (ContinentStateAI) this._continents[index];
		}


		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public RoadAI GetRoad(Int32 index)
		{
			return (RoadAI) this._roads[index];
		}


		/// <summary>
		/// Resolves a road attack in two phases. The road phase, random or exact as isRoadRandom
		/// selects, takes the street count and the stored casualty figure for this source and
		/// destination. It yields armies_attacking_lost and armies_attacking_left. That
		/// armies_attacking_lost value is then passed as the attacking count into the battle phase
		/// against the destination's current armies. The battle phase, random or exact as
		/// isBattleRandom selects, yields the defender's losses and remaining armies.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void AttackCalculation_Road_Battle(
			Int32 source, Int32 streets
			, out Int32 armies_attacking_lost, out Int32 armies_defending_lost
			, Int32 dest, out Int32 armies_attacking_left, out Int32 armies_defending_left
			, Boolean isRoadRandom, Boolean isBattleRandom
			, Single decreaseProbabilityRoad, Single decreaseProbabilityBattle, Int32 maxRolls
		) {
			TerritoryStateAI tSD = this.GetTerritoryState(dest);
			// Per source and destination figure, taken from the base class's table and passed into
			// the road calculation.
			Int32 armiesLost_NeutralDuplicate = this._terr_SourceDest_ArmiesLost[source, dest];

			armies_attacking_lost = 0;
			armies_defending_lost = 0;
			// Preset so that, when the battle phase is skipped, the defender is reported as
			// keeping all its current armies and losing none.
			armies_defending_left = tSD.Armies;

			if (isRoadRandom) {
				Belmebex.Game.Util.BattleCalculation.RoadCalculation_Random_AI(
					streets, decreaseProbabilityRoad, maxRolls
					, out armies_attacking_lost, armiesLost_NeutralDuplicate, out armies_attacking_left
				);
			}
			else {
				Belmebex.Game.Util.BattleCalculation.RoadCalculation_Exact(
					streets
					, out armies_attacking_lost, armiesLost_NeutralDuplicate, out armies_attacking_left
				);
			}

			// The battle runs only when the road phase produced a positive count. With 0, the
			// outputs stay at 0 defending lost and tSD.Armies defending left.
			if (armies_attacking_lost > 0) {
				if (isBattleRandom) {
					Belmebex.Game.Util.BattleCalculation.BattleCalculation_Random_AI(
						armies_attacking_lost, decreaseProbabilityBattle, maxRolls
						, out armies_defending_lost, tSD.Armies, out armies_defending_left
					);
				}
				else {
					Belmebex.Game.Util.BattleCalculation.BattleCalculation_Exact(
						armies_attacking_lost
						, out armies_defending_lost, tSD.Armies, out armies_defending_left
					);
				}
			}
		}

		/// <summary>
		/// Road phase only, for moving armies along a road without a battle. key_bool picks the
		/// random calculation when true and the exact one otherwise. tSD is fetched but not used in
		/// the calculation itself.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void MoveCalculation_Road(
			Int32 source, Int32 streets
			, out Int32 armies_attacking_lost
			, Int32 dest, out Int32 armies_attacking_left
			, Boolean key_bool, Single decreaseProbabilityRoad, Int32 maxRolls
		) {
			TerritoryStateAI tSD = this.GetTerritoryState(dest);
			Int32 armiesLost_NeutralDuplicate = this._terr_SourceDest_ArmiesLost[source, dest];

			armies_attacking_lost = 0;
			armies_attacking_left = 0;
			if (key_bool) {
				Belmebex.Game.Util.BattleCalculation.RoadCalculation_Random_AI(
					streets, decreaseProbabilityRoad, maxRolls
					, out armies_attacking_lost, armiesLost_NeutralDuplicate, out armies_attacking_left
				);
			}
			else {
				Belmebex.Game.Util.BattleCalculation.RoadCalculation_Exact(
					streets
					, out armies_attacking_lost, armiesLost_NeutralDuplicate, out armies_attacking_left
				);
			}
		}

		#endregion Get

		#region Create_Move Methods

		/// <summary>
		/// Builds a move into the caller's MoveAI. It first stores the MoveAI as the shared temp
		/// move and stamps the given hash code on it. It then reads the type's parameters by
		/// position and calls the matching builder. The combined AttackFailure|AttackSucces value
		/// and any unlisted type leave the move untouched apart from the hash.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void Create_Move(MoveType type, FastArrayList_Int32_NoBitIndex_ReadOnly parameters, MoveAI move, Int32 move_hash_code) {
			this._moveNewTemp = move;
			this._moveNewTemp._hashCode = move_hash_code;

			switch (type) {
				case MoveType.AddArmies:
					Create_Move_AddArmies(parameters[0], parameters[1]);
					break;
				case MoveType.AttackFailure:
					Create_Move_AttackFailure(parameters[0], parameters[1], parameters[2], parameters[3], parameters[4]);
					break;
				case MoveType.AttackSucces:
					Create_Move_AttackSucces(parameters[0], parameters[1], parameters[2], parameters[3], parameters[4]);
					break;
				case MoveType.AttackFailure | MoveType.AttackSucces:
					break;
				case MoveType.Move:
					Create_Move_Move(parameters[0], parameters[1], parameters[2], parameters[3]);
					break;
				case MoveType.Reinforce:
					Create_Move_Reinforce();
					break;
				case MoveType.HandInCards:
					// For HandInCards, the last two parameters are the resource count and the
					// resource type, and everything before them is card indices. For example, with
					// 5 parameters, indices 0 to 2 are cards, index 3 is the count and index 4 is
					// the type.
					Int32[] indices = new Int32[parameters.Count - 2];
					Array.Copy(parameters.Array, 0, indices, 0, indices.Length);
					CardCollectionResource ccr = CardCollectionResource.CreateOrGetFromCache(indices, parameters[parameters.Count - 2], (ResourceType) parameters[parameters.Count - 1]);
					Create_Move_HandInCards(ccr);
					// The collection comes from a cache and is handed back straight after use, so
					// the builder must not keep a reference to it.
					ccr.ReturnToCache();
					break;
				case MoveType.EndTurn:
					Create_Move_EndTurn();
					break;
				case MoveType.ChangeActivationRoad:
					Create_Move_ChangeActivationRoad(parameters[0]);
					break;
				case MoveType.EndTurnSpecial:
					Create_Move_EndTurnSpecial(parameters[0], (EndTurnSpecialType) parameters[1], parameters[2], parameters[3], (GameStatusType) parameters[4]);
					break;
				case MoveType.AttackFailureSpecial:
					// Parameter 5 encodes key_bool: 0 gives false, and any non-zero value gives
					// true.
					Create_Move_AttackFailureSpecial(parameters[0], parameters[1], parameters[2], parameters[3], parameters[4], Convert.ToBoolean(parameters[5]));
					break;
				case MoveType.AttackSuccesSpecial:
					Create_Move_AttackSuccesSpecial(parameters[0], parameters[1], parameters[2], parameters[3], parameters[4], Convert.ToBoolean(parameters[5]));
					break;
				default:
					break;
			}
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_Move(Int32 source, Int32 dest, Int32 streets, Int32 armies_to_move) {
			this.Move_Package(source, dest, streets, armies_to_move);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_Reinforce() {
			this.Reinforce_Package();
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_AddArmies(Int32 territory, Int32 armies) {
			this.AddArmies_Package(territory, armies);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_ChangeActivationRoad(Int32 road) {
			this.ChangeActivationRoad_Package(road);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_HandInCards(CardCollectionResource card_collection) {
			this.HandInCards_Package(card_collection);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_EndTurn() {
			this.EndTurn_Package();
		}

		/// <summary>
		/// Builds a synthetic end-of-turn move that sets up the named player's next turn. The flags
		/// in endTurnSpecialType choose which army sources and card hand-ins are applied. In the
		/// Playing status, every army source is clamped to the remaining potential, so the new turn
		/// never gets more to add than CalcArmiesToAddPotential allows. Each state change is
		/// recorded as a forward call paired with its inverse, and the original parameters are
		/// stored for replay.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_EndTurnSpecial(Int32 player, EndTurnSpecialType endTurnSpecialType, Int32 armies, Int32 countTerritoriesConquered, GameStatusType gameStatus) {
			Boolean addArmiesToMove = (endTurnSpecialType & EndTurnSpecialType.AddArmiesToMove) == EndTurnSpecialType.AddArmiesToMove;
			Boolean addArmiesToAddContinents = (endTurnSpecialType & EndTurnSpecialType.AddArmiesToAddCont) == EndTurnSpecialType.AddArmiesToAddCont;
			Boolean addArmiesToReinforce = (endTurnSpecialType & EndTurnSpecialType.AddArmiesToAddReinforce) == EndTurnSpecialType.AddArmiesToAddReinforce;
			Boolean hic_MaxResCount = (endTurnSpecialType & EndTurnSpecialType.HIC_MaxResCount) == EndTurnSpecialType.HIC_MaxResCount;
			Boolean hic_ArmiesToAdd = (endTurnSpecialType & EndTurnSpecialType.HIC_ArmiesToAdd) == EndTurnSpecialType.HIC_ArmiesToAdd;
			Boolean hic_ActivationRoad = (endTurnSpecialType & EndTurnSpecialType.HIC_ActivationRoad) == EndTurnSpecialType.HIC_ActivationRoad;
			Boolean hic_ActivationSeaBelmebex = (endTurnSpecialType & EndTurnSpecialType.HIC_ActivationSeaBelmebex) == EndTurnSpecialType.HIC_ActivationSeaBelmebex;

			// These checks enforce four rules. Reinforce and HIC_ArmiesToAdd cannot both be set.
			// An explicit army count must be 0 whenever any computed army source is flagged.
			// Armies can never be negative. Any breach throws a plain Exception.
			if (addArmiesToReinforce && hic_ArmiesToAdd) {
				throw new Exception("Create_Move_EndTurnSpecial error");
			}
			if ((addArmiesToReinforce || addArmiesToAddContinents || hic_ArmiesToAdd) && armies > 0) {
				throw new Exception("Create_Move_EndTurnSpecial error");
			}
			if (armies < 0) {
				throw new Exception("Create_Move_EndTurnSpecial error");
			}

			this._moveNewTemp = this.GetMoveNewTemp();

			// The status change is recorded only when the target status differs. The matching undo
			// further down uses the same test.
			if (this._gameStatus != gameStatus) {
				this.ChangeGameStatus_Package(gameStatus, true);
			}

			// Starts from a fresh turn, so only the fields set below carry values into the new
			// turn.
			PlayerTurnAI pt_new = new PlayerTurnAI(this);

			pt_new.Player_Internal = player;

			// AddArmiesToMove gives 0 while placing and the start-of-turn amount while playing.
			// For any other status, the field keeps its fresh default.
			if (addArmiesToMove) {
				switch (gameStatus) {
					case GameStatusType.Placing:
						pt_new.ArmiesToMove_Internal = 0;
						break;
					case GameStatusType.Playing:
						pt_new.ArmiesToMove_Internal = this.CalcArmiesToMove_StartTurn(player);
						break;
				}
			}

			Int32 newArmies;
			// While placing, armies to add are the placing total minus the armies already on the
			// player's territories. For example, a placing total of 40 with 33 armies on the board
			// gives 7.
			if (gameStatus == GameStatusType.Placing) {
				pt_new.ArmiesToMove_Internal = 0;
				Int32 countArmiesOnTerritories = 0;
				FastArrayList_Int32_ReadOnly fl = this._players[player].Territories;
				Int32[] array = fl.Array;
				Int32 count = fl.Count;
				for (Int32 i = 0; i < count; i++) {
					countArmiesOnTerritories += this._territories[array[i]].Armies;
				}
				pt_new.ArmiesToAdd_Internal = this._placingArmiesToAdd - countArmiesOnTerritories;

				this.ChangeTurn_Package(pt_new.ToArray(), true);
			}
			else if (gameStatus == GameStatusType.Playing) {
				// newArmies is the remaining allowance. Each source below is cut to it and then
				// subtracted from it. For example, with an allowance of 10, a continent bonus of 8
				// leaves 2, and a reinforce amount of 5 is then cut to 2.
				newArmies = this._players[pt_new.Player].CalcArmiesToAddPotential(Int32.MaxValue);
				if (armies > 0) {
					if (armies > newArmies) {
						armies = newArmies;
					}
					newArmies -= armies;
					pt_new.ArmiesToAdd_Internal += armies;
				}

				if (addArmiesToAddContinents) {
					Int32 a = CalcArmiesToAddContinents(pt_new.Player, true);
					if (a > newArmies) {
						a = newArmies;
					}
					newArmies -= a;
					pt_new.ArmiesToAdd_Internal += a;
				}

				if (addArmiesToReinforce) {
					Int32 a = this.CalcArmiesToAddReinforce(pt_new.Player, true);
					if (a > newArmies) {
						a = newArmies;
					}
					newArmies -= a;
					pt_new.ArmiesToAdd_Internal += a;

					// The reinforce flag is set even if clamping cut the amount to 0.
					pt_new.HasReinforced_Internal = true;
				}

				if (countTerritoriesConquered > 0) {
					pt_new.CountTerritoriesConquered_Internal = countTerritoriesConquered;
				}

				if (hic_ArmiesToAdd || hic_ActivationRoad || hic_ActivationSeaBelmebex) {
					// Hand-ins are planned against a cloned hand, so picking collections does not
					// touch the player's real cards. The real changes go through the Package
					// calls.
					CardCollection cl_old = this._players[player].Cards.Clone();

					Int32[] receiveInt = null;
					// Conquests earn one new card each. These cards are recorded as received and
					// added to the clone, so they can be handed in at once. Their inverse removal
					// is recorded after all hand-ins.
					if (countTerritoriesConquered > 0) {
						receiveInt = new Int32[countTerritoriesConquered];
						for (Int32 i = 0; i < countTerritoriesConquered; i++) {
							receiveInt[i] = (Int32) this.GetNewCard();
						}
						this.ReceiveCards_Package(player, receiveInt, true);

						cl_old.AddCards(receiveInt);
					}

					// Only the first collection with a positive resource count is handed in for
					// road activation. Each hand-in is recorded as a forward removal paired with a
					// receive for taking back.
					if (hic_ActivationRoad) {
						CardCollectionResourceList possible_ServeMe = CardCollectionResourceList.CreateOrGetFromCache();
						this._gsConstAI.RuleProfile.GetPossibleCardCollections_HIC_AI(
							possible_ServeMe, ResourceType.ActivationRoad, cl_old
							, newArmies, 0, Int32.MaxValue, 1
						);
						for (Int32 i = 0; i < possible_ServeMe.Count; i++) {
							CardCollectionResource ccr = possible_ServeMe[i];
							// With HIC_MaxResCount set, the collection's resource count is
							// replaced by the estimated maximum for its card count before the
							// positivity test.
							if (hic_MaxResCount) {
								ccr.ResourceCount_Internal = this._gsConstAI.RuleProfile.CardChanceCalculator.EstimateMaxResourceCount(ResourceType.ActivationRoad, ccr.CardsCount);
							}
							if (ccr.ResourceCount > 0) {
								pt_new.HasHandedInCards_Internal = true;
								this.RemoveCards_Package(player, ccr.CardsToInt, true);
								this.ReceiveCards_Package(player, ccr.CardsToInt, false);
								pt_new.RoadActionCountToDo += ccr.ResourceCount;
								pt_new.RoadActionTypeToDo |= ccr.ResourceType;
								cl_old.RemoveCards(ccr.Cards);
								break;
							}
						}
						possible_ServeMe.ReturnToCache();
					}

					// Same first-positive selection as the road block above, for the
					// ActivationSeaBelmebex resource.
					if (hic_ActivationSeaBelmebex) {
						CardCollectionResourceList possible_ServeMe = CardCollectionResourceList.CreateOrGetFromCache();
						this._gsConstAI.RuleProfile.GetPossibleCardCollections_HIC_AI(
							possible_ServeMe, ResourceType.ActivationSeaBelmebex, cl_old
							, newArmies, 0, Int32.MaxValue, 1
						);
						for (Int32 i = 0; i < possible_ServeMe.Count; i++) {
							CardCollectionResource ccr = possible_ServeMe[i];
							if (hic_MaxResCount) {
								ccr.ResourceCount_Internal = this._gsConstAI.RuleProfile.CardChanceCalculator.EstimateMaxResourceCount(ResourceType.ActivationSeaBelmebex, ccr.CardsCount);
							}
							if (ccr.ResourceCount > 0) {
								pt_new.HasHandedInCards_Internal = true;
								this.RemoveCards_Package(player, ccr.CardsToInt, true);
								this.ReceiveCards_Package(player, ccr.CardsToInt, false);
								pt_new.RoadActionCountToDo += ccr.ResourceCount;
								pt_new.RoadActionTypeToDo |= ccr.ResourceType;
								cl_old.RemoveCards(ccr.Cards);
								break;
							}
						}
						possible_ServeMe.ReturnToCache();
					}

					if (hic_ArmiesToAdd) {
						// With HIC_MaxResCount set, the whole remaining clone hand is handed in at
						// once. The estimated army gain is cut to the remaining allowance.
						if (hic_MaxResCount) {
							Int32 rc = this._gsConstAI.RuleProfile.CardChanceCalculator.EstimateMaxResourceCount(ResourceType.ArmiesToAdd, cl_old.CardsCount);
							if (rc > newArmies) {
								rc = newArmies;
							}
							pt_new.HasHandedInCards_Internal = true;
							this.RemoveCards_Package(player, cl_old.CardsToInt, true);
							this.ReceiveCards_Package(player, cl_old.CardsToInt, false);
							newArmies -= rc;
							pt_new.ArmiesToAdd_Internal += rc;
						}
						else {
							// Otherwise, the first offered collection is handed in repeatedly
							// until none is offered. Each pass removes its cards from the clone
							// and lowers the allowance passed to the next query.
							Boolean keepHandingIn = true;
							while (keepHandingIn) {
								CardCollectionResourceList possible_ServeMe = CardCollectionResourceList.CreateOrGetFromCache();
								this._gsConstAI.RuleProfile.GetPossibleCardCollections_HIC_AI(
									possible_ServeMe, ResourceType.ArmiesToAdd, cl_old
									, newArmies, 0, UtilConstants.CountCards_Max_WithResourceCount, Int32.MinValue
								);
								if (possible_ServeMe.Count == 0) {
									keepHandingIn = false;
								}
								else {
									CardCollectionResource ccr = possible_ServeMe[0];
									pt_new.HasHandedInCards_Internal = true;
									this.RemoveCards_Package(player, ccr.CardsToInt, true);
									this.ReceiveCards_Package(player, ccr.CardsToInt, false);
									newArmies -= ccr.ResourceCount;
									pt_new.ArmiesToAdd_Internal += ccr.ResourceCount;
									cl_old.RemoveCards(ccr.Cards);
								}
								possible_ServeMe.ReturnToCache();
							}
						}
					}

					// The inverse of the new-card receipt recorded above, so taking the move back
					// also removes the dealt cards.
					if (countTerritoriesConquered > 0) {
						this.RemoveCards_Package(player, receiveInt, false);
					}
				}

				// Records the switch to the new turn. The undo at the end restores the current
				// turn from its snapshot.
				this.ChangeTurn_Package(pt_new.ToArray(), true);
			}

			// Inverse of the ChangeTurn forward step: taking the move back restores the turn as it
			// was before this move.
			this.ChangeTurn_Package(this._playerTurn.ToArray(), false);

			if (this._gameStatus != gameStatus) {
				this.ChangeGameStatus_Package(this._gameStatus, false);
			}

			// Stores the inputs as the move's original parameters, in the order Create_Move reads
			// them, so the move can be rebuilt. The armies value is stored after any clamping
			// applied above.
			this._moveNewTemp._parametersOriginal.Add(player, (Int32) endTurnSpecialType, armies, countTerritoriesConquered, (Int32) gameStatus);
			this._moveNewTemp._type = MoveType.EndTurnSpecial;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_AttackFailure(Int32 source, Int32 dest, Int32 streets, Int32 influenceStreet_1_Exponent, Int32 armies_attacking_lost) {
			this.Attack_Failure_Package(source, dest, streets, influenceStreet_1_Exponent, armies_attacking_lost);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_AttackSucces(Int32 source, Int32 dest, Int32 streets, Int32 influenceStreet_1_Exponent, Int32 armies_attacking_lost) {
			this.Attack_Succes_Package(source, dest, streets, influenceStreet_1_Exponent, armies_attacking_lost);
		}

		/// <summary>
		/// A special attack is allowed only if three conditions hold. The current player must own
		/// the source. The move count must leave at least one army behind, so with 5 armies the
		/// most allowed is 4. The influence from source to destination must have a positive Count.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public Boolean Is_AttackSpecial_Allowed(Int32 source, Int32 dest, Int32 move) {
			Int32 player_TerrSource = this._territories[source].Player;
			if (player_TerrSource != this._playerTurn.Player) {
				return false;
			}

			Int32 armies_TerrSource = this._territories[source].Armies;
			if (move >= armies_TerrSource) {
				return false;
			}

			Belmebex.Game.Influence.Attack.Influence i = (Belmebex.Game.Influence.Attack.Influence) this._influenceAttackCalculator.GetInfluence(source, dest);
			if (i.Count <= 0) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Records a special attack that fails at the destination. The source is adjusted by
		/// -streets, and the destination's armies become armies_attacking_lost. Every territory
		/// strictly between source and destination on the influence chain is occupied with 1 army
		/// by the attacker. Cards from defeated opponents and newly dealt cards are given only when
		/// key_bool is true.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_AttackFailureSpecial(Int32 source, Int32 dest, Int32 streets, Int32 influenceStreet_1_Exponent, Int32 armies_attacking_lost, Boolean key_bool) {
			this._moveNewTemp = this.GetMoveNewTemp();

			// The delta sets the destination to armies_attacking_lost. For example, with 7 armies
			// and a loss figure of 3, the delta is -4, leaving 3.
			Int32 new_armies_dest = armies_attacking_lost - this._territories[dest].Armies;

			Belmebex.Game.Influence.Attack.Influence inf = (Belmebex.Game.Influence.Attack.Influence) this._influenceAttackCalculator.GetInfluence(source, dest);

			// Only the per-player tally is reset here. This builder does not use the
			// conquered-territory list.
			Array.Clear(this._terrPerPlayerConquered_AttackSpecial, 0, this._terrPerPlayerConquered_AttackSpecial.Length);

			// The turn field with code 2 is recorded as 1, with a reset to 0 for taking back, only
			// on the first attack of the turn.
			if (!this._playerTurn.HasAttacked) {
				this.ModifyPlayerTurn_Package(2, 1, true);
				this.ModifyPlayerTurn_Package(2, 0, false);
			}

			this.ModifyTerritory_Package(source, -streets, true);
			this.ModifyTerritory_Package(source, streets, false);
			this.ModifyTerritory_Package(dest, new_armies_dest, true);
			this.ModifyTerritory_Package(dest, new_armies_dest * -1, false);

			Int32 cardsReceivedCount = 0;
			Int32 cardsWonCount = 0;
			// Walks the chain backwards from the destination's predecessor until it reaches the
			// source. Each step occupies one territory and counts it toward cards won and toward
			// the tally for the territory's Player. The next step follows that territory's own
			// influence Previous.
			Int32 i = inf.Previous;
			while (i != source) {
				this.OccupyTerritory_Package(i, this._territories[i].Armies, this._territories[i].Player, 1, this._playerTurn.Player, true);
				this.OccupyTerritory_Package(i, 1, this._playerTurn.Player, this._territories[i].Armies, this._territories[i].Player, false);
				cardsWonCount++;
				this._terrPerPlayerConquered_AttackSpecial[this._territories[i].Player]++;
				inf = (Belmebex.Game.Influence.Attack.Influence) this._influenceAttackCalculator.GetInfluence(source, i);
				i = inf.Previous;
			}

			// A player other than the attacker loses all cards to the attacker when three
			// conditions hold: the tally for them is positive, it equals their territory count,
			// and they hold cards. Each transfer is recorded in both directions for both players.
			if (key_bool && this._gsConstBase.RuleProfile.CardsDefeatedOpponent) {
				for (Int32 j = 0; j < this._terrPerPlayerConquered_AttackSpecial.Length; j++) {
					if (j != this._playerTurn.Player) {
						PlayerStateBase ps = this._players[j];
						if (this._terrPerPlayerConquered_AttackSpecial[j] > 0 && ps.Territories.Count == this._terrPerPlayerConquered_AttackSpecial[j] && ps.Cards.CardsCount > 0) {
							Int32[] cardsToInt = ps.Cards.CardsToInt;
							this.ReceiveCards_Package(this._playerTurn.Player, cardsToInt, true);
							this.RemoveCards_Package(this._playerTurn.Player, cardsToInt, false);
							this.RemoveCards_Package(ps.Index, cardsToInt, true);
							this.ReceiveCards_Package(ps.Index, cardsToInt, false);
							cardsReceivedCount += ps.Cards.CardsCount;
						}
					}
				}
			}

			// The turn field with code 7 is raised by the number of territories taken, with the
			// old value recorded for taking back.
			this.ModifyPlayerTurn_Package(7, this._playerTurn.CountTerritoriesConquered + cardsWonCount, true);
			this.ModifyPlayerTurn_Package(7, this._playerTurn.CountTerritoriesConquered, false);
			Int32 countTC_ToGive = cardsWonCount;
			// New cards are capped by CardsMaxPerTurn. For example, with a cap of 5, 4 already
			// conquered and 3 won, only 1 card is given. If the player is already at or above the
			// cap, the count is 0 or negative and no cards are dealt.
			if (this._playerTurn.CountTerritoriesConquered + countTC_ToGive > this._gsConstBase.RuleProfile.CardsMaxPerTurn) {
				countTC_ToGive = this._gsConstBase.RuleProfile.CardsMaxPerTurn - this._playerTurn.CountTerritoriesConquered;
			}

			if (key_bool && countTC_ToGive > 0) {
				Int32[] temp = new Int32[countTC_ToGive];
				for (Int32 j = 0; j < countTC_ToGive; j++) {
					temp[j] = (Int32) this.GetNewCard();
				}
				this.ReceiveCards_Package(this._playerTurn.Player, temp, true);
				this.RemoveCards_Package(this._playerTurn.Player, temp, false);
				cardsReceivedCount += countTC_ToGive;
			}

			// Counts both transferred and newly dealt cards.
			this._moveNewTemp._countCardsReceived = cardsReceivedCount;

			this._moveNewTemp._parametersOriginal.Add(source, dest, streets, influenceStreet_1_Exponent, armies_attacking_lost, Convert.ToInt32(key_bool));
			this._moveNewTemp._type = MoveType.AttackFailureSpecial;
		}

		/// <summary>
		/// Records a special attack that captures the destination. The destination is occupied with
		/// armies_attacking_lost armies, and every territory between it and the source on the
		/// influence chain is occupied with 1. The same card rules as the failure case apply.
		/// Afterwards, the conquered territories are checked for a win.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Create_Move_AttackSuccesSpecial(Int32 source, Int32 dest, Int32 streets, Int32 influenceStreet_1_Exponent, Int32 armies_attacking_lost, Boolean key_bool) {
			this._moveNewTemp = this.GetMoveNewTemp();

			Belmebex.Game.Influence.Attack.Influence inf = (Belmebex.Game.Influence.Attack.Influence) this._influenceAttackCalculator.GetInfluence(source, dest);

			Array.Clear(this._terrPerPlayerConquered_AttackSpecial, 0, this._terrPerPlayerConquered_AttackSpecial.Length);
			// Both scratch buffers are reset, because this builder fills the list as well as the
			// tally.
			this._terrConquered_AttackSpecial.Clear();

			if (!this._playerTurn.HasAttacked) {
				this.ModifyPlayerTurn_Package(2, 1, true);
				this.ModifyPlayerTurn_Package(2, 0, false);
			}
			this.ModifyTerritory_Package(source, -streets, true);
			this.ModifyTerritory_Package(source, streets, false);

			Int32 cardsWonCount = 0;
			Int32 cardsReceivedCount = 0;
			// Unlike the failure case, the destination itself is captured and counts as one of the
			// territories won.
			this.OccupyTerritory_Package(dest, this._territories[dest].Armies, this._territories[dest].Player, armies_attacking_lost, this._playerTurn.Player, true);
			this.OccupyTerritory_Package(dest, armies_attacking_lost, this._playerTurn.Player, this._territories[dest].Armies, this._territories[dest].Player, false);
			cardsWonCount++;
			this._terrConquered_AttackSpecial.Add(dest);
			this._terrPerPlayerConquered_AttackSpecial[this._territories[dest].Player]++;

			// Walks the influence chain backwards to the source, the same way as in the failure
			// case, also adding each territory to the conquered list.
			Int32 i = inf.Previous;
			while (i != source) {
				this.OccupyTerritory_Package(i, this._territories[i].Armies, this._territories[i].Player, 1, this._playerTurn.Player, true);
				this.OccupyTerritory_Package(i, 1, this._playerTurn.Player, this._territories[i].Armies, this._territories[i].Player, false);
				cardsWonCount++;
				this._terrConquered_AttackSpecial.Add(i);
				this._terrPerPlayerConquered_AttackSpecial[this._territories[i].Player]++;
				inf = (Belmebex.Game.Influence.Attack.Influence) this._influenceAttackCalculator.GetInfluence(source, i);
				i = inf.Previous;
			}

			if (key_bool && this._gsConstBase.RuleProfile.CardsDefeatedOpponent) {
				for (Int32 j = 0; j < this._terrPerPlayerConquered_AttackSpecial.Length; j++) {
					if (j != this._playerTurn.Player) {
						PlayerStateBase ps = this._players[j];
						if (this._terrPerPlayerConquered_AttackSpecial[j] > 0 && ps.Territories.Count == this._terrPerPlayerConquered_AttackSpecial[j] && ps.Cards.CardsCount > 0) {
							Int32[] cardsToInt = ps.Cards.CardsToInt;
							this.ReceiveCards_Package(this._playerTurn.Player, cardsToInt, true);
							this.RemoveCards_Package(this._playerTurn.Player, cardsToInt, false);
							this.RemoveCards_Package(ps.Index, cardsToInt, true);
							this.ReceiveCards_Package(ps.Index, cardsToInt, false);
							cardsReceivedCount += ps.Cards.CardsCount;
						}
					}
				}
			}

			this.ModifyPlayerTurn_Package(7, this._playerTurn.CountTerritoriesConquered + cardsWonCount, true);
			this.ModifyPlayerTurn_Package(7, this._playerTurn.CountTerritoriesConquered, false);
			Int32 countTC_ToGive = cardsWonCount;
			if (this._playerTurn.CountTerritoriesConquered + countTC_ToGive > this._gsConstBase.RuleProfile.CardsMaxPerTurn) {
				countTC_ToGive = this._gsConstBase.RuleProfile.CardsMaxPerTurn - this._playerTurn.CountTerritoriesConquered;
			}

			if (key_bool && countTC_ToGive > 0) {
				Int32[] temp = new Int32[countTC_ToGive];
				for (Int32 j = 0; j < countTC_ToGive; j++) {
					temp[j] = (Int32) this.GetNewCard();
				}
				this.ReceiveCards_Package(this._playerTurn.Player, temp, true);
				this.RemoveCards_Package(this._playerTurn.Player, temp, false);
				cardsReceivedCount += countTC_ToGive;
			}

			// If CalcVictoriousPlayer, given this attack's conquests, returns the attacker, the
			// status change to Ended is recorded, together with a restore to the current status
			// for taking back.
			if (this._playerTurn.Player == this.CalcVictoriousPlayer(this._terrConquered_AttackSpecial)) {
				this.ChangeGameStatus_Package(GameStatusType.Ended, true);
				this.ChangeGameStatus_Package(this._gameStatus, false);
			}

			this._moveNewTemp._countCardsReceived = cardsReceivedCount;

			this._moveNewTemp._parametersOriginal.Add(source, dest, streets, influenceStreet_1_Exponent, armies_attacking_lost, Convert.ToInt32(key_bool));
			this._moveNewTemp._type = MoveType.AttackSuccesSpecial;
		}

		#endregion Create_Move Methods

		#region ExecuteMove

		/// <summary>
		/// Keeps _moveStack matching the moves applied to this state before the base class executes
		/// the move. Every take-back must match an earlier forward move. With an empty stack,
		/// RemoveAt(-1) throws ArgumentOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public override void ExecuteMove(MoveBase move, MoveDirectionType direction) {
			if (direction != MoveDirectionType.TakeBack) {
				this._moveStack.Add(move);
			}
			else {
				this._moveStack.RemoveAt(this._moveStack.Count - 1);
			}
			base.ExecuteMove(move, direction);
		}

		#endregion ExecuteMove

		#endregion CadetreeInit

		#endregion Methods
	}
}

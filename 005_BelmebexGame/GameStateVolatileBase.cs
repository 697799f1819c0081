/*
 * Holds the changing part of a game: players, territories, continents, roads, the per-pair tables
 * of route cost and roads used, plus turn, status and a running hash. Every change is built as a
 * move. The *_Package methods read the current state and record paired forward and backward atoms
 * on the move from GetMoveNewTemp, without touching the state. ExecuteMove later replays one of
 * those lists through ExecuteMoveAtom, where each atom bumps the modification counter, updates the
 * hash incrementally and notifies any attached, unfrozen influence calculators. The Is*Allowed
 * methods validate moves, and the road helpers flood over the map grid and search cheapest road
 * routes between territory pairs, sharing reusable scratch lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Belmebex.Game.Influence;
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.Map.Roads;

namespace Belmebex.Game
{
	/// <summary>
	/// Int32.MinValue stands for no player on territories and continents, and Int32.MaxValue for no
	/// route in the pair cost table; both values are tested throughout.
	/// </summary>
	[Serializable]
	public abstract class GameStateVolatileBase
	{
		// variable FQN starting with "_temp" means instance was created during initialization
		// use these instances to avoid creation of garbage later on (to keep performance decent)

		[NonSerialized]
		protected MoveBase _moveNewTemp;

		/// <summary>
		/// Indexed by the game-state index that every atom carries; these are the objects the atoms
		/// mutate.
		/// </summary>
		protected PlayerStateBase[] _players;
		protected TerritoryStateBase[] _territories;
		protected ContinentStateBase[] _continents;
		protected RoadBase[] _roads;
		/// <summary>
		/// Route cost between two territories, read by CalcArmiesToMove_StartTurn and
		/// CalcArmiesMax; ArmiesLost keeps [a,b] and [b,a] equal, and Int32.MaxValue marks a pair
		/// with no usable road route.
		/// </summary>
		protected int[,] _terr_SourceDest_ArmiesLost;
		/// <summary>
		/// Roads of each pair's current route, null when there are none; RoadsUsed stores the same
		/// array reference at [a,b] and [b,a].
		/// </summary>
		protected int[,][] _terr_SourceDest_RoadsUsed;

		/// <summary>
		/// Best-case cost and roads per pair. In this class they are only cloned, copied and read
		/// by ChangeActivationRoad_Package, as the route to fall back on once all of its roads are
		/// active.
		/// </summary>
		protected int[,] _terr_SourceDest_ArmiesLost_Best;
		protected int[,][] _terr_SourceDest_RoadsUsed_Best;

		protected PlayerTurnBase _playerTurn;
		/// <summary>
		/// Running hash, updated from old and new values by each hashed atom instead of being
		/// recomputed; HasMoved, ArmiesToMove, turn count and player-state atoms leave it
		/// unchanged.
		/// </summary>
		protected uint _hashCode;
		protected int _turnCount;
		/// <summary>
		/// Incremented once per executed atom, whether or not the atom type is handled.
		/// </summary>
		private int _modificationCounter;
		/// <summary>
		/// Zero after the copy constructor and incremented by each CopyDataFrom.
		/// </summary>
		private int _instanceCounter;

		/// <summary>
		/// Optional observers; null or frozen ones are skipped by the Notify methods and by
		/// ExecuteMove.
		/// </summary>
		[NonSerialized]
		protected ICalculator _influenceAttackCalculator;

		[NonSerialized]
		protected ICalculator _influenceMoveCalculator;

		[NonSerialized]
		protected ICalculator _influenceDistanceCalculator;

		/// <summary>
		/// Scratch lists reused by the road helpers: FillConnectingTerritories fills
		/// _temp_Terrs_Connected, FillConnectingRoads and the route searches fill
		/// _temp_Roads_Connected, and the depth-first search uses the stacks. One helper fills a
		/// list while another reads it, so none of them may be passed as the set argument of a
		/// helper that also uses it.
		/// </summary>
		[NonSerialized]
		private FastArrayList_Int32 _temp_Terrs_Connected;

		[NonSerialized]
		private FastArrayList_Int32 _temp_Roads_Connected;

		[NonSerialized]
		private FastArrayList_Int32 _temp_Roads_Stack;

		[NonSerialized]
		private FastArrayList_Int32 _temp_Roads_Stack_Best;

		/// <summary>
		/// One road set per territory, filled lazily inside ChangeActivationRoad_Package; an empty
		/// list there means it is not yet computed for the current call.
		/// </summary>
		[NonSerialized]
		protected FastArrayList_Int32[] _temp_Terr_Roads_Activated;

		// for Calc_ArmiesLost_BestFirst
		[NonSerialized]
		private List<IIndex> _fringe_RoadCalc;

		/// <summary>
		/// Search state for Calc_ArmiesLost_BestFirst, created on its first call and cleared at the
		/// start of each call. The node list records every node taken from the cache, so all of
		/// them are returned whether or not a route is found.
		/// </summary>
		[NonSerialized]
		private FastArrayList_IIndex _fringe_Done_RoadCalc;

		[NonSerialized]
		private List<Node_PathFinding> _nodes_ReturnToCache_RoadCalc;

		[NonSerialized]
		private Sort_Node_PathFinding _sort_RoadCalc;

		protected GameStateConstantBase _gsConstBase;
		protected GameStatusType _gameStatus;
		protected int _playerFirst;
		/// <summary>
		/// Placing-phase total; CalcNextPlayerTurn subtracts the player's territory count from it
		/// to get that turn's armies.
		/// </summary>
		protected int _placingArmiesToAdd;

		public abstract Boolean IsFOWGame { get; }

		// Create_XXX is about creating subclasses

		protected abstract CardType GetNewCard();

		/// <summary>
		/// Supplies the move object that the next *_Package call fills; each packaging method calls
		/// it first, and GetNextMoveAtom writes into it.
		/// </summary>
		protected abstract MoveBase GetMoveNewTemp();

		protected abstract PlayerTurnBase Create_PlayerTurn();

		/// <summary>
		/// Builds a turn from the integer layout produced by PlayerTurnBase.ToArray, as replayed by
		/// ChangeTurn.
		/// </summary>
		protected abstract PlayerTurnBase Create_PlayerTurn(Int32[] parameters);

		/// <summary>
		/// Copy constructor: scalars are taken from z, the instance counter restarts at zero and
		/// the four pair tables are cloned. Clone on the jagged RoadsUsed tables copies only the
		/// outer table, so the per-pair road arrays stay shared with z. That sharing holds up
		/// because RoadsUsed replaces arrays rather than editing them. Entity arrays and
		/// calculators are not set here, and the per-territory caches are sized from z.
		/// </summary>
		protected GameStateVolatileBase(GameStateVolatileBase z)
		{
			_temp_Terrs_Connected = new FastArrayList_Int32(10, false);
			_temp_Roads_Connected = new FastArrayList_Int32(10, false);
			_temp_Roads_Stack = new FastArrayList_Int32(10, true);
			_temp_Roads_Stack_Best = new FastArrayList_Int32(10, true);

			_gsConstBase = z.GameStateConstant;
			_playerFirst = z.PlayerFirst;
			_turnCount = z.TurnCount;
			_placingArmiesToAdd = z.PlacingArmiesToAdd;
			_gameStatus = z.GameStatus;
			_hashCode = z.HashCode;
			_modificationCounter = z.ModificationCounter;
			_instanceCounter = 0;

			_terr_SourceDest_ArmiesLost = (Int32[,]) z.Terr_SourceDest_ArmiesLost.Clone();
			_terr_SourceDest_RoadsUsed = (Int32[,][]) z.Terr_SourceDest_RoadsUsed.Clone();

			_terr_SourceDest_ArmiesLost_Best = (Int32[,]) z._terr_SourceDest_ArmiesLost_Best.Clone();
			_terr_SourceDest_RoadsUsed_Best = (Int32[,][]) z._terr_SourceDest_RoadsUsed_Best.Clone();

			_temp_Terr_Roads_Activated = new FastArrayList_Int32[z.TerritoriesCount];
			for (Int32 i = 0; i < z.TerritoriesCount; i++)
			{
				_temp_Terr_Roads_Activated[i] = new FastArrayList_Int32(5, false);
			}
		}

		/// <summary>
		/// Parameterless constructor used before the state arrays exist; it leaves the pair tables
		/// and the per-territory caches unset.
		/// </summary>
		protected GameStateVolatileBase()
		{
			_temp_Terrs_Connected = new FastArrayList_Int32(10, false);
			_temp_Roads_Connected = new FastArrayList_Int32(10, false);
			_temp_Roads_Stack = new FastArrayList_Int32(10, true);
			_temp_Roads_Stack_Best = new FastArrayList_Int32(10, true);

			_modificationCounter = 0;
		}

		/// <summary>
		/// True when any territory has Int32.MinValue as owner, that is, is vacant;
		/// IsMoveArmiesAllowed uses it to choose its error text.
		/// </summary>
		private Boolean TerritoriesVacantRemaining()
		{
			for (Int32 i = 0; i < _territories.Length; i++)
			{
				if (_territories[i].Player == Int32.MinValue)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Virtual so an override can react when a ChangeGameStatus atom is replayed; the public
		/// GameStatus reads the field directly.
		/// </summary>
		protected virtual GameStatusType GameStatus_Internal
		{
			get { return _gameStatus; }
			set { _gameStatus = value; }
		}

		protected GameStateConstantBase GameStateConstant_Internal
		{
			get { return _gsConstBase; }
			set { _gsConstBase = value; }
		}


		public UInt32 HashCode
		{
			get { return _hashCode; }
		}

		public GameStateConstantBase GameStateConstant
		{
			get { return _gsConstBase; }
		}

		public PlayerTurnBase PlayerTurn
		{
			get { return _playerTurn; }
		}

		public Int32 PlayerFirst
		{
			get { return _playerFirst; }
		}

		public Int32 TurnCount
		{
			get { return _turnCount; }
		}

		public Int32 TerritoriesCount
		{
			get { return _territories.Length; }
		}

		public Int32 PlayersCount
		{
			get { return _players.Length; }
		}

		public Int32 ContinentsCount
		{
			get { return _continents.Length; }
		}

		public Int32 RoadsCount
		{
			get { return _roads.Length; }
		}

		public GameStatusType GameStatus
		{
			get { return _gameStatus; }
		}

		/// <summary>
		/// Builds a new list on every call with the indexes of players that own at least one
		/// territory, in index order.
		/// </summary>
		public virtual FastArrayList_Int32_ReadOnly PlayersAlive
		{
			get
			{
				FastArrayList_Int32 playersAlive = new FastArrayList_Int32(_players.Length, 63, false);
				for (Int32 i = 0; i < _players.Length; i++)
				{
					if (_players[i].Territories.Count > 0)
						playersAlive.Add(i);
				}
				return playersAlive;
			}
		}

		/// <summary>
		/// Counts the same players as PlayersAlive without allocating.
		/// </summary>
		public Int32 PlayersAliveCount
		{
			get
			{
				Int32 retVal = 0;
				for (Int32 i = 0; i < _players.Length; i++)
				{
					if (_players[i].Territories.Count > 0)
						retVal++;
				}
				return retVal;
			}
		}

		public Int32 PlacingArmiesToAdd
		{
			get { return _placingArmiesToAdd; }
		}

		public Int32 ModificationCounter
		{
			get { return _modificationCounter; }
		}

		public Int32 InstanceCounter
		{
			get { return _instanceCounter; }
		}

		public Int32[,] Terr_SourceDest_ArmiesLost
		{
			get { return _terr_SourceDest_ArmiesLost; }
		}

		public Int32[,] Terr_SourceDest_ArmiesLost_Best
		{
			get { return _terr_SourceDest_ArmiesLost_Best; }
		}

		public Int32[,][] Terr_SourceDest_RoadsUsed
		{
			get { return _terr_SourceDest_RoadsUsed; }
		}

		public Int32[,][] Terr_SourceDest_RoadsUsed_Best
		{
			get { return _terr_SourceDest_RoadsUsed_Best; }
		}

		public virtual ICalculator InfluenceAttackCalculator
		{
			get { return _influenceAttackCalculator; }
			set { _influenceAttackCalculator = value; }
		}

		public virtual ICalculator InfluenceMoveCalculator
		{
			get { return _influenceMoveCalculator; }
			set { _influenceMoveCalculator = value; }
		}

		public virtual ICalculator InfluenceDistanceCalculator
		{
			get { return _influenceDistanceCalculator; }
			set { _influenceDistanceCalculator = value; }
		}

		/// <summary>
		/// Overwrites this state from z in place, reusing its arrays. Array.Copy with the
		/// destination length needs z's tables to be at least as large, and for RoadsUsed it copies
		/// only the references to the per-pair road arrays. The game constant state is copied
		/// through its own CopyDataFrom. The move being built and the three calculators are
		/// dropped, so calculators must be attached again afterwards.
		/// </summary>
		public virtual void CopyDataFrom(GameStateVolatileBase z)
		{
			_gsConstBase.CopyDataFrom(z.GameStateConstant);
			_playerFirst = z.PlayerFirst;
			_turnCount = z.TurnCount;
			_placingArmiesToAdd = z.PlacingArmiesToAdd;
			_gameStatus = z.GameStatus;
			_hashCode = z.HashCode;
			_modificationCounter = z.ModificationCounter;
			_instanceCounter++;

			Array.Copy(z.Terr_SourceDest_ArmiesLost, _terr_SourceDest_ArmiesLost, _terr_SourceDest_ArmiesLost.Length);
			Array.Copy(z.Terr_SourceDest_RoadsUsed, _terr_SourceDest_RoadsUsed, _terr_SourceDest_RoadsUsed.Length);

			Array.Copy(z._terr_SourceDest_ArmiesLost_Best, _terr_SourceDest_ArmiesLost_Best, _terr_SourceDest_ArmiesLost_Best.Length);
			Array.Copy(z._terr_SourceDest_RoadsUsed_Best, _terr_SourceDest_RoadsUsed_Best, _terr_SourceDest_RoadsUsed_Best.Length);

			// Clears each territory's cached road set so that no result from the previous state
			// survives.
			for (Int32 i = this.TerritoriesCount, j = 0; j < i; j++)
			{
				_temp_Terr_Roads_Activated[j].Clear();
			}

			// these instances are created dynamically each time
			_moveNewTemp = null;
			_influenceAttackCalculator = null;
			_influenceMoveCalculator = null;
			_influenceDistanceCalculator = null;

			_temp_Terrs_Connected.Clear();
			_temp_Roads_Connected.Clear();
			_temp_Roads_Stack.Clear();
			_temp_Roads_Stack_Best.Clear();
		}

		/// <summary>
		/// True only when every continent has an owner and all owners are equal; any unowned
		/// continent gives false, and with no continents the loop never runs and the result is
		/// true.
		/// </summary>
		private Boolean ContinentsOwnedBySamePlayer()
		{
			Int32 tmp = Int32.MinValue;
			for (Int32 i = 0; i < _continents.Length; i++)
			{
				ContinentStateBase c = _continents[i];
				if (c.Player == Int32.MinValue)
					return false;

				if (tmp == Int32.MinValue)
					tmp = c.Player;
				else if (tmp != c.Player)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Compares road lists as sets: equal when both are null, or when lengths match and each
		/// old road appears in the new list. Order is ignored, so [4,7] equals [7,4]. Because only
		/// containment of old items is checked, [4,4] also equals [4,7].
		/// </summary>
		private Boolean Compare_Roads(Int32[] roadsOld, Int32[] roadsNew)
		{
			if (roadsOld == null && roadsNew == null)
				return true;
			if (roadsOld == null)
				return false;
			if (roadsNew == null)
				return false;
			if (roadsOld.Length != roadsNew.Length)
				return false;

			Boolean retVal = true;
			for (Int32 i = 0; i < roadsOld.Length; i++)
			{
				if (Array.IndexOf(roadsNew, roadsOld[i]) < 0)
				{
					retVal = false;
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns the next atom slot of the move being built, from its forward or backward list;
		/// _moveNewTemp must already be set by GetMoveNewTemp.
		/// </summary>
		protected FastArrayList_Int32_NoBitIndex GetNextMoveAtom(Boolean forward)
		{
			if (forward)
				return _moveNewTemp._atomsForward.NextItem();
			return _moveNewTemp._atomsBackward.NextItem();
		}

		/// <summary>
		/// Returns the single owner of every occupied territory other than attackTerrIndex, or
		/// Int32.MinValue if two owners differ or all others are vacant. Example: owners [2, 2,
		/// vacant, 5] with territory 3 excluded give 2; excluding territory 1 instead gives
		/// Int32.MinValue.
		/// </summary>
		protected virtual Int32 CalcVictoriousPlayer(Int32 attackTerrIndex)
		{
			Int32 player = Int32.MinValue;
			for (Int32 i = 0; i < _territories.Length; i++)
			{
				if (i != attackTerrIndex)
				{
					TerritoryStateBase tsb = _territories[i];
					if (tsb.Player != Int32.MinValue)
					{
						if (player == Int32.MinValue)
							player = tsb.Player;
						else
						{
							if (player != tsb.Player)
							{
								return Int32.MinValue;
							}
						}
					}
				}
			}
			return player;
		}

		/// <summary>
		/// Same test, with a set of excluded territories instead of one.
		/// </summary>
		protected virtual Int32 CalcVictoriousPlayer(FastArrayList_Int32_ReadOnly excludedTerrs)
		{
			Int32 player = Int32.MinValue;
			for (Int32 i = 0; i < _territories.Length; i++)
			{
				if (!excludedTerrs.Contains(i))
				{
					TerritoryStateBase tsb = _territories[i];
					if (tsb.Player != Int32.MinValue)
					{
						if (player == Int32.MinValue)
							player = tsb.Player;
						else
						{
							if (player != tsb.Player)
							{
								return Int32.MinValue;
							}
						}
					}
				}
			}
			return player;
		}

		/// <summary>
		/// Armies the player may move at the start of a turn. It returns ArmiesMovementMax as soon
		/// as an owned territory borders an enemy, or borders a vacant territory whose route cost
		/// plus one fits within the max. Otherwise it returns the smallest cost plus one over the
		/// vacant neighbours: max 10 with vacant neighbours at cost 12 and 15 gives 13. A player
		/// with no enemy or vacant neighbours gets Int32.MaxValue.
		/// </summary>
		protected Int32 CalcArmiesToMove_StartTurn(Int32 player)
		{
			Int32 maxArmiesLost = _gsConstBase.RuleProfile.ArmiesMovementMax;
			Int32 min = Int32.MaxValue;
			Int32[] terrsIndexesPlayer = _players[player].Territories.Array;
			for (Int32 i = 0, j = _players[player].Territories.Count; i < j; i++)
			{
				Int32 terrIndex = terrsIndexesPlayer[i];
				Int32[] terrsIndexesNeighbors = _territories[terrIndex].Neighbors.Array;
				for (Int32 k = 0, l = _territories[terrIndex].Neighbors.Count; k < l; k++)
				{
					Int32 terrIndexNeighbor = terrsIndexesNeighbors[k];
					if (_territories[terrIndexNeighbor].Player == Int32.MinValue)
					{
						if (_terr_SourceDest_ArmiesLost[terrIndex, terrIndexNeighbor] + 1 <= maxArmiesLost)
						{
							return maxArmiesLost;
						}
						if (_terr_SourceDest_ArmiesLost[terrIndex, terrIndexNeighbor] + 1 < min)
						{
							min = _terr_SourceDest_ArmiesLost[terrIndex, terrIndexNeighbor] + 1;
						}
					}
					else
					{
						if (_territories[terrIndexNeighbor].Player != player)
						{
							return maxArmiesLost;
						}
					}
				}
			}
			return min;
		}

		/// <summary>
		/// Builds the next turn for the next player that still owns a territory. Once the game is
		/// playing, or if that player has already placed, movement and continent bonus armies are
		/// computed. During placing it is the placing total minus the territories owned: 20 to
		/// place with 6 territories held gives 14.
		/// </summary>
		protected PlayerTurnBase CalcNextPlayerTurn()
		{
			PlayerTurnBase pt = this.Create_PlayerTurn();
			pt.Player_Internal = CalcNextPlayer(_playerTurn.Player);
			if (_gameStatus == GameStatusType.Playing || _players[pt.Player].HasPlaced)
			{
				pt.ArmiesToMove_Internal = CalcArmiesToMove_StartTurn(pt.Player);
				pt.ArmiesToAdd_Internal = CalcArmiesToAddContinents(pt.Player, true);
			}
			else
			{
				pt.ArmiesToMove_Internal = 0;
				pt.ArmiesToAdd_Internal = _placingArmiesToAdd - _players[pt.Player].Territories.Count;
			}
			return pt;
		}

		/// <summary>
		/// Applies one atom: element 0 is the MoveAtomType and the rest are its arguments, in the
		/// order the matching *_Package method wrote them. The counter rises before dispatch, so
		/// ignored types still count.
		/// </summary>
		protected virtual void ExecuteMoveAtom(FastArrayList_Int32_NoBitIndex_ReadOnly atom)
		{
			_modificationCounter++;

			MoveAtomType type = (MoveAtomType) atom[0];
			switch (type)
			{
				case MoveAtomType.ChangeGameStatus:
					GameStatus_Internal = (GameStatusType) atom[1];
					break;
				case MoveAtomType.ChangeTurn:
					{
						// Everything after the type is the turn array.
						Int32[] contents = new Int32[atom.Count - 1];
						Array.Copy(atom.Array, 1, contents, 0, contents.Length);
						ChangeTurn(contents);
					}
					break;
				case MoveAtomType.ChangeTurnCount:
					ChangeTurnCount(atom[1]);
					break;
				case MoveAtomType.ModifyTerritory:
					ModifyTerritory(atom[1], atom[2]);
					break;
				case MoveAtomType.ModifyPlayerState:
					ModifyPlayerState(atom[1], atom[2], atom[3]);
					break;
				case MoveAtomType.ModifyPlayerTurn:
					ModifyPlayerTurn(atom[1], atom[2]);
					break;
				case MoveAtomType.OccupyTerritory:
					OccupyTerritory(atom[1], atom[2], atom[3], atom[4], atom[5]);
					break;
				case MoveAtomType.ReceiveCards:
					{
						// For card atoms, element 1 is the player and the cards start at index 2.
						Int32[] contents = new Int32[atom.Count - 2];
						Array.Copy(atom.Array, 2, contents, 0, contents.Length);
						ReceiveCards(atom[1], contents);
					}
					break;
				case MoveAtomType.RemoveCards:
					{
						Int32[] contents = new Int32[atom.Count - 2];
						Array.Copy(atom.Array, 2, contents, 0, contents.Length);
						RemoveCards(atom[1], contents);
					}
					break;
				case MoveAtomType.ChangeRoadIsActivated:
					ChangeRoadIsActivated(atom[1], Convert.ToBoolean(atom[2]));
					break;
				case MoveAtomType.ArmiesLost:
					ArmiesLost(atom[1], atom[2], atom[3], atom[4]);
					break;
				case MoveAtomType.AddNeighbor:
					AddNeighbor(atom[1], atom[2]);
					break;
				case MoveAtomType.RemoveNeighbor:
					RemoveNeighbor(atom[1], atom[2]);
					break;
				case MoveAtomType.RoadsUsed:
					{
						// A RoadsUsed atom holds the type and the two territories, and any further
						// elements are the road list. An atom with only three elements replays as
						// null, matching RoadsUsed_Package, which appends nothing for null; an
						// empty non-null list also comes back as null.
						Int32[] contents = null;
						if (atom.Count > 3)
						{
							contents = new Int32[atom.Count - 3];
							Array.Copy(atom.Array, 3, contents, 0, contents.Length);
						}
						RoadsUsed(atom[1], atom[2], contents);
					}
					break;
				// These types are accepted and do nothing here; ExecuteMoveAtom is virtual, so an
				// override can handle them.
				case MoveAtomType.ChangeCountEndTurnSpecial:
				case MoveAtomType.ChangeArmiesToAddReinforce_EndTurnSpecial:
				case MoveAtomType.ChangeArmiesToAddContinents_EndTurnSpecial:
				case MoveAtomType.ChangeRoadCanBeDeactivated:
				case MoveAtomType.SetRoadGES:
				case MoveAtomType.SetRoadIndexen_GES_StartCrossMapBoundary:
					break;
			}
		}

		/// <summary>
		/// Adds the signed armies delta. It throws when the result is negative, or when a vacant
		/// territory would hold armies, after the field has already been changed: 3 armies plus -4
		/// gives -1 and throws. The hash is updated from the old and new counts, with the owner
		/// unchanged.
		/// </summary>
		private void ModifyTerritory(Int32 territory, Int32 armies)
		{
			TerritoryStateBase ts = _territories[territory];

			Int32 armiesOld = ts.Armies;
			Int32 player = ts.Player;
			ts.Armies_Internal += armies;
			Int32 armies1 = ts.Armies;
			if (armies1 < 0)
			{
				throw new Exception("ModifyTerritory error");
			}
			if (player == Int32.MinValue && armies1 > 0)
			{
				throw new Exception("ModifyTerritory error");
			}

			NotifyInfluenceCalculator_OnModifyTerritory(territory, armies); // important!

			_hashCode = _gsConstBase.HashCodeCalculator.CalcHashCode_TerritoryChange(_hashCode, territory, armiesOld, player, armies1, player);
		}

		/// <summary>
		/// Moves a territory from playerOld1 to playerNew1 with armiesNew1 armies, keeping player
		/// territory lists and continent ownership consistent; validation runs before any change.
		/// The old owner loses the continent if it held it. The new owner gains it when
		/// IsConqueredByPlayer reports so after the territory is assigned. continentPlayerOld is
		/// captured first so the calculators see the ownership as it was before the change.
		/// </summary>
		protected virtual void OccupyTerritory(Int32 territoryIndex, Int32 armiesOld1, Int32 playerOld1, Int32 armiesNew1, Int32 playerNew1)
		{
			TerritoryStateBase ts = _territories[territoryIndex];
			ContinentStateBase cs = _continents[ts.Continent];
			Int32 continentPlayerOld = cs.Player;

			if (playerNew1 == Int32.MinValue && armiesNew1 > 0)
			{
				throw new Exception("OccupyTerritory error");
			}
			if (armiesNew1 < 0)
			{
				throw new Exception("OccupyTerritory error");
			}

			if (playerOld1 != Int32.MinValue)
			{
				// territory
				_players[playerOld1].RemoveTerritory(territoryIndex);

				// continent
				if (cs.Player == playerOld1)
				{
					cs.Player_Internal = Int32.MinValue;
					_players[playerOld1].RemoveContinent(ts.Continent);
				}
			}

			// territory
			ts.Armies_Internal = armiesNew1;
			ts.Player_Internal = playerNew1;

			if (playerNew1 != Int32.MinValue)
			{
				// territory
				_players[playerNew1].AddTerritory(territoryIndex);

				// continent
				if (cs.IsConqueredByPlayer(playerNew1))
				{
					cs.Player_Internal = playerNew1;
					_players[playerNew1].AddContinent(ts.Continent);
				}
			}

			NotifyInfluenceCalculator_OnOccupyTerritory(territoryIndex, armiesOld1, playerOld1, continentPlayerOld); // important!

			_hashCode = _gsConstBase.HashCodeCalculator.CalcHashCode_TerritoryChange(_hashCode, territoryIndex, armiesOld1, playerOld1, armiesNew1, playerNew1);
		}

		/// <summary>
		/// The card type counts are read before and after AddCards so the hash can be updated from
		/// both.
		/// </summary>
		private void ReceiveCards(Int32 player, Int32[] cards)
		{
			Int32[] cardCountBefore = _players[player].Cards.CardTypesCount;

			_players[player].AddCards(cards);

			NotifyInfluenceCalculator_OnReceiveCards(player, cards); // important!

			_hashCode = _gsConstBase.HashCodeCalculator.CalcHashCode_CardsChange(_hashCode, player, cardCountBefore, _players[player].Cards.CardTypesCount);
		}

		private void RemoveCards(Int32 player, Int32[] cards)
		{
			Int32[] cardCountBefore = _players[player].Cards.CardTypesCount;

			_players[player].RemoveCards(cards);

			NotifyInfluenceCalculator_OnRemoveCards(player, cards); // important!

			_hashCode = _gsConstBase.HashCodeCalculator.CalcHashCode_CardsChange(_hashCode, player, cardCountBefore, _players[player].Cards.CardTypesCount);
		}

		/// <summary>
		/// Sets one turn field from an integer, with booleans passed as 0 or 1. The old value is
		/// read first for the hash update. That update is skipped for HasMoved and ArmiesToMove, so
		/// those fields do not affect the hash.
		/// </summary>
		private void ModifyPlayerTurn(Int32 type, Int32 value)
		{
			Int32 valueOld = 0;
			Boolean canUpdateHashCode = true;
			switch ((PlayerTurnModificationType) type)
			{
				case PlayerTurnModificationType.HasAttacked:
					valueOld = Convert.ToInt32(_playerTurn.HasAttacked);
					_playerTurn.HasAttacked_Internal = Convert.ToBoolean(value);
					break;
				case PlayerTurnModificationType.HasReinforced:
					valueOld = Convert.ToInt32(_playerTurn.HasReinforced);
					_playerTurn.HasReinforced_Internal = Convert.ToBoolean(value);
					break;
				case PlayerTurnModificationType.HasMoved:
					canUpdateHashCode = false;
					valueOld = Convert.ToInt32(_playerTurn.HasMoved);
					_playerTurn.HasMoved_Internal = Convert.ToBoolean(value);
					break;
				case PlayerTurnModificationType.HasHandedInCards:
					valueOld = Convert.ToInt32(_playerTurn.HasHandedInCards);
					_playerTurn.HasHandedInCards_Internal = Convert.ToBoolean(value);
					break;
				case PlayerTurnModificationType.CountTerritoriesConquered:
					valueOld = _playerTurn.CountTerritoriesConquered;
					_playerTurn.CountTerritoriesConquered_Internal = value;
					break;
				case PlayerTurnModificationType.ArmiesToAdd:
					valueOld = _playerTurn.ArmiesToAdd;
					_playerTurn.ArmiesToAdd_Internal = value;
					break;
				case PlayerTurnModificationType.ArmiesToMove:
					canUpdateHashCode = false;
					valueOld = _playerTurn.ArmiesToMove;
					_playerTurn.ArmiesToMove_Internal = value;
					break;
				case PlayerTurnModificationType.RoadActionCountToDo:
					valueOld = _playerTurn.RoadActionCountToDo;
					_playerTurn.RoadActionCountToDo = value;
					break;
				case PlayerTurnModificationType.RoadActionTypeToDo:
					valueOld = (Int32) _playerTurn.RoadActionTypeToDo;
					_playerTurn.RoadActionTypeToDo = (ResourceType) value;
					break;
			}

			if (canUpdateHashCode)
				_hashCode = _gsConstBase.HashCodeCalculator.CalcHashCode_PlayerTurnChange(_hashCode, (Int32) type, valueOld, value);
		}

		/// <summary>
		/// Sets a player field; FOWStatusDisplay is accepted and ignored, and no player-state atom
		/// changes the hash.
		/// </summary>
		private void ModifyPlayerState(Int32 player, Int32 type, Int32 value)
		{
			switch ((PlayerStateModificationType) type)
			{
				case PlayerStateModificationType.ArmiesLost:
					_players[player].ArmiesLost_Internal = value;
					break;
				case PlayerStateModificationType.HasPlaced:
					_players[player].HasPlaced_Internal = Convert.ToBoolean(value);
					break;
				case PlayerStateModificationType.FOWStatusDisplay:
					break;
			}
		}

		/// <summary>
		/// Replaces the whole turn with one built from pt and hashes each position from old to new;
		/// ptw must have at least as many elements as pt.
		/// </summary>
		protected virtual void ChangeTurn(Int32[] pt)
		{
			Int32[] ptw = _playerTurn.ToArray();
			_playerTurn = Create_PlayerTurn(pt);
			for (Int32 i = 0; i < pt.Length; i++)
			{
				Int32 before = ptw[i];
				Int32 after = pt[i];
				_hashCode = _gsConstBase.HashCodeCalculator.CalcHashCode_PlayerTurnChange(_hashCode, i, before, after);
			}
		}

		/// <summary>
		/// Turn count changes are not hashed.
		/// </summary>
		protected virtual void ChangeTurnCount(Int32 turn)
		{
			_turnCount = turn;
		}

		/// <summary>
		/// Sets a road's activation, tells all three calculators and hashes the change.
		/// </summary>
		private void ChangeRoadIsActivated(Int32 road, Boolean isActivated)
		{
			_roads[road].IsActivated = isActivated;

			NotifyInfluenceCalculator_OnChangeRoadIsActivated(road, isActivated); // important!

			_hashCode = _gsConstBase.HashCodeCalculator.CalcHashCode_RoadChange(_hashCode, road, isActivated);
		}

		/// <summary>
		/// Stores the new cost y in both directions; x is the previous cost and is passed only to
		/// the calculators and the hash.
		/// </summary>
		private void ArmiesLost(Int32 terrSource, Int32 terrDest, Int32 x, Int32 y)
		{
			_terr_SourceDest_ArmiesLost[terrSource, terrDest] = y;
			_terr_SourceDest_ArmiesLost[terrDest, terrSource] = y;

			NotifyInfluenceCalculator_OnChangeArmiesLost(terrSource, terrDest, x, y); // important!

			_hashCode = _gsConstBase.HashCodeCalculator.CalcHashCode_ArmiesLostChange(_hashCode, terrSource, terrDest, x, y);
		}

		/// <summary>
		/// Links two territories both ways. When they lie on different continents, each continent
		/// gets one more neighbour reference to the other and RemoveNeighbor drops one, so add and
		/// remove atoms must stay paired.
		/// </summary>
		private void AddNeighbor(Int32 terr1, Int32 terr2)
		{
			// territory
			_territories[terr1].AddNeighbor(terr2);
			_territories[terr2].AddNeighbor(terr1);

			// continent
			Int32 cont1 = _territories[terr1].Continent;
			Int32 cont2 = _territories[terr2].Continent;
			if (cont1 != cont2)
			{
				_continents[cont1].AddNeighborReference(cont2);
				_continents[cont2].AddNeighborReference(cont1);
			}
		}

		private void RemoveNeighbor(Int32 terr1, Int32 terr2)
		{
			// territory
			_territories[terr1].RemoveNeighbor(terr2);
			_territories[terr2].RemoveNeighbor(terr1);

			// continent
			Int32 cont1 = _territories[terr1].Continent;
			Int32 cont2 = _territories[terr2].Continent;
			if (cont1 != cont2)
			{
				_continents[cont1].RemoveNeighborReference(cont2);
				_continents[cont2].RemoveNeighborReference(cont1);
			}
		}

		/// <summary>
		/// Replaces the pair's road list in both directions with the same array and hashes the old
		/// list against the new one.
		/// </summary>
		private void RoadsUsed(Int32 terrSource, Int32 terrDest, Int32[] roads)
		{
			// note 1: parameter roads can be null

			Int32[] roadsBefore = _terr_SourceDest_RoadsUsed[terrSource, terrDest];
			_terr_SourceDest_RoadsUsed[terrSource, terrDest] = roads;
			_terr_SourceDest_RoadsUsed[terrDest, terrSource] = roads;

			_hashCode = _gsConstBase.HashCodeCalculator.CalcHashCode_RoadsUsedChange(_hashCode, terrSource, terrDest, roadsBefore, roads);
		}

		// PACKAGE METHODS (moves)

		protected void ModifyTerritory_Package(Int32 territory, Int32 armies, Boolean forward)
		{
			// Each package helper only appends one atom; nothing changes until ExecuteMove replays
			// it.
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.ModifyTerritory, territory, armies);
		}

		protected void OccupyTerritory_Package(Int32 territory, Int32 armiesOld, Int32 playerOld, Int32 armiesNew, Int32 playerNew, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.OccupyTerritory, territory, armiesOld, playerOld, armiesNew, playerNew);
		}

		protected void ReceiveCards_Package(Int32 player, Int32[] cards, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.ReceiveCards, player);
			// The card values follow the player, matching ExecuteMoveAtom, which reads them from
			// index 2.
			atom.Add(cards);
		}

		protected void RemoveCards_Package(Int32 player, Int32[] cards, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.RemoveCards, player);
			atom.Add(cards);
		}

		private void ModifyPlayerState_Package(Int32 player, Int32 type, Int32 value, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.ModifyPlayerState, player, type, value);
		}

		protected void ModifyPlayerTurn_Package(Int32 type, Int32 value, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.ModifyPlayerTurn, type, value);
		}

		protected void ChangeTurn_Package(Int32[] pt, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.ChangeTurn);
			atom.Add(pt);
		}

		private void ChangeTurnCount_Package(Int32 turn, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.ChangeTurnCount, turn);
		}

		protected void ChangeGameStatus_Package(GameStatusType gts, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.ChangeGameStatus, (Int32) gts);
		}

		/// <summary>
		/// Writes a ChangeRoadIsActivated atom with the flag as 0 or 1, so replaying it sets the
		/// road's activation to that value.
		/// </summary>
		private void ChangeRoadCanBeDeactivated_Package(Int32 road, Boolean canBeDeactivated, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.ChangeRoadIsActivated, road, Convert.ToInt32(canBeDeactivated));
		}

		private void ArmiesLost_Package(Int32 terrSource, Int32 terrDest, Int32 x, Int32 y, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.ArmiesLost, terrSource, terrDest, x, y);
		}

		private void AddNeighbor_Package(Int32 terr1, Int32 terr2, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.AddNeighbor, terr1, terr2);
		}

		private void RemoveNeighbor_Package(Int32 terr1, Int32 terr2, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.RemoveNeighbor, terr1, terr2);
		}

		/// <summary>
		/// Null roads give a three-element atom, which ExecuteMoveAtom replays as null.
		/// </summary>
		private void RoadsUsed_Package(Int32 terrSource, Int32 terrDest, Int32[] road, Boolean forward)
		{
			FastArrayList_Int32_NoBitIndex atom = GetNextMoveAtom(forward);
			atom.Add((Int32) MoveAtomType.RoadsUsed, terrSource, terrDest);
			if (road != null)
				atom.Add(road);
		}

		/// <summary>
		/// Packages a failed attack: the attacker's territory loses armiesAttack, and the defender
		/// goes from its current armies to armiesAttackNBAfter. Example: a defender holding 5 with
		/// 3 after gives a delta of -2, replayed forward as -2 and backward as +2. The attacker's
		/// ArmiesLost grows by armiesAttack and the defender's by 2, the negated delta.
		/// </summary>
		protected void Attack_Failure_Package(Int32 terrAttack, Int32 terrAttackNB, Int32 armiesAttack, Int32 armiesAttackNB, Int32 armiesAttackNBAfter)
		{
			_moveNewTemp = this.GetMoveNewTemp();

			Int32 armiesAttackNBNew = armiesAttackNBAfter - _territories[terrAttackNB].Armies;

			// HasAttacked is recorded only when it changes, so taking the move back does not clear
			// a flag set by an earlier attack.
			if (!_playerTurn.HasAttacked)
			{
				ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.HasAttacked, 1, true);
				ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.HasAttacked, 0, false);
			}
			ModifyTerritory_Package(terrAttack, armiesAttack * -1, true);
			ModifyTerritory_Package(terrAttack, armiesAttack, false);

			ModifyTerritory_Package(terrAttackNB, armiesAttackNBNew, true);
			ModifyTerritory_Package(terrAttackNB, armiesAttackNBNew * -1, false);

			Int32 player = _territories[terrAttack].Player;
			Int32 playerNB = _territories[terrAttackNB].Player;

			ModifyPlayerState_Package(player, (Int32) PlayerStateModificationType.ArmiesLost, _players[player].ArmiesLost + armiesAttack, true);
			ModifyPlayerState_Package(player, (Int32) PlayerStateModificationType.ArmiesLost, _players[player].ArmiesLost, false);
			ModifyPlayerState_Package(playerNB, (Int32) PlayerStateModificationType.ArmiesLost, _players[playerNB].ArmiesLost - armiesAttackNBNew, true);
			ModifyPlayerState_Package(playerNB, (Int32) PlayerStateModificationType.ArmiesLost, _players[playerNB].ArmiesLost, false);

			_moveNewTemp._parametersOriginal.Add(terrAttack, terrAttackNB, armiesAttack, armiesAttackNB, armiesAttackNBAfter);
			_moveNewTemp._type = MoveType.AttackFailure;
		}

		/// <summary>
		/// Packages a conquest: the source loses armiesAttack, and the target is occupied by the
		/// current player with armiesAttackNBNew. p and pn are read before anything changes.
		/// Packaging never mutates state, so every old value written into a backward atom is a
		/// current one.
		/// </summary>
		protected void Attack_Succes_Package(Int32 terrAttack, Int32 terrAttackNB, Int32 armiesAttack, Int32 armiesAttackNB, Int32 armiesAttackNBNew)
		{
			_moveNewTemp = GetMoveNewTemp();

			PlayerStateBase p = _players[_territories[terrAttack].Player];
			PlayerStateBase pn = _players[_territories[terrAttackNB].Player];

			Int32 addCards = 0;

			ModifyTerritory_Package(terrAttack, armiesAttack * -1, true);
			ModifyTerritory_Package(terrAttack, armiesAttack, false);

			OccupyTerritory_Package(terrAttackNB, _territories[terrAttackNB].Armies, _territories[terrAttackNB].Player, armiesAttackNBNew, _playerTurn.Player, true);
			OccupyTerritory_Package(terrAttackNB, armiesAttackNBNew, _playerTurn.Player, _territories[terrAttackNB].Armies, _territories[terrAttackNB].Player, false);

			if (!_playerTurn.HasAttacked)
			{
				ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.HasAttacked, 1, true);
				ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.HasAttacked, 0, false);
			}

			// One card is drawn while fewer territories than CardsMaxPerTurn have been conquered
			// this turn; with a limit of 1, only the first conquest draws.
			if (_playerTurn.CountTerritoriesConquered < _gsConstBase.RuleProfile.CardsMaxPerTurn)
			{
				Int32 gotCard = (Int32) GetNewCard();
				ReceiveCards_Package(_playerTurn.Player, new Int32[] { gotCard }, true);
				RemoveCards_Package(_playerTurn.Player, new Int32[] { gotCard }, false);
				addCards++;
			}

			// When the rule is on and the defender is losing its last territory, all of its cards
			// pass to the attacker; the backward atoms return them.
			if (_gsConstBase.RuleProfile.CardsDefeatedOpponent && pn.Territories.Count == 1 && pn.Cards.CardsCount > 0)
			{
				Int32[] cards = pn.Cards.CardsToInt;
				ReceiveCards_Package(_playerTurn.Player, cards, true);
				RemoveCards_Package(_playerTurn.Player, cards, false);
				RemoveCards_Package(pn.Index, cards, true);
				ReceiveCards_Package(pn.Index, cards, false);
				addCards += pn.Cards.CardsCount;
			}

			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.CountTerritoriesConquered, _playerTurn.CountTerritoriesConquered + 1, true);
			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.CountTerritoriesConquered, _playerTurn.CountTerritoriesConquered, false);

			// The attacker's losses are the armies sent minus those that arrived; the defender
			// loses every army it held on the target.
			ModifyPlayerState_Package(p.Index, (Int32) PlayerStateModificationType.ArmiesLost, p.ArmiesLost + (armiesAttack - armiesAttackNBNew), true);
			ModifyPlayerState_Package(p.Index, (Int32) PlayerStateModificationType.ArmiesLost, p.ArmiesLost, false);

			ModifyPlayerState_Package(pn.Index, (Int32) PlayerStateModificationType.ArmiesLost, pn.ArmiesLost + _territories[terrAttackNB].Armies, true);
			ModifyPlayerState_Package(pn.Index, (Int32) PlayerStateModificationType.ArmiesLost, pn.ArmiesLost, false);

			// CalcVictoriousPlayer skips the conquered territory, which will belong to the
			// attacker. If every other occupied territory is already the attacker's, the game is
			// marked ended, and taking back restores the status current at packaging.
			if (_playerTurn.Player == CalcVictoriousPlayer(terrAttackNB)) // GAME ENDED
			{
				ChangeGameStatus_Package(GameStatusType.Ended, true);
				ChangeGameStatus_Package(_gameStatus, false);
			}

			_moveNewTemp._countCardsReceived = addCards;
			_moveNewTemp._parametersOriginal.Add(terrAttack, terrAttackNB, armiesAttack, armiesAttackNB, armiesAttackNBNew);
			_moveNewTemp._type = MoveType.AttackSucces;
		}

		/// <summary>
		/// Packages a move of armiesMove armies out of terrSource, of which armiesAdd arrive at
		/// terrDest; the difference is not added anywhere. A vacant destination is occupied for the
		/// current player, an owned one just gains armies, and armiesAdd of 0 leaves it untouched.
		/// ArmiesToMove drops by armiesMove.
		/// </summary>
		protected void Move_Package(Int32 terrSource, Int32 terrDest, Int32 armiesMove, Int32 armiesAdd)
		{
			_moveNewTemp = GetMoveNewTemp();

			ModifyTerritory_Package(terrSource, armiesMove * -1, true);
			ModifyTerritory_Package(terrSource, armiesMove, false);

			if (armiesAdd > 0)
			{
				if (_territories[terrDest].Player == Int32.MinValue)
				{
					OccupyTerritory_Package(terrDest, 0, Int32.MinValue, armiesAdd, _playerTurn.Player, true);
					OccupyTerritory_Package(terrDest, armiesAdd, _playerTurn.Player, 0, Int32.MinValue, false);
				}
				else
				{
					ModifyTerritory_Package(terrDest, armiesAdd, true);
					ModifyTerritory_Package(terrDest, armiesAdd * -1, false);
				}
			}

			if (!_playerTurn.HasMoved)
			{
				ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.HasMoved, 1, true);
				ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.HasMoved, 0, false);
			}
			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.ArmiesToMove, _playerTurn.ArmiesToMove - armiesMove, true);
			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.ArmiesToMove, _playerTurn.ArmiesToMove, false);

			_moveNewTemp._parametersOriginal.Add(terrSource, terrDest, armiesMove, armiesAdd);
			_moveNewTemp._type = MoveType.Move;

			// Tags describe the move using pre-move counts: source full, source left with one army
			// (5 armies moving 4), or destination filled exactly to its maximum.
			if (_territories[terrSource].Armies == _territories[terrSource].ArmiesMax)
				_moveNewTemp.Tags |= MoveTagsType.MoveSourceArmiesMaxPerTerritory;
			if (_territories[terrSource].Armies == armiesMove + 1)
				_moveNewTemp.Tags |= MoveTagsType.MoveSourceAllMoved;
			if (_territories[terrDest].Armies + armiesAdd == _territories[terrDest].ArmiesMax)
				_moveNewTemp.Tags |= MoveTagsType.MoveDestArmiesMaxPerTerritory;
		}

		/// <summary>
		/// Packages reinforcement: sets HasReinforced, and sets ArmiesToAdd to
		/// CalcArmiesToAddReinforce for the current player. The backward atoms set ArmiesToAdd to 0
		/// rather than to its earlier value.
		/// </summary>
		protected void Reinforce_Package()
		{
			_moveNewTemp = GetMoveNewTemp();

			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.HasReinforced, 1, true);
			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.HasReinforced, 0, false);
			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.ArmiesToAdd, CalcArmiesToAddReinforce(_playerTurn.Player, true), true);
			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.ArmiesToAdd, 0, false);

			_moveNewTemp._type = MoveType.Reinforce;
		}

		/// <summary>
		/// Packages adding armies to one territory and deducts them from ArmiesToAdd; the
		/// AddArmiesAllAdded tag marks the move that uses up the last ones, for example 3 left and
		/// 3 added.
		/// </summary>
		protected void AddArmies_Package(Int32 terrAdd, Int32 armiesAdd)
		{
			_moveNewTemp = GetMoveNewTemp();

			ModifyTerritory_Package(terrAdd, armiesAdd, true);
			ModifyTerritory_Package(terrAdd, armiesAdd * -1, false);

			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.ArmiesToAdd, _playerTurn.ArmiesToAdd - armiesAdd, true);
			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.ArmiesToAdd, _playerTurn.ArmiesToAdd, false);

			if (_playerTurn.ArmiesToAdd - armiesAdd == 0)
			{
				_moveNewTemp.Tags |= MoveTagsType.AddArmiesAllAdded;
			}

			_moveNewTemp._parametersOriginal.Add(terrAdd, armiesAdd);
			_moveNewTemp._type = MoveType.AddArmies;
		}

		/// <summary>
		/// Packages switching one road on or off, and recalculates cost and route for every
		/// territory pair the change can affect. The road's current state decides the direction: an
		/// active road is being deactivated.
		/// </summary>
		protected virtual void ChangeActivationRoad_Package(Int32 road)
		{
			_moveNewTemp = this.GetMoveNewTemp();

			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.RoadActionCountToDo, _playerTurn.RoadActionCountToDo - 1, true);
			ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.RoadActionCountToDo, _playerTurn.RoadActionCountToDo, false);

			Int32 roadToChange = road;

			// Only territories reachable through active roads plus this road (listed as if active)
			// can have pairs that change. Their cached road sets are cleared so each is recomputed
			// at most once in this call.
			FillConnectingTerritories(roadToChange, new Int32[] { road }, null, 0, _temp_Terrs_Connected);
			Int32 calculationTerrsCount = _temp_Terrs_Connected.Count;
			for (Int32 i = 0; i < calculationTerrsCount; i++)
			{
				Int32 currentRoadToChangeTerrIndex = _temp_Terrs_Connected[i];
				_temp_Terr_Roads_Activated[currentRoadToChangeTerrIndex].Clear();
			}

			for (Int32 i = 0; i < calculationTerrsCount; i++)
			{
				Int32 calculationTerr1 = _temp_Terrs_Connected[i];
				for (Int32 j = i + 1; j < calculationTerrsCount; j++)
				{
					Int32 calculationTerr2 = _temp_Terrs_Connected[j];
					// Only pairs with a recorded best route are considered.
					if (_terr_SourceDest_RoadsUsed_Best[calculationTerr1, calculationTerr2] != null)
					{
						Boolean recalc = false;

						Int32 terr1 = calculationTerr1;
						Int32 terr2 = calculationTerr2;

						Int32[] roadsForToDo = null;
						Int32 armiesLostForToDo = Int32.MaxValue;

						// Deactivating: a pair is recalculated only if its current route uses this
						// road; other pairs keep their route.
						if (_roads[roadToChange].IsActivated)
						{
							if (_terr_SourceDest_RoadsUsed[terr1, terr2] == null || Array.IndexOf(_terr_SourceDest_RoadsUsed[terr1, terr2], roadToChange) < 0)
								continue;
							else
								recalc = true;
						}
						else
						{
							// see if re-calculation is any good

							if (Compare_Roads(_terr_SourceDest_RoadsUsed[terr1, terr2], _terr_SourceDest_RoadsUsed_Best[terr1, terr2]))
								continue;

							// Activating, after the same-route check: if every other road on the
							// best route is already active, the best route becomes available and
							// is taken as it is; if one of them is still inactive, a search is
							// needed.
							for (Int32 k = 0; k < _terr_SourceDest_RoadsUsed_Best[terr1, terr2].Length; k++)
							{
								// exclude roadToChange, we are testing the old situation where roadToChange is not activated
								Int32 roadBest = _terr_SourceDest_RoadsUsed_Best[terr1, terr2][k];
								if (roadBest != roadToChange)
								{
									RoadBase road1 = _roads[roadBest];
									if (road1.IsActivated == false)
									{
										recalc = true;
										break;
									}
								}
							}

							if (recalc == false)
							{
								roadsForToDo = _terr_SourceDest_RoadsUsed_Best[terr1, terr2];
								armiesLostForToDo = _terr_SourceDest_ArmiesLost_Best[terr1, terr2];
							}
						}

						// re-calc usage road(s) if possible
						if (recalc)
						{
							// Each territory's reachable roads are computed as they will be after
							// the change. When deactivating, this road is excluded; when
							// activating, it is treated as active. Distance 0 means only active
							// roads are followed.
							roadsForToDo = null;
							if (_temp_Terr_Roads_Activated[terr1].Count == 0)
							{
								FillConnectingRoads_FromTerr(terr1, _roads[roadToChange].IsActivated ? null : new Int32[] {roadToChange}, _roads[roadToChange].IsActivated ? new Int32[] {roadToChange} : null, 0, _temp_Terr_Roads_Activated[terr1]);
							}
							if (_temp_Terr_Roads_Activated[terr2].Count == 0)
							{
								FillConnectingRoads_FromTerr(terr2, _roads[roadToChange].IsActivated ? null : new Int32[] {roadToChange}, _roads[roadToChange].IsActivated ? new Int32[] {roadToChange} : null, 0, _temp_Terr_Roads_Activated[terr2]);
							}
							armiesLostForToDo = Calc_ArmiesLost_BestFirst(terr1, terr2, _temp_Terr_Roads_Activated[terr1], _temp_Terr_Roads_Activated[terr2], out roadsForToDo);
						}

						// update old data

						if (armiesLostForToDo != _terr_SourceDest_ArmiesLost[terr1, terr2])
						{
							if (armiesLostForToDo == Int32.MaxValue)
							{
								RemoveNeighbor_Package(terr1, terr2, true);
								AddNeighbor_Package(terr1, terr2, false);
							}
							else if (_terr_SourceDest_ArmiesLost[terr1, terr2] == Int32.MaxValue)
							{
								AddNeighbor_Package(terr1, terr2, true);
								RemoveNeighbor_Package(terr1, terr2, false);
							}
							ArmiesLost_Package(terr1, terr2, _terr_SourceDest_ArmiesLost[terr1, terr2], armiesLostForToDo, true);
							ArmiesLost_Package(terr1, terr2, armiesLostForToDo, _terr_SourceDest_ArmiesLost[terr1, terr2], false);
						}

						// Road lists are recorded only when they differ as sets.
						if (!Compare_Roads(roadsForToDo, _terr_SourceDest_RoadsUsed[terr1, terr2]))
						{
							RoadsUsed_Package(terr1, terr2, roadsForToDo, true);
							RoadsUsed_Package(terr1, terr2, _terr_SourceDest_RoadsUsed[terr1, terr2], false);
						}
					}
				}
			}

			// Sets the road's activation on replay; the atom is written after the pair updates, so
			// it runs last.
			ChangeRoadCanBeDeactivated_Package(road, !_roads[road].IsActivated, true);
			ChangeRoadCanBeDeactivated_Package(road, _roads[road].IsActivated, false);

			// The tag comes from the state before the move: an active road is being deactivated.
			if (_roads[road].IsActivated)
			{
				_moveNewTemp.Tags |= MoveTagsType.DeActivateRoad;
			}
			else
			{
				_moveNewTemp.Tags |= MoveTagsType.ActivateRoad;
			}

			_moveNewTemp._parametersOriginal.Add(road);
			_moveNewTemp._type = MoveType.ChangeActivationRoad;
		}

		/// <summary>
		/// Packages handing in a card set. If the player does not hold the cards, the move is
		/// tagged Illegal_HIC and no card atoms are written, but the resource atoms below are
		/// recorded either way.
		/// </summary>
		protected void HandInCards_Package(CardCollectionResource addNewValue)
		{
			_moveNewTemp = GetMoveNewTemp();

			if (!_playerTurn.HasHandedInCards)
			{
				ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.HasHandedInCards, 1, true);
				ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.HasHandedInCards, 0, false);
			}

			if (_playerTurn.PlayerState.Cards.Contains(addNewValue))
			{
				RemoveCards_Package(_playerTurn.Player, addNewValue.CardsToInt, true);
				ReceiveCards_Package(_playerTurn.Player, addNewValue.CardsToInt, false);
			}
			else
			{
				_moveNewTemp.Tags |= MoveTagsType.Illegal_HIC;
			}

			// Army resources add ResourceCount to the current amount and reset the road action
			// type to 0, so 2 ArmiesToAdd plus a set worth 5 gives 7. Any other resource sets the
			// road action count to ResourceCount, replacing the old count, and sets the action
			// type; taking back sets the count to 0.
			switch (addNewValue.ResourceType)
			{
				case ResourceType.ArmiesToMove:
					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.ArmiesToMove, addNewValue.ResourceCount + _playerTurn.ArmiesToMove, true);
					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.ArmiesToMove, _playerTurn.ArmiesToMove, false);

					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.RoadActionTypeToDo, 0, true); // reset SL/RA action
					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.RoadActionTypeToDo, (Int32) _playerTurn.RoadActionTypeToDo, false);
					break;
				case ResourceType.ArmiesToAdd:
					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.ArmiesToAdd, addNewValue.ResourceCount + _playerTurn.ArmiesToAdd, true);
					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.ArmiesToAdd, _playerTurn.ArmiesToAdd, false);

					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.RoadActionTypeToDo, 0, true); // reset SL/RA action
					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.RoadActionTypeToDo, (Int32) _playerTurn.RoadActionTypeToDo, false);
					break;
				default:
					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.RoadActionCountToDo, addNewValue.ResourceCount, true);
					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.RoadActionCountToDo, 0, false);

					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.RoadActionTypeToDo, (Int32) addNewValue.ResourceType, true); // SL or RA
					ModifyPlayerTurn_Package((Int32) PlayerTurnModificationType.RoadActionTypeToDo, (Int32) _playerTurn.RoadActionTypeToDo, false);
					break;
			}

			// Parameters are each card value, then the resource count and type.
			for (Int32 i = 0; i < addNewValue.CardsCount; i++)
			{
				_moveNewTemp._parametersOriginal.Add((Int32) addNewValue[i]);
			}
			_moveNewTemp._parametersOriginal.Add(addNewValue.ResourceCount, (Int32) addNewValue.ResourceType);
			_moveNewTemp._type = MoveType.HandInCards;
		}

		/// <summary>
		/// Packages handing the turn to the next player that owns territory. The backward turn atom
		/// is written first and the forward one last. A forward replay therefore runs the
		/// player-state, status and turn count atoms before the new turn takes over.
		/// </summary>
		protected void EndTurn_Package()
		{
			_moveNewTemp = GetMoveNewTemp();

			PlayerTurnBase possiblePt = CalcNextPlayerTurn();

			Boolean newRoundStarted = false;
			// A new round starts when the step from the current to the next player passes
			// _playerFirst, wrapping at the end. Example: four players, first 0, current 2, next
			// 0; j goes to 3 and then to 0, so the turn count rises. When the current player is
			// the first one, the walk is skipped.
			if (_playerTurn.Player != _playerFirst)
			{
				Int32 j = _playerTurn.Player;
				while (j != possiblePt.Player)
				{
					j++;
					if (j == _players.Length)
					{
						j = 0;
					}
					if (j == _playerFirst)
					{
						newRoundStarted = true;
					}
				}
			}

			ChangeTurn_Package(_playerTurn.ToArray(), false);

			// During placing, the ending player is marked as placed; if the next player has
			// already placed, the game switches to playing.
			if (_gameStatus == GameStatusType.Placing)
			{
				ModifyPlayerState_Package(_playerTurn.Player, (Int32) PlayerStateModificationType.HasPlaced, 1, true);
				ModifyPlayerState_Package(_playerTurn.Player, (Int32) PlayerStateModificationType.HasPlaced, 0, false);
			}

			if (_gameStatus == GameStatusType.Placing && _players[possiblePt.Player].HasPlaced)
			{
				ChangeGameStatus_Package(GameStatusType.Playing, true);
				ChangeGameStatus_Package(GameStatusType.Placing, false);
			}

			if (newRoundStarted)
			{
				ChangeTurnCount_Package(_turnCount + 1, true);
				ChangeTurnCount_Package(_turnCount, false);
			}

			ChangeTurn_Package(possiblePt.ToArray(), true);
			_moveNewTemp._type = MoveType.EndTurn;
		}

		/// <summary>
		/// A calculator receives events only when it is attached and not frozen.
		/// </summary>
		private Boolean InfluenceAttackCalculator_Enabled()
		{
			return _influenceAttackCalculator != null && _influenceAttackCalculator.FreezeState == false;
		}

		private Boolean InfluenceMoveCalculator_Enabled()
		{
			return _influenceMoveCalculator != null && _influenceMoveCalculator.FreezeState == false;
		}

		private Boolean InfluenceDistanceCalculator_Enabled()
		{
			return _influenceDistanceCalculator != null && _influenceDistanceCalculator.FreezeState == false;
		}

		/// <summary>
		/// Only the attack calculator is told of army and card changes; occupation goes to the
		/// attack and move calculators, and cost and road changes go to all three.
		/// </summary>
		private void NotifyInfluenceCalculator_OnModifyTerritory(Int32 territory, Int32 armies)
		{
			if (InfluenceAttackCalculator_Enabled())
				_influenceAttackCalculator.UpdateInfluenceModifyTerritory(territory, armies);
		}

		private void NotifyInfluenceCalculator_OnOccupyTerritory(Int32 territory, Int32 armiesOld, Int32 playerOld, Int32 continentPlayerOld)
		{
			if (InfluenceAttackCalculator_Enabled())
				_influenceAttackCalculator.UpdateInfluenceOccupyTerritory(territory, armiesOld, playerOld, continentPlayerOld);
			if (InfluenceMoveCalculator_Enabled())
				_influenceMoveCalculator.UpdateInfluenceOccupyTerritory(territory, armiesOld, playerOld, continentPlayerOld);
		}

		private void NotifyInfluenceCalculator_OnChangeArmiesLost(Int32 terrSource, Int32 terrDest, Int32 x, Int32 y)
		{
			if (InfluenceAttackCalculator_Enabled())
				_influenceAttackCalculator.UpdateInfluenceChangeArmiesLost(terrSource, terrDest, x, y);
			if (InfluenceMoveCalculator_Enabled())
				_influenceMoveCalculator.UpdateInfluenceChangeArmiesLost(terrSource, terrDest, x, y);
			if (InfluenceDistanceCalculator_Enabled())
				_influenceDistanceCalculator.UpdateInfluenceChangeArmiesLost(terrSource, terrDest, x, y);
		}

		private void NotifyInfluenceCalculator_OnChangeRoadIsActivated(Int32 road, Boolean isActivated)
		{
			if (InfluenceAttackCalculator_Enabled())
				_influenceAttackCalculator.UpdateInfluenceChangeRoadIsActivated(road, isActivated);
			if (InfluenceMoveCalculator_Enabled())
				_influenceMoveCalculator.UpdateInfluenceChangeRoadIsActivated(road, isActivated);
			if (InfluenceDistanceCalculator_Enabled())
				_influenceDistanceCalculator.UpdateInfluenceChangeRoadIsActivated(road, isActivated);
		}

		private void NotifyInfluenceCalculator_OnReceiveCards(Int32 player, Int32[] cards)
		{
			if (InfluenceAttackCalculator_Enabled())
				_influenceAttackCalculator.UpdateInfluenceReceiveCards(player, cards);
		}

		private void NotifyInfluenceCalculator_OnRemoveCards(Int32 player, Int32[] cards)
		{
			if (InfluenceAttackCalculator_Enabled())
				_influenceAttackCalculator.UpdateInfluenceRemoveCards(player, cards);
		}

		/// <summary>
		/// Both territories must pass; the base versions allow every territory and road, and being
		/// virtual they can be overridden to restrict them.
		/// </summary>
		public Boolean MutationAllowed_Terr(Int32 terr1, Int32 terr2, Int32 playerMutate)
		{
			return this.MutationAllowed_Terr(terr1, playerMutate) && this.MutationAllowed_Terr(terr2, playerMutate);
		}

		public virtual Boolean MutationAllowed_Terr(Int32 terr, Int32 playerMutate)
		{
			return true;
		}

		public virtual Boolean MutationAllowed_Road(Int32 road, Int32 playerMutate)
		{
			return true;
		}

		/// <summary>
		/// Next player index after player that owns at least one territory, wrapping to 0. At least
		/// one player must own territory, or the loop never ends; if only player itself does, it is
		/// returned.
		/// </summary>
		public Int32 CalcNextPlayer(Int32 player)
		{
			Int32 retVal = player + 1;
			while (true)
			{
				if (retVal == _players.Length)
					retVal = 0;
				if (_players[retVal].Territories.Count > 0)
					return retVal;
				retVal++;
			}
		}

		/// <summary>
		/// Same search going backwards, wrapping to the last index.
		/// </summary>
		public Int32 CalcPrevPlayer(Int32 player)
		{
			Int32 retVal = player - 1;
			while (true)
			{
				if (retVal < 0)
					retVal = _players.Length - 1;
				if (_players[retVal].Territories.Count > 0)
					return retVal;
				retVal--;
			}
		}

		/// <summary>
		/// These getters return the live objects, so changes made through them bypass atoms and the
		/// hash.
		/// </summary>
		public TerritoryStateBase GetTerritoryState(Int32 territory)
		{
			return _territories[territory];
		}

		public PlayerStateBase GetPlayerState(Int32 player)
		{
			return _players[player];
		}

		public ContinentStateBase GetContinentState(Int32 continent)
		{
			return _continents[continent];
		}

		public RoadBase GetRoad(Int32 road)
		{
			return _roads[road];
		}

		// GAME SETUP INFORMATION FUNCTIONS (rules specific, that's why they are in this area of the file)

		public Int32 CalcArmiesToAddReinforce(Int32 player, Boolean considerOtherTurns)
		{
			// Reinforcement is territories divided by ReinforceTerritoriesPerArmy, rounded, then
			// raised to ReinforceMin. With considerOtherTurns it is also capped by
			// CalcArmiesToAddPotential. Math.Round rounds halves to even: 14 territories at 3 per
			// army give 4.67 and so 5, while 13 at 2 give 6.5 and so 6. A player without territory
			// gets 0.
			Int32 terrCount = _players[player].Territories.Count;
			if (terrCount == 0)
				return 0;

			Int32 retVal = (Int32) Math.Round((Double) terrCount / (Double) _gsConstBase.RuleProfile.ReinforceTerritoriesPerArmy);
			if (retVal < _gsConstBase.RuleProfile.ReinforceMin)
				retVal = _gsConstBase.RuleProfile.ReinforceMin;

			if (considerOtherTurns)
			{
				Int32 pptc = _players[player].CalcArmiesToAddPotential(retVal);
				if (retVal > pptc)
					retVal = pptc;
			}

			return retVal;
		}

		public Int32 CalcArmiesToAddContinents(Int32 player, Boolean considerOtherTurns)
		{
			// Sums the bonus of each continent the player owns, with the same optional cap.
			Int32 retVal = 0;
			for (Int32 i = 0, j = _players[player].Continents.Count; i < j; i++)
			{
				retVal += _continents[_players[player].Continents[i]].Armies;
			}

			if (considerOtherTurns)
			{
				Int32 pptc = _players[player].CalcArmiesToAddPotential(retVal);
				if (retVal > pptc)
					retVal = pptc;
			}

			return retVal;
		}

		public Int32 CalcArmiesMaxToAdd(Int32 territory)
		{
			// Room left on a territory; it is negative if the territory holds more than ArmiesMax.
			Int32 max = _territories[territory].ArmiesMax;
			Int32 retVal = max - _territories[territory].Armies;
			return retVal;
		}

		public Int32 CalcArmiesMaxToAdd(Int32 territory, Int32 toAdd)
		{
			// Room capped at toAdd: room 7 with toAdd 4 gives 4.
			Int32 retVal = CalcArmiesMaxToAdd(territory);
			if (retVal > toAdd)
				retVal = toAdd;
			return retVal;
		}

		/// <summary>
		/// Most armies that may go from terrAttack to terrOther: the target's room, plus the pair's
		/// route cost when RoadType is Exact. The result is then capped at source minus one, so one
		/// army stays behind. Example: room 5, cost 3, source 6 gives 8, capped to 5.
		/// </summary>
		private Int32 CalcArmiesMax(Int32 terrAttack, Int32 terrOther, Int32 source)
		{
			Int32 maxNew = CalcArmiesMaxToAdd(terrOther);
			if (_gsConstBase.RoadType == BattleType.Exact)
				maxNew += _terr_SourceDest_ArmiesLost[terrAttack, terrOther];
			if (maxNew > source - 1)
				maxNew = source - 1;
			return maxNew;
		}

		/// <summary>
		/// Caps max by CalcArmiesMax.
		/// </summary>
		public Int32 CalcMovementsMax(Int32 terrAttack, Int32 terrOther, Int32 source, Int32 max)
		{
			Int32 maxNew = CalcArmiesMax(terrAttack, terrOther, source);
			Int32 retVal = max;
			if (retVal > maxNew)
				retVal = maxNew;
			return retVal;
		}

		/// <summary>
		/// Free room over the player's territories in a continent, using the placing or playing
		/// limit depending on game status. It stops once the sum reaches maxToAdd, so it may exceed
		/// it. With limit 10, holdings 7 and 4 and maxToAdd 2, it stops after the first territory
		/// at 3.
		/// </summary>
		public Int32 CalcArmiesMaxToAdd_Cont(Int32 continent, Int32 player, Int32 maxToAdd)
		{
			Int32 armiesPerTerr = _gameStatus == GameStatusType.Placing ? _gsConstBase.RuleProfile.PlacingArmiesMaxPerTerritory : _gsConstBase.RuleProfile.ArmiesMaxPerTerritory;
			Int32 retVal = 0;

			Int32[] terrsContinent = _continents[continent].Territories.Array;
			for (Int32 i = 0, j = _continents[continent].Territories.Count; i < j; i++)
			{
				Int32 terrContinent = terrsContinent[i];
				if (_territories[terrContinent].Player == player)
				{
					Int32 temp = armiesPerTerr - _territories[terrContinent].Armies;
					if (temp < 0)
						temp = 0;
					retVal += temp;
					if (retVal >= maxToAdd)
						break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Reinforcement as if one player held every territory, without the minimum or any cap.
		/// </summary>
		public Int32 CalcTheoreticalMaxArmiesToAddReinforce()
		{
			Int32 retVal = (Int32) Math.Round((Double) _territories.Length / (Double) _gsConstBase.RuleProfile.ReinforceTerritoriesPerArmy);
			return retVal;
		}

		/// <summary>
		/// Sum of every continent bonus.
		/// </summary>
		public Int32 CalcTheoreticalMaxArmiesToAddContinents()
		{
			Int32 retVal = 0;
			for (Int32 i = 0; i < _continents.Length; i++)
			{
				retVal += _continents[i].Armies;
			}
			return retVal;
		}

		/// <summary>
		/// Hands out the internal arrays themselves, not copies.
		/// </summary>
		public void GetAllObjects(out TerritoryStateBase[] territories, out ContinentStateBase[] continents, out PlayerStateBase[] players)
		{
			territories = _territories;
			continents = _continents;
			players = _players;
		}

		public void GetAllObjects(out TerritoryStateBase[] territories, out ContinentStateBase[] continents)
		{
			territories = _territories;
			continents = _continents;
		}

		public void GetAllObjects(out TerritoryStateBase[] territories)
		{
			territories = _territories;
		}

		public void GetAllObjects(out RoadBase[] roads)
		{
			roads = _roads;
		}

		/// <summary>
		/// Checks run in order, and the first failure gives the message. The territory must be able
		/// to attack some neighbour, belong to the player on turn, be mutable and hold more than
		/// one army.
		/// </summary>
		public FunctionResult IsAttackAllowed(Int32 attackTerritory)
		{
			if (_territories[attackTerritory].CanAttackNeighbor() == false)
				return new FunctionResult(false, new ErrorResult("noattackpossiblefrom"));
			if (_territories[attackTerritory].Player != _playerTurn.Player)
				return new FunctionResult(false, new ErrorResult("selectyourterritory"));
			if (MutationAllowed_Terr(attackTerritory, _playerTurn.Player) == false)
				return new FunctionResult(false, new ErrorResult("noattackpossiblefrom"));
			if (_territories[attackTerritory].Armies == 1)
				return new FunctionResult(false, new ErrorResult("selectyourterritoryarmies"));
			return new FunctionResult(true);
		}

		/// <summary>
		/// Adds checks that the target is a different territory, owned by another player and not
		/// vacant, a neighbour, and mutable.
		/// </summary>
		public virtual FunctionResult IsAttackAllowed(Int32 attackTerritory, Int32 defendingTerritory)
		{
			FunctionResult retVal = this.IsAttackAllowed(attackTerritory);
			if (!retVal.Succes)
				return retVal;
			if (attackTerritory == defendingTerritory) // same territory selected
				return new FunctionResult(false, new ErrorResult("selectdifferentterritory"));
			if (_territories[defendingTerritory].Player == _playerTurn.Player || _territories[defendingTerritory].Player == Int32.MinValue)
				return new FunctionResult(false, new ErrorResult("selectenemyterritory"));
			if (_territories[attackTerritory].Neighbors.Contains(defendingTerritory) == false)
				return new FunctionResult(false, new ErrorResult("selectneighbor"));
			if (MutationAllowed_Terr(defendingTerritory, _playerTurn.Player) == false)
				return new FunctionResult(false, new ErrorResult("noattackpossibleto"));
			return new FunctionResult(true);
		}

		/// <summary>
		/// The attack size must be 1 to armies minus one, the defender's count may not exceed the
		/// attacker's, and the defender must keep at least one army. Numeric failures carry no
		/// message.
		/// </summary>
		public FunctionResult IsAttack_FailureAllowed(Int32 territoryAttack, Int32 territoryDefend, Int32 armiesAttack, Int32 armiesDefend, Int32 armiesDefendNew)
		{
			FunctionResult mes = IsAttackAllowed(territoryAttack, territoryDefend);
			if (!mes.Succes)
				return mes;
			if (armiesAttack > _territories[territoryAttack].Armies - 1 || armiesAttack <= 0)
				return new FunctionResult(false);
			if (armiesDefend > armiesAttack)
				return new FunctionResult(false);
			if (armiesDefendNew <= 0)
				return new FunctionResult(false);
			return new FunctionResult(true);
		}

		/// <summary>
		/// For a conquest, the defender's count must be 1 to armiesAttack, and the surviving
		/// attackers armiesAttackNew 1 to armiesDefend.
		/// </summary>
		public FunctionResult IsAttack_SuccesAllowed(Int32 territoryAttack, Int32 territoryDefend, Int32 armiesAttack, Int32 armiesDefend, Int32 armiesAttackNew)
		{
			FunctionResult mes = IsAttackAllowed(territoryAttack, territoryDefend);
			if (!mes.Succes)
				return mes;
			if (armiesAttack > _territories[territoryAttack].Armies - 1 || armiesAttack <= 0)
				return new FunctionResult(false);
			if (armiesDefend > armiesAttack || armiesDefend <= 0)
				return new FunctionResult(false);
			if (armiesAttackNew > armiesDefend || armiesAttackNew <= 0)
				return new FunctionResult(false);
			return new FunctionResult(true);
		}

		/// <summary>
		/// The same kind of checks as for an attack, applied to the source of a move.
		/// </summary>
		public FunctionResult IsMoveArmiesAllowed(Int32 sourceTerr)
		{
			if (!_territories[sourceTerr].CanMoveToNeighbor())
				return new FunctionResult(false, new ErrorResult("nomovepossiblefrom"));
			if (_territories[sourceTerr].Player != _playerTurn.Player)
				return new FunctionResult(false, new ErrorResult("selectyourterritory"));
			if (MutationAllowed_Terr(sourceTerr, _playerTurn.Player) == false)
				return new FunctionResult(false, new ErrorResult("nomovepossiblefrom"));
			if (_territories[sourceTerr].Armies == 1)
				return new FunctionResult(false, new ErrorResult("selectyourterritoryarmies"));
			return new FunctionResult(true);
		}

		public FunctionResult IsMoveArmiesAllowed(Int32 sourceTerr, Int32 destTerr)
		{
			FunctionResult mes = IsMoveArmiesAllowed(sourceTerr);
			if (!mes.Succes)
				return mes;
			if (sourceTerr == destTerr)
				return new FunctionResult(false, new ErrorResult("selectdifferentterritory"));
			// A foreign destination is rejected; while vacant territories remain, the message asks
			// for an own or empty territory.
			if (_territories[destTerr].Player != _playerTurn.Player && _territories[destTerr].Player != Int32.MinValue)
			{
				if (TerritoriesVacantRemaining())
					return new FunctionResult(false, new ErrorResult("selectyouroremptyterritory"));
				return new FunctionResult(false, new ErrorResult("selectyourterritory"));
			}
			if (!_territories[sourceTerr].Neighbors.Contains(destTerr))
				return new FunctionResult(false, new ErrorResult("selectneighbor"));
			if (_territories[destTerr].Armies == _territories[destTerr].ArmiesMax)
				return new FunctionResult(false, new ErrorResult("territorymaxarmies"));
			if (MutationAllowed_Terr(destTerr, _playerTurn.Player) == false)
				return new FunctionResult(false, new ErrorResult("nomovepossibleto"));
			return new FunctionResult(true);
		}

		/// <summary>
		/// source must be positive, at least moveArmies, and no more than CalcMovementsMax for this
		/// pair, given the source territory's armies and the turn's ArmiesToMove. moveArmies must
		/// not be negative.
		/// </summary>
		public FunctionResult IsMoveArmiesAllowed(Int32 sourceTerr, Int32 destTerr, Int32 source, Int32 moveArmies)
		{
			FunctionResult mes = this.IsMoveArmiesAllowed(sourceTerr, destTerr);
			if (!mes.Succes)
				return mes;
			if (source <= 0)
				return new FunctionResult(false);
			if (source < moveArmies)
				return new FunctionResult(false);
			if (moveArmies < 0)
				return new FunctionResult(false);
			if (source > this.CalcMovementsMax(sourceTerr, destTerr, _territories[sourceTerr].Armies, _playerTurn.ArmiesToMove))
				return new FunctionResult(false);
			return new FunctionResult(true);
		}

		/// <summary>
		/// Adding needs placing or playing status, an own, mutable, not full territory, and armies
		/// left to add.
		/// </summary>
		public FunctionResult IsAddArmiesAllowed(Int32 territory)
		{
			if (_gameStatus != GameStatusType.Placing && _gameStatus != GameStatusType.Playing)
				return new FunctionResult(false, new ErrorResult("noaddarmiespossible"));
			if (_territories[territory].Player != _playerTurn.Player)
				return new FunctionResult(false, new ErrorResult("selectyourterritory"));
			if (MutationAllowed_Terr(territory, _playerTurn.Player) == false)
				return new FunctionResult(false, new ErrorResult("noaddarmiespossible"));
			if (_territories[territory].Armies == _territories[territory].ArmiesMax)
				return new FunctionResult(false, new ErrorResult("territorymaxarmies"));
			if (_playerTurn.ArmiesToAdd == 0)
				return new FunctionResult(false, new ErrorResult("noaddarmiespossible"));
			return new FunctionResult(true);
		}

		/// <summary>
		/// The amount must be 1 to the territory's room.
		/// </summary>
		public FunctionResult IsAddArmiesAllowed(Int32 territory, Int32 source)
		{
			FunctionResult mes = IsAddArmiesAllowed(territory);
			if (!mes.Succes)
				return mes;
			if (source <= 0)
				return new FunctionResult(false);
			if (source > this.CalcArmiesMaxToAdd(territory))
				return new FunctionResult(false);
			return new FunctionResult(true);
		}

		/// <summary>
		/// Picks the message by road type and current state: WaterToWater roads get one message
		/// pair, territory roads another, and other types an empty one. An active road that cannot
		/// be deactivated, or a turn that cannot change this road type, is refused.
		/// </summary>
		public FunctionResult IsChangeActivationRoadAllowed(Int32 road)
		{
			String mesFalse = String.Empty;
			String mesTrue = String.Empty;

			switch (_roads[road].Type)
			{
				case RoadType.WaterToWater:
					mesFalse = "noslactivationpossible";
					mesTrue = "nosldeactivationpossible";
					break;
				case RoadType.TerritoryToTerritory:
				case RoadType.TerritoryToWater:
					mesFalse = "noroadactivationpossible";
					mesTrue = "noroaddeactivationpossible";
					break;
			}

			String mes = String.Empty;
			if (_roads[road].IsActivated == false)
				mes = mesFalse;
			else if (_roads[road].IsActivated == true)
				mes = mesTrue;

			if (_roads[road].IsActivated && !_roads[road].CanBeDeactivated)
				return new FunctionResult(false, new ErrorResult(mes));

			if (!_playerTurn.CanChangeActivationRoad(_roads[road].Type))
				return new FunctionResult(false, new ErrorResult(mes));

			return new FunctionResult(true);
		}

		/// <summary>
		/// Replays a move: calculators are told before and after, and the atoms of the chosen
		/// direction run in list order. TakeBack also runs the backward list from first to last.
		/// </summary>
		public virtual void ExecuteMove(MoveBase z, MoveDirectionType direction)
		{
			if (InfluenceAttackCalculator_Enabled())
				_influenceAttackCalculator.ExecuteMove_Started(z, direction);
			if (InfluenceMoveCalculator_Enabled())
				_influenceMoveCalculator.ExecuteMove_Started(z, direction);
			if (InfluenceDistanceCalculator_Enabled())
				_influenceDistanceCalculator.ExecuteMove_Started(z, direction);

			if (direction == MoveDirectionType.TakeBack)
			{
				for (Int32 i = 0, j = z._atomsBackward.Count; i < j; i++)
				{
					this.ExecuteMoveAtom(z._atomsBackward[i]);
				}
			}
			else
			{
				for (Int32 i = 0, j = z._atomsForward.Count; i < j; i++)
				{
					this.ExecuteMoveAtom(z._atomsForward[i]);
				}
			}

			if (InfluenceAttackCalculator_Enabled())
				_influenceAttackCalculator.ExecuteMove_Ended(z, direction);
			if (InfluenceMoveCalculator_Enabled())
				_influenceMoveCalculator.ExecuteMove_Ended(z, direction);
			if (InfluenceDistanceCalculator_Enabled())
				_influenceDistanceCalculator.ExecuteMove_Ended(z, direction);
		}

		/// <summary>
		/// Territories other than terrSource that are reachable from any road at its centre grid
		/// element. It uses _temp_Terrs_Connected as scratch, so set must be a different list.
		/// </summary>
		protected void FillConnectingNeighbors(Int32 terrSource, Int32[] roadsActivatedOnly, Int32[] roadsExcluded, Int32 distance, FastArrayList_Int32 set)
		{
			set.Clear();
			Territory ter = _gsConstBase.Map.Territories[terrSource];
			Int32 i = 0;
			while (i < _gsConstBase.Map.GES[ter.GECenter.X, ter.GECenter.Y].Roads.Count)
			{
				Belmebex.Map.Roads.Road road = _gsConstBase.Map.GES[ter.GECenter.X, ter.GECenter.Y].Roads[i];
				FillConnectingTerritories(road.IndexGameState, roadsActivatedOnly, roadsExcluded, distance, _temp_Terrs_Connected);
				for (Int32 j = 0; j < _temp_Terrs_Connected.Count; j++)
				{
					Int32 terrCalc = _temp_Terrs_Connected[j];
					if (terrCalc != terrSource && !set.Contains(terrCalc))
					{
						set.Add(terrCalc);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Union of the roads reachable from every road at the territory's centre;
		/// _temp_Roads_Connected is scratch, so set must be a different list.
		/// </summary>
		public void FillConnectingRoads_FromTerr(Int32 terrSource, Int32[] roadsActivatedOnly, Int32[] roadsExcluded, Int32 distance, FastArrayList_Int32 set)
		{
			set.Clear();
			Territory ter = _gsConstBase.Map.Territories[terrSource];
			Int32 i = 0;
			while (i < _gsConstBase.Map.GES[ter.GECenter.X, ter.GECenter.Y].Roads.Count)
			{
				Belmebex.Map.Roads.Road road = _gsConstBase.Map.GES[ter.GECenter.X, ter.GECenter.Y].Roads[i];
				FillConnectingRoads(road.IndexGameState, roadsActivatedOnly, roadsExcluded, distance, _temp_Roads_Connected);
				for (Int32 j = 0; j < _temp_Roads_Connected.Count; j++)
				{
					Int32 roadCalc = _temp_Roads_Connected[j];
					if (!set.Contains(roadCalc))
					{
						set.Add(roadCalc);
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Finds the roads reachable from roadSource, then adds the territory at each end whose
		/// grid element is a territory centre, without duplicates.
		/// </summary>
		public void FillConnectingTerritories(Int32 roadSource, Int32[] roadsActivatedOnly, Int32[] roadsExcluded, Int32 distance, FastArrayList_Int32 set)
		{
			set.Clear();
			FillConnectingRoads(roadSource, roadsActivatedOnly, roadsExcluded, distance, _temp_Roads_Connected);
			for (Int32 i = 0; i < _temp_Roads_Connected.Count; i++)
			{
				Belmebex.Map.Roads.Road roadCalc = _gsConstBase.Map.Roads[_temp_Roads_Connected[i]];
				GridElement ege = _gsConstBase.Map.GES[roadCalc.GES[0].X, roadCalc.GES[0].Y];
				if ((ege.Location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
				{
					Int32 ege_tsge = ege.ClosedCurve.Territory.IndexGameState;
					if (!set.Contains(ege_tsge))
					{
						set.Add(ege_tsge);
					}
				}
				ege = _gsConstBase.Map.GES[roadCalc.GES[roadCalc.GES.Count - 1].X, roadCalc.GES[roadCalc.GES.Count - 1].Y];
				if ((ege.Location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
				{
					Int32 ege_tsge = ege.ClosedCurve.Territory.IndexGameState;
					if (!set.Contains(ege_tsge))
					{
						set.Add(ege_tsge);
					}
				}
			}
		}

		/// <summary>
		/// Clears set before the recursive fill.
		/// </summary>
		protected void FillConnectingRoads(Int32 roadSource, Int32[] roadsActivatedOnly, Int32[] roadsExcluded, Int32 distance, FastArrayList_Int32 set)
		{
			set.Clear();
			FillConnectingRoads_Internal(roadSource, roadsActivatedOnly, roadsExcluded, distance, set);
			return;
		}

		/// <summary>
		/// Flood over roads with a budget: distance counts how many excluded roads, or inactive
		/// roads not in roadsActivatedOnly, may be used. Such a road costs 1. A negative budget
		/// stops before adding it, and a road that spends the last unit is added but not extended.
		/// Example: with distance 1, active A leads to inactive B, which leads to active C; A and B
		/// are added, C is not. A road already in set is not visited again, even with more budget.
		/// </summary>
		private void FillConnectingRoads_Internal(Int32 roadSource, Int32[] roadsActivatedOnly, Int32[] roadsExcluded, Int32 distance, FastArrayList_Int32 set)
		{
			if (set.Contains(roadSource))
				return;

			Boolean subtractOne = false;
			if (roadsExcluded != null && Array.IndexOf(roadsExcluded, roadSource) >= 0)
				subtractOne = true;
			if (!_roads[roadSource].IsActivated && (roadsActivatedOnly == null || Array.IndexOf(roadsActivatedOnly, roadSource) < 0))
				subtractOne = true;
			if (subtractOne)
				distance--;

			if (distance < 0)
				return;

			set.Add(roadSource);

			if (subtractOne && distance == 0)
				return;

			Belmebex.Map.Roads.Road road = _gsConstBase.Map.Roads[roadSource];
			FillConnectingRoads_Internal(road.GES[0], roadsActivatedOnly, roadsExcluded, distance, set);
			FillConnectingRoads_Internal(road.GES[road.GES.Count - 1], roadsActivatedOnly, roadsExcluded, distance, set);
		}

		/// <summary>
		/// Recursion stops at territory centres, so roads chain only through other grid elements;
		/// from such an element, every attached road is tried with the same budget.
		/// </summary>
		private void FillConnectingRoads_Internal(Point p, Int32[] roadsActivatedOnly, Int32[] roadsExcluded, Int32 distance, FastArrayList_Int32 set)
		{
			GridElement ge = _gsConstBase.Map.GES[p.X, p.Y];
			if ((ge.Location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
				return;
			for (Int32 i = 0; i < ge.Roads.Count; i++)
			{
				FillConnectingRoads_Internal(ge.Roads[i].IndexGameState, roadsActivatedOnly, roadsExcluded, distance, set);
			}
		}

		/// <summary>
		/// Cheapest road route from terrSource to terrDest over the roads in both input sets,
		/// summing each road's ArmiesLost. It returns Int32.MaxValue with null roads for the same
		/// territory, for no shared road, or when no route exists. Otherwise roadsForToDo lists the
		/// route's roads.
		/// </summary>
		public Int32 Calc_ArmiesLost_BestFirst(Int32 terrSource, Int32 terrDest, FastArrayList_Int32 roadsConnectedSource, FastArrayList_Int32 roadsConnectedDest, out Int32[] roadsForToDo)
		{
			roadsForToDo = null;

			if (terrSource == terrDest)
				return Int32.MaxValue;

			_temp_Roads_Connected.Clear();

			Belmebex.Map.Map map = _gsConstBase.Map;
			Boolean seaPresent = false;

			// A road qualifies when it is in both sets and touches no territory besides these two.
			// A road touching territories {3,7}, with source 3 and dest 7, leaves 0 and is kept;
			// one touching {3,5} leaves 1 and is dropped.
			for (Int32 i = 0, j = roadsConnectedSource.Count; i < j; i++)
			{
				Int32 roadCalc = roadsConnectedSource[i];
				FastArrayList_Int32 terrsCalc = map.Roads[roadCalc].GetTerritories();
				Int32 copyTerrsCalc = terrsCalc.Count;
				if (terrsCalc.Contains(terrSource))
					copyTerrsCalc--;
				if (terrsCalc.Contains(terrDest))
					copyTerrsCalc--;
				if (copyTerrsCalc <= 0 && roadsConnectedDest.Contains(roadCalc))
				{
					_temp_Roads_Connected.Add(roadCalc);
					if (!seaPresent && _roads[roadCalc].Type == RoadType.WaterToWater)
						seaPresent = true;
				}
			}

			if (_temp_Roads_Connected.Count == 0)
				return Int32.MaxValue;

			// The straight-line distance estimate is scaled by the plain factor, or by the sea
			// per-grid-element factor if any candidate is a water road.
			Single maxMultiplication = UtilConstants.ArmiesLost_PerGE_Plain;
			if (seaPresent)
				maxMultiplication = UtilConstants.ArmiesLost_PerGE_Sea;

			Point terrAttackPoint = map.Territories[terrSource].GECenter;
			Point terrDefendPoint = map.Territories[terrDest].GECenter;

			GridElement geAttack = map.GES[terrAttackPoint.X, terrAttackPoint.Y];
			GridElement geDefend = map.GES[terrDefendPoint.X, terrDefendPoint.Y];

			// Created once on first use; the done set is sized from the grid dimensions.
			if (_fringe_RoadCalc == null)
			{
				_fringe_RoadCalc = new List<IIndex>();
				_fringe_Done_RoadCalc = new FastArrayList_IIndex(10, map.GECalculator.GridGrootte.X * map.GECalculator.GridGrootte.Y - 1, false);
				_nodes_ReturnToCache_RoadCalc = new List<Node_PathFinding>();
				_sort_RoadCalc = new Sort_Node_PathFinding();
			}

			_fringe_RoadCalc.Clear();
			_fringe_Done_RoadCalc.Clear();
			_nodes_ReturnToCache_RoadCalc.Clear();

			Node_PathFinding root = Node_PathFinding.CreateOrGetFromCache();
			// Every node taken from the cache is recorded so it can be returned later.
			_nodes_ReturnToCache_RoadCalc.Add(root);
			root._ge = geAttack;
			root._distanceToSource = 0d;
			root._distanceToDest = CalcDistance(terrAttackPoint, terrDefendPoint, map.CrossMapBoundary, false) * maxMultiplication;
			root._extraPathCost = 0;
			root._previous = null;
			root._tag = Int32.MinValue;
			_fringe_RoadCalc.Add(root);

			Node_PathFinding nodeEnd = null;

			// The fringe is sorted after each expansion and its last element is taken, so
			// Sort_Node_PathFinding's order decides which node comes next. Reaching the
			// destination centre ends the search, and a node already in the done set is not
			// expanded again.
			while (_fringe_RoadCalc.Count > 0)
			{
				Node_PathFinding top = (Node_PathFinding) _fringe_RoadCalc[_fringe_RoadCalc.Count - 1];
				_fringe_RoadCalc.RemoveAt(_fringe_RoadCalc.Count - 1);

				if (top._ge.CoordinaatGrid == terrDefendPoint)
				{
					nodeEnd = top;
					break;
				}

				if (!_fringe_Done_RoadCalc.Contains(top))
				{
					_fringe_Done_RoadCalc.Add(top);

					List<Belmebex.Map.Roads.Road> roads = top._ge.Roads;
					for (Int32 i = 0, j = roads.Count; i < j; i++)
					{
						RoadBase rCalc = _roads[roads[i].IndexGameState];

						if (_temp_Roads_Connected.Contains(rCalc.Index))
						{
							Point pNext = rCalc.GetOtherEnd(top._ge.CoordinaatGrid);

							GridElement geNext = map.GES[pNext.X, pNext.Y];
							if (!_fringe_Done_RoadCalc.Contains(geNext))
							{
								Node_PathFinding newNode = Node_PathFinding.CreateOrGetFromCache();
								_nodes_ReturnToCache_RoadCalc.Add(newNode);
								newNode._ge = geNext;
								// The path cost adds the road's ArmiesLost, and _tag keeps the
								// road so the route can be rebuilt.
								newNode._distanceToSource = top._distanceToSource + rCalc.ArmiesLost;
								newNode._distanceToDest = CalcDistance(geNext.CoordinaatGrid, terrDefendPoint, map.CrossMapBoundary, false) * maxMultiplication;
								newNode._extraPathCost = top._extraPathCost;
								newNode._previous = top;
								newNode._tag = rCalc.Index;

								_fringe_RoadCalc.Add(newNode);
							}
						}
					}

					_fringe_RoadCalc.Sort(_sort_RoadCalc);
				}
			}

			if (nodeEnd == null) // no route over these roads
			{
				for (Int32 i = 0, j = _nodes_ReturnToCache_RoadCalc.Count; i < j; i++)
				{
					_nodes_ReturnToCache_RoadCalc[i].ReturnToCache();
				}
				return Int32.MaxValue;
			}

			// Counts the edges from the end back to the root, then fills roadsForToDo in that same
			// order, so the first entry is the road that reaches terrDest.
			Int32 count = 0;
			Node_PathFinding n = nodeEnd;
			while (n != null)
			{
				if (n._previous != null)
					count++;
				n = n._previous;
			}
			roadsForToDo = new Int32[count];

			Int32 count1 = 0;
			n = nodeEnd;
			while (n != null)
			{
				if (n._previous != null)
				{
					roadsForToDo[count1] = n._tag;
					count1++;
				}
				n = n._previous;
			}

			// Nodes go back to the cache only after the route has been read from them.
			for (Int32 i = 0, j = _nodes_ReturnToCache_RoadCalc.Count; i < j; i++)
			{
				_nodes_ReturnToCache_RoadCalc[i].ReturnToCache();
			}

			// The rounded cost is capped at ArmiesMaxPerTerritory minus 2 and at half of it, and
			// raised to 0 if negative; with 20 per territory, a cost of 14 becomes 10.
			Int32 result = (Int32) Math.Round(nodeEnd._distanceToSource);

			if (result >= _gsConstBase.RuleProfile.ArmiesMaxPerTerritory - 1) // max enforced
				result = _gsConstBase.RuleProfile.ArmiesMaxPerTerritory - 2;

			if (result > _gsConstBase.RuleProfile.ArmiesMaxPerTerritory / 2)
				result = _gsConstBase.RuleProfile.ArmiesMaxPerTerritory / 2;

			if (result < 0)
				result = 0;

			return result;
		}

		/// <summary>
		/// Distance between grid points: the smaller of the direct one and, when the map wraps, the
		/// one across the side edge. For the wrapped one, the right point is measured to the left
		/// point shifted by the grid width. Example: width 20, points (2,5) and (18,5) give 16
		/// directly, and (18,5) to (22,5) gives 4. The wrapped value always uses
		/// UtilGraphics.CalcDistance, even when manhattan is set.
		/// </summary>
		public Double CalcDistance(Point p1, Point p2, Boolean crossMapBoundary, Boolean manhattan)
		{
			Double result1 = Double.MaxValue;
			if (manhattan)
				result1 = UtilGraphics.CalcDistance_Manhattan(p1, p2);
			else
				result1 = UtilGraphics.CalcDistance(p1, p2);

			Double result2 = Double.MaxValue;
			if (crossMapBoundary)
			{
				Point p1a = p1.X < p2.X ? p1 : p2;
				Point p2a = p1a == p1 ? p2 : p1;
				Point p2b = new Point(p1a.X + _gsConstBase.Map.GECalculator.GridGrootte.X, p1a.Y);
				result2 = UtilGraphics.CalcDistance(p2a, p2b);
			}

			if (result1 < result2)
				return result1;
			return result2;
		}

		// old depth first algorithm: to calc ArmiesLost and ActiveRoads for pair of terrs which don't yet have values assigned
		protected Int32 Calc_ArmiesLost_DepthFirst(Int32 terrSource, Int32 terrDest, FastArrayList_Int32 roadsConnectedSource, FastArrayList_Int32 roadsConnectedDest, out Int32[] roadsForToDo)
		{
			// note: path of roads in roadsForToDo sorted from terrSource to terrDest

			_temp_Roads_Connected.Clear();

			// Candidate roads are those in both sets; roads that touch other territories are not
			// filtered out here.
			for (Int32 i = 0, j = roadsConnectedSource.Count; i < j; i++)
			{
				Int32 roadCalc = roadsConnectedSource[i];
				if (roadsConnectedDest.Contains(roadCalc))
				{
					_temp_Roads_Connected.Add(roadCalc);
				}
			}

			roadsForToDo = null;

			if (_temp_Roads_Connected.Count == 0)
				return Int32.MaxValue;

			Single armiesLost = Single.MaxValue;
			_temp_Roads_Stack.Clear();
			_temp_Roads_Stack_Best.Clear();

			// Tries every simple road path between the two centres and keeps the cheapest; if no
			// path reaches the destination, roadsForToDo is an empty array.
			Calc_ArmiesLost_DepthFirst(_temp_Roads_Stack, _temp_Roads_Stack_Best, _temp_Roads_Connected, ref armiesLost, _gsConstBase.Map.Territories[terrSource].GECenter, _gsConstBase.Map.Territories[terrDest].GECenter);

			roadsForToDo = _temp_Roads_Stack_Best.ToArray(false);

			Int32 retVal = (Int32) Math.Round(armiesLost);

			// The cost is capped below ArmiesMovementMax and at ArmiesMaxPerTerritory minus 2;
			// with a movement max of 8, a cost of 9 becomes 7.
			if (retVal >= _gsConstBase.RuleProfile.ArmiesMovementMax) // movement max enforced
				retVal = _gsConstBase.RuleProfile.ArmiesMovementMax - 1;

			if (retVal >= _gsConstBase.RuleProfile.ArmiesMaxPerTerritory - 1) // max enforced
				retVal = _gsConstBase.RuleProfile.ArmiesMaxPerTerritory - 2;

			if (retVal < 0)
				retVal = 0;

			return retVal;
		}

		// recursive method
		private void Calc_ArmiesLost_DepthFirst(FastArrayList_Int32 stack, FastArrayList_Int32 stackBest, FastArrayList_Int32 connected, ref Single minimumArmiesLost, Point pointScan, Point pointArrive)
		{
			// At the destination the stack's road costs are summed, and only a strictly cheaper
			// sum replaces the best path, so ties keep the first path found.
			if (pointScan == pointArrive)
			{
				Single count = 0;
				for (Int32 i = 0; i < stack.Count; i++)
				{
					Int32 roadIndex = stack[i];
					count += _roads[roadIndex].ArmiesLost;
				}
				if (count < minimumArmiesLost)
				{
					minimumArmiesLost = count;
					stackBest.Clear();
					stackBest.Add(stack);
				}
			}
			else
			{
				// Otherwise each unused candidate road with an end at pointScan is pushed,
				// followed to its other end and popped. This tries every path without repeating a
				// road, so the time grows with the number of paths.
				for (Int32 i = 0; i < connected.Count; i++)
				{
					Int32 roadCalc = connected[i];
					if (!stack.Contains(roadCalc))
					{
						Belmebex.Map.Roads.Road road = _gsConstBase.Map.Roads[roadCalc];
						Point pNext = UtilConstants.EmptyPoint;
						if (road.GES[0] == pointScan)
						{
							pNext = road.GES[road.GES.Count - 1];
						}
						else if (road.GES[road.GES.Count - 1] == pointScan)
						{
							pNext = road.GES[0];
						}
						if (pNext != UtilConstants.EmptyPoint)
						{
							stack.Add(roadCalc);
							Calc_ArmiesLost_DepthFirst(stack, stackBest, connected, ref minimumArmiesLost, pNext, pointArrive);
							stack.RemoveAt(stack.Count - 1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Serialization hooks; only OnDeserialized does any work.
		/// </summary>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		}

		[OnSerialized]
		private void OnSerialized(StreamingContext context)
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
		}

		/// <summary>
		/// The scratch lists are NonSerialized and come back null, so they are rebuilt here. The
		/// calculators, the move being built and the best-first search state stay null until they
		/// are set or first used.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			_temp_Terrs_Connected = new FastArrayList_Int32(10, 63, false);
			_temp_Roads_Connected = new FastArrayList_Int32(10, 63, false);
			_temp_Roads_Stack = new FastArrayList_Int32(10, 63, true);
			_temp_Roads_Stack_Best = new FastArrayList_Int32(10, 63, true);

			_temp_Terr_Roads_Activated = new FastArrayList_Int32[_territories.Length];
			for (Int32 i = 0; i < _territories.Length; i++)
			{
				_temp_Terr_Roads_Activated[i] = new FastArrayList_Int32(5, 63, false);
			}
		}
	}
}

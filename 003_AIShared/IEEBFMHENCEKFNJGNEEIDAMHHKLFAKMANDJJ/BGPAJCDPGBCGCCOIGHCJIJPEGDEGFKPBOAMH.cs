/*
 * Produces per-player, per-continent and per-territory score inputs in which only part of the
 * board may change from the position captured at the start of a best-move search.
 * InitAtStartCalculateBestMove must run first: it sizes the arrays, records the starting owners,
 * armies, cards and values, and then picks the changeable continents. The score getters call
 * CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB and MPLMGEEOEGLBIJKMIDOMDDEKOHMIHGBDNHLC for the cached
 * changeable continent and territory sets. Outside those sets they replace or clamp current values
 * with the start values. The CalcScoreType in MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK picks clamping
 * (NodeTree modes) or plain replacement (Snapshot modes), and LJHEGCKINNDPKFEMKFHEJEDHLCOIHIMCMIBJ
 * resets the cache flags whenever the game state's modification counter moves.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;
using Belmebex.GlobalUtil;

namespace IEEBFMHENCEKFNJGNEEIDAMHHKLFAKMANDJJ
{
	/// <summary>
	/// Overrides the base getters so that continents and territories outside the changeable sets of
	/// the player on turn keep, or are bounded by, their start values. Every returned array is a
	/// field that the next call overwrites, so callers must copy a result if they need it after
	/// calling again.
	/// </summary>
	internal class BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH : EOMINMJNOFOMLLBEHHHMFICPHHBIKBEHAGMP.BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH
	{
		/// <summary>
		/// Bit flags recording which cached changeable sets are current. A cleared bit makes the
		/// matching getter recompute on its next call.
		/// </summary>
		[Flags]
		private enum MembersUpToDateType
		{
			None = 0x0,

			_conts_AllowScoreMutation = 0x1,

			_terrs_AllowScoreMutation = 0x2,
		}

		/// <summary>
		/// Cleared by LJHEGCKINNDPKFEMKFHEJEDHLCOIHIMCMIBJ when the game state changes, by the
		/// limit setter and by InitAtStartCalculateBestMove. Clearing it alone does not rebuild the
		/// continent lists, because CalcMutableContinents returns early while the turn player's
		/// list is non-empty.
		/// </summary>
		private MembersUpToDateType _membersUpToDate;

		/// <summary>
		/// Sort comparer for _sortedContinents. CalcMutableContinents gives it the player index and
		/// the continent score array before each sort.
		/// </summary>
		private COGAFPJHHGJCALLLOIFKJEMFIFNJGHGNDMEH.PNCJILGJKFNABNPDHBEKMLLLACOFDLOAJJPF _continentComparer;

		/// <summary>
		/// Values recorded at start for later comparison; each _start array below is filled only in
		/// InitAtStartCalculateBestMove.
		/// </summary>
		private float[] _startContinentsValue;

		/// <summary>
		/// Result buffer of NDCNAIFBPPFIFFOPLAKHCOPAFPFKDODABKMO, one entry per player.
		/// </summary>
		private float[] _continentsValue;

		private int[] _startContinentsCount;

		private int[] _cardsCount;

		private int[] _startCardsCount;

		private float[] _cardsValue;

		/// <summary>
		/// Filled by the defeat-card pass in GGIENDMEOJPKJEDCFLOHJCBJAMALIPLEFBIE: _cardsGained for
		/// the winner, _cardsLost and _cardsLoser for the player who would lose the cards.
		/// </summary>
		private float[] _cardsGained;

		private float[] _cardsLost;

		private bool[] _cardsLoser;

		private float[] _startArmiesFromCards;

		private float[,] _playerContinentValue;

		private float[,] _startPlayerContinentValue;

		private int[] _reinforceMin;

		/// <summary>
		/// Owner of each territory at start; int.MinValue means no owner, and such territories get
		/// no start value in MNKLAKKPHJLHJDIJNCMKHAOAPNNLCPFBAEGB.
		/// </summary>
		private int[] _startTerritoryOwners;

		private float[,] _playerTerritoryValue;

		private float[,] _startPlayerTerritoryValue;

		private int[,] _playerContinentCount;

		private int[,] _startPlayerContinentCount;

		private int[] _territoryArmies;

		private int[] _startTerritoryArmies;

		/// <summary>
		/// The one list instance that CalcMutableTerritories clears and refills, so every returned
		/// reference is this object.
		/// </summary>
		private FastArrayList_Int32 _mutableTerritories;

		private int[] _startContinentOwners;

		private float[,] _playerContinentPerc;

		private float[,] _startPlayerContinentPerc;

		/// <summary>
		/// Continent indices, filled as 0..n-1 on allocation and re-sorted in place per player, so
		/// each sort starts from the previous order.
		/// </summary>
		private int[] _sortedContinents;

		/// <summary>
		/// One list per player of the continents whose values may change. It is reused across calls
		/// and only rebuilt after the turn player's list has been emptied.
		/// </summary>
		private FastArrayList_Int32[] _mutableContinents;

		/// <summary>
		/// For each player and continent, how many other players list that continent as changeable.
		/// </summary>
		private int[,] _opponentsMutableCount;

		private float[] _playerArmies;

		private float[] _startArmiesToAdd;

		/// <summary>
		/// Per-player ratio of start armies-to-add against an equal split, raised to a configured
		/// exponent; it stays 1 when two or fewer players are alive.
		/// </summary>
		private float[] _armiesToAddFactor;

		/// <summary>
		/// Each player's fraction of the summed start armies; compared against the threshold table
		/// and the FGCEKFLBIFHJANBFJPFLFJJCGHPFDKHNLEOE setting.
		/// </summary>
		private float[] _startArmiesShare;

		private float[] _playerScore;

		private float[] _startPlayerArmies;

		/// <summary>
		/// Last game-state modification counter seen; int.MinValue forces the first comparison to
		/// invalidate.
		/// </summary>
		private int _lastModificationCounter;

		/// <summary>
		/// True only inside InitAtStartCalculateBestMove; while set, both changeable sets cover the
		/// whole board, so no value is clamped.
		/// </summary>
		private bool _initializing;

		/// <summary>
		/// When true, the turn player gets no extra continents beyond the owned and adjacent ones,
		/// and their card armies are capped at the start amount.
		/// </summary>
		private bool _limitMutation;

		/// <summary>
		/// Turn player's armies to add, read at start; it is the army budget for the turn player in
		/// both calculations of changeable sets.
		/// </summary>
		private int _armiesToAdd;

		/// <summary>
		/// Summed continent bonus of the continents the turn player holds at start; zero turns off
		/// limiting and the continent-security test for that player.
		/// </summary>
		private int _continentBonus;

		/// <summary>
		/// Summed bonus of the turn player's changeable continents; when positive, the own-turn
		/// modes add no extra changeable territories.
		/// </summary>
		private int _mutableContinentBonus;

		private GameStateVolatileBase _gameState;

		private int _cacheStamp;

		private uint _cacheId;

		private int _playerTurn;

		private GameStatusType _gameStatus;

		private RuleProfile _ruleProfile;

		private CardChanceCalculator _cardChanceCalculator;

		private int _cardsMaxPerTurn;

		private bool _battleTypeNormal;

		private TerritoryStateBase[] _territories;

		private int _territoryCount;

		private ContinentStateBase[] _continents;

		private int _continentCount;

		private PlayerStateBase[] _players;

		private int _playerCount;

		/// <summary>
		/// Allocates only the comparer and the territory list; the per-player arrays stay null
		/// until InitAtStartCalculateBestMove runs with a resize.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH(Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single.Config config, OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP analyzer)
			: base(config, analyzer)
		{
			_continentComparer = new COGAFPJHHGJCALLLOIFKJEMFIFNJGHGNDMEH.PNCJILGJKFNABNPDHBEKMLLLACOFDLOAJJPF();
			_mutableTerritories = new FastArrayList_Int32(allowAntiCrash: false);
			// int.MinValue makes the first modification check differ from the game counter, unless
			// that counter is itself int.MinValue.
			_lastModificationCounter = int.MinValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool IIKPAFGJLCKJPNBFHKJALBKEBNFIGIKGFEFI()
		{
			return _limitMutation;
		}

		/// <summary>
		/// Changing the flag drops both caches and rebuilds the continent sets at once. This needs
		/// InitAtStartCalculateBestMove to have allocated _mutableContinents first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void AOOMPIIMOCCDNKEOMNLPKIGOHMLKACJNAHMB(bool value)
		{
			if (_limitMutation != value)
			{
				_limitMutation = value;
				_membersUpToDate = MembersUpToDateType.None;
				for (int player = 0; player < _playerCount; player++)
				{
					// Emptying the lists is required: CalcMutableContinents keeps the old sets
					// while the turn player's list still has entries.
					_mutableContinents[player].Clear();
				}
				// Recomputed right away; the returned array is the same field, so it is discarded
				// here.
				CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal FastArrayList_Int32 MPLMGEEOEGLBIJKMIDOMDDEKOHMIHGBDNHLC()
		{
			if ((_membersUpToDate & MembersUpToDateType._terrs_AllowScoreMutation) != MembersUpToDateType._terrs_AllowScoreMutation)
			{
				_mutableTerritories = CalcMutableTerritories();
				_membersUpToDate |= MembersUpToDateType._terrs_AllowScoreMutation;
			}
			return _mutableTerritories;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal FastArrayList_Int32[] CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB()
		{
			if ((_membersUpToDate & MembersUpToDateType._conts_AllowScoreMutation) != MembersUpToDateType._conts_AllowScoreMutation)
			{
				_mutableContinents = CalcMutableContinents();
				_membersUpToDate |= MembersUpToDateType._conts_AllowScoreMutation;
			}
			return _mutableContinents;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private float Minimum(float a, float b)
		{
			if (b < a)
			{
				return b;
			}
			return a;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private float Maximum(float a, float b)
		{
			if (b > a)
			{
				return b;
			}
			return a;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetEvaluatedPlayer()
		{
			return _playerTurn;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[] NDCNAIFBPPFIFFOPLAKHCOPAFPFKDODABKMO()
		{
			float[] values = LOLHIFHOIJDMDGADDCHKGBMBCLMHJLHIOLPO();
			if (!_initializing && _startArmiesShare[_playerTurn] > GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.FGCEKFLBIFHJANBFJPFLFJJCGHPFDKHNLEOE)
			{
				System.Array.Clear(_continentsValue, 0, _continentsValue.Length);
			}
			else
			{
				for (int player = 0; player < _playerCount; player++)
				{
					_continentsValue[player] = values[player];
					// The count check uses only the number of continents held, not which ones, and
					// the turn player is never floored.
					if (player != _playerTurn && _players[player].Continents.Count == _startContinentsCount[player] && _continentsValue[player] < _startContinentsValue[player])
					{
						_continentsValue[player] = _startContinentsValue[player];
					}
				}
			}
			return _continentsValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[,] BOIDNNCAKLMJLEKGPEFGCOLNIEJJFONODKHC()
		{
			float[,] values = EPHKNOCLFPKEAMCJEGDNMMLOOMGBOMIJKOJK();
			FastArrayList_Int32[] mutableContinents = CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB();
			int evaluatedPlayer = GetEvaluatedPlayer();
			if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_PT_D0 || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_CWT)
			{
				for (int player = 0; player < _playerCount; player++)
				{
					for (int continent = 0; continent < _continentCount; continent++)
					{
						_playerContinentValue[player, continent] = values[player, continent];
						// The test uses only the evaluated player's set, so a continent frozen for
						// them is frozen in every player's row.
						if (!mutableContinents[evaluatedPlayer].Contains(continent))
						{
							if (player == evaluatedPlayer)
							{
								if (values[player, continent] > _startPlayerContinentValue[player, continent])
								{
									_playerContinentValue[player, continent] = _startPlayerContinentValue[player, continent];
								}
							}
							else if (values[player, continent] < _startPlayerContinentValue[player, continent])
							{
								_playerContinentValue[player, continent] = _startPlayerContinentValue[player, continent];
							}
						}
					}
				}
			}
			else if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_CWT)
			{
				for (int player = 0; player < _playerCount; player++)
				{
					for (int continent = 0; continent < _continentCount; continent++)
					{
						_playerContinentValue[player, continent] = values[player, continent];
						// Snapshot modes ignore the direction of change: every player on a frozen
						// continent gets the start value back.
						if (!mutableContinents[_playerTurn].Contains(continent))
						{
							_playerContinentValue[player, continent] = _startPlayerContinentValue[player, continent];
						}
					}
				}
			}
			return _playerContinentValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] KKAHJCFBGNFBBGGGJDMMLKOMAAKBNCPMBDLN()
		{
			int[] cardsCount = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.CHBJFBHKAPGDOBELGDIIBMOBDJHBLMDDCOBN();
			int[] territoryContinents = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			FastArrayList_Int32[] mutableContinents = CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB();
			for (int player = 0; player < _playerCount; player++)
			{
				_cardsCount[player] = cardsCount[player];
				if ((MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_PT_D0 || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_CWT) && player == _playerTurn)
				{
					// The cast requires the current state to be a GameStateVolatileAI; another
					// type throws InvalidCastException here.
					GameStateVolatileAI gameStateVolatileAI = (GameStateVolatileAI)_gameState;
					int moveCount = gameStateVolatileAI.MoveStack.Count;
					for (int i = 0; i < moveCount; i++)
					{
						MoveAI moveAI = (MoveAI)gameStateVolatileAI.MoveStack[i];
						if (moveAI.CountCardsReceived != 0 && moveAI.Player == player)
						{
							// The second original move parameter is used as the territory index,
							// and its continent decides whether the card counts.
							int territory = moveAI.ParametersOriginal[1];
							int continent = territoryContinents[territory];
							if (!mutableContinents[player].Contains(continent))
							{
								_cardsCount[player]--;
							}
						}
					}
				}
			}
			for (int player = 0; player < _playerCount; player++)
			{
				// Removed cards can outnumber the copied count, so values are floored here; the
				// floor applies to every player.
				if (_cardsCount[player] < 0)
				{
					_cardsCount[player] = 0;
				}
			}
			return _cardsCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[] GGIENDMEOJPKJEDCFLOHJCBJAMALIPLEFBIE()
		{
			if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_CWT)
			{
				return base.GGIENDMEOJPKJEDCFLOHJCBJAMALIPLEFBIE();
			}
			int[] cardsCount = LJDGFJEICJFMKPJNBLBPECFBMPCODNCDAENO();
			int[] cardsHeld = OIFICJIDNCAJDJNACFPCFMPDKGPEAHBPDFBH();
			int[] territoriesCount = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.KJLHOLNCDMIPHIJBNKKLKMIFBOAKKOKPOBFB();
			System.Array.Clear(_cardsGained, 0, _cardsGained.Length);
			System.Array.Clear(_cardsLost, 0, _cardsLost.Length);
			System.Array.Clear(_cardsLoser, 0, _cardsLoser.Length);
			if (_ruleProfile.CardsDefeatedOpponent)
			{
				// Ordered pairs (i, j): an entry of int.MaxValue marks a defeat that is not
				// counted.
				int[,] defeatCosts = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.CKLMEHGDBGGLAFCIEANIKMBGMMAHHBNIDOLG();
				for (int i = 0; i < _playerCount; i++)
				{
					for (int j = 0; j < _playerCount; j++)
					{
						if (i == j || defeatCosts[i, j] == int.MaxValue)
						{
							continue;
						}
						float ownValue = _cardChanceCalculator.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Cards, cardsHeld[i]);
						float joinedValue = _cardChanceCalculator.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Cards, cardsHeld[i] + cardsHeld[j]);
						// Gain is what i would add by taking j's cards, less the cost. Example:
						// estimates 2 for i's own and 5 for both hands, cost 1, so gain 2 goes to
						// i and 2 comes off j.
						float gain = joinedValue - defeatCosts[i, j] - ownValue;
						if (gain > 0f)
						{
							_cardsGained[i] += gain;
							_cardsLost[j] += gain;
							_cardsLoser[j] = true;
						}
					}
				}
			}
			for (int player = 0; player < _playerCount; player++)
			{
				// A player with no territories gets zero card value, whatever transfers were
				// recorded for them.
				if (territoriesCount[player] == 0)
				{
					_cardsValue[player] = 0f;
					continue;
				}
				_cardsValue[player] = 0f;
				if (player == _playerTurn)
				{
					// A turn player who could lose cards to a defeat gets no held-card value at
					// all, though gains and losses are still applied below.
					if (_cardsLoser[player])
					{
						_cardsValue[player] += 0f;
					}
					else
					{
						_cardsValue[player] += _cardChanceCalculator.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Cards, cardsHeld[player]) * GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.CFCBKNOHCCOCFMGMKOHJMOGHAFKJHGLODCEL;
						// The second part counts only while the card count matches the start
						// count.
						if (cardsCount[player] == _startCardsCount[player])
						{
							_cardsValue[player] += _cardChanceCalculator.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Cards, cardsCount[player]) * GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.IIAFKPADCABMCONCGCNJGGFDOGACNFKCOAED;
						}
					}
				}
				else
				{
					// Opponents are valued from their start card count; if they now hold fewer
					// cards than at start, the value of the difference is taken off with the other
					// weight.
					_cardsValue[player] += _cardChanceCalculator.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Cards, _startCardsCount[player]) * GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.IIAFKPADCABMCONCGCNJGGFDOGACNFKCOAED;
					if (_startCardsCount[player] > cardsHeld[player])
					{
						_cardsValue[player] -= _cardChanceCalculator.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Cards, _startCardsCount[player] - cardsHeld[player]) * GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.CFCBKNOHCCOCFMGMKOHJMOGHAFKJHGLODCEL;
					}
				}
				_cardsValue[player] += _cardsGained[player];
				_cardsValue[player] -= _cardsLost[player];
				// Floor at zero after losses; transfers never push a card value below zero.
				if (_cardsValue[player] < 0f)
				{
					_cardsValue[player] = 0f;
				}
			}
			return _cardsValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] CFKLFEBJMMOOLCFKDPJFLGNNOHGDCIJACNAB()
		{
			for (int i = 0; i < _playerCount; i++)
			{
				_reinforceMin[i] = _ruleProfile.ReinforceMin;
			}
			if (!_initializing && MELGEKMAMAPMFIDDIJODMPLLGFJDMKJBBIBP > 0)
			{
				switch (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK)
				{
				case CalcScoreType.NodeTree_PT_D0:
				case CalcScoreType.Snapshot_AddArmies:
				case CalcScoreType.Snapshot_CWT:
				{
					FastArrayList_Int32[] mutableContinents = CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB();
					int[] continentArmies = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.PDGMICBCPECGFGECPLLCPIJEGKFOOCKEEADK();
					// Stops at the first qualifying continent; one is enough to zero the minimum.
					for (int j = 0; j < mutableContinents[_playerTurn].Count; j++)
					{
						int continent = mutableContinents[_playerTurn][j];
						if (continentArmies[continent] > 0)
						{
							_reinforceMin[_playerTurn] = 0;
							break;
						}
					}
					break;
				}
				}
			}
			return _reinforceMin;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private FastArrayList_Int32 CalcMutableTerritories()
		{
			FastArrayList_Int32 mutableTerritories = _mutableTerritories;
			mutableTerritories.Clear();
			int territory;
			if (_initializing)
			{
				for (territory = 0; territory < _territoryCount; territory++)
				{
					mutableTerritories.Add(territory);
				}
				return mutableTerritories;
			}
			int evaluatedPlayer = GetEvaluatedPlayer();
			int armiesLeft = _armiesToAdd;
			switch (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK)
			{
			case CalcScoreType.NodeTree_PT_D0:
			case CalcScoreType.Snapshot_AddArmies:
			case CalcScoreType.Snapshot_CWT:
				// A turn player whose changeable continents carry any bonus gets no extra
				// territories; the returned list is empty.
				if (_mutableContinentBonus > 0)
				{
					return mutableTerritories;
				}
				// Own-turn modes pretend there is a single army, so at most the first placement is
				// followed.
				if (armiesLeft > 0)
				{
					armiesLeft = 1;
				}
				break;
			case CalcScoreType.NodeTree_Opponents_AddArmies:
			case CalcScoreType.NodeTree_Opponents_CWT:
				mutableTerritories.Add(_players[evaluatedPlayer].Territories);
				return mutableTerritories;
			}
			FastArrayList_Int32[] mutableContinents = CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB();
			// Modes not named in the switch keep the full _armiesToAdd as the budget.
			if (armiesLeft > 0)
			{
				DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
				int[] territoryContinents = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
				int[,] distances = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.OKMBCJOJPFEFAMJGDMCDOHGLKEHPBGCEGJCP();
				FastArrayList_Int32_ReadOnly territories = _players[evaluatedPlayer].Territories;
				int[] territoryArray = territories.Array;
				int count = territories.Count;
				// Each round selects the evaluated player's territory, outside changeable
				// continents and not yet listed, closest to any territory on a changeable
				// continent. With no changeable continents nothing qualifies and the loop ends at
				// once.
				while (armiesLeft > 0)
				{
					int bestTerritory = int.MinValue;
					int bestDistance = int.MaxValue;
					for (int i = 0; i < _territoryCount; i++)
					{
						if (!mutableContinents[evaluatedPlayer].Contains(territoryContinents[i]))
						{
							continue;
						}
						for (int j = 0; j < count; j++)
						{
							int candidate = territoryArray[j];
							// The strict comparison keeps the first candidate found on equal
							// distances.
							if (!mutableTerritories.Contains(candidate) && !mutableContinents[evaluatedPlayer].Contains(territoryContinents[candidate]) && (bestTerritory == int.MinValue || distances[i, candidate] < bestDistance))
							{
								bestTerritory = candidate;
								bestDistance = distances[i, candidate];
							}
						}
					}
					// No candidate left means the list is final even if armies remain.
					if (bestTerritory == int.MinValue)
					{
						break;
					}
					// Chosen territories are never picked again, so the loop ends even when
					// CalcArmiesMaxToAdd gives 0.
					armiesLeft -= _gameState.CalcArmiesMaxToAdd(bestTerritory, armiesLeft);
					mutableTerritories.Add(bestTerritory);
				}
			}
			return mutableTerritories;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[,] MNKLAKKPHJLHJDIJNCMKHAOAPNNLCPFBAEGB()
		{
			float[,] values = DPCCJHIOHKJBIALODPCMFNMNIDHBEJDOPEFK();
			int[] territoryContinents = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			int[] territoryOwners = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			FastArrayList_Int32[] mutableContinents = CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB();
			FastArrayList_Int32 mutableTerritories = MPLMGEEOEGLBIJKMIDOMDDEKOHMIHGBDNHLC();
			int evaluatedPlayer = GetEvaluatedPlayer();
			System.Array.Clear(_playerTerritoryValue, 0, _playerTerritoryValue.Length);
			if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_PT_D0 || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_CWT)
			{
				for (int i = 0; i < _territoryCount; i++)
				{
					if (territoryContinents[i] == int.MinValue || territoryOwners[i] == int.MinValue)
					{
						continue;
					}
					// A frozen territory is credited to its start owner's row, so a territory that
					// changed hands still scores for the player who held it at start.
					if (!mutableContinents[evaluatedPlayer].Contains(territoryContinents[i]) && !mutableTerritories.Contains(i))
					{
						// The evaluated player gets exactly the start value; opponents below are
						// floored at their start value.
						if (_startTerritoryOwners[i] == evaluatedPlayer)
						{
							_playerTerritoryValue[_startTerritoryOwners[i], i] = _startPlayerTerritoryValue[_startTerritoryOwners[i], i];
						}
						else if (_startTerritoryOwners[i] != int.MinValue)
						{
							if (values[_startTerritoryOwners[i], i] < _startPlayerTerritoryValue[_startTerritoryOwners[i], i])
							{
								_playerTerritoryValue[_startTerritoryOwners[i], i] = _startPlayerTerritoryValue[_startTerritoryOwners[i], i];
							}
							else
							{
								_playerTerritoryValue[_startTerritoryOwners[i], i] = values[_startTerritoryOwners[i], i];
							}
						}
					}
					else
					{
						// Changeable territories score for their current owner with the current
						// value.
						_playerTerritoryValue[territoryOwners[i], i] = values[territoryOwners[i], i];
					}
				}
			}
			else if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_CWT)
			{
				for (int j = 0; j < _territoryCount; j++)
				{
					if (territoryContinents[j] != int.MinValue && territoryOwners[j] != int.MinValue)
					{
						if (!mutableContinents[_playerTurn].Contains(territoryContinents[j]) && !mutableTerritories.Contains(j))
						{
							if (_startTerritoryOwners[j] != int.MinValue)
							{
								// Snapshot modes restore the start value to the start owner and
								// leave the current owner's cell at zero.
								_playerTerritoryValue[_startTerritoryOwners[j], j] = _startPlayerTerritoryValue[_startTerritoryOwners[j], j];
							}
						}
						else
						{
							_playerTerritoryValue[territoryOwners[j], j] = values[territoryOwners[j], j];
						}
					}
				}
			}
			return _playerTerritoryValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] MNOJJFMCAOHIGDFPNBMFBOHAGPCCJEBNDDLL()
		{
			int[,] counts = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.HNHHGLLHCDEEAMABGDHIBFNDLEBBFBEANFLL();
			FastArrayList_Int32[] mutableContinents = CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB();
			int evaluatedPlayer = GetEvaluatedPlayer();
			if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_PT_D0 || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_CWT)
			{
				for (int i = 0; i < _playerCount; i++)
				{
					for (int j = 0; j < _continentCount; j++)
					{
						_playerContinentCount[i, j] = counts[i, j];
						if (!mutableContinents[evaluatedPlayer].Contains(j))
						{
							if (i == evaluatedPlayer)
							{
								if (counts[i, j] > _startPlayerContinentCount[i, j])
								{
									_playerContinentCount[i, j] = _startPlayerContinentCount[i, j];
								}
							}
							else if (counts[i, j] < _startPlayerContinentCount[i, j])
							{
								_playerContinentCount[i, j] = _startPlayerContinentCount[i, j];
							}
						}
					}
				}
			}
			else if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_CWT)
			{
				for (int player = 0; player < _playerCount; player++)
				{
					for (int continent = 0; continent < _continentCount; continent++)
					{
						_playerContinentCount[player, continent] = counts[player, continent];
						if (!mutableContinents[_playerTurn].Contains(continent))
						{
							_playerContinentCount[player, continent] = _startPlayerContinentCount[player, continent];
						}
					}
				}
			}
			return _playerContinentCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] OAFKEPLNAOOFKCOKKIAKGBNBPAEAKLCJIFOC()
		{
			int[] territoryOwners = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int[] territoryArmies = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.KLBGAKOOBIEKPBIOIGDEDNAGFOMHCKKJMDKG();
			int evaluatedPlayer = GetEvaluatedPlayer();
			if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_PT_D0 || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_CWT)
			{
				for (int i = 0; i < _territoryCount; i++)
				{
					if (territoryOwners[i] == evaluatedPlayer)
					{
						_territoryArmies[i] = territoryArmies[i];
					}
					else
					{
						_territoryArmies[i] = _startTerritoryArmies[i];
					}
				}
			}
			else if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_CWT)
			{
				for (int j = 0; j < _territoryCount; j++)
				{
					if (territoryOwners[j] == _playerTurn)
					{
						_territoryArmies[j] = territoryArmies[j];
					}
					else
					{
						_territoryArmies[j] = _startTerritoryArmies[j];
					}
				}
			}
			return _territoryArmies;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private FastArrayList_Int32[] CalcMutableContinents()
		{
			int player;
			if (_initializing)
			{
				for (player = 0; player < _playerCount; player++)
				{
					_mutableContinents[player].Clear();
					for (int continent = 0; continent < _continentCount; continent++)
					{
						_mutableContinents[player].Add(continent);
					}
				}
				return _mutableContinents;
			}
			// Keeps the existing sets while the turn player's list is non-empty; callers must
			// clear the lists to force a rebuild.
			if (_mutableContinents[_playerTurn].Count > 0)
			{
				return _mutableContinents;
			}
			float[,] playerContinentPerc = LOPHHOMAEFIJFELPIKMGGFFOPEAOECLNMMAA();
			float[,] continentScores = LHGOGMEKNIDMKFFIDADGGADHFPNDIECNFPMD();
			int[] continentOwners = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP();
			int[,] playerContinentTerritories = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.INFKJGIGLMOPEHDLIGLKNLPPKHBPADEIKFBF();
			int playersAlive = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.KEHBNBGFIGHMBFDCHBOJIPOPPJCDACHCGHMC();
			int[,] playerContinentBonus = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.EHFJKPMKJDLILGBAKNHOEAFBDOABOGFPJKJB();
			int[] playerArmiesToAdd = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.BEGDOCGFIOEEHBGMCOLHHJGCNIADKHGNMAHE();
			for (int i = 0; i < _playerCount; i++)
			{
				bool limitMutation = false;
				// Limiting applies only to the turn player and only when they hold a continent
				// bonus.
				if (i == _playerTurn)
				{
					limitMutation = _limitMutation;
					if (_continentBonus == 0)
					{
						limitMutation = false;
					}
				}
				_mutableContinents[i].Clear();
				bool continentsSecure = true;
				// For opponents, or a turn player with a bonus, a held continent whose percentage
				// is below the curve value for the number of living players makes holdings
				// insecure and blocks extra continents.
				if (i != _playerTurn || _continentBonus > 0)
				{
					FastArrayList_Int32_ReadOnly continents = _players[i].Continents;
					int[] continentArray = continents.Array;
					int continentsCount = continents.Count;
					for (int j = 0; j < continentsCount; j++)
					{
						int continent = continentArray[j];
						if (!(playerContinentPerc[i, continent] < GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.DDPDPOPADPMEJOPLLPDDCKNCFCGHBLEIGHCN.CalcY(playersAlive)))
						{
							continue;
						}
						continentsSecure = false;
						break;
					}
				}
				int extraContinents = 0;
				if (limitMutation)
				{
					extraContinents = 0;
				}
				else if (!continentsSecure)
				{
					extraContinents = 0;
				}
				else if (playersAlive <= 2)
				{
					// With two or fewer players alive there is no cap on extra continents.
					extraContinents = int.MaxValue;
				}
				else
				{
					// Takes the last table index whose threshold does not exceed the player's
					// start army share, stopping at the first one above it. Example: share passes
					// entries 0 and 1 but not 2, giving 1 extra continent.
					for (int k = 0; k < GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.FIGLNOOELBPBBNMOPJNNBKDCOBGHBNIINODL.Length; k++)
					{
						if (GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.FIGLNOOELBPBBNMOPJNNBKDCOBGHBNIINODL[k] > _startArmiesShare[i])
						{
							break;
						}
						extraContinents = k;
					}
				}
				int armiesLeft = _armiesToAdd;
				if (i != _playerTurn)
				{
					// During card dealing the budget is the placing amount less the territories
					// already held.
					if (_gameState.GameStatus == GameStatusType.DealCards)
					{
						armiesLeft = _gameState.PlacingArmiesToAdd - _players[i].Territories.Count;
					}
					else
					{
						armiesLeft = playerArmiesToAdd[i];
					}
				}
				// Kept to tell later whether the turn player's budget has been touched at all.
				int armiesStart = armiesLeft;
				for (int l = 0; l < _continentCount; l++)
				{
					// Any continent owned by anyone now or at start is changeable for every
					// player, and its bonus for this player is charged to the budget.
					if (continentOwners[l] != int.MinValue || _startContinentOwners[l] != int.MinValue)
					{
						_mutableContinents[i].Add(l);
						armiesLeft -= playerContinentBonus[i, l];
					}
				}
				FastArrayList_Int32_ReadOnly ownedContinents = _players[i].Continents;
				int[] ownedArray = ownedContinents.Array;
				int count = ownedContinents.Count;
				for (int m = 0; m < _continentCount; m++)
				{
					if (_mutableContinents[i].Contains(m))
					{
						continue;
					}
					bool opponentPresent = false;
					for (int n = 0; n < _playerCount; n++)
					{
						// A continent is contested when any other player has at least one
						// territory there.
						if (i != n && playerContinentTerritories[n, m] > 0)
						{
							opponentPresent = true;
							break;
						}
					}
					if (!opponentPresent)
					{
						continue;
					}
					for (int o = 0; o < count; o++)
					{
						// Adjacency is checked against the continents the player holds now; each
						// such addition also uses up one extra continent.
						if (_continents[ownedArray[o]].Neighbors.Contains(m))
						{
							_mutableContinents[i].Add(m);
							armiesLeft -= playerContinentBonus[i, m];
							extraContinents--;
							break;
						}
					}
				}
				int added = 0;
				// Fair-share cap of continents per living player. Example: 10 continents and 4
				// alive give 2.5, which Math.Round's default to-even rounding makes 2.
				int maxContinents = (int)System.Math.Round((float)_continentCount / (float)_gameState.PlayersAliveCount);
				_continentComparer.KIINCGOHMIEBNMDKAEJDGIOMEEBFOFGBCPLL = i;
				_continentComparer.EBHOGPHLFIGDFIHBDMGKPICEAAAGBJNNIPNE(continentScores);
				// The comparer, set to this player and the score array, orders _sortedContinents
				// before the walk below.
				System.Array.Sort<int>(_sortedContinents, (IComparer<int>)_continentComparer);
				for (int p = 0; p < _continentCount; p++)
				{
					int continent = _sortedContinents[p];
					if (_mutableContinents[i].Contains(continent))
					{
						// Already-listed continents count towards the cap without being added
						// again.
						added++;
					}
					else if (extraContinents > 0 || (i == _playerTurn && armiesLeft == armiesStart && added < maxContinents) || (i != _playerTurn && armiesLeft > 0 && added < maxContinents))
					{
						_mutableContinents[i].Add(continent);
						extraContinents--;
						armiesLeft -= playerContinentBonus[i, continent];
						added++;
					}
				}
			}
			return _mutableContinents;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[,] ENEJALCBFMHJBDLAACCJBPLFFPLCCHDDNPCL()
		{
			float[,] values = LOPHHOMAEFIJFELPIKMGGFFOPEAOECLNMMAA();
			int evaluatedPlayer = GetEvaluatedPlayer();
			FastArrayList_Int32[] mutableContinents = CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB();
			if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_PT_D0 || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_CWT)
			{
				for (int i = 0; i < _playerCount; i++)
				{
					for (int j = 0; j < _continentCount; j++)
					{
						_playerContinentPerc[i, j] = values[i, j];
						if (!mutableContinents[evaluatedPlayer].Contains(j))
						{
							if (i == evaluatedPlayer)
							{
								_playerContinentPerc[i, j] = _startPlayerContinentPerc[i, j];
							}
							else if (values[i, j] < _startPlayerContinentPerc[i, j])
							{
								_playerContinentPerc[i, j] = _startPlayerContinentPerc[i, j];
							}
						}
					}
				}
			}
			else if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_CWT)
			{
				for (int player = 0; player < _playerCount; player++)
				{
					for (int continent = 0; continent < _continentCount; continent++)
					{
						_playerContinentPerc[player, continent] = values[player, continent];
						if (!mutableContinents[_playerTurn].Contains(continent))
						{
							_playerContinentPerc[player, continent] = _startPlayerContinentPerc[player, continent];
						}
					}
				}
			}
			return _playerContinentPerc;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] JMOCBGJEKNLNDKANGBBOFAKOKAPCHEJGBDDB()
		{
			FastArrayList_Int32[] mutableContinents = CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB();
			System.Array.Clear(_opponentsMutableCount, 0, _opponentsMutableCount.Length);
			for (int i = 0; i < _continentCount; i++)
			{
				for (int j = 0; j < _playerCount; j++)
				{
					int opponents = 0;
					for (int k = 0; k < _playerCount; k++)
					{
						if (j != k && mutableContinents[k].Contains(i))
						{
							opponents++;
						}
					}
					_opponentsMutableCount[j, i] = opponents;
				}
			}
			return _opponentsMutableCount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[] AGANKJDIHDDPNHJPPOIDGOFGMNMBKOLGEEDN()
		{
			float[] armiesPlayerTurn = null;
			float[] armiesPresent = null;
			float[] armiesPresentEstimate = null;
			float[] armiesConnected = null;
			float[] armiesCardsPot = null;
			float[] armiesCards = null;
			float[] armiesReinforce = null;
			float[] armiesContinents = null;
			float[] armiesReinforceEstimate = null;
			float[] armiesContinentsEstimate = null;
			// Always true, so every component guarded by it follows its flag alone.
			bool includeArmies = true;
			if (includeArmies)
			{
				if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddPlayerTurn_Real) == PlayerArmiesType.ArmiesToAddPlayerTurn_Real)
				{
					armiesPlayerTurn = NKBFMOMHIDCFABJJCHHOENDFNHGFFIFFBOMO();
				}
				if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Real) == PlayerArmiesType.ArmiesPresent_Real)
				{
					armiesPresent = EMNPDMLEEGCFIKLLFDLBCCEJNDDNHHAHPNFG();
				}
				if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Estimate) == PlayerArmiesType.ArmiesPresent_Estimate)
				{
					armiesPresentEstimate = PGIKIDKDGKBHBBHMJOPMDBPFBFEHKLINIGEO();
				}
				if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddCardsPot) == PlayerArmiesType.ArmiesToAddCardsPot)
				{
					armiesCardsPot = KBJGIAIAEGOBOCJHPBPLBLAPJBPGLPKBMIMC();
				}
				// The reinforce component is also fetched when the turn player's start share is
				// above the FGCEKFLBIFHJANBFJPFLFJJCGHPFDKHNLEOE setting; the summing loop repeats
				// the same condition so the array is set whenever it is read.
				if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddReinforce_Real) == PlayerArmiesType.ArmiesToAddReinforce_Real || (!_initializing && _startArmiesShare[_playerTurn] > GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.FGCEKFLBIFHJANBFJPFLFJJCGHPFDKHNLEOE))
				{
					armiesReinforce = HLIMIDABADGGHPHAHMLBCNGJNIPHEFCJAOME();
				}
				if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddReinforce_Estimate) == PlayerArmiesType.ArmiesToAddReinforce_Estimate)
				{
					armiesReinforceEstimate = ACDEGJNPFPBEBJHBMDKFJEPKHPGOCKGEAPPG();
				}
			}
			if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Real_ConnectedTo_OccCont) == PlayerArmiesType.ArmiesPresent_Real_ConnectedTo_OccCont)
			{
				armiesConnected = HFBDPPILFCJEHEJEDDKLBLJNHNKEKHGIHOCF();
			}
			if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddCards) == PlayerArmiesType.ArmiesToAddCards)
			{
				armiesCards = EIMMIKBDKBJEGDDOGANPCCLHIDPPHHEEJMAG();
			}
			if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddContinents_Real) == PlayerArmiesType.ArmiesToAddContinents_Real)
			{
				armiesContinents = MEAGMKFOKFCOHLOEDNHHBJBBIFBPBHMCIFNB();
			}
			if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddContinents_Estimate) == PlayerArmiesType.ArmiesToAddContinents_Estimate)
			{
				armiesContinentsEstimate = JIOCDONEHKHLGFHPEBJHOGOKFCPCKGABNDGD();
			}
			for (int i = 0; i < _playerCount; i++)
			{
				float total = 0f;
				float cardsArmies = 0f;
				if (includeArmies)
				{
					if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddPlayerTurn_Real) == PlayerArmiesType.ArmiesToAddPlayerTurn_Real)
					{
						total += armiesPlayerTurn[i];
					}
					if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Real) == PlayerArmiesType.ArmiesPresent_Real)
					{
						total += armiesPresent[i];
					}
					if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Estimate) == PlayerArmiesType.ArmiesPresent_Estimate)
					{
						total += armiesPresentEstimate[i];
					}
					if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddCardsPot) == PlayerArmiesType.ArmiesToAddCardsPot)
					{
						total += armiesCardsPot[i];
					}
					if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddReinforce_Real) == PlayerArmiesType.ArmiesToAddReinforce_Real || (!_initializing && _startArmiesShare[_playerTurn] > GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.FGCEKFLBIFHJANBFJPFLFJJCGHPFDKHNLEOE))
					{
						total += armiesReinforce[i];
					}
					if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddReinforce_Estimate) == PlayerArmiesType.ArmiesToAddReinforce_Estimate)
					{
						total += armiesReinforceEstimate[i];
					}
				}
				if (includeArmies && (GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Real_ConnectedTo_OccCont) == PlayerArmiesType.ArmiesPresent_Real_ConnectedTo_OccCont)
				{
					total += armiesConnected[i];
				}
				if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddCards) == PlayerArmiesType.ArmiesToAddCards)
				{
					cardsArmies = armiesCards[i];
					// With limiting on in the own-turn modes, the turn player's card armies cannot
					// exceed what they were at start.
					if ((MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_PT_D0 || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_CWT || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_AddArmies) && i == _playerTurn && _limitMutation && armiesCards[i] > _startArmiesFromCards[i])
					{
						cardsArmies = _startArmiesFromCards[i];
					}
					total += cardsArmies;
				}
				if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddContinents_Real) == PlayerArmiesType.ArmiesToAddContinents_Real)
				{
					total += armiesContinents[i];
				}
				if ((GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddContinents_Estimate) == PlayerArmiesType.ArmiesToAddContinents_Estimate)
				{
					total += armiesContinentsEstimate[i];
				}
				_playerArmies[i] = total;
			}
			// Only in NodeTree_PT_D0 while attacking on a GameStateVolatileAIFOW state.
			if (_gameStatus == GameStatusType.Attacking && MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_PT_D0 && includeArmies && _gameState is GameStateVolatileAIFOW)
			{
				GameStateVolatileAIFOW gameStateVolatileAIFOW = (GameStateVolatileAIFOW)_gameState;
				int count_Terr_NeverExpl_DepthZero = gameStateVolatileAIFOW.Count_Terr_NeverExpl_DepthZero;
				float unexploredShare = (float)count_Terr_NeverExpl_DepthZero / (float)_territoryCount;
				float totalArmies = 0f;
				float opponentsArmies = 0f;
				for (int player = 0; player < _playerCount; player++)
				{
					totalArmies += _playerArmies[player];
					if (player != _playerTurn)
					{
						opponentsArmies += _playerArmies[player];
					}
				}
				float hiddenArmies = 0f;
				if (count_Terr_NeverExpl_DepthZero < _territoryCount)
				{
					// Scales the known total to the never-explored share. Example: 10 of 40
					// territories never explored gives 0.25, so hidden = total / 3; a total of 90
					// gives 30. With every territory unexplored this stays 0.
					hiddenArmies = totalArmies * (unexploredShare / (1f - unexploredShare));
				}
				if (opponentsArmies > 1f)
				{
					for (int opponent = 0; opponent < _playerCount; opponent++)
					{
						if (opponent != _playerTurn)
						{
							// Split in proportion to each opponent's current armies: an opponent
							// with 20 of 60 opponent armies gets a third of the hidden amount.
							_playerArmies[opponent] += _playerArmies[opponent] / opponentsArmies * hiddenArmies;
						}
					}
				}
			}
			return _playerArmies;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[] KGKHAKGFKIFDIMENELBDBEPNICKEHDBHMOON()
		{
			return _startArmiesToAdd;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[] JAKILCLEIIFHCLHJMABPJBHFLGLAJNEIJIOH()
		{
			return _armiesToAddFactor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[] COJGNMINKEGABLHDNDKLALKMEGJFPKHHMNKD()
		{
			if (_gameStatus == GameStatusType.DealCards)
			{
				return base.COJGNMINKEGABLHDNDKLALKMEGJFPKHHMNKD();
			}
			if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_PT_D0)
			{
				float[] armiesAbsolute = null;
				float[] armiesPerc = null;
				float[] armiesPercBoosted = null;
				float[] armiesPercCorrected = null;
				DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.KEHBNBGFIGHMBFDCHBOJIPOPPJCDACHCGHMC();
				if ((GMEDIOLEJOFKCDMMAMCGHLAHNLEHJCJGAAKK & PlayerScoreType.ArmiesToAdd_Perc) == PlayerScoreType.ArmiesToAdd_Perc)
				{
					armiesPerc = CMKKFEFEIHKEDDJENENKDLAHPBEPFAFJJENK();
				}
				if ((GMEDIOLEJOFKCDMMAMCGHLAHNLEHJCJGAAKK & PlayerScoreType.ArmiesToAdd_PercBoosted) == PlayerScoreType.ArmiesToAdd_PercBoosted)
				{
					armiesPercBoosted = ONACIFNOPALOAMDGFOPIKLIJGENNOKOGMDHI();
				}
				if ((GMEDIOLEJOFKCDMMAMCGHLAHNLEHJCJGAAKK & PlayerScoreType.ArmiesToAdd_PercCorrected) == PlayerScoreType.ArmiesToAdd_PercCorrected)
				{
					armiesPercCorrected = POKHNIMHDPLAEGCPLNAAHLLAAFEPHOIKOIKD();
				}
				if ((GMEDIOLEJOFKCDMMAMCGHLAHNLEHJCJGAAKK & PlayerScoreType.Absolute_ArmiesToAdd) == PlayerScoreType.Absolute_ArmiesToAdd)
				{
					armiesAbsolute = OGIHFPBMNKMEIBBFANOHEFIGEIAEJKILJPGG();
				}
				for (int i = 0; i < _playerCount; i++)
				{
					if (_players[i].Territories.Count == 0)
					{
						_playerScore[i] = 0f;
						continue;
					}
					float sum = 0f;
					float weight = 0f;
					if ((GMEDIOLEJOFKCDMMAMCGHLAHNLEHJCJGAAKK & PlayerScoreType.ArmiesToAdd_Perc) == PlayerScoreType.ArmiesToAdd_Perc)
					{
						KINADBHIGAFHGHJLBODKNMGAEBLKEGHBDEJF(armiesPerc[i], 1f, ref sum, ref weight);
					}
					// The opponent-count term is also used when the turn player's start share is
					// above the FGCEKFLBIFHJANBFJPFLFJJCGHPFDKHNLEOE setting; only opponents still
					// holding territory are counted.
					if ((GMEDIOLEJOFKCDMMAMCGHLAHNLEHJCJGAAKK & PlayerScoreType.CountOpponents) == PlayerScoreType.CountOpponents || (!_initializing && _startArmiesShare[_playerTurn] > GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.FGCEKFLBIFHJANBFJPFLFJJCGHPFDKHNLEOE))
					{
						int opponents = 0;
						for (int j = 0; j < _playerCount; j++)
						{
							if (i != j && _players[j].Territories.Count > 0)
							{
								opponents++;
							}
						}
						sum += IKKOMMBLNDNDJGBLDENLKFPHLKOOPJLCDLOK.CalcY(opponents);
						weight += 1f;
					}
					if ((GMEDIOLEJOFKCDMMAMCGHLAHNLEHJCJGAAKK & PlayerScoreType.ArmiesToAdd_PercBoosted) == PlayerScoreType.ArmiesToAdd_PercBoosted)
					{
						KINADBHIGAFHGHJLBODKNMGAEBLKEGHBDEJF(armiesPercBoosted[i], 1f, ref sum, ref weight);
					}
					if ((GMEDIOLEJOFKCDMMAMCGHLAHNLEHJCJGAAKK & PlayerScoreType.ArmiesToAdd_PercCorrected) == PlayerScoreType.ArmiesToAdd_PercCorrected)
					{
						KINADBHIGAFHGHJLBODKNMGAEBLKEGHBDEJF(armiesPercCorrected[i], 1f, ref sum, ref weight);
					}
					if ((GMEDIOLEJOFKCDMMAMCGHLAHNLEHJCJGAAKK & PlayerScoreType.Absolute_ArmiesToAdd) == PlayerScoreType.Absolute_ArmiesToAdd)
					{
						sum += armiesAbsolute[i];
						weight += 1f;
					}
					float score = 0f;
					// With no component selected the weight stays 0 and the score is 0 instead of
					// a division by zero.
					if (weight > float.Epsilon)
					{
						score = sum / weight;
					}
					_playerScore[i] = score;
				}
				return _playerScore;
			}
			if (MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.NodeTree_Opponents_CWT || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_AddArmies || MLGJALGJHFHBOBCEJKGFGIBAICJADEJFPLLK == CalcScoreType.Snapshot_CWT)
			{
				float[] percValues = CMKKFEFEIHKEDDJENENKDLAHPBEPFAFJJENK();
				for (int k = 0; k < _playerCount; k++)
				{
					float sum = 0f;
					float weight = 0f;
					KINADBHIGAFHGHJLBODKNMGAEBLKEGHBDEJF(percValues[k], 1f, ref sum, ref weight);
					float score = 0f;
					if (weight > float.Epsilon)
					{
						score = sum / weight;
					}
					_playerScore[k] = score;
				}
				return _playerScore;
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void InitAtStartCalculateBestMove(GameStateVolatileBase gameState)
		{
			bool resized = false;
			bool changed = false;
			// Compares the previous state, cache id and stamp with the new state and reports
			// whether sizes changed.
			HOJKDJDNDADLHJPEKHNOHEGLLEMLOLMPDGHL.LELDOBEKKOFPBAFICKGCBHDHHLNGKKFGIKFH.DNMEOKMOBDONDKDNIMAFLHGNGNFEBONOCPJN(_gameState, _cacheId, _cacheStamp, gameState, out resized, out changed);
			base.InitAtStartCalculateBestMove(gameState);
			// Set before reading any start value, so both changeable sets cover the whole board
			// while the snapshot is taken.
			_initializing = true;
			_limitMutation = false;
			int playersAlive = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.KEHBNBGFIGHMBFDCHBOJIPOPPJCDACHCGHMC();
			_gameState = gameState;
			_lastModificationCounter = int.MinValue;
			_gameState.GetAllObjects(out _territories, out _continents, out _players);
			_ruleProfile = _gameState.GameStateConstant.RuleProfile;
			_cardChanceCalculator = _ruleProfile.CardChanceCalculator;
			_playerTurn = _gameState.PlayerTurn.Player;
			_gameStatus = _gameState.GameStatus;
			_armiesToAdd = _gameState.PlayerTurn.ArmiesToAdd;
			int i;
			int j;
			// Without a resize, the arrays from the previous search are reused and only refilled
			// below, so their lengths must still match the board.
			if (resized)
			{
				_cardsMaxPerTurn = _ruleProfile.CardsMaxPerTurn;
				_battleTypeNormal = _gameState.GameStateConstant.BattleType == BattleType.Normal;
				_territoryCount = _territories.Length;
				_continentCount = _continents.Length;
				_playerCount = _players.Length;
				_startContinentsValue = new float[_playerCount];
				_continentsValue = new float[_playerCount];
				_startContinentsCount = new int[_playerCount];
				_cardsCount = new int[_playerCount];
				_startCardsCount = new int[_playerCount];
				_startArmiesFromCards = new float[_playerCount];
				_cardsValue = new float[_playerCount];
				_cardsGained = new float[_playerCount];
				_cardsLost = new float[_playerCount];
				_cardsLoser = new bool[_playerCount];
				_playerContinentValue = new float[_playerCount, _continentCount];
				_startPlayerContinentValue = new float[_playerCount, _continentCount];
				_reinforceMin = new int[_playerCount];
				_startTerritoryOwners = new int[_territoryCount];
				_playerTerritoryValue = new float[_playerCount, _territoryCount];
				_startPlayerTerritoryValue = new float[_playerCount, _territoryCount];
				_playerContinentCount = new int[_playerCount, _continentCount];
				_startPlayerContinentCount = new int[_playerCount, _continentCount];
				_territoryArmies = new int[_territoryCount];
				_startTerritoryArmies = new int[_territoryCount];
				_startContinentOwners = new int[_continentCount];
				_playerContinentPerc = new float[_playerCount, _continentCount];
				_startPlayerContinentPerc = new float[_playerCount, _continentCount];
				_sortedContinents = new int[_continentCount];
				for (i = 0; i < _continentCount; i++)
				{
					_sortedContinents[i] = i;
				}
				_mutableContinents = new FastArrayList_Int32[_playerCount];
				for (j = 0; j < _playerCount; j++)
				{
					_mutableContinents[j] = new FastArrayList_Int32(allowAntiCrash: false);
				}
				_opponentsMutableCount = new int[_playerCount, _continentCount];
				_playerArmies = new float[_playerCount];
				_startArmiesToAdd = new float[_playerCount];
				_armiesToAddFactor = new float[_playerCount];
				_playerScore = new float[_playerCount];
				_startPlayerArmies = new float[_playerCount];
				_startArmiesShare = new float[_playerCount];
			}
			for (i = 0; i < _territoryCount; i++)
			{
				_startTerritoryOwners[i] = _territories[i].Player;
			}
			for (i = 0; i < _continentCount; i++)
			{
				_startContinentOwners[i] = _continents[i].Player;
			}
			int[] cardsCount = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.CHBJFBHKAPGDOBELGDIIBMOBDJHBLMDDCOBN();
			for (i = 0; i < _playerCount; i++)
			{
				_startCardsCount[i] = cardsCount[i];
			}
			int[] territoryArmies = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.KLBGAKOOBIEKPBIOIGDEDNAGFOMHCKKJMDKG();
			for (i = 0; i < _territoryCount; i++)
			{
				_startTerritoryArmies[i] = territoryArmies[i];
			}
			// Start values are always recorded in NodeTree_PT_D0 mode, whatever mode the search
			// later uses.
			LJHEGCKINNDPKFEMKFHEJEDHLCOIHIMCMIBJ(CalcScoreType.NodeTree_PT_D0);
			float[] continentsValue = LOLHIFHOIJDMDGADDCHKGBMBCLMHJLHIOLPO();
			float[] armiesFromCards = EIMMIKBDKBJEGDDOGANPCCLHIDPPHHEEJMAG();
			int[,] playerContinentCount = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.HNHHGLLHCDEEAMABGDHIBFNDLEBBFBEANFLL();
			float[,] playerContinentValue = EPHKNOCLFPKEAMCJEGDNMMLOOMGBOMIJKOJK();
			float[,] playerContinentPerc = LOPHHOMAEFIJFELPIKMGGFFOPEAOECLNMMAA();
			for (i = 0; i < _playerCount; i++)
			{
				_startContinentsValue[i] = continentsValue[i];
				_startContinentsCount[i] = _players[i].Continents.Count;
				_startArmiesFromCards[i] = armiesFromCards[i];
				for (j = 0; j < _continentCount; j++)
				{
					_startPlayerContinentCount[i, j] = playerContinentCount[i, j];
					_startPlayerContinentValue[i, j] = playerContinentValue[i, j];
					_startPlayerContinentPerc[i, j] = playerContinentPerc[i, j];
				}
			}
			float[,] playerTerritoryValue = DPCCJHIOHKJBIALODPCMFNMNIDHBEJDOPEFK();
			for (i = 0; i < _playerCount; i++)
			{
				for (j = 0; j < _territoryCount; j++)
				{
					_startPlayerTerritoryValue[i, j] = playerTerritoryValue[i, j];
				}
			}
			float[] armiesToAdd = OGIHFPBMNKMEIBBFANOHEFIGEIAEJKILJPGG();
			float armiesToAddSum = 0f;
			for (i = 0; i < _playerCount; i++)
			{
				_startArmiesToAdd[i] = armiesToAdd[i];
				armiesToAddSum += _startArmiesToAdd[i];
			}
			float fairShare = 1f / playersAlive;
			for (i = 0; i < _playerCount; i++)
			{
				_armiesToAddFactor[i] = 1f;
				if (playersAlive > 2)
				{
					// Share of total start armies-to-add divided by an equal share, then raised to
					// the configured power. Example: 4 alive and 30 of 100 gives 0.3 / 0.25 = 1.2
					// before the power.
					_armiesToAddFactor[i] = _startArmiesToAdd[i] / armiesToAddSum / fairShare;
					_armiesToAddFactor[i] = (float)System.Math.Pow(_armiesToAddFactor[i], GEEEMPNNGICPAJHLGGKLIHLJCFHGCEAGNOIN.GHBHFJAOOEHJFCEHKDJCOBEPLBHAOMLCBONF);
					if (i == _playerTurn && playersAlive > 2 && _armiesToAddFactor[i] < 1f)
					{
						// The turn player's factor never drops below 1; opponents' factors may.
						_armiesToAddFactor[i] = 1f;
					}
				}
			}
			float[] playerArmies = NLOKMBPCNOINNIBPBLMNHNEGBILAINPPKNGE();
			float armiesSum = 0f;
			for (i = 0; i < _playerCount; i++)
			{
				_startPlayerArmies[i] = playerArmies[i];
				armiesSum += _startPlayerArmies[i];
			}
			for (i = 0; i < _playerCount; i++)
			{
				// Fractions of the summed start armies; these feed the threshold table in
				// CalcMutableContinents and the FGCEKFLBIFHJANBFJPFLFJJCGHPFDKHNLEOE checks.
				_startArmiesShare[i] = _startPlayerArmies[i] / armiesSum;
			}
			_continentBonus = 0;
			int[] continentArray = _players[_playerTurn].Continents.Array;
			int count = _players[_playerTurn].Continents.Count;
			for (i = 0; i < count; i++)
			{
				int continent = continentArray[i];
				// Sums the turn player's full bonus per held continent; a zero total later turns
				// off limiting for that player.
				_continentBonus += _gameState.CalcArmiesMaxToAdd_Cont(continent, _playerTurn, int.MaxValue);
			}
			// Cleared before the rebuild, so the continent sets are computed by the real rules
			// instead of the all-continent initialization branch.
			_initializing = false;
			_membersUpToDate = MembersUpToDateType.None;
			for (i = 0; i < _playerCount; i++)
			{
				// Lists must be emptied or CalcMutableContinents would keep the all-continent sets
				// built while initializing.
				_mutableContinents[i].Clear();
			}
			FastArrayList_Int32[] mutableContinents = CGCFBMNKFJEECEDHBIMKEHNNFCPJBLIMKGDB();
			_mutableContinentBonus = 0;
			continentArray = mutableContinents[_playerTurn].Array;
			count = mutableContinents[_playerTurn].Count;
			for (i = 0; i < count; i++)
			{
				int continent = continentArray[i];
				// Bonus of every changeable continent of the turn player, whether held or not; a
				// positive total stops extra territories in the own-turn modes.
				_mutableContinentBonus += _gameState.CalcArmiesMaxToAdd_Cont(continent, _playerTurn, int.MaxValue);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void LJHEGCKINNDPKFEMKFHEJEDHLCOIHIMCMIBJ(CalcScoreType calcScoreType)
		{
			base.LJHEGCKINNDPKFEMKFHEJEDHLCOIHIMCMIBJ(calcScoreType);
			if (_lastModificationCounter != _gameState.ModificationCounter)
			{
				_lastModificationCounter = _gameState.ModificationCounter;
				_membersUpToDate = MembersUpToDateType.None;
			}
		}
	}
}

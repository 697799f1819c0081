/*
 * Caches a large set of derived territory, continent and player metrics for a game state,
 * computing each one only when it is first read and discarding them all when the game state
 * reports a new modification counter. InitAtStartCalculateBestMove must run first: it binds the
 * instance to a game state and, when the change detector reports a change, re-snapshots owners and
 * armies and, if the arrays changed shape, reallocates them and rebuilds the per-continent border
 * lists. Each cached getter calls RefreshModificationCount, which clears all four flag words when
 * the counter moved, then recomputes through its subclass _Calculate method only if its own bit is
 * clear. ContinentConnectingTerritories sits outside the flag scheme and is rebuilt only after a
 * reallocation sets it back to null.
 */
using Belmebex.Game;
using Belmebex.GlobalUtil;
using System;
using System.Runtime.CompilerServices;

namespace AI_Shared
{
    /// <summary>
    /// Subclasses supply every _Calculate body; this base owns the flag bookkeeping, the snapshot
    /// arrays and the binding to the current game state. Derived code never sets flag bits itself,
    /// so a computed value counts as current only after it has passed through its getter.
    /// </summary>
    internal abstract class GameStateAutomatedBase
    {
        /// <summary>
        /// Bitmask over MembersUpToDateType; a set bit means the matching cached field was computed
        /// since the flags were last cleared. It starts as None, so every member is stale until its
        /// first read.
        /// </summary>
        private MembersUpToDateType _upToDate;
        /// <summary>
        /// Second flag word. The members are split over four words because each enum holds only a
        /// limited number of distinct bits, and each getter always tests and sets the same word and
        /// bit.
        /// </summary>
        private MembersUpToDateType_1 _upToDate_1;
        /// <summary>
        /// Third flag word, tested and set by the getters whose bits are declared in
        /// MembersUpToDateType_2.
        /// </summary>
        private MembersUpToDateType_2 _upToDate_2;
        /// <summary>
        /// Fourth flag word. Its enum also declares bits that no getter here tests.
        /// </summary>
        private MembersUpToDateType_3 _upToDate_3;
        /// <summary>
        /// Set only when InitAtStartCalculateBestMove sees a change, and null until then.
        /// RefreshModificationCount and ContinentConnectingTerritories dereference it, so reading
        /// any cached member before the first such call fails with a NullReferenceException.
        /// </summary>
        private GameStateVolatileBase _gameState;
        /// <summary>
        /// Instance counter of the bound game state, handed back to the change detector on the next
        /// Init so it can compare the old binding with the newly passed state.
        /// </summary>
        private int _lastInstanceCounter;
        /// <summary>
        /// Hash code of the bound game state, stored together with the instance counter and handed
        /// to the detector as the other half of the comparison.
        /// </summary>
        private uint _lastHashCode;
        /// <summary>
        /// Continent index of each territory, copied from Territories only when the detector
        /// reports new arrays. Its values are used directly as indexes into the per-continent
        /// lists, so each must lie in 0..ContinentCount-1.
        /// </summary>
        private int[] _territoryContinent;
        /// <summary>
        /// Army count per continent, copied from Continents only on reallocation or when the
        /// constant game state reports IsFOWGame; otherwise it keeps the values from the earlier
        /// copy.
        /// </summary>
        private int[] _continentArmies;
        /// <summary>
        /// Owning player per continent, recopied on every detected change, unlike _continentArmies.
        /// </summary>
        private int[] _continentPlayer;
        /// <summary>
        /// Army count per territory, recopied on every detected change. These snapshot arrays are
        /// not governed by the flag words.
        /// </summary>
        private int[] _territoryArmies;
        /// <summary>
        /// Owning player per territory, recopied on every detected change alongside
        /// _territoryArmies.
        /// </summary>
        private int[] _territoryPlayer;
        /// <summary>
        /// One list per continent holding the indexes of its territories whose
        /// IsBorderToOtherContinent is true; rebuilt only on reallocation.
        /// </summary>
        private FastArrayList_Int32[] _continentBorderTerritories;
        /// <summary>
        /// Cache for Terr_IsBorderToOtherContinent_Calculate, separate from the per-territory
        /// IsBorderToOtherContinent flag that Init uses to fill _continentBorderTerritories.
        /// </summary>
        private bool[] _terr_IsBorderToOtherContinent;
        /// <summary>
        /// Built on first read of ContinentConnectingTerritories; null means not built yet.
        /// </summary>
        private FastArrayList_Int32[] _continentConnectingTerritories;
        /// <summary>
        /// From here down to _playerDest_CountPlayersSource_Defeat, each field is the cache for one
        /// _Calculate method and has exactly one flag bit that says whether it is current. A stale
        /// field still holds its old reference until the next read replaces it.
        /// </summary>
        private int[] _terr_Armies;
        private int[] _terr_Player;
        private FastArrayList_Int32 _terr_AttackOccupied_Stack;
        private int[] _cont_Player;
        private FastArrayList_Int32 _terr_Empty;
        /// <summary>
        /// Scalar cache; the stored int stays in the field after invalidation, and only the flag
        /// bit decides whether the getter recomputes it.
        /// </summary>
        private int _countEmptyTerr;
        /// <summary>
        /// Scalar cache guarded by the _playersAliveCount bit of the third flag word.
        /// </summary>
        private int _playersAliveCount;
        private int[] _player_ContCount;
        private int[] _player_CountTerr_EmptyNeighbors;
        private int[] _cont_Count_NonFriendlyNeighbors;
        private int[] _cont_Count_FriendlyNeighbors;
        private int[,] _cont_Cont_MinDistanceTerrs;
        private int[] _cont_ArmiesLost_EmptyTerr;
        private int[,] _sourceDestTerr_DistanceInfl_ArmiesLost;
        private int[,] _cont_Cont_MinArmiesLostTerrs;
        private int[,] _sourceDestTerr_AttackInfl;
        private int[,] _playerTerr_SumAttackInfl;
        private int[,] _playerTerr_SumAI_CardsCardsPotCont;
        private int[,] _playerTerr_SumAI_CardsCardsPotCont_MaxResCount;
        private int[,] _playerTerr_SumAI_CardsMaxCont;
        private int[,] _playerTerr_SumAttackInfl_MinValue;
        private int[,] _playerTerr_SumAttackInfl_FromOutside;
        private int[,] _playerTerr_SumAI_FO_CardsCardsPotCont;
        private int[] _terr_SumAttackInfl;
        private int[] _terr_SumAI_CardsCardsPotCont;
        private int[] _terr_SumAI_CardsCardsPotCont_MaxResCount;
        private int[] _terr_SumAI_CardsMaxCont;
        private int[] _terr_SumAttackInfl_MinValue;
        private int[] _terr_SumAttackInfl_StrongestOpponent;
        private int[] _terr_StrongestOpponent;
        private int[] _terr_NetAttackInfl;
        private int[] _terr_NetAttackInfl_StrongestOpponent;
        private int[] _terr_MinDistance_HostileTerr;
        /// <summary>
        /// Scalar cache guarded by the _maxDistance bit; like the other scalars it is returned by
        /// value.
        /// </summary>
        private int _maxDistance;
        private int[] _terr_Avg_ArmiesLost_Neighbors;
        private int[,] _terrCont_MaxAttackInfl;
        private int[,] _terrCont_MaxAttackInfl_MinValue;
        private int[,] _playerCont_SumMaxAttackInfl;
        private int[,] _playerCont_SumMaxAttackInfl_MinValue;
        private int[,] _playerCont_SumMaxAttackInfl_FromOutside;
        private int[,] _playerCont_SumMaxAI_FI;
        private int[,] _playerCont_SumMaxAI_FO_CardsCardsPotCont;
        private int[,] _playerCont_SumMaxAttackInfl_FromOutside_Hostile;
        private int[,] _playerCont_SumMaxAI_FO_CardsCardsPotCont_Hostile;
        private int[,] _playerCont_SumMovementsToOccupy;
        private int[,] _playerCont_CountEmptyTerrNotOccupyable;
        private int[,] _playerCont_ArmiesLost_HostileTerr;
        private int[,] _sourceDestTerr_MoveInfl_Armies;
        private int[,] _sourceDestTerr_MoveInfl_Movements;
        private int[,] _sourceDestTerr_MoveInfl_ArmiesToMove_Armies;
        private int[,] _sourceDestTerr_MoveInfl_ArmiesToMove_Movements;
        private int[,] _terrCont_MaxMoveInfl_Armies;
        private int[,] _terrCont_MaxMoveInfl_Dest;
        private int[,] _terrCont_MaxMoveInfl_Movements;
        private int[,] _playerCont_SumMoveInfl_FromOutside_MovementMax;
        private int[,] _playerCont_SumHostileArmies;
        private int[,] _playerCont_SumArmies;
        private int[,] _playerCont_ArmiesMaxToAdd;
        private int[,] _playerCont_CountHostileTerr;
        private int[,] _playerCont_CountTerr;
        private int[] _cont_CountEmptyTerr;
        private int[,] _playerCont_CountTerr_Conquer_FromOutside;
        private int[,] _playerCont_CountTerr_NoConquer_FromOutside;
        private int[,] _playerCont_CountTerr_Conquer_FO_CardsCardsPotCont;
        private int[,] _playerCont_CountTerr_HostileNeighbors;
        private float[,] _playerCont_PercTerrOccupied;
        private int[,] _playerCont_CountCardsReceived_Stack;
        private int[] _player_CardsCount;
        private int[] _player_CardsPotential;
        private int[,] _player_CardsPotential_ArmiesLost;
        private int[,] _player_CardsPotential_ArmiesUsedInAttack;
        private int[,] _player_CardsPotential_TerrDest;
        private int[] _player_CardsPotential_Optimum;
        private float[] _player_CardsPotential_Optimum_Armies;
        private int[] _player_SumArmies;
        private int[] _player_CountTerr;
        private int[] _player_ArmiesToAddReinforce;
        private int[] _player_ArmiesToAddContinents;
        private float[] _player_ArmiesToAdd_CardsCont;
        private float[] _player_ArmiesToAdd_CardsCardsPotCont;
        private float[] _player_ArmiesToAdd_CardsCardsPotCont_MaxResCount;
        private float[] _player_ArmiesToAdd_CardsMaxCont;
        private int[] _player_ArmiesToAdd_ReinforceCont;
        private int[] _player_MaxArmiesToAdd_ArmiesMaxPerTerritory;
        private int[,] _playerCont_SAPAMI;
        private int[] _cont_BestPlayer_SAPAMI;
        private int[] _cont_Sum_SAPAMI;
        private int[,] _playerCont_Armies_AfterConquer;
        private int[,] _playerCont_Armies_AfterOccupy;
        private int[,] _playerCont_Armies_DefenseAfterOccupy;
        private int[] _cont_Armies_NeededForDefense;
        private int[] _cont_Armies_NeededForDefense_SO;
        private int[] _cont_Armies_NeededForDefense_CardsCardsPotCont;
        private int[] _cont_Armies_NeededForDefense_CardsMaxCont;
        private int[,] _playerSource_PlayerDest_CostArmies_Defeat;
        private int[,] _playerSource_PlayerDest_ArmiesAttackLeft_Defeat;
        private int[] _playerDest_CountPlayersSource_Defeat;
        /// <summary>
        /// Game state counter value the flags were last synchronized with. Int32.MinValue is
        /// written after construction and after each Init, so the next read clears every flag
        /// unless the game state's counter itself equals Int32.MinValue.
        /// </summary>
        private int _modificationCount;
        /// <summary>
        /// Replaced by GetAllObjects on every detected change, while TerritoryCount, ContinentCount
        /// and PlayerCount are updated only on reallocation, so they match these arrays' lengths
        /// only as of the last reallocation.
        /// </summary>
        internal TerritoryStateBase[] Territories;
        internal int TerritoryCount;
        internal ContinentStateBase[] Continents;
        internal int ContinentCount;
        internal PlayerStateBase[] Players;
        internal int PlayerCount;
        /// <summary>
        /// Copied from the game state only on reallocation; it is the loop bound
        /// ContinentConnectingTerritories uses when it asks the game state for connecting
        /// territories.
        /// </summary>
        internal int RoadsCount;

        /// <summary>
        /// Each abstract method is called only from its matching getter while that member's bit is
        /// clear, and its return value is stored and handed out as is; the base neither copies it
        /// nor checks its length.
        /// </summary>
        internal abstract int[] Terr_Armies_Calculate();
        internal abstract int[] Terr_Player_Calculate();
        internal abstract FastArrayList_Int32 Terr_AttackOccupied_Stack_Calculate();
        internal abstract int[] Cont_Player_Calculate();
        internal abstract FastArrayList_Int32 Terr_Empty_Calculate();
        internal abstract bool[] Terr_IsBorderToOtherContinent_Calculate();
        internal abstract int CountEmptyTerr_Calculate();
        internal abstract int PlayersAliveCount_Calculate();
        internal abstract int[] Player_ContCount_Calculate();
        internal abstract int[] Player_CountTerr_EmptyNeighbors_Calculate();
        internal abstract int[] Cont_Count_NonFriendlyNeighbors_Calculate();
        internal abstract int[] Cont_Count_FriendlyNeighbors_Calculate();
        internal abstract int[,] Cont_Cont_MinDistanceTerrs_Calculate();
        internal abstract int[] Cont_ArmiesLost_EmptyTerr_Calculate();
        internal abstract int[,] SourceDestTerr_DistanceInfl_ArmiesLost_Calculate();
        internal abstract int[,] Cont_Cont_MinArmiesLostTerrs_Calculate();
        internal abstract int[,] PlayerTerr_SumAttackInfl_Calculate();
        internal abstract int[,] PlayerTerr_SumAI_CardsCardsPotCont_Calculate();
        internal abstract int[,] PlayerTerr_SumAI_CardsCardsPotCont_MaxResCount_Calculate();
        internal abstract int[,] PlayerTerr_SumAI_FO_CardsCardsPotCont_Calculate();
        internal abstract int[,] PlayerTerr_SumAI_CardsMaxCont_Calculate();
        internal abstract int[,] PlayerTerr_SumAttackInfl_MinValue_Calculate();
        internal abstract int[,] PlayerTerr_SumAttackInfl_FromOutside_Calculate();
        internal abstract int[] Terr_SumAttackInfl_Calculate();
        internal abstract int[] Terr_SumAI_CardsCardsPotCont_Calculate();
        internal abstract int[] Terr_SumAI_CardsCardsPotCont_MaxResCount_Calculate();
        internal abstract int[] Terr_SumAI_CardsMaxCont_Calculate();
        internal abstract int[] Terr_SumAttackInfl_MinValue_Calculate();
        internal abstract int[] Terr_SumAttackInfl_StrongestOpponent_Calculate();
        internal abstract int[] Terr_StrongestOpponent_Calculate();
        internal abstract int[] Terr_NetAttackInfl_Calculate();
        internal abstract int[] Terr_NetAttackInfl_StrongestOpponent_Calculate();
        internal abstract int[] Terr_MinDistance_HostileTerr_Calculate();
        internal abstract int MaxDistance_Calculate();
        internal abstract int[] Terr_Avg_ArmiesLost_Neighbors_Calculate();
        internal abstract int[,] PlayerCont_SumHostileArmies_Calculate();
        internal abstract int[,] PlayerCont_SumArmies_Calculate();
        internal abstract int[,] PlayerCont_ArmiesMaxToAdd_Calculate();
        internal abstract int[,] PlayerCont_CountHostileTerr_Calculate();
        internal abstract int[,] PlayerCont_CountTerr_Calculate();
        internal abstract int[] Cont_CountEmptyTerr_Calculate();
        internal abstract int[,] PlayerCont_CountTerr_Conquer_FromOutside_Calculate();
        internal abstract int[,] PlayerCont_CountTerr_Conquer_FO_CardsCardsPotCont_Calculate();
        internal abstract int[,] PlayerCont_CountTerr_HostileNeighbors_Calculate();
        internal abstract int[,] PlayerCont_CountTerr_NoConquer_FromOutside_Calculate();
        internal abstract float[,] PlayerCont_PercTerrOccupied_Calculate();
        internal abstract int[,] PlayerCont_CountCardsReceived_Stack_Calculate();
        internal abstract int[,] PlayerCont_SumMovementsToOccupy_Calculate();
        internal abstract int[,] PlayerCont_ArmiesLost_HostileTerr_Calculate();
        internal abstract int[,] PlayerCont_CountEmptyTerrNotOccupyable_Calculate();
        internal abstract int[,] SourceDestTerr_MoveInfl_Armies_Calculate();
        internal abstract int[,] SourceDestTerr_MoveInfl_Movements_Calculate();
        internal abstract int[,] SourceDestTerr_MoveInfl_ArmiesToMove_Armies_Calculate();
        internal abstract int[,] SourceDestTerr_MoveInfl_ArmiesToMove_Movements_Calculate();
        internal abstract int[,] SourceDestTerr_AttackInfl_Calculate();
        internal abstract int[,] TerrCont_MaxAttackInfl_Calculate();
        internal abstract int[,] TerrCont_MaxAttackInfl_MinValue_Calculate();
        internal abstract int[,] TerrCont_MaxMoveInfl_Armies_Calculate();
        internal abstract int[,] TerrCont_MaxMoveInfl_Dest_Calculate();
        internal abstract int[,] TerrCont_MaxMoveInfl_Movements_Calculate();
        internal abstract int[,] PlayerCont_SumMoveInfl_FromOutside_MovementMax_Calculate();
        internal abstract int[,] PlayerCont_SumMaxAttackInfl_Calculate();
        internal abstract int[,] PlayerCont_SumMaxAttackInfl_MinValue_Calculate();
        internal abstract int[,] PlayerCont_SumMaxAttackInfl_FromOutside_Calculate();
        internal abstract int[,] PlayerCont_SumMaxAI_FI_Calculate();
        internal abstract int[,] PlayerCont_SumMaxAI_FO_CardsCardsPotCont_Calculate();
        internal abstract int[,] PlayerCont_SumMaxAttackInfl_FromOutside_Hostile_Calculate();
        internal abstract int[,] PlayerCont_SumMaxAI_FO_CardsCardsPotCont_Hostile_Calculate();
        internal abstract int[,] PlayerCont_SAPAMI_Calculate();
        internal abstract int[] Cont_BestPlayer_SAPAMI_Calculate();
        internal abstract int[] Cont_Sum_SAPAMI_Calculate();
        internal abstract int[] Player_CardsPotential_Calculate();
        internal abstract int[,] Player_CardsPotential_ArmiesLost_Calculate();
        internal abstract int[,] Player_CardsPotential_ArmiesUsedInAttack_Calculate();
        internal abstract int[,] Player_CardsPotential_TerrDest_Calculate();
        internal abstract int[] Player_CardsPotential_Optimum_Calculate();
        internal abstract float[] Player_CardsPotential_Optimum_Armies_Calculate();
        internal abstract int[] Player_CardsCount_Calculate();
        internal abstract int[] Player_SumArmies_Calculate();
        internal abstract int[] Player_CountTerr_Calculate();
        internal abstract int[] Player_ArmiesToAddReinforce_Calculate();
        internal abstract int[] Player_ArmiesToAddContinents_Calculate();
        internal abstract float[] Player_ArmiesToAdd_CardsCont_Calculate();
        internal abstract float[] Player_ArmiesToAdd_CardsCardsPotCont_Calculate();
        internal abstract float[] Player_ArmiesToAdd_CardsCardsPotCont_MaxResCount_Calculate();
        internal abstract float[] Player_ArmiesToAdd_CardsMaxCont_Calculate();
        internal abstract int[] Player_ArmiesToAdd_ReinforceCont_Calculate();
        internal abstract int[] Player_MaxArmiesToAdd_ArmiesMaxPerTerritory_Calculate();
        internal abstract int[,] PlayerCont_Armies_AfterConquer_Calculate();
        internal abstract int[,] PlayerCont_Armies_AfterOccupy_Calculate();
        internal abstract int[,] PlayerCont_Armies_DefenseAfterOccupy_Calculate();
        internal abstract int[] Cont_Armies_NeededForDefense_Calculate();
        internal abstract int[] Cont_Armies_NeededForDefense_SO_Calculate();
        internal abstract int[] Cont_Armies_NeededForDefense_CardsCardsPotCont_Calculate();
        internal abstract int[] Cont_Armies_NeededForDefense_CardsMaxCont_Calculate();
        internal abstract int[,] PlayerSource_PlayerDest_CostArmies_Defeat_Calculate();
        internal abstract int[,] PlayerSource_PlayerDest_ArmiesAttackLeft_Defeat_Calculate();
        internal abstract int[] PlayerDest_CountPlayersSource_Defeat_Calculate();

        /// <summary>
        /// Runs AiRuntime.Members.EnsureInitialized before any other work, then leaves every flag
        /// clear and the snapshot arrays null until InitAtStartCalculateBestMove binds a game
        /// state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal GameStateAutomatedBase()
        {
            AiRuntime.Members.EnsureInitialized();
            // Sentinel so that the first RefreshModificationCount after binding sees a different
            // counter and clears the flags.
            _modificationCount = Int32.MinValue;
        }

        /// <summary>
        /// Exposes the counter value of the last synchronization, or Int32.MinValue right after
        /// construction or Init, before any cached member has been read.
        /// </summary>
        internal int ModificationCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _modificationCount; }
        }

        /// <summary>
        /// Snapshot accessor; it skips RefreshModificationCount, so it returns whatever the last
        /// reallocating Init filled in, or null before one.
        /// </summary>
        internal int[] TerritoryContinent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _territoryContinent; }
        }

        /// <summary>
        /// Returns the lists built during the last reallocation; they are the same instances across
        /// calls, so adding to them changes what every later caller sees.
        /// </summary>
        internal FastArrayList_Int32[] ContinentBorderTerritories
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _continentBorderTerritories; }
        }

        /// <summary>
        /// Lazily groups, per continent, the loop indexes whose connecting territories fall inside
        /// that continent. The result stays cached across modification counters and is dropped only
        /// when a reallocating Init sets the field back to null.
        /// </summary>
        internal FastArrayList_Int32[] ContinentConnectingTerritories
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The null check is the only guard here; no flag bit or counter comparison
                // applies, so owner or army changes never trigger a rebuild.
                if (_continentConnectingTerritories == null)
                {
                    // Read through the property so the continent lookups below use the snapshot
                    // filled by the last reallocating Init.
                    int[] territoryToContinent = TerritoryContinent;
                    // One empty list per continent is created before any index is added, so
                    // continents that receive nothing still return an empty list, not null.
                    _continentConnectingTerritories = new FastArrayList_Int32[ContinentCount];
                    for (int i = 0; i < ContinentCount; i++)
                    {
                        _continentConnectingTerritories[i] = new FastArrayList_Int32(false);
                    }

                    // A single scratch list is reused for every index, so its contents are read
                    // only between one fill call and the next.
                    FastArrayList_Int32 connecting = new FastArrayList_Int32(false);
                    // Walks indexes 0..RoadsCount-1 and asks the game state to fill the scratch
                    // list for each, passing null for two arguments and Int32.MaxValue for one.
                    for (int territoryIndex = 0; territoryIndex < RoadsCount; territoryIndex++)
                    {
                        // The game state writes into the scratch list; this loop then reads only
                        // the first Count entries of its backing Array.
                        _gameState.FillConnectingTerritories(territoryIndex, null, null, Int32.MaxValue, connecting);
                        int[] array = connecting.Array;
                        int arrayCount = connecting.Count;
                        for (int k = 0; k < arrayCount; k++)
                        {
                            int tIndex2 = array[k];
                            // The Contains check keeps each index at most once per continent.
                            // Example: if index 5 yields territories 7 and 9, both on continent 2,
                            // continent 2's list gets 5 on the first hit and the second hit is
                            // skipped.
                            if (!_continentConnectingTerritories[territoryToContinent[tIndex2]].Contains(territoryIndex))
                            {
                                _continentConnectingTerritories[territoryToContinent[tIndex2]].Add(territoryIndex);
                            }
                        }
                    }
                }
                return _continentConnectingTerritories;
            }
        }

        /// <summary>
        /// Snapshot accessor outside the flag scheme; its values are the ones from the last Init
        /// that copied continent armies.
        /// </summary>
        internal int[] ContinentArmies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _continentArmies; }
        }

        /// <summary>
        /// Snapshot accessor; refreshed on every Init that detected a change.
        /// </summary>
        internal int[] ContinentPlayer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _continentPlayer; }
        }

        /// <summary>
        /// Snapshot of territory armies as of the last detected change, not a computed value;
        /// compare with Terr_Armies, which goes through Terr_Armies_Calculate.
        /// </summary>
        internal int[] TerritoryArmies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _territoryArmies; }
        }

        /// <summary>
        /// Snapshot of territory owners as of the last detected change; Terr_Player is the
        /// separately computed, flag-guarded counterpart.
        /// </summary>
        internal int[] TerritoryPlayer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _territoryPlayer; }
        }

        /// <summary>
        /// Template for every cached getter that follows: synchronize the counter, test one bit,
        /// recompute on a clear bit, set the bit, return the field. The bit is set only after the
        /// calculation returns, so if it throws, the member stays stale and the next read tries
        /// again.
        /// </summary>
        internal int[] Terr_Armies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                // Each bit is a single power of two, so comparing the masked value with the bit is
                // the same as testing that the bit is set.
                if ((_upToDate & MembersUpToDateType._terr_Armies) != MembersUpToDateType._terr_Armies)
                {
                    _terr_Armies = Terr_Armies_Calculate();
                    _upToDate |= MembersUpToDateType._terr_Armies;
                }
                return _terr_Armies;
            }
        }

        /// <summary>
        /// Guarded by bit 0x2 of _upToDate; the array handed back is the cached instance, so writes
        /// into it are seen by later readers until the next invalidation.
        /// </summary>
        internal int[] Terr_Player
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._terr_Player) != MembersUpToDateType._terr_Player)
                {
                    _terr_Player = Terr_Player_Calculate();
                    _upToDate |= MembersUpToDateType._terr_Player;
                }
                return _terr_Player;
            }
        }

        /// <summary>
        /// Returns a list object rather than an array; whatever list the calculation returns is
        /// shared by every caller until the flags are next cleared.
        /// </summary>
        internal FastArrayList_Int32 Terr_AttackOccupied_Stack
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._terr_AttackOccupied_Stack) != MembersUpToDateType_3._terr_AttackOccupied_Stack)
                {
                    _terr_AttackOccupied_Stack = Terr_AttackOccupied_Stack_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._terr_AttackOccupied_Stack;
                }
                return _terr_AttackOccupied_Stack;
            }
        }

        /// <summary>
        /// Computed per-continent owner cache, distinct from the ContinentPlayer snapshot that Init
        /// copies from Continents.
        /// </summary>
        internal int[] Cont_Player
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._cont_Player) != MembersUpToDateType._cont_Player)
                {
                    _cont_Player = Cont_Player_Calculate();
                    _upToDate |= MembersUpToDateType._cont_Player;
                }
                return _cont_Player;
            }
        }

        /// <summary>
        /// List cache in the third flag word; it is invalidated together with CountEmptyTerr, but
        /// the two are calculated independently.
        /// </summary>
        internal FastArrayList_Int32 Terr_Empty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._terr_Empty) != MembersUpToDateType_2._terr_Empty)
                {
                    _terr_Empty = Terr_Empty_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._terr_Empty;
                }
                return _terr_Empty;
            }
        }

        /// <summary>
        /// Computed flag array, independent of the border lists that Init builds from Territories.
        /// </summary>
        internal bool[] Terr_IsBorderToOtherContinent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._terr_IsBorderToOtherContinent) != MembersUpToDateType_1._terr_IsBorderToOtherContinent)
                {
                    _terr_IsBorderToOtherContinent = Terr_IsBorderToOtherContinent_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._terr_IsBorderToOtherContinent;
                }
                return _terr_IsBorderToOtherContinent;
            }
        }

        /// <summary>
        /// Returned by value, so callers keep the number they read even after a later invalidation;
        /// only a new read picks up a recomputation.
        /// </summary>
        internal int CountEmptyTerr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._countEmptyTerr) != MembersUpToDateType_2._countEmptyTerr)
                {
                    _countEmptyTerr = CountEmptyTerr_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._countEmptyTerr;
                }
                return _countEmptyTerr;
            }
        }

        /// <summary>
        /// Cached int in the third flag word; zero players alive is just a value here, the base
        /// gives it no special handling.
        /// </summary>
        internal int PlayersAliveCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playersAliveCount) != MembersUpToDateType_2._playersAliveCount)
                {
                    _playersAliveCount = PlayersAliveCount_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playersAliveCount;
                }
                return _playersAliveCount;
            }
        }

        /// <summary>
        /// Per-player array guarded by _upToDate_1; the base does not check its length against
        /// PlayerCount.
        /// </summary>
        internal int[] Player_ContCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._player_ContCount) != MembersUpToDateType_1._player_ContCount)
                {
                    _player_ContCount = Player_ContCount_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._player_ContCount;
                }
                return _player_ContCount;
            }
        }

        /// <summary>
        /// Guarded by the lowest bit of the fourth flag word.
        /// </summary>
        internal int[] Player_CountTerr_EmptyNeighbors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._player_CountTerr_EmptyNeighbors) != MembersUpToDateType_3._player_CountTerr_EmptyNeighbors)
                {
                    _player_CountTerr_EmptyNeighbors = Player_CountTerr_EmptyNeighbors_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._player_CountTerr_EmptyNeighbors;
                }
                return _player_CountTerr_EmptyNeighbors;
            }
        }

        /// <summary>
        /// Shares _upToDate_1 with Cont_Count_FriendlyNeighbors but has its own bit, so reading one
        /// never computes the other.
        /// </summary>
        internal int[] Cont_Count_NonFriendlyNeighbors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._cont_Count_NonFriendlyNeighbors) != MembersUpToDateType_1._cont_Count_NonFriendlyNeighbors)
                {
                    _cont_Count_NonFriendlyNeighbors = Cont_Count_NonFriendlyNeighbors_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._cont_Count_NonFriendlyNeighbors;
                }
                return _cont_Count_NonFriendlyNeighbors;
            }
        }

        /// <summary>
        /// Separate bit from the non-friendly count; both are cleared together by
        /// RefreshModificationCount.
        /// </summary>
        internal int[] Cont_Count_FriendlyNeighbors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._cont_Count_FriendlyNeighbors) != MembersUpToDateType_1._cont_Count_FriendlyNeighbors)
                {
                    _cont_Count_FriendlyNeighbors = Cont_Count_FriendlyNeighbors_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._cont_Count_FriendlyNeighbors;
                }
                return _cont_Count_FriendlyNeighbors;
            }
        }

        /// <summary>
        /// Two-dimensional cache; its dimensions come entirely from the calculation, and the base
        /// never reads its contents.
        /// </summary>
        internal int[,] Cont_Cont_MinDistanceTerrs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._cont_Cont_MinDistanceTerrs) != MembersUpToDateType_3._cont_Cont_MinDistanceTerrs)
                {
                    _cont_Cont_MinDistanceTerrs = Cont_Cont_MinDistanceTerrs_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._cont_Cont_MinDistanceTerrs;
                }
                return _cont_Cont_MinDistanceTerrs;
            }
        }

        /// <summary>
        /// Two-dimensional cache guarded by bit 0x20 of the fourth flag word.
        /// </summary>
        internal int[,] Cont_Cont_MinArmiesLostTerrs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._cont_Cont_MinArmiesLostTerrs) != MembersUpToDateType_3._cont_Cont_MinArmiesLostTerrs)
                {
                    _cont_Cont_MinArmiesLostTerrs = Cont_Cont_MinArmiesLostTerrs_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._cont_Cont_MinArmiesLostTerrs;
                }
                return _cont_Cont_MinArmiesLostTerrs;
            }
        }

        /// <summary>
        /// Per-continent cache in the fourth flag word, recomputed on the first read after each
        /// counter change.
        /// </summary>
        internal int[] Cont_ArmiesLost_EmptyTerr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._cont_ArmiesLost_EmptyTerr) != MembersUpToDateType_3._cont_ArmiesLost_EmptyTerr)
                {
                    _cont_ArmiesLost_EmptyTerr = Cont_ArmiesLost_EmptyTerr_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._cont_ArmiesLost_EmptyTerr;
                }
                return _cont_ArmiesLost_EmptyTerr;
            }
        }

        /// <summary>
        /// Source-by-destination table in the fourth flag word; for many territories it can be
        /// large, which is one reason it is computed only on demand.
        /// </summary>
        internal int[,] SourceDestTerr_DistanceInfl_ArmiesLost
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._sourceDestTerr_DistanceInfl_ArmiesLost) != MembersUpToDateType_3._sourceDestTerr_DistanceInfl_ArmiesLost)
                {
                    _sourceDestTerr_DistanceInfl_ArmiesLost = SourceDestTerr_DistanceInfl_ArmiesLost_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._sourceDestTerr_DistanceInfl_ArmiesLost;
                }
                return _sourceDestTerr_DistanceInfl_ArmiesLost;
            }
        }

        /// <summary>
        /// First of the PlayerTerr tables, guarded by _upToDate bit 0x8 and recomputed at most once
        /// per counter value however many times it is read.
        /// </summary>
        internal int[,] PlayerTerr_SumAttackInfl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._playerTerr_SumAttackInfl) != MembersUpToDateType._playerTerr_SumAttackInfl)
                {
                    _playerTerr_SumAttackInfl = PlayerTerr_SumAttackInfl_Calculate();
                    _upToDate |= MembersUpToDateType._playerTerr_SumAttackInfl;
                }
                return _playerTerr_SumAttackInfl;
            }
        }

        /// <summary>
        /// Guarded by its own bit in the third flag word, separate from the MaxResCount variant
        /// below.
        /// </summary>
        internal int[,] PlayerTerr_SumAI_CardsCardsPotCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerTerr_SumAI_CardsCardsPotCont) != MembersUpToDateType_2._playerTerr_SumAI_CardsCardsPotCont)
                {
                    _playerTerr_SumAI_CardsCardsPotCont = PlayerTerr_SumAI_CardsCardsPotCont_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerTerr_SumAI_CardsCardsPotCont;
                }
                return _playerTerr_SumAI_CardsCardsPotCont;
            }
        }

        /// <summary>
        /// Variant cached under its own bit, so reading it does not mark the plain
        /// CardsCardsPotCont table current.
        /// </summary>
        internal int[,] PlayerTerr_SumAI_CardsCardsPotCont_MaxResCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerTerr_SumAI_CardsCardsPotCont_MaxResCount) != MembersUpToDateType_2._playerTerr_SumAI_CardsCardsPotCont_MaxResCount)
                {
                    _playerTerr_SumAI_CardsCardsPotCont_MaxResCount = PlayerTerr_SumAI_CardsCardsPotCont_MaxResCount_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerTerr_SumAI_CardsCardsPotCont_MaxResCount;
                }
                return _playerTerr_SumAI_CardsCardsPotCont_MaxResCount;
            }
        }

        /// <summary>
        /// Guarded by bit 0x80000 of the third flag word.
        /// </summary>
        internal int[,] PlayerTerr_SumAI_FO_CardsCardsPotCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerTerr_SumAI_FO_CardsCardsPotCont) != MembersUpToDateType_2._playerTerr_SumAI_FO_CardsCardsPotCont)
                {
                    _playerTerr_SumAI_FO_CardsCardsPotCont = PlayerTerr_SumAI_FO_CardsCardsPotCont_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerTerr_SumAI_FO_CardsCardsPotCont;
                }
                return _playerTerr_SumAI_FO_CardsCardsPotCont;
            }
        }

        /// <summary>
        /// Guarded by bit 0x4000 of the third flag word.
        /// </summary>
        internal int[,] PlayerTerr_SumAI_CardsMaxCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerTerr_SumAI_CardsMaxCont) != MembersUpToDateType_2._playerTerr_SumAI_CardsMaxCont)
                {
                    _playerTerr_SumAI_CardsMaxCont = PlayerTerr_SumAI_CardsMaxCont_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerTerr_SumAI_CardsMaxCont;
                }
                return _playerTerr_SumAI_CardsMaxCont;
            }
        }

        /// <summary>
        /// Guarded by the _playerTerr_SumAttackInfl_MinValue bit in _upToDate_1.
        /// </summary>
        internal int[,] PlayerTerr_SumAttackInfl_MinValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerTerr_SumAttackInfl_MinValue) != MembersUpToDateType_1._playerTerr_SumAttackInfl_MinValue)
                {
                    _playerTerr_SumAttackInfl_MinValue = PlayerTerr_SumAttackInfl_MinValue_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerTerr_SumAttackInfl_MinValue;
                }
                return _playerTerr_SumAttackInfl_MinValue;
            }
        }

        /// <summary>
        /// Guarded by bit 0x1000 of _upToDate_1.
        /// </summary>
        internal int[,] PlayerTerr_SumAttackInfl_FromOutside
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerTerr_SumAttackInfl_FromOutside) != MembersUpToDateType_1._playerTerr_SumAttackInfl_FromOutside)
                {
                    _playerTerr_SumAttackInfl_FromOutside = PlayerTerr_SumAttackInfl_FromOutside_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerTerr_SumAttackInfl_FromOutside;
                }
                return _playerTerr_SumAttackInfl_FromOutside;
            }
        }

        /// <summary>
        /// Per-territory sum cache in _upToDate; independent of the PlayerTerr table of the same
        /// family unless the calculation itself reads it.
        /// </summary>
        internal int[] Terr_SumAttackInfl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._terr_SumAttackInfl) != MembersUpToDateType._terr_SumAttackInfl)
                {
                    _terr_SumAttackInfl = Terr_SumAttackInfl_Calculate();
                    _upToDate |= MembersUpToDateType._terr_SumAttackInfl;
                }
                return _terr_SumAttackInfl;
            }
        }

        /// <summary>
        /// Per-territory cache in the third flag word.
        /// </summary>
        internal int[] Terr_SumAI_CardsCardsPotCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._terr_SumAI_CardsCardsPotCont) != MembersUpToDateType_2._terr_SumAI_CardsCardsPotCont)
                {
                    _terr_SumAI_CardsCardsPotCont = Terr_SumAI_CardsCardsPotCont_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._terr_SumAI_CardsCardsPotCont;
                }
                return _terr_SumAI_CardsCardsPotCont;
            }
        }

        /// <summary>
        /// Per-territory cache guarded by bit 0x200000 of the third flag word.
        /// </summary>
        internal int[] Terr_SumAI_CardsCardsPotCont_MaxResCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._terr_SumAI_CardsCardsPotCont_MaxResCount) != MembersUpToDateType_2._terr_SumAI_CardsCardsPotCont_MaxResCount)
                {
                    _terr_SumAI_CardsCardsPotCont_MaxResCount = Terr_SumAI_CardsCardsPotCont_MaxResCount_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._terr_SumAI_CardsCardsPotCont_MaxResCount;
                }
                return _terr_SumAI_CardsCardsPotCont_MaxResCount;
            }
        }

        /// <summary>
        /// Per-territory cache guarded by bit 0x10000 of the third flag word.
        /// </summary>
        internal int[] Terr_SumAI_CardsMaxCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._terr_SumAI_CardsMaxCont) != MembersUpToDateType_2._terr_SumAI_CardsMaxCont)
                {
                    _terr_SumAI_CardsMaxCont = Terr_SumAI_CardsMaxCont_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._terr_SumAI_CardsMaxCont;
                }
                return _terr_SumAI_CardsMaxCont;
            }
        }

        /// <summary>
        /// Per-territory cache guarded by bit 0x400 of the third flag word.
        /// </summary>
        internal int[] Terr_SumAttackInfl_MinValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._terr_SumAttackInfl_MinValue) != MembersUpToDateType_2._terr_SumAttackInfl_MinValue)
                {
                    _terr_SumAttackInfl_MinValue = Terr_SumAttackInfl_MinValue_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._terr_SumAttackInfl_MinValue;
                }
                return _terr_SumAttackInfl_MinValue;
            }
        }

        /// <summary>
        /// Guarded by bit 0x20 of _upToDate, next to Terr_StrongestOpponent, which has its own bit.
        /// </summary>
        internal int[] Terr_SumAttackInfl_StrongestOpponent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._terr_SumAttackInfl_StrongestOpponent) != MembersUpToDateType._terr_SumAttackInfl_StrongestOpponent)
                {
                    _terr_SumAttackInfl_StrongestOpponent = Terr_SumAttackInfl_StrongestOpponent_Calculate();
                    _upToDate |= MembersUpToDateType._terr_SumAttackInfl_StrongestOpponent;
                }
                return _terr_SumAttackInfl_StrongestOpponent;
            }
        }

        /// <summary>
        /// Guarded by bit 0x40 of _upToDate; each read after invalidation calls the calculation
        /// again rather than reusing the old array.
        /// </summary>
        internal int[] Terr_StrongestOpponent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._terr_StrongestOpponent) != MembersUpToDateType._terr_StrongestOpponent)
                {
                    _terr_StrongestOpponent = Terr_StrongestOpponent_Calculate();
                    _upToDate |= MembersUpToDateType._terr_StrongestOpponent;
                }
                return _terr_StrongestOpponent;
            }
        }

        /// <summary>
        /// Guarded by bit 0x80 of _upToDate.
        /// </summary>
        internal int[] Terr_NetAttackInfl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._terr_NetAttackInfl) != MembersUpToDateType._terr_NetAttackInfl)
                {
                    _terr_NetAttackInfl = Terr_NetAttackInfl_Calculate();
                    _upToDate |= MembersUpToDateType._terr_NetAttackInfl;
                }
                return _terr_NetAttackInfl;
            }
        }

        /// <summary>
        /// Guarded by bit 0x100 of _upToDate.
        /// </summary>
        internal int[] Terr_NetAttackInfl_StrongestOpponent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._terr_NetAttackInfl_StrongestOpponent) != MembersUpToDateType._terr_NetAttackInfl_StrongestOpponent)
                {
                    _terr_NetAttackInfl_StrongestOpponent = Terr_NetAttackInfl_StrongestOpponent_Calculate();
                    _upToDate |= MembersUpToDateType._terr_NetAttackInfl_StrongestOpponent;
                }
                return _terr_NetAttackInfl_StrongestOpponent;
            }
        }

        /// <summary>
        /// Per-territory cache in the third flag word, invalidated together with MaxDistance but
        /// computed separately.
        /// </summary>
        internal int[] Terr_MinDistance_HostileTerr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._terr_MinDistance_HostileTerr) != MembersUpToDateType_2._terr_MinDistance_HostileTerr)
                {
                    _terr_MinDistance_HostileTerr = Terr_MinDistance_HostileTerr_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._terr_MinDistance_HostileTerr;
                }
                return _terr_MinDistance_HostileTerr;
            }
        }

        /// <summary>
        /// Scalar returned by value; its bit in the third flag word is independent of
        /// Terr_MinDistance_HostileTerr.
        /// </summary>
        internal int MaxDistance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._maxDistance) != MembersUpToDateType_2._maxDistance)
                {
                    _maxDistance = MaxDistance_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._maxDistance;
                }
                return _maxDistance;
            }
        }

        /// <summary>
        /// Guarded by bit 0x100 of the fourth flag word.
        /// </summary>
        internal int[] Terr_Avg_ArmiesLost_Neighbors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._terr_Avg_ArmiesLost_Neighbors) != MembersUpToDateType_3._terr_Avg_ArmiesLost_Neighbors)
                {
                    _terr_Avg_ArmiesLost_Neighbors = Terr_Avg_ArmiesLost_Neighbors_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._terr_Avg_ArmiesLost_Neighbors;
                }
                return _terr_Avg_ArmiesLost_Neighbors;
            }
        }

        /// <summary>
        /// Guarded by bit 0x200 of _upToDate.
        /// </summary>
        internal int[,] PlayerCont_SumHostileArmies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._playerCont_SumHostileArmies) != MembersUpToDateType._playerCont_SumHostileArmies)
                {
                    _playerCont_SumHostileArmies = PlayerCont_SumHostileArmies_Calculate();
                    _upToDate |= MembersUpToDateType._playerCont_SumHostileArmies;
                }
                return _playerCont_SumHostileArmies;
            }
        }

        /// <summary>
        /// Guarded by bit 0x400 of _upToDate; a separate cache from Player_SumArmies, which lives
        /// in the third flag word.
        /// </summary>
        internal int[,] PlayerCont_SumArmies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._playerCont_SumArmies) != MembersUpToDateType._playerCont_SumArmies)
                {
                    _playerCont_SumArmies = PlayerCont_SumArmies_Calculate();
                    _upToDate |= MembersUpToDateType._playerCont_SumArmies;
                }
                return _playerCont_SumArmies;
            }
        }

        /// <summary>
        /// Guarded by bit 0x4000 of the fourth flag word, the highest bit that word's getters use.
        /// </summary>
        internal int[,] PlayerCont_ArmiesMaxToAdd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._playerCont_ArmiesMaxToAdd) != MembersUpToDateType_3._playerCont_ArmiesMaxToAdd)
                {
                    _playerCont_ArmiesMaxToAdd = PlayerCont_ArmiesMaxToAdd_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._playerCont_ArmiesMaxToAdd;
                }
                return _playerCont_ArmiesMaxToAdd;
            }
        }

        /// <summary>
        /// Per-player cache in the third flag word.
        /// </summary>
        internal int[] Player_SumArmies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._player_SumArmies) != MembersUpToDateType_2._player_SumArmies)
                {
                    _player_SumArmies = Player_SumArmies_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._player_SumArmies;
                }
                return _player_SumArmies;
            }
        }

        /// <summary>
        /// Guarded by bit 0x800 of _upToDate.
        /// </summary>
        internal int[,] PlayerCont_CountHostileTerr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._playerCont_CountHostileTerr) != MembersUpToDateType._playerCont_CountHostileTerr)
                {
                    _playerCont_CountHostileTerr = PlayerCont_CountHostileTerr_Calculate();
                    _upToDate |= MembersUpToDateType._playerCont_CountHostileTerr;
                }
                return _playerCont_CountHostileTerr;
            }
        }

        /// <summary>
        /// Guarded by bit 0x1000 of _upToDate; Player_CountTerr below is a separate cache with its
        /// own calculation.
        /// </summary>
        internal int[,] PlayerCont_CountTerr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._playerCont_CountTerr) != MembersUpToDateType._playerCont_CountTerr)
                {
                    _playerCont_CountTerr = PlayerCont_CountTerr_Calculate();
                    _upToDate |= MembersUpToDateType._playerCont_CountTerr;
                }
                return _playerCont_CountTerr;
            }
        }

        /// <summary>
        /// Per-player cache guarded by bit 0x100 of the third flag word.
        /// </summary>
        internal int[] Player_CountTerr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._player_CountTerr) != MembersUpToDateType_2._player_CountTerr)
                {
                    _player_CountTerr = Player_CountTerr_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._player_CountTerr;
                }
                return _player_CountTerr;
            }
        }

        /// <summary>
        /// Per-continent cache in _upToDate, distinct from the scalar CountEmptyTerr in the third
        /// flag word.
        /// </summary>
        internal int[] Cont_CountEmptyTerr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._cont_CountEmptyTerr) != MembersUpToDateType._cont_CountEmptyTerr)
                {
                    _cont_CountEmptyTerr = Cont_CountEmptyTerr_Calculate();
                    _upToDate |= MembersUpToDateType._cont_CountEmptyTerr;
                }
                return _cont_CountEmptyTerr;
            }
        }

        /// <summary>
        /// Guarded by bit 0x4000 of _upToDate_1.
        /// </summary>
        internal int[,] PlayerCont_CountTerr_Conquer_FromOutside
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerCont_CountTerr_Conquer_FromOutside) != MembersUpToDateType_1._playerCont_CountTerr_Conquer_FromOutside)
                {
                    _playerCont_CountTerr_Conquer_FromOutside = PlayerCont_CountTerr_Conquer_FromOutside_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerCont_CountTerr_Conquer_FromOutside;
                }
                return _playerCont_CountTerr_Conquer_FromOutside;
            }
        }

        /// <summary>
        /// Guarded by bit 0x40000 of the third flag word.
        /// </summary>
        internal int[,] PlayerCont_CountTerr_Conquer_FO_CardsCardsPotCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerCont_CountTerr_Conquer_FO_CardsCardsPotCont) != MembersUpToDateType_2._playerCont_CountTerr_Conquer_FO_CardsCardsPotCont)
                {
                    _playerCont_CountTerr_Conquer_FO_CardsCardsPotCont = PlayerCont_CountTerr_Conquer_FO_CardsCardsPotCont_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerCont_CountTerr_Conquer_FO_CardsCardsPotCont;
                }
                return _playerCont_CountTerr_Conquer_FO_CardsCardsPotCont;
            }
        }

        /// <summary>
        /// Guarded by bit 0x2000 of the fourth flag word.
        /// </summary>
        internal int[,] PlayerCont_CountTerr_HostileNeighbors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._playerCont_CountTerr_HostileNeighbors) != MembersUpToDateType_3._playerCont_CountTerr_HostileNeighbors)
                {
                    _playerCont_CountTerr_HostileNeighbors = PlayerCont_CountTerr_HostileNeighbors_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._playerCont_CountTerr_HostileNeighbors;
                }
                return _playerCont_CountTerr_HostileNeighbors;
            }
        }

        /// <summary>
        /// Guarded by bit 0x2000 of _upToDate_1, next to its Conquer counterpart at 0x4000.
        /// </summary>
        internal int[,] PlayerCont_CountTerr_NoConquer_FromOutside
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerCont_CountTerr_NoConquer_FromOutside) != MembersUpToDateType_1._playerCont_CountTerr_NoConquer_FromOutside)
                {
                    _playerCont_CountTerr_NoConquer_FromOutside = PlayerCont_CountTerr_NoConquer_FromOutside_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerCont_CountTerr_NoConquer_FromOutside;
                }
                return _playerCont_CountTerr_NoConquer_FromOutside;
            }
        }

        /// <summary>
        /// Float table guarded by bit 0x800000 of _upToDate_1; the base stores whatever float
        /// values the calculation produces.
        /// </summary>
        internal float[,] PlayerCont_PercTerrOccupied
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerCont_PercTerrOccupied) != MembersUpToDateType_1._playerCont_PercTerrOccupied)
                {
                    _playerCont_PercTerrOccupied = PlayerCont_PercTerrOccupied_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerCont_PercTerrOccupied;
                }
                return _playerCont_PercTerrOccupied;
            }
        }

        /// <summary>
        /// Guarded by bit 0x800 of the fourth flag word.
        /// </summary>
        internal int[,] PlayerCont_CountCardsReceived_Stack
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._playerCont_CountCardsReceived_Stack) != MembersUpToDateType_3._playerCont_CountCardsReceived_Stack)
                {
                    _playerCont_CountCardsReceived_Stack = PlayerCont_CountCardsReceived_Stack_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._playerCont_CountCardsReceived_Stack;
                }
                return _playerCont_CountCardsReceived_Stack;
            }
        }

        /// <summary>
        /// Guarded by bit 0x2000000 of _upToDate_1.
        /// </summary>
        internal int[,] PlayerCont_SumMovementsToOccupy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerCont_SumMovementsToOccupy) != MembersUpToDateType_1._playerCont_SumMovementsToOccupy)
                {
                    _playerCont_SumMovementsToOccupy = PlayerCont_SumMovementsToOccupy_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerCont_SumMovementsToOccupy;
                }
                return _playerCont_SumMovementsToOccupy;
            }
        }

        /// <summary>
        /// Guarded by bit 0x200 of the fourth flag word.
        /// </summary>
        internal int[,] PlayerCont_ArmiesLost_HostileTerr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._playerCont_ArmiesLost_HostileTerr) != MembersUpToDateType_3._playerCont_ArmiesLost_HostileTerr)
                {
                    _playerCont_ArmiesLost_HostileTerr = PlayerCont_ArmiesLost_HostileTerr_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._playerCont_ArmiesLost_HostileTerr;
                }
                return _playerCont_ArmiesLost_HostileTerr;
            }
        }

        /// <summary>
        /// Guarded by bit 0x4000000 of _upToDate_1.
        /// </summary>
        internal int[,] PlayerCont_CountEmptyTerrNotOccupyable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerCont_CountEmptyTerrNotOccupyable) != MembersUpToDateType_1._playerCont_CountEmptyTerrNotOccupyable)
                {
                    _playerCont_CountEmptyTerrNotOccupyable = PlayerCont_CountEmptyTerrNotOccupyable_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerCont_CountEmptyTerrNotOccupyable;
                }
                return _playerCont_CountEmptyTerrNotOccupyable;
            }
        }

        /// <summary>
        /// Guarded by bit 0x4000 of _upToDate; the other three MoveInfl tables are in _upToDate_1
        /// and are computed independently.
        /// </summary>
        internal int[,] SourceDestTerr_MoveInfl_Armies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._sourceDestTerr_MoveInfl_Armies) != MembersUpToDateType._sourceDestTerr_MoveInfl_Armies)
                {
                    _sourceDestTerr_MoveInfl_Armies = SourceDestTerr_MoveInfl_Armies_Calculate();
                    _upToDate |= MembersUpToDateType._sourceDestTerr_MoveInfl_Armies;
                }
                return _sourceDestTerr_MoveInfl_Armies;
            }
        }

        /// <summary>
        /// Guarded by bit 0x20000000 of _upToDate_1.
        /// </summary>
        internal int[,] SourceDestTerr_MoveInfl_Movements
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._sourceDestTerr_MoveInfl_Movements) != MembersUpToDateType_1._sourceDestTerr_MoveInfl_Movements)
                {
                    _sourceDestTerr_MoveInfl_Movements = SourceDestTerr_MoveInfl_Movements_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._sourceDestTerr_MoveInfl_Movements;
                }
                return _sourceDestTerr_MoveInfl_Movements;
            }
        }

        /// <summary>
        /// Guarded by bit 0x1000000 of _upToDate_1.
        /// </summary>
        internal int[,] SourceDestTerr_MoveInfl_ArmiesToMove_Armies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._sourceDestTerr_MoveInfl_ArmiesToMove_Armies) != MembersUpToDateType_1._sourceDestTerr_MoveInfl_ArmiesToMove_Armies)
                {
                    _sourceDestTerr_MoveInfl_ArmiesToMove_Armies = SourceDestTerr_MoveInfl_ArmiesToMove_Armies_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._sourceDestTerr_MoveInfl_ArmiesToMove_Armies;
                }
                return _sourceDestTerr_MoveInfl_ArmiesToMove_Armies;
            }
        }

        /// <summary>
        /// Guarded by bit 0x40000000 of _upToDate_1, the highest bit that word uses.
        /// </summary>
        internal int[,] SourceDestTerr_MoveInfl_ArmiesToMove_Movements
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._sourceDestTerr_MoveInfl_ArmiesToMove_Movements) != MembersUpToDateType_1._sourceDestTerr_MoveInfl_ArmiesToMove_Movements)
                {
                    _sourceDestTerr_MoveInfl_ArmiesToMove_Movements = SourceDestTerr_MoveInfl_ArmiesToMove_Movements_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._sourceDestTerr_MoveInfl_ArmiesToMove_Movements;
                }
                return _sourceDestTerr_MoveInfl_ArmiesToMove_Movements;
            }
        }

        /// <summary>
        /// Guarded by bit 0x8000 of _upToDate.
        /// </summary>
        internal int[,] SourceDestTerr_AttackInfl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._sourceDestTerr_AttackInfl) != MembersUpToDateType._sourceDestTerr_AttackInfl)
                {
                    _sourceDestTerr_AttackInfl = SourceDestTerr_AttackInfl_Calculate();
                    _upToDate |= MembersUpToDateType._sourceDestTerr_AttackInfl;
                }
                return _sourceDestTerr_AttackInfl;
            }
        }

        /// <summary>
        /// Guarded by bit 0x10000 of _upToDate; the MinValue variant is in the third flag word.
        /// </summary>
        internal int[,] TerrCont_MaxAttackInfl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._terrCont_MaxAttackInfl) != MembersUpToDateType._terrCont_MaxAttackInfl)
                {
                    _terrCont_MaxAttackInfl = TerrCont_MaxAttackInfl_Calculate();
                    _upToDate |= MembersUpToDateType._terrCont_MaxAttackInfl;
                }
                return _terrCont_MaxAttackInfl;
            }
        }

        /// <summary>
        /// Guarded by bit 0x8 of the third flag word.
        /// </summary>
        internal int[,] TerrCont_MaxAttackInfl_MinValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._terrCont_MaxAttackInfl_MinValue) != MembersUpToDateType_2._terrCont_MaxAttackInfl_MinValue)
                {
                    _terrCont_MaxAttackInfl_MinValue = TerrCont_MaxAttackInfl_MinValue_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._terrCont_MaxAttackInfl_MinValue;
                }
                return _terrCont_MaxAttackInfl_MinValue;
            }
        }

        /// <summary>
        /// Guarded by bit 0x10000000 of _upToDate; the Dest and Movements companions sit in the
        /// second and third words, so each of the three can be stale independently.
        /// </summary>
        internal int[,] TerrCont_MaxMoveInfl_Armies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._terrCont_MaxMoveInfl_Armies) != MembersUpToDateType._terrCont_MaxMoveInfl_Armies)
                {
                    _terrCont_MaxMoveInfl_Armies = TerrCont_MaxMoveInfl_Armies_Calculate();
                    _upToDate |= MembersUpToDateType._terrCont_MaxMoveInfl_Armies;
                }
                return _terrCont_MaxMoveInfl_Armies;
            }
        }

        /// <summary>
        /// Guarded by bit 0x10000000 of _upToDate_1.
        /// </summary>
        internal int[,] TerrCont_MaxMoveInfl_Dest
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._terrCont_MaxMoveInfl_Dest) != MembersUpToDateType_1._terrCont_MaxMoveInfl_Dest)
                {
                    _terrCont_MaxMoveInfl_Dest = TerrCont_MaxMoveInfl_Dest_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._terrCont_MaxMoveInfl_Dest;
                }
                return _terrCont_MaxMoveInfl_Dest;
            }
        }

        /// <summary>
        /// Guarded by the lowest bit of the third flag word.
        /// </summary>
        internal int[,] TerrCont_MaxMoveInfl_Movements
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._terrCont_MaxMoveInfl_Movements) != MembersUpToDateType_2._terrCont_MaxMoveInfl_Movements)
                {
                    _terrCont_MaxMoveInfl_Movements = TerrCont_MaxMoveInfl_Movements_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._terrCont_MaxMoveInfl_Movements;
                }
                return _terrCont_MaxMoveInfl_Movements;
            }
        }

        /// <summary>
        /// Guarded by bit 0x8000000 of _upToDate_1.
        /// </summary>
        internal int[,] PlayerCont_SumMoveInfl_FromOutside_MovementMax
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerCont_SumMoveInfl_FromOutside_MovementMax) != MembersUpToDateType_1._playerCont_SumMoveInfl_FromOutside_MovementMax)
                {
                    _playerCont_SumMoveInfl_FromOutside_MovementMax = PlayerCont_SumMoveInfl_FromOutside_MovementMax_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerCont_SumMoveInfl_FromOutside_MovementMax;
                }
                return _playerCont_SumMoveInfl_FromOutside_MovementMax;
            }
        }

        /// <summary>
        /// Guarded by bit 0x40000 of _upToDate.
        /// </summary>
        internal int[,] PlayerCont_SumMaxAttackInfl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._playerCont_SumMaxAttackInfl) != MembersUpToDateType._playerCont_SumMaxAttackInfl)
                {
                    _playerCont_SumMaxAttackInfl = PlayerCont_SumMaxAttackInfl_Calculate();
                    _upToDate |= MembersUpToDateType._playerCont_SumMaxAttackInfl;
                }
                return _playerCont_SumMaxAttackInfl;
            }
        }

        /// <summary>
        /// Guarded by bit 0x200 of the third flag word.
        /// </summary>
        internal int[,] PlayerCont_SumMaxAttackInfl_MinValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerCont_SumMaxAttackInfl_MinValue) != MembersUpToDateType_2._playerCont_SumMaxAttackInfl_MinValue)
                {
                    _playerCont_SumMaxAttackInfl_MinValue = PlayerCont_SumMaxAttackInfl_MinValue_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerCont_SumMaxAttackInfl_MinValue;
                }
                return _playerCont_SumMaxAttackInfl_MinValue;
            }
        }

        /// <summary>
        /// Guarded by bit 0x100000 of _upToDate.
        /// </summary>
        internal int[,] PlayerCont_SumMaxAttackInfl_FromOutside
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._playerCont_SumMaxAttackInfl_FromOutside) != MembersUpToDateType._playerCont_SumMaxAttackInfl_FromOutside)
                {
                    _playerCont_SumMaxAttackInfl_FromOutside = PlayerCont_SumMaxAttackInfl_FromOutside_Calculate();
                    _upToDate |= MembersUpToDateType._playerCont_SumMaxAttackInfl_FromOutside;
                }
                return _playerCont_SumMaxAttackInfl_FromOutside;
            }
        }

        /// <summary>
        /// Guarded by bit 0x800 of the third flag word.
        /// </summary>
        internal int[,] PlayerCont_SumMaxAI_FI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerCont_SumMaxAI_FI) != MembersUpToDateType_2._playerCont_SumMaxAI_FI)
                {
                    _playerCont_SumMaxAI_FI = PlayerCont_SumMaxAI_FI_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerCont_SumMaxAI_FI;
                }
                return _playerCont_SumMaxAI_FI;
            }
        }

        /// <summary>
        /// Guarded by bit 0x2 of the third flag word.
        /// </summary>
        internal int[,] PlayerCont_SumMaxAI_FO_CardsCardsPotCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerCont_SumMaxAI_FO_CardsCardsPotCont) != MembersUpToDateType_2._playerCont_SumMaxAI_FO_CardsCardsPotCont)
                {
                    _playerCont_SumMaxAI_FO_CardsCardsPotCont = PlayerCont_SumMaxAI_FO_CardsCardsPotCont_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerCont_SumMaxAI_FO_CardsCardsPotCont;
                }
                return _playerCont_SumMaxAI_FO_CardsCardsPotCont;
            }
        }

        /// <summary>
        /// Guarded by bit 0x100 of _upToDate_1.
        /// </summary>
        internal int[,] PlayerCont_SumMaxAttackInfl_FromOutside_Hostile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerCont_SumMaxAttackInfl_FromOutside_Hostile) != MembersUpToDateType_1._playerCont_SumMaxAttackInfl_FromOutside_Hostile)
                {
                    _playerCont_SumMaxAttackInfl_FromOutside_Hostile = PlayerCont_SumMaxAttackInfl_FromOutside_Hostile_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerCont_SumMaxAttackInfl_FromOutside_Hostile;
                }
                return _playerCont_SumMaxAttackInfl_FromOutside_Hostile;
            }
        }

        /// <summary>
        /// Guarded by bit 0x4 of the third flag word.
        /// </summary>
        internal int[,] PlayerCont_SumMaxAI_FO_CardsCardsPotCont_Hostile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerCont_SumMaxAI_FO_CardsCardsPotCont_Hostile) != MembersUpToDateType_2._playerCont_SumMaxAI_FO_CardsCardsPotCont_Hostile)
                {
                    _playerCont_SumMaxAI_FO_CardsCardsPotCont_Hostile = PlayerCont_SumMaxAI_FO_CardsCardsPotCont_Hostile_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerCont_SumMaxAI_FO_CardsCardsPotCont_Hostile;
                }
                return _playerCont_SumMaxAI_FO_CardsCardsPotCont_Hostile;
            }
        }

        /// <summary>
        /// Guarded by bit 0x400000 of _upToDate; the two per-continent SAPAMI caches below have
        /// their own bits and recompute on their own reads.
        /// </summary>
        internal int[,] PlayerCont_SAPAMI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._playerCont_SAPAMI) != MembersUpToDateType._playerCont_SAPAMI)
                {
                    _playerCont_SAPAMI = PlayerCont_SAPAMI_Calculate();
                    _upToDate |= MembersUpToDateType._playerCont_SAPAMI;
                }
                return _playerCont_SAPAMI;
            }
        }

        /// <summary>
        /// Guarded by bit 0x800000 of _upToDate.
        /// </summary>
        internal int[] Cont_BestPlayer_SAPAMI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._cont_BestPlayer_SAPAMI) != MembersUpToDateType._cont_BestPlayer_SAPAMI)
                {
                    _cont_BestPlayer_SAPAMI = Cont_BestPlayer_SAPAMI_Calculate();
                    _upToDate |= MembersUpToDateType._cont_BestPlayer_SAPAMI;
                }
                return _cont_BestPlayer_SAPAMI;
            }
        }

        /// <summary>
        /// Guarded by bit 0x1000000 of _upToDate.
        /// </summary>
        internal int[] Cont_Sum_SAPAMI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._cont_Sum_SAPAMI) != MembersUpToDateType._cont_Sum_SAPAMI)
                {
                    _cont_Sum_SAPAMI = Cont_Sum_SAPAMI_Calculate();
                    _upToDate |= MembersUpToDateType._cont_Sum_SAPAMI;
                }
                return _cont_Sum_SAPAMI;
            }
        }

        /// <summary>
        /// Guarded by bit 0x2000000 of _upToDate, the only per-player member of that word.
        /// </summary>
        internal int[] Player_CardsPotential
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate & MembersUpToDateType._player_CardsPotential) != MembersUpToDateType._player_CardsPotential)
                {
                    _player_CardsPotential = Player_CardsPotential_Calculate();
                    _upToDate |= MembersUpToDateType._player_CardsPotential;
                }
                return _player_CardsPotential;
            }
        }

        /// <summary>
        /// Guarded by bit 0x8 of _upToDate_1.
        /// </summary>
        internal int[,] Player_CardsPotential_ArmiesLost
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._player_CardsPotential_ArmiesLost) != MembersUpToDateType_1._player_CardsPotential_ArmiesLost)
                {
                    _player_CardsPotential_ArmiesLost = Player_CardsPotential_ArmiesLost_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._player_CardsPotential_ArmiesLost;
                }
                return _player_CardsPotential_ArmiesLost;
            }
        }

        /// <summary>
        /// Guarded by bit 0x800000 of the third flag word.
        /// </summary>
        internal int[,] Player_CardsPotential_ArmiesUsedInAttack
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._player_CardsPotential_ArmiesUsedInAttack) != MembersUpToDateType_2._player_CardsPotential_ArmiesUsedInAttack)
                {
                    _player_CardsPotential_ArmiesUsedInAttack = Player_CardsPotential_ArmiesUsedInAttack_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._player_CardsPotential_ArmiesUsedInAttack;
                }
                return _player_CardsPotential_ArmiesUsedInAttack;
            }
        }

        /// <summary>
        /// Guarded by bit 0x200 of _upToDate_1.
        /// </summary>
        internal int[,] Player_CardsPotential_TerrDest
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._player_CardsPotential_TerrDest) != MembersUpToDateType_1._player_CardsPotential_TerrDest)
                {
                    _player_CardsPotential_TerrDest = Player_CardsPotential_TerrDest_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._player_CardsPotential_TerrDest;
                }
                return _player_CardsPotential_TerrDest;
            }
        }

        /// <summary>
        /// Guarded by bit 0x400 of _upToDate_1.
        /// </summary>
        internal int[] Player_CardsPotential_Optimum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._player_CardsPotential_Optimum) != MembersUpToDateType_1._player_CardsPotential_Optimum)
                {
                    _player_CardsPotential_Optimum = Player_CardsPotential_Optimum_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._player_CardsPotential_Optimum;
                }
                return _player_CardsPotential_Optimum;
            }
        }

        /// <summary>
        /// Float array guarded by bit 0x800 of _upToDate_1, separate from the int Optimum array
        /// above.
        /// </summary>
        internal float[] Player_CardsPotential_Optimum_Armies
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._player_CardsPotential_Optimum_Armies) != MembersUpToDateType_1._player_CardsPotential_Optimum_Armies)
                {
                    _player_CardsPotential_Optimum_Armies = Player_CardsPotential_Optimum_Armies_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._player_CardsPotential_Optimum_Armies;
                }
                return _player_CardsPotential_Optimum_Armies;
            }
        }

        /// <summary>
        /// Guarded by the lowest bit of _upToDate_1.
        /// </summary>
        internal int[] Player_CardsCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._player_CardsCount) != MembersUpToDateType_1._player_CardsCount)
                {
                    _player_CardsCount = Player_CardsCount_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._player_CardsCount;
                }
                return _player_CardsCount;
            }
        }

        /// <summary>
        /// Guarded by bit 0x2 of _upToDate_1.
        /// </summary>
        internal int[] Player_ArmiesToAddReinforce
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._player_ArmiesToAddReinforce) != MembersUpToDateType_1._player_ArmiesToAddReinforce)
                {
                    _player_ArmiesToAddReinforce = Player_ArmiesToAddReinforce_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._player_ArmiesToAddReinforce;
                }
                return _player_ArmiesToAddReinforce;
            }
        }

        /// <summary>
        /// Guarded by bit 0x4 of _upToDate_1.
        /// </summary>
        internal int[] Player_ArmiesToAddContinents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._player_ArmiesToAddContinents) != MembersUpToDateType_1._player_ArmiesToAddContinents)
                {
                    _player_ArmiesToAddContinents = Player_ArmiesToAddContinents_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._player_ArmiesToAddContinents;
                }
                return _player_ArmiesToAddContinents;
            }
        }

        /// <summary>
        /// Float array guarded by bit 0x80 of the fourth flag word.
        /// </summary>
        internal float[] Player_ArmiesToAdd_CardsCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._player_ArmiesToAdd_CardsCont) != MembersUpToDateType_3._player_ArmiesToAdd_CardsCont)
                {
                    _player_ArmiesToAdd_CardsCont = Player_ArmiesToAdd_CardsCont_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._player_ArmiesToAdd_CardsCont;
                }
                return _player_ArmiesToAdd_CardsCont;
            }
        }

        /// <summary>
        /// Float array guarded by bit 0x20000 of _upToDate_1.
        /// </summary>
        internal float[] Player_ArmiesToAdd_CardsCardsPotCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._player_ArmiesToAdd_CardsCardsPotCont) != MembersUpToDateType_1._player_ArmiesToAdd_CardsCardsPotCont)
                {
                    _player_ArmiesToAdd_CardsCardsPotCont = Player_ArmiesToAdd_CardsCardsPotCont_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._player_ArmiesToAdd_CardsCardsPotCont;
                }
                return _player_ArmiesToAdd_CardsCardsPotCont;
            }
        }

        /// <summary>
        /// Float array guarded by bit 0x100000 of the third flag word.
        /// </summary>
        internal float[] Player_ArmiesToAdd_CardsCardsPotCont_MaxResCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._player_ArmiesToAdd_CardsCardsPotCont_MaxResCount) != MembersUpToDateType_2._player_ArmiesToAdd_CardsCardsPotCont_MaxResCount)
                {
                    _player_ArmiesToAdd_CardsCardsPotCont_MaxResCount = Player_ArmiesToAdd_CardsCardsPotCont_MaxResCount_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._player_ArmiesToAdd_CardsCardsPotCont_MaxResCount;
                }
                return _player_ArmiesToAdd_CardsCardsPotCont_MaxResCount;
            }
        }

        /// <summary>
        /// Float array guarded by bit 0x1000 of the third flag word.
        /// </summary>
        internal float[] Player_ArmiesToAdd_CardsMaxCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._player_ArmiesToAdd_CardsMaxCont) != MembersUpToDateType_2._player_ArmiesToAdd_CardsMaxCont)
                {
                    _player_ArmiesToAdd_CardsMaxCont = Player_ArmiesToAdd_CardsMaxCont_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._player_ArmiesToAdd_CardsMaxCont;
                }
                return _player_ArmiesToAdd_CardsMaxCont;
            }
        }

        /// <summary>
        /// Guarded by bit 0x40000 of _upToDate_1.
        /// </summary>
        internal int[] Player_ArmiesToAdd_ReinforceCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._player_ArmiesToAdd_ReinforceCont) != MembersUpToDateType_1._player_ArmiesToAdd_ReinforceCont)
                {
                    _player_ArmiesToAdd_ReinforceCont = Player_ArmiesToAdd_ReinforceCont_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._player_ArmiesToAdd_ReinforceCont;
                }
                return _player_ArmiesToAdd_ReinforceCont;
            }
        }

        /// <summary>
        /// Guarded by bit 0x20000 of the third flag word.
        /// </summary>
        internal int[] Player_MaxArmiesToAdd_ArmiesMaxPerTerritory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._player_MaxArmiesToAdd_ArmiesMaxPerTerritory) != MembersUpToDateType_2._player_MaxArmiesToAdd_ArmiesMaxPerTerritory)
                {
                    _player_MaxArmiesToAdd_ArmiesMaxPerTerritory = Player_MaxArmiesToAdd_ArmiesMaxPerTerritory_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._player_MaxArmiesToAdd_ArmiesMaxPerTerritory;
                }
                return _player_MaxArmiesToAdd_ArmiesMaxPerTerritory;
            }
        }

        /// <summary>
        /// Guarded by bit 0x20 of _upToDate_1.
        /// </summary>
        internal int[,] PlayerCont_Armies_AfterConquer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerCont_Armies_AfterConquer) != MembersUpToDateType_1._playerCont_Armies_AfterConquer)
                {
                    _playerCont_Armies_AfterConquer = PlayerCont_Armies_AfterConquer_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerCont_Armies_AfterConquer;
                }
                return _playerCont_Armies_AfterConquer;
            }
        }

        /// <summary>
        /// Guarded by bit 0x40 of _upToDate_1.
        /// </summary>
        internal int[,] PlayerCont_Armies_AfterOccupy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerCont_Armies_AfterOccupy) != MembersUpToDateType_1._playerCont_Armies_AfterOccupy)
                {
                    _playerCont_Armies_AfterOccupy = PlayerCont_Armies_AfterOccupy_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerCont_Armies_AfterOccupy;
                }
                return _playerCont_Armies_AfterOccupy;
            }
        }

        /// <summary>
        /// Guarded by bit 0x80 of _upToDate_1.
        /// </summary>
        internal int[,] PlayerCont_Armies_DefenseAfterOccupy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._playerCont_Armies_DefenseAfterOccupy) != MembersUpToDateType_1._playerCont_Armies_DefenseAfterOccupy)
                {
                    _playerCont_Armies_DefenseAfterOccupy = PlayerCont_Armies_DefenseAfterOccupy_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._playerCont_Armies_DefenseAfterOccupy;
                }
                return _playerCont_Armies_DefenseAfterOccupy;
            }
        }

        /// <summary>
        /// Guarded by bit 0x200000 of _upToDate_1; the SO variant below has the next bit.
        /// </summary>
        internal int[] Cont_Armies_NeededForDefense
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._cont_Armies_NeededForDefense) != MembersUpToDateType_1._cont_Armies_NeededForDefense)
                {
                    _cont_Armies_NeededForDefense = Cont_Armies_NeededForDefense_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._cont_Armies_NeededForDefense;
                }
                return _cont_Armies_NeededForDefense;
            }
        }

        /// <summary>
        /// Guarded by bit 0x400000 of _upToDate_1.
        /// </summary>
        internal int[] Cont_Armies_NeededForDefense_SO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_1 & MembersUpToDateType_1._cont_Armies_NeededForDefense_SO) != MembersUpToDateType_1._cont_Armies_NeededForDefense_SO)
                {
                    _cont_Armies_NeededForDefense_SO = Cont_Armies_NeededForDefense_SO_Calculate();
                    _upToDate_1 |= MembersUpToDateType_1._cont_Armies_NeededForDefense_SO;
                }
                return _cont_Armies_NeededForDefense_SO;
            }
        }

        /// <summary>
        /// Guarded by bit 0x2 of the fourth flag word.
        /// </summary>
        internal int[] Cont_Armies_NeededForDefense_CardsCardsPotCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._cont_Armies_NeededForDefense_CardsCardsPotCont) != MembersUpToDateType_3._cont_Armies_NeededForDefense_CardsCardsPotCont)
                {
                    _cont_Armies_NeededForDefense_CardsCardsPotCont = Cont_Armies_NeededForDefense_CardsCardsPotCont_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._cont_Armies_NeededForDefense_CardsCardsPotCont;
                }
                return _cont_Armies_NeededForDefense_CardsCardsPotCont;
            }
        }

        /// <summary>
        /// Guarded by bit 0x4 of the fourth flag word.
        /// </summary>
        internal int[] Cont_Armies_NeededForDefense_CardsMaxCont
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_3 & MembersUpToDateType_3._cont_Armies_NeededForDefense_CardsMaxCont) != MembersUpToDateType_3._cont_Armies_NeededForDefense_CardsMaxCont)
                {
                    _cont_Armies_NeededForDefense_CardsMaxCont = Cont_Armies_NeededForDefense_CardsMaxCont_Calculate();
                    _upToDate_3 |= MembersUpToDateType_3._cont_Armies_NeededForDefense_CardsMaxCont;
                }
                return _cont_Armies_NeededForDefense_CardsMaxCont;
            }
        }

        /// <summary>
        /// Guarded by bit 0x40 of the third flag word.
        /// </summary>
        internal int[,] PlayerSource_PlayerDest_CostArmies_Defeat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerSource_PlayerDest_CostArmies_Defeat) != MembersUpToDateType_2._playerSource_PlayerDest_CostArmies_Defeat)
                {
                    _playerSource_PlayerDest_CostArmies_Defeat = PlayerSource_PlayerDest_CostArmies_Defeat_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerSource_PlayerDest_CostArmies_Defeat;
                }
                return _playerSource_PlayerDest_CostArmies_Defeat;
            }
        }

        /// <summary>
        /// Guarded by bit 0x10000000 of the third flag word.
        /// </summary>
        internal int[,] PlayerSource_PlayerDest_ArmiesAttackLeft_Defeat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerSource_PlayerDest_ArmiesAttackLeft_Defeat) != MembersUpToDateType_2._playerSource_PlayerDest_ArmiesAttackLeft_Defeat)
                {
                    _playerSource_PlayerDest_ArmiesAttackLeft_Defeat = PlayerSource_PlayerDest_ArmiesAttackLeft_Defeat_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerSource_PlayerDest_ArmiesAttackLeft_Defeat;
                }
                return _playerSource_PlayerDest_ArmiesAttackLeft_Defeat;
            }
        }

        /// <summary>
        /// Last cached member, guarded by bit 0x20000000 of the third flag word.
        /// </summary>
        internal int[] PlayerDest_CountPlayersSource_Defeat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                RefreshModificationCount();
                if ((_upToDate_2 & MembersUpToDateType_2._playerDest_CountPlayersSource_Defeat) != MembersUpToDateType_2._playerDest_CountPlayersSource_Defeat)
                {
                    _playerDest_CountPlayersSource_Defeat = PlayerDest_CountPlayersSource_Defeat_Calculate();
                    _upToDate_2 |= MembersUpToDateType_2._playerDest_CountPlayersSource_Defeat;
                }
                return _playerDest_CountPlayersSource_Defeat;
            }
        }

        /// <summary>
        /// Merges two values where a negative number is kept apart from the non-negative ones: two
        /// non-negatives add up, a single non-negative wins over a negative, and two negatives give
        /// the larger one. Examples: (3,4) gives 7, (3,-1) gives 3, (-2,5) gives 5, (-2,-5) gives
        /// -2. The sum is plain int addition with no clamping.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int Combine(int A, int B)
        {
            if (A >= 0)
                return B < 0 ? A : (B + A);
            // Reached only when A is negative; the result is the larger of A and B, so any
            // non-negative B wins, and between two negatives the one closer to zero is kept.
            return B < A ? A : B;
        }

        /// <summary>
        /// Invalidation point called at the top of every cached getter. It does nothing while the
        /// counter matches; otherwise it clears all four words at once, so each member recomputes
        /// on its next read rather than immediately. Example: cached 41 and the state now reports
        /// 42, so the flags clear and the next Terr_Armies read recalculates, while a second read
        /// at 42 returns the cache.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual void RefreshModificationCount()
        {
            if (_modificationCount != _gameState.ModificationCounter)
            {
                // The new counter is stored before the flags are cleared, so getters reached from
                // inside a later calculation see a matching counter and do not clear again.
                _modificationCount = _gameState.ModificationCounter;
                // The words are cleared wholesale, not per member, because the counter carries no
                // information about which data changed.
                _upToDate = MembersUpToDateType.None;
                _upToDate_1 = MembersUpToDateType_1.None;
                _upToDate_2 = MembersUpToDateType_2.None;
                _upToDate_3 = MembersUpToDateType_3.None;
            }
        }

        /// <summary>
        /// Binds this cache to the state used for the coming move search. Snapshots are taken only
        /// when the detector reports a change; the counter sentinel is written in every case, so
        /// every cached member recomputes after each call even when the state is unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual void InitAtStartCalculateBestMove(GameStateVolatileBase gameState)
        {
            // These are out arguments to Detect; the initial values are only there to satisfy
            // definite assignment.
            bool hasArrays = false;
            bool hasChanged = false;

            // The detector receives the previous binding, its stored hash code and instance
            // counter, and the new state. On the first call _gameState is still null and the
            // stored values are zero.
            GameStateChangeDetector.Instance.Detect(_gameState, _lastHashCode, _lastInstanceCounter, gameState, out hasArrays, out hasChanged);
            if (hasChanged)
            {
                // The new state is bound before its hash code and counter are read, so the stored
                // pair always describes the state now held in _gameState.
                _gameState = gameState;

                _lastHashCode = _gameState.HashCode;
                _lastInstanceCounter = _gameState.InstanceCounter;
                // Refreshes the three object arrays on every detected change, even when the sizes
                // are unchanged, so the copy loops below read the new objects.
                _gameState.GetAllObjects(out Territories, out Continents, out Players);

                // Reallocation branch: sizes, snapshot arrays and border lists are rebuilt only
                // when the detector reports new arrays. Otherwise the copy loops below reuse
                // arrays sized by an earlier call and rely on those sizes still matching.
                if (hasArrays)
                {
                    // The counts are taken from the array lengths, so every later loop that uses
                    // them is bounded by the arrays GetAllObjects just returned.
                    TerritoryCount = Territories.Length;
                    ContinentCount = Continents.Length;
                    PlayerCount = Players.Length;
                    // Taken from the game state here so that a later
                    // ContinentConnectingTerritories rebuild loops over this state's count.
                    RoadsCount = _gameState.RoadsCount;

                    // Fresh arrays each time, so references handed out earlier by
                    // TerritoryContinent or the other snapshot accessors keep pointing at the old
                    // data.
                    _territoryContinent = new int[TerritoryCount];
                    _continentArmies = new int[ContinentCount];
                    _continentPlayer = new int[ContinentCount];
                    _territoryArmies = new int[TerritoryCount];
                    _territoryPlayer = new int[TerritoryCount];

                    // New lists are created here, so list references obtained earlier from
                    // ContinentBorderTerritories no longer receive updates.
                    _continentBorderTerritories = new FastArrayList_Int32[ContinentCount];
                    for (int i = 0; i < ContinentCount; i++)
                    {
                        _continentBorderTerritories[i] = new FastArrayList_Int32(false);
                    }
                    _continentConnectingTerritories = null;  //It will re-add items once necessary
                    // Fills the territory-to-continent map before the border loop, which depends
                    // on it to find each territory's list.
                    for (int i = 0; i < TerritoryCount; i++)
                    {
                        _territoryContinent[i] = Territories[i].Continent;
                    }
                    for (int i = 0; i < ContinentCount; i++)
                    {
                        _continentBorderTerritories[i].Clear();
                    }
                    // Adds territories in ascending index order. Example: continents [0,0,1,1]
                    // with border flags [false,true,true,false] give continent 0 the list {1} and
                    // continent 1 the list {2}.
                    for (int i = 0; i < TerritoryCount; i++)
                    {
                        if (Territories[i].IsBorderToOtherContinent)
                        {
                            _continentBorderTerritories[_territoryContinent[i]].Add(i);
                        }
                    }
                }

                // Continent armies are recopied on reallocation, or on every change in an
                // IsFOWGame state; in other games the copy from the last reallocation is kept.
                if (hasArrays || _gameState.GameStateConstant.IsFOWGame)
                {
                    for (int i = 0; i < ContinentCount; i++)
                    {
                        _continentArmies[i] = Continents[i].Armies;
                    }
                }
                // Owners are recopied on every detected change, into the arrays from the last
                // reallocation.
                for (int i = 0; i < ContinentCount; i++)
                {
                    _continentPlayer[i] = Continents[i].Player;
                }
                // Territory armies and owners are refreshed together in one pass, so the two
                // snapshots always come from the same Territories array.
                for (int i = 0; i < TerritoryCount; i++)
                {
                    _territoryArmies[i] = Territories[i].Armies;
                    _territoryPlayer[i] = Territories[i].Player;
                }
            }

            // Written unconditionally, so even an unchanged state clears every flag on the next
            // read; the only exception is a game state whose counter itself equals Int32.MinValue.
            _modificationCount = Int32.MinValue;
        }

        /// <summary>
        /// Each member is a single bit, and a getter tests exactly one of them. Values need only be
        /// distinct powers of two within the enum, so unused gaps do nothing, and a new cached
        /// member needs a free bit here or in another word, plus a matching field, _Calculate
        /// method and getter.
        /// </summary>
        [Flags]
        private enum MembersUpToDateType
        {
            /// <summary>
            /// None is the cleared state that RefreshModificationCount assigns, meaning every
            /// member of this word is stale.
            /// </summary>
            None = 0,

            _terr_Armies = 0x00000001,
            _terr_Player = 0x00000002,
            _cont_Player = 0x00000004,
            _playerTerr_SumAttackInfl = 0x00000008,
            _terr_SumAttackInfl = 0x00000010,
            _terr_SumAttackInfl_StrongestOpponent = 0x00000020,
            _terr_StrongestOpponent = 0x00000040,
            _terr_NetAttackInfl = 0x00000080,
            _terr_NetAttackInfl_StrongestOpponent = 0x00000100,
            _playerCont_SumHostileArmies = 0x00000200,
            _playerCont_SumArmies = 0x00000400,
            _playerCont_CountHostileTerr = 0x00000800,
            _playerCont_CountTerr = 0x00001000,
            _cont_CountEmptyTerr = 0x00002000,
            _sourceDestTerr_MoveInfl_Armies = 0x00004000,
            _sourceDestTerr_AttackInfl = 0x00008000,
            _terrCont_MaxAttackInfl = 0x00010000,
            _playerCont_SumMaxAttackInfl = 0x00040000,
            _playerCont_SumMaxAttackInfl_FromOutside = 0x00100000,
            _playerCont_SAPAMI = 0x00400000,
            _cont_BestPlayer_SAPAMI = 0x00800000,
            _cont_Sum_SAPAMI = 0x01000000,
            _player_CardsPotential = 0x02000000,
            _terrCont_MaxMoveInfl_Armies = 0x10000000,
        }

        /// <summary>
        /// Second word of bits, tested against _upToDate_1; a bit must never be reused within the
        /// same enum, or two members would share one freshness flag.
        /// </summary>
        [Flags]
        private enum MembersUpToDateType_1
        {
            None = 0,

            _player_CardsCount = 0x00000001,
            _player_ArmiesToAddReinforce = 0x00000002,
            _player_ArmiesToAddContinents = 0x00000004,
            _player_CardsPotential_ArmiesLost = 0x00000008,
            _cont_Count_FriendlyNeighbors = 0x00000010,
            _playerCont_Armies_AfterConquer = 0x00000020,
            _playerCont_Armies_AfterOccupy = 0x00000040,
            _playerCont_Armies_DefenseAfterOccupy = 0x00000080,
            _playerCont_SumMaxAttackInfl_FromOutside_Hostile = 0x00000100,
            _player_CardsPotential_TerrDest = 0x00000200,
            _player_CardsPotential_Optimum = 0x00000400,
            _player_CardsPotential_Optimum_Armies = 0x00000800,
            _playerTerr_SumAttackInfl_FromOutside = 0x00001000,
            _playerCont_CountTerr_NoConquer_FromOutside = 0x00002000,
            _playerCont_CountTerr_Conquer_FromOutside = 0x00004000,
            _cont_Count_NonFriendlyNeighbors = 0x00008000,
            _terr_IsBorderToOtherContinent = 0x00010000,
            _player_ArmiesToAdd_CardsCardsPotCont = 0x00020000,
            _player_ArmiesToAdd_ReinforceCont = 0x00040000,
            _player_ContCount = 0x00080000,
            _playerTerr_SumAttackInfl_MinValue = 0x00100000,
            _cont_Armies_NeededForDefense = 0x00200000,
            _cont_Armies_NeededForDefense_SO = 0x00400000,
            _playerCont_PercTerrOccupied = 0x00800000,
            _sourceDestTerr_MoveInfl_ArmiesToMove_Armies = 0x01000000,
            _playerCont_SumMovementsToOccupy = 0x02000000,
            _playerCont_CountEmptyTerrNotOccupyable = 0x04000000,
            _playerCont_SumMoveInfl_FromOutside_MovementMax = 0x08000000,
            _terrCont_MaxMoveInfl_Dest = 0x10000000,
            _sourceDestTerr_MoveInfl_Movements = 0x20000000,
            _sourceDestTerr_MoveInfl_ArmiesToMove_Movements = 0x40000000,
        }

        /// <summary>
        /// Third word of bits, tested against _upToDate_2. Bits 0x10 and 0x20 are not assigned.
        /// </summary>
        [Flags]
        private enum MembersUpToDateType_2
        {
            None = 0,

            _terrCont_MaxMoveInfl_Movements = 0x00000001, 
            _playerCont_SumMaxAI_FO_CardsCardsPotCont = 0x00000002,
            _playerCont_SumMaxAI_FO_CardsCardsPotCont_Hostile = 0x00000004,
            _terrCont_MaxAttackInfl_MinValue = 0x00000008,
            _playerSource_PlayerDest_CostArmies_Defeat = 0x00000040,
            _player_SumArmies = 0x00000080,
            _player_CountTerr = 0x00000100,
            _playerCont_SumMaxAttackInfl_MinValue = 0x00000200,
            _terr_SumAttackInfl_MinValue = 0x00000400,
            _playerCont_SumMaxAI_FI = 0x00000800,
            _player_ArmiesToAdd_CardsMaxCont = 0x00001000,
            _playerTerr_SumAI_CardsCardsPotCont = 0x00002000,
            _playerTerr_SumAI_CardsMaxCont = 0x00004000,
            _terr_SumAI_CardsCardsPotCont = 0x00008000,
            _terr_SumAI_CardsMaxCont = 0x00010000,
            _player_MaxArmiesToAdd_ArmiesMaxPerTerritory = 0x00020000,
            _playerCont_CountTerr_Conquer_FO_CardsCardsPotCont = 0x00040000,
            _playerTerr_SumAI_FO_CardsCardsPotCont = 0x00080000,
            _player_ArmiesToAdd_CardsCardsPotCont_MaxResCount = 0x00100000,
            _terr_SumAI_CardsCardsPotCont_MaxResCount = 0x00200000,
            _playerTerr_SumAI_CardsCardsPotCont_MaxResCount = 0x00400000,
            _player_CardsPotential_ArmiesUsedInAttack = 0x00800000,
            _countEmptyTerr = 0x01000000,
            _terr_MinDistance_HostileTerr = 0x02000000,
            _maxDistance = 0x04000000,
            _terr_Empty = 0x08000000,
            _playerSource_PlayerDest_ArmiesAttackLeft_Defeat = 0x10000000,
            _playerDest_CountPlayersSource_Defeat = 0x20000000,
            _playersAliveCount = 0x40000000,
        }

        /// <summary>
        /// Fourth word of bits, tested against _upToDate_3; RefreshModificationCount clears it
        /// together with the other three.
        /// </summary>
        [Flags]
        private enum MembersUpToDateType_3
        {
            None = 0,

            _player_CountTerr_EmptyNeighbors = 0x00000001,
            _cont_Armies_NeededForDefense_CardsCardsPotCont = 0x00000002,
            _cont_Armies_NeededForDefense_CardsMaxCont = 0x00000004,
            _cont_Cont_MinDistanceTerrs = 0x00000008,
            _terr_AttackOccupied_Stack = 0x00000010,
            _cont_Cont_MinArmiesLostTerrs = 0x00000020,
            _sourceDestTerr_DistanceInfl_ArmiesLost = 0x00000040,
            _player_ArmiesToAdd_CardsCont = 0x00000080,
            _terr_Avg_ArmiesLost_Neighbors = 0x00000100,
            _playerCont_ArmiesLost_HostileTerr = 0x00000200,
            _cont_ArmiesLost_EmptyTerr = 0x00000400,
            _playerCont_CountCardsReceived_Stack = 0x00000800,
            _cont_Roads = 0x00001000,
            _playerCont_CountTerr_HostileNeighbors = 0x00002000,
            _playerCont_ArmiesMaxToAdd = 0x00004000,
        }

    }
}

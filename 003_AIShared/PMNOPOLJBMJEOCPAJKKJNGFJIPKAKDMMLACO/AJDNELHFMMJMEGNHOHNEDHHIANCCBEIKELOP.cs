/*
 * Generates candidate moves for one AI player's turn in a territory-and-army game search, and
 * supplies the attack and scoring hooks the base search type calls. At each node that has no moves
 * yet, BPFBAAHHKIEGELFIEMKKNLHPBIIKHJOOKBAH refreshes the per-turn plan: the ordered
 * _territoriesToReinforce list and a snapshot of move counts. It then offers a road change, an
 * army placement, an attack and an end turn, in that order, each gated by its own Can check. The
 * end-turn generator asks CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK to pick a target player, territory
 * and road by walking the other players in turn order. The picks go into two internal per-player
 * arrays that the other generators read, while two territory lists are cached until the game
 * state's ModificationCounter moves on. InitAtStartCalculateBestMove has to run first, because it
 * assigns _gameState and allocates the per-player and per-territory arrays.
 */
namespace PMNOPOLJBMJEOCPAJKKJNGFJIPKAKDMMLACO {
    using System;
    using System.Runtime.CompilerServices;
    using Belmebex.AI_Shared;
    using Belmebex.AI_Shared.Results;
    using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;
    using Belmebex.Game;
    using Belmebex.GlobalUtil;

    /// <summary>
    /// Members used here but not declared in this class, such as
    /// AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO, IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL and
    /// DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ, are inherited from the base type, which also calls the
    /// overrides below during a search.
    /// </summary>
    internal class AJDNELHFMMJMEGNHOHNEDHHIANCCBEIKELOP : LCMHEHIBHFMCNHBBLLFAKIDJFGOMEMBGJAKP.IMJPBDFHHMAAPHOLCDHIOKKGDBJKAEHAEDGG {
        /// <summary>
        /// Minimum win probability, used in two places: FindWeakestBorderTerritory compares
        /// UtilDice.CalcChanceOfVictoryNo1 against it, and the attack override passes one minus it
        /// to AttackCalculation_Road_Battle.
        /// </summary>
        private float _victoryChanceMin;
        /// <summary>
        /// Bit set of the cached lists that are valid for the stored _modificationCounter.
        /// UpdateMembersUpToDate resets it to None when the game state counter changes, so each
        /// getter recomputes at most once per state modification.
        /// </summary>
        private MembersUpToDateType _membersUpToDate;
        private GDHMNALBLBIHNNMEOOGELMMKLJCHPALOGKPK.JEAJPKNCNLCBBDMLMJOIIENICMIKLAGBOJJM _turnPriority;
        private JIDFACOILMAOPJANOKLBCABJFFBJEJEHKBMF.PAGPDNHPPMFFDLJCAJOFPCJGPEOGPLFGMNOG _territoryComparer;
        private JIDFACOILMAOPJANOKLBCABJFFBJEJEHKBMF.EAKHCEMMDBMKAHKOKMMFJCNEDHJHKEEFOFNM _moveRanker;
        private JIDFACOILMAOPJANOKLBCABJFFBJEJEHKBMF.ILOLEOFNCJEMMPHDHOJIIEDBCPJJEOEMMEGH _evaluator;
        /// <summary>
        /// Game state the plan is built against. Only InitAtStartCalculateBestMove assigns it, so
        /// every method that reads it, including the cached getters through UpdateMembersUpToDate,
        /// needs that call first.
        /// </summary>
        private Belmebex.Game.GameStateVolatileAI _gameState;
        /// <summary>
        /// Instance counter and hash of _gameState as last stored; both are handed to the
        /// comparison in InitAtStartCalculateBestMove, which decides what must be refreshed.
        /// </summary>
        private int _gameStateInstanceCounter;
        private uint _gameStateHashCode;
        /// <summary>
        /// Player whose turn it was when _gameState was last stored.
        /// CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK walks the other players relative to it, and
        /// FindNearestOwnedTerritory stops at territories whose group belongs to it.
        /// </summary>
        private int _player;
        /// <summary>
        /// Starts at Int32.MinValue, so any other game-state counter value makes the first
        /// UpdateMembersUpToDate call clear the cache flags.
        /// </summary>
        private int _modificationCounter;
        private FastArrayList_Int32 _territoriesSpare1;
        private FastArrayList_Int32 _territoriesSpare2;
        private FastArrayList_Int32 _territoriesSpare3;
        /// <summary>
        /// Cache behind DAGDAMCEKEKFCGCNIBPCDCAIBBCGPNNCAEHN. The same list object is cleared and
        /// refilled, so a reference handed out earlier changes when the list is recomputed.
        /// </summary>
        private FastArrayList_Int32 _destBorderOccCont;
        /// <summary>
        /// Cache behind KKCAIMDOAFPDFMIEODFMLNCFBILBJIJHPFOB; it follows the same reuse rule as
        /// _destBorderOccCont.
        /// </summary>
        private FastArrayList_Int32 _destBorderOccContAndSurrTerrs;
        /// <summary>
        /// Source and target lists handed to the end-turn node builder; GenerateEndTurn clears both
        /// on every call before using them.
        /// </summary>
        private FastArrayList_Int32 _endTurnSources;
        private FastArrayList_Int32 _endTurnTargets;
        /// <summary>
        /// Shared scratch list, overwritten by FillTerritoriesToReinforce, GenerateAttack and
        /// CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK. No caller can expect its contents to survive a
        /// call into another of these methods.
        /// </summary>
        private FastArrayList_Int32 _territoriesWork;
        /// <summary>
        /// Scratch target list. GenerateAttack puts the single target territory here, while
        /// CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK copies in the KKCAIMDOAFPDFMIEODFMLNCFBILBJIJHPFOB
        /// list as its candidates.
        /// </summary>
        private FastArrayList_Int32 _targetsWork;
        /// <summary>
        /// Filled by FillConnectingTerritories inside CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK, then
        /// filtered in place for the road being evaluated.
        /// </summary>
        private FastArrayList_Int32 _connectingTerritories;
        private FastArrayList_Int32 _placeArmiesTerritories;
        /// <summary>
        /// Territories planned for this turn, in comparer order. Entry k is the territory for the
        /// k-th placement, and also the source for the k-th attack or surround, counted since the
        /// snapshot in _moveCountsAtStart.
        /// </summary>
        private FastArrayList_Int32 _territoriesToReinforce;
        /// <summary>
        /// Territories already put into _territoriesToReinforce since the last clearing refill.
        /// Non-clearing refills skip them, so a territory is not planned twice before the next
        /// clearing refill.
        /// </summary>
        private FastArrayList_Int32 _territoriesReinforcedBefore;
        /// <summary>
        /// In GenerateRoadChange this holds the one road to act on. In
        /// CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK it holds the roads already tried for the current
        /// candidate, so each road is evaluated once per candidate.
        /// </summary>
        private FastArrayList_Int32 _roadsWork;
        /// <summary>
        /// Best path cost recorded per territory during one FindNearestOwnedTerritory search; 0
        /// marks a territory that has not been reached yet.
        /// </summary>
        private int[] _pathCostPerTerr;
        /// <summary>
        /// Candidate count stored by the first CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK evaluation that
        /// reaches the candidate loop; Int32.MinValue means not set. InitAtStartCalculateBestMove
        /// resets it when the arrays are rebuilt, the player changes or LastMove does not advance
        /// by exactly one.
        /// </summary>
        private int _targetCountCached;
        /// <summary>
        /// Players that CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK leaves out of both target choice and
        /// army estimates. It is rebuilt on each call and extended with each rejected target
        /// player.
        /// </summary>
        private FastArrayList_Int32 _playersSkipped;
        /// <summary>
        /// Per-player army budget that FindWeakestBorderTerritory resets for every border territory
        /// and then draws down as territories contribute.
        /// </summary>
        private int[] _armiesToAddPerPlayer;
        /// <summary>
        /// Per-player highest loss value seen in CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK, reset to
        /// Int32.MinValue for every road that gets evaluated.
        /// </summary>
        private int[] _armiesLostPerPlayer;
        /// <summary>
        /// Per-territory working army counts in CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK, copied from
        /// the occupation counts for every road evaluated and then reduced by estimated losses.
        /// </summary>
        private int[] _armiesPerTerr;
        /// <summary>
        /// Copy of the per-MoveType counts in IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL, taken at turn
        /// start or when the attack plan is refilled. CountMovesSinceStart subtracts it from the
        /// live counts.
        /// </summary>
        private int[] _moveCountsAtStart;
        /// <summary>
        /// Read from the end-turn move's parameters at turn start. It is used as the optimistic
        /// switch for CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK and adds AddCardsPot_MaxIfOccupiedTerr
        /// to the end-turn flags.
        /// </summary>
        private bool _maxIfOccupiedTerr;
        /// <summary>
        /// Per player, the road chosen by GenerateEndTurn, or Int32.MinValue when none was found.
        /// The entry at MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH drives CanChangeRoad and
        /// GenerateRoadChange.
        /// </summary>
        internal int[] EDINJNLNGMGHPEAEDLEPBJAGNBENBKJCMENL;
        /// <summary>
        /// Per player, the target territory chosen by GenerateEndTurn, or Int32.MinValue. The entry
        /// at MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH gates attacks and is the target that
        /// FillTerritoriesToReinforce plans against.
        /// </summary>
        internal int[] FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO;

        
        /// <summary>
        /// Creates the helper objects and reusable lists and stores the win-probability threshold.
        /// The per-player and per-territory arrays stay null until InitAtStartCalculateBestMove
        /// allocates them, and the last base-constructor argument is passed as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal AJDNELHFMMJMEGNHOHNEDHHIANCCBEIKELOP(HDALCGCMEKCNNEEMEIPMELLELPLBJKEIFACH.BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH owner, DEJFIGANDGNNKDOMOLOLMECBBMNCFGEGKOHN.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP generatorA, LILBJNCKHIAMNLOGEPGPOHEOFNKGFAFBEKHA.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP generatorB, GPLAGBAOLBOPGNOMPFEENJEGALJBKMFEBLPK.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP generatorC, float baseThreshold, float victoryChanceMin) : base(owner, generatorA, generatorB, generatorC, baseThreshold, null) {
            _turnPriority = new GDHMNALBLBIHNNMEOOGELMMKLJCHPALOGKPK.JEAJPKNCNLCBBDMLMJOIIENICMIKLAGBOJJM();
            _territoryComparer = new JIDFACOILMAOPJANOKLBCABJFFBJEJEHKBMF.PAGPDNHPPMFFDLJCAJOFPCJGPEOGPLFGMNOG();
            _moveRanker = new JIDFACOILMAOPJANOKLBCABJFFBJEJEHKBMF.EAKHCEMMDBMKAHKOKMMFJCNEDHJHKEEFOFNM();
            _evaluator = new JIDFACOILMAOPJANOKLBCABJFFBJEJEHKBMF.ILOLEOFNCJEMMPHDHOJIIEDBCPJJEOEMMEGH();
            _modificationCounter = (Int32.MinValue);
            _territoriesSpare1 = new FastArrayList_Int32(false);
            _territoriesSpare2 = new FastArrayList_Int32(false);
            _territoriesSpare3 = new FastArrayList_Int32(false);
            _destBorderOccCont = new FastArrayList_Int32(false);
            _destBorderOccContAndSurrTerrs = new FastArrayList_Int32(false);
            _endTurnSources = new FastArrayList_Int32(false);
            _endTurnTargets = new FastArrayList_Int32(false);
            _territoriesWork = new FastArrayList_Int32(false);
            _targetsWork = new FastArrayList_Int32(false);
            _connectingTerritories = new FastArrayList_Int32(false);
            _placeArmiesTerritories = new FastArrayList_Int32(false);
            _territoriesToReinforce = new FastArrayList_Int32(true);
            _territoriesReinforcedBefore = new FastArrayList_Int32(true);
            _roadsWork = new FastArrayList_Int32(false);
            _playersSkipped = new FastArrayList_Int32(false);
            // Sized to the number of MoveType values, matching the sequential indices that
            // CountMovesSinceStart derives with FlagEnumValToSequentialVal.
            _moveCountsAtStart = new int[System.Enum.GetValues(typeof(MoveType)).Length];
            _victoryChanceMin = victoryChanceMin;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal FastArrayList_Int32 DAGDAMCEKEKFCGCNIBPCDCAIBBCGPNNCAEHN() {
            UpdateMembersUpToDate();
            if ((_membersUpToDate & MembersUpToDateType._dest_PT_DepthZero_Border_OccCont) != MembersUpToDateType._dest_PT_DepthZero_Border_OccCont) {
                this._destBorderOccCont = CalcDestBorderOccCont();
                this._membersUpToDate |= MembersUpToDateType._dest_PT_DepthZero_Border_OccCont;
            }
            return this._destBorderOccCont;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal FastArrayList_Int32 KKCAIMDOAFPDFMIEODFMLNCFBILBJIJHPFOB() {
            // Invalidation runs before the flag test, so a state change since the last call forces
            // a rebuild here.
            UpdateMembersUpToDate();
            if ((_membersUpToDate & MembersUpToDateType._dest_PT_DepthZero_Border_OccCont_And_SurrTerrs) != MembersUpToDateType._dest_PT_DepthZero_Border_OccCont_And_SurrTerrs) {
                this._destBorderOccContAndSurrTerrs = CalcDestBorderOccContAndSurrTerrs();
                this._membersUpToDate |= MembersUpToDateType._dest_PT_DepthZero_Border_OccCont_And_SurrTerrs;
            }
            return this._destBorderOccContAndSurrTerrs;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateMembersUpToDate() {
            if (_modificationCounter != _gameState.ModificationCounter) {
                this._modificationCounter = _gameState.ModificationCounter;
                this._membersUpToDate = MembersUpToDateType.None;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean IsEndTurn(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE move) {
            return (Int32)move.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == (Int32)MoveType.EndTurn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean IsEndTurn(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA moves) {
            return (Int32)moves.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == (Int32)MoveType.EndTurn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FastArrayList_Int32 CalcDestBorderOccCont() {
            FastArrayList_Int32[] terrGroupsSurroundingWithBorder = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.DNGHPPJPCLIGMEIABGCHFMDCKIBNFPLPIIPM();
            this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
            // Clearing the field itself empties any list previously returned by
            // DAGDAMCEKEKFCGCNIBPCDCAIBBCGPNNCAEHN.
            this._destBorderOccCont.Clear();
            FastArrayList_Int32_ReadOnly continents = this.KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[this._player].Continents;
            int[] continentsArray = continents.Array;
            int continentsCount = continents.Count;
            for (int i = 0; i < continentsCount; ++i) {
                Int32 continent = continentsArray[i];
                this._destBorderOccCont.Add(terrGroupsSurroundingWithBorder[continent]);
            }
            return this._destBorderOccCont;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FastArrayList_Int32 CalcDestBorderOccContAndSurrTerrs() {
            // Going through the getter brings the seed list up to date for the same game state
            // before it is copied in.
            FastArrayList_Int32 terrSurr = this.DAGDAMCEKEKFCGCNIBPCDCAIBBCGPNNCAEHN();
            int[] terrGroupPerTerrBorder = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();

            this._destBorderOccContAndSurrTerrs.Clear();
            this._destBorderOccContAndSurrTerrs.Add(terrSurr);
            for (int i = 0; i < this._destBorderOccContAndSurrTerrs.Count; ++i) {
                int terrSurrIndex = this._destBorderOccContAndSurrTerrs[i];
                FastArrayList_Int32_ReadOnly neighbors = this.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[terrSurrIndex].Neighbors;
                int[] neighborsArray = neighbors.Array;
                for (int j = 0, neighborsCount = neighbors.Count; j < neighborsCount; ++j) {
                    int territoryIndex = neighborsArray[j];
                    if (!this._destBorderOccContAndSurrTerrs.Contains(territoryIndex) &&
                        terrGroupPerTerrBorder[territoryIndex] == this._player) {
                        this._destBorderOccContAndSurrTerrs.Add(territoryIndex);
                    }
                }
            }
            return this._destBorderOccContAndSurrTerrs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Int32 CountMovesSinceStart(MoveType moveType) {
            return this.IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[UtilMathematics.FlagEnumValToSequentialVal((int)moveType)] - this._moveCountsAtStart[UtilMathematics.FlagEnumValToSequentialVal((int)moveType)];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillTerritoriesToReinforce(Boolean clearPrevious) {
            int[,] initArmiesPerTerrPerPlayer = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.MNGIJAHCPOPHAKHGLDDGDGGINNOKAMBDKOAL();

            // Clearing forgets earlier picks. Without it, territories used by an earlier refill in
            // this turn are left out of the new plan.
            if (clearPrevious) {
                this._territoriesReinforcedBefore.Clear();
            }
            int armiesToAdd = this._gameState.PlayerTurn.ArmiesToAdd;
            this._territoriesToReinforce.Clear();
            this._territoriesWork.Clear();
            // With no target territory, nothing is planned and both lists stay empty;
            // CanPlaceArmies then fails its count check, and CanAttack fails its target check.
            if (this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH] == Int32.MinValue) {
                return;
            }
            FastArrayList_Int32_ReadOnly territoriesInOurPlayer = this.KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH].Territories;
            int[] territoriesArray = territoriesInOurPlayer.Array;
            int territoriesCount = territoriesInOurPlayer.Count;
            for (int i = 0; i < territoriesCount; ++i) {
                int territoryIndex = territoriesArray[i];
                int armiesMaxToAdd = this._gameState.CalcArmiesMaxToAdd(territoryIndex, armiesToAdd);
                // A territory qualifies when its entry toward the target plus the most armies it
                // could receive is positive. For example, an entry of -3 with 5 addable gives 2
                // and keeps it, while 2 addable gives -1 and drops it.
                if (initArmiesPerTerrPerPlayer[territoryIndex, this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH]] + armiesMaxToAdd > 0
                    && !this._territoriesReinforcedBefore.Contains(territoryIndex)) {
                    this._territoriesWork.Add(territoryIndex);
                }
            }
            // The comparer is given the matrix and the target before sorting, so the order depends
            // on each territory's entry toward that target.
            this._territoryComparer.INODIOKOCILFIDJJNJGKHMHDFFKPJGDGGECP(initArmiesPerTerrPerPlayer, this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH]);
            this._territoriesWork.Sort(this._territoryComparer);
            territoriesArray = this._territoriesWork.Array;
            territoriesCount = this._territoriesWork.Count;
            // This pass uses a shrinking budget. If CalcArmiesMaxToAdd returns 3 for the first
            // territory out of 5 armies, the next territory is evaluated with 2, so territories
            // late in the order can drop out.
            for (int i = 0; i < territoriesCount; ++i) {
                int territoryIndex = territoriesArray[i];
                int armiesMaxToAdd = this._gameState.CalcArmiesMaxToAdd(territoryIndex, armiesToAdd);
                armiesToAdd -= armiesMaxToAdd;
                if (initArmiesPerTerrPerPlayer[territoryIndex, this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH]] + armiesMaxToAdd > 0) {
                    this._territoriesToReinforce.Add(territoryIndex);
                }
            }
            // Appending makes the next non-clearing refill skip these territories.
            this._territoriesReinforcedBefore.Add(this._territoriesToReinforce);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Int32 FindCapturedTerritory(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA moves, Int32 playerRequired) {
            var move = moves.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM;
            while (move != null) {
                if (move.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Player == this._player) {
                    return Int32.MinValue;
                }
                if (playerRequired != Int32.MinValue && move.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Player != playerRequired) {
                    return Int32.MinValue;
                }
                if ((Int32)move.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == (Int32)MoveType.Capture) {
                    return move.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ParametersOriginal[0];
                }
                move = move.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM;
            }
            return Int32.MinValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean CanChangeRoad() {
            if ((Int32)this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == (Int32)MoveType.Capture) {
                return false;
            }
            if (this.EDINJNLNGMGHPEAEDLEPBJAGNBENBKJCMENL[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH] == Int32.MinValue) {
                return false;
            }
            if (this._gameState.PlayerTurn.CanChangeActivationRoad() == false) {
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean CanPlaceArmies() {
            if (((Int32)this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.FINPJKBOIAGJMNHPFEEHADDHFDLCOGEKPHGF & (Int32)EndTurnOptions.Ongoing) == (Int32)EndTurnOptions.Ongoing) {
                return false;
            }
            if (this._gameState.PlayerTurn.ArmiesToAdd == 0) {
                return false;
            }
            // This bound also keeps the index used in GeneratePlaceArmies inside
            // _territoriesToReinforce.
            if (this.CountMovesSinceStart(MoveType.PlaceArmies) >= this._territoriesToReinforce.Count) {
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean CanAttack() {
            if (((Int32)this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.FINPJKBOIAGJMNHPFEEHADDHFDLCOGEKPHGF & (Int32)EndTurnOptions.Ongoing) == (Int32)EndTurnOptions.Ongoing) {
                return false;
            }
            if (((Int32)this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.FINPJKBOIAGJMNHPFEEHADDHFDLCOGEKPHGF & (Int32)EndTurnOptions.MustDestArmyContEndTurn) == (Int32)EndTurnOptions.MustDestArmyContEndTurn) {
                return false;
            }
            if (this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH] == Int32.MinValue) {
                return false;
            }
            // Attacks are offered only while the stored target territory's Player equals _player;
            // any other value blocks them.
            if (this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH] != Int32.MinValue && this.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH]].Player != this._player) {
                return false;
            }
            // Attacks and surrounds share one index into the plan, so each planned territory is
            // the source for one of either.
            Int32 moveTypeIndex = CountMovesSinceStart(MoveType.Attack) + CountMovesSinceStart(MoveType.Surround);
            if (moveTypeIndex >= this._territoriesToReinforce.Count) {
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean CanEndTurn() {
            if (this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.Count == 0) {
                return true;
            }
            if (((Int32)this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.FINPJKBOIAGJMNHPFEEHADDHFDLCOGEKPHGF & (Int32)EndTurnOptions.Ongoing) == (Int32)EndTurnOptions.Ongoing) {
                return false;
            }
            if (((Int32)this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.FINPJKBOIAGJMNHPFEEHADDHFDLCOGEKPHGF & (Int32)EndTurnOptions.MustDestArmyContEndTurn) == (Int32)EndTurnOptions.MustDestArmyContEndTurn) {
                return false;
            }
            Int32 moveTypeIndex = CountMovesSinceStart(MoveType.Attack) + CountMovesSinceStart(MoveType.Surround);
            if (moveTypeIndex > 0) {
                return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GenerateRoadChange() {
            if (this.CanChangeRoad() == false) {
                return;
            }
            if (this._gameState.GameStatus == GameStatusType.WaitingForControl) {
                return;
            }
            if (this._gameState.GameStatus == GameStatusType.InControl) {
                this._roadsWork.Clear();
                this._roadsWork.Add(this.EDINJNLNGMGHPEAEDLEPBJAGNBENBKJCMENL[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH]);
                this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.Capture);
                this.ILBICLHLBMDMMJELIEHEKKOIKGJIHEEDPFKA(this._gameState.PlayerTurn.RoadActionTypeToDo, this._roadsWork);
                // Both FreezeState flags are saved, forced on for the
                // BMIEKMGJFBMAJDPKIDFKBODNEPDKELCMMBNE call and then put back, so whatever values
                // they held before survive this generation step.
                Boolean freezeStateTurnPriority = this.LJOOMNJDEEIFICJGEIOKDCBKJBNBNNJGHDIA.FreezeState;
                this.LJOOMNJDEEIFICJGEIOKDCBKJBNBNNJGHDIA.FreezeState = true;
                Boolean freezeStateMoveRanker = this.KDPCPECIHGLNEINAJFOKJIOAMNFLCKDFCGAB.FreezeState;
                this.KDPCPECIHGLNEINAJFOKJIOAMNFLCKDFCGAB.FreezeState = true;
                this.BMIEKMGJFBMAJDPKIDFKBODNEPDKELCMMBNE();
                this.LJOOMNJDEEIFICJGEIOKDCBKJBNBNNJGHDIA.FreezeState = freezeStateTurnPriority;
                this.KDPCPECIHGLNEINAJFOKJIOAMNFLCKDFCGAB.FreezeState = freezeStateMoveRanker;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GeneratePlaceArmies() {
            if (this.CanPlaceArmies() == false) {
                return;
            }
            this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.PlaceArmies);
            this._placeArmiesTerritories.Clear();
            // The index equals the placements made since the snapshot, and CanPlaceArmies has
            // already kept it below Count.
            this._placeArmiesTerritories.Add(_territoriesToReinforce[CountMovesSinceStart(MoveType.PlaceArmies)]);
            this.FIOAHEBCMPDAKNAKLNDGKNLABPKMKBCIDMBM(Node.GenerateNodesAddArmiesType.Max, this._placeArmiesTerritories);
            this.EABBKHLCHFBAIHOFHEGMJJLJPACMPDCAEENC();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GenerateAttack() {
            if (this.CanAttack() == false) {
                return;
            }
            // The same shared index as in CanAttack, so successive attack or surround moves walk
            // the plan in order.
            Int32 moveTypeIndex = CountMovesSinceStart(MoveType.Attack) + CountMovesSinceStart(MoveType.Surround);
            this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.Retreat);
            this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.Surround);
            this._territoriesWork.Clear();
            this._territoriesWork.Add(this._territoriesToReinforce[moveTypeIndex]);
            this._targetsWork.Clear();
            this._targetsWork.Add(this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH]);
            this.GMAIMPNDDPEOBNONIENLLHKKLLBLPDHCLAMM(Node.GenerateNodesAttackType.Max, Node.GenerateNodes_Props_AttackType.None, this._territoriesWork, this._targetsWork, Int32.MinValue);
            this.HGEANLNNAMODMCDMNINEAHHLOOEJFPGIHMDE();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GenerateEndTurn() {
            if (this.CanEndTurn() == false) {
                return;
            }
            this.EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(MoveType.EndTurn);
            this._endTurnSources.Clear();
            this._endTurnTargets.Clear();
            Int32 terrTarget, initArmiesToAddMax, initArmiesToAddMin;
            // The three out values are, in order, the chosen player index, territory and road,
            // whatever the local names say. They are written into
            // FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO and EDINJNLNGMGHPEAEDLEPBJAGNBENBKJCMENL at
            // that player's index.
            this.CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK(this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH, this._maxIfOccupiedTerr, out terrTarget, out initArmiesToAddMin, out initArmiesToAddMax);
            this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[terrTarget] = initArmiesToAddMin;
            this.EDINJNLNGMGHPEAEDLEPBJAGNBENBKJCMENL[terrTarget] = initArmiesToAddMax;
            this._endTurnTargets.Add(terrTarget);
            // Both card-pot flags are always set, in the node enum and in the game enum; the game
            // flags may gain two more below.
            Node.GenerateNodesEndTurnSpecialType generateNodesEndTurnSpecialType = Node.GenerateNodesEndTurnSpecialType.AddCardsPot | Node.GenerateNodesEndTurnSpecialType.AddCardsPot_MaxIfArmiesToAddCont;
            Belmebex.Game.EndTurnSpecialType endTurnSpecialType = EndTurnSpecialType.AddCardsPot | EndTurnSpecialType.AddCardsPot_MaxIfArmiesToAddCont;
            if (this._maxIfOccupiedTerr) {
                endTurnSpecialType |= EndTurnSpecialType.AddCardsPot_MaxIfOccupiedTerr;
            }
            // When a road was found, armies are to be placed immediately on the added cards.
            if (initArmiesToAddMax != Int32.MinValue) {
                endTurnSpecialType |= EndTurnSpecialType.AddCardsCont_PlaceArmiesImmediate;
            }
            this.NEBBLOJGLCEGONBEOGFPMGPENKDAEADLEPFA(this._endTurnSources, this._endTurnTargets, endTurnSpecialType, generateNodesEndTurnSpecialType, 0);
            // Recording the count first lets the code find the first entry that
            // PIMCLLFMFGOALPIAAFBOOPGAHALMAHCCLCHC appended.
            Int32 countBefore = this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.Count;
            this.PIMCLLFMFGOALPIAAFBOOPGAHALMAHCCLCHC();
            // OMLMKCHNENLHGBBCKMHGFIAHPEFDKKLGIMHH is called only on the first newly appended
            // entry, and only if the count grew.
            if (this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.Count > countBefore) {
                this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO[countBefore].OMLMKCHNENLHGBBCKMHGFIAHPEFDKKLGIMHH();
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void KJEKHHDJEIMHONFNIMGBHOBMOLJFLFAKKCOC(int territorySource, int armies, out int armiesLostSource, out int armiesLostDest, int territoryDest, out int armiesMoved, out int roadsUsed) {
            float defendingGetOccupationPentaltyMuliplier = this._victoryChanceMin;
            if (this.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[territoryDest].Armies == this.BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.ArmiesMaxPerTerritory) {
                defendingGetOccupationPentaltyMuliplier = 0.5f;
            }
            this._gameState.AttackCalculation_Road_Battle(territorySource, armies, out armiesLostSource, out armiesLostDest, territoryDest, out armiesMoved, out roadsUsed, !this.PIDBBEHBMNKKOMKMODKLGJBOBJODBLAGGOKO, !this.KLEKJGOGMLLEHNLHHKNNMEKPNKOHFDMDJACO, 1.0f- this._victoryChanceMin, 1.0f-defendingGetOccupationPentaltyMuliplier, 5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void FHNDKANLKDNPDBKMOKGKANLIGFAOIJKLLOJL(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE move) {
            move.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF = move;
            // Prefers NAADKECIOCPHOGNOENMAOJNICJGOCJPHKKBJ and falls back to
            // EGOFNLBFJAJJKCNAAJCENPGBDNKIIBALMIIG when it is null.
            BOGPCKLCCEAOJPHFPMFDCAADNKMFGFHDOJOG.JBBIMDILKIOJGEKKNKMGEPDKICLMIJLEGODC nodeTree = ((move.NAADKECIOCPHOGNOENMAOJNICJGOCJPHKKBJ == null) ? move.EGOFNLBFJAJJKCNAAJCENPGBDNKIIBALMIIG : move.NAADKECIOCPHOGNOENMAOJNICJGOCJPHKKBJ);
            if (IsEndTurn(move) == false && !ReferenceEquals(move.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM.NAADKECIOCPHOGNOENMAOJNICJGOCJPHKKBJ, nodeTree)) {
                // Update if different
                move.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM.NAADKECIOCPHOGNOENMAOJNICJGOCJPHKKBJ = nodeTree;
                this.BMGFECFJKOPIHMLIDMEKMLPIDAPJCMKGAFFI(move.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void CBPBCDBIBEJHEDOBCNGIEMHCINLNKIFFONKP(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE move) {
            if ((Int32)move.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == (Int32)MoveType.EndTurn) {
                 FPDLBBOENCHHPELIHJMHDHEBMDLMNIHNPPFI.LJHEGCKINNDPKFEMKFHEJEDHLCOIHIMCMIBJ(move.EGOFNLBFJAJJKCNAAJCENPGBDNKIIBALMIIG, CalcScoreType.NodeTree_Opponents_CWT);
            } else {
                move.EGOFNLBFJAJJKCNAAJCENPGBDNKIIBALMIIG.INODIOKOCILFIDJJNJGKHMHDFFKPJGDGGECP(this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void InitAtStartCalculateBestMove(GameStateVolatileAI gameState, ProcessorTimeRemaining processorTimeRemaining) {
            Boolean destDepthZero_Surr_OccCont_And_SurrTerrs_Changed;
            Boolean destDepthZero_Border_OccCont_Changed;
            // The stored state, hash and instance counter are passed before any of them is
            // replaced, so the comparison sees the old values.
            HOJKDJDNDADLHJPEKHNOHEGLLEMLOLMPDGHL.LELDOBEKKOFPBAFICKGCBHDHHLNGKKFGIKFH.DNMEOKMOBDONDKDNIMAFLHGNGNFEBONOCPJN(this._gameState, this._gameStateHashCode, this._gameStateInstanceCounter, gameState, out destDepthZero_Surr_OccCont_And_SurrTerrs_Changed, out destDepthZero_Border_OccCont_Changed);
            base.InitAtStartCalculateBestMove(gameState, processorTimeRemaining);
            if (destDepthZero_Border_OccCont_Changed) {
                GameStateVolatileAI gameStateOld = this._gameState;
                
                this._gameState = gameState;
                
                this._gameStateHashCode = this._gameState.HashCode;
                this._gameStateInstanceCounter = this._gameState.InstanceCounter;
                this._player = this._gameState.PlayerTurn.Player;
                // Arrays sized by ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH are indexed by player and
                // those sized by KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ by territory, matching the
                // loops in CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK and FindWeakestBorderTerritory.
                if (destDepthZero_Surr_OccCont_And_SurrTerrs_Changed) {
                    this._turnPriority.PJPPEBJNCOMCAJAPMJKDHCGCDLHDAPPAAEAD(this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH, this.KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ);
                    _armiesToAddPerPlayer = new int[this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH];
                    _armiesLostPerPlayer = new int[this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH];
                    _armiesPerTerr = new int[this.KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ];
                    EDINJNLNGMGHPEAEDLEPBJAGNBENBKJCMENL = new int[this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH];
                    FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO = new int[this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH];
                    this._targetCountCached = Int32.MinValue;
                    this._pathCostPerTerr = new int[this.KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ];
                } else {
                    // The cached count is kept only when the same player continues and LastMove
                    // advanced by exactly one; for example, old 10 to new 11 keeps it, while 10 to
                    // 12 drops it.
                    if (this._gameState.PlayerTurn.Player != gameStateOld.PlayerTurn.Player || this._gameState.LastMove != gameStateOld.LastMove + 1) {
                        this._targetCountCached = Int32.MinValue;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void BPFBAAHHKIEGELFIEMKKNLHPBIIKHJOOKBAH(int depth, PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA moves, ref Int32 result) {
            if (moves.Count > 0) {
                return;
            }
            base.BPFBAAHHKIEGELFIEMKKNLHPBIIKHJOOKBAH(depth, moves, ref result);
            // At an end-turn position the per-turn state starts over: the list is cleared,
            // _maxIfOccupiedTerr is re-read and the move counts are snapshotted so every
            // since-start count becomes zero.
            if (this.IsEndTurn(this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO)) {
                this.EIHMCOAJDDKPJPNGFBPLMFMLIMNDKDCMLGBN.Clear();
                // Parameter 1 of the end-turn move carries its EndTurnSpecialType flags.
                EndTurnSpecialType endTurnSpecialType = (EndTurnSpecialType)this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ParametersOriginal[1];
                this._maxIfOccupiedTerr = (endTurnSpecialType & EndTurnSpecialType.AddCardsPot_MaxIfOccupiedTerr) == EndTurnSpecialType.AddCardsPot_MaxIfOccupiedTerr;
                for (int i = 0; i < this.IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL.Length; ++i) {
                    this._moveCountsAtStart[i] = this.IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[i];
                }
            }
            // A clearing refill happens after a Capture, or at an end-turn position where no road
            // change is possible. When a road change is possible at the end turn, the plan is left
            // as it was.
            if ((IsEndTurn(this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO) && this.CanChangeRoad() == false) || (Int32)this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == (Int32)MoveType.Capture) {
                this.FillTerritoriesToReinforce(true);
            } else if ((Int32)this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == (Int32)MoveType.Attack  || (Int32)this.AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == (Int32)MoveType.Surround) {
                Int32 moveTypeIndex = CountMovesSinceStart(MoveType.Attack) + CountMovesSinceStart(MoveType.Surround);
                // && binds tighter than ||, so this refills when a target is set and its Player
                // differs from _player, or when the plan is used up. The snapshot comes first so
                // the new plan is indexed from zero, and the refill does not clear, so territories
                // already used are skipped.
                if (this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH] != Int32.MinValue
                    && this.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[this.FMBALKMMGCCPNIFILBJAPBINGFHLLECDPONO[this.MBNLCANHBDBAOOCFGBIPCOMDLLDJACBLMBPH]].Player != this._player
                    || moveTypeIndex >= this._territoriesToReinforce.Count) {
                    for (int i = 0; i < this.IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL.Length; ++i) {
                        this._moveCountsAtStart[i] = this.IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[i];
                    }
                    this.FillTerritoriesToReinforce(false);
                }
            }
            // This order makes road changes come first in the node, then placement, attack and end
            // turn; each step reads the plan refreshed above.
            this.GenerateRoadChange();
            this.GeneratePlaceArmies();
            this.GenerateAttack();
            this.GenerateEndTurn();
            result = this.EOHKCJPIHEKFOCIKBBNAGCHPIFGFDAJOIJKE;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void FEMLAGNMJCDMMMLEHIMILAHPMFIMEGMCBKEE(int depth, PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA moves) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CDCDHIAMCBIACJAPCHLFHPBHBFGMFCCKAOLK(int playerFrom, Boolean optimistic, out Int32 playerTarget, out Int32 territoryTarget, out Int32 roadToActivate) {
            playerTarget = Int32.MinValue;
            territoryTarget = Int32.MinValue;
            roadToActivate = Int32.MinValue;
            // Without continents there is nothing to defend or aim from, so _player is returned
            // with both other outputs at Int32.MinValue.
            if (this.KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[this._player].Continents.Count == 0) {
                playerTarget = this._player;
                return;
            }
            int[] terrGroupPerTerr = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.MFMKJEFPDNFIGEEFBALLKJBMKCDEHLGFJIGJ();
            int[] terrContinentPerTerrBorder = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.CHBJFBHKAPGDOBELGDIIBMOBDJHBLMDDCOBN();
            int[] terrSurrBonusCalcPerTerr = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.IHAGGDBDAHMBIBEMMKFAGIBCFFFNEJNEHDBI();
            int[,] initArmiesPerTerrPerPlayer = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.MNGIJAHCPOPHAKHGLDDGDGGINNOKAMBDKOAL();
            int[] initTerritoryOccupationsCountPerTerr = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
            int[] initTerritoriesInGroupsToAttackCountPerTerr = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
            int[] terrGroupPerTerrBorder = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
            int[] terrPlayerPerTerr = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP();
            FastArrayList_Int32 terrSurr = this.DAGDAMCEKEKFCGCNIBPCDCAIBBCGPNNCAEHN();
            FastArrayList_Int32 territoriesAndBordersAroundTarget = this.KKCAIMDOAFPDFMIEODFMLNCFBILBJIJHPFOB();
            int[,] terrSourceDest_ArmiesLost = this._gameState.Terr_SourceDest_ArmiesLost_Best;
            float[] armyCountMaxPerTerrToTarget;
            // The optimistic switch chooses between the two army-count arrays here, and again
            // between the maximum and average card estimates below.
            if (optimistic) {
                armyCountMaxPerTerrToTarget = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.OGKOLDNFCJJAHBPCJHOAGLMEPOMMFHPFKNOJ();
            } else {
                armyCountMaxPerTerrToTarget = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.PFPPKMMCOOFGCOOPABBMEKJHCFIOJGMAJFPK();
            }
            this._playersSkipped.Clear();
            // Players strictly after _player up to and including playerFrom are skipped. With 4
            // players, _player 1 and playerFrom 3, the list is {2, 3}; with _player 2 and
            // playerFrom 0 it wraps to {3, 0}.
            if (playerFrom != this._player) {
                for (int player = this._player + 1; ; ++player) {
                    if (player == this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH) {
                        player = 0;
                    }
                    this._playersSkipped.Add(player);
                    if (player == playerFrom) {
                        break;
                    }
                }
            }
            playerTarget = playerFrom;
            // Int32.MinValue marks not computed yet. The Max values start at Int32.MaxValue, so
            // any real estimate compares lower.
            Int32 terrOccupySourceScore = Int32.MinValue, terrOccupySourceScore_Max = Int32.MaxValue;
            Boolean continueAtTerrTargetAgain = false;
            Int32 terrTargetArmyCountLost = Int32.MinValue, terrTargetArmyCountLost_Min = Int32.MaxValue;
            // Targets start right after playerFrom and wrap through zero. With 4 players, _player
            // 1 and playerFrom 1, they are 2, 3 and 0, and the loop ends on reaching 1.
            while (true) {
                playerTarget = playerTarget + 1;
                if (playerTarget == this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH) {
                    playerTarget = 0;
                }
                if (playerTarget == this._player) {
                    break;
                }
                if (this.KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[playerTarget].Territories.Count > 0) {
                    // The weakest border territory is computed only until one is found, so later
                    // target players reuse the first result.
                    if (terrOccupySourceScore == Int32.MinValue) {
                        this.FindWeakestBorderTerritory(playerTarget, (Int32)Math.Round(armyCountMaxPerTerrToTarget[playerTarget]), out terrOccupySourceScore, out terrOccupySourceScore_Max, out continueAtTerrTargetAgain, initTerritoryOccupationsCountPerTerr, terrGroupPerTerrBorder, armyCountMaxPerTerrToTarget, terrSurr);
                    }
                    // The candidate evaluation repeats for later targets only while no candidate
                    // has yet improved the minimum.
                    if (terrTargetArmyCountLost == Int32.MinValue) {
                        // The value is capped at IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL and raised
                        // to that cap whenever the bonus entry is positive. With a cap of 5 and an
                        // entry of 3, it is 3 without a bonus and 5 with one.
                        Int32 surrValueForTarget = terrGroupPerTerr[playerTarget] > this.IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL ? this.IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL : terrGroupPerTerr[playerTarget];
                        if (terrSurrBonusCalcPerTerr[playerTarget] > 0) {
                            surrValueForTarget = this.IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL;
                        }
                        Int32 armiesToAddMaxTotal = terrContinentPerTerrBorder[playerTarget] + surrValueForTarget;
                        Int32 matchQualityArmiesOnce = Int32.MaxValue;
                        if (optimistic) {
                            matchQualityArmiesOnce = this.JIKOFNJLHFKJIEGAJBFEPFHBDFKJMEFCILOO.CalcCountCards_Required_MaxResourceCount(ResourceType.Influence, 1);
                        } else {
                            matchQualityArmiesOnce = this.JIKOFNJLHFKJIEGAJBFEPFHBDFKJMEFCILOO.CalcCountCards_Required_AvgResourceCount(ResourceType.Influence, 0.75f);
                        }
                        // Candidates are evaluated only when the cards required fit within the
                        // total; otherwise this target falls through to the border-territory test.
                        if (matchQualityArmiesOnce <= armiesToAddMaxTotal) {
                            this._territoriesWork.Clear();
                            this._targetsWork.Clear();
                            this._targetsWork.Add(territoriesAndBordersAroundTarget);
                            // Territories collected here have a valid
                            // LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG entry that is neither _player
                            // nor a skipped player; they are the ones whose attacks are estimated.
                            for (int i = 0; i < this.KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; ++i) {
                                if (terrGroupPerTerrBorder[i] != Int32.MinValue && terrGroupPerTerrBorder[i] != this._player && !this._playersSkipped.Contains(terrGroupPerTerrBorder[i])) {
                                    this._territoriesWork.Add(i);
                                }
                            }
                            Int32 cardsCountAdditionalMax = this._targetsWork.Count, territoriesAroundCount = this._territoriesWork.Count;
                            // The bonus for the target plus the armies estimated from the cards
                            // left over after the required ones; it is later subtracted as the
                            // target player's contribution.
                            Int32 defOccupyScoreIfEasyPickContinentToOccupy = terrSurrBonusCalcPerTerr[playerTarget];
                            if (optimistic) {
                                defOccupyScoreIfEasyPickContinentToOccupy += this.JIKOFNJLHFKJIEGAJBFEPFHBDFKJMEFCILOO.EstimateMaxResourceCount(ResourceType.Armies, armiesToAddMaxTotal - matchQualityArmiesOnce);
                            } else {
                                defOccupyScoreIfEasyPickContinentToOccupy += (Int32)Math.Round(this.JIKOFNJLHFKJIEGAJBFEPFHBDFKJMEFCILOO.EstimateAvgResourceCount(ResourceType.Armies, armiesToAddMaxTotal - matchQualityArmiesOnce));
                            }
                            Int32 terrBestTarget_TotalMinArmiesMax = Int32.MaxValue, terrBestTarget_MaxActiveMax = Int32.MaxValue;
                            Int32 terrBestTarget_TotalMinArmiesCount = 0, terrBestTarget_MaxActiveCount = 0;
                            for (Int32 j = 0; j < cardsCountAdditionalMax && (terrBestTarget_TotalMinArmiesCount < terrBestTarget_TotalMinArmiesMax && terrBestTarget_MaxActiveCount < terrBestTarget_MaxActiveMax); ++j) {
                                Int32 terrTargetCandidate = this._targetsWork[j];
                                Int32 terrBestTargetCandidate = terrTargetCandidate;
                                Int32 terrBestTargetCandidate_OccupationsCount = initTerritoryOccupationsCountPerTerr[terrTargetCandidate];
                                // When the candidate's group is not held by _player, the nearest
                                // such territory is searched, and its path cost replaces the
                                // candidate's own occupation count.
                                if (terrPlayerPerTerr[initTerritoriesInGroupsToAttackCountPerTerr[terrTargetCandidate]] != this._player) {
                                    this.FindNearestOwnedTerritory(terrTargetCandidate, out terrBestTargetCandidate, out terrBestTargetCandidate_OccupationsCount);
                                }
                                _roadsWork.Clear();
                                for (Int32 i = 0; i < territoriesAroundCount && (terrBestTarget_TotalMinArmiesCount < terrBestTarget_TotalMinArmiesMax && terrBestTarget_MaxActiveCount < terrBestTarget_MaxActiveMax); ++i) {
                                    Int32 territoryIndex_Destination = this._territoriesWork[i];
                                    // Only a destination with exactly one inactive road on its
                                    // best path to the candidate is considered, and each such road
                                    // is evaluated once per candidate.
                                    Int32 territoryIndex_Source = this.FindSingleInactiveRoad(territoryIndex_Destination, terrTargetCandidate);
                                    if (territoryIndex_Source == Int32.MinValue) {
                                        continue;
                                    }
                                    if (_roadsWork.Contains(territoryIndex_Source)) {
                                        continue;
                                    }
                                    _roadsWork.Add(territoryIndex_Source);
                                    this._gameState.FillConnectingTerritories(territoryIndex_Source, new Int32[] { territoryIndex_Source }, null, 0, _connectingTerritories);
                                    Int32 i3 = 0;
                                    // Keeps only connected territories that are not neighbours of
                                    // the candidate, whose group is not held by _player, that have
                                    // a border entry and that share this same single inactive
                                    // road. The index advances only when an entry is kept, because
                                    // removal shifts later entries down.
                                    while (i3 < this._connectingTerritories.Count) {
                                        Int32 i2 = this._connectingTerritories[i3];
                                        if (this.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[terrTargetCandidate].Neighbors.Contains(i2)) {
                                            this._connectingTerritories.RemoveAt(i3);
                                        } else if (terrPlayerPerTerr[initTerritoriesInGroupsToAttackCountPerTerr[i2]] == this._player) {
                                            this._connectingTerritories.RemoveAt(i3);
                                        } else if (terrGroupPerTerrBorder[i2] == Int32.MinValue) {
                                            this._connectingTerritories.RemoveAt(i3);
                                        } else {
                                            Int32 territoryIndex_Source2 = this.FindSingleInactiveRoad(i2, terrTargetCandidate);
                                            if (territoryIndex_Source == territoryIndex_Source2) {
                                                ++i3;
                                            } else {
                                                this._connectingTerritories.RemoveAt(i3);
                                            }
                                        }
                                    }
                                    Int32 territoriesConnectingCount_PlayerRelated = this._connectingTerritories.Count;
                                    for (Int32 i2 = 0; i2 < this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; ++i2) {
                                        this._armiesLostPerPlayer[i2] = Int32.MinValue;
                                    }
                                    for (Int32 i2 = 0; i2 < this.KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; ++i2) {
                                        this._armiesPerTerr[i2] = initTerritoryOccupationsCountPerTerr[i2];
                                    }
                                    // The candidate's slot starts from its own count or from the
                                    // path cost found above, and estimated losses are then
                                    // subtracted from it.
                                    this._armiesPerTerr[terrTargetCandidate] = terrBestTargetCandidate_OccupationsCount;
                                    for (Int32 i4 = 0; i4 < territoriesAroundCount && (terrBestTarget_TotalMinArmiesCount < terrBestTarget_TotalMinArmiesMax && terrBestTarget_MaxActiveCount < terrBestTarget_MaxActiveMax); ++i4) {
                                        Int32 terrTargetSurr = this._territoriesWork[i4];
                                        Int32 armiesLost = initArmiesPerTerrPerPlayer[terrTargetSurr, terrTargetCandidate];
                                        Int32 ignorePlayer = Int32.MinValue;
                                        // A territory on this road's connected set uses its
                                        // occupations minus one minus the best-case loss to the
                                        // candidate. For example, 6, 1 and 2 give 3, which
                                        // replaces a lower matrix entry.
                                        if (this._connectingTerritories.Contains(terrTargetSurr)) {
                                            Int32 occupyScore = initTerritoryOccupationsCountPerTerr[terrTargetSurr] - 1 - terrSourceDest_ArmiesLost[terrTargetSurr, terrTargetCandidate];
                                            if (occupyScore > armiesLost) {
                                                armiesLost = occupyScore;
                                            }
                                        } else {
                                            // Other territories take the best value through any
                                            // connected territory. The result is reduced by that
                                            // territory's working count when its border entry is
                                            // _player, and the territory that gave the maximum is
                                            // remembered.
                                            for (Int32 i2 = 0; i2 < territoriesConnectingCount_PlayerRelated; ++i2) {
                                                Int32 terrTargetSurrConnect2 = this._connectingTerritories[i2];
                                                if (initArmiesPerTerrPerPlayer[terrTargetSurr, terrTargetSurrConnect2] != Int32.MinValue) {
                                                    Int32 armiesLostScore = initArmiesPerTerrPerPlayer[terrTargetSurr, terrTargetSurrConnect2] - terrSourceDest_ArmiesLost[terrTargetSurrConnect2, terrTargetCandidate];
                                                    if (terrGroupPerTerrBorder[terrTargetSurrConnect2] == this._player) {
                                                        armiesLostScore -= this._armiesPerTerr[terrTargetSurrConnect2];
                                                    }
                                                    if (armiesLostScore > armiesLost) {
                                                        armiesLost = armiesLostScore;
                                                        ignorePlayer = terrTargetSurrConnect2;
                                                    }
                                                }
                                            }
                                        }
                                        // Only positive losses reduce the candidate; the
                                        // per-player maximum is still recorded for negative ones.
                                        if (armiesLost > 0) {
                                            this._armiesPerTerr[terrTargetCandidate] -= armiesLost;
                                        }
                                        if (armiesLost > this._armiesLostPerPlayer[terrGroupPerTerrBorder[terrTargetSurr]]) {
                                            this._armiesLostPerPlayer[terrGroupPerTerrBorder[terrTargetSurr]] = armiesLost;
                                        }
                                        // The remembered territory's working count drops by what
                                        // it spent, clamped at zero, so later surrounding
                                        // territories see less help from it.
                                        if (ignorePlayer != Int32.MinValue && terrGroupPerTerrBorder[ignorePlayer] == this._player && initArmiesPerTerrPerPlayer[terrTargetSurr, ignorePlayer] > 0) {
                                            this._armiesPerTerr[ignorePlayer] -= initArmiesPerTerrPerPlayer[terrTargetSurr, ignorePlayer];
                                            if (this._armiesPerTerr[ignorePlayer] < 0) {
                                                this._armiesPerTerr[ignorePlayer] = 0;
                                            }
                                        }
                                    }
                                    // Every remaining opponent also subtracts its expected army
                                    // supply: the target player uses the card-based estimate, and
                                    // the others use their rounded army counts. Negative recorded
                                    // losses are added to that supply first, and only positive
                                    // totals are subtracted.
                                    for (Int32 i2 = 0; i2 < this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; ++i2) {
                                        if (i2 != this._player && !this._playersSkipped.Contains(i2)) {
                                            Int32 surrValue = defOccupyScoreIfEasyPickContinentToOccupy;
                                            if (i2 != playerTarget) {
                                                surrValue = (Int32)Math.Round(armyCountMaxPerTerrToTarget[i2]);
                                            }
                                            if (this._armiesLostPerPlayer[i2] < 0) {
                                                surrValue += this._armiesLostPerPlayer[i2];
                                            }
                                            if (surrValue > 0) {
                                                this._armiesPerTerr[terrTargetCandidate] -= surrValue;
                                            }
                                        }
                                    }
                                    // The lowest remaining count so far wins, and it records the
                                    // best candidate territory and the road that produced it.
                                    if (this._armiesPerTerr[terrTargetCandidate] < terrTargetArmyCountLost_Min) {
                                        terrTargetArmyCountLost = terrBestTargetCandidate;
                                        terrTargetArmyCountLost_Min = this._armiesPerTerr[terrTargetCandidate];
                                        roadToActivate = territoryIndex_Source;
                                    }
                                    // A negative result below the weakest border difference counts
                                    // toward the candidate total stored in _targetCountCached and
                                    // resets the other counter.
                                    if (this._armiesPerTerr[terrTargetCandidate] < terrOccupySourceScore_Max && this._armiesPerTerr[terrTargetCandidate] < 0) {
                                        ++terrBestTarget_TotalMinArmiesCount;
                                        terrBestTarget_MaxActiveCount = 0;
                                    } else {
                                        ++terrBestTarget_MaxActiveCount;
                                    }
                                }
                            }
                            if (this._targetCountCached == Int32.MinValue) {
                                this._targetCountCached = terrBestTarget_TotalMinArmiesCount;
                            }
                        }
                    }
                    // A candidate estimate below the weakest border difference wins, returning its
                    // territory together with the road recorded for it.
                    if (terrTargetArmyCountLost_Min < terrOccupySourceScore_Max) {
                        territoryTarget = terrTargetArmyCountLost;
                        return;
                    }
                    roadToActivate = Int32.MinValue;
                    // Otherwise the road is dropped, and the weakest border territory is used when
                    // the target player has a territory to reinforce against it.
                    if (this.HasTerritoryToReinforce(playerTarget, terrOccupySourceScore, (Int32)Math.Round(armyCountMaxPerTerrToTarget[playerTarget]))) {
                        territoryTarget = terrOccupySourceScore;
                        return;
                    }
                }
                // A rejected target is added to the skipped players, so later targets exclude its
                // armies and territories from their estimates.
                this._playersSkipped.Add(playerTarget);
            }
            playerTarget = this._player;
            territoryTarget = Int32.MinValue;
            roadToActivate = Int32.MinValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FindNearestOwnedTerritory(int territory, out Int32 territoryBest, out Int32 costBest) {
            territoryBest = Int32.MinValue;
            costBest = Int32.MaxValue;
            Array.Clear(this._pathCostPerTerr, 0, this._pathCostPerTerr.Length); 
            FindNearestOwnedTerritory(territory, 0, ref territoryBest, ref costBest, this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH(), this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG(), this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG(), this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP(), this._gameState.Terr_SourceDest_ArmiesLost);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FindNearestOwnedTerritory(int territory, Int32 cost, ref Int32 territoryBest, ref Int32 costBest, int[] costPerTerr, int[] groupPerTerr, int[] ownerPerTerr, int[] playerPerGroup, int[,] costSourceDest) {
            cost += costPerTerr[territory];
            // Equal costs are not pruned here, so a territory reached again at the same cost is
            // explored again.
            if (_pathCostPerTerr[territory] != 0 && cost > _pathCostPerTerr[territory]) {
                return;
            }
            _pathCostPerTerr[territory] = cost;
            if (cost >= costBest) {
                return;
            }
            if (playerPerGroup[groupPerTerr[territory]] == this._player) {
                territoryBest = territory;
                costBest = cost;
                return;
            }
            FastArrayList_Int32_ReadOnly neighbors = this.GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[territory].Neighbors;
            Int32[] neighborsArray = neighbors.Array;
            for (Int32 i = 0, neighborsCount = neighbors.Count; i < neighborsCount; ++i) {
                int i2 = neighborsArray[i];
                if (ownerPerTerr[i2] == this._player) {
                    FindNearestOwnedTerritory(i2, cost + costSourceDest[territory, i2], ref territoryBest, ref costBest, costPerTerr, groupPerTerr, ownerPerTerr, playerPerGroup, costSourceDest);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Int32 FindSingleInactiveRoad(int territorySource, int territoryDest) {
            int[,][] mandatoryTerrSourceDest = this._gameState.Terr_SourceDest_RoadsUsed_Best;
            if (mandatoryTerrSourceDest[territorySource, territoryDest] == null) {
                return Int32.MinValue;
            }
            if (this._gameState.Terr_SourceDest_RoadsUsed[territorySource, territoryDest] != null) {
                return Int32.MinValue;
            }
            Int32 row = Int32.MinValue;
            for (Int32 i = 0; i < mandatoryTerrSourceDest[territorySource, territoryDest].Length; ++i) {
                Int32 territoryIndex = mandatoryTerrSourceDest[territorySource, territoryDest][i];
                if (this.NGLCCPINMFDDNOBMHMFIMCPACNHCDGEMOKPM[territoryIndex].IsActivated) {
                    continue;
                }
                if (row != Int32.MinValue) {
                    return Int32.MinValue;
                }
                row = territoryIndex;
            }
            return row;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FindWeakestBorderTerritory(int playerTarget, int armiesPlayerTarget, out Int32 territoryBest, out Int32 armiesDiffMin, out Boolean victoryLikely, int[] occupationsPerTerr, int[] playerPerTerr, float[] armyCountMaxPerPlayer, FastArrayList_Int32 territoriesAroundTarget) {
            Belmebex.Game.Influence.Attack.Influence[,] terrSourceDest_InfluenceLost = BCDFDCIFIHHDNHKCKJOAHOOBOODFNEDMHENK.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB;
            int[] territoriesAndBordersAroundTargetArray = territoriesAroundTarget.Array;
            int territoriesAndBordersAroundTarget = territoriesAroundTarget.Count;
            Int32 armiesLostMin = 0;
            territoryBest = Int32.MinValue;
            armiesDiffMin = Int32.MaxValue;
            victoryLikely = false;
            for (Int32 i = 0; i < territoriesAndBordersAroundTarget; ++i) {
                Int32 territoryIndex_Border = territoriesAndBordersAroundTargetArray[i];
                // Budgets are reset for every border territory: the target player gets the given
                // armies and the other players their rounded army counts.
                for (Int32 i3 = 0; i3 < this.ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; ++i3) {
                    if (i3 == playerTarget) {
                        this._armiesToAddPerPlayer[i3] = armiesPlayerTarget;
                    } else {
                        this._armiesToAddPerPlayer[i3] = (Int32)Math.Round(armyCountMaxPerPlayer[i3]);
                    }
                }
                Int32 armiesLost = 0;
                // Territories with non-negative influence counts are summed first, so they draw on
                // each owner's budget before those with negative counts in the loop below.
                for (Int32 i4 = 0; i4 < this.KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; ++i4) {
                    Int32 i3 = playerPerTerr[i4];
                    if (i3 != Int32.MinValue && i3 != this._player && !this._playersSkipped.Contains(i3) && terrSourceDest_InfluenceLost[i4, territoryIndex_Border].Count >= 0) {
                        Int32 armiesMaxToAdd = this._gameState.CalcArmiesMaxToAdd(i4, this._armiesToAddPerPlayer[i3]);
                        if (terrSourceDest_InfluenceLost[i4, territoryIndex_Border].Count + armiesMaxToAdd > 0) {
                            armiesLost += terrSourceDest_InfluenceLost[i4, territoryIndex_Border].Count + armiesMaxToAdd;
                            this._armiesToAddPerPlayer[i3] -= armiesMaxToAdd;
                        }
                    }
                }
                for (Int32 i4 = 0; i4 < this.KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; ++i4) {
                    Int32 i3 = playerPerTerr[i4];
                    if (i3 != Int32.MinValue && i3 != this._player && !this._playersSkipped.Contains(i3) && terrSourceDest_InfluenceLost[i4, territoryIndex_Border].Count < 0) {
                        Int32 armiesMaxToAdd = this._gameState.CalcArmiesMaxToAdd(i4, this._armiesToAddPerPlayer[i3]);
                        if (terrSourceDest_InfluenceLost[i4, territoryIndex_Border].Count + armiesMaxToAdd > 0) {
                            armiesLost += terrSourceDest_InfluenceLost[i4, territoryIndex_Border].Count + armiesMaxToAdd;
                            this._armiesToAddPerPlayer[i3] -= armiesMaxToAdd;
                        }
                    }
                }
                // For example, 5 occupations against 7 estimated losses give -2; the smallest
                // difference wins, and its losses and territory are kept.
                Int32 armiesDiff = occupationsPerTerr[territoryIndex_Border] - armiesLost;
                if (armiesDiff < armiesDiffMin) {
                    armiesLostMin = armiesLost;
                    armiesDiffMin = armiesDiff;
                    territoryBest = territoryIndex_Border;
                }
            }
            // When the KLEKJGOGMLLEHNLHHKNNMEKPNKOHFDMDJACO flag is set, a negative difference
            // alone decides; otherwise the dice chance for the kept losses against that
            // territory's occupations must reach _victoryChanceMin.
            if (this.KLEKJGOGMLLEHNLHHKNNMEKPNKOHFDMDJACO) {
                victoryLikely = armiesDiffMin < 0;
                return;
            }
            victoryLikely = UtilDice.CalcChanceOfVictoryNo1(armiesLostMin, occupationsPerTerr[territoryBest]) >= this._victoryChanceMin;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasTerritoryToReinforce(int player, Int32 territoryTarget, Int32 armies) {
            int[,] initArmiesPerTerrPerPlayer = this.DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.MNGIJAHCPOPHAKHGLDDGDGGINNOKAMBDKOAL();

            FastArrayList_Int32_ReadOnly territoriesInSurroundingTerr = this.KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[player].Territories;
            int[] territoriesInSurroundingTerrArray = territoriesInSurroundingTerr.Array;
            int territoriesInSurroundingTerrCount = territoriesInSurroundingTerr.Count;
            for (int i = 0; i < territoriesInSurroundingTerrCount; ++i) {
                int territoryIndex = territoriesInSurroundingTerrArray[i];
                Int32 armiesMaxToAdd = this._gameState.CalcArmiesMaxToAdd(territoryIndex, armies);
                if (initArmiesPerTerrPerPlayer[territoryIndex, territoryTarget] + armiesMaxToAdd > 0) {
                    return true;
                }
            }
            return false;
        }

        [Flags]
        private enum MembersUpToDateType : int {
            None = 0,
            _dest_PT_DepthZero_Border_OccCont = 1,
            _dest_PT_DepthZero_Border_OccCont_And_SurrTerrs = 2,
        }
    }
}

/*
 * Lazily computes and caches many score-related arrays for one game state, and leaves the formulas
 * to subclasses through the abstract calc_ methods. Each property tests its own bit in one of two
 * flag words. If the bit is clear, the property calls the matching calc_ method, stores the array
 * and sets the bit, so later reads return the stored array until the bits are cleared.
 * InitAtStartCalculateBestMove binds the calculator to a game state and resets a counter sentinel
 * when that state changes. PrepareCalculation reads that state, so it must run afterwards, and it
 * clears both flag words whenever the state's ModificationCounter differs from the last one seen.
 * A calc_ method that reads another property gets that value from the cache or has it computed on
 * the spot, so dependencies resolve in whatever order they are first read.
 */
using System;
using System.Windows.Forms;

using Belmebex.Map;
using Belmebex.Game;

using Belmebex.AI_Shared.Scores;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;

using Belmebex.Global_Util;

namespace Belmebex.AI_Shared.Results.Calculators
{
    /// <summary>
    /// Subclasses supply every calc_ method, and this class owns only the caching and the
    /// invalidation. An instance is reused across calls, so its caches survive until the bound
    /// state is replaced or its ModificationCounter moves.
    /// </summary>
    internal abstract class GameStateScore_Dynamic
    {
        /// <summary>
        /// Bit flags for the first group of cached fields, where each property tests and sets its
        /// own bit. The values are powers of two from 1 &lt;&lt; 0 up to 1 &lt;&lt; 30, so every
        /// one stays in the positive range of the int base type. The remaining cached fields have
        /// their bits in MembersUpToDateType_1.
        /// </summary>
        [Flags]
        private enum MembersUpToDateType : int
        {
            /// <summary>
            /// Zero means nothing in this group is cached, and PrepareCalculation assigns it to
            /// force every property here to recompute.
            /// </summary>
            None = 0,
            _playerTerr_ScoresReinforce = 1 << 0,
            _player_ArmiesToAddReinforce_Real = 1 << 1,
            _player_ArmiesToAddReinforce_Estimate = 1 << 2,

            _playerCont_Scores = 1 << 4,

            _cont_CountPlayers_SAPAMI = 1 << 5,

            _player_ArmiesToAddCards_Estimate = 1 << 6,

            _player_ArmiesToAddContinents_Real = 1 << 7,
            _player_ArmiesToAddContinents_Estimate = 1 << 8,

            _player_SumArmiesToAdd_PlayerCont_Scores = 1 << 9,
            _cont_SumArmiesToAdd_PlayerCont_Scores = 1 << 10,

            _player_SumArmiesToAdd = 1 << 11,

            _player_Scores = 1 << 12,

            _terr_TurnCount_ConqueredForCard_OptimumCardsPot = 1 << 13,

            _terr_TurnCount_ConqueredForCard = 1 << 14,
            _terr_TurnCount_ConqueredForCont = 1 << 15,

            _playerCont_SortedOnScore = 1 << 16,
            _playerCont_SortOrder = 1 << 17,

            _terr_Net_ContSortOrder_OffenseDefense = 1 << 18,

            _player_ArmiesPresent_Estimate = 1 << 19,
            _player_ArmiesPresent_Real = 1 << 20,

            _terr_ScoresReinforceBoosted = 1 << 21,

            _playerCont_Scores_ContInfluence = 1 << 22,

            _player_SumArmiesToAdd_Perc = 1 << 23,
            _player_SumArmiesToAdd_PercBoosted = 1 << 24,

            _cont_BestPlayer = 1 << 26,
            _cont_BestPlayer_ContInfluence = 1 << 27,

            _playerCont_Armies_ContInfluence = 1 << 28,

            _player_ArmiesToAddCardsPot_Estimate = 1 << 29,

            _playerCont_CardsPot_Net = 1 << 30,
        }
        /// <summary>
        /// Starts at None, the default of an enum field, so the first read of any property in this
        /// group computes. A set bit means the matching field holds a result computed since the
        /// last reset.
        /// </summary>
        private MembersUpToDateType members_UpToDate;

        /// <summary>
        /// Second flag word, with the same meaning as MembersUpToDateType, for the cached fields
        /// not covered there; its bits run up to 1 &lt;&lt; 20.
        /// </summary>
        [Flags]
        private enum MembersUpToDateType_1 : int
        {
            None = 0,
            _playerCont_Scores_Adjusted = 1 << 0,

            _playerCont_CountTerr_Adjusted = 1 << 1,

            _playerCont_CardsPot_Net_Adjusted = 1 << 2,

            _playerCont_Scores_Perc = 1 << 3,

            _playerTerr_ScoresReinforce_Adjusted = 1 << 4,

            _player_SumArmiesToAdd_Corrected = 1 << 6,
            _player_SumArmiesToAdd_PercCorrected = 1 << 7,

            _terr_MinDistance_HostileTerr_Adjusted = 1 << 8,

            _player_ScoreReduction_Defeated = 1 << 9,

            _terr_Player_ConnectedTo_OccCont = 1 << 10,
            _player_ArmiesPresent_Real_ConnectedTo_OccCont = 1 << 11,

            _player_ArmiesToAddPlayerTurn_Real = 1 << 12,

            _player_CardsCount_Adjusted = 1 << 13,

            _player_ArmiesPresent_Real_ConnectedTo_OccCont_Adjusted = 1 << 14,

            _player_ReinforceMin = 1 << 15,

            _playerCont_CountOpponents_AllowScoreMutation = 1 << 16,

            _player_Modifier_ArmiesToAddCards = 1 << 17,
            _player_SumArmiesToAdd_D0 = 1 << 18,
            _player_SumArmiesToAdd_CorrectionFactor_D0 = 1 << 19,

            _player_CardsCount_D0_Left = 1 << 20
        }
        /// <summary>
        /// Cleared together with members_UpToDate in PrepareCalculation, so both groups are always
        /// invalidated at the same moment.
        /// </summary>
        private MembersUpToDateType_1 members_UpToDate_1;

        /// <summary>
        /// The state being scored, which stays null until InitAtStartCalculateBestMove stores one.
        /// PrepareCalculation reads ModificationCounter from it, so calling that method first
        /// throws a NullReferenceException.
        /// </summary>
        private GameStateVolatileBase _gameState;
        /// <summary>
        /// Snapshot of the stored state's InstanceCounter, taken when the state was stored and
        /// handed back to CheckGameStateChanged for comparison against a candidate state.
        /// </summary>
        private int _gameStateInstanceCounter;
        /// <summary>
        /// Snapshot of the stored state's HashCode, passed together with the instance counter into
        /// the same comparison.
        /// </summary>
        private uint _gameStateHashCode;
        /// <summary>
        /// Last ModificationCounter for which the caches were valid. The value int.MinValue acts as
        /// a sentinel for "no valid caches", so the next PrepareCalculation clears both flag words.
        /// The exception is a state whose own counter equals int.MinValue, in which case nothing is
        /// cleared.
        /// </summary>
        private int _modificationCounter;
        /// <summary>
        /// Set on every PrepareCalculation call and readable by subclasses. It plays no part in the
        /// cache check, so a change of score type alone clears no cached value.
        /// </summary>
        internal CalcScoreType calcScoreType;

        /// <summary>
        /// Each array field below holds the last result of its calc_ method and means something
        /// only while its bit is set. The properties hand out the stored array itself, not a copy,
        /// so a caller that writes into it changes what every later reader sees until the next
        /// recompute.
        /// </summary>
        private float[] _player_ArmiesToAddPlayerTurn_Real;
        private float[] _player_ArmiesPresent_Real;
        private float[] _player_ArmiesPresent_Real_ConnectedTo_OccCont;
        private float[] _player_ArmiesPresent_Real_ConnectedTo_OccCont_Adjusted;
        private float[] _player_ArmiesPresent_Estimate;
        private int[] _player_CardsCount_Adjusted;
        private int[] _player_CardsCount_D0_Left;
        private float[] _player_ArmiesToAddCards_Estimate;
        private float[] _player_Modifier_ArmiesToAddCards;
        private float[] _player_ArmiesToAddCardsPot_Estimate;
        private float[,] _playerCont_CardsPot_Net;
        private float[,] _playerCont_CardsPot_Net_Adjusted;
        private int[] _player_ReinforceMin;
        private float[,] _playerTerr_ScoresReinforce;
        private float[,] _playerTerr_ScoresReinforce_Adjusted;
        private int[,] _playerCont_CountTerr_Adjusted;
        private float[] _player_ArmiesToAddReinforce_Real;
        private float[] _player_ArmiesToAddReinforce_Estimate;
        private int[] _terr_TurnCount_ConqueredForCard_OptimumCardsPot;
        private int[] _terr_TurnCount_ConqueredForCard;
        private int[] _terr_TurnCount_ConqueredForCont;
        private int[] _terr_Net_ContSortOrder_OffenseDefense;
        private int[] _terr_MinDistance_HostileTerr_Adjusted;
        private int[] _terr_Player_ConnectedTo_OccCont;
        private int[] _cont_CountPlayers_SAPAMI;
        private float[] _cont_SumArmiesToAdd_PlayerCont_Scores;
        private int[] _cont_BestPlayer;
        private int[] _cont_BestPlayer_ContInfluence;
        private float[,] _playerCont_Scores;
        private float[,] _playerCont_Scores_Perc;
        private float[,] _playerCont_Scores_Adjusted;
        private float[,] _playerCont_Scores_ContInfluence;
        /// <summary>
        /// Jagged, unlike the other two-dimensional caches, so each inner array may have its own
        /// length.
        /// </summary>
        private int[][] _playerCont_SortedOnScore;
        private int[,] _playerCont_SortOrder;
        private float[,] _playerCont_Armies_ContInfluence;
        private int[,] _playerCont_CountOpponents_AllowScoreMutation;
        private float[] _player_ArmiesToAddContinents_Real;
        private float[] _player_ArmiesToAddContinents_Estimate;
        private float[] _player_SumArmiesToAdd_PlayerCont_Scores;
        private float[] _player_SumArmiesToAdd;
        private float[] _player_SumArmiesToAdd_D0;
        private float[] _player_SumArmiesToAdd_CorrectionFactor_D0;
        private float[] _player_SumArmiesToAdd_Perc;
        private float[] _player_SumArmiesToAdd_PercBoosted;
        private float[] _player_SumArmiesToAdd_Corrected;
        private float[] _player_SumArmiesToAdd_PercCorrected;
        private float[] _player_ScoreReduction_Defeated;
        private float[] _player_Scores;

        /// <summary>
        /// Subclass hooks, which within this class are called only from their own property; once
        /// one returns normally it is not called again until the next reset. A calc_ method that
        /// throws leaves its bit clear, so the next read retries, while one that returns null has
        /// null cached with the bit set. A calc_ method must not read its own property, because the
        /// bit is set only after it returns and the getter would call it again without end.
        /// </summary>
        internal abstract float[] calc_Player_ArmiesToAddPlayerTurn_Real();
        internal abstract float[] calc_Player_ArmiesPresent_Real();
        internal abstract float[] calc_Player_ArmiesPresent_Real_ConnectedTo_OccCont();
        internal abstract float[] calc_Player_ArmiesPresent_Real_ConnectedTo_OccCont_Adjusted();
        internal abstract float[] calc_Player_ArmiesPresent_Estimate();
        internal abstract int[] calc_Player_ReinforceMin();
        internal abstract float[,] calc_PlayerTerr_ScoresReinforce();
        internal abstract float[,] calc_PlayerTerr_ScoresReinforce_Adjusted();
        internal abstract int[,] calc_PlayerCont_CountTerr_Adjusted();
        internal abstract float[] calc_Player_ArmiesToAddReinforce_Real();
        internal abstract float[] calc_Player_ArmiesToAddReinforce_Estimate();
        internal abstract int[] calc_Terr_TurnCount_ConqueredForCard_OptimumCardsPot();
        internal abstract int[] calc_Terr_TurnCount_ConqueredForCard();
        internal abstract int[] calc_Terr_TurnCount_ConqueredForCont();
        internal abstract int[] calc_Terr_Net_ContSortOrder_OffenseDefense();
        internal abstract int[] calc_Terr_MinDistance_HostileTerr_Adjusted();
        internal abstract int[] calc_Terr_Player_ConnectedTo_OccCont();
        internal abstract float[,] calc_PlayerCont_Scores();
        internal abstract float[,] calc_PlayerCont_Scores_Perc();
        internal abstract float[,] calc_PlayerCont_Scores_Adjusted();
        internal abstract float[,] calc_PlayerCont_Scores_ContInfluence();
        internal abstract int[][] calc_PlayerCont_SortedOnScore();
        internal abstract int[,] calc_PlayerCont_SortOrder();
        internal abstract float[,] calc_PlayerCont_Armies_ContInfluence();
        internal abstract int[,] calc_PlayerCont_CountOpponents_AllowScoreMutation();
        internal abstract int[] calc_Cont_CountPlayers_SAPAMI();
        internal abstract int[] calc_Player_CardsCount_Adjusted();
        internal abstract int[] calc_Player_CardsCount_D0_Left();
        internal abstract float[] calc_Player_ArmiesToAddCards_Estimate();
        internal abstract float[] calc_Player_Modifier_ArmiesToAddCards();
        internal abstract float[] calc_Player_ArmiesToAddCardsPot_Estimate();
        internal abstract float[,] calc_PlayerCont_CardsPot_Net();
        internal abstract float[,] calc_PlayerCont_CardsPot_Net_Adjusted();
        internal abstract float[] calc_Player_ArmiesToAddContinents_Real();
        internal abstract float[] calc_Player_ArmiesToAddContinents_Estimate();
        internal abstract float[] calc_Player_SumArmiesToAdd_PlayerCont_Scores();
        internal abstract float[] calc_Cont_SumArmiesToAdd_PlayerCont_Scores();
        internal abstract int[] calc_Cont_BestPlayer();
        internal abstract int[] calc_Cont_BestPlayer_ContInfluence();
        internal abstract float[] calc_Player_SumArmiesToAdd();
        internal abstract float[] calc_Player_SumArmiesToAdd_D0();
        internal abstract float[] calc_Player_SumArmiesToAdd_CorrectionFactor_D0();
        internal abstract float[] calc_Player_SumArmiesToAdd_Perc();
        internal abstract float[] calc_Player_SumArmiesToAdd_PercBoosted();
        internal abstract float[] calc_Player_SumArmiesToAdd_Corrected();
        internal abstract float[] calc_Player_SumArmiesToAdd_PercCorrected();
        internal abstract float[] calc_Player_ScoreReduction_Defeated();
        internal abstract float[] calc_Player_Scores();

        /// <summary>
        /// Starts the counter at the sentinel so that the first PrepareCalculation after a state is
        /// stored clears both flag words; _gameState is still null at this point.
        /// </summary>
        internal GameStateScore_Dynamic()
        {
            _modificationCounter = int.MinValue;
        }

        /// <summary>
        /// Every property follows the same check, compute and mark pattern. Here the bit is 1
        /// &lt;&lt; 12 = 4096 in the second word. With members_UpToDate_1 at 0, the test 0 &amp;
        /// 4096 gives 0, which differs from 4096, so the calc_ method runs and the OR sets 4096. On
        /// the next read 4096 &amp; 4096 = 4096, so the stored array is returned without another
        /// call.
        /// </summary>
        internal float[] Player_ArmiesToAddPlayerTurn_Real
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_ArmiesToAddPlayerTurn_Real) != MembersUpToDateType_1._player_ArmiesToAddPlayerTurn_Real)
                {
                    _player_ArmiesToAddPlayerTurn_Real = calc_Player_ArmiesToAddPlayerTurn_Real();
                    // Runs only after the assignment succeeds, and the OR keeps the bits already
                    // set for other properties.
                    members_UpToDate_1 |= MembersUpToDateType_1._player_ArmiesToAddPlayerTurn_Real;
                }
                return _player_ArmiesToAddPlayerTurn_Real;
            }
        }

        /// <summary>
        /// Bit 1 &lt;&lt; 20 = 1048576 of the first word; PrepareCalculation is the only place that
        /// clears it.
        /// </summary>
        internal float[] Player_ArmiesPresent_Real
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_ArmiesPresent_Real) != MembersUpToDateType._player_ArmiesPresent_Real)
                {
                    _player_ArmiesPresent_Real = calc_Player_ArmiesPresent_Real();
                    members_UpToDate |= MembersUpToDateType._player_ArmiesPresent_Real;
                }
                return _player_ArmiesPresent_Real;
            }
        }

        /// <summary>
        /// Bit 2048 (1 &lt;&lt; 11) of the second word. After a reset it is computed on its own
        /// first read, independently of Player_ArmiesPresent_Real, which has a separate bit.
        /// </summary>
        internal float[] Player_ArmiesPresent_Real_ConnectedTo_OccCont
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_ArmiesPresent_Real_ConnectedTo_OccCont) != MembersUpToDateType_1._player_ArmiesPresent_Real_ConnectedTo_OccCont)
                {
                    _player_ArmiesPresent_Real_ConnectedTo_OccCont = calc_Player_ArmiesPresent_Real_ConnectedTo_OccCont();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_ArmiesPresent_Real_ConnectedTo_OccCont;
                }
                return _player_ArmiesPresent_Real_ConnectedTo_OccCont;
            }
        }

        /// <summary>
        /// Bit 16384 (1 &lt;&lt; 14) of the second word. Because the _Adjusted value has its own
        /// bit, reading it computes the unadjusted array only if its calc_ method reads that
        /// property.
        /// </summary>
        internal float[] Player_ArmiesPresent_Real_ConnectedTo_OccCont_Adjusted
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_ArmiesPresent_Real_ConnectedTo_OccCont_Adjusted) != MembersUpToDateType_1._player_ArmiesPresent_Real_ConnectedTo_OccCont_Adjusted)
                {
                    _player_ArmiesPresent_Real_ConnectedTo_OccCont_Adjusted = calc_Player_ArmiesPresent_Real_ConnectedTo_OccCont_Adjusted();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_ArmiesPresent_Real_ConnectedTo_OccCont_Adjusted;
                }
                return _player_ArmiesPresent_Real_ConnectedTo_OccCont_Adjusted;
            }
        }

        /// <summary>
        /// Bit 524288 (1 &lt;&lt; 19) of the first word, one position below the bit of the Real
        /// counterpart at 1 &lt;&lt; 20.
        /// </summary>
        internal float[] Player_ArmiesPresent_Estimate
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_ArmiesPresent_Estimate) != MembersUpToDateType._player_ArmiesPresent_Estimate)
                {
                    _player_ArmiesPresent_Estimate = calc_Player_ArmiesPresent_Estimate();
                    members_UpToDate |= MembersUpToDateType._player_ArmiesPresent_Estimate;
                }
                return _player_ArmiesPresent_Estimate;
            }
        }

        /// <summary>
        /// Bit 32768 (1 &lt;&lt; 15) of the second word. Like every other property, it returns
        /// whatever reference calc_Player_ReinforceMin produced, null included.
        /// </summary>
        internal int[] Player_ReinforceMin
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_ReinforceMin) != MembersUpToDateType_1._player_ReinforceMin)
                {
                    _player_ReinforceMin = calc_Player_ReinforceMin();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_ReinforceMin;
                }
                return _player_ReinforceMin;
            }
        }

        /// <summary>
        /// Bit 1 (1 &lt;&lt; 0) of the first word, the lowest flag, so its test reduces to
        /// members_UpToDate &amp; 1.
        /// </summary>
        internal float[,] PlayerTerr_ScoresReinforce
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._playerTerr_ScoresReinforce) != MembersUpToDateType._playerTerr_ScoresReinforce)
                {
                    _playerTerr_ScoresReinforce = calc_PlayerTerr_ScoresReinforce();
                    members_UpToDate |= MembersUpToDateType._playerTerr_ScoresReinforce;
                }
                return _playerTerr_ScoresReinforce;
            }
        }

        /// <summary>
        /// Bit 16 (1 &lt;&lt; 4) of the second word, tested against members_UpToDate_1 rather than
        /// members_UpToDate. The test and the OR must name the same word and bit, or the getter
        /// would recompute on every read.
        /// </summary>
        internal float[,] PlayerTerr_ScoresReinforce_Adjusted
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._playerTerr_ScoresReinforce_Adjusted) != MembersUpToDateType_1._playerTerr_ScoresReinforce_Adjusted)
                {
                    _playerTerr_ScoresReinforce_Adjusted = calc_PlayerTerr_ScoresReinforce_Adjusted();
                    members_UpToDate_1 |= MembersUpToDateType_1._playerTerr_ScoresReinforce_Adjusted;
                }
                return _playerTerr_ScoresReinforce_Adjusted;
            }
        }

        /// <summary>
        /// Bit 2 (1 &lt;&lt; 1) of the second word; the cached value is a rectangular int array.
        /// </summary>
        internal int[,] PlayerCont_CountTerr_Adjusted
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._playerCont_CountTerr_Adjusted) != MembersUpToDateType_1._playerCont_CountTerr_Adjusted)
                {
                    _playerCont_CountTerr_Adjusted = calc_PlayerCont_CountTerr_Adjusted();
                    members_UpToDate_1 |= MembersUpToDateType_1._playerCont_CountTerr_Adjusted;
                }
                return _playerCont_CountTerr_Adjusted;
            }
        }

        /// <summary>
        /// Bit 2 (1 &lt;&lt; 1) of the first word, the same number as the bit of
        /// PlayerCont_CountTerr_Adjusted; they do not collide because the two live in different
        /// flag words.
        /// </summary>
        internal float[] Player_ArmiesToAddReinforce_Real
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_ArmiesToAddReinforce_Real) != MembersUpToDateType._player_ArmiesToAddReinforce_Real)
                {
                    _player_ArmiesToAddReinforce_Real = calc_Player_ArmiesToAddReinforce_Real();
                    members_UpToDate |= MembersUpToDateType._player_ArmiesToAddReinforce_Real;
                }
                return _player_ArmiesToAddReinforce_Real;
            }
        }

        /// <summary>
        /// Bit 4 (1 &lt;&lt; 2) of the first word, next to the bit of the Real variant, so the two
        /// cache independently.
        /// </summary>
        internal float[] Player_ArmiesToAddReinforce_Estimate
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_ArmiesToAddReinforce_Estimate) != MembersUpToDateType._player_ArmiesToAddReinforce_Estimate)
                {
                    _player_ArmiesToAddReinforce_Estimate = calc_Player_ArmiesToAddReinforce_Estimate();
                    members_UpToDate |= MembersUpToDateType._player_ArmiesToAddReinforce_Estimate;
                }
                return _player_ArmiesToAddReinforce_Estimate;
            }
        }

        /// <summary>
        /// Bit 8192 (1 &lt;&lt; 13) of the first word; the cached value is one int per entry.
        /// </summary>
        internal int[] Terr_TurnCount_ConqueredForCard_OptimumCardsPot
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._terr_TurnCount_ConqueredForCard_OptimumCardsPot) != MembersUpToDateType._terr_TurnCount_ConqueredForCard_OptimumCardsPot)
                {
                    _terr_TurnCount_ConqueredForCard_OptimumCardsPot = calc_Terr_TurnCount_ConqueredForCard_OptimumCardsPot();
                    members_UpToDate |= MembersUpToDateType._terr_TurnCount_ConqueredForCard_OptimumCardsPot;
                }
                return _terr_TurnCount_ConqueredForCard_OptimumCardsPot;
            }
        }

        /// <summary>
        /// Bit 16384 (1 &lt;&lt; 14) of the first word, kept apart from the OptimumCardsPot variant
        /// at 1 &lt;&lt; 13.
        /// </summary>
        internal int[] Terr_TurnCount_ConqueredForCard
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._terr_TurnCount_ConqueredForCard) != MembersUpToDateType._terr_TurnCount_ConqueredForCard)
                {
                    _terr_TurnCount_ConqueredForCard = calc_Terr_TurnCount_ConqueredForCard();
                    members_UpToDate |= MembersUpToDateType._terr_TurnCount_ConqueredForCard;
                }
                return _terr_TurnCount_ConqueredForCard;
            }
        }

        /// <summary>
        /// Bit 32768 (1 &lt;&lt; 15) of the first word.
        /// </summary>
        internal int[] Terr_TurnCount_ConqueredForCont
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._terr_TurnCount_ConqueredForCont) != MembersUpToDateType._terr_TurnCount_ConqueredForCont)
                {
                    _terr_TurnCount_ConqueredForCont = calc_Terr_TurnCount_ConqueredForCont();
                    members_UpToDate |= MembersUpToDateType._terr_TurnCount_ConqueredForCont;
                }
                return _terr_TurnCount_ConqueredForCont;
            }
        }

        /// <summary>
        /// Bit 262144 (1 &lt;&lt; 18) of the first word.
        /// </summary>
        internal int[] Terr_Net_ContSortOrder_OffenseDefense
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._terr_Net_ContSortOrder_OffenseDefense) != MembersUpToDateType._terr_Net_ContSortOrder_OffenseDefense)
                {
                    _terr_Net_ContSortOrder_OffenseDefense = calc_Terr_Net_ContSortOrder_OffenseDefense();
                    members_UpToDate |= MembersUpToDateType._terr_Net_ContSortOrder_OffenseDefense;
                }
                return _terr_Net_ContSortOrder_OffenseDefense;
            }
        }

        /// <summary>
        /// Bit 256 (1 &lt;&lt; 8) of the second word.
        /// </summary>
        internal int[] Terr_MinDistance_HostileTerr_Adjusted
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._terr_MinDistance_HostileTerr_Adjusted) != MembersUpToDateType_1._terr_MinDistance_HostileTerr_Adjusted)
                {
                    _terr_MinDistance_HostileTerr_Adjusted = calc_Terr_MinDistance_HostileTerr_Adjusted();
                    members_UpToDate_1 |= MembersUpToDateType_1._terr_MinDistance_HostileTerr_Adjusted;
                }
                return _terr_MinDistance_HostileTerr_Adjusted;
            }
        }

        /// <summary>
        /// Bit 1024 (1 &lt;&lt; 10) of the second word.
        /// </summary>
        internal int[] Terr_Player_ConnectedTo_OccCont
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._terr_Player_ConnectedTo_OccCont) != MembersUpToDateType_1._terr_Player_ConnectedTo_OccCont)
                {
                    _terr_Player_ConnectedTo_OccCont = calc_Terr_Player_ConnectedTo_OccCont();
                    members_UpToDate_1 |= MembersUpToDateType_1._terr_Player_ConnectedTo_OccCont;
                }
                return _terr_Player_ConnectedTo_OccCont;
            }
        }

        /// <summary>
        /// Bit 16 (1 &lt;&lt; 4) of the first word. The Perc, Adjusted and ContInfluence variants
        /// below each cache under their own bit.
        /// </summary>
        internal float[,] PlayerCont_Scores
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._playerCont_Scores) != MembersUpToDateType._playerCont_Scores)
                {
                    _playerCont_Scores = calc_PlayerCont_Scores();
                    members_UpToDate |= MembersUpToDateType._playerCont_Scores;
                }
                return _playerCont_Scores;
            }
        }

        /// <summary>
        /// Bit 8 (1 &lt;&lt; 3) of the second word.
        /// </summary>
        internal float[,] PlayerCont_Scores_Perc
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._playerCont_Scores_Perc) != MembersUpToDateType_1._playerCont_Scores_Perc)
                {
                    _playerCont_Scores_Perc = calc_PlayerCont_Scores_Perc();
                    members_UpToDate_1 |= MembersUpToDateType_1._playerCont_Scores_Perc;
                }
                return _playerCont_Scores_Perc;
            }
        }

        /// <summary>
        /// Bit 1 (1 &lt;&lt; 0) of the second word, its lowest flag.
        /// </summary>
        internal float[,] PlayerCont_Scores_Adjusted
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._playerCont_Scores_Adjusted) != MembersUpToDateType_1._playerCont_Scores_Adjusted)
                {
                    _playerCont_Scores_Adjusted = calc_PlayerCont_Scores_Adjusted();
                    members_UpToDate_1 |= MembersUpToDateType_1._playerCont_Scores_Adjusted;
                }
                return _playerCont_Scores_Adjusted;
            }
        }

        /// <summary>
        /// Bit 4194304 (1 &lt;&lt; 22) of the first word.
        /// </summary>
        internal float[,] PlayerCont_Scores_ContInfluence
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._playerCont_Scores_ContInfluence) != MembersUpToDateType._playerCont_Scores_ContInfluence)
                {
                    _playerCont_Scores_ContInfluence = calc_PlayerCont_Scores_ContInfluence();
                    members_UpToDate |= MembersUpToDateType._playerCont_Scores_ContInfluence;
                }
                return _playerCont_Scores_ContInfluence;
            }
        }

        /// <summary>
        /// Bit 65536 (1 &lt;&lt; 16) of the first word. The whole jagged array is cached as one
        /// unit, and the inner arrays are not tracked separately.
        /// </summary>
        internal int[][] PlayerCont_SortedOnScore
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._playerCont_SortedOnScore) != MembersUpToDateType._playerCont_SortedOnScore)
                {
                    _playerCont_SortedOnScore = calc_PlayerCont_SortedOnScore();
                    members_UpToDate |= MembersUpToDateType._playerCont_SortedOnScore;
                }
                return _playerCont_SortedOnScore;
            }
        }

        /// <summary>
        /// Bit 131072 (1 &lt;&lt; 17) of the first word, separate from PlayerCont_SortedOnScore, so
        /// each is produced by its own calc_ method.
        /// </summary>
        internal int[,] PlayerCont_SortOrder
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._playerCont_SortOrder) != MembersUpToDateType._playerCont_SortOrder)
                {
                    _playerCont_SortOrder = calc_PlayerCont_SortOrder();
                    members_UpToDate |= MembersUpToDateType._playerCont_SortOrder;
                }
                return _playerCont_SortOrder;
            }
        }

        /// <summary>
        /// Bit 268435456 (1 &lt;&lt; 28) of the first word.
        /// </summary>
        internal float[,] PlayerCont_Armies_ContInfluence
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._playerCont_Armies_ContInfluence) != MembersUpToDateType._playerCont_Armies_ContInfluence)
                {
                    _playerCont_Armies_ContInfluence = calc_PlayerCont_Armies_ContInfluence();
                    members_UpToDate |= MembersUpToDateType._playerCont_Armies_ContInfluence;
                }
                return _playerCont_Armies_ContInfluence;
            }
        }

        /// <summary>
        /// Bit 65536 (1 &lt;&lt; 16) of the second word; the cached value is a rectangular int
        /// array.
        /// </summary>
        internal int[,] PlayerCont_CountOpponents_AllowScoreMutation
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._playerCont_CountOpponents_AllowScoreMutation) != MembersUpToDateType_1._playerCont_CountOpponents_AllowScoreMutation)
                {
                    _playerCont_CountOpponents_AllowScoreMutation = calc_PlayerCont_CountOpponents_AllowScoreMutation();
                    members_UpToDate_1 |= MembersUpToDateType_1._playerCont_CountOpponents_AllowScoreMutation;
                }
                return _playerCont_CountOpponents_AllowScoreMutation;
            }
        }

        /// <summary>
        /// Bit 32 (1 &lt;&lt; 5) of the first word.
        /// </summary>
        internal int[] Cont_CountPlayers_SAPAMI
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._cont_CountPlayers_SAPAMI) != MembersUpToDateType._cont_CountPlayers_SAPAMI)
                {
                    _cont_CountPlayers_SAPAMI = calc_Cont_CountPlayers_SAPAMI();
                    members_UpToDate |= MembersUpToDateType._cont_CountPlayers_SAPAMI;
                }
                return _cont_CountPlayers_SAPAMI;
            }
        }

        /// <summary>
        /// Bit 8192 (1 &lt;&lt; 13) of the second word.
        /// </summary>
        internal int[] Player_CardsCount_Adjusted
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_CardsCount_Adjusted) != MembersUpToDateType_1._player_CardsCount_Adjusted)
                {
                    _player_CardsCount_Adjusted = calc_Player_CardsCount_Adjusted();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_CardsCount_Adjusted;
                }
                return _player_CardsCount_Adjusted;
            }
        }

        /// <summary>
        /// Bit 1048576 (1 &lt;&lt; 20) of the second word, the highest bit used there.
        /// </summary>
        internal int[] Player_CardsCount_D0_Left
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_CardsCount_D0_Left) != MembersUpToDateType_1._player_CardsCount_D0_Left)
                {
                    _player_CardsCount_D0_Left = calc_Player_CardsCount_D0_Left();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_CardsCount_D0_Left;
                }
                return _player_CardsCount_D0_Left;
            }
        }

        /// <summary>
        /// Bit 64 (1 &lt;&lt; 6) of the first word.
        /// </summary>
        internal float[] Player_ArmiesToAddCards_Estimate
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_ArmiesToAddCards_Estimate) != MembersUpToDateType._player_ArmiesToAddCards_Estimate)
                {
                    _player_ArmiesToAddCards_Estimate = calc_Player_ArmiesToAddCards_Estimate();
                    members_UpToDate |= MembersUpToDateType._player_ArmiesToAddCards_Estimate;
                }
                return _player_ArmiesToAddCards_Estimate;
            }
        }

        /// <summary>
        /// Bit 131072 (1 &lt;&lt; 17) of the second word.
        /// </summary>
        internal float[] Player_Modifier_ArmiesToAddCards
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_Modifier_ArmiesToAddCards) != MembersUpToDateType_1._player_Modifier_ArmiesToAddCards)
                {
                    _player_Modifier_ArmiesToAddCards = calc_Player_Modifier_ArmiesToAddCards();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_Modifier_ArmiesToAddCards;
                }
                return _player_Modifier_ArmiesToAddCards;
            }
        }

        /// <summary>
        /// Bit 536870912 (1 &lt;&lt; 29) of the first word.
        /// </summary>
        internal float[] Player_ArmiesToAddCardsPot_Estimate
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_ArmiesToAddCardsPot_Estimate) != MembersUpToDateType._player_ArmiesToAddCardsPot_Estimate)
                {
                    _player_ArmiesToAddCardsPot_Estimate = calc_Player_ArmiesToAddCardsPot_Estimate();
                    members_UpToDate |= MembersUpToDateType._player_ArmiesToAddCardsPot_Estimate;
                }
                return _player_ArmiesToAddCardsPot_Estimate;
            }
        }

        /// <summary>
        /// Bit 1073741824 (1 &lt;&lt; 30) of the first word, the highest bit used there. The next
        /// shift, 1 &lt;&lt; 31, would be int.MinValue.
        /// </summary>
        internal float[,] PlayerCont_CardsPot_Net
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._playerCont_CardsPot_Net) != MembersUpToDateType._playerCont_CardsPot_Net)
                {
                    _playerCont_CardsPot_Net = calc_PlayerCont_CardsPot_Net();
                    members_UpToDate |= MembersUpToDateType._playerCont_CardsPot_Net;
                }
                return _playerCont_CardsPot_Net;
            }
        }

        /// <summary>
        /// Bit 4 (1 &lt;&lt; 2) of the second word, separate from the unadjusted
        /// PlayerCont_CardsPot_Net in the first word.
        /// </summary>
        internal float[,] PlayerCont_CardsPot_Net_Adjusted
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._playerCont_CardsPot_Net_Adjusted) != MembersUpToDateType_1._playerCont_CardsPot_Net_Adjusted)
                {
                    _playerCont_CardsPot_Net_Adjusted = calc_PlayerCont_CardsPot_Net_Adjusted();
                    members_UpToDate_1 |= MembersUpToDateType_1._playerCont_CardsPot_Net_Adjusted;
                }
                return _playerCont_CardsPot_Net_Adjusted;
            }
        }

        /// <summary>
        /// Bit 128 (1 &lt;&lt; 7) of the first word.
        /// </summary>
        internal float[] Player_ArmiesToAddContinents_Real
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_ArmiesToAddContinents_Real) != MembersUpToDateType._player_ArmiesToAddContinents_Real)
                {
                    _player_ArmiesToAddContinents_Real = calc_Player_ArmiesToAddContinents_Real();
                    members_UpToDate |= MembersUpToDateType._player_ArmiesToAddContinents_Real;
                }
                return _player_ArmiesToAddContinents_Real;
            }
        }

        /// <summary>
        /// Bit 256 (1 &lt;&lt; 8) of the first word.
        /// </summary>
        internal float[] Player_ArmiesToAddContinents_Estimate
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_ArmiesToAddContinents_Estimate) != MembersUpToDateType._player_ArmiesToAddContinents_Estimate)
                {
                    _player_ArmiesToAddContinents_Estimate = calc_Player_ArmiesToAddContinents_Estimate();
                    members_UpToDate |= MembersUpToDateType._player_ArmiesToAddContinents_Estimate;
                }
                return _player_ArmiesToAddContinents_Estimate;
            }
        }

        /// <summary>
        /// Bit 512 (1 &lt;&lt; 9) of the first word.
        /// </summary>
        internal float[] Player_SumArmiesToAdd_PlayerCont_Scores
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_SumArmiesToAdd_PlayerCont_Scores) != MembersUpToDateType._player_SumArmiesToAdd_PlayerCont_Scores)
                {
                    _player_SumArmiesToAdd_PlayerCont_Scores = calc_Player_SumArmiesToAdd_PlayerCont_Scores();
                    members_UpToDate |= MembersUpToDateType._player_SumArmiesToAdd_PlayerCont_Scores;
                }
                return _player_SumArmiesToAdd_PlayerCont_Scores;
            }
        }

        /// <summary>
        /// Bit 1024 (1 &lt;&lt; 10) of the first word, next to the per-player sum above, yet
        /// computed by its own calc_ method.
        /// </summary>
        internal float[] Cont_SumArmiesToAdd_PlayerCont_Scores
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._cont_SumArmiesToAdd_PlayerCont_Scores) != MembersUpToDateType._cont_SumArmiesToAdd_PlayerCont_Scores)
                {
                    _cont_SumArmiesToAdd_PlayerCont_Scores = calc_Cont_SumArmiesToAdd_PlayerCont_Scores();
                    members_UpToDate |= MembersUpToDateType._cont_SumArmiesToAdd_PlayerCont_Scores;
                }
                return _cont_SumArmiesToAdd_PlayerCont_Scores;
            }
        }

        /// <summary>
        /// Bit 67108864 (1 &lt;&lt; 26) of the first word; the cached value is one int per entry.
        /// </summary>
        internal int[] Cont_BestPlayer
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._cont_BestPlayer) != MembersUpToDateType._cont_BestPlayer)
                {
                    _cont_BestPlayer = calc_Cont_BestPlayer();
                    members_UpToDate |= MembersUpToDateType._cont_BestPlayer;
                }
                return _cont_BestPlayer;
            }
        }

        /// <summary>
        /// Bit 134217728 (1 &lt;&lt; 27) of the first word.
        /// </summary>
        internal int[] Cont_BestPlayer_ContInfluence
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._cont_BestPlayer_ContInfluence) != MembersUpToDateType._cont_BestPlayer_ContInfluence)
                {
                    _cont_BestPlayer_ContInfluence = calc_Cont_BestPlayer_ContInfluence();
                    members_UpToDate |= MembersUpToDateType._cont_BestPlayer_ContInfluence;
                }
                return _cont_BestPlayer_ContInfluence;
            }
        }

        /// <summary>
        /// Bit 2048 (1 &lt;&lt; 11) of the first word. The D0, Perc, Corrected and related sums
        /// below each have their own bit and calc_ method.
        /// </summary>
        internal float[] Player_SumArmiesToAdd
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_SumArmiesToAdd) != MembersUpToDateType._player_SumArmiesToAdd)
                {
                    _player_SumArmiesToAdd = calc_Player_SumArmiesToAdd();
                    members_UpToDate |= MembersUpToDateType._player_SumArmiesToAdd;
                }
                return _player_SumArmiesToAdd;
            }
        }

        /// <summary>
        /// Bit 262144 (1 &lt;&lt; 18) of the second word.
        /// </summary>
        internal float[] Player_SumArmiesToAdd_D0
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_SumArmiesToAdd_D0) != MembersUpToDateType_1._player_SumArmiesToAdd_D0)
                {
                    _player_SumArmiesToAdd_D0 = calc_Player_SumArmiesToAdd_D0();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_SumArmiesToAdd_D0;
                }
                return _player_SumArmiesToAdd_D0;
            }
        }

        /// <summary>
        /// Bit 524288 (1 &lt;&lt; 19) of the second word.
        /// </summary>
        internal float[] Player_SumArmiesToAdd_CorrectionFactor_D0
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_SumArmiesToAdd_CorrectionFactor_D0) != MembersUpToDateType_1._player_SumArmiesToAdd_CorrectionFactor_D0)
                {
                    _player_SumArmiesToAdd_CorrectionFactor_D0 = calc_Player_SumArmiesToAdd_CorrectionFactor_D0();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_SumArmiesToAdd_CorrectionFactor_D0;
                }
                return _player_SumArmiesToAdd_CorrectionFactor_D0;
            }
        }

        /// <summary>
        /// Bit 8388608 (1 &lt;&lt; 23) of the first word.
        /// </summary>
        internal float[] Player_SumArmiesToAdd_Perc
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_SumArmiesToAdd_Perc) != MembersUpToDateType._player_SumArmiesToAdd_Perc)
                {
                    _player_SumArmiesToAdd_Perc = calc_Player_SumArmiesToAdd_Perc();
                    members_UpToDate |= MembersUpToDateType._player_SumArmiesToAdd_Perc;
                }
                return _player_SumArmiesToAdd_Perc;
            }
        }

        /// <summary>
        /// Bit 16777216 (1 &lt;&lt; 24) of the first word.
        /// </summary>
        internal float[] Player_SumArmiesToAdd_PercBoosted
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_SumArmiesToAdd_PercBoosted) != MembersUpToDateType._player_SumArmiesToAdd_PercBoosted)
                {
                    _player_SumArmiesToAdd_PercBoosted = calc_Player_SumArmiesToAdd_PercBoosted();
                    members_UpToDate |= MembersUpToDateType._player_SumArmiesToAdd_PercBoosted;
                }
                return _player_SumArmiesToAdd_PercBoosted;
            }
        }

        /// <summary>
        /// Bit 64 (1 &lt;&lt; 6) of the second word.
        /// </summary>
        internal float[] Player_SumArmiesToAdd_Corrected
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_SumArmiesToAdd_Corrected) != MembersUpToDateType_1._player_SumArmiesToAdd_Corrected)
                {
                    _player_SumArmiesToAdd_Corrected = calc_Player_SumArmiesToAdd_Corrected();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_SumArmiesToAdd_Corrected;
                }
                return _player_SumArmiesToAdd_Corrected;
            }
        }

        /// <summary>
        /// Bit 128 (1 &lt;&lt; 7) of the second word.
        /// </summary>
        internal float[] Player_SumArmiesToAdd_PercCorrected
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_SumArmiesToAdd_PercCorrected) != MembersUpToDateType_1._player_SumArmiesToAdd_PercCorrected)
                {
                    _player_SumArmiesToAdd_PercCorrected = calc_Player_SumArmiesToAdd_PercCorrected();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_SumArmiesToAdd_PercCorrected;
                }
                return _player_SumArmiesToAdd_PercCorrected;
            }
        }

        /// <summary>
        /// Bit 512 (1 &lt;&lt; 9) of the second word.
        /// </summary>
        internal float[] Player_ScoreReduction_Defeated
        {
            get
            {
                if ((members_UpToDate_1 & MembersUpToDateType_1._player_ScoreReduction_Defeated) != MembersUpToDateType_1._player_ScoreReduction_Defeated)
                {
                    _player_ScoreReduction_Defeated = calc_Player_ScoreReduction_Defeated();
                    members_UpToDate_1 |= MembersUpToDateType_1._player_ScoreReduction_Defeated;
                }
                return _player_ScoreReduction_Defeated;
            }
        }

        /// <summary>
        /// Bit 4096 (1 &lt;&lt; 12) of the first word, the same number as the bit of
        /// Player_ArmiesToAddPlayerTurn_Real in the other word. Reading it runs calc_Player_Scores
        /// at most once per reset, and any other cached values that method reads are computed
        /// through their own properties.
        /// </summary>
        internal float[] Player_Scores
        {
            get
            {
                if ((members_UpToDate & MembersUpToDateType._player_Scores) != MembersUpToDateType._player_Scores)
                {
                    _player_Scores = calc_Player_Scores();
                    members_UpToDate |= MembersUpToDateType._player_Scores;
                }
                return _player_Scores;
            }
        }

        /// <summary>
        /// Binds the calculator to a game state. CheckGameStateChanged compares the stored
        /// reference and its hash and instance snapshots with the candidate, and its stateChanged
        /// result decides whether anything is replaced. When the state is unchanged, nothing here
        /// is touched and all caches stay as they were. Because the method is virtual, an override
        /// that skips this base call leaves _gameState and the snapshots unchanged.
        /// </summary>
        internal virtual void InitAtStartCalculateBestMove(GameStateVolatileBase gameState)
        {
            bool hashChanged = false;
            bool stateChanged = false;
            // On the first call, the previous state passed here is null and both snapshots are
            // zero.
            GameStateTools.Instance.CheckGameStateChanged(_gameState, _gameStateHashCode, _gameStateInstanceCounter, gameState, out hashChanged, out stateChanged);
            if (stateChanged)
            {
                // The reference and both snapshots are replaced together so that the next
                // comparison is made against this state.
                _gameState = gameState;
                _gameStateHashCode = _gameState.HashCode;
                _gameStateInstanceCounter = _gameState.InstanceCounter;
                // Resets the counter to the sentinel instead of clearing flags here. The new state
                // might carry the same ModificationCounter as the old one, and this reset makes
                // the next PrepareCalculation clear both flag words anyway.
                _modificationCounter = int.MinValue;
            }
        }

        /// <summary>
        /// Must run after InitAtStartCalculateBestMove and before properties are read for a
        /// calculation. Example: the stored counter is 5 and the state now reports 6, so the
        /// counter becomes 6 and both words go to None. A second call while the state still reports
        /// 6 clears nothing, and the earlier arrays are reused.
        /// </summary>
        internal virtual void PrepareCalculation(CalcScoreType scoreType)
        {
            // Recorded on each call, before and independently of the invalidation check.
            calcScoreType = scoreType;
            if (_modificationCounter != _gameState.ModificationCounter)
            {
                // Stored first, so that later calls seeing the same counter skip the clear.
                _modificationCounter = _gameState.ModificationCounter;
                // Only the flags are reset. The old arrays stay referenced in their fields until
                // each property's next read replaces them.
                members_UpToDate = MembersUpToDateType.None;
                members_UpToDate_1 = MembersUpToDateType_1.None;
            }
        }
    }
}

/*
 * Builds the AI engines and runs one best-move search over a tree of candidate moves. The static
 * presets fill Config objects, share one set of single-player calculators between an influence
 * analyzer and a cooperation analyzer, and wrap them in a TurnPlanner.Engine. CalculateBestMove
 * takes a node list from a cache, stores the game state and time budget, and runs the subclass
 * search through CalculateBestMove_Implementation. It then reads the root's best move and rewrites
 * card hand-ins and special attacks into concrete moves. The search polls BudgetTimeIsCompleted,
 * and StopCalculateBestMove can end it early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;
using YCalculator = Belmebex.GlobalUtil.YCalculator;
using Belmebex.Game;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers;


namespace Belmebex.AI_Shared.Engines
{
	/// <summary>
	/// Abstract search engine. Each instance keeps per-search state (game state, timers, root list,
	/// stop flag) and reusable parameter and card buffers, so one instance runs one search at a
	/// time.
	/// </summary>
	public abstract class Base
	{
		#region --- Members ---

		/// <summary>
		/// Player capacity passed to TerritoryAttackCost and used as the upper x value of
		/// updatePlayerCorrectionPercFactorCalc; other curves use UtilConstants.PlayersCountMax
		/// instead.
		/// </summary>
		private readonly static int PlayersCountMax = 12;

		/// <summary>
		/// Controller that receives the game state and processor timer at the start of every
		/// search.
		/// </summary>
		internal EngineControl.Controller engineControl;
		/// <summary>
		/// Scratch parameter buffer cleared and refilled by each move builder below, so those
		/// builders share it within one instance.
		/// </summary>
		private FastArrayList_Int32_NoBitIndex moveParameters;
        /// <summary>
        /// Scratch card set filled by CalculateBestMove_DrawCards; cleared at the start of every
        /// call.
        /// </summary>
        private CardCollection cards;
		/// <summary>
		/// Set by InitAtStartCalculateBestMove; FilterMoveList and the move builders read the
		/// current player and territories from it, so it must be set before they run.
		/// </summary>
		private GameStateVolatileAI gameState;
		/// <summary>
		/// Copied in from the caller's ref argument before the search and copied back out after it,
		/// so the subclass can lower it as time passes.
		/// </summary>
		internal int millisecondsRemaining;
		/// <summary>
		/// Null when the caller passes int.MinValue as the think budget; BudgetTimeIsCompleted then
		/// falls back to millisecondsRemaining.
		/// </summary>
		private ProcessorTimeRemaining processorTimeRemaining;
		/// <summary>
		/// Volatile so a stop set by StopCalculateBestMove on another thread is seen by the search
		/// loop on its next check.
		/// </summary>
		internal volatile bool stopRequested;

		/// <summary>
		/// Top node list of the current search; its BestNode chain is the chosen line of play.
		/// </summary>
		internal SearchTree.NodeList root;
        /// <summary>
        /// Depth the root list sits at: 0 for a fresh tree, or the parent node's depth plus one
        /// when the search continues below an existing node.
        /// </summary>
        internal int treeDepthMax;

		#endregion --- Members ---

		/// <summary>
		/// Runs the actual search over root; it is called only from CalculateBestMove_Init once all
		/// per-search fields are set.
		/// </summary>
		internal abstract void CalculateBestMove_Implementation();

		/// <summary>
		/// Allocates the reusable buffers once; gameState and the timers stay unset until a search
		/// begins.
		/// </summary>
		internal Base(EngineControl.Controller controller)
		{
			moveParameters = new FastArrayList_Int32_NoBitIndex(true);
			cards = new CardCollection();
			engineControl = controller;
		}


        #region --- Create Presets of all known engines ---

        /// <summary>
        /// Placing-phase defaults: starts from the full playing preset and overrides only the
        /// fields that differ, so any playing default not touched here also applies while placing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Config CreateDefaultConfig_Placing()
        {
            var to = CreateDefaultConfig_Playing();
            // Placing counts only the estimated reinforcement and continent armies, not real turn
            // armies or cards.
            to.godPlayerArmyTypes = PlayerArmiesType.ArmiesToAddReinforce_Estimate
                                  | PlayerArmiesType.ArmiesToAddContinents_Estimate
                                  ;
            // Placing scores players by absolute armies to add instead of the percentage-corrected
            // value used while playing.
            to.finalAnalysisPlayerArmiesType = PlayerScoreType.Absolute_ArmiesToAdd;
            to.percArmiesInState_FromContToCreateTerr_Estimate = 3;
            to.AI_Cooperation_StrengthPerc = 0.2f;
            to.AI_Cooperation_CountTerrPerc = 0;
            to.AI_Cooperation_LinkGuardBonus = 0;
            to.rewardFactor = 1;
            // Marks this config for the placing phase; each analyzer receives a playing and a
            // placing config in that order.
            to.AI_Implementation = GameStatusType.Placing;
            return to;
        }
        /// <summary>
        /// Baseline playing config that every preset starts from. Score and army fields are flag
        /// enums combined with bitwise OR, so each added member switches on one more scoring term.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Config CreateDefaultConfig_Playing()
        {
            var to = new Config();
            // Three reinforcement terms are active here; the Barbarian preset keeps only
            // ChanceConqueredForCard.
            to.TerrReinf_score_ForChance = TerritoryReinforceScoreType.ChanceConqueredForCard_OptimumCardsPot
                                         | TerritoryReinforceScoreType.ChanceConqueredForCard
                                         | TerritoryReinforceScoreType.MinDistance_HostileTerr
                                         ;
            to.TerrCOcc_score_ForChance = TerritoryContinentOccupiedScoreType.NetInfluenceFirstLineStrongestOpponent;
            to.ContinentNotOccupiedScoreType = ContinentNotOccupiedScoreType.Conquer
                                             | ContinentNotOccupiedScoreType.OccupyAfterConquer
                                             | ContinentNotOccupiedScoreType.DefenseAfterOccupy
                                             | ContinentNotOccupiedScoreType.Perc_CountTerr_Conquer_FromOutside
                                             | ContinentNotOccupiedScoreType.MovementsOccupyAfterConquer
                                             ;
            to.ContinentOccupiedScoreTypes = ContinentOccupiedScoreType.WeakestTerr
                                           | ContinentOccupiedScoreType.WeakestTerr_SO
                                           | ContinentOccupiedScoreType.Armies_NeededForDefense
                                           | ContinentOccupiedScoreType.PlayerCont_CountTerr_HostileNeighbors
                                           ;
            // Six army sources are enabled; the Barbarian preset drops
            // ArmiesPresent_Real_ConnectedTo_OccCont and the Dinosaur preset keeps only the card
            // and estimate sources.
            to.godPlayerArmyTypes = PlayerArmiesType.ArmiesToAddPlayerTurn_Real
                                  | PlayerArmiesType.ArmiesPresent_Real_ConnectedTo_OccCont
                                  | PlayerArmiesType.ArmiesToAddCards
                                  | PlayerArmiesType.ArmiesToAddCardsPot
                                  | PlayerArmiesType.ArmiesToAddReinforce_Estimate
                                  | PlayerArmiesType.ArmiesToAddContinents_Estimate
                                  ;
            to.finalAnalysisPlayerArmiesType = PlayerScoreType.ArmiesToAdd_PercCorrected;
            to.InfluenceAnalyzerType = InfluenceAnalyzerType.MaxMax_1Player_EndTurn_Real;
            to.BonusArmiesPerc_Input_Use = 0.3f;
            to.percCardsInterruptFromOutside = 0.2f;
            to.percCardsNewToBoard = 0.5f;
            to.influenceMinBonus = 0.5f;
            to.influenceEstimateThershold = 0.15f;
            to.influenceReductionMult = 0.1f;
            to.mult_ArmiesToAdd_ContCount = 1.5f;
            to.mult_ArmiesToAdd_ContBonus = 1.5f;
            to.mult_ArmiesToAdd_DifflvlEndturnBonus = 4f;
            to.mult_ArmiesToAdd_Land = 0.8f;
            to.minPerc_ContinentInfluence = 0.01f;
            to.minPerc_TerritoryInfluence = 0.01f;
            to.percArmiesInTerrNeeded_ForDefense = 1.5f;
            to.mult_ArmiesToAdd_Cards = 0.3f;
            to.cardsCountEstimate = 5;
            to.mult_ArmiesToAdd_Reinforce = 1;
            to.ArmiesToAddFromPlayerCorrectionPerc = 20;
            to.percArmiesInState_FromContToCreateTerr_Estimate = 20;
            to.percArmies_Continents_ConnectedLands_ReinfMovesPerc = 40;
            to.percArmies_Continents_ConnectedLands_InterruptOuterBorders = 40;
            to.score_DestinationTerr_VertexDistanceMult = 0.5f;
            to.score_DestinationTerr_SpecifiedCount_Mult = 0.75f;
            to.AI_Cooperation_StrengthPerc = 0.65f;
            to.AI_Cooperation_CountTerrPerc = 0.1f;
            to.AI_Cooperation_LinkGuardBonus = 2;
            to.AI_Cooperation_ContFull_AddArmyBonus = 2;
            to.rewardFactor = 1;
            // Five-entry table whose first two entries are zero; the Indian, Barbarian and
            // Dinosaur presets replace it with their own five-entry arrays.
            to.cardBonusDefense_Corr_Perc = new float[] {
                0, 0,
                0.85f, 0.95f, 0.98f
            };
            // Each Formula after the first starts with the previous entry's third and fourth
            // values, here (5, 0.1), so the segments join end to end across the x range.
            to.crossNumberOfPlayersCorrectionFactor = new YCalculator.Calculator(new YCalculator.Formula[] {
                new YCalculator.Formula(0, 1f, 5, 0.1f, 0.5f),
                new YCalculator.Formula(5, 0.1f, 15, 0f, 1f)
            }, 1f, 0f);
            to.ArmiesToAdd_crossPercentageFaktor = new YCalculator.Calculator(new YCalculator.Formula[] {
                new YCalculator.Formula(0, 0, 100, 1, 1)
            }, 0f, 1f);
            // Three joined segments: (0,0)-(2,0), (2,0)-(3,0.6), then (3,0.6) up to 1 at
            // UtilConstants.PlayersCountMax. The Indian preset lowers the middle joint to 0.5.
            to.armiesToAddTotalToArmiesCount_Est_crossPercentageFaktor = new YCalculator.Calculator(new YCalculator.Formula[] {
                new YCalculator.Formula(0, 0, 2, 0, 1),
                new YCalculator.Formula(2, 0, 3, 0.6f, 1),
                new YCalculator.Formula(3, 0.6f, UtilConstants.PlayersCountMax, 1, 1)
            }, 0f, 1f);
            // Segments join at (3, 0.3) and end at (6, 0); x values start at 1 here, not 0.
            to.FaktorContInfluenceBonusOnContinentDesireForCreateTerrOutside = new YCalculator.Calculator(new YCalculator.Formula[] { 
                new YCalculator.Formula(1, 1, 3, 0.3f, 1),
                new YCalculator.Formula(3, 0.3f, 6, 0, 1)
            }, 1f, 0f);
            // Joined segments from (0,1) through (4,0.8) to 0 at the class constant
            // PlayersCountMax (12).
            to.updatePlayerCorrectionPercFactorCalc = new YCalculator.Calculator(new YCalculator.Formula[] {
                new YCalculator.Formula(0, 1, 4, 0.8f, 1),
                new YCalculator.Formula(4, 0.8f, PlayersCountMax, 0, 1)
            }, 1f, 0f);
            // Marks this config for the playing phase, set last so every field above belongs to
            // the playing config.
            to.AI_Implementation = GameStatusType.Playing;
            return to;
        }
		/// <summary>
		/// Indian placing config: the placing defaults with forced reinforcement turned off.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static Config Create_Config_Placing_Indian()
        {
            var to = CreateDefaultConfig_Placing();
            to.ForcefullyReinforcePlayer = false;
            return to;
        }
        /// <summary>
        /// Indian playing config: forced reinforcement on, a lower card defense table and a
        /// cross-percentage curve whose middle joint sits at 0.5 instead of 0.6.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Config Create_Config_Playing_Indian()
        {
            var to = CreateDefaultConfig_Playing();
            to.ForcefullyReinforcePlayer = true;
            // Only entries three to five change from the default 0.85, 0.95, 0.98.
            to.cardBonusDefense_Corr_Perc = new float[] { 0, 0, 0.60f, 0.75f, 0.90f };
            to.armiesToAddTotalToArmiesCount_Est_crossPercentageFaktor = new YCalculator.Calculator(new YCalculator.Formula[] {
                new YCalculator.Formula( 0, 0,  2 , 0   , 1 ),
                new YCalculator.Formula( 2, 0,  3 , 0.5f, 1 ),
                new YCalculator.Formula( 3, 0.5f, UtilConstants.PlayersCountMax, 1   , 1 )
            }, 0f, 1f);
            return to;
        }
        /// <summary>
        /// Builds the Indian engine. The three calculators are created once and handed to both
        /// analyzers and to the options, so all of them share the same calculator instances.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Base Create_Indian()
        {
            // Every calculator in this preset is built for single-player mode.
            bool isMultiPlayer = false;
            var inputState = new TerritoryBonus.Calculator(isMultiPlayer, true);
            var tcoca_Dynamic = new TerritoryAttacksMovement.Calculator(isMultiPlayer);
            var tcca_Static = new TerritoryAttackCost.Calculator(PlayersCountMax, isMultiPlayer);

            var config_Indian_Playing = Create_Config_Playing_Indian();
            var config_Indian_Placing = Create_Config_Placing_Indian();

            // Influence analyzer configs are ordered playing first, placing second, matching the
            // order used for the cooperation analyzer.
            var influenceAnalyzer = new TurnInfluenceAnalyzer.Calculator(new Config[] {
                config_Indian_Playing, config_Indian_Placing
            }, inputState, tcoca_Dynamic, tcca_Static);

            // Fresh Config objects from new factory calls, so the cooperation analyzer does not
            // share config instances with the influence analyzer.
            var config_Indian = new Config[] {
                Create_Config_Playing_Indian(), Create_Config_Placing_Indian()
            };

            var cooperationAnalyzer = new CooperationAnalyzer.Calculator(config_Indian, inputState, tcoca_Dynamic, tcca_Static);

			// The Robot, Barbarian and Dinosaur presets pass the same analyzers and calculators
			// but differ in the numeric and boolean settings here; the trailing three-value array
			// is identical in all presets.
			var options = new EngineOptions.Settings(
                influenceAnalyzer,
                cooperationAnalyzer,
                inputState,
                tcoca_Dynamic,
                tcca_Static,
                1f,
                1f,
                false,
                false,
                0.2f,
                0.5f,
                new float[] { 0.5f, 0.25f, 0.75f });

			// The second constructor argument is 1 in every preset.
			return new TurnPlanner.Engine(options, 1);
        }

        /// <summary>
        /// Alias: builds a new, separate Indian engine on each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Base Create_Knight()
        {
            return Create_Indian();
        }
        
        /// <summary>
        /// Builds the Robot engine. Its playing config ends up as the default playing config with
        /// forced reinforcement on, since the table and curve assigned below repeat the default
        /// values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Base Create_Robot()
        {
            bool isMultiPlayer = false;
            var inputState = new TerritoryBonus.Calculator(isMultiPlayer, true);
            var tcoca_Dynamic = new TerritoryAttacksMovement.Calculator(isMultiPlayer);
            var tcca_Static = new TerritoryAttackCost.Calculator(PlayersCountMax, isMultiPlayer);

            var config_Robot_Playing = CreateDefaultConfig_Playing();
            config_Robot_Playing.ForcefullyReinforcePlayer = true;
            // Same values as the default table, assigned as a new array.
            config_Robot_Playing.cardBonusDefense_Corr_Perc = new float[] { 0, 0, 0.85f, 0.95f, 0.98f };
            config_Robot_Playing.armiesToAddTotalToArmiesCount_Est_crossPercentageFaktor = new YCalculator.Calculator(new YCalculator.Formula[] {
                new YCalculator.Formula(0, 0, 2, 0, 1),
                new YCalculator.Formula(2, 0, 3, 0.6f, 1),
                new YCalculator.Formula(3, 0.6f, UtilConstants.PlayersCountMax, 1, 1)
            }, 0f, 1f);
            var config_Robot_Placing = CreateDefaultConfig_Placing();
            config_Robot_Placing.ForcefullyReinforcePlayer = false;

            var influenceAnalyzer = new TurnInfluenceAnalyzer.Calculator(new Config[] {
                config_Robot_Playing, config_Robot_Placing
            }, inputState, tcoca_Dynamic, tcca_Static);

            // The cooperation analyzer uses the Indian configs rather than the Robot ones; the
            // Barbarian and Dinosaur presets do the same.
            var config_Robot2 = new Config[] {
                Create_Config_Playing_Indian(), Create_Config_Placing_Indian()
            };
            var cooperationAnalyzer = new CooperationAnalyzer.Calculator(config_Robot2, inputState, tcoca_Dynamic, tcca_Static);

			// Compared with Indian, the two boolean settings are true and the following pair is
			// 0.3 and 0.4 instead of 0.2 and 0.5.
			var options = new EngineOptions.Settings(
                influenceAnalyzer,
                cooperationAnalyzer,
                inputState,
                tcoca_Dynamic,
                tcca_Static,
                1f,
                1f,
                true,
                true,
                0.3f,
                0.4f,
                new float[] { 0.5f, 0.25f, 0.75f });
			return new TurnPlanner.Engine(options, 1);
			
        }
        
        /// <summary>
        /// Alias: builds a new, separate Robot engine on each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Base Create_Guard()
        {
            return Create_Robot();
        }
        
        /// <summary>
        /// Builds the Barbarian engine with a narrower playing config: fewer score terms, almost no
        /// card defense correction and no defense army requirement.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Base Create_Barbarian()
        {
            var inputState = new TerritoryBonus.Calculator(false, true);
            var tcoca_Dynamic = new TerritoryAttacksMovement.Calculator(false);
            var tcca_Static = new TerritoryAttackCost.Calculator(PlayersCountMax, false);

            var config_Barbarian_Playing = CreateDefaultConfig_Playing();
            // Zero correction for the first three entries; only the last two are positive.
            config_Barbarian_Playing.cardBonusDefense_Corr_Perc = new float[5] { 0, 0, 0, 0.2f, 0.5f };
            // A single segment with y 0 at both ends, so every player count maps to 0 on this
            // curve.
            config_Barbarian_Playing.armiesToAddTotalToArmiesCount_Est_crossPercentageFaktor = new YCalculator.Calculator(new YCalculator.Formula[] {
                new YCalculator.Formula(0, 0, UtilConstants.PlayersCountMax, 0, 1)
            }, 0f, 0f);
            // Zero removes the armies-needed-for-defense share for a territory.
            config_Barbarian_Playing.percArmiesInTerrNeeded_ForDefense = 0f;
            config_Barbarian_Playing.percArmies_Continents_ConnectedLands_InterruptOuterBorders = 15;
            config_Barbarian_Playing.ForcefullyReinforcePlayer = true;
            config_Barbarian_Playing.BonusArmiesPerc_Input_Use = 0.35f;
            config_Barbarian_Playing.percCardsInterruptFromOutside = 0.2f;
            config_Barbarian_Playing.percCardsNewToBoard = 0.45f;
            config_Barbarian_Playing.TerrReinf_score_ForChance = TerritoryReinforceScoreType.ChanceConqueredForCard;
            config_Barbarian_Playing.ContinentNotOccupiedScoreType = ContinentNotOccupiedScoreType.Conquer
                                                                   | ContinentNotOccupiedScoreType.OccupyAfterConquer
                                                                   | ContinentNotOccupiedScoreType.MovementsOccupyAfterConquer;
            config_Barbarian_Playing.ContinentOccupiedScoreTypes = ContinentOccupiedScoreType.WeakestTerr_SO;
            config_Barbarian_Playing.godPlayerArmyTypes = PlayerArmiesType.ArmiesToAddPlayerTurn_Real
                                                        | PlayerArmiesType.ArmiesToAddCards
                                                        | PlayerArmiesType.ArmiesToAddCardsPot
                                                        | PlayerArmiesType.ArmiesToAddReinforce_Estimate
                                                        | PlayerArmiesType.ArmiesToAddContinents_Estimate
                                                        ;
            config_Barbarian_Playing.finalAnalysisPlayerArmiesType = PlayerScoreType.ArmiesToAdd_PercCorrected;
            
            // Placing config is the standard one with forced reinforcement off, as in the other
            // presets.
            var config_Barbarian_Placing = CreateDefaultConfig_Placing();
            config_Barbarian_Placing.ForcefullyReinforcePlayer = false;

            var influenceAnalyzer = new TurnInfluenceAnalyzer.Calculator(new Config[] {
                config_Barbarian_Playing, config_Barbarian_Placing
            }, inputState, tcoca_Dynamic, tcca_Static);

            var config_Barbarian2 = new Config[] {
                Create_Config_Playing_Indian(), Create_Config_Placing_Indian()
            };

            var cooperationAnalyzer = new CooperationAnalyzer.Calculator(config_Barbarian2, inputState, tcoca_Dynamic, tcca_Static);

			// The lowest first two settings besides Dinosaur, 0.5 and 0.4, with the same trailing
			// array.
			var options = new EngineOptions.Settings(
                influenceAnalyzer,
                cooperationAnalyzer,
                inputState,
                tcoca_Dynamic,
                tcca_Static,
                0.5f,
                0.4f,
                false,
                false,
                0.1f,
                0.5f,
                new float[]{ 0.5f, 0.25f, 0.75f });
			return new TurnPlanner.Engine(options, 1);
        }
        
        /// <summary>
        /// Alias: builds a new, separate Barbarian engine on each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Base Create_Caveman()
        {
            return Create_Barbarian();
        }
        
        /// <summary>
        /// Builds the Dinosaur engine, the sparsest playing config: card defense correction all
        /// zero, a flat zero cross curve and only the card and estimate army sources.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Base Create_Dinosaur()
        {
            bool isMultiPlayer = false;
            var inputState = new TerritoryBonus.Calculator(isMultiPlayer, true);
            var tcoca_Dynamic = new TerritoryAttacksMovement.Calculator(isMultiPlayer);
            var tcca_Static = new TerritoryAttackCost.Calculator(PlayersCountMax, isMultiPlayer);

            var config_Dinosaur_Playing = CreateDefaultConfig_Playing();
            // A new float[5] holds five zeros, so card defense is never corrected.
            config_Dinosaur_Playing.cardBonusDefense_Corr_Perc = new float[5];
            config_Dinosaur_Playing.armiesToAddTotalToArmiesCount_Est_crossPercentageFaktor = new YCalculator.Calculator(new YCalculator.Formula[] {
                new YCalculator.Formula(0, 0, UtilConstants.PlayersCountMax, 0, 1)
            }, 0f, 0f);
            config_Dinosaur_Playing.percArmiesInTerrNeeded_ForDefense = 0f;
            // Assumes 2 cards per estimate instead of the default 5.
            config_Dinosaur_Playing.cardsCountEstimate = 2;
            config_Dinosaur_Playing.percArmies_Continents_ConnectedLands_InterruptOuterBorders = 5;
            config_Dinosaur_Playing.ForcefullyReinforcePlayer = true;
            config_Dinosaur_Playing.BonusArmiesPerc_Input_Use = 0.6f;
            config_Dinosaur_Playing.percCardsInterruptFromOutside = 0f;
            config_Dinosaur_Playing.percCardsNewToBoard = 0.4f;
            // Replaces the default chance-based reinforcement flags with a single
            // continent-influence term.
            config_Dinosaur_Playing.TerrReinf_score_ForChance = TerritoryReinforceScoreType.PlayerCont_Armies_ContInfluence;
            config_Dinosaur_Playing.ContinentNotOccupiedScoreType = ContinentNotOccupiedScoreType.PercTerrOccupied;
            config_Dinosaur_Playing.ContinentOccupiedScoreTypes = ContinentOccupiedScoreType.Armies_NeededForDefense;
            config_Dinosaur_Playing.godPlayerArmyTypes = PlayerArmiesType.ArmiesToAddCards
                                                       | PlayerArmiesType.ArmiesToAddReinforce_Estimate
                                                       | PlayerArmiesType.ArmiesToAddContinents_Estimate
                                                       ;
            config_Dinosaur_Playing.finalAnalysisPlayerArmiesType = PlayerScoreType.ArmiesToAdd_PercCorrected;
            var config_Dinosaur_Placing = CreateDefaultConfig_Placing();
            config_Dinosaur_Placing.ForcefullyReinforcePlayer = false;

            var influenceAnalyzer = new TurnInfluenceAnalyzer.Calculator(new Config[] {
                config_Dinosaur_Playing, config_Dinosaur_Placing
            }, inputState, tcoca_Dynamic, tcca_Static);

            // Despite the variable name, these are the Indian configs, as in the other presets.
            var config_Barbarian2 = new Config[] {
                Create_Config_Playing_Indian(), Create_Config_Placing_Indian()
            };

            var cooperationAnalyzer = new CooperationAnalyzer.Calculator(config_Barbarian2, inputState, tcoca_Dynamic, tcca_Static);

            // First two settings 0.2 and 0.3, and the last single value 0.6, the highest among the
            // presets.
            var options = new EngineOptions.Settings(
                influenceAnalyzer,
                cooperationAnalyzer,
                inputState,
                tcoca_Dynamic,
                tcca_Static,
                0.2f,
                0.3f,
                false,
                false,
                0.1f,
                0.6f,
                new float[] { 0.5f, 0.25f, 0.75f });
			return new TurnPlanner.Engine(options, 1);
        }
        /// <summary>
        /// Alias: builds a new, separate Dinosaur engine on each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Base Create_Monkey()
        {
            return Create_Dinosaur();
        }


        #endregion --- Create Presets of all known engines ---



		/// <summary>
		/// Collects the principal line from the root down, in play order, by always following
		/// BestNode into its children.
		/// </summary>
		private ArrayList GetPlayerMovesChildren2()
        {
			var list = new ArrayList();
			var p = root;
			// Stops at the first missing or empty child list, so the list is empty when the root
			// has no nodes.
			while (p != null && p.Count > 0)
			{
				list.Add(p.BestNode.Move);
				p = p.BestNode.Children;
			}
			return list;
		}
		/// <summary>
		/// Collects moves from n upward to the top of the tree, so the result runs from n's move
		/// back to the first move.
		/// </summary>
		internal ArrayList GetPlayerMovesChildren(SearchTree.Node n)
		{
			var list = new ArrayList();
			// Each step reads ParentList.ParentNode; the walk ends when a list has no parent node,
			// as the root list from GetFromCache(50, null) does.
			while (n != null)
			{
				list.Add(n.Move);
				n = n.ParentList.ParentNode;
			}
			return list;
		}
		/// <summary>
		/// Builds a text trace of move types from state down to state2, such as "A : B : C" with
		/// state's move first. state must be state2 or one of its ancestors, because the loop only
		/// ends on reaching it.
		/// </summary>
		private string DebugMoveSequence(SearchTree.Node state, SearchTree.Node state2)
        {
			var s = state2.Move.Type.ToString();
            while (state2 != state)
            {
				state2 = state2.ParentList.ParentNode;
				s = state2.Move.Type.ToString() + " : " + s;
            }
            return s; 
        }
		/// <summary>
		/// Returns the index of the first node in statesList whose move type matches and whose
		/// original parameters equal the given ones, or int.MinValue when none does.
		/// </summary>
		private int FindMove(SearchTree.NodeList statesList, MoveType moveType, int[] parameters) 
        {
			for (int i = 0; i < statesList.Count; i++)
			{
				var item = statesList[i];
				if (item.Move.Type == moveType)
				{
					bool isEqual = true;
                    for (int k = 0; k < parameters.Length; k++)
                    {
						// int.MinValue works as a wildcard: { 5, int.MinValue } matches any move
						// of that type whose first parameter is 5. Only parameters.Length entries
						// are compared, so each move needs at least that many.
						if (parameters[k] != int.MinValue && parameters[k] != item.Move.ParametersOriginal[k])
						{
							isEqual = false;
							break;
						}
					}
                    if (isEqual)
                    {
						return i;
                    }
				}
			}
			return int.MinValue;
        }
		
        /// <summary>
        /// Counts leaf nodes per depth in the current tree, sums them into m_All and divides each
        /// depth's count by that total, for example 30 of 120 leaves giving 0.25.
        /// </summary>
        private void DebugInfo()
        {
			var playerMovesDict = new SortedList<int, int>();
			DebugInfo_DictCreate(root, playerMovesDict);
			int m_All = 0;
			var keysList = playerMovesDict.Keys;
			for (int i = 0; i < keysList.Count; i++)
			{
				var key = keysList[i];
				m_All += playerMovesDict[key];
			}
			// With an empty tree there are no keys, so this loop never runs and m_All being zero
			// causes no division.
			for (int i = 0; i < keysList.Count; i++)
			{
				var key = keysList[i];
				float count = playerMovesDict[key];
				float perc = count / m_All;
			}
		}
        
		/// <summary>
		/// Recursive leaf counter keyed by depth; inner nodes are not counted, only descended into.
		/// </summary>
		private void DebugInfo_DictCreate(SearchTree.NodeList mm, SortedList<int, int> playerMovesDict)
        {
			for (int i = 0; i < mm.Count; i++)
			{
				var r2 = mm[i];
				// A null child list and an empty one both mark a leaf.
				if (r2.Children == null || r2.Children.Count == 0)
				{
					if (playerMovesDict.ContainsKey(r2.Depth))
						playerMovesDict[r2.Depth]++;
					else playerMovesDict.Add(r2.Depth, 1);
				}
				else DebugInfo_DictCreate(r2.Children, playerMovesDict);
			}
		}

        /// <summary>
        /// Same share calculation as DebugInfo, but keyed by move type and counting every node
        /// instead of only leaves.
        /// </summary>
        private void DebugInfo_MoveTypes()
        {
			var playerMovesDict = new SortedList<MoveType, int>();
			DebugInfo_DictCreate(root, playerMovesDict);
			int m_All = 0;
			var keysList = playerMovesDict.Keys;
			for (int i = 0; i < keysList.Count; i++)
			{
				var key = keysList[i];
				m_All += playerMovesDict[key];
			}
			for (int i = 0; i < keysList.Count; i++)
			{
				var key = keysList[i];
				float count = playerMovesDict[key];
				float perc = count / m_All;
			}
		}

		/// <summary>
		/// Recursive per-move-type counter that counts every node, inner ones included, before
		/// descending into its children.
		/// </summary>
		private void DebugInfo_DictCreate(SearchTree.NodeList mm, SortedList<MoveType, int> playerMovesDict)
        {
			for (int i = 0; i < mm.Count; i++)
			{
				var r2 = mm[i];
				if (playerMovesDict.ContainsKey(r2.Move.Type))
					playerMovesDict[r2.Move.Type]++;
				else playerMovesDict.Add(r2.Move.Type, 1);
				if (r2.Children != null
					&& r2.Children.Count > 0)
					DebugInfo_DictCreate(r2.Children, playerMovesDict);
			}
		}
		/// <summary>
		/// Finds, through r2_PR, the node under r2 with the best score for the player whose turn it
		/// is, at the given turn. Nodes past that turn are skipped, and a line that ends before
		/// reaching the turn offers its last node instead.
		/// </summary>
		private void FilterMoveList(ref SearchTree.Node r2_PR, SearchTree.Node r2, int turn)
		{
			int myPlayer = gameState.PlayerTurn.Player;
			// A node at the target turn is compared but not descended into.
			if (r2.Turn == turn)
            {
				// The added float.Epsilon is smaller than the gap between ordinary float scores,
				// so this acts as a strict greater-than and equal scores keep the node found
				// first.
				if (r2_PR == null ||
					r2.Evaluation.PlayerScores[myPlayer] >
					r2_PR.Evaluation.PlayerScores[myPlayer] + float.Epsilon)
					r2_PR = r2;
                return; }
            // A node later than the target turn falls through both branches and is ignored.
            if (r2.Turn < turn)
            {
                // Descends only when both children and a state exist; a node with a state and an
                // empty but non-null child list returns here without becoming a candidate.
                if (r2.Children != null &&
					r2.State != null)
                {
					for (int i = 0; i < r2.Children.Count; i++)
					FilterMoveList(ref r2_PR, r2.Children[i], turn);
                    return;
                }
                // A node without children or state is the end of its line, so it competes with
                // nodes at the target turn.
                if (r2_PR == null || 
                    r2.Evaluation.PlayerScores[myPlayer] >
                    r2_PR.Evaluation.PlayerScores[myPlayer] + float.Epsilon)
                    r2_PR = r2;
            }
        }

		/// <summary>
		/// Turns a hand-in-cards best move into one concrete move. It merges the cards of every
		/// hand-in along the best line below moveFirst, then asks the rule profile how many
		/// resources that card set yields.
		/// </summary>
		private MoveAI CalculateBestMove_DrawCards(SearchTree.Node moveFirst)
        {
			cards.Clear();
            var n0 = moveFirst;
            // Follows BestNode from list to list, so only hand-ins on the principal line are
            // merged.
            while (n0 != null)
            {
				if (n0.Move.Type == MoveType.HandInCards)
					cards.AddCards(n0.Move.GetCards());
				if (n0.Children != null)
					n0 = n0.Children.BestNode;
                else n0 = null;
            }
            var move = new MoveAI();
			moveParameters.Clear();
			// Parameter order is packed cards, resource count, resource type.
			moveParameters.Add(cards.CardsToInt);
			// Maximum resources the rule profile grants for the merged card set and the hand-in's
			// resource type.
			int resourceCount = gameState.GameStateConstant.RuleProfile.GetMaxResourceCount(moveFirst.Move.ResourceTypeHandInCards, cards);
			// For armies, the count is capped by the current player's potential: if the rules
			// allow 10 but the potential is 8, the move carries 8.
			if (moveFirst.Move.ResourceTypeHandInCards == ResourceType.ArmiesToAdd)
			{
				int armiesToAdd_Pot = gameState.PlayerTurn.PlayerState.CalcArmiesToAddPotential(UtilConstants.ResourceCount_ArmiesToAddCards_Max);
				if (resourceCount > armiesToAdd_Pot) resourceCount = armiesToAdd_Pot;
			}
			moveParameters.Add(resourceCount);
			moveParameters.Add((int)moveFirst.Move.ResourceTypeHandInCards);
			// Create_Move fills the new MoveAI from the type, the buffer and a hash computed from
			// the same type and parameters.
			gameState.Create_Move(MoveType.HandInCards, moveParameters, move, MoveAI.CalcHashCode(MoveType.HandInCards, moveParameters));
			return move;
        }

		/// <summary>
		/// Turns a special attack into a plain successful attack on the same target. Parameters are
		/// target, source and direction; only the source may change.
		/// </summary>
		private MoveAI TraceAttackLineBack(MoveAI moveFirst)
        {
			int toID = moveFirst.ParametersOriginal[0];
			var toState = gameState.GetTerritoryState(toID);
			int fromID = moveFirst.ParametersOriginal[1];
			int directionOfAttackFrom = moveFirst.ParametersOriginal[2];
			// Previous comes from the influence entry recorded for the target and the current
			// source.
			int toID_Prev = gameState.InfluenceAttackCalculator.GetInfluence(toID, fromID).Previous;
			// Steps source to source until an entry's Previous points at the target itself; the
			// last source reached attacks. If the first entry already points at the target, the
			// source stays as given. The chain must reach the target for the loop to end.
			while (toID_Prev != toID)
			{
				fromID = toID_Prev;
				toID_Prev = gameState.InfluenceAttackCalculator.GetInfluence(toID, fromID).Previous;
			}
			var fromState = gameState.GetTerritoryState(fromID);
			var move = new MoveAI();
            moveParameters.Clear();
			// The direction is written into three parameter slots.
			moveParameters.Add(toID, fromID, directionOfAttackFrom, directionOfAttackFrom, directionOfAttackFrom);
			gameState.Create_Move(MoveType.AttackSucces, moveParameters, move, MoveAI.CalcHashCode(MoveType.AttackSucces, moveParameters));
			return move;
        }

		/// <summary>
		/// Builds a MoveType.None move with no parameters; moveFirst is not read.
		/// </summary>
		private MoveAI Create_Move_Undefined(MoveAI moveFirst)
        {
			var move = new MoveAI();
			moveParameters.Clear();
			gameState.Create_Move(MoveType.None, moveParameters, move, MoveAI.CalcHashCode(MoveType.None, moveParameters));
			return move;
		}


        /// <summary>
        /// Hands the state and processor timer to the controller before storing the state, so
        /// processorTimeRemaining must already be set for this search.
        /// </summary>
        internal virtual void InitAtStartCalculateBestMove(GameStateVolatileAI gameState_CurrentOwn)
        {
			engineControl.InitAtStartCalculateBestMove(gameState_CurrentOwn, processorTimeRemaining);
            if (gameState != gameState_CurrentOwn)
                gameState = gameState_CurrentOwn;
        }
        /// <summary>
        /// The argument only acts as a switch: zero means the budget never expires. Otherwise a
        /// stop request ends the search first, then the processor timer decides if one exists, else
        /// the millisecondsRemaining field does.
        /// </summary>
        internal bool BudgetTimeIsCompleted(int millisecondsRemaining)
        {
			if (millisecondsRemaining == 0) return false;
			if (stopRequested) return true;
			if (processorTimeRemaining != null)
			{
				bool ret = processorTimeRemaining.MilliSecondsRemaining < 0;
				return ret;
			}
			return this.millisecondsRemaining < 0;
		}

		/// <summary>
		/// Prepares all per-search fields in order, then runs the subclass search and writes the
		/// remaining time back to the caller.
		/// </summary>
		internal void CalculateBestMove_Init(GameStateVolatileAI gameState_CurrentOwn, ref int millisecondsRemaining, int millisecondsThinkBudget, SearchTree.NodeList rootState)
		{
			this.millisecondsRemaining = millisecondsRemaining;
			// Clears the stop flag, so a stop requested before this point does not end the new
			// search.
			stopRequested = false;
			// int.MinValue disables the processor timer; any other budget gets 200 ms extra, so
			// 1000 becomes 1200.
			if (millisecondsThinkBudget == int.MinValue)
				processorTimeRemaining = null;
			else processorTimeRemaining = new ProcessorTimeRemaining(millisecondsThinkBudget + 200);
			// Must follow the timer setup, since it passes processorTimeRemaining to the
			// controller.
			this.InitAtStartCalculateBestMove(gameState_CurrentOwn);
			root = rootState;
			// A root list with a parent continues an existing tree one level below that parent's
			// depth.
			if (root.ParentNode == null)
				treeDepthMax = 0;
			else treeDepthMax = root.ParentNode.Depth + 1;
			// Runs only after state, timer, stop flag, root and depth are all set.
			CalculateBestMove_Implementation();
			millisecondsRemaining = this.millisecondsRemaining;
		}
		
        /// <summary>
        /// Public entry point. It searches from a fresh cached list and converts the best root move
        /// into a move the game can apply.
        /// </summary>
        public MoveAI CalculateBestMove(GameStateVolatileAI gameState_CurrentOwn, ref int millisecondsRemaining, int millisecondsThinkBudget)
        {
			// Takes a root list from the cache with no parent node; it is handed back below once
			// the move has been read.
			var rootState = SearchTree.NodeList.GetFromCache(50, null);
			CalculateBestMove_Init(gameState_CurrentOwn, ref millisecondsRemaining, millisecondsThinkBudget, rootState);
			millisecondsRemaining = this.millisecondsRemaining;
			var move = rootState.BestNode.Move;
            // Moves not listed here are returned as the search chose them.
            switch (move.Type)
            {
				// Card hand-ins are rebuilt to merge the cards along the best line and cap the
				// resource count.
				case MoveType.HandInCards:
					move = CalculateBestMove_DrawCards(rootState.BestNode);
                    break;
				
                // Both special attack types become a plain successful attack from the traced
                // source.
                case MoveType.AttackSuccesSpecial:
				case MoveType.AttackFailureSpecial:
					move = TraceAttackLineBack(move);
                    break;
				// A move whose type equals the bitwise OR of AttackFailure and AttackSucces is
				// replaced with an empty MoveType.None move.
				case MoveType.AttackFailure | MoveType.AttackSucces:
					move = Create_Move_Undefined(move);
					break;
            }
			// The list goes back to the cache after the move is taken from it.
			rootState.ReturnToCache();
			return move;
        }

		/// <summary>
		/// Can be called from another thread during a search; the volatile flag makes the next
		/// BudgetTimeIsCompleted check return true.
		/// </summary>
		public void StopCalculateBestMove()
        {
			stopRequested = true;
		}
	}
}

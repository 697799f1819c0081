/*
 * Holds the tunable settings of the single influence analyzer as plain internal fields. These are
 * enum selectors, float values and multipliers, int values, float arrays and YCalculator curves.
 * Only AI_Implementation gets a value in the constructor, and every other field starts at its
 * language default (0, false or null) until something assigns it. Clone makes a shallow copy
 * through MemberwiseClone, so the arrays and YCalculator instances stay shared between the copy
 * and the original.
 */
using System;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using YCalculator = Belmebex.GlobalUtil.YCalculator;



namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;



/// <summary>
/// Settings for the single influence analyzer.
/// </summary>
public class Config : ICloneable
{
    #region Types.

    //-//Conditions//-//

    internal TerritoryReinforceScoreType TerrReinf_score_ForChance;



    //---//Territory//---//

    internal TerritoryContinentOccupiedScoreType TerrCOcc_score_ForChance;



    //---//Continent//---//

    internal ContinentNotOccupiedScoreType ContinentNotOccupiedScoreType;

    internal ContinentOccupiedScoreType ContinentOccupiedScoreTypes;



    //---//Player//---//

    internal PlayerArmiesType godPlayerArmyTypes;

    internal PlayerScoreType finalAnalysisPlayerArmiesType;



    /// <summary>
    /// The selector fields are value types, so each clone gets its own copy, and changing one
    /// leaves the other alone.
    /// </summary>
    internal InfluenceAnalyzerType InfluenceAnalyzerType;

    #endregion



    #region Values.

    /// <summary>
    /// Float values default to 0.0f until assigned, and MemberwiseClone copies each of them by
    /// value.
    /// </summary>
    internal float SomethingChangedScore;
    internal float NewAttackScore;

    internal float ContinentControlScore;
    internal float ReinforceScoreMultiply;

    internal float ToTerritoryArmiesScoreToThis;
    internal float ToTerritoryArmiesScore;

    internal float FromTerritoryArmiesScore;
    internal float EnemyThreadScoreToFrom;

    internal float EnemyThreadScoreToFromMain;
    internal float EnemyThreadScoreToFromOther;

    internal float EnemyThreadScoreToThis;
    internal float EnemyThreadScoreToSafeNeighbor;
    internal float EnemyThreadScoreToUnsafeNeighbor;
    internal float EnemyThreadScore;

    internal float YourReinforcePowerScore;
    internal float MyReinforcePowerScore;

    internal float FlankScoreExtraMultiply;

    internal float HoldFlankScoreMultiply;

    internal float HoldFlankScore;
    internal float FreeHoldingFlankScore;
    internal float ReinforceableHoldingFlankScore;

    /// <summary>
    /// This array field is null until assigned, and a clone refers to the same array, so writing an
    /// element through either object changes both.
    /// </summary>
    internal float[] TerritoryHoldLoopScoreMultiply;

    internal float IntoContinentMultiply;

    internal float ControlFlankMultiply;
    internal float HoldContinentMultiply;
    internal float HoldFoeContinentMultiply;
    internal float FOHOLDFlankMultiply;

    internal float InAdvance;

    /// <summary>
    /// The YCalculator.Calculator fields are references that start null, and a clone shares each
    /// instance with its source rather than copying it.
    /// </summary>
    internal YCalculator.Calculator Interpolation_EnemyThreadScoreToThis;
    internal YCalculator.Calculator ScoreMultiplyByDistance;
    internal YCalculator.Calculator EnemyThreadScoreMultiplyByTurns;
    internal YCalculator.Calculator ReinforceByFoe;
    internal YCalculator.Calculator HoldFOEScoreByTurns;

    internal GameStatusType AI_Implementation;

    internal bool AllowHold;

    //---//Presets of Engines.Base//---//

    internal bool ForcefullyReinforcePlayer;
    /// <summary>
    /// This array is shared between a clone and its source in the same way as
    /// TerritoryHoldLoopScoreMultiply.
    /// </summary>
    internal float[] cardBonusDefense_Corr_Perc;

    internal YCalculator.Calculator crossNumberOfPlayersCorrectionFactor;
    internal YCalculator.Calculator ArmiesToAdd_crossPercentageFaktor;
    internal YCalculator.Calculator armiesToAddTotalToArmiesCount_Est_crossPercentageFaktor;
    internal YCalculator.Calculator FaktorContInfluenceBonusOnContinentDesireForCreateTerrOutside;
    internal YCalculator.Calculator updatePlayerCorrectionPercFactorCalc;

    internal float BonusArmiesPerc_Input_Use;
    internal float percCardsInterruptFromOutside;
    internal float percCardsNewToBoard;
    internal float influenceMinBonus;
    internal float influenceEstimateThershold;
    internal float influenceReductionMult;
    internal float mult_ArmiesToAdd_ContCount;
    internal float mult_ArmiesToAdd_ContBonus;
    internal float mult_ArmiesToAdd_DifflvlEndturnBonus;
    internal float mult_ArmiesToAdd_Land;
    internal float minPerc_ContinentInfluence;
    internal float minPerc_TerritoryInfluence;
    internal float percArmiesInTerrNeeded_ForDefense;
    internal float mult_ArmiesToAdd_Cards;
    internal float mult_ArmiesToAdd_Reinforce;
    internal float score_DestinationTerr_VertexDistanceMult;
    internal float score_DestinationTerr_SpecifiedCount_Mult;
    internal float AI_Cooperation_StrengthPerc;
    internal float AI_Cooperation_CountTerrPerc;
    internal float rewardFactor;

    /// <summary>
    /// Int values start at 0 and are copied by value on Clone.
    /// </summary>
    internal int cardsCountEstimate;
    internal int ArmiesToAddFromPlayerCorrectionPerc;
    internal int percArmiesInState_FromContToCreateTerr_Estimate;
    internal int percArmies_Continents_ConnectedLands_ReinfMovesPerc;
    internal int percArmies_Continents_ConnectedLands_InterruptOuterBorders;
    internal int AI_Cooperation_LinkGuardBonus;
    internal int AI_Cooperation_ContFull_AddArmyBonus;

    #endregion



    #region Base.

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Config()
    {
        // Every other field keeps its language default, so a new Config has null arrays and null
        // curves until they are filled in.
        AI_Implementation = GameStatusType.Playing;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object Clone()
    {
        // Value fields are duplicated while reference fields keep pointing at the same objects; to
        // change an array in a copy without touching the original, assign a new array rather than
        // editing its elements.
        return MemberwiseClone();
    }

    #endregion
}

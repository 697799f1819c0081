using System;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.GlobalUtil;



namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;



/// <summary>
/// Settings for the single influence analyzer.
/// </summary>
public class Config : ICloneable
{
    #region Types.

    //-//Conditions//-//

    internal TerritoryReinforceScoreType TerritoryReinforceScoreType;



    //---//Territory//---//

    internal TerritoryContinentOccupiedScoreType TerritoryContinentOccupiedScoreType;



    //---//Continent//---//

    internal ContinentNotOccupiedScoreType ContinentNotOccupiedScoreType;

    internal ContinentOccupiedScoreType ContinentOccupiedScoreType;



    //---//Player//---//

    internal PlayerArmiesType PlayerArmiesType;

    internal PlayerScoreType PlayerScoreType;



    internal InfluenceAnalyzerType InfluenceAnalyzerType;

    #endregion



    #region Values.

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

    internal float[] TerritoryHoldLoopScoreMultiply;

    internal float IntoContinentMultiply;

    internal float ControlFlankMultiply;
    internal float HoldContinentMultiply;
    internal float HoldFoeContinentMultiply;
    internal float FOHOLDFlankMultiply;

    internal float InAdvance;

    internal YCalculator.Calculator Interpolation_EnemyThreadScoreToThis;
    internal YCalculator.Calculator ScoreMultiplyByDistance;
    internal YCalculator.Calculator EnemyThreadScoreMultiplyByTurns;
    internal YCalculator.Calculator ReinforceByFoe;
    internal YCalculator.Calculator HoldFOEScoreByTurns;

    internal GameStatusType DistributeArmiesAnalyzerGameStatusType;

    internal bool AllowHold;

    #endregion



    #region Base.

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Config()
    {
        DistributeArmiesAnalyzerGameStatusType = GameStatusType.Attack;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public object Clone()
    {
        return MemberwiseClone();
    }

    #endregion
}

/*
 * Scores a board position for an AI player. It works from per-territory data supplied by
 * baseAnalyzer (the player index and continent of each territory, army counts, attack lists) and
 * from the game state's territories, continents and players. From these the overrides derive
 * per-player army totals, card and reinforcement estimates, per-player-per-continent scores and
 * influence, and a final player score. InitAtStartCalculateBestMove must run first for each
 * candidate state: it adopts that state, sizes every result buffer by the player, continent and
 * territory counts, and rebuilds the piecewise calculators the other methods evaluate. Each
 * override overwrites one preallocated array and returns that same array, so a result a caller
 * holds changes on the next call. Bit flags in config choose which terms enter each averaged
 * score.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;
using Belmebex.Game;
using Belmebex.GlobalUtil;

namespace EOMINMJNOFOMLLBEHHHMFICPHHBIKBEHAGMP
{
  /// <summary>
  /// Analyzer whose overrides turn baseAnalyzer's raw arrays into weighted scores. Results live in
  /// fields reused across calls rather than in fresh allocations, and config factors scale almost
  /// every total.
  /// </summary>
  class BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH : JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP
  {
    //DEFINES
    internal Config config;
    /// <summary>
    /// Supplies the raw per-territory, per-player and per-continent arrays. It is re-initialised
    /// together with this object in InitAtStartCalculateBestMove.
    /// </summary>
    internal OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP baseAnalyzer;

    /// <summary>
    /// Comparer given the continent value matrix and a player index before each per-player sort of
    /// resultContinentOrder.
    /// </summary>
    private COGAFPJHHGJCALLLOIFKJEMFIFNJGHGNDMEH.PNCJILGJKFNABNPDHBEKMLLLACOFDLOAJJPF continentComparer;
    private FastArrayList_Int32 tempList;
    private SourceDestCombiList sourceDestList;
    private CNMAIOCOKADCPFIPDIEDCBLPFLFIAKGIIKNN.LLEFPBLGKACFLOEJCEMIPDFLHAGOLGJDKEEE analyzerHelper;

    /// <summary>
    /// State the cached results describe. It is replaced only when the helper call in
    /// InitAtStartCalculateBestMove reports FN.
    /// </summary>
    private GameStateVolatileBase gameState;

    /// <summary>
    /// Instance counter and hash of the adopted state. They are passed back to the helper on the
    /// next init so it can compare them with the candidate state.
    /// </summary>
    private int gameStateInstanceCounter;
    private uint gameStateHashCode;

    //PRIVATE - CALC
    internal Belmebex.GlobalUtil.YCalculator.Calculator countOpponentsCalculator;
    /// <summary>
    /// Weights a player's turn count to a continent, with x running from 0 to continentCount − 1.
    /// </summary>
    private Belmebex.GlobalUtil.YCalculator.Calculator continentTurnCalculator;
    /// <summary>
    /// Piecewise curve over army surpluses (positive) or deficits (negative). It is rebuilt on
    /// every init because its breakpoints depend on armiesThreshold and armiesInitial.
    /// </summary>
    internal Belmebex.GlobalUtil.YCalculator.Calculator armiesDifferenceCalculator;
    /// <summary>
    /// Scales the average spare armies per territory in the distribution estimate.
    /// </summary>
    internal Belmebex.GlobalUtil.YCalculator.Calculator distributionCalculator;
    /// <summary>
    /// Like armiesDifferenceCalculator but with steeper end segments. It is used only for the
    /// weakest territory of an owned continent.
    /// </summary>
    internal Belmebex.GlobalUtil.YCalculator.Calculator weakestTerritoryCalculator;
    /// <summary>
    /// Working copy of the config player score flags. It is forced to Absolute_ArmiesToAdd when
    /// only one player is active.
    /// </summary>
    internal PlayerScoreType playerScoreType;

    //PRIVATE - AT START
    private float[] resultArmiesToAddPlayerTurn;
    private float[] resultArmiesPresent;
    private float[] resultArmiesDistribution;
    private float[] resultArmiesWeighted;
    private int[] resultCardCounts;
    private float[] resultCardArmies;
    private float[] cardsGainedFromDefeat;
    private float[] cardsLostOnDefeat;
    private bool[] defeatable;
    private float[] resultContinentScoreSum;
    private float[,] resultTerritoryChanges;
    private float[] resultCardFactor;
    private int[] resultReinforceMin;
    private float[,] resultTerritoryReinforceScore;
    private float[] resultReinforceArmies;
    private float[] resultReinforceEstimate;
    private int[] resultTurnCountAttackable;
    private int[] resultTurnCountReachable;
    private int[] resultTurnCountConqueredForCont;
    private int[] resultContinentTurnDifference;
    private int[] minTurnsOpponents;
    private int[] minTurnsOwner;
    /// <summary>
    /// Distance cap and divisor for the hostile-distance term of the territory reinforce score. It
    /// is read from baseAnalyzer on every init.
    /// </summary>
    private int maxDistance;
    /// <summary>
    /// When zero, the hostile-distance array is not fetched even if its flag is set.
    /// </summary>
    internal int hostileDistanceMax;
    /// <summary>
    /// Per-player copy of baseAnalyzer's hostile distances. A player contributes the
    /// hostile-distance term only when its value is above zero.
    /// </summary>
    private int[] playerHostileDistance;
    private int[] resultConnectedContinentOwner;
    private int[] resultPlayerCountPerContinent;
    private float[] resultPlayerStrengthPerContinent;
    private int[] resultStrongestPlayerPerContinent;
    private int[] resultBestPlayerPerContinent;
    private float[,] resultContinentScore;
    private float[,] resultContinentScoreNormalized;
    private float[,] resultContinentInfluence;
    private float[,] resultContinentArmiesWeighted;
    private int[][] resultContinentOrder;
    private int[,] resultContinentRank;
    private float[] resultTerritoryCountScore;
    private float[] resultContinentArmies;
    private float[] resultArmiesToAddSum;
    private float[] resultPlayerArmies;
    private float[] playerStrength;
    private float[] playerStrengthFactor;
    private float[] resultCardsEstimate;
    private float[] resultShareNormalized;
    private float[] resultArmiesShare;
    private float[] resultArmiesShareBoosted;
    private float[] resultThreatFactor;
    private float[] resultPlayerScore;
    private RuleProfile ruleProfile;
    private CardChanceCalculator cardChanceCalculator;
    /// <summary>
    /// True when the game resolves battles by comparing counts. Otherwise dice victory chances from
    /// UtilDice replace the armiesDifferenceCalculator curves.
    /// </summary>
    private bool isBattleTypeCount;
    /// <summary>
    /// Number of list positions counted as one turn in the turn-count methods: positions
    /// 0..cardsMaxPerTurn−1 give turn 0.
    /// </summary>
    private int cardsMaxPerTurn;
    private int cardsMax;
    /// <summary>
    /// Divisor that turns a movement count into a number of movement steps in the continent score.
    /// </summary>
    private int armiesMovementMax;
    private GameStatusType gameStatus;
    private Dictionary<int, int> lookupCache;
    /// <summary>
    /// Game objects and their counts, fetched from gameState on init. Every loop bound in the class
    /// comes from the three counts.
    /// </summary>
    private TerritoryStateBase[] territories;
    private int territoryCount;
    private ContinentStateBase[] continents;
    private int continentCount;
    private PlayerStateBase[] players;
    private int playerCount;

    /// <summary>
    /// Creates the helper objects and stores config and analyzer. All result arrays and counts
    /// remain unset until InitAtStartCalculateBestMove runs with OJ set.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH(Config config, OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP analyzer)
    {
      continentComparer = new COGAFPJHHGJCALLLOIFKJEMFIFNJGHGNDMEH.PNCJILGJKFNABNPDHBEKMLLLACOFDLOAJJPF();
      tempList = new FastArrayList_Int32(false);
      sourceDestList = SourceDestCombiList.CreateOrGetFromCache(4);
      analyzerHelper = new CNMAIOCOKADCPFIPDIEDCBLPFLFIAKGIIKNN.LLEFPBLGKACFLOEJCEMIPDFLHAGOLGJDKEEE();
      lookupCache = new Dictionary<int, int>();

      this.config = config;
      baseAnalyzer = analyzer;
    }

    /// <summary>
    /// Returns value / total clipped to [0, max]. A non-positive value gives 0, and a non-positive
    /// total gives max when value is positive. For example 3 of 4 with max 5 gives 0.75, and 30 of
    /// 4 gives 5.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private float CalcRatioCapped(int value, int total, float max)
    {
      // An empty or negative total cannot divide, so the sign of value alone picks between 0 and
      // max.
      if (total <= 0)
      {
        if (value <= 0)
          return (0);
        else
          return (max);
      }
      else
      {
        if (value <= 0)
          return (0);
        else
          if ((float)value / (float)(total) > max)
          return (max);
        else
          return ((float)value / (float)(total));
      }
    }

    /// <summary>
    /// Float variant of the capped ratio. Anything below float.Epsilon counts as zero for both
    /// value and total, so tiny totals never produce huge ratios.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private float CalcRatioCapped(float value, float total, float max)
    {
      if (total < float.Epsilon)
      {
        if (value < float.Epsilon)
          return (0);
        else
          return (max);
      }
      else
      {
        if (value < float.Epsilon)
          return (0);
        else
          if ((value / total) > max)
          return (max);
        else
          return (value / total);
      }
    }

    /// <summary>
    /// Accumulates a weighted term into a running weighted mean (sum / count). A perc of 0.6 with
    /// weight 0.5 adds 0.3 to sum and 0.5 to count. Weights above 1 are rejected with an exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal void AddPercToSum(float perc, float weight, ref float sum, ref float count)
    {
      if (weight > 1)
        throw new Exception("AddPercToSum error");
      // Above 1, sum and count both grow by perc*weight. The term therefore pulls the mean towards
      // 1 with a larger weight instead of pushing it past 1; perc 2 with weight 0.5 adds 1 to
      // each.
      if (perc > 1)
      {
        sum += perc * weight;
        count += perc * weight;
      }
      else
      {
        sum += perc * weight;
        count += weight;
      }
    }

    /// <summary>
    /// Computes (value + 1)^exponent − 1, which keeps 0 at 0 and bends larger values. With exponent
    /// 2, 0.5 becomes 1.25 and 0.25 becomes 0.5625.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private float CalcBoost(float value, float exponent)
    {
      return ((float)Math.Pow(value + 1, exponent) - 1);
    }

    //VIRTUAL
    //AT START

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] NNGBODLFFPLOGKOMOOGCDKCJJICDKEMHAFLL()
    {
      // Only the player whose turn it is gets a value; every other entry is zeroed first so
      // entries from an earlier state never survive.
      System.Array.Clear(resultArmiesToAddPlayerTurn, 0, resultArmiesToAddPlayerTurn.Length);
      resultArmiesToAddPlayerTurn[gameState.PlayerTurn.Player] = gameState.PlayerTurn.ArmiesToAdd * config.FCEIEFFJAKPLEPJIHHKDMKANOLDIHNBEGKBE;
      return (resultArmiesToAddPlayerTurn);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] NPNDJOLGGNHMJEKNHFFOPHGDLPLDBIFHHHEB()
    {
      // AA holds armies per territory. Each player's total is the sum over its own territory list,
      // scaled by a config factor.
      int[] AA = baseAnalyzer.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
      for (int i = 0; i < playerCount; i++)
      {
        float a = 0;
        FastArrayList_Int32_ReadOnly BB = players[i].Territories;
        int[] BBPA = BB.Array;
        for (int BBI = 0, BBS = BB.Count, j; BBI < BBS; BBI++)
        {
          j = BBPA[BBI];
          a += AA[j];
        }
        // A player with an empty territory list gets 0.
        resultArmiesPresent[i] = a * config.FBOKFNEPKMANAOKAGLOHACMKPJHECDFFKGMM;
      }
      return (resultArmiesPresent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] AJFDGHGDDLEBJHOHEPOPFLJEEOLJGOPPCMED()
    {
      // BC gives the player index per territory (int.MinValue when none), BD the armies per
      // territory, BE a per-player divisor, and BF the same count that init stores as
      // activePlayers.
      int[] BC = DGMOPGADOCPLPIHNPEMGDJHKMMIBHCACGAAK();
      int[] BD = baseAnalyzer.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
      int[] BE = baseAnalyzer.LFJIIINDNKIEKGPHHJPOPOELPLGJGENAGJBO();
      int BF = baseAnalyzer.KEHBNBGFIGHMBFDCHBOJIPOPPJCDACHCGHMC();

      System.Array.Clear(resultArmiesDistribution, 0, resultArmiesDistribution.Length);

      for (int i = 0; i < territoryCount; i++)
      {
        // Each held territory adds its armies minus one, so a territory with a single army adds
        // nothing.
        if (BC[i] != int.MinValue)
          resultArmiesDistribution[BC[i]] += BD[i] - 1;
      }

      // With at most two active players, the average per BE unit is damped by
      // distributionCalculator and multiplied back by BE. For example, a surplus of 12 over BE 4
      // gives p = 3, and the result is 3 * CalcY(3) * 4 * factor. With more players the raw
      // surplus is simply scaled.
      if (BF <= 2)
      {
        //Verteilung
        for (int Pi = 0; Pi < playerCount; Pi++)
        {
          float p = 0;
          // When BE is zero, p stays 0 and the player's result is 0.
          if (BE[Pi] > 0)
            p = (float)resultArmiesDistribution[Pi] / BE[Pi];

          p *= distributionCalculator.CalcY(p);
          resultArmiesDistribution[Pi] = p * BE[Pi] * config.IDGLPLMCEEDMDEGINNMLPMNKJNEEKCGOHPFO;
        }
      }
      else
      {
        //Erstbesiedlung
        for (int i = 0; i < playerCount; i++)
          resultArmiesDistribution[i] *= config.IDGLPLMCEEDMDEGINNMLPMNKJNEEKCGOHPFO;
      }

      return (resultArmiesDistribution);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] NDCNAIFBPPFIFFOPLAKHCOPAFPFKDODABKMO()
    {
      return (LOLHIFHOIJDMDGADDCHKGBMBCLMHJLHIOLPO());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] BMHCCEFGIHDCNEIDODFPHFJEKKEOIBFIJNOM()
    {
      // AA is a [player, territory] weight, AB the armies per territory, AC the continent of each
      // territory, and AD a [player, continent] turn count fed through continentTurnCalculator.
      float[,] AA = CEFKGGCNJJIBJOBFELPEFLBLNKPKCIJGKGCM();
      int[] AB = baseAnalyzer.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
      int[] AC = baseAnalyzer.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
      int[,] AD = IFBKJLGDGLGAELKPIEIANKHJBFDDKHIPKILB();

      for (int Ci = 0; Ci < playerCount; Ci++)
      {
        float c = 0;
        FastArrayList_Int32_ReadOnly C = players[Ci].Territories;
        int[] CB = C.Array;
        for (int CI = 0, CS = C.Count, Cn; CI < CS; CI++)
        {
          Cn = CB[CI];
          // Each territory of the player contributes weight × armies × curve value of that
          // player's turns to the territory's continent.
          c += AA[Ci, Cn] * AB[Cn] * continentTurnCalculator.CalcY(AD[Ci, AC[Cn]]);
        }

        resultArmiesWeighted[Ci] = c * config.FJBAFMJCEBHOGGHPJAECEACLACEPPGJKHHLO;
      }

      return (resultArmiesWeighted);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[,] CGDJPFGGCHLLCCKPCNCOJIIODDCDNFFCOPGE()
    {
      // P gives the player per territory, R the continent per territory, S[player, k] lists target
      // territory ids, T the list length used per player, and U holds territories handled after
      // the attack loop.
      int[] P = baseAnalyzer.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
      int[] Q = baseAnalyzer.EPIFNLGODJGCBDFEOBLFLOJNLMICJDBNIKHC();
      int[] R = baseAnalyzer.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
      int[,] S = baseAnalyzer.KCFONHIIKJIBPFMELFOEAMBLJEIDALNEFIAK();
      int[] T = baseAnalyzer.MFMKJEFPDNFIGEEFBALLKJBMKCDEHLGFJIGJ();
      FastArrayList_Int32 U = baseAnalyzer.IHMKFIJPJCCKEMCGNIAICLECNEFIFKAAPAFK();

      System.Array.Clear(resultTerritoryChanges, 0, resultTerritoryChanges.Length);

      // Counted battles move a whole territory per attack. Dice battles move only the victory
      // chance, so the attacker gains and the defender loses the same fractional amount on that
      // continent.
      if (isBattleTypeCount)
      {
        for (int Vi = 0; Vi < playerCount; Vi++)
        {
          for (int Vj = 0; Vj < T[Vi]; Vj++)
          {
            // Vk is the k-th listed target of attacker Vi; h is its continent and e the player
            // currently holding it.
            int Vk = S[Vi, Vj];
            int h = R[Vk];
            int e = P[Vk];
            resultTerritoryChanges[Vi, h] += 1;       //als eigenes Gebiet
            resultTerritoryChanges[e, h] -= 1;        //erobertes Gebiet
          }
        }
      }
      else
      {
        // j gives the armies per territory (the defenders) and W[player, k] the attacking armies
        // matched to the same list position.
        int[] j = baseAnalyzer.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
        int[,] W = baseAnalyzer.GEKBAOHGLBFCGFKOGFGHCIDGPANDFLGHBJCI();

        for (int Vi = 0; Vi < playerCount; Vi++)
        {
          for (int Vj = 0; Vj < T[Vi]; Vj++)
          {
            int Vk = S[Vi, Vj];
            int h = R[Vk];
            int e = P[Vk];
            int H = j[Vk];

            int I = W[Vi, Vj];

            // For example, a 0.7 victory chance adds 0.7 to the attacker's continent count and
            // subtracts 0.7 from the defender's.
            float O = UtilDice.CalcChanceOfVictoryNo1(I, H);
            resultTerritoryChanges[Vi, h] += O;
            resultTerritoryChanges[e, h] -= O;
          }
        }
      }

      // Territories in U whose Q entry names a player cost that player one territory on the
      // territory's continent, whichever battle type is in use.
      int[] Vn = U.Array;
      for (int Vo = U.Count, Vp = 0; Vp < Vo; Vp++)
      {
        int Pn = Vn[Vp];

        int Pp = R[Pn];
        int Pq = Q[Pn];

        if (Pq != int.MinValue)     //Wo gabs einen Kampf um dieses Territorium?
        {
          if (isBattleTypeCount)
          {
            resultTerritoryChanges[Pq, Pp] -= 1;
          }
          else
          {
            resultTerritoryChanges[Pq, Pp] -= 1;
          }
        }
      }

      return (resultTerritoryChanges);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[,] BOIDNNCAKLMJLEKGPEFGCOLNIEJJFONODKHC()
    {
      return (EPHKNOCLFPKEAMCJEGDNMMLOOMGBOMIJKOJK());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] KKAHJCFBGNFBBGGGJDMMLKOMAAKBNCPMBDLN()
    {
      return baseAnalyzer.CHBJFBHKAPGDOBELGDIIBMOBDJHBLMDDCOBN();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] NFPEOFGBAKLLAOLNLFJJDPFKHCLILNJMIOMJ()
    {
      // Starts from baseAnalyzer's card counts per player and then removes cards gained in the
      // simulated moves.
      int[] CD = baseAnalyzer.CHBJFBHKAPGDOBELGDIIBMOBDJHBLMDDCOBN();

      for (int i = 0; i < playerCount; i++)
        resultCardCounts[i] = CD[i];

      // Hard casts: the state and each stacked move must be the AI variants, otherwise the casts
      // throw InvalidCastException.
      var CD1 = ((GameStateVolatileAI)(object)gameState);
      // Every move on the stack subtracts the cards its player received, giving the count before
      // those moves.
      for (int CD2 = CD1.MoveStack.Count, CD3 = 0; CD3 < CD2; CD3++)
      {
        var CD4 = (MoveAI)(object)CD1.MoveStack[CD3];
        resultCardCounts[CD4.Player] -= CD4.CountCardsReceived;
      }

      // Clamped at zero so a player credited with more received cards than it holds never shows a
      // negative count.
      for (int i = 0; i < playerCount; i++)
      {
        if (resultCardCounts[i] < 0)
          resultCardCounts[i] = 0;
      }

      return (resultCardCounts);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] PAPNHHGNJPDBKEJOMEEBIGEFGGCKPPJIACHD()
    {
      // Every player gets the same config card factor.
      for (int i = 0; i < playerCount; i++)
        resultCardFactor[i] = config.CFCBKNOHCCOCFMGMKOHJMOGHAFKJHGLODCEL;
      return (resultCardFactor);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] GGIENDMEOJPKJEDCFLOHJCBJAMALIPLEFBIE()
    {
      // The first call's return value is not used. CC holds the card counts per player and CD a
      // per-player value whose zero entries force zero card armies.
      LJDGFJEICJFMKPJNBLBPECFBMPCODNCDAENO();
      int[] CC = OIFICJIDNCAJDJNACFPCFMPDKGPEAHBPDFBH();
      int[] CD = baseAnalyzer.KJLHOLNCDMIPHIJBNKKLKMIFBOAKKOKPOBFB();

      // The three gain/loss arrays are cleared every call, because the defeat branch below only
      // adds to them.
      System.Array.Clear(cardsGainedFromDefeat, 0, cardsGainedFromDefeat.Length);
      System.Array.Clear(cardsLostOnDefeat, 0, cardsLostOnDefeat.Length);
      System.Array.Clear(defeatable, 0, defeatable.Length);

      // When defeating an opponent passes its cards on, each attacker/victim pair gets an estimate
      // of the extra armies from the combined hand.
      if (ruleProfile.CardsDefeatedOpponent == true)
      {
        int[,] CG = baseAnalyzer.CKLMEHGDBGGLAFCIEANIKMBGMMAHHBNIDOLG();
        for (int i = 0; i < playerCount; i++)
        {
          for (int j = 0; j < playerCount; j++)
          {
            // Pairs whose CG entry is int.MaxValue are skipped, as is a player paired with itself.
            if (i != j && CG[i, j] != int.MaxValue)
            {
              float CI = cardChanceCalculator.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Infantry, CC[i]);
              float CJ = cardChanceCalculator.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Infantry, CC[i] + CC[j]);
              // The extra armies are the combined-hand estimate minus CG[i, j] minus i's own
              // estimate. For example CJ 10, CG 3, CI 4 gives CK 3, which is credited to i and
              // debited from j.
              float CK = CJ - CG[i, j] - CI;
              if (CK > 0)
              {
                cardsGainedFromDefeat[i] += CK;
                cardsLostOnDefeat[j] += CK;
                defeatable[j] = true;
              }
            }
          }
        }
      }

      //building the scores-Array
      for (int i = 0; i < playerCount; i++)
      {
        // A zero in CD gives zero card armies even when the player holds cards.
        if (CD[i] == 0)
        {
          resultCardArmies[i] = 0;
        }
        else
        {
          resultCardArmies[i] = 0;
          // The base estimate is scaled by the card factor, but defeat gains and losses are added
          // unscaled. The total is floored at 0.
          resultCardArmies[i] += cardChanceCalculator.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Infantry, CC[i]) * config.CFCBKNOHCCOCFMGMKOHJMOGHAFKJHGLODCEL;
          resultCardArmies[i] += cardsGainedFromDefeat[i];
          resultCardArmies[i] -= cardsLostOnDefeat[i];
          if (resultCardArmies[i] < 0)
            resultCardArmies[i] = 0;
        }
      }
      return (resultCardArmies);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] FCEEKNOCCOEEHFBGNKBJLEHCLPGAPPGDGKIP()
    {
      // A is a [player, continent] score matrix; each player's sum over all continents is scaled
      // by a config factor.
      float[,] A = FFFDDLLEGHABNNOEFIEEEFNNGFOMPDIEPHPA();
      //Init
      for (int i = 0; i < playerCount; i++)
        resultContinentScoreSum[i] = 0;

      for (int i = 0; i < playerCount; i++)
        for (int j = 0; j < continentCount; j++)
          resultContinentScoreSum[i] += A[i, j] * config.DLHAHEPCANPKGGOCIHACELNGOJKDECAIDJDI;

      return (resultContinentScoreSum);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] CFKLFEBJMMOOLCFKDPJFLGNNOHGDCIJACNAB()
    {
      //Init
      for (int i = 0; i < playerCount; i++)
        resultReinforceMin[i] = ruleProfile.ReinforceMin;

      return (resultReinforceMin);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[,] JEBOLHIDMCCLOFOLDJOMLMFNNKDNAGHDNCPA()
    {
      // The matrix is cleared first, so only territories with a player are written and the rest
      // read 0.
      System.Array.Clear(resultTerritoryReinforceScore, 0, resultTerritoryReinforceScore.Length);

      // With no reinforce flags set, the caller gets the all-zero matrix.
      if (config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP == TerritoryReinforceScoreType.NONE)
        return (resultTerritoryReinforceScore);

      int[] AG = null, AH = null, AI = null, AK = null;

      int[] AB = baseAnalyzer.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
      int[] AC = baseAnalyzer.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();

      float[,] AJ = null;
      int[] AL = null;

      // AF maps a value in [0, 2·(continentCount−1)] onto [0, 1]. With five continents AF is 1/8.
      // A single continent keeps AF at 1.
      float AF = 1;
      if (continentCount > 1)
        AF = 1.0f / ((continentCount - 1) * 2);

      // Each input array is fetched only when its flag is set; the per-territory loop below tests
      // the same flags before indexing them.
      if ((config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP & TerritoryReinforceScoreType.ChanceConqueredForCard_OptimumCardsPot) == TerritoryReinforceScoreType.ChanceConqueredForCard_OptimumCardsPot)
        AG = JGEPAKIPHJBOAGAGAEKHEEOJPLKPLBCIKPHM();
      if ((config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP & TerritoryReinforceScoreType.ChanceConqueredForCard) == TerritoryReinforceScoreType.ChanceConqueredForCard)
        AH = EKBNIEIHDGPDANAACPCBPEFDFPEJHPELFODE();
      if ((config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP & TerritoryReinforceScoreType.ChanceConqueredForCont) == TerritoryReinforceScoreType.ChanceConqueredForCont)
        AI = NLFAEDAALMNMGJILONKAPBCLALNMCDKCPGDH();
      if ((config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP & TerritoryReinforceScoreType.MinDistance_HostileTerr) == TerritoryReinforceScoreType.MinDistance_HostileTerr && hostileDistanceMax > 0)
        AK = NIAPBEDFPJEAFIHNEAMNDECLFDMGLLABGDGG();
      if ((config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP & TerritoryReinforceScoreType.PlayerCont_Armies_ContInfluence) == TerritoryReinforceScoreType.PlayerCont_Armies_ContInfluence)
      {
        AJ = NDMMJHBLOFALNEAGIEBAGNHCKBHNMGBMIODL();
        AL = baseAnalyzer.LLJLPBPFMLABEIOKIBCPCCKKENNECKBOALCO();
      }

      // For each territory with a player, the enabled terms are averaged: Ja sums the term values
      // and Jb counts them.
      for (int i = 0; i < territoryCount; i++)
      {
        if (AB[i] != int.MinValue)
        {
          float Ja = 0;
          int Jb = 0;

          if ((config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP & TerritoryReinforceScoreType.ChanceConqueredForCard_OptimumCardsPot) == TerritoryReinforceScoreType.ChanceConqueredForCard_OptimumCardsPot)
          {
            // int.MaxValue counts as certainty (1). Otherwise the term is 1 − base^n, so base 0.5
            // with n = 2 gives 0.75.
            if (AG[i] == int.MaxValue)
              Ja += 1;
            else
              Ja += 1 - (float)Math.Pow(config.DAIAOLGGKOOCGLKCNJKGDAKNIMAGOOJEOAFH, AG[i]);
            Jb += 1;
          }
          if ((config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP & TerritoryReinforceScoreType.ChanceConqueredForCard) == TerritoryReinforceScoreType.ChanceConqueredForCard)
          {
            if (AH[i] == int.MaxValue)
              Ja += 1;
            else
              Ja += 1 - (float)Math.Pow(config.DAIAOLGGKOOCGLKCNJKGDAKNIMAGOOJEOAFH, AH[i]);
            Jb += 1;
          }
          if ((config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP & TerritoryReinforceScoreType.ChanceConqueredForCont) == TerritoryReinforceScoreType.ChanceConqueredForCont)
          {
            // The value is shifted by continentCount − 1 and scaled by AF. With five continents, a
            // value of 2 gives (2 + 4) / 8 = 0.75.
            int Jc = AI[i] + (continentCount - 1);
            Ja += Jc * AF;
            Jb += 1;
          }
          // This term applies only to players with a positive hostile distance. The distance is
          // clamped to maxDistance and divided by it, so values at or beyond the cap give 1.
          if ((config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP & TerritoryReinforceScoreType.MinDistance_HostileTerr) == TerritoryReinforceScoreType.MinDistance_HostileTerr && playerHostileDistance[AB[i]] > 0)
          {
            int Jd = AK[i];
            if (Jd > maxDistance)
              Jd = maxDistance;
            Ja += (float)Jd / maxDistance;
            Jb += 1;
          }
          if ((config.AIPEPICHAPMHNOJFALJCBLAMMCAEGFKPIGNP & TerritoryReinforceScoreType.PlayerCont_Armies_ContInfluence) == TerritoryReinforceScoreType.PlayerCont_Armies_ContInfluence)
          {
            // The player's influence on the territory's continent is divided by that continent's
            // base value from AL; the division is in float.
            Ja += AJ[AB[i], AC[i]] / AL[AC[i]];
            Jb += 1;
          }

          // With no term counted the score stays 0, which avoids a division by zero.
          float Je = 0;
          if (Jb > 0)
            Je = Ja / Jb;
          resultTerritoryReinforceScore[AB[i], i] = Je;
        }
      }

      return (resultTerritoryReinforceScore);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[,] MNKLAKKPHJLHJDIJNCMKHAOAPNNLCPFBAEGB()
    {
      return (DPCCJHIOHKJBIALODPCMFNMNIDHBEJDOPEFK());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[,] MNOJJFMCAOHIGDFPNBMFBOHAGPCCJEBNDDLL()
    {
      return (baseAnalyzer.HNHHGLLHCDEEAMABGDHIBFNDLEBBFBEANFLL());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] FHBMDDKFBMGBFJEHBAJIPHDCHAAMMGKAMDEG()
    {
      // GA is a [player, continent] count; its row sum divided by the territories-per-army rule
      // gives the base reinforcement.
      int[,] GA = BPLPPDIIHGJHFAPLHJFCDLHPPMBEHNJKCIBJ();
      float GB = ruleProfile.ReinforceTerritoriesPerArmy;
      int GC = ruleProfile.ReinforceMin;

      for (int i = 0; i < playerCount; i++)
      {
        int GD = 0;
        for (int j = 0; j < continentCount; j++)
          GD += GA[i, j];
        // Math.Round rounds halves to even, so 13.5 / 3 = 4.5 gives 4, while 14 / 3 ≈ 4.67 gives
        // 5. The result is then raised to ReinforceMin.
        int GE = (int)Math.Round((double)GD / GB);
        if (GE < GC)
          GE = GC;

        //make possible that all armies can be placed...
        int GF = players[i].CalcArmiesToAddPotential(GE);
        // Capped by what the player can actually add, as reported by CalcArmiesToAddPotential for
        // the requested amount.
        if (GE > GF)
          GE = GF;

        resultReinforceArmies[i] = GE * config.DFDICEJJDPEJEHOLLJDDOKCBBGPCPPFBLFMA;
      }

      return (resultReinforceArmies);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] AEPMBBCNPDOCEGFEAFFLIBJJBLEAFCDMDHBI()
    {
      // GH is a [player, territory] weight; GI is a per-player floor for the estimate.
      float[,] GH = CEFKGGCNJJIBJOBFELPEFLBLNKPKCIJGKGCM();
      int[] GI = EBAPNFBLKKIDINNBAFIDHCNGIEABGENDCIJA();

      //Durchschnitt aller
      float GG = 0;
      // GG is the average, over territories, of the weight summed across all players.
      for (int i = 0; i < playerCount; i++)
        for (int j = 0; j < territoryCount; j++)
          GG += GH[i, j];
      GG /= territoryCount;

      // GJ normalises the weights so an average territory counts as one territory in the
      // territories-per-army rule. If the average is not positive, the plain 1 / rule is used.
      float GJ = 1f / ruleProfile.ReinforceTerritoriesPerArmy;
      if (GG > float.Epsilon)
        GJ = 1f / GG / ruleProfile.ReinforceTerritoriesPerArmy;

      //DataSetup
      System.Array.Clear(resultReinforceEstimate, 0, resultReinforceEstimate.Length);

      // Only positive weights count, so negative entries never lower a player's estimate.
      for (int i = 0; i < playerCount; i++)
      {
        for (int j = 0; j < territoryCount; j++)
          if (GH[i, j] > float.Epsilon)
          resultReinforceEstimate[i] += GH[i, j] * GJ;
      }

      for (int i = 0; i < playerCount; i++)
      {
        // Players without territories get 0 regardless of the floor.
        if (players[i].Territories.Count == 0)
          resultReinforceEstimate[i] = 0;
        else
        {
          float GK = resultReinforceEstimate[i];
          if (GK < GI[i])
            GK = GI[i];

          // Compares the reinforcement with and without the flag. If the flagged value is smaller,
          // the estimate is scaled by their ratio, for example 3 / 6 = 0.5, with a floor of
          // 0.00001 so it never vanishes.
          int GL = gameState.CalcArmiesToAddReinforce(i, false);
          int GM = gameState.CalcArmiesToAddReinforce(i, true);
          float GN = 1f;
          if (GM < GL)
          {
            GN = (float)GM / GL;
            if (GN < 0.00001f)
              GN = 0.00001f;
          }

          //Speichern
          resultReinforceEstimate[i] = GK * GN * config.FCKHHMBHJIADNFCNPHIFHKAAACMINAJDDJEA;
        }
      }

      return (resultReinforceEstimate);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] GLOIPHGFFAIKOLJLOPELDDEFAIEPAJHNJPBH()
    {
      // GP gives each player's list length and GQ[player, k] the listed territory ids.
      int[] GP = baseAnalyzer.NICHKBGOINACBEGFMIEKNEFLAMOLIPNAACJI();
      int[,] GQ = baseAnalyzer.KCFONHIIKJIBPFMELFOEAMBLJEIDALNEFIAK();

      // int.MaxValue marks territories that appear in no player's list.
      for (int i = 0; i < territoryCount; i++)
        resultTurnCountAttackable[i] = int.MaxValue;

      for (int i = 0; i < playerCount; i++)
      {
        int GR = GP[i];
        for (int j = 0; j < GR; j++)
        {
          // List position k falls in turn k / cardsMaxPerTurn. With 3 per turn, positions 0–2 give
          // 0 and positions 3–5 give 1.
          int GS = j / cardsMaxPerTurn;
          int GT = GQ[i, j];
          // The smallest turn across all players is kept per territory.
          if (GS < resultTurnCountAttackable[GT])
            resultTurnCountAttackable[GT] = GS;
        }
      }
      return (resultTurnCountAttackable);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] FHIAEGDPCLIMNEHKOAHKPPFJGFFEBKFGNCIA()
    {
      // Same list array as the attackable count, but read up to a different per-player length, GU.
      int[] GU = baseAnalyzer.MFMKJEFPDNFIGEEFBALLKJBMKCDEHLGFJIGJ();
      int[,] GV = baseAnalyzer.KCFONHIIKJIBPFMELFOEAMBLJEIDALNEFIAK();

      for (int i = 0; i < territoryCount; i++)
        resultTurnCountReachable[i] = int.MaxValue;

      for (int i = 0; i < playerCount; i++)
      {
        int GW = GU[i];
        for (int j = 0; j < GW; j++)
        {
          int GX = j / cardsMaxPerTurn;
          int GY = GV[i, j];
          if (GX < resultTurnCountReachable[GY])
            resultTurnCountReachable[GY] = GX;
        }
      }
      return (resultTurnCountReachable);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] DEMMAAMCKHIEDILFNNHKABEHBAJLHJMOJHFH()
    {
      throw new Exception("The method or operation Calc_Terr_TurnCount_ConqueredForCont is not implemented.");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] EFKDEPINFINBMAIALIPDIINHNFJJPAEFBALD()
    {
      // HB[player, continent] is a turn count; HC gives the player per territory.
      int[,] HB = IFBKJLGDGLGAELKPIEIANKHJBFDDKHIPKILB();
      int[] HC = baseAnalyzer.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();

      // Both minima start at continentCount − 1, which therefore caps every value.
      for (int i = 0; i < territoryCount; i++)
      {
        minTurnsOwner[i] = continentCount - 1;
        minTurnsOpponents[i] = continentCount - 1;
      }

      for (int HI = 0; HI < continentCount; HI++)
      {
        FastArrayList_Int32_ReadOnly BA = continents[HI].Territories;
        int[] BB = BA.Array;
        for (int BI = 0, BS = BA.Count, i; BI < BS; BI++)
        {
          i = BB[BI];

          // For each held territory, its continent's turn count is split into the best value of
          // its own player and the best value among all other players.
          if (HC[i] != int.MinValue)
          {
            for (int Pi = 0; Pi < playerCount; Pi++)
            {
              int HJ = HB[Pi, HI];
              if (HC[i] == Pi)
              {
                if (HJ < minTurnsOwner[i])
                  minTurnsOwner[i] = HJ;
              }
              else
              {
                if (HJ < minTurnsOpponents[i])
                  minTurnsOpponents[i] = HJ;
              }
            }
          }
        }
      }

      // Positive means opponents need more turns than the territory's own player. For example, 3
      // for the best opponent and 1 for the player gives 2. Territories with no player keep both
      // caps and give 0.
      for (int i = 0; i < territoryCount; i++)
        resultContinentTurnDifference[i] = minTurnsOpponents[i] - minTurnsOwner[i];

      return (resultContinentTurnDifference);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] OAFKEPLNAOOFKCOKKIAKGBNBPAEAKLCJIFOC()
    {
      return baseAnalyzer.KLBGAKOOBIEKPBIOIGDEDNAGFOMHCKKJMDKG();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] BPPIACALNBNBPMAJBCJHHIEHBLFEGHFEOMLO()
    {
      // HM gives the player per territory, HN the continent per territory, and HO the player
      // assigned to each continent (int.MinValue when none).
      int[] HM = baseAnalyzer.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
      int[] HN = baseAnalyzer.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
      int[] HO = baseAnalyzer.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP();

      // Every territory is seeded with the player assigned to its continent.
      for (int i = 0; i < territoryCount; i++)
        resultConnectedContinentOwner[i] = HO[HN[i]];

      // Every seeded territory spreads its player index to neighbouring territories held by the
      // same player that are still unmarked.
      for (int i = 0; i < territoryCount; i++)
      {
        if (resultConnectedContinentOwner[i] != int.MinValue)
          SpreadContinentOwner(i, HM);
      }

      return (resultConnectedContinentOwner);
    }

    /// <summary>
    /// Depth-first flood fill through neighbours. A neighbour is marked only while it still holds
    /// int.MinValue, so each territory is written once and the recursion ends.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpreadContinentOwner(int territory, int[] owners)
    {
      FastArrayList_Int32_ReadOnly m = territories[territory].Neighbors;

      int[] ma = m.Array;
      for (int mi = 0, mj = m.Count, mk; mi < mj; mi++)
      {
        mk = ma[mi];
        if (owners[mk] == owners[territory] && resultConnectedContinentOwner[mk] == int.MinValue)
        {
          // The written value is the spreading territory's own player from owners.
          resultConnectedContinentOwner[mk] = owners[territory];
          SpreadContinentOwner(mk, owners);
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] LPMINFIIAFAMGKAAHEABCDCBAKDLNGOGLJAM()     //count
    {
      // ML is a [player, continent] presence count. A continent's result counts players with a
      // positive entry.
      int[,] ML = baseAnalyzer.LCAHBCBDEDNJEEBCLHNAIDHMOHNDMGBMOKMB();

      for (int i = 0; i < continentCount; i++)
      {
        int MN = 0;
        for (int j = 0; j < playerCount; j++)
        {
          if (ML[j, i] > 0)
            MN++;
        }
        resultPlayerCountPerContinent[i] = MN;
      }
      return (resultPlayerCountPerContinent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] OEPLFDLNAMDPJPJFBDKCFHIONDPGKJBDJNKB()    //strength
    {
      // Adds up the per-player values of MP for every player present on the continent.
      int[,] MO = baseAnalyzer.LCAHBCBDEDNJEEBCLHNAIDHMOHNDMGBMOKMB();
      float[] MP = CEOLOOKOLDPPAEBIHIFCNLFJFPIONEHIEOFO();
      for (int Oi = 0; Oi < continentCount; Oi++)
      {
        float MN = 0;
        for (int j = 0; j < playerCount; j++)
        {
          if (MO[j, Oi] > 0)
            MN += MP[j];
        }
        resultPlayerStrengthPerContinent[Oi] = MN;
      }
      return (resultPlayerStrengthPerContinent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] BHHNJLIGEENNDANJNICGPAKBJPPDJELPOIAL()
    {
      float[,] values = ODOCAIHJOOKIDPBFKNMBJBIGAMBANKCHPJIB();
      for (int i = 0; i < continentCount; i++)
      {
        // Argmax over players per continent. Ties keep the lower index, and player 0 wins when all
        // values are equal.
        int best = 0;
        float bestValue = values[best, i];
        for (int j = 1; j < playerCount; j++)
        {
          if (values[j, i] > bestValue)
          {
            best = j;
            bestValue = values[j, i];
          }
        }
        resultStrongestPlayerPerContinent[i] = best;
      }
      return (resultStrongestPlayerPerContinent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] BIAEHEJAGEEMGNNGNEGENPABAJDPNMGDLCCF()
    {
      float[,] values = KEANACDNPIFOMOMBMDICNJIBHBJCDIAOJFKF();
      for (int i = 0; i < continentCount; i++)
      {
        int best = 0;
        float bestValue = values[best, i];
        for (int j = 1; j < playerCount; j++)
        {
          if (values[j, i] > bestValue)
          {
            best = j;
            bestValue = values[j, i];
          }
        }
        resultBestPlayerPerContinent[i] = best;
      }
      return (resultBestPlayerPerContinent);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] AAIAIOJFGNEOMFOBEIJLFKJCEOFECDGKJOKE()
    {
      // Per-player count from baseAnalyzer, scaled by a config factor.
      int[] Oi = baseAnalyzer.IHAGGDBDAHMBIBEMMKFAGIBCFFFNEJNEHDBI();

      for (int i = 0; i < playerCount; i++)
        resultTerritoryCountScore[i] = Oi[i] * config.FAGOCAPGGGLJKCJJBFFCEBIHKPOPHCLGPBAL;

      return (resultTerritoryCountScore);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[,] DPMHFEJHFKIIEDAHJKGOEIIEILHIKOKIJPHP()
    {
      // With both continent score flag sets empty, every player/continent score is zero.
      if (config.AJIPLJHIHBEBCHMIJNFJBFBBDECCKJCINFDC == ContinentOccupiedScoreType.NONE &&
        config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH == ContinentNotOccupiedScoreType.NONE)
      {
        System.Array.Clear(resultContinentScore, 0, resultContinentScore.Length);
        return (resultContinentScore);
      }

      // Inputs stay null unless a flag below needs them. The scoring loop reads each one only
      // under the same flag.
      int[,] presence = null;
      int[,] attackArmies = null;
      int[,] defenseArmies = null;
      int[,] defenseArmiesCards = null;
      int[,] defendArmies = null;
      int[,] attackReserve = null;
      int[] armies = null;
      int[,] conquerDifference = null;
      int[,] occupyRemaining = null;
      int[,] occupyNeeded = null;
      int[,] hostilePresence = null;
      int[,] outsideTerritories = null;
      int[,] outsideTerritoriesCards = null;
      float[,] occupiedPerc = null;
      int[,] movementCount = null;
      int[,] movementBonus = null;

      if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.Conquer) == ContinentNotOccupiedScoreType.Conquer)
      {
        attackArmies = baseAnalyzer.AKAAKMIJDHEOAMHBLICEGGBOBPKLPBLGHHNI();
        defendArmies = baseAnalyzer.LPIEABCJGEIJDIGIMDDJDHEBKMAJKOALIJGI();
        attackReserve = baseAnalyzer.ADCJFMGGKOOIMFHHDMAOAKKPHGLIPMBKMCGC();
      }
      if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.CountOpponents_SAPAMI) == ContinentNotOccupiedScoreType.CountOpponents_SAPAMI)
      {
        // Some of these calls are made without using their return values.
        baseAnalyzer.GPJGJOPKEHEPNELFNPBJKNODMKJBFKEAKMCL();
        CAOOMIPKBPCCKNFIKFPIPHKAEOCJHGGPJCGE();
      }
      if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.DefenseAfterOccupy_CardsCardsPotCont) == ContinentNotOccupiedScoreType.DefenseAfterOccupy_CardsCardsPotCont)
      {
        defenseArmiesCards = baseAnalyzer.GAOCHBHGAINMCBCHIGLOMKLCKOLPHAPFFDHC();
      }
      if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.Perc_ArmiesToAdd) == ContinentNotOccupiedScoreType.Perc_ArmiesToAdd)
      {
        CFKANGPBHMMKEIJBOCFPIMHBGBBNDLBAHLCF();
        CEOLOOKOLDPPAEBIHIFCNLFJFPIONEHIEOFO();
      }
      if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.Perc_ArmiesToAdd_BestOpponent) == ContinentNotOccupiedScoreType.Perc_ArmiesToAdd_BestOpponent)
        CEOLOOKOLDPPAEBIHIFCNLFJFPIONEHIEOFO();
      if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.Perc_CountTerr_Conquer_FromOutside) == ContinentNotOccupiedScoreType.Perc_CountTerr_Conquer_FromOutside)
      {
        hostilePresence = baseAnalyzer.HNHHGLLHCDEEAMABGDHIBFNDLEBBFBEANFLL();
        outsideTerritories = baseAnalyzer.NAOMGDKHBIEEDGAPPKDLLKFBAKNBAJDJAJLH();
      }
      if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.Perc_CountTerr_Conquer_FO_CardsCardsPotCont) == ContinentNotOccupiedScoreType.Perc_CountTerr_Conquer_FO_CardsCardsPotCont)
      {
        hostilePresence = baseAnalyzer.HNHHGLLHCDEEAMABGDHIBFNDLEBBFBEANFLL();
        outsideTerritoriesCards = baseAnalyzer.GANBMHGFHLBCLCLKPGMPDCMECJHJNIDFJFBI();
      }
      if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.Perc_SAPAMI) == ContinentNotOccupiedScoreType.Perc_SAPAMI)
      {
        baseAnalyzer.GPJGJOPKEHEPNELFNPBJKNODMKJBFKEAKMCL();
      }
      if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.PercTerrOccupied) == ContinentNotOccupiedScoreType.PercTerrOccupied)
      {
        occupiedPerc = baseAnalyzer.JEEGDBJIMKPPBDGFMGELDJGGDDOAPJICMLMH();
      }
      if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.MovementsOccupyAfterConquer) == ContinentNotOccupiedScoreType.MovementsOccupyAfterConquer)
      {
        movementCount = baseAnalyzer.KCAHKIDGPBJFBGEJLGODNFDNHCKOMIOLJFHE();
        movementBonus = baseAnalyzer.BBACHBDEHBLPCALOKCEKBLOOBEKOCKAJPDBF();
      }

      // These arrays are read unconditionally: presence, armies per territory, conquer difference,
      // armies remaining after occupation, armies needed, defence needs and continent owners.
      presence = baseAnalyzer.LCAHBCBDEDNJEEBCLHNAIDHMOHNDMGBMOKMB();
      armies = baseAnalyzer.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
      conquerDifference = baseAnalyzer.GAJIMNLOOEMEFLKIBPAJGENBLBMILMPKBCIN();
      occupyRemaining = baseAnalyzer.KCBEJKCNFMAFKGGJOJMCKNEMAINJNHJALDGK();
      occupyNeeded = baseAnalyzer.INFKJGIGLMOPEHDLIGLKNLPPKHBPADEIKFBF();
      defenseArmies = baseAnalyzer.CBCOGCDNFMICFBGMKOGDOJBIPENCFMNNNAIO();
      int[] owners = baseAnalyzer.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP();
      baseAnalyzer.EDPELCHLNOCFBEFIMOHMKLCCJJPKHHFAFOOP();

      // CN caps the outside-territory ratio at 5; CO, CO2 and CO3 weight the not-occupied average,
      // the occupied bonus and the occupied average.
      float CN = 5;
      float CO = 0;
      float CO2 = 0;
      float CO3 = 0;

      CO = config.NEBFNFDDPMDMNCFDHBMAPIFKKIHNFJKIEBFF;
      CO2 = config.BJNEEOAACOOIHJKMHPBNHNMGPFPIHFFHGAKJ;
      CO3 = config.KPFKAKOFANGHGOKKLKMDOKLDHPLHCGLFACDO;

      for (int i = 0; i < playerCount; i++)
      {
        for (int j = 0; j < continentCount; j++)
        {
          ContinentStateBase C = continents[j];
          int[] CT = C.Territories.Array;
          int CC = C.Territories.Count;
          // A player with no presence on a continent scores 0 there.
          bool present = presence[i, j] > 0;
          float P = 0;
          float Q = 0;

          if (!present)
          {
            resultContinentScore[i, j] = 0;
          }
          else
          {
            // The continent's owner gets P = Q = 1, so its not-occupied part is exactly CO.
            if (owners[j] == i)
            {
              P = 1;
              Q = 1;
            }
            else
            {
              // S is the conquer army difference, T the armies left after occupying, and U the
              // armies still needed for the continent.
              int S = conquerDifference[i, j];
              int T = occupyRemaining[i, j];
              int U = occupyNeeded[i, j];

              // Each enabled term adds a value near [0, 1] to P and one unit of weight to Q, and
              // the score uses their mean.
              if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.Conquer) == ContinentNotOccupiedScoreType.Conquer)
              {
                // Counted battles map S through the difference curve. Dice battles use the chance
                // of attacking armies minus the reserve against the defenders.
                if (isBattleTypeCount)
                  P += armiesDifferenceCalculator.CalcY(S);
                else
                  P += UtilDice.CalcChanceOfVictoryNo1(attackArmies[i, j] - attackReserve[i, j], defendArmies[i, j]);
                Q++;
              }
              if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.OccupyAfterConquer) == ContinentNotOccupiedScoreType.OccupyAfterConquer)
              {
                P += armiesDifferenceCalculator.CalcY(T);
                Q++;
              }
              // The movement term counts even when S is negative, adding 0 to P but 1 to Q, so the
              // mean is lowered.
              if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.MovementsOccupyAfterConquer) == ContinentNotOccupiedScoreType.MovementsOccupyAfterConquer)
              {
                if (S >= 0)
                {
                  // Movement steps are (count − 1) / armiesMovementMax, floored at 0. For example,
                  // 7 movements with a maximum of 3 give 2, before the rounded bonus is added.
                  int W = (movementCount[i, j] - 1) / armiesMovementMax;      //count armies movements
                  if (W < 0)
                    W = 0;
                  W += (int)Math.Round(movementBonus[i, j] * 1f);

                  P += config.FCIDPAPGENOGOPAMLIICPIPAPLLGLMNBKMEB.CalcY(W);
                }
                else
                {
                  P += 0;
                }
                Q++;
              }
              if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.DefenseAfterOccupy) == ContinentNotOccupiedScoreType.DefenseAfterOccupy)
              {
                // A negative remainder after occupying scores 0 but still counts in Q.
                if (T >= 0)
                {
                  if (isBattleTypeCount)
                    P += armiesDifferenceCalculator.CalcY(T - defenseArmies[i, j]);
                  else
                    P += UtilDice.CalcChanceOfVictoryNo1(T, defenseArmies[i, j]);
                }
                else
                {
                  P += 0;
                }
                Q++;
              }
              if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.DefenseAfterOccupy_CardsCardsPotCont) == ContinentNotOccupiedScoreType.DefenseAfterOccupy_CardsCardsPotCont)
              {
                if (T >= 0)
                {
                  if (isBattleTypeCount)
                    P += armiesDifferenceCalculator.CalcY(T - defenseArmiesCards[i, j]);
                  else
                    P += UtilDice.CalcChanceOfVictoryNo1(T, defenseArmiesCards[i, j]);
                }
                else
                {
                  P += 0;
                }
                Q++;
              }
              // Weighted 0.5 through AddPercToSum, and 0 when no hostile presence exists.
              if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.Perc_CountTerr_Conquer_FromOutside) == ContinentNotOccupiedScoreType.Perc_CountTerr_Conquer_FromOutside)
              {
                float X = 0;
                if (hostilePresence[i, j] > 0)
                {
                  // Fraction of the continent's territory count lying outside, capped at 5. For
                  // example, 2 outside of 8 gives 0.25, so X = 0.75 × curve(U). A fraction above 1
                  // makes X negative.
                  X = CalcRatioCapped(outsideTerritories[i, j], CC, CN);

                  X = 1 - X;

                  X *= armiesDifferenceCalculator.CalcY(U);
                }
                AddPercToSum(X, 0.5f, ref P, ref Q);
              }
              if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.Perc_CountTerr_Conquer_FO_CardsCardsPotCont) == ContinentNotOccupiedScoreType.Perc_CountTerr_Conquer_FO_CardsCardsPotCont)
              {
                float Y = 0;
                if (hostilePresence[i, j] > 0)
                {
                  Y = CalcRatioCapped(outsideTerritoriesCards[i, j], CC, CN);

                  Y = 1 - Y;

                  Y *= armiesDifferenceCalculator.CalcY(U);
                }
                AddPercToSum(Y, 0.5f, ref P, ref Q);
              }
              if ((config.HGNMJFEKPGNKHPGJFJOPGLDPAFJJKLBFJLMH & ContinentNotOccupiedScoreType.PercTerrOccupied) == ContinentNotOccupiedScoreType.PercTerrOccupied)
              {
                // Occupied percentage enters with weight 0.3.
                AddPercToSum(occupiedPerc[i, j], 0.3f, ref P, ref Q);
              }
            }

            float BD = 0;
            float BE = 0;

            // The occupied terms apply only to the owner. BD sums their values and BE counts them.
            if (owners[j] == i)
            {
              if ((config.AJIPLJHIHBEBCHMIJNFJBFBBDECCKJCINFDC & ContinentOccupiedScoreType.WeakestTerr_SO) == ContinentOccupiedScoreType.WeakestTerr_SO)
              {
                AddWeakestTerritoryScore(CT, CC, baseAnalyzer.NMOOOLLJNEIEICMKBAJPOMODOELJNMANDPCI(), armies, weakestTerritoryCalculator, ref BD);
                BE++;
              }
              if ((config.AJIPLJHIHBEBCHMIJNFJBFBBDECCKJCINFDC & ContinentOccupiedScoreType.WeakestTerr) == ContinentOccupiedScoreType.WeakestTerr)
              {
                AddWeakestTerritoryScore(CT, CC, baseAnalyzer.JNMHFPDKJMILMGJIOAMJIBONAGDPINGJMPBH(), armies, weakestTerritoryCalculator, ref BD);
                BE++;
              }
              if ((config.AJIPLJHIHBEBCHMIJNFJBFBBDECCKJCINFDC & ContinentOccupiedScoreType.WeakestTerr_CardsCardsPotCont) == ContinentOccupiedScoreType.WeakestTerr_CardsCardsPotCont)
              {
                AddWeakestTerritoryScore(CT, CC, baseAnalyzer.CEOGKNBNEEEPLHNEMOPIIIHNFJBJGPJMAHKD(), armies, weakestTerritoryCalculator, ref BD);
                BE++;
              }
              if ((config.AJIPLJHIHBEBCHMIJNFJBFBBDECCKJCINFDC & ContinentOccupiedScoreType.WeakestTerr_CardsMaxCont) == ContinentOccupiedScoreType.WeakestTerr_CardsMaxCont)
              {
                AddWeakestTerritoryScore(CT, CC, baseAnalyzer.AHKJLBGMPCEIMCNCNJFCIMKKHBEHFPCEPCPI(), armies, weakestTerritoryCalculator, ref BD);
                BE++;
              }
              if ((config.AJIPLJHIHBEBCHMIJNFJBFBBDECCKJCINFDC & ContinentOccupiedScoreType.Armies_NeededForDefense) == ContinentOccupiedScoreType.Armies_NeededForDefense)
              {
                // Each defence-need value is negated before the curve, so a larger need means a
                // lower value.
                BD += armiesDifferenceCalculator.CalcY(-baseAnalyzer.HHLBHAEGIMOOFDAOGMDMDCDBIEHOFDDFCAEJ()[j]);
                BE++;
              }
              if ((config.AJIPLJHIHBEBCHMIJNFJBFBBDECCKJCINFDC & ContinentOccupiedScoreType.Armies_NeededForDefense_SO) == ContinentOccupiedScoreType.Armies_NeededForDefense_SO)
              {
                BD += armiesDifferenceCalculator.CalcY(-baseAnalyzer.CDPHMFHDNPIDECHEMODPOJMGCPOKHGBAMEGM()[j]);
                BE++;
              }
              if ((config.AJIPLJHIHBEBCHMIJNFJBFBBDECCKJCINFDC & ContinentOccupiedScoreType.Armies_NeededForDefense_CardsCardsPotCont) == ContinentOccupiedScoreType.Armies_NeededForDefense_CardsCardsPotCont)
              {
                BD += armiesDifferenceCalculator.CalcY(-baseAnalyzer.OECDEEEJLNONHIBIIFJKMCELMMNMAFMEENCH()[j]);
                BE++;
              }
              if ((config.AJIPLJHIHBEBCHMIJNFJBFBBDECCKJCINFDC & ContinentOccupiedScoreType.Armies_NeededForDefense_CardsMaxCont) == ContinentOccupiedScoreType.Armies_NeededForDefense_CardsMaxCont)
              {
                BD += armiesDifferenceCalculator.CalcY(-baseAnalyzer.LFANFHMJHOKGMFHHFOFFMGJPLGBIHJMBDGHP()[j]);
                BE++;
              }
              if ((config.AJIPLJHIHBEBCHMIJNFJBFBBDECCKJCINFDC & ContinentOccupiedScoreType.PlayerCont_CountTerr_HostileNeighbors) == ContinentOccupiedScoreType.PlayerCont_CountTerr_HostileNeighbors)
              {
                // One minus this player's hostile-neighbour count on the continent, divided by the
                // continent's territory count.
                BD += 1f - (float)baseAnalyzer.NOLNCGJGBMJHEJBIFENBEBONADHFCGJKEOJA()[i, j] / continents[j].Territories.Count;
                BE++;
              }
            }

            // Final score = mean(P/Q)·CO + CO2 + mean(BD/BE)·CO3. The last two apply only when an
            // occupied term ran. For example, P 1.5, Q 2, CO 1, BD 0.6, BE 1, CO2 0.2 and CO3 0.5
            // give 0.75 + 0.2 + 0.3 = 1.25.
            float BF = 0;
            if (Q > float.Epsilon)
              BF = P / Q * CO;
            if (BE > float.Epsilon)
            {
              BF += CO2;
              BF += BD / BE * CO3;
            }

            resultContinentScore[i, j] = BF;
          }
        }
      }

      return (resultContinentScore);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[,] LFJACAHOINHOPBPGCCJJDOCBGLAADODGAMGL()
    {
      //Normalize
      float[,] BF = LOPHHOMAEFIJFELPIKMGGFFOPEAOECLNMMAA();

      // Each continent column is divided by its sum across players. Scores 1 and 3 become 0.25 and
      // 0.75, and an all-zero column stays zero.
      for (int Ce = 0; Ce < continentCount; Ce++)
      {
        float Cd = 0;
        for (int Ca = 0; Ca < playerCount; Ca++)
          Cd += BF[Ca, Ce];
        for (int Cf = 0; Cf < playerCount; Cf++)
          resultContinentScoreNormalized[Cf, Ce] = Cd != 0 ? BF[Cf, Ce] / Cd : 0;
      }

      return (resultContinentScoreNormalized);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[,] ENEJALCBFMHJBDLAACCJBPLFFPLCCHDDNPCL()
    {
      return (LOPHHOMAEFIJFELPIKMGGFFOPEAOECLNMMAA());
    }

    /// <summary>
    /// Finds the listed territory with the smallest armies minus armies needed and adds its curve
    /// value (counted battles) or dice chance (dice battles) to score. count must be at least one,
    /// since Af is only set inside the loop.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private int AddWeakestTerritoryScore(int[] territoryIds, int count, int[] armiesNeeded, int[] armies, Belmebex.GlobalUtil.YCalculator.Calculator calculator, ref float score)
    {
      int Ae = int.MaxValue; int Af = int.MinValue;

      for (int Ag = 0; Ag < count; Ag++)
      {
        int Ah = territoryIds[Ag];
        int Ai = armies[Ah] - armiesNeeded[Ah];

        // Strict less-than, so among equal differences the first territory in the list is kept.
        if (Ai < Ae)
        {
          Ae = Ai;
          Af = Ah;
        }
      }

      if (isBattleTypeCount)
        score += calculator.CalcY(armies[Af] - armiesNeeded[Af]);
      else
        score += UtilDice.CalcChanceOfVictoryNo1(armies[Af], armiesNeeded[Af]);

      // Returns the smallest difference; callers in this class ignore it.
      return Ae;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[,] JCLGGFAHPMIOAEHMENOKEEEEIFGPOPHIBJBB()
    {
      // Ai gives the continent base values, Aj the [player, continent] influence, and Ak the
      // [player, continent] value being weighted.
      int[] Ai = baseAnalyzer.LLJLPBPFMLABEIOKIBCPCCKKENNECKBOALCO();
      float[,] Aj = NDMMJHBLOFALNEAGIEBAGNHCKBHNMGBMIODL();
      float[,] Ak = ODOCAIHJOOKIDPBFKNMBJBIGAMBANKCHPJIB();
      for (int Ca = 0; Ca < continentCount; Ca++)
      {
        for (int Cb = 0; Cb < playerCount; Cb++)
        {
          // A non-positive base leaves the ratio at 1, so the value passes through unchanged.
          float Al = 1f;
          if (Ai[Ca] > 0)
            Al = Aj[Cb, Ca] / Ai[Ca];

          // Equals Ak·(1 − w + w·ratio). With w 0.5 and ratio 0.2 the value keeps 60 percent.
          resultContinentArmiesWeighted[Cb, Ca] = ((1 - config.MBHDLEAFPAJAJNNEOGKIMEONBLNNEGJAFMHL) * Ak[Cb, Ca])
            + (config.MBHDLEAFPAJAJNNEOGKIMEONBLNNEGJAFMHL * Ak[Cb, Ca] * Al);
        }
      }
      return (resultContinentArmiesWeighted);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[][] MACNGMGJOMMIGJEBLIGNOAJKIOMEDIHPCJOC()
    {
      float[,] Am = KEANACDNPIFOMOMBMDICNJIBHBJCDIAOJFKF();

      // The comparer receives the value matrix once; each player's row of continent ids is then
      // sorted in place with that player selected.
      continentComparer.EBHOGPHLFIGDFIHBDMGKPICEAAAGBJNNIPNE(Am);

      for (int i = 0; i < playerCount; i++)
      {
        continentComparer.KIINCGOHMIEBNMDKAEJDGIOMEEBFOFGBCPLL = i;
        // Rows persist between calls, so each sort starts from the previous order.
        System.Array.Sort<int>(resultContinentOrder[i], continentComparer);
      }

      return (resultContinentOrder);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[,] HOJCACFDALKFJPBAAMEOBKNOKACACGGBNHMK()
    {
      // Walks each player's sorted continent order and assigns ranks.
      int[][] An = LKIMIFPFKJJPEMLCDHMNKDJNLCDBCIANACIK();
      int[] Ao = baseAnalyzer.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP();
      for (int i = 0; i < playerCount; i++)
      {
        int Cf = 0;
        for (int j = 0; j < continentCount; j++)
        {
          int Ap = An[i][j];
          // Continents owned by the player rank 0 and do not advance the counter. For example,
          // order [2, 0, 1] with continent 0 owned gives ranks 2→0, 0→0 and 1→1.
          if (Ao[Ap] == i)
            resultContinentRank[i, Ap] = 0;
          else
          {
            resultContinentRank[i, Ap] = Cf;
            Cf++;
          }
        }
      }

      return (resultContinentRank);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[,] NCMHDGFIINCAFGFNIEFJDHBBAMBGEILKACIP()
    {
      // Aq holds distances between continents, As the owner of each continent (int.MinValue when
      // none), Ar the continent base values, and At a [player, continent] value.
      int[,] Aq = baseAnalyzer.EDJNNGMCGIJDLMGFLHHKELCNEDDLJCJAOMFE();        //distance
      int[] As = baseAnalyzer.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP();
      int[] Ar = baseAnalyzer.LLJLPBPFMLABEIOKIBCPCCKKENNECKBOALCO();
      float[,] At = ODOCAIHJOOKIDPBFKNMBJBIGAMBANKCHPJIB();

      // Every player starts with each continent's full base value. Owned continents then add to
      // their owner and subtract from everyone else.
      for (int Ai = 0; Ai < continentCount; Ai++)
      {
        for (int j = 0; j < playerCount; j++)
        {
          resultContinentInfluence[j, Ai] = Ar[Ai];
        }
      }

      for (int i = 0; i < continentCount; i++)
      {
        float Au = 1;
        float Av = 0;
        float Aw = 0;

        FastArrayList_Int32_ReadOnly Ax = continents[i].Neighbors;
        int Ay = Ax.Count;

        // With no owner, Az becomes the player with the largest At on the continent, with ties
        // going to the lower index.
        int Az = As[i];
        if (Az == int.MinValue)
        {
          for (int BA = 0; BA < playerCount; BA++)
          {
            if (Az == int.MinValue)
              Az = BA;
            else
            {
              if (At[BA, i] > At[Az, i])
                Az = BA;
            }
          }

          for (int BA = 0; BA < continentCount; BA++)
          {
            if (i != BA)
            {
              Av += config.CKFMNOJOINGOCIOBJDOBDJDECCBNBJBAMJNL.CalcY(Aq[i, BA]);
              Aw += config.CKFMNOJOINGOCIOBJDOBDJDECCBNBJBAMJNL.CalcY(Aq[i, BA]);
            }
          }
        }
        else
        {
          // An owned continent's spread factor Au lies between 0.5 and 0.5 + 0.5·boost of the
          // owner's value. For example, a value of 0 gives 0.5.
          Au = 0.5f + 0.5f * CalcBoost(At[Az, i], config.OAGMGONIPGAMANEJOMGPKEOJONMOLCAGEAFF);

          // Aw sums distance curve values over all other continents, and Av over only those not
          // owned by the same player. These are the normalisers for the gain and the loss.
          for (int BA = 0; BA < continentCount; BA++)
          {
            if (i != BA)
            {
              Aw += config.CKFMNOJOINGOCIOBJDOBDJDECCBNBJBAMJNL.CalcY(Aq[i, BA]);
              if (As[BA] != Az)
                Av += config.CKFMNOJOINGOCIOBJDOBDJDECCBNBJBAMJNL.CalcY(Aq[i, BA]);
            }
          }
        }

        for (int BA = 0; BA < continentCount; BA++)
        {
          for (int j = 0; j < playerCount; j++)
          {
            // Taken together, the two nested checks skip every target when continent i has no
            // owner. Only owned continents spread influence.
            if (!(As[i] == int.MinValue && As[BA] != int.MinValue))
            {
              if (!(As[i] == int.MinValue && As[BA] == int.MinValue))
              {
                // The owner gains this continent's base value, scaled by Au and spread in
                // proportion to distance curve values normalised by Aw.
                if (j == Az)
                {
                  if (Aw > float.Epsilon)
                    resultContinentInfluence[j, BA] += Ar[i] * Au * config.CKFMNOJOINGOCIOBJDOBDJDECCBNBJBAMJNL.CalcY(Aq[i, BA]) / Aw;
                }
                else
                {
                  // Other players lose influence normalised by Av. The loss is 1.5 times larger
                  // when the source has exactly one neighbouring continent and the target is that
                  // neighbour.
                  if (As[i] != int.MinValue && Ay == 1 && Ax.Contains(BA))
                  {
                    if (Av > float.Epsilon)
                      resultContinentInfluence[j, BA] -= Ar[i] * Au * 1.5f * config.CKFMNOJOINGOCIOBJDOBDJDECCBNBJBAMJNL.CalcY(Aq[i, BA]) / Av;
                  }
                  else
                  {
                    if (Av > float.Epsilon)
                      resultContinentInfluence[j, BA] -= Ar[i] * Au * config.CKFMNOJOINGOCIOBJDOBDJDECCBNBJBAMJNL.CalcY(Aq[i, BA]) / Av;
                  }
                }
              }
            }
          }
        }
      }

      // Values below float.Epsilon, negatives included, are set to 0.
      for (int i = 0; i < continentCount; i++)
      {
        for (int j = 0; j < playerCount; j++)
        {
          if (resultContinentInfluence[j, i] < float.Epsilon)
            resultContinentInfluence[j, i] = 0;
        }
      }
      return (resultContinentInfluence);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] EOIKNLMFIMEDAJIODHEFGECBGFIBJECLDFOH()
    {
      // Each player's expected continent armies are the sum of [player, continent] values times
      // each continent's base value.
      float[,] FD = KEANACDNPIFOMOMBMDICNJIBHBJCDIAOJFKF();
      int[] FC = baseAnalyzer.LLJLPBPFMLABEIOKIBCPCCKKENNECKBOALCO();

      for (int i = 0; i < playerCount; i++)
      {
        float FE = 0;
        int BC;
        float FI;
        for (BC = 0; BC < continentCount; BC++)
        {
          FI = FD[i, BC];
          FE += FI * FC[BC];
        }
        // Like the reinforce estimate, the total shrinks by flagged/unflagged continent bonus when
        // the flagged one is lower, with a floor of 0.00001.
        int FJ = gameState.CalcArmiesToAddContinents(i, false);
        int FK = gameState.CalcArmiesToAddContinents(i, true);
        float FL = 1f;
        if (FK < FJ)
        {
          FL = (float)FK / FJ;
          if (FL < 0.00001f)
            FL = 0.00001f;
        }
        resultContinentArmies[i] = FE * FL * config.ONDGDAFGACHJCFANOBKHADNBNIMEPCKFONIB;
      }
      return (resultContinentArmies);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[,] JMOCBGJEKNLNDKANGBBOFAKOKAPCHEJGBDDB()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] GINCOIBDIFJEBEKHIOOKBDPDPOACPNMMBGFL()
    {
      // Total of the card, reinforcement and continent army arrays. These are the same sources the
      // player-armies method adds under ArmiesToAddCards, ArmiesToAddReinforce_Real and
      // ArmiesToAddContinents_Real.
      float[] FO = EIMMIKBDKBJEGDDOGANPCCLHIDPPHHEEJMAG();
      float[] FP = HLIMIDABADGGHPHAHMLBCNGJNIPHEFCJAOME();
      float[] FQ = MEAGMKFOKFCOHLOEDNHHBJBBIFBPBHMCIFNB();

      for (int i = 0; i < playerCount; i++)
      {
        float FE = 0;
        FE += FO[i];
        FE += FP[i];
        FE += FQ[i];

        resultArmiesToAddSum[i] = FE;
      }

      return (resultArmiesToAddSum);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] AGANKJDIHDDPNHJPPOIDGOFGMNMBKOLGEEDN()
    {
      //Init
      float[] FO = null;
      float[] FP = null;
      float[] FQ = null;
      float[] FR = null;
      float[] FS = null;
      float[] FT = null;
      float[] FU = null;
      float[] FV = null;
      float[] FW = null;
      float[] FX = null;

      // Each selected array is fetched once before the loop; unselected ones stay null and are
      // never indexed.
      if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddPlayerTurn_Real) == PlayerArmiesType.ArmiesToAddPlayerTurn_Real)
        FO = NKBFMOMHIDCFABJJCHHOENDFNHGFFIFFBOMO();
      if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Real) == PlayerArmiesType.ArmiesPresent_Real)
        FP = EMNPDMLEEGCFIKLLFDLBCCEJNDDNHHAHPNFG();
      if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Real_ConnectedTo_OccCont) == PlayerArmiesType.ArmiesPresent_Real_ConnectedTo_OccCont)
        FQ = LOLHIFHOIJDMDGADDCHKGBMBCLMHJLHIOLPO();
      if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Estimate) == PlayerArmiesType.ArmiesPresent_Estimate)
        FR = PGIKIDKDGKBHBBHMJOPMDBPFBFEHKLINIGEO();
      if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddCards) == PlayerArmiesType.ArmiesToAddCards)
        FS = EIMMIKBDKBJEGDDOGANPCCLHIDPPHHEEJMAG();
      if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddCardsPot) == PlayerArmiesType.ArmiesToAddCardsPot)
        FT = KBJGIAIAEGOBOCJHPBPLBLAPJBPGLPKBMIMC();
      if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddReinforce_Real) == PlayerArmiesType.ArmiesToAddReinforce_Real)
        FU = HLIMIDABADGGHPHAHMLBCNGJNIPHEFCJAOME();
      if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddReinforce_Estimate) == PlayerArmiesType.ArmiesToAddReinforce_Estimate)
        FV = ACDEGJNPFPBEBJHBMDKFJEPKHPGOCKGEAPPG();
      if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddContinents_Real) == PlayerArmiesType.ArmiesToAddContinents_Real)
        FW = MEAGMKFOKFCOHLOEDNHHBJBBIFBPBHMCIFNB();
      if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddContinents_Estimate) == PlayerArmiesType.ArmiesToAddContinents_Estimate)
        FX = JIOCDONEHKHLGFHPEBJHOGOKFCPCKGABNDGD();

      // Per player, the selected arrays are added with equal weight.
      for (int i = 0; i < playerCount; i++)
      {
        float FE = 0;
        if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddPlayerTurn_Real) == PlayerArmiesType.ArmiesToAddPlayerTurn_Real)
          FE += FO[i];
        if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Real) == PlayerArmiesType.ArmiesPresent_Real)
          FE += FP[i];
        if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Real_ConnectedTo_OccCont) == PlayerArmiesType.ArmiesPresent_Real_ConnectedTo_OccCont)
          FE += FQ[i];
        if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesPresent_Estimate) == PlayerArmiesType.ArmiesPresent_Estimate)
          FE += FR[i];
        if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddCards) == PlayerArmiesType.ArmiesToAddCards)
          FE += FS[i];
        if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddCardsPot) == PlayerArmiesType.ArmiesToAddCardsPot)
          FE += FT[i];
        if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddReinforce_Real) == PlayerArmiesType.ArmiesToAddReinforce_Real)
          FE += FU[i];
        if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddReinforce_Estimate) == PlayerArmiesType.ArmiesToAddReinforce_Estimate)
          FE += FV[i];
        if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddContinents_Real) == PlayerArmiesType.ArmiesToAddContinents_Real)
          FE += FW[i];
        if ((this.config.HCJPDGODHBKPNPICCENPGGGAMFIEMKBLDMAD & PlayerArmiesType.ArmiesToAddContinents_Estimate) == PlayerArmiesType.ArmiesToAddContinents_Estimate)
          FE += FX[i];

        resultPlayerArmies[i] = FE;
      }
      return (resultPlayerArmies);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] KGKHAKGFKIFDIMENELBDBEPNICKEHDBHMOON()
    {
      // Filled in InitAtStartCalculateBestMove, so this returns whatever the last init stored.
      return (playerStrength);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] JAKILCLEIIFHCLHJMABPJBHFLGLAJNEIJIOH()
    {
      return (playerStrengthFactor);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] EKHBDLPNACKOKAEGJLFHBHOPJNJNKMEILCHA()
    {
      // Each player's value is divided by the total across players. For example, 30 and 10 give
      // 0.75 and 0.25.
      float[] FO = OGIHFPBMNKMEIBBFANOHEFIGEIAEJKILJPGG();

      float FE = 0;
      for (int i = 0; i < playerCount; i++)
      {
        FE += FO[i];
      }

      // A total below float.Epsilon is replaced by 1, so all-zero inputs give zero shares rather
      // than a division by zero.
      if (FE < float.Epsilon)
        FE = 1;

      for (int i = 0; i < playerCount; i++)
      {
        resultArmiesShare[i] = FO[i] / FE;
      }

      return (resultArmiesShare);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] BFMCNOOKJJMGNFGJBHGFMGFKNMNGBIBONIAN()
    {
      // Shares are bent by CalcBoost and renormalised. With exponent 2, shares 0.75 and 0.25
      // become 2.0625 and 0.5625, which normalise to about 0.786 and 0.214.
      float[] FO = CMKKFEFEIHKEDDJENENKDLAHPBEPFAFJJENK();

      float FE = 0;
      for (int i = 0; i < playerCount; i++)
      {
        FE += CalcBoost(FO[i], config.EBAIENJBPOEIJPGMPECAFAMOFDMGAHNIENFL);
      }

      for (int i = 0; i < playerCount; i++)
      {
        resultArmiesShareBoosted[i] = CalcBoost(FO[i], config.EBAIENJBPOEIJPGMPECAFAMOFDMGAHNIENFL) / FE;
      }

      return (resultArmiesShareBoosted);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] MOHNBDFPBMLFBEDDMMKIEFEFKEALLDBNPMGI()
    {
      // FO is the absolute value, FP the base value, and FQ the fraction of the gap between them
      // to add.
      float[] FO = OGIHFPBMNKMEIBBFANOHEFIGEIAEJKILJPGG();
      float[] FP = DIGDGECGGHPOFFPCEINCPIICHDINAEEPOFIF();
      float[] FQ = ALBBDHFPGBPAECKNEPHLDLPEJCJACJDDLCKM();

      float FE = float.MaxValue;
      for (int i = 0; i < playerCount; i++)
      {
        // Linear interpolation: base 10, absolute 20 and fraction 0.3 give 13.
        float FR = FO[i] - FP[i];
        resultCardsEstimate[i] = FP[i] + (FR * FQ[i]);

        if (resultCardsEstimate[i] < FE)
          FE = resultCardsEstimate[i];
      }

      // If any estimate is negative, all entries are shifted up so the smallest becomes 0 while
      // the differences stay the same.
      if (FE < 0)
      {
        for (int i = 0; i < playerCount; i++)
          resultCardsEstimate[i] -= FE;
      }

      return (resultCardsEstimate);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] GEAOPJMDCPEEMAEPOKDCAALCBGANAACBEKOO()
    {
      // Plain normalisation by the sum across players.
      float[] FO = OLNMDDMJEKHEKJMHOMAIEOMCCAENNOAJHANM();

      float FE = 0;
      for (int i = 0; i < playerCount; i++)
      {
        FE += FO[i];
      }

      for (int i = 0; i < playerCount; i++)
      {
        resultShareNormalized[i] = FO[i] / FE;
      }

      return (resultShareNormalized);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] DFEAMLMONOKECBNKFJGDGEIDBDOMMEMICMHM()
    {
      // Aq is a [player, player] value (int.MaxValue meaning no entry), and GA is divided by it.
      int[,] Aq = baseAnalyzer.CKLMEHGDBGGLAFCIEANIKMBGMMAHHBNIDOLG();
      int[,] GA = baseAnalyzer.GJAMLEOCJKCDCMJDKCJKDIMGGFEKOENACDIO();

      // Every player starts at a threat factor of 1.
      for (int i = 0; i < playerCount; i++)
        resultThreatFactor[i] = 1;

      for (int i = 0; i < playerCount; i++)
      {
        for (int j = 0; j < playerCount; j++)
        {
          // Each other player with an entry adds a fixed config amount to j. It also adds GA/Aq
          // scaled by a config weight when that is positive; for example, 6 / 2 × 0.1 adds 0.3.
          if (Aq[i, j] != int.MaxValue)
          {
            resultThreatFactor[j] += config.ALBICNMMGAHNCCKGBENGIAFKNFGONBICMFKB;
            float BB = (float)GA[i, j] / Aq[i, j] * config.EONAGBMKBIEPABMNKGFJEIHDHGEKKPIIKHDG;
            if (BB > 0)
            {
              resultThreatFactor[j] += BB;
            }
          }
        }
      }

      //Final cross-check
      {
        // Floors every factor at 1 in case the config amount is negative.
        for (int i = 0; i < playerCount; i++)
          if (resultThreatFactor[i] < 1)
            resultThreatFactor[i] = 1;
      }
      return (resultThreatFactor);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override float[] COJGNMINKEGABLHDNDKLALKMEGJFPKHHMNKD()
    {
      //Init
      float[] FO = null;
      float[] FP = null;
      float[] FQ = null;
      float[] FR = null;

      // FS is a per-player divisor, applied only with more than two active players. Fl is the same
      // count that init stores as activePlayers.
      float[] FS = GMDIKAIOGLFEMPDFMJODMBIHPGOKFIFPGKKE();

      int Fl = baseAnalyzer.KEHBNBGFIGHMBFDCHBOJIPOPPJCDACHCGHMC();

      if ((this.playerScoreType & PlayerScoreType.ArmiesToAdd_Perc) == PlayerScoreType.ArmiesToAdd_Perc)
        FP = CMKKFEFEIHKEDDJENENKDLAHPBEPFAFJJENK();

      if ((this.playerScoreType & PlayerScoreType.ArmiesToAdd_PercBoosted) == PlayerScoreType.ArmiesToAdd_PercBoosted)
        FQ = ONACIFNOPALOAMDGFOPIKLIJGENNOKOGMDHI();

      if ((this.playerScoreType & PlayerScoreType.ArmiesToAdd_PercCorrected) == PlayerScoreType.ArmiesToAdd_PercCorrected)
        FR = POKHNIMHDPLAEGCPLNAAHLLAAFEPHOIKOIKD();

      if ((this.playerScoreType & PlayerScoreType.Absolute_ArmiesToAdd) == PlayerScoreType.Absolute_ArmiesToAdd)
        FO = OGIHFPBMNKMEIBBFANOHEFIGEIAEJKILJPGG();

      // Players without territories score 0 and skip all terms.
      for (int i = 0; i < playerCount; i++)
      {
        if (players[i].Territories.Count == 0)
        {
          resultPlayerScore[i] = 0;
          continue;
        }

        float FE = 0;
        float FF = 0;

        if ((this.playerScoreType & PlayerScoreType.ArmiesToAdd_Perc) == PlayerScoreType.ArmiesToAdd_Perc)
          AddPercToSum(FP[i], 1, ref FE, ref FF);

        if ((this.playerScoreType & PlayerScoreType.CountOpponents) == PlayerScoreType.CountOpponents)
        {
          // Counts opponents that still hold territories; with none left the opponent curve gives
          // its top value of 1.
          int FG = 0; for (int FH = 0; FH < playerCount; FH++) { if (i != FH && players[FH].Territories.Count > 0) { FG++; } }

          FE += countOpponentsCalculator.CalcY(FG);
          FF += 1;
        }

        if ((this.playerScoreType & PlayerScoreType.ArmiesToAdd_PercBoosted) == PlayerScoreType.ArmiesToAdd_PercBoosted)
          AddPercToSum(FQ[i], 1, ref FE, ref FF);

        if ((this.playerScoreType & PlayerScoreType.ArmiesToAdd_PercCorrected) == PlayerScoreType.ArmiesToAdd_PercCorrected)
          AddPercToSum(FR[i], 1, ref FE, ref FF);

        if ((this.playerScoreType & PlayerScoreType.Absolute_ArmiesToAdd) == PlayerScoreType.Absolute_ArmiesToAdd)
        {
          FE += FO[i];
          FF++;
        }

        float Fm = 0;
        if (FF > float.Epsilon)
          Fm = FE / FF;

        // With more than two active players, the averaged score is divided by the player's FS
        // entry.
        if (Fl > 2)
          resultPlayerScore[i] = Fm / FS[i];
        else
          resultPlayerScore[i] = Fm;
      }
      return (resultPlayerScore);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override void InitAtStartCalculateBestMove(GameStateVolatileBase GameStatePossibleMove)
    {
      bool OJ;
      bool FN;
      // The helper compares the stored state, hash and counter with the candidate state. It
      // reports OJ and FN, which decide below whether the state is adopted and whether buffers are
      // rebuilt.
      HOJKDJDNDADLHJPEKHNOHEGLLEMLOLMPDGHL.LELDOBEKKOFPBAFICKGCBHDHHLNGKKFGIKFH.DNMEOKMOBDONDKDNIMAFLHGNGNFEBONOCPJN(gameState, gameStateHashCode, gameStateInstanceCounter, GameStatePossibleMove, out OJ, out FN);

      // The base class and baseAnalyzer are initialised on every call, before any local state
      // changes.
      base.InitAtStartCalculateBestMove(GameStatePossibleMove);
      baseAnalyzer.InitAtStartCalculateBestMove(GameStatePossibleMove);

      // When FN is false the previous state and object arrays stay, but the curves and distances
      // below are still rebuilt.
      if (FN)
      {
        gameState = GameStatePossibleMove;

        gameStateHashCode = gameState.HashCode;
        gameStateInstanceCounter = gameState.InstanceCounter;

        gameState.GetAllObjects(out territories, out continents, out players);

        ruleProfile = gameState.GameStateConstant.RuleProfile;
        cardChanceCalculator = ruleProfile.CardChanceCalculator;

        gameStatus = gameState.GameStatus;

        // Reset from config on each adoption, because the single-player override below changes the
        // working copy.
        this.playerScoreType = config.GMEDIOLEJOFKCDMMAMCGHLAHNLEHJCJGAAKK;

        // Counts and buffers are rebuilt only when OJ is set; otherwise the buffers from an
        // earlier call are reused and must already match this state's sizes.
        if (OJ)
        {
          lookupCache.Clear();
          isBattleTypeCount = gameState.GameStateConstant.BattleType == BattleType.Count;
          cardsMaxPerTurn = ruleProfile.CardsMaxPerTurn;
          cardsMax = ruleProfile.CardsMax;
          armiesMovementMax = ruleProfile.ArmiesMovementMax;

          territoryCount = territories.Length;
          continentCount = continents.Length;
          playerCount = players.Length;

          resultArmiesToAddPlayerTurn = new float[playerCount];
          resultArmiesPresent = new float[playerCount];
          resultArmiesDistribution = new float[playerCount];
          resultArmiesWeighted = new float[playerCount];
          resultCardCounts = new int[playerCount];
          resultCardArmies = new float[playerCount];
          resultCardFactor = new float[playerCount];
          cardsGainedFromDefeat = new float[playerCount];
          cardsLostOnDefeat = new float[playerCount];
          defeatable = new bool[playerCount];
          resultContinentScoreSum = new float[playerCount];
          resultTerritoryChanges = new float[playerCount, continentCount];
          resultReinforceMin = new int[playerCount];
          resultReinforceArmies = new float[playerCount];
          resultReinforceEstimate = new float[playerCount];
          resultTerritoryCountScore = new float[playerCount];
          resultContinentArmies = new float[playerCount];

          // Each player's continent order starts as the identity 0..n−1 and is then re-sorted in
          // place by later calls.
          resultContinentOrder = new int[playerCount][];
          for (int i = 0; i < playerCount; i++)
          {
            resultContinentOrder[i] = new int[continentCount];
            for (int j = 0; j < continentCount; j++)
              resultContinentOrder[i][j] = j;
          }

          resultArmiesToAddSum = new float[playerCount];
          resultPlayerCountPerContinent = new int[continentCount];
          resultPlayerStrengthPerContinent = new float[continentCount];
          resultStrongestPlayerPerContinent = new int[continentCount];
          resultBestPlayerPerContinent = new int[continentCount];
          resultTerritoryReinforceScore = new float[playerCount, territoryCount];
          resultContinentScore = new float[playerCount, continentCount];
          resultContinentScoreNormalized = new float[playerCount, continentCount];
          resultContinentArmiesWeighted = new float[playerCount, continentCount];
          resultContinentRank = new int[playerCount, continentCount];
          resultPlayerArmies = new float[playerCount];
          playerStrength = new float[playerCount];
          playerStrengthFactor = new float[playerCount];
          resultCardsEstimate = new float[playerCount];
          resultShareNormalized = new float[playerCount];
          resultArmiesShare = new float[playerCount];
          resultArmiesShareBoosted = new float[playerCount];
          resultThreatFactor = new float[playerCount];
          resultPlayerScore = new float[playerCount];
          resultTurnCountAttackable = new int[territoryCount];
          resultTurnCountReachable = new int[territoryCount];
          resultTurnCountConqueredForCont = new int[territoryCount];
          minTurnsOpponents = new int[territoryCount];
          minTurnsOwner = new int[territoryCount];
          playerHostileDistance = new int[playerCount];
          resultContinentTurnDifference = new int[territoryCount];
          resultContinentInfluence = new float[playerCount, continentCount];
          resultConnectedContinentOwner = new int[territoryCount];

          // Formula segments chain end to start and read as (x start, y start, x end, y end,
          // exponent). Here the curve goes from (0, 1) to (playerCount − 1, 0).
          countOpponentsCalculator = new Belmebex.GlobalUtil.YCalculator.Calculator(
            new Belmebex.GlobalUtil.YCalculator.Formula[]
            {
              new Belmebex.GlobalUtil.YCalculator.Formula(0, 1f, playerCount - 1, 0f, config.FOHONPJNNCHEADGFNBGGPKMABDNEKPFGJEPN),
            }, 1f, 0f);

          // With one continent the end point is 1 rather than continentCount − 1 = 0, which keeps
          // the segment's width above zero.
          if (continentCount == 1)
            continentTurnCalculator = new Belmebex.GlobalUtil.YCalculator.Calculator(
              new Belmebex.GlobalUtil.YCalculator.Formula[]
              {
                new Belmebex.GlobalUtil.YCalculator.Formula(0, 1f, continentCount, config.HPNBAAOIMGJJOBEOLJHCBENMEPCEKNFCPOGL, config.NLCDAJONFOAMDPJDENJMIKGHKLHGPLCPKIKD),
              }, 1f, config.HPNBAAOIMGJJOBEOLJHCBENMEPCEKNFCPOGL);
          else
            continentTurnCalculator = new Belmebex.GlobalUtil.YCalculator.Calculator(
              new Belmebex.GlobalUtil.YCalculator.Formula[]
              {
                new Belmebex.GlobalUtil.YCalculator.Formula(0, 1f, continentCount - 1, config.HPNBAAOIMGJJOBEOLJHCBENMEPCEKNFCPOGL, config.NLCDAJONFOAMDPJDENJMIKGHKLHGPLCPKIKD),
              }, 1f, config.HPNBAAOIMGJJOBEOLJHCBENMEPCEKNFCPOGL);
        }

        int activePlayers = baseAnalyzer.KEHBNBGFIGHMBFDCHBOJIPOPPJCDACHCGHMC();
        // With one active player the share-based terms would be trivial, so only the absolute
        // armies term is used.
        if (activePlayers == 1)
          playerScoreType = PlayerScoreType.Absolute_ArmiesToAdd;

        // Two-player setup uses the plain per-territory amount; otherwise it is multiplied by
        // activePlayers − 1. Any other game status leaves 0.
        int armiesInitial = 0;
        if (gameState.GameStatus == GameStatusType.SetupReinforce)
        {
          if (playerCount == 2)
            armiesInitial = ruleProfile.ArmiesInitialPerTerritory;
          else
            armiesInitial = ruleProfile.ArmiesInitialPerTerritory * (activePlayers - 1);
        }
        else if (gameState.GameStatus == GameStatusType.BattleSetup)
        {
          armiesInitial = ruleProfile.ArmiesInitialPerTerritory * (activePlayers - 1);
        }

        // Negated territories per continent (integer division) times armies per territory, floored
        // at −30. For example, 42 territories, 6 continents and 3 armies give −21.
        int armiesThreshold = -(territoryCount / continentCount * ruleProfile.ArmiesInitialPerTerritory);
        if (armiesThreshold < -30)
          armiesThreshold = -30;

        // The difference curve rises from 0 at −200 through 0.01, 0.1 and 0.2 at −100, 2·threshold
        // and threshold, and reaches 1 at armiesInitial / 2. With threshold −21 the breakpoints
        // are −42 and −21.
        armiesDifferenceCalculator = new Belmebex.GlobalUtil.YCalculator.Calculator(
          new Belmebex.GlobalUtil.YCalculator.Formula[]
          {
            new Belmebex.GlobalUtil.YCalculator.Formula(-200, 0f, -100, 0.01f, 1f),
            new Belmebex.GlobalUtil.YCalculator.Formula(-100, 0.01f, armiesThreshold * 2, 0.1f, 1f),
            new Belmebex.GlobalUtil.YCalculator.Formula(armiesThreshold * 2, 0.1f, armiesThreshold, 0.2f, 1f),
            new Belmebex.GlobalUtil.YCalculator.Formula(armiesThreshold, 0.2f, armiesInitial / 2, 1f, 1f),
          }, 0f, 1f);

        // Without initial armies, the weakest-territory curve keeps the same breakpoints with a
        // steeper last segment, and the distribution curve is 0 over [0, 1].
        if (armiesInitial == 0)
        {
          weakestTerritoryCalculator = new Belmebex.GlobalUtil.YCalculator.Calculator(
            new Belmebex.GlobalUtil.YCalculator.Formula[]
            {
              new Belmebex.GlobalUtil.YCalculator.Formula(-200, 0f, -100, 0.01f, 1f),
              new Belmebex.GlobalUtil.YCalculator.Formula(-100, 0.01f, armiesThreshold * 2, 0.1f, 1f),
              new Belmebex.GlobalUtil.YCalculator.Formula(armiesThreshold * 2, 0.1f, armiesThreshold, 0.2f, 1f),
              new Belmebex.GlobalUtil.YCalculator.Formula(armiesThreshold, 0.2f, armiesInitial / 2, 1f, 2f),
            }, 0f, 1f);
          distributionCalculator = new Belmebex.GlobalUtil.YCalculator.Calculator(
            new Belmebex.GlobalUtil.YCalculator.Formula[]
            {
              new Belmebex.GlobalUtil.YCalculator.Formula(0, 0f, 1, 0f, 1f),
            }, 0f, 0f);
        }
        else
        {
          // With initial armies, the weakest-territory curve adds a step from threshold to 0 that
          // reaches 0.8, then 1 at armiesInitial / 2.
          weakestTerritoryCalculator = new Belmebex.GlobalUtil.YCalculator.Calculator(
            new Belmebex.GlobalUtil.YCalculator.Formula[]
            {
              new Belmebex.GlobalUtil.YCalculator.Formula(-200, 0f, -100, 0.01f, 1f),
              new Belmebex.GlobalUtil.YCalculator.Formula(-100, 0.01f, armiesThreshold * 2, 0.1f, 1f),
              new Belmebex.GlobalUtil.YCalculator.Formula(armiesThreshold * 2, 0.1f, armiesThreshold, 0.2f, 1f),
              new Belmebex.GlobalUtil.YCalculator.Formula(armiesThreshold, 0.2f, 0, 0.8f, 2f),
              new Belmebex.GlobalUtil.YCalculator.Formula(0, 0.8f, armiesInitial / 2, 1f, 1f),
            }, 0f, 1f);
          // Distribution damping stays at 1 up to armiesInitial and drops to 0.75, 0.4, 0.2 and 0
          // at 2, 4, 8 and 16 times armiesInitial.
          distributionCalculator = new Belmebex.GlobalUtil.YCalculator.Calculator(
            new Belmebex.GlobalUtil.YCalculator.Formula[]
            {
              new Belmebex.GlobalUtil.YCalculator.Formula(0, 1f, armiesInitial, 1f, 1f),
              new Belmebex.GlobalUtil.YCalculator.Formula(armiesInitial, 1f, armiesInitial * 2, 0.75f, 1f),
              new Belmebex.GlobalUtil.YCalculator.Formula(armiesInitial * 2, 0.75f, armiesInitial * 4, 0.4f, 1f),
              new Belmebex.GlobalUtil.YCalculator.Formula(armiesInitial * 4, 0.4f, armiesInitial * 8, 0.2f, 1f),
              new Belmebex.GlobalUtil.YCalculator.Formula(armiesInitial * 8, 0.2f, armiesInitial * 16, 0f, 1f),
            }, 1f, 0f);
        }

        // Distance limits and per-player hostile distances are refreshed on every call, whether or
        // not the state was adopted.
        maxDistance = baseAnalyzer.KIPCFJMEIJMEOEFIIIBPPNHMJACHGIJIOFDD();
        hostileDistanceMax = baseAnalyzer.HIAMJFIDKBNIBPHJAAJFPCMFHEDAFDCFLFNE();
        int[] HD = baseAnalyzer.NLKKPOCPMKABGKNCCOLMLGIOPILFHNIAACIO();
        for (int i = 0; i < playerCount; i++)
          playerHostileDistance[i] = HD[i];

        // Skipped when this object is an
        // IEEBFMHENCEKFNJGNEEIDAMHHKLFAKMANDJJ.BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH. Otherwise
        // playerStrength is copied from the absolute armies array and GO holds its total.
        if (!(this is IEEBFMHENCEKFNJGNEEIDAMHHKLFAKMANDJJ.BGPAJCDPGBCGCCOIGHCJIJPEGDEGFKPBOAMH))
        {
          float[] HG = OGIHFPBMNKMEIBBFANOHEFIGEIAEJKILJPGG();
          float GO = 0;
          for (int HI = 0; HI < this.playerCount; HI++)
          {
            this.playerStrength[HI] = HG[HI];
            GO += this.playerStrength[HI];
          }
          // GP is the share each active player would hold if strength were equal.
          float GP = 1f / activePlayers;

          for (int j = 0; j < playerCount; j++)
          {
            this.playerStrengthFactor[j] = 1;
            // Factors stay 1 with one or two active players. Otherwise each is share / equal share
            // raised to a config exponent; for example, 50 of 100 among three players gives 0.5 /
            // 0.333 = 1.5 before the exponent.
            if (activePlayers > 2)
            {
              this.playerStrengthFactor[j] = this.playerStrength[j] / GO / GP;
              this.playerStrengthFactor[j] = (float)Math.Pow(playerStrengthFactor[j], config.GHBHFJAOOEHJFCEHKDJCOBEPLBHAOMLCBONF);
            }
          }
        }
      }
    }
  }
}

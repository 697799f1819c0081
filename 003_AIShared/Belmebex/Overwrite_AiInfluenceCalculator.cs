/*
 * Overrides of AiInfluenceCalculator that build the AI's cached tables from influence data. The
 * tables are indexed by territory and player, by team and player, or by source and destination
 * territory. Most methods first call the BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK Get* accessors and
 * then fill and return one of this class's array fields. Several of them also fill a second field
 * along the way: calcDefenseArmiesRemainingPercentFrom, findWorstEnemyArmiesRemaining and
 * findArmiesToBringOverOnOrderToTakeExtraTerritories each do this. Short methods such as
 * findWorstEnemyAccuracy, findBiggestBorders and findTerritoriesToChange call the matching Get*
 * accessor and then return that second field. Later tables are reductions of earlier ones, taking
 * either the maximum over a player's or team's territories or the sum over the other teams.
 */
using Belmebex.Game;
using Belmebex.GlobalUtil;
using System;
using System.Linq;
namespace Belmebex
{
    namespace AI_Shared
    {
        partial class Overwrite_AiInfluenceCalculator : AiInfluenceCalculator
        {
            /// <summary>
            /// Walks the move-influence chain from source outward through each Next entry. For each
            /// reachable territory it writes how many armies the armiesNum movement budget can
            /// carry there, and the movements that costs. Entries whose computed army count is zero
            /// are left with whatever value they already held.
            /// </summary>
            private void AddInfluence_AllArmies_Simple_Recurse(int source, int territory, int armiesNum, int[] territoryOwners, int[,] _simpleDistance, int[,] _simpleDistanceLost)
            {
                Game.Influence.Move.Influence influence = HMHMIKNLNLFKDLGBBGNLEPJCOLAEDKCODPKK.inf[source, territory];
                // Skips unreachable pairs (Distance is int.MaxValue), the source itself (Distance
                // 0), and pairs whose first-army extra is int.MaxValue. The chain is not followed
                // past these.
                if (influence.Distance != int.MaxValue && influence.Distance != 0 && influence.ExtraArmies1stArmy != int.MaxValue)
                {
                    // A first-army extra movement of int.MaxValue stops this branch before its
                    // Next territories are visited.
                    if (influence.ExtraMovements1stArmy == int.MaxValue)
                    {
                        return;
                    }
                    int movementsMax = armiesNum;
                    // Only when territoryOwners holds 0 for the target and a positive value for
                    // the source, and the target is a direct neighbour at distance 1, can the
                    // budget be replaced by CalcMovementsMax.
                    if (territoryOwners[territory] == 0 && territoryOwners[source] > 0)
                    {
                        if (influence.Distance == 1 && territories[territory].Neighbors.Contains(source))
                        {
                            // The replacement happens only while the budget lies between
                            // PlayerTurn.ArmiesToMove and Terr_SourceDest_ArmiesLost for this
                            // pair, both bounds inclusive.
                            if (movementsMax >= KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.PlayerTurn.ArmiesToMove && movementsMax <= KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.Terr_SourceDest_ArmiesLost[source, territory])
                            {
                                movementsMax = KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.CalcMovementsMax(source, territory, territoryOwners[source], movementsMax);
                            }
                        }
                    }
                    // Example: a budget of 10, ExtraMovements1stArmy of 1 and Distance of 3 gives
                    // (10 - 1) / 3 = 3 armies, using integer division.
                    int armies = (movementsMax - influence.ExtraMovements1stArmy) / influence.Distance;
                    // Caps the count at territoryOwners[source] - 1 - ExtraArmies1stArmy. With a
                    // value of 3 and an extra of 0, the 3 armies above drop to 2.
                    if (armies > territoryOwners[source] - 1 - influence.ExtraArmies1stArmy)
                    {
                        armies = territoryOwners[source] - 1 - influence.ExtraArmies1stArmy;
                    }
                    // A budget smaller than the extra movements, or a cap below zero, would
                    // otherwise give a negative count.
                    if (armies < 0)
                    {
                        armies = 0;
                    }
                    if (armies > 0)
                    {
                        _simpleDistance[source, territory] = armies;
                        // Continuing the example: 2 * 3 + 1 = 7 movements are recorded for this
                        // pair.
                        _simpleDistanceLost[source, territory] = armies * influence.Distance + influence.ExtraMovements1stArmy;
                    }
                    // Recurses with the same original budget, not with what is left after this
                    // territory.
                    int nextCount = influence.Next.Count;
                    for (int i = 0; i < nextCount; i++)
                    {
                        AddInfluence_AllArmies_Simple_Recurse(source, influence.Next[i], armiesNum, territoryOwners, _simpleDistance, _simpleDistanceLost);
                    }
                }
            }

            /// <summary>
            /// Calls GetDefenseAccuracy for its effect and returns the
            /// FIIBKMJGPMBGPKOFJMAMEJGGIEMKAILOFPDC field unchanged.
            /// </summary>
            internal override int[,] calcDefenseAccuracy()
            {
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetDefenseAccuracy();
                return FIIBKMJGPMBGPKOFJMAMEJGGIEMKAILOFPDC;
            }

            /// <summary>
            /// Copies the ArmiesLost value of every source and destination pair of the distance
            /// influence into a territoryCount by territoryCount table.
            /// </summary>
            internal override int[,] calcDefenseArmiesLost()
            {
                Game.Influence.Distance.Influence[,] distanceInf = LKFDCKIIELDKKGHIDJALINFDBIOLDJDCEEKA.inf;
                for (int i = 0; i < territoryCount; i++)
                {
                    for (int j = 0; j < territoryCount; j++)
                    {
                        NNMGOIEHJNCJCCOOBJLFHIFKPHAFCMHGPODG[i, j] = distanceInf[i, j].ArmiesLost;
                    }
                }
                return NNMGOIEHJNCJCCOOBJLFHIFKPHAFCMHGPODG;
            }

            /// <summary>
            /// Copies the Count of every attack-influence pair into a territoryCount by
            /// territoryCount table.
            /// </summary>
            internal override int[,] calcDefenseArmiesRemaining()
            {
                // The results of these two accessor calls are not used here; only the calls
                // themselves take place before the copy.
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetTerritoryArmies();
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetTerritoryTeams();
                Game.Influence.Attack.Influence[,] attackInf = IGIKNHOIBCHDBMGHOAGEEHHGFNEFINNEPOIO.inf;
                for (int i = 0; i < territoryCount; i++)
                {
                    for (int j = 0; j < territoryCount; j++)
                    {
                        JAOIEGGPJEAGEOHEJIBPCMJHOIFCAJFEHJAB[i, j] = attackInf[i, j].Count;
                    }
                }
                return JAOIEGGPJEAGEOHEJIBPCMJHOIFCAJFEHJAB;
            }

            /// <summary>
            /// For each player and each territory j, stores the largest dist[j, you] over all
            /// territories "you" that the player owns.
            /// </summary>
            internal override int[,] calcDefenseArmiesRemainingPercentFrom()
            {
                int[,] dist = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetDefenseArmiesLost();
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetTerritoryArmies();
                Game.Influence.Attack.Influence[,] attackInf = IGIKNHOIBCHDBMGHOAGEEHHGFNEFINNEPOIO.inf;
                // Each player's column is reset before it is filled, so nothing carries over from
                // an earlier run.
                for (int my = 0; my < playerCount; my++)
                {
                    for (int i = 0; i < territoryCount; i++)
                    {
                        // The two result fields differ only in their starting value. The first
                        // starts at 0, so it never goes below 0. The second starts at
                        // int.MinValue, so it keeps a negative maximum, and stays int.MinValue for
                        // a player with no territories.
                        LCHKOBPFPGLMJFMOFGLLBLHDFFJACAMGALGG[i, my] = 0;
                        CPHNPKJBNEGHEMAKFCBPHBIHMIKAHAKJFDIB[i, my] = int.MinValue;
                    }
                    FastArrayList_Int32_ReadOnly territories = players[my].Territories;
                    int[] internalArray = territories.Array;
                    int countTerrs = territories.Count;
                    for (int i = 0; i < countTerrs; i++)
                    {
                        int you = internalArray[i];
                        for (int j = 0; j < territoryCount; j++)
                        {
                            // Example: a player owns territories 4 and 7, with dist[2,4] = 5 and
                            // dist[2,7] = -3. Both fields then get 5 at row 2. If the values were
                            // -1 and -3, the first field would give 0 and the second -1.
                            if (dist[j, you] > LCHKOBPFPGLMJFMOFGLLBLHDFFJACAMGALGG[j, my])
                            {
                                LCHKOBPFPGLMJFMOFGLLBLHDFFJACAMGALGG[j, my] = dist[j, you];
                            }
                            if (dist[j, you] > CPHNPKJBNEGHEMAKFCBPHBIHMIKAHAKJFDIB[j, my])
                            {
                                CPHNPKJBNEGHEMAKFCBPHBIHMIKAHAKJFDIB[j, my] = dist[j, you];
                            }
                        }
                    }
                }
                return LCHKOBPFPGLMJFMOFGLLBLHDFFJACAMGALGG;
            }

            /// <summary>
            /// Returns the int.MinValue-based maximum table that
            /// calcDefenseArmiesRemainingPercentFrom fills, after calling
            /// GetDefenseArmiesRemainingPercentFrom.
            /// </summary>
            internal override int[,] findWorstEnemyAccuracy()
            {
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetDefenseArmiesRemainingPercentFrom();
                return CPHNPKJBNEGHEMAKFCBPHBIHMIKAHAKJFDIB;
            }

            /// <summary>
            /// For each player and territory j, finds the player's territory with the most armies
            /// remaining against j. It also records which territory that is, and that territory's
            /// movement cost.
            /// </summary>
            internal override int[,] findWorstEnemyArmiesRemaining()
            {
                int[,] armiesRemaining = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetDefenseArmiesRemaining();
                int[,] movementCosts = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetDefenseMovementCosts();
                for (int my = 0; my < playerCount; my++)
                {
                    for (int i = 0; i < territoryCount; i++)
                    {
                        EHMPKBHJKNDFDKCMKICFMJNGDPENDFBDKBIJ[i, my] = 0;
                        // The chosen territory starts at int.MinValue and stays so unless some
                        // value beats the starting 0 armies, or ties it at 0 with a negative cost.
                        GBEGOHKALEOGFKEICGNMBKMFFNCPGKDLDJBA[i, my] = int.MinValue;
                        HKCPBCNFKMIMCAEAHGLJNCIJFNFPPFMBAEEM[i, my] = 0;
                    }
                    FastArrayList_Int32_ReadOnly territories = players[my].Territories;
                    int[] internalArray = territories.Array;
                    int countTerrs = territories.Count;
                    for (int i = 0; i < countTerrs; i++)
                    {
                        int you = internalArray[i];
                        for (int j = 0; j < territoryCount; j++)
                        {
                            // On equal armies the lower movement cost wins. Because the stored
                            // cost starts at 0, a tie only replaces the entry when its cost is
                            // below the current stored cost.
                            if (armiesRemaining[j, you] > EHMPKBHJKNDFDKCMKICFMJNGDPENDFBDKBIJ[j, my] ||
                                (armiesRemaining[j, you] == EHMPKBHJKNDFDKCMKICFMJNGDPENDFBDKBIJ[j, my] &&
                                movementCosts[j, you] < HKCPBCNFKMIMCAEAHGLJNCIJFNFPPFMBAEEM[j, my]))
                            {
                                EHMPKBHJKNDFDKCMKICFMJNGDPENDFBDKBIJ[j, my] = armiesRemaining[j, you];
                                GBEGOHKALEOGFKEICGNMBKMFFNCPGKDLDJBA[j, my] = you;
                                HKCPBCNFKMIMCAEAHGLJNCIJFNFPPFMBAEEM[j, my] = movementCosts[j, you];
                            }
                        }
                    }
                }
                return EHMPKBHJKNDFDKCMKICFMJNGDPENDFBDKBIJ;
            }

            /// <summary>
            /// Returns the chosen-territory table that findWorstEnemyArmiesRemaining fills, after
            /// calling GetWorstEnemyArmiesRemaining.
            /// </summary>
            internal override int[,] findWorstEnemyArmiesRemainingPercentFrom()
            {
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetWorstEnemyArmiesRemaining();
                return GBEGOHKALEOGFKEICGNMBKMFFNCPGKDLDJBA;
            }

            /// <summary>
            /// Returns the movement-cost table that findWorstEnemyArmiesRemaining fills alongside
            /// its army counts.
            /// </summary>
            internal override int[,] findBiggestBorders()
            {
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetWorstEnemyArmiesRemaining();
                return HKCPBCNFKMIMCAEAHGLJNCIJFNFPPFMBAEEM;
            }

            /// <summary>
            /// Greedily estimates, for each team and target player, how many armies the team could
            /// move against that player within the movement budget
            /// FIDMEGEDOHJCIFLCGJNPDBKGMFFHMKAMGAHK. Each source territory is used at most once.
            /// </summary>
            internal override int[,] findBiggestMilitaryBorders()
            {
                int[] armies = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetTerritoryArmies();
                int[] territoryTeams = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetTerritoryTeams();
                int[] territoryOwners = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetTerritoryOwners();
                int[,] armiesRemaining = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetDefenseArmiesRemaining();
                for (int my = 0; my < playerCount; my++)
                {
                    for (int team = 0; team < teamCount; team++)
                    {
                        // Empties the candidate lists and zeroes the sums for every team and
                        // player pair before any entries are collected.
                        JEGEOBIFHAKKDKMEPPCICOCCPKCMPIAKNCLJ[team, my].Clear(false, true);
                        CMLPOJNHMJOGDHMEDDEKOKDEAOIHNDDLLMMN[team, my] = 0;
                    }
                }
                for (int source = 0; source < territoryCount; source++)
                {
                    // Sources with fewer than 2 armies are never candidates.
                    if (armies[source] >= 2)
                    {
                        for (int dest = 0; dest < territoryCount; dest++)
                        {
                            // Pairs with the same value in territoryOwners, or with no armies
                            // remaining, are left out.
                            if (territoryOwners[source] != territoryOwners[dest] && armiesRemaining[source, dest] != 0)
                            {
                                SourceDestCombi combi = SourceDestCombi.CreateOrGetFromCache();
                                combi._source = source;
                                combi._dest = dest;
                                // Each candidate is filed under the source's team and the
                                // destination's owner.
                                JEGEOBIFHAKKDKMEPPCICOCCPKCMPIAKNCLJ[territoryTeams[source], territoryOwners[dest]].Add(combi);
                            }
                        }
                    }
                }

                // The object passed to Sort is given the move-influence table first, so sorting
                // works on the same data used for the movement costs below.
                FLEHPHJMIIDDCAFMPDKJGFFIPPKHJBMEEFNJ.inf = HMHMIKNLNLFKDLGBBGNLEPJCOLAEDKCODPKK.inf;
                for (int team = 0; team < teamCount; team++)
                {
                    for (int player = 0; player < playerCount; player++)
                    {
                        int movementsUsed = 0;
                        int armiesSum = 0;
                        SourceDestCombiList combis = JEGEOBIFHAKKDKMEPPCICOCCPKCMPIAKNCLJ[team, player];
                        int count = combis.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // Clears the used flag only for the sources in this list, so flags set
                            // by earlier lists cannot block them here.
                            OGJKKNENICOPJNJKPIIFFGNLNHJOGIPKLNKF[combis[i]._source] = false;
                        }
                        combis.Sort(FLEHPHJMIIDDCAFMPDKJGFFIPPKHJBMEEFNJ);
                        for (int i = 0; i < count; i++)
                        {
                            SourceDestCombi combi = combis[i];
                            // A source already taken by an earlier, better-sorted entry is
                            // skipped.
                            if (!OGJKKNENICOPJNJKPIIFFGNLNHJOGIPKLNKF[combi._source])
                            {
                                Game.Influence.Move.Influence influence = HMHMIKNLNLFKDLGBBGNLEPJCOLAEDKCODPKK.inf[combi._source, combi._dest];
                                int armiesMoved = armiesRemaining[combi._source, combi._dest];
                                // Moving n armies costs Distance * n plus the first-army extra
                                // movements.
                                int movements = influence.Distance * armiesMoved + influence.ExtraMovements1stArmy;
                                // If the full move would exceed the budget, only the remaining
                                // movements are spent. Example: budget 10, used 4, Distance 2,
                                // extra 1 and 5 armies cost 11. The remaining 6 give (6 - 1) / 2 =
                                // 2 armies at a cost of 5, bringing the total used to 9.
                                if (movementsUsed + movements > FIDMEGEDOHJCIFLCGJNPDBKGMFFHMKAMGAHK)
                                {
                                    movements = FIDMEGEDOHJCIFLCGJNPDBKGMFFHMKAMGAHK - movementsUsed;
                                    armiesMoved = (movements - influence.ExtraMovements1stArmy) / influence.Distance;
                                    if (armiesMoved > 0)
                                    {
                                        movements = influence.Distance * armiesMoved + influence.ExtraMovements1stArmy;
                                    }
                                }
                                // The first entry that can move no armies ends the whole list,
                                // even if later entries would be cheaper.
                                if (armiesMoved <= 0)
                                {
                                    break;
                                }
                                armiesSum += armiesMoved;
                                movementsUsed += movements;
                                OGJKKNENICOPJNJKPIIFFGNLNHJOGIPKLNKF[combi._source] = true;
                            }
                        }
                        CMLPOJNHMJOGDHMEDDEKOKDEAOIHNDDLLMMN[team, player] = armiesSum;
                    }
                }

                return CMLPOJNHMJOGDHMEDDEKOKDEAOIHNDDLLMMN;
            }

            /// <summary>
            /// For each team and player, takes the largest value of the percent-from table over the
            /// team's territories. It starts at 0, so the result is never negative.
            /// </summary>
            internal override int[,] findMilitaryStrengthAgainstOtherPlayersAndMe()
            {
                int[,] armiesRemaining = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetDefenseArmiesRemainingPercentFrom();
                for (int team = 0; team < teamCount; team++)
                {
                    for (int i = 0; i < playerCount; i++)
                    {
                        MKKLNPDALFFADHACAHHICKECPCENEPAPNIFA[team, i] = 0;
                    }
                    FastArrayList_Int32_ReadOnly territories = teams[team].Territories;
                    int[] internalArray = territories.Array;
                    int countTerrs = territories.Count;
                    for (int i = 0; i < countTerrs; i++)
                    {
                        int you = internalArray[i];
                        for (int other = 0; other < playerCount; other++)
                        {
                            // The percent-from table is indexed as [territory, player], which
                            // matches how calcDefenseArmiesRemainingPercentFrom fills it.
                            MKKLNPDALFFADHACAHHICKECPCENEPAPNIFA[team, other] =
                                MaxInt(
                                    armiesRemaining[you, other],
                                    MKKLNPDALFFADHACAHHICKECPCENEPAPNIFA[team, other]);
                        }
                    }
                }
                return MKKLNPDALFFADHACAHHICKECPCENEPAPNIFA;
            }

            /// <summary>
            /// For each team and player, takes the largest player-influence value over the team's
            /// territories.
            /// </summary>
            internal override int[,] getAllTerritoryValues()
            {
                int[,] influence = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetPlayerInfluence();
                for (int team = 0; team < teamCount; team++)
                {
                    for (int i = 0; i < playerCount; i++)
                    {
                        // Starts at int.MinValue, so negative influence survives, and a team with
                        // no territories keeps int.MinValue.
                        CNAABNFHCPLBPOMAMFMKFNLFMICLNNNOLMCB[team, i] = int.MinValue;
                    }
                    FastArrayList_Int32_ReadOnly territories = teams[team].Territories;
                    int[] internalArray = territories.Array;
                    int countTerrs = territories.Count;
                    for (int i = 0; i < countTerrs; i++)
                    {
                        int you = internalArray[i];
                        for (int other = 0; other < playerCount; other++)
                        {
                            CNAABNFHCPLBPOMAMFMKFNLFMICLNNNOLMCB[team, other] =
                                MaxInt(
                                    influence[you, other],
                                    CNAABNFHCPLBPOMAMFMKFNLFMICLNNNOLMCB[team, other]);
                        }
                    }
                }
                return CNAABNFHCPLBPOMAMFMKFNLFMICLNNNOLMCB;
            }

            /// <summary>
            /// Splits each team's maximum by ownership. Territories owned by the player feed
            /// NKMFMMFLBMKOKEOCEFLLALMBMJPMLEHDKAAB; all other territories feed the returned table.
            /// Both start at 0.
            /// </summary>
            internal override int[,] findArmiesToBringOverOnOrderToTakeExtraTerritories()
            {
                int[,] armiesRemaining = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetDefenseArmiesRemainingPercentFrom();
                int[] territoryOwners = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetTerritoryOwners();
                for (int team = 0; team < teamCount; team++)
                {
                    for (int i = 0; i < playerCount; i++)
                    {
                        KDHFMMBBEPLBALKMMLGBHPCLPOOKHNFANMCJ[team, i] = 0;
                        NKMFMMFLBMKOKEOCEFLLALMBMJPMLEHDKAAB[team, i] = 0;
                    }
                    FastArrayList_Int32_ReadOnly territories = teams[team].Territories;
                    int[] internalArray = territories.Array;
                    int countTerrs = territories.Count;
                    for (int i = 0; i < countTerrs; i++)
                    {
                        int you = internalArray[i];
                        int owner = territoryOwners[you];
                        for (int other = 0; other < playerCount; other++)
                        {
                            if (owner == other)
                            {
                                NKMFMMFLBMKOKEOCEFLLALMBMJPMLEHDKAAB[team, other] =
                                    MaxInt(
                                        armiesRemaining[you, other],
                                        NKMFMMFLBMKOKEOCEFLLALMBMJPMLEHDKAAB[team, other]);
                            }
                            else
                            {
                                KDHFMMBBEPLBALKMMLGBHPCLPOOKHNFANMCJ[team, other] =
                                    MaxInt(
                                        armiesRemaining[you, other],
                                        KDHFMMBBEPLBALKMMLGBHPCLPOOKHNFANMCJ[team, other]);
                            }
                        }
                    }
                }
                return KDHFMMBBEPLBALKMMLGBHPCLPOOKHNFANMCJ;
            }

            /// <summary>
            /// Returns the owned-territory maximum that
            /// findArmiesToBringOverOnOrderToTakeExtraTerritories fills, after calling
            /// GetArmiesToBringOverOnOrderToTakeExtraTerritories.
            /// </summary>
            internal override int[,] findTerritoriesToChange()
            {
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetArmiesToBringOverOnOrderToTakeExtraTerritories();
                return NKMFMMFLBMKOKEOCEFLLALMBMJPMLEHDKAAB;
            }

            /// <summary>
            /// For each team and player, takes the largest influence over the team's territories
            /// that the player does not own. It then adds the team's rounded bonus and raises
            /// negative results to 0.
            /// </summary>
            internal override int[,] findTerritoriesToRemove()
            {
                int[,] influence = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetPlayerInfluence();
                int[] territoryOwners = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetTerritoryOwners();
                float[] teamBonus = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetTeamBonus();
                for (int team = 0; team < teamCount; team++)
                {
                    for (int i = 0; i < playerCount; i++)
                    {
                        FBDKGOHJLBJMDONIKNHLJDMLJHKBJCDNMGGL[team, i] = int.MinValue;
                    }
                    FastArrayList_Int32_ReadOnly territories = teams[team].Territories;
                    int[] internalArray = territories.Array;
                    int countTerrs = territories.Count;
                    for (int i = 0; i < countTerrs; i++)
                    {
                        int you = internalArray[i];
                        int owner = territoryOwners[you];
                        for (int other = 0; other < playerCount; other++)
                        {
                            // Territories the player owns are ignored, so a team whose territories
                            // all belong to that player keeps the int.MinValue start before the
                            // bonus is added.
                            if (owner != other)
                            {
                                FBDKGOHJLBJMDONIKNHLJDMLJHKBJCDNMGGL[team, other] =
                                    MaxInt(
                                        influence[you, other],
                                        FBDKGOHJLBJMDONIKNHLJDMLJHKBJCDNMGGL[team, other]);
                            }
                        }
                    }
                }
                for (int team = 0; team < teamCount; team++)
                {
                    for (int other = 0; other < playerCount; other++)
                    {
                        // Math.Round rounds halves to the nearest even number, so a bonus of 2.5
                        // adds 2 and 3.5 adds 4.
                        FBDKGOHJLBJMDONIKNHLJDMLJHKBJCDNMGGL[team, other] += (int)Math.Round((double)teamBonus[team]);
                        if (FBDKGOHJLBJMDONIKNHLJDMLJHKBJCDNMGGL[team, other] < 0)
                        {
                            FBDKGOHJLBJMDONIKNHLJDMLJHKBJCDNMGGL[team, other] = 0;
                        }
                    }
                }
                return FBDKGOHJLBJMDONIKNHLJDMLJHKBJCDNMGGL;
            }

            /// <summary>
            /// For each player and team, sums the army values of every other team, leaving out the
            /// team itself.
            /// </summary>
            internal override int[,] findTerritoriesToAdd()
            {
                int[,] armiesToBringOver = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetArmiesToBringOverOnOrderToTakeExtraTerritories();
                for (int player = 0; player < playerCount; player++)
                {
                    for (int team = 0; team < teamCount; team++)
                    {
                        int sum = 0;
                        for (int otherTeam = 0; otherTeam < teamCount; otherTeam++)
                        {
                            if (otherTeam != team)
                            {
                                // Example: with three teams holding 4, 1 and 6 for one player,
                                // team 0 gets 7, team 1 gets 10 and team 2 gets 5.
                                sum += armiesToBringOver[otherTeam, player];
                            }
                        }
                        FHNHHGIFHJNGFHLNDNMNMODKMMDCNBCONGOB[team, player] = sum;
                    }
                }
                return FHNHHGIFHJNGFHLNDNMNMODKMMDCNBCONGOB;
            }

            /// <summary>
            /// Uses the same leave-one-out sum as findTerritoriesToAdd, applied to the table
            /// returned by GetTerritoriesToRemove.
            /// </summary>
            internal override int[,] findJoustPotential_Follow()
            {
                int[,] territoriesToRemove = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.GetTerritoriesToRemove();
                for (int player = 0; player < playerCount; player++)
                {
                    for (int team = 0; team < teamCount; team++)
                    {
                        int sum = 0;
                        for (int otherTeam = 0; otherTeam < teamCount; otherTeam++)
                        {
                            if (otherTeam != team)
                            {
                                sum += territoriesToRemove[otherTeam, player];
                            }
                        }
                        DOLHCFPPNBFBIBBGIHCCFPCCNAKDEBPAIBAJ[team, player] = sum;
                    }
                }
                return DOLHCFPPNBFBIBBGIHCCFPCCNAKDEBPAIBAJ;
            }
        }
    }
}

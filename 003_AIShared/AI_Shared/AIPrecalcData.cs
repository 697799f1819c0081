/*
 * Derives per-player and per-territory lookup tables for the AI from values fetched through Calc,
 * Precalc and StaticPrecalc. Each method writes its result into a field of this partial class and
 * returns that same array. Most 2D tables are indexed [row, territory], where the row is a value
 * from Calc.Get_Terr_OwnerPlayerID and the row loops run to NumberOfPlayers. Several methods fold
 * source-territory values into a row cell by cell through M_GetHighestArmiesLost, and the
 * one-dimensional Cont_ tables then collapse such a table over its rows for each territory. In
 * most methods an id of int.MinValue marks a territory that is skipped.
 */
using System;
using System.Linq;
using Belmebex.GlobalUtil;

namespace AI_Shared {
    ///////////////////////////////////////////////////////////////////////////////

    internal partial class AIPrecalcData : AIPrecalcDataBase {
        
        #region New Methods ////////////////////////////////////////////////////
        #region Cont_Cont_MinArmiesLostTerrs
        /// <summary>
        /// Hands back the array held by Precalc itself, not a copy, so a caller that writes into
        /// the result also changes Precalc's table.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[,] Compute_Cont_Cont_MinArmiesLostTerrs() {
            return Precalc.Cont_Cont_MinArmiesLostTerrs;
        }
        #endregion
        #region Cont_Cont_MaxArmiesLostTerrs
        /// <summary>
        /// Builds a [row, destination] table in which each row gathers, through
        /// M_GetHighestArmiesLost, the losses from every source territory whose
        /// Get_Terr_OwnerPlayerID value equals that row. Example: if territories 2 and 5 both map
        /// to row 1, cell [1, 7] starts at 0, is folded with [2, 7] and then with [5, 7].
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[,] Compute_Cont_Cont_MaxArmiesLostTerrs() {
            int[,] Terr_SourceDest_MaxArmiesLost = Calc.Get_Terr_SourceDest_MaxArmiesLost();
            int[] Terr_ContID = Calc.Get_Terr_OwnerPlayerID();
             // Reset to 0 first, because the fold below passes each cell's previous value as the
             // second argument, so a value left from an earlier call would carry over.
             for (int i = 0; i < NumberOfPlayers; i++) {
                 for (int j = 0; j < NumberOfTerritories; j++) {
                    this.Cont_Cont_MaxArmiesLostTerrs[i,j] = 0;
                 }
            }
            for (int aae = 0; aae < NumberOfTerritories; aae++) {
                int ContID = Terr_ContID[aae];
                // int.MinValue marks a territory with no row; skipping it also keeps it from being
                // used as an array index.
                if (ContID != int.MinValue) {
                    for (int bbe = 0; bbe < NumberOfTerritories; bbe++) {
                        this.Cont_Cont_MaxArmiesLostTerrs[ContID, bbe]
                            = this.M_GetHighestArmiesLost (Terr_SourceDest_MaxArmiesLost [aae, bbe],
                            this.Cont_Cont_MaxArmiesLostTerrs [ContID, bbe]);
                    }
                }
            }
            return this.Cont_Cont_MaxArmiesLostTerrs;
        }
        #endregion
        #region Cont_Cont_MinDistTerrs
        /// <summary>
        /// Shifts each minimum distance by the row's rounded Cont_MinPercentageBonusValue and
        /// floors the result at 0. Example: distance 3 with bonus value -4.6 rounds to -5, the sum
        /// -2 is not positive, so the cell becomes 0; with bonus 1.4 it becomes 4.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[,] Compute_Cont_Cont_MinDistTerrs() {
            float[] Cont_PercentageBonusValue = Calc.Get_Cont_MinPercentageBonusValue();
            int[,] Cont_Cont_MinDist = Calc.Get_Cont_Cont_MinDist();
            //Increase or decrease dist based on (amount added by bonus + bonus percentage of it)
            for (int i = 0; i < NumberOfPlayers; i++) {
                // Dist added based on bonus added + bonus percentage of it
                int tempDist = (int)System.Math.Round(Cont_PercentageBonusValue[i]);
                for (int j = 0; j < NumberOfTerritories; j++) {
                    // Math.Round uses banker's rounding, so a bonus of 2.5 adds 2 and 3.5 adds 4;
                    // a sum of exactly 0 takes the else branch, which gives the same 0.
                    if (Cont_Cont_MinDist[i, j] + tempDist > 0)
                        this.Cont_Cont_MinDistTerrs[i, j] = (Cont_Cont_MinDist [i, j] + tempDist);
                    else
                        this.Cont_Cont_MinDistTerrs[i, j] = 0;
                    }
                }
            // Returns the field itself, so a later call overwrites the array that an earlier
            // caller still holds.
            return this.Cont_Cont_MinDistTerrs;
        }
        #endregion
        #region Cont_Cont_MaxDistTerrs
        /// <summary>
        /// Same shift-and-floor as Compute_Cont_Cont_MinDistTerrs, but with
        /// Cont_MaxPercentageBonusValue. The base table still comes from Get_Cont_Cont_MinDist, so
        /// the two results differ only through the bonus values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[,] Compute_Cont_Cont_MaxDistTerrs() {
            float[] Cont_PercentageBonusValue = Calc.Get_Cont_MaxPercentageBonusValue();
            int[,] Cont_Cont_MaxDist = Calc.Get_Cont_Cont_MinDist();
            //Increase or decrease dist based on (amount added by bonus + bonus percentage of it)
            for (int i = 0; i < NumberOfPlayers; i++) {
                // Dist added based on bonus added + bonus percentage of it
                int tempDist = (int)System.Math.Round(Cont_PercentageBonusValue[i]);
                for (int j = 0; j < NumberOfTerritories; j++) {
                    if (Cont_Cont_MaxDist[i, j] + tempDist > 0) {
                        this.Cont_Cont_MaxDistTerrs[i, j] = Cont_Cont_MaxDist[i, j] + tempDist;
                        }
                    else {
                        this.Cont_Cont_MaxDistTerrs[i, j] = 0;
                        }
                    }
                }
            return this.Cont_Cont_MaxDistTerrs;
            }
        #endregion
        #region Cont_Cont_MaxDistTerrArmiesLost
        /// <summary>
        /// Three passes: mark every cell with int.MinValue, fold each source territory's losses
        /// into its row for destinations with a different Get_Terr_PlayerID value, then add the
        /// rounded min bonus and floor at 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[,] Compute_Cont_Cont_MaxDistTerrArmiesLost() {
            float[] Cont_PercentageBonusValue = Calc.Get_Cont_MinPercentageBonusValue();
            int[,] Cont_Cont_ArmiesLost = Calc.Get_Terr_SourceDest_MaxArmiesLost();
            int[] Terr_ContID = Calc.Get_Terr_OwnerPlayerID();
            int[] Terr_OwnerPlayerID = Calc.Get_Terr_PlayerID();
            //initialize to bogus index
            for (int i = 0; i < NumberOfPlayers; i++) {
                for (int j = 0; j < NumberOfTerritories; j++) {
                    // int.MinValue marks cells that no source territory reached, so the bonus pass
                    // can tell them apart from filled ones.
                    this.Cont_Cont_MaxDistTerrArmiesLost[i, j] = int.MinValue;
                    }
                }
            //find highest for each continent from terr lost to dest terr
            for (int i = 0; i < NumberOfTerritories; i++) {
                int id = Terr_ContID[i];
                if (id != int.MinValue)  {
                    for (int j = 0; j < NumberOfTerritories; j++) {
                        // This also leaves out the pair of a territory with itself, since both
                        // sides have the same value.
                        if (Terr_OwnerPlayerID[i] != Terr_OwnerPlayerID[j]) { //make sure players aren't the same as definition in description is owner not around player
                            this.Cont_Cont_MaxDistTerrArmiesLost[id, j]
                                     = this.M_GetHighestArmiesLost (Cont_Cont_ArmiesLost[i, j],
                                                                  this.Cont_Cont_MaxDistTerrArmiesLost [id, j]);
                            }
                        }
                    }
                }
            //add bonus stuff
            for (int i = 0; i < NumberOfPlayers; i++) {
                for (int j = 0; j < NumberOfTerritories; j++) {
                    // Adding a negative bonus to int.MinValue would wrap around to a large
                    // positive number, so untouched cells skip the addition and the clamp below
                    // turns them into 0. Example: a filled cell of 4 with bonus -6.2 gives -2,
                    // which is clamped to 0.
                    if (this.Cont_Cont_MaxDistTerrArmiesLost[i,j] != int.MinValue)
                        this.Cont_Cont_MaxDistTerrArmiesLost[i,j] = (int)System.Math.Round(Cont_PercentageBonusValue[i])
                           + this.Cont_Cont_MaxDistTerrArmiesLost[i,j];
                    if (this.Cont_Cont_MaxDistTerrArmiesLost[i,j] < 0) {
                         this.Cont_Cont_MaxDistTerrArmiesLost[i,j] = 0;
                        }
                   }
               }
            return this.Cont_Cont_MaxDistTerrArmiesLost;
            }
        #endregion
        #region Cont_Cont_AvgArmiesLostTerrs
        /// <summary>
        /// Shift-and-floor like Compute_Cont_Cont_MinDistTerrs, using Cont_AvgPercentageBonusValue
        /// on the Get_Cont_Cont_MinDist table. The local array has the same name as the field, so
        /// this. selects the field being written and the bare name reads the fetched table.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[,] Compute_Cont_Cont_AvgArmiesLostTerrs() {
            float[] Cont_PercentageBonusValue = Calc.Get_Cont_AvgPercentageBonusValue();
            int[,] Cont_Cont_AvgArmiesLostTerrs = Calc.Get_Cont_Cont_MinDist();
            for (int i = 0; i < NumberOfPlayers; i++) {
                // Dist added based on bonus added + bonus percentage of it
                int tempDist = (int)System.Math.Round(Cont_PercentageBonusValue[i]);
                for (int j = 0; j < NumberOfTerritories; j++) {
                    if (Cont_Cont_AvgArmiesLostTerrs[i, j] + tempDist > 0) {
                        this.Cont_Cont_AvgArmiesLostTerrs[i, j]
                            = Cont_Cont_AvgArmiesLostTerrs[i, j] + tempDist;
                        }
                    else {
                        this.Cont_Cont_AvgArmiesLostTerrs[i, j] = 0;
                        }
                    }
            }
            return this.Cont_Cont_AvgArmiesLostTerrs;
            }
        #endregion
        #region Cont_Cont_MinDistArmiesLostBonus
        /// <summary>
        /// Folds each source territory's losses into its row like
        /// Compute_Cont_Cont_MaxArmiesLostTerrs, but the cells start at int.MinValue and no floor
        /// follows. A row that no source territory maps to is therefore returned full of
        /// int.MinValue.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[,] Compute_Cont_Cont_MinDistArmiesLost() {
            int[,] Cont_Cont_MinArmiesLost = Calc.Get_Terr_SourceDest_MaxArmiesLost();
            int[] Terr_ContID = Calc.Get_Terr_OwnerPlayerID();
            //initialize to bogus index
            for (int i = 0; i < NumberOfPlayers; i++) {
                for (int j = 0; j < NumberOfTerritories; j++) {
                    this.Cont_Cont_MinDistArmiesLost[i, j] = int.MinValue;
                    }
                }
            for (int i = 0; i < NumberOfTerritories; i++) {
                int id = Terr_ContID[i];
                if (id != int.MinValue) {
                    for (int j = 0; j < NumberOfTerritories; j++) {
                         this.Cont_Cont_MinDistArmiesLost[id, j]
                             = this.M_GetHighestArmiesLost (Cont_Cont_MinArmiesLost[i, j],
                                                          this.Cont_Cont_MinDistArmiesLost [id, j]);
                        }
                    }
                }
            return this.Cont_Cont_MinDistArmiesLost;
            }
        #endregion
        #region Cont_Cont_MinDistArmiesLostTerrs
        /// <summary>
        /// Same fold as Compute_Cont_Cont_MinDistArmiesLost, but cells start at 0 and pairs whose
        /// territories share a Get_Terr_PlayerID value are skipped, as in
        /// Compute_Cont_Cont_MaxDistTerrArmiesLost.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[,] Compute_Cont_Cont_MinDistArmiesLostTerrs() {
            int[,] Cont_Cont_MinArmiesLostTerrs = Calc.Get_Terr_SourceDest_MaxArmiesLost();
            int[] Terr_ContID = Calc.Get_Terr_OwnerPlayerID();
            int[] Terr_PlayerID = Calc.Get_Terr_PlayerID();
            //initialize to zero
            for (int i = 0; i < NumberOfPlayers; i++) {
                for (int j = 0; j < NumberOfTerritories; j++) {
                    this.Cont_Cont_MinDistArmiesLostTerrs[i, j] = 0;
                    }
                }
            for (int i = 0; i < NumberOfTerritories; i++) {
                int id = Terr_ContID[i];
                if (id != int.MinValue) {
                    for (int j = 0; j < NumberOfTerritories; j++) {
                        if (Terr_PlayerID[i] != Terr_PlayerID[j]) { //make sure players aren't the same as definition in description is owner not around player
                            this.Cont_Cont_MinDistArmiesLostTerrs[id, j]
                                = this.M_GetHighestArmiesLost (Cont_Cont_MinArmiesLostTerrs[i, j],
                                                             this.Cont_Cont_MinDistArmiesLostTerrs[id, j]);
                            }
                        }
                    }
                }
            return this.Cont_Cont_MinDistArmiesLostTerrs;
            }
        #endregion
        #region Cont_AvgCostToCaptureAndDefend
        /// <summary>
        /// Collapses a [row, territory] table to one value per territory by folding column i over
        /// all rows through M_GetHighestArmiesLost, starting from 0. The indexes are swapped on
        /// read: i runs over territories and picks the column, and j runs over rows.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Cont_AvgCostToCaptureAndDefend() {
            int[,] Cont_Cont_AvgArmiesLostTerrs = Calc.Get_Cont_Cont_AvgArmiesLostTerrs();
            for (int i = 0; i < NumberOfTerritories; i++) {
                this.Cont_AvgCostToCaptureAndDefend[i] = 0;
                for (int j = 0; j < NumberOfPlayers; j++) {
                    this.Cont_AvgCostToCaptureAndDefend[i]
                     = this.M_GetHighestArmiesLost (Cont_Cont_AvgArmiesLostTerrs[j, i], this.Cont_AvgCostToCaptureAndDefend[i]);
                    }
                }
            return this.Cont_AvgCostToCaptureAndDefend;
            }
        #endregion
        #region Cont_AvgCostToCaptureAndDefendTerrs
        /// <summary>
        /// Same column fold as Compute_Cont_AvgCostToCaptureAndDefend, applied to the table from
        /// Get_Cont_Cont_AvgDistArmiesLostTerrs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Cont_AvgCostToCaptureAndDefendTerrs() {
            int[,] Cont_Cont_AvgArmiesLostTerrs = Calc.Get_Cont_Cont_AvgDistArmiesLostTerrs();
            for (int aae = 0; aae < NumberOfTerritories; aae++) {
                this.Cont_AvgCostToCaptureAndDefendTerrs[aae] = 0;
                for (int j = 0; j < NumberOfPlayers; j++) {
                    this.Cont_AvgCostToCaptureAndDefendTerrs[aae]
                     = this.M_GetHighestArmiesLost (Cont_Cont_AvgArmiesLostTerrs[j, aae], this.Cont_AvgCostToCaptureAndDefendTerrs[aae]);
                    }
                }
            return this.Cont_AvgCostToCaptureAndDefendTerrs;
            }
        #endregion
        #region Cont_MinCostToCaptureTerrs
        /// <summary>
        /// Column fold over the table from Get_Cont_Cont_MinArmiesLostTerrs, starting each
        /// territory at 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Cont_MinCostToCaptureTerrs() {
            int[,] Cont_Cont_MinArmiesLostTerrs = Calc.Get_Cont_Cont_MinArmiesLostTerrs();
            for (int i = 0; i < NumberOfTerritories; i++) {
                this.Cont_MinCostToCaptureTerrs[i] = 0;
                for (int j = 0; j < NumberOfPlayers; j++) {
                    this.Cont_MinCostToCaptureTerrs[i]
                     = this.M_GetHighestArmiesLost (Cont_Cont_MinArmiesLostTerrs[j, i], this.Cont_MinCostToCaptureTerrs[i]);
                    }
                }
            return this.Cont_MinCostToCaptureTerrs;
            }
        #endregion
        #region Cont_MaxCostToCaptureTerrs
        /// <summary>
        /// Column fold over the table from Get_Cont_Cont_MaxArmiesLostTerrs, starting each
        /// territory at 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Cont_MaxCostToCaptureTerrs() {
            int[,] Cont_Cont_MaxArmiesLostTerrs = Calc.Get_Cont_Cont_MaxArmiesLostTerrs();
            for (int i = 0; i < NumberOfTerritories; i++) {
                this.Cont_MaxCostToCaptureTerrs[i] = 0;
                for (int j = 0; j < NumberOfPlayers; j++) {
                    this.Cont_MaxCostToCaptureTerrs[i]
                     = this.M_GetHighestArmiesLost (Cont_Cont_MaxArmiesLostTerrs[j, i], this.Cont_MaxCostToCaptureTerrs[i]);
                    }
                }
            return this.Cont_MaxCostToCaptureTerrs;
            }
        #endregion
        #region Cont_MinCostToCapture
        /// <summary>
        /// Column fold over Get_Cont_Cont_MinDist, but seeded with int.MinValue instead of 0, so
        /// the first row's value is folded against that sentinel rather than against 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Cont_MinCostToCapture() {
            int[,] Cont_Cont_MinArmiesLost = Calc.Get_Cont_Cont_MinDist();
            for (int i = 0; i < NumberOfTerritories; i++) {
                this.Cont_MinCostToCapture[i] = int.MinValue;
                for (int j = 0; j < NumberOfPlayers; j++) {
                    this.Cont_MinCostToCapture[i]
                      = this.M_GetHighestArmiesLost (Cont_Cont_MinArmiesLost[j, i], this.Cont_MinCostToCapture[i]);
                    }
                }
            return this.Cont_MinCostToCapture;
            }
        #endregion
        #region Cont_MaxCostToCapture
        /// <summary>
        /// Takes the plain maximum of column i of Get_Cont_Cont_AvgArmiesLostTerrs over all rows,
        /// starting at 0, so negative entries never win. Example: values -3, 5 and 2 give 5, and a
        /// column of only negatives or zeros gives 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Cont_MaxCostToCapture() {
            int[,] Cont_Cont_MaxArmiesLost = Calc.Get_Cont_Cont_AvgArmiesLostTerrs();
            for (int i = 0; i < NumberOfTerritories; i++) {
                this.Cont_MaxCostToCapture[i] = 0;
                for (int j = 0; j < NumberOfPlayers; j++) {
                    if (Cont_Cont_MaxArmiesLost[j, i] > this.Cont_MaxCostToCapture[i])
                      {
                        this.Cont_MaxCostToCapture[i]
                        = Cont_Cont_MaxArmiesLost[j, i];
                        }
                   }
               }
            return this.Cont_MaxCostToCapture;
            }
        #endregion
        #region Cont_MinCostToEnter
        /// <summary>
        /// Also a running maximum over column i of Get_Cont_Cont_AvgArmiesLostTerrs, even though
        /// the local is called lowest. Seeding it with int.MinValue lets negative values be kept.
        /// Example: 4, 9, 1 gives 9, and -7, -2 gives -2. A column holding only int.MinValue, or no
        /// rows at all, leaves the result at int.MinValue.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Cont_MinCostToEnter() {
            int[,] Cont_Cont_MinDist = Calc.Get_Cont_Cont_AvgArmiesLostTerrs();
            for (int i = 0; i < NumberOfTerritories; i++) {
                int lowest = int.MinValue;
                this.Cont_MinCostToEnter[i] = int.MinValue;
                for (int j = 0; j < NumberOfPlayers; j++) {
                    if (Cont_Cont_MinDist[j, i] > lowest)
                        {
                        lowest = Cont_Cont_MinDist[j, i];
                        this.Cont_MinCostToEnter[i] = lowest;
                        }
                    }
                }
            return this.Cont_MinCostToEnter;
            }
        #endregion
        #region Terr_SaveArmies , Terr_IncomingGreaterThanSaveArmies
        /// <summary>
        /// For each territory, subtracts the incoming enemy armies, floored at 0, from its army
        /// count and stores the difference in Terr_GreaterCount. The result can be negative.
        /// Example: 5 armies with 8 incoming give -3, and with -2 incoming the floor makes it 5.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Terr_SaveArmies() {
            int[] Terr_IncomingEnemyArmies = Calc.Get_Terr_IncomingEnemyArmies();
            int[] Terr_ArmyCount = Calc.Get_Terr_ArmyCount();
                for (int i = 0; i < NumberOfTerritories; i++) {
                    int calc = Terr_IncomingEnemyArmies[i];
                    if (calc < 0)
                        calc = 0;
                this.Terr_GreaterCount[i] = (Terr_ArmyCount[i] - calc);
                }
            return this.Terr_GreaterCount;
            }
        #endregion
        /// <summary>
        /// Same subtraction as Compute_Terr_SaveArmies, using the max incoming enemy armies and
        /// writing to Max_Terr_GreaterCount.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Max_Terr_SaveArmies() {
            int[] Max_Terr_IncomingEnemyArmies = Calc.Get_Max_Terr_IncomingEnemyArmies();
            int[] Terr_ArmyCount = Calc.Get_Terr_ArmyCount();
            for (int i = 0; i < NumberOfTerritories; i++) {
                int calc = Max_Terr_IncomingEnemyArmies[i];
                if (calc < 0)
                    calc = 0;
                this.Max_Terr_GreaterCount[i] = (Terr_ArmyCount[i] - calc);
                }
            return this.Max_Terr_GreaterCount;
            }
        #region Terr_DistToClosestEnemy
        /// <summary>
        /// Finds, for each owned territory, the smallest RouteValues distance to any territory held
        /// by a different owner. int.MaxValue remains the answer for unowned territories and for
        /// owners with no enemy territory, so it stands for no enemy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Terr_DistToClosestEnemy() {
            int[] Terr_OwnerPlayerID = Calc.Get_Terr_OwnerPlayerID();
            for (int i = 0; i < NumberOfTerritories; i++) {
                this.Terr_DistToClosestEnemy[i] = int.MaxValue;
                int PlayerID = Terr_OwnerPlayerID [i];
                if (PlayerID != int.MinValue) {
                    for (int j = 0; j < NumberOfTerritories; j++) {
                        int EnemyID = Terr_OwnerPlayerID[j];
                        // Unowned territories do not count as enemies, and the territory itself is
                        // excluded because its owner matches.
                        if (EnemyID != int.MinValue && PlayerID != EnemyID) {
                            int tempDist = Precalc.RouteValues[i, j].Distance;
                            if (tempDist < this.Terr_DistToClosestEnemy[i]) {
                                this.Terr_DistToClosestEnemy[i] = tempDist;
                                }
                            }
                        }
                    }
                }
            return this.Terr_DistToClosestEnemy;
            }
        #endregion
        #region Terr_MostDamaging...AttackingSmallPositionalThreatArmies , AttackPlusPositionalMoveMut
        /// <summary>
        /// Scans every source-destination pair of Precalc.RouteValues for the largest ArmiesLost,
        /// storing it in MostDamagingArmiesLost as well as returning it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int Compute_Terr_MostDamagingArmiesLost() {
            this.MostDamagingArmiesLost = 0;
            for (int i = 0; i < NumberOfTerritories; i++) {
                for (int j = 0; j < NumberOfTerritories; j++) {
                    int temp = Precalc.RouteValues[i, j].ArmiesLost;
                    // int.MaxValue entries are skipped so they cannot become the maximum. Because
                    // the search starts from 0, the result is 0 when every entry is zero, negative
                    // or int.MaxValue.
                    if (temp > this.MostDamagingArmiesLost && temp != int.MaxValue)
                    {
                        this.MostDamagingArmiesLost = temp;
                        }
                    }
                }
            return this.MostDamagingArmiesLost;
            }
        #endregion
        #region Terr_AvgDamagingPositionalThreat
        /// <summary>
        /// Averages, for each territory, the losses from StaticPrecalc.Terr_SourceDest_ArmiesLost
        /// toward each of its neighbours, using integer division. Example: neighbour losses 3, 4
        /// and 6 total 13, and 13 / 3 gives 4.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[] Compute_Terr_AvgDamagingPositionalThreat() {
            int[,] Terr_SourceDest_ArmiesLost = StaticPrecalc.Terr_SourceDest_ArmiesLost;
            for (int i = 0; i < NumberOfTerritories; i++) {
                int total = 0;
                Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly _DestTerrs_READ_Sql1loop = TerritoryList[i].Neighbors;
                int[] _DestTerrs_READ_Ai1loop = _DestTerrs_READ_Sql1loop.Array;
                int _DestTerrs_READ_Co1loop = _DestTerrs_READ_Sql1loop.Count;
                // The loop reads the backing Array only up to Count, not up to its Length.
                for (int bbe = 0; bbe < _DestTerrs_READ_Co1loop; bbe++) {
                    int _DestTerrs_READ_Val1loop = _DestTerrs_READ_Ai1loop[bbe];
                    total = total + Terr_SourceDest_ArmiesLost[i, _DestTerrs_READ_Val1loop];
                    // _DestTerrs_READ_Val1loop properly declared above here - this comment is part of a methodology for avoiding edit & continue bugs. 
                    }
                // A territory with no neighbours would cause a division by zero, so it gets the
                // fixed value 100 instead.
                if (_DestTerrs_READ_Co1loop == 0)
                    {
                    this.Terr_AvgDamagingPositionalThreat[i] = 100;
                    }
                else
                    {
                    this.Terr_AvgDamagingPositionalThreat[i] = total / _DestTerrs_READ_Co1loop;
                    }
                }
            return this.Terr_AvgDamagingPositionalThreat;
            }
        #endregion
        #region Cont_Terr_MaxPositionalThreat, Cont_Terr_MaxRetaliatoryThreat,
        /// <summary>
        /// Fills a [player, continent] table. For each continent, every player row gets the sum of
        /// the armies on that continent's territories not owned by that player. Example: with two
        /// players, a continent holding 5 armies of player 0 and 3 of player 1 gives [0, i] = 3 and
        /// [1, i] = 5.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[,] Compute_Cont_Terr_MaxPositionalThreat() {
            //get values
            int[] Terr_ArmyCount = Calc.Get_Terr_ArmyCount();
            int[] Terr_ContID = Calc.Get_Terr_OwnerPlayerID();
            //loop for each cont
            for (int i = 0; i < NumberOfContinents; i++) {
                //init
                int j;
                // Only column i is zeroed, just before it is summed, so each column is reset once
                // per call before anything is added to it.
                for (j = 0; j < NumberOfPlayers; j++) {
                    this.Continent_Territory_MaxDamagingPositionalThreat [j, i] = 0;
                    }
                //Get Armies for ea continent
                Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly _OwnedTerrs_READ_Sql1 = ContinentList[i].Territories;
                int[] _OwnedTerrs_READ_Ai1  = _OwnedTerrs_READ_Sql1.Array;
                int _OwnedTerrs_READ_Co1 = (_OwnedTerrs_READ_Sql1.Count);
                for (int bbe = 0; bbe < _OwnedTerrs_READ_Co1; bbe++) {
                    int _OwnedTerrs_READ_Val1 = _OwnedTerrs_READ_Ai1[bbe];
                    int id = Terr_ContID[_OwnedTerrs_READ_Val1];
                    int armies = Terr_ArmyCount[_OwnedTerrs_READ_Val1];
                    // There is no unowned check here: an id of int.MinValue never equals j, so
                    // such a territory's armies count toward every player row.
                    for (j = 0; j < NumberOfPlayers; j++) {
                        //protect from own source
                        if (j != id) {
                            this.Continent_Territory_MaxDamagingPositionalThreat [j, i] += armies; //max
                            }
                        //_OwnedTerrs_READ_Val1 iterator properly declared above here - this comment is part of a methodology for avoiding edit & continue bugs. 
                        }
                    }
                }
            return this.Continent_Territory_MaxDamagingPositionalThreat;
            }
        #endregion
        #region Cont_MaxDefenseThreat
        /// <summary>
        /// Sums armies per owner in two places: per continent into
        /// Continent_PlayerID_MaxDefenseThreat[owner, continent], and across all continents into
        /// Player_MaxDefenseThreat[owner]. Territories whose owner is int.MinValue are left out of
        /// both.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal override int[,] Compute_Cont_MaxDefenseThreat() {
            int[] Terr_ArmyCount = Calc.Get_Terr_ArmyCount();
            int[] Terr_ContID = Calc.Get_Terr_OwnerPlayerID();
            // The per-player totals run across every continent, so they are cleared once before
            // the loop, unlike the 2D columns, which are cleared per continent.
            System.Array.Clear (this.Player_MaxDefenseThreat, 0, this.Player_MaxDefenseThreat.Length);
            for (int i = 0; i < NumberOfContinents; i++) {
                int j;
                for (j = 0; j < NumberOfPlayers; j++) {
                    this.Continent_PlayerID_MaxDefenseThreat [j, i] = 0;
                    }
                //Get Armies from Terrs for ea continent
                Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly _OwnedTerrs_READ_Sql1 = ContinentList[i].Territories;
                int[] _OwnedTerrs_READ_Ai1 = _OwnedTerrs_READ_Sql1.Array;
                int _OwnedTerrs_READ_Co1 = (_OwnedTerrs_READ_Sql1.Count);
                for (int bbe = 0; bbe < _OwnedTerrs_READ_Co1; bbe++) {
                    int _OwnedTerrs_READ_Val1 = _OwnedTerrs_READ_Ai1[bbe];
                    int id = Terr_ContID[_OwnedTerrs_READ_Val1];
                    if (id != int.MinValue) {
                        int armies = Terr_ArmyCount[_OwnedTerrs_READ_Val1];
                        this.Continent_PlayerID_MaxDefenseThreat[id, i] = this.Continent_PlayerID_MaxDefenseThreat[id, i] + armies;
                        this.Player_MaxDefenseThreat [id] = this.Player_MaxDefenseThreat [id] + armies;
                        } 
                    //_OwnedTerrs_READ_Val1 iterator properly declared above here - this comment is part of a methodology for avoiding edit & continue bugs. 
                    }
                }
            return this.Continent_PlayerID_MaxDefenseThreat;
            }
        #endregion
        #endregion

        }
    }

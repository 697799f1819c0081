/*
 * Builds read-only views of the current game for the strategy, tactics and map-analysis modules by
 * copying territory, player and move data into per-instance buffers and returning those buffers.
 * Each query refills the same array or list on every call, so a caller's earlier result changes
 * when the query runs again. Several queries call back through self to reuse other views, above
 * all the owner arrays in which neutral territories hold int.MinValue. The queries assume
 * gameState and the buffers such as territoryArmies are already in place, sized to the territory,
 * map-territory or player counts they loop over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.Map;

namespace AI_Shared {
	internal partial class WorldAdapter : WorldInterface {
		const int DefaultLimit = 1000;
		/// <summary>
		/// Points at this instance, and queries that call other queries go through it; it is
		/// assigned inside the constructor, before any query can run.
		/// </summary>
		WorldAdapter self;
		StrategyModule.WorldInterface strategyModule;
		TacticsModule.WorldInterface tacticsModule;
		MapAnalysisModule.WorldInterface mapAnalysisModule;
		FastArrayList_Int32 workList1;
		FastArrayList_Int32 workList2;
		SourceDestCombiList sourceDestCombis;
		AttackPlanner.PlanCache planCache;
		AttackPlanner.PathCache pathCache;
		FortifyPlanner.MoveBuffer moveBuffer;
		DeployPlanner.ScoreBuffer scoreBuffer;
		AttackPlanner.TargetCache targetCache;
		FastArrayList_Int32 workList3;
		/// <summary>
		/// GetChangedTerritories casts this to GameStateVolatileAI, so an object of another type
		/// makes that query throw InvalidCastException.
		/// </summary>
		GameStateVolatileBase gameState;
		int intState1;
		uint uintState;
		int intState2;
		int intState3;
		bool[] flags1;
		int[] territoryArmies;
		int[] territoryOwners;
		FastArrayList_Int32 changedTerritories;
		int[] mapTerritoryOwners;
		FastArrayList_Int32 neutralTerritories;
		bool[] continentBorderFlags;
		int totalArmies;
		int[] playerContinentCounts;
		int[] neutralBorderCounts;
		int[] enemyNeighborCounts;
		int[] friendlyNeighborCounts;
		int[] armiesBuffer;
		int[,] table1;
		int[,] table2;
		int[,] table3;
		int[,] table4;
		int[,] table5;
		int[,] table6;
		int[,] table7;
		int[,] table8;
		int[,] table9;
		int[] values1;
		int[] values2;
		int[] values3;
		int[] values4;
		int[] values5;
		int[] values6;
		int[] values7;
		int[] values8;
		int[] values9;
		int[] values10;
		int intState4;
		int[] values11;
		int[,] table10;
		int[,] table11;
		int[,] table12;
		int[,] table13;
		int[,] table14;
		int[,] table15;
		int[,] table16;
		int[,] table17;
		int[,] table18;
		int[,] table19;
		int[,] table20;
		SourceDestCombiList[,] combiTable;
		int[] values12;
		bool[] flags2;
		FortifyPlanner.RouteBuffer routeBuffer;
		int[,] table21;
		int[,] table22;
		int[,] table23;
		int[,] table24;
		int[,] table25;
		int[,] table26;
		int[,] table27;
		int[,] table28;
		int[,] table29;
		bool[] flags3;
		int[,] table30;
		int[,] table31;
		int[,] table32;
		int[,] table33;
		int[,] table34;
		int[] values13;
		int[,] table35;
		int[,] table36;
		int[,] table37;
		int[,] table38;
		float[,] floatTable1;
		int[,] table39;
		int[] values14;
		int[] values15;
		int[,] table40;
		int[,] table41;
		int[,] table42;
		int[] values16;
		float[] floatValues1;
		int[] values17;
		int[] values18;
		int[] values19;
		int[] values20;
		int[] values21;
		int[] values22;
		int[] values23;
		int[] values24;
		float[] floatValues2;
		float[] floatValues3;
		float[] floatValues4;
		float[] floatValues5;
		int[] values25;
		int[] values26;
		int[,] table43;
		int[] values27;
		int[] values28;
		int[,] table44;
		int[,] table45;
		int[,] table46;
		int[] values29;
		int[] values30;
		int[] values31;
		int[] values32;
		int[,] table47;
		int[,] table48;
		int[] values33;
		RuleProfile ruleProfile;
		CardChanceCalculator cardChanceCalculator;
		int intState5;

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal WorldAdapter(
			StrategyModule.WorldInterface strategy,
			TacticsModule.WorldInterface tactics,
			MapAnalysisModule.WorldInterface mapAnalysis) {
			AppRuntime.Startup.EnsureInitialized();

			// The three work lists and the result lists are created once here and then cleared and
			// refilled by the queries rather than reallocated.
			workList1 = new FastArrayList_Int32(false);
			workList2 = new FastArrayList_Int32(false);
			sourceDestCombis = SourceDestCombiList.CreateOrGetFromCache(4);
			planCache = new AttackPlanner.PlanCache();
			pathCache = new AttackPlanner.PathCache();
			moveBuffer = new FortifyPlanner.MoveBuffer();
			scoreBuffer = new DeployPlanner.ScoreBuffer();
			targetCache = new AttackPlanner.TargetCache();
			workList3 = new FastArrayList_Int32(false);
			changedTerritories = new FastArrayList_Int32(false);
			neutralTerritories = new FastArrayList_Int32(false);
			routeBuffer = new FortifyPlanner.RouteBuffer();
			self = this;
			strategyModule = strategy;
			tacticsModule = tactics;
			mapAnalysisModule = mapAnalysis;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int[] GetTerritoryArmies() {
			// The buffer is overwritten in place and the same array is returned every time, so an
			// array a caller kept from an earlier call also shows the new values.
			for (int i = 0; i < territoryCount; i++) {
				territoryArmies[i] = territories[i].Armies;
			}
			return territoryArmies;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int[] GetTerritoryOwners() {
			for (int i = 0; i < territoryCount; i++) {
				territoryOwners[i] = territories[i].Player;
			}
			return territoryOwners;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override FastArrayList_Int32 GetChangedTerritories() {
			// Cleared first so the result holds only territories touched by the moves now on the
			// stack, not those from an earlier call.
			changedTerritories.Clear();
			GameStateVolatileAI state = (GameStateVolatileAI)gameState;
			List<MoveBase> moves = state.MoveStack;
			int moveCount = moves.Count;
			for (int i = 0; i < moveCount; i++) {
				MoveBase move = moves[i];
				// Only deploy, attack and capture moves are inspected; moves of any other type
				// never add a territory.
				if (move.Type == MoveType.Deploy || move.Type == MoveType.Attack || move.Type == MoveType.Capture) {
					MoveAtomList atoms = move.AtomsForward;
					int atomCount = atoms.Count;
					for (int j = 0; j < atomCount; j++) {
						FastArrayList_Int32_NoBitIndex atom = atoms[j];
						// Only atoms whose first slot is 1 are used, and their second slot is
						// taken as the territory index.
						if (atom[0] == 1) {
							int territory = atom[1];
							// The Contains check keeps each index once: if an attack and the
							// following capture both touch territory 7, the list holds 7 a single
							// time.
							if (!changedTerritories.Contains(territory))
								changedTerritories.Add(territory);
						}
					}
				}
			}
			return changedTerritories;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int[] GetMapTerritoryOwners() {
			for (int i = 0; i < mapTerritoryCount; i++) {
				mapTerritoryOwners[i] = mapTerritories[i].Player;
			}
			return mapTerritoryOwners;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override FastArrayList_Int32 GetNeutralTerritories() {
			//Neutral territories have int.MinValue as player
			int[] owners = self.GetOwnersWithNeutral();

			neutralTerritories.Clear();
			for (int i = 0; i < territoryCount; i++) {
				// A territory counts as neutral only when its owner entry is exactly int.MinValue.
				if (owners[i] == int.MinValue) {
					neutralTerritories.Add(i);
				}
			}
			return neutralTerritories;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override bool[] GetContinentBorderFlags() {
			for (int i = 0; i < territoryCount; i++) {
				continentBorderFlags[i] = territories[i].IsBorderToOtherContinent;
			}
			return continentBorderFlags;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int GetTotalArmies() {
			// Sums armies over every map territory, e.g. armies 3, 5 and 2 give 10; the result is
			// also kept in the totalArmies field.
			int[] armies = self.GetMapTerritoryArmies();
			totalArmies = 0;
			for (int i = 0; i < mapTerritoryCount; i++) {
				totalArmies += armies[i];
			}
			return totalArmies;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int GetPlayersAliveCount() {
			return gameState.PlayersAliveCount;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int[] GetPlayerContinentCounts() {
			for (int i = 0; i < playerCount; i++) {
				playerContinentCounts[i] = players[i].Continents.Count;
			}
			return playerContinentCounts;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int[] GetNeutralBorderCounts() {
			//Neutral territories have int.MinValue as player
			int[] owners = self.GetOwnersWithNeutral();

			int neutralCount = self.GetNeutralCount();
			// Reset on each call so counts do not build up; with no neutral territories the
			// all-zero array is returned.
			Array.Clear(neutralBorderCounts, 0, neutralBorderCounts.Length);
			if (neutralCount > 0) {
				for (int i = 0; i < territoryCount; i++) {
					if (owners[i] != int.MinValue) {
						FastArrayList_Int32_ReadOnly neighbors = territories[i].Neighbors;
						int[] neighborArray = neighbors.Array;
						int neighborCount = neighbors.Count;
						for (int j = 0; j < neighborCount; j++) {
							int neighbor = neighborArray[j];
							if (owners[neighbor] == int.MinValue) {
								// The owner value is used as a player index; the break means a
								// territory bordering several neutrals adds only 1. If player 2
								// owns territories 4 and 9, and only 4 touches neutrals (two of
								// them), player 2's count is 1.
								neutralBorderCounts[owners[i]]++;
								break;
							}
						}
					}
				}
			}
			return neutralBorderCounts;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int[] GetEnemyNeighborCounts() {
			int[] owners = self.GetMapOwnersWithNeutral();
			for (int i = 0; i < mapTerritoryCount; i++) {
				// Reset each pass; neutral territories skip the loop below and keep a count of 0.
				enemyNeighborCounts[i] = 0;
				if (owners[i] != int.MinValue) {
					FastArrayList_Int32_ReadOnly neighbors = mapTerritories[i].Neighbors;
					int[] neighborArray = neighbors.Array;
					int neighborCount = neighbors.Count;
					for (int j = 0; j < neighborCount; j++) {
						int neighbor = neighborArray[j];
						// Any neighbor with a different owner counts, neutral ones included: a
						// territory of player 1 whose neighbors are owned by 1, 3 and int.MinValue
						// gets 2.
						if (owners[i] != owners[neighbor])
							enemyNeighborCounts[i]++;
					}
				}
			}
			return enemyNeighborCounts;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int[] GetFriendlyNeighborCounts() {
			int[] owners = self.GetMapOwnersWithNeutral();
			for (int i = 0; i < mapTerritoryCount; i++) {
				friendlyNeighborCounts[i] = 0;
				if (owners[i] != int.MinValue) {
					FastArrayList_Int32_ReadOnly neighbors = mapTerritories[i].Neighbors;
					int[] neighborArray = neighbors.Array;
					int neighborCount = neighbors.Count;
					for (int j = 0; j < neighborCount; j++) {
						int neighbor = neighborArray[j];
						// Neutral neighbors never match here, because territory i is known not to
						// be neutral; for neighbors owned by 1, 1 and 3, a territory of player 1
						// gets 2.
						if (owners[i] == owners[neighbor])
							friendlyNeighborCounts[i]++;
					}

				}
			}
			return friendlyNeighborCounts;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int[] GetUpdatedArmies() {
			// The array this call returns is discarded, and the armiesBuffer field is returned in
			// its place.
			self.GetMapTerritoryArmies();
			return armiesBuffer;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		internal override int[,] GetContinentMinDistances() {
			// Hands over the map-analysis module's own table directly, with no copy made here.
			return mapAnalysisModule.Cont_Cont_MinDistanceTerrs;
		}
	}
}

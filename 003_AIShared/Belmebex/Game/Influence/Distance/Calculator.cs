/*
 * Keeps, for every pair of territories, a hop distance and a summed armies-lost cost. The entries
 * for each source territory form a tree, in which each entry links to its Previous parent and its
 * Next children. InitAtStartCalculateBestMove must run first: when the game state changes or a
 * rebuild is forced, it resets every entry and relaxes outward from each territory's own diagonal
 * entry. Road activation changes are then applied incrementally, either by re-relaxing from
 * affected territories or by cutting subtrees, wiping their values and re-relaxing from the
 * territories bordering the cut. Continent-to-continent minima are derived lazily from the matrix
 * and recomputed after any change clears their valid flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using CalculatorBase = DistanceInfluence.CalculatorBase;
using Belmebex.Game.Influence.Distance;
using Belmebex.GlobalUtil;

namespace Belmebex.Game.Influence.Distance
{
	internal class Calculator : CalculatorBase
	{
		#region Private Fields

		/// <summary>
		/// Orders border territories by their entries for one source before they are re-relaxed;
		/// its GlobalCosts is pointed at Influences on each rebuild.
		/// </summary>
		private DistanceComparer _distanceComparer;
		private Influence_Road_ChangeIsNow_Arr _roadStateChanges;

		private int _maxPathLength;
		/// <summary>
		/// Upper bound on a path's summed armies lost; candidate paths above it are rejected when
		/// relaxing a non-root entry.
		/// </summary>
		private int _maxArmiesLostAllowed;

		/// <summary>
		/// comp1 collects the territories whose entries were invalidated during one source's split;
		/// comp2 holds their neighbours outside comp1, the border from which values are
		/// recalculated.
		/// </summary>
		private FastArrayList_Int32 comp1;
		private FastArrayList_Int32 comp2;
		private bool[] updatedUnits;
		/// <summary>
		/// Cleared whenever the influence matrix changes; the two continent matrices below are only
		/// recomputed when read while it is false.
		/// </summary>
		private bool _cont_Cont_MinVecsAreValid;
		private int[,] _cont_Cont_MinDistanceTerrs;
		private int[,] _cont_Cont_MinArmiesLostTerrs;

		/// <summary>
		/// Identity of the game state seen last, passed to the change checker to decide whether
		/// caches are invalidated and matrices reallocated and rebuilt.
		/// </summary>
		private GameStateVolatileBase _lastGameState;
		private int _lastInstanceCounter;
		private uint _lastHashCode;

		/// <summary>
		/// Built with its own child flag off, so nesting stops at one level; after each move it is
		/// rebuilt from scratch and compared with this calculator's incrementally maintained map.
		/// </summary>
		private Calculator _childCalculatorToUpdateChildGameState;

		#endregion

		#region Constructors

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Calculator(int maxArmiesLostAllowed)
			: base()
		{
			_distanceComparer = new DistanceComparer();
			_roadStateChanges = new Influence_Road_ChangeIsNow_Arr();
			_maxPathLength = int.MaxValue;
			this._maxArmiesLostAllowed = maxArmiesLostAllowed;

			comp1 = new FastArrayList_Int32(100, 63, false);
			comp2 = new FastArrayList_Int32(100, 63, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Calculator(int maxArmiesLostAllowed, bool createChildCalculatorToUpdateChildGameState)
			: this(maxArmiesLostAllowed)
		{
			if (createChildCalculatorToUpdateChildGameState)
			{
				this._childCalculatorToUpdateChildGameState = new Calculator(maxArmiesLostAllowed, false);
			}
		}

		#endregion

		#region Properties

		// Distance Values
		internal override int[,] Cont_Cont_MinDistanceTerrs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				this.CheckAndUpdateMinVectorsIfNeeded();
				return this._cont_Cont_MinDistanceTerrs;
			}
		}

		// Armies Lost Values
		internal override int[,] Cont_Cont_MinArmiesLostTerrs
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				this.CheckAndUpdateMinVectorsIfNeeded();
				return this._cont_Cont_MinArmiesLostTerrs;
			}
		}

		#endregion

		#region Private Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CheckAndUpdateMinVectorsIfNeeded()
		{
			// Each unordered continent pair is computed once and mirrored into both halves. The
			// two minima are taken separately, so the distance and the armies lost can come from
			// different territory pairs. Example: continent A holds territories 1 and 2 and B
			// holds 5; Distance[1,5]=3 and Distance[2,5]=2 give 2. A continent with no territories
			// leaves int.MaxValue.
			if (!this._cont_Cont_MinVecsAreValid)
			{
				this._cont_Cont_MinVecsAreValid = true;

				for(int i = 0; i < this.continentCount; i++)
				{
					this._cont_Cont_MinDistanceTerrs[i, i] = 0;
					
					ContinentStateBase ec1 = this.continents[i];
					FastArrayList_Int32_ReadOnly list1 = ec1.Territories;
					int[] list1Items = list1.Array;
					int list1Count = list1.Count;

					for (int j = i + 1; j < this.continentCount; j++)
					{
						ContinentStateBase ec2 = this.continents[j];

						FastArrayList_Int32_ReadOnly list2 = ec2.Territories;
						int[] list2Items = list2.Array;
						int list2Count = list2.Count;

						int min = int.MaxValue;
						int minLost = int.MaxValue;
						for (int m1 = 0; m1 < list1Count; m1++)
						{
							int terr1 = list1Items[m1];
							for (int m2 = 0; m2 < list2Count; m2++)
							{
								int terr2 = list2Items[m2];

								int dist = this.Influences[terr1, terr2].Distance;
								if(dist < min)
								{
									min = dist;
								}

								int lost = this.Influences[terr1, terr2].ArmiesLost;
								if (lost < minLost)
								{
									minLost = lost;
								}
							}
						}
						this._cont_Cont_MinDistanceTerrs[i, j] = min;
						this._cont_Cont_MinDistanceTerrs[j, i] = min;
						this._cont_Cont_MinArmiesLostTerrs[i, j] = minLost;
						this._cont_Cont_MinArmiesLostTerrs[j, i] = minLost;
					}
				}
			}
		}

		#endregion

		#region Public Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void Reset()
		{
			// Every entry of the square matrix is reused, including the diagonal, before Rebuild
			// reseeds it.
			for (int i = 0; i < this.territoryCount; i++)
			{
				for (int j = 0; j < this.territoryCount; j++)
				{
					this.Influences[i, j].ReUse();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void Rebuild()
		{
			// Seeds each source's root with zero distance and zero cost, then spreads outward
			// through neighbours; the spread starts only if the root's Previous is int.MinValue,
			// as checked in BFSCalculate.
			for(int x = 0; x < this.territoryCount; x++)
			{
				this.Influences[x, x].Distance = 0;
				this.Influences[x, x].ArmiesLost = 0;
				this.BFSCalculate(x, x);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void CopyMap(ref Object obj)
		{
			// A null obj gets a new territoryCount-square matrix of fresh entries, handed back
			// through the ref parameter so later calls reuse it as the snapshot buffer; a non-null
			// obj must already be such a matrix or the cast throws.
			Influence[,] map;
			if (obj == null)
			{
				map = new Influence[this.territoryCount, this.territoryCount];
				for(int i = 0; i < this.territoryCount; i++)
				{
					for(int j = 0; j < this.territoryCount; j++)
					{
						map[i, j] = new Influence(i,j);
					}
				}
				obj = map;
			}
			Influence[,] toFill = (Influence[,]) obj;

			for (int i = 0; i < this.territoryCount; i++)
			{
				for (int j = 0; j < this.territoryCount; j++)
				{
					toFill[i, j].CopyFrom(this.Influences[i, j]);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void PasteMap(Object obj)
		{
			// Restores a snapshot made by CopyMap; values are copied into the existing Influence
			// objects rather than replacing them.
			Influence[,] map = (Influence[,])obj;
			for (int i = 0; i < this.territoryCount; i++)
			{
				for (int j = 0; j < this.territoryCount; j++)
				{
					this.Influences[i, j].CopyFrom(map[i, j]);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BFSCalculate(int src, int dest)
		{
			// Re-relaxes from dest using the values already stored for it; checkCloser is true, so
			// dest's own entry is rewritten unconditionally and its neighbours are retried.
			Influence other = this.Influences[src, dest];
			this.BFSCalculate(src, dest, other.Distance, other.ArmiesLost, other.Previous, true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SplitAndPrepareMapBranchForNewCalculations(int src, int dest)
		{
			Influence other = this.Influences[src, dest];
			// Invalidating a child removes it from other.Next, so the list shrinks each pass and
			// the last child is taken until none remain.
			while (other.Next.Count > 0)
			{
				this.InvalidateMapBranch(src, other.Next[other.Next.Count - 1]);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SplitAndPrepareMapBranchForNewCalculations(int src, FastArrayList_Int32 changedLinkDestinations)
		{
			// comp1 is per source, so it is cleared before collecting this source's invalidated
			// territories.
			this.comp1.Clear();
			int[] changedLinkDestinationsItems = changedLinkDestinations.Array;
			for (int m = changedLinkDestinations.Count, j1 = 0; j1 < m; j1++)
			{
				int j2 = changedLinkDestinationsItems[j1];
				Influence other = this.Influences[src, j2];
				int k = 0;
				// Only links running between two listed territories are cut. k advances only when
				// a child is kept, because invalidation removes the child from Next and shifts the
				// later ones down.
				while (k < other.Next.Count)
				{
					int next = other.Next[k];
					if(changedLinkDestinations.Contains(next))
					{
						this.InvalidateMapBranch(src, next);
					}
					else
					{
						k++;
					}
				}
			}

			this.BFSCalculate_OverwriteValuesWhoseParentsWereUpdated(src);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BFSCalculate_RecalculateBorder(int src)
		{
			// The comparer reads entries for this source only, so src is set before sorting.
			this._distanceComparer.src = src;
			this.comp2.Sort(this._distanceComparer);
			for (int m = this.comp2.Count, j1 = 0; j1 < m; j1++)
			{
				int j2 = this.comp2[j1];
				this.BFSCalculate(src, j2);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BFSCalculate_OverwriteValuesWhoseParentsWereUpdated(int src)
		{
			// The border is the set of neighbours of invalidated territories that were not
			// themselves invalidated, each added once; their remaining values are then relaxed
			// back into the wiped region.
			this.comp2.Clear();
			for (int m = this.comp1.Count, j1 = 0; j1 < m; j1++)
			{
				int[] other2 = this.territories[this.comp1[j1]].Neighbors.Array;
				for (int k = this.territories[this.comp1[j1]].Neighbors.Count, it = 0; it < k; it++)
				{
					int i = other2[it];
					if(!this.comp1.Contains(i) && !this.comp2.Contains(i))
					{
						this.comp2.Add(i);
					}
				}
			}
			this.BFSCalculate_RecalculateBorder(src);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BFSCalculate(int src, int dest, int otherDistance, int otherLost, int otherParent, bool checkCloser)
		{
			Influence dest_src = this.Influences[src, dest];

			// A root entry accepts only a candidate with no parent, so relaxations arriving back
			// at the source from a neighbour stop here.
			if (src == dest)
			{
				if (otherParent != int.MinValue)
				{
					return;
				}
			}
			else
			{
				// Non-root candidates are dropped when their cost exceeds the limit and, when
				// checkCloser is false, unless IsOtherCloser accepts them; with checkCloser true
				// the entry is rewritten without that comparison.
				if(otherLost > this._maxArmiesLostAllowed)
				{
					return;
				}

				if (!checkCloser && !dest_src.IsOtherCloser(otherDistance,otherLost,otherParent))
				{
					return;
				}
			}

			dest_src.Distance = otherDistance;
			dest_src.ArmiesLost = otherLost;
			// Keeps the tree links consistent: dest leaves its old parent's Next before joining
			// the new parent's Next, and int.MinValue means no parent.
			if (dest_src.Previous != otherParent)
			{
				if (dest_src.Previous != int.MinValue)
				{
					this.Influences[src, dest_src.Previous].Next.Remove(dest);
				}
				dest_src.Previous = otherParent;
				if (dest_src.Previous != int.MinValue)
				{
					this.Influences[src, dest_src.Previous].Next.Add(dest);
				}
			}

			// If Other is being updated then dest is the New Parent Target, and Other Gets +1
			otherDistance++;
			TerritoryStateBase dest2 = this.territories[dest];
			FastArrayList_Int32_ReadOnly neighborsDest = dest2.Neighbors;
			int[] neighborsDestItems = neighborsDest.Array;
			for (int m = neighborsDest.Count, j1 = 0; j1 < m; j1++)
			{
				int j2 = neighborsDestItems[j1];
				// Example: dest at distance 2 with cost 1 offers neighbour j2 distance 3 and cost
				// 1 + armiesLost[dest, j2], with dest as parent. The recursion is depth first, so
				// an entry may be overwritten several times before it settles.
				this.BFSCalculate(src, j2, otherDistance, otherLost + this.armiesLost[dest, j2], dest, false);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InvalidateMapBranch(int src, int dest)
		{
			Influence other = this.Influences[src, dest];
			// Records the territory once, so the border step knows the wiped region.
			if (!this.comp1.Contains(dest))
			{
				this.comp1.Add(dest);
			}
			// Children are invalidated before this entry so the whole subtree is wiped; each child
			// removes itself from Next, which ends the loop.
			while (other.Next.Count > 0)
			{
				this.InvalidateMapBranch(src, other.Next[other.Next.Count - 1]);
			}
			// int.MaxValue marks the entry as unreachable until the border recalculation offers a
			// new path.
			other.Distance = int.MaxValue;
			other.ArmiesLost = int.MaxValue;
			if (other.Previous != int.MinValue)
			{
				this.Influences[src, other.Previous].Next.Remove(dest);
				other.Previous = int.MinValue;
			}
		}
		#endregion

		#region Overridden from Calculater
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override void InitAtStartCalculateBestMove(GameStateVolatileBase gameState, bool forceRebuild)
		{
			bool reinitializeMatrices;
			bool gameStateObjectHasChanged;
			// Compares the stored game state identity with the new one; the outputs decide whether
			// caches are invalidated and whether the continent matrices and per-territory array
			// are reallocated.
			Utilities.GameStateChangeChecker.Check(
				_lastGameState, _lastHashCode, _lastInstanceCounter,
				gameState,
				out reinitializeMatrices, out gameStateObjectHasChanged);

			// The base initialization runs before the allocations below, which read continentCount
			// and territoryCount.
			base.InitAtStartCalculateBestMove(gameState, forceRebuild);

			if (gameStateObjectHasChanged)
			{
				_lastGameState = gameState;
				_lastHashCode = this._lastGameState.HashCode;
				_lastInstanceCounter = this._lastGameState.InstanceCounter;

				this._cont_Cont_MinVecsAreValid = false;

				if (reinitializeMatrices)
				{
					_cont_Cont_MinDistanceTerrs = new int[this.continentCount, this.continentCount];
					_cont_Cont_MinArmiesLostTerrs = new int[this.continentCount, this.continentCount];

					this._maxPathLength = this.territoryCount;
					this.updatedUnits = new bool[this.territoryCount];
				}
			}

			if(gameStateObjectHasChanged || forceRebuild)
			{
				this._distanceComparer.GlobalCosts = this.Influences;
				this._roadStateChanges.RoadArmiesLost = this.armiesLost;
				// updatedUnits is allocated only in the reinitializeMatrices branch above, so that
				// branch must have run at least once before this clear. Reset then Rebuild
				// recompute the whole matrix.
				Array.Clear(updatedUnits, 0, this.updatedUnits.Length);
				this.Reset();
				this.Rebuild();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void UpdateInfluenceChangeRoadIsActivated(int src, bool newIsActivated)
		{
			GameStateVolatileBase effectedGameState = this._lastGameState;
			// When the road is deactivated, src is also passed in the second array; when it is
			// activated that array is null. The resulting territories land in reusableList.
			int track0 = src;
			int[] track1;
			if (!newIsActivated)
			{
				int[] track2 = new int[1];
				track2[0] = src;
				track1 = track2;
			}
			else
			{
				track1 = null;
			}
			effectedGameState.FillConnectingTerritories(track0, track1, null, 0, this.reusableList);
			if (newIsActivated)
			{
				int[] connectedItems = this.reusableList.Array;
				int connectedCount = this.reusableList.Count;
				// For every source, each listed territory is re-relaxed from its stored values and
				// spreads to its neighbours.
				for (int source = 0; source < this.territoryCount; source++)
				{
					for (int m = 0; m < connectedCount; m++)
					{
						int dest = connectedItems[m];
						this.BFSCalculate(source, dest);
					}
				}
			}
			else
			{
				// For every source, tree links running between listed territories are cut, and
				// values are recalculated from the border of the cut.
				for (int i = 0; i < this.territoryCount; i++)
				{
					this.SplitAndPrepareMapBranchForNewCalculations(i, this.reusableList);
				}
			}
			// The matrix changed on either path, so the continent minima are recomputed on their
			// next read.
			this._cont_Cont_MinVecsAreValid = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ExecuteMove_Ended(MoveBase moveBase, MoveDirectionType moveDirection)
		{
			this.CalculateChildGameStateIfNeeded();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CalculateChildGameStateIfNeeded()
		{
			// Only calculators built with the child flag have a child.
			if (this._childCalculatorToUpdateChildGameState == null)
			{
				return;
			}
			// The child rebuilds from scratch on the same game state; the loops below then compare
			// every entry of this calculator's incremental map with it, field by field.
			this._childCalculatorToUpdateChildGameState.InitAtStartCalculateBestMove(this._lastGameState, true);

			this._lastGameState.InfluenceDistanceCalculator = this;
			bool mapsAreTheSame = true;
			for (int x = 0; x < this.territoryCount; x++)
			{
				for (int y = 0; y < this.territoryCount; y++)
				{
					bool wasteEffort = false;
					Influence thisInfluence = this.Influences[x, y];
					Influence childInfluence = this._childCalculatorToUpdateChildGameState.Influences[x, y];
					if(thisInfluence.ArmiesLost != childInfluence.ArmiesLost)
					{
						mapsAreTheSame = false;
						wasteEffort = true;
					}
					if (thisInfluence.Distance != childInfluence.Distance)
					{
						mapsAreTheSame = false;
						wasteEffort = true;
					}
					if (thisInfluence.DestTerritory != childInfluence.DestTerritory)
					{
						mapsAreTheSame = false;
						wasteEffort = true;
					}
					if (thisInfluence.SourceTerritory != childInfluence.SourceTerritory)
					{
						mapsAreTheSame = false;
						wasteEffort = true;
					}
					if (thisInfluence.Previous != childInfluence.Previous)
					{
						mapsAreTheSame = false;
						wasteEffort = true;
					}
					// Next lists are compared as sets: counts must match and every child of this
					// entry must appear in the child calculator's entry, in any order.
					if(thisInfluence.Next.Count != childInfluence.Next.Count)
					{
						mapsAreTheSame = false;
						wasteEffort = true;
					}
					else if (thisInfluence.Next.Count == childInfluence.Next.Count)
					{
						for (int i = 0; i < thisInfluence.Next.Count; i++)
						{
							if(!childInfluence.Next.Contains(thisInfluence.Next[i]))
							{
								mapsAreTheSame = false;
								wasteEffort = true;
								break;
							}
						}
					}
				}
			}

			if (!mapsAreTheSame)
			{
				return;
			}
		}

		#endregion
	}
}

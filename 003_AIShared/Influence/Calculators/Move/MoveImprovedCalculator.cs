/*
 * Keeps, for every owned source territory, a tree of cheapest move paths across the map.
 * InfluenceMap[source, target] stores the path cost, the extra movements and armies spent on the
 * way, the parent territory and its children. InitAtStartCalculateBestMove snapshots the owners
 * and rebuilds every tree when the game state changes or a rebuild is forced. It must run before
 * any update method, because it allocates the owner array and hands the map to the comparer.
 * Occupation and road changes then cut only the affected subtrees, which RemoveInfluence records
 * in processedTerritories, and regrow them from the territories bordering the cut area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belmebex.AI_Shared.Influence.Calculators;
using InfluenceDistanceComparer = DJGLDHACNIAIEHPKDBGCOJDAPPGCNMEEFIMI.HCPBPANJGLENPAKFMFOPKNBOJNJNDKCMHDNM;
using Belmebex.Game;
using Belmebex.Game.Influence;
using Belmebex.Game.Influence.Move;
using Belmebex.GlobalUtil;
using MoveInfluence = Belmebex.Game.Influence.Move.Influence;
namespace Belmebex.AI_Shared.Influence.Calculators.Move
{
	//Incremental move influence calculator.
	//Instead of building the move influence completely new for each changed territory,
	//it keeps the last move influence map and changes only the territories whose influence has changed as a result of the move.
	internal class MoveImprovedCalculator: MoveCalculatorBase
	{
		#region Private Fields
			/// <summary>
			/// Upper bound on path cost. Extra armies may reach at most twice this value before
			/// propagation stops.
			/// </summary>
			private int armiesMovementMax;
			/// <summary>
			/// Owner of each territory as of the last snapshot or update, with int.MinValue meaning
			/// no owner. Propagate reads this array, not the live territories.
			/// </summary>
			private int[] territoryOwners;
			private GameStateVolatileBase lastGameState;
			private int lastInstanceCounter;
			private uint lastHashCode;
			private InfluenceDistanceComparer distanceComparer;
			/// <summary>
			/// Targets whose influence was cleared during the current clear. CollectBorder builds
			/// the border around them.
			/// </summary>
			private FastArrayList_Int32 processedTerritories;
			/// <summary>
			/// Unprocessed neighbours of the processed territories, from which cleared influence is
			/// regrown.
			/// </summary>
			private FastArrayList_Int32 borderTerritories;
			/// <summary>
			/// Set only on an instance built with isNormal true. It is rebuilt from scratch after
			/// each move.
			/// </summary>
			private MoveImprovedCalculator verificationCalculator;
		#endregion Private Fields

		#region Constructors
			internal MoveImprovedCalculator()
			{
				distanceComparer = new InfluenceDistanceComparer();
				processedTerritories = new FastArrayList_Int32(100, 63, false);
				borderTerritories = new FastArrayList_Int32(100, 63, false);
			}
			internal MoveImprovedCalculator(bool isNormal) : this()
			{
				// The inner instance passes false, so it creates no calculator of its own and the
				// constructor chain ends.
				if(isNormal)
					verificationCalculator = new MoveImprovedCalculator(false);
			}
		#endregion Constructors

		#region Methods
			/// <summary>
			/// int.MinValue on either side means no owner and gives Empty. Otherwise equal owners
			/// are Friendly and different owners are Hostile.
			/// </summary>
			private InfluenceType GetInfluenceType(int player, int otherPlayer)
			{
				if(player == int.MinValue)
					return InfluenceType.Empty;
				if(otherPlayer == int.MinValue)
					return InfluenceType.Empty;

				if(player == otherPlayer)
					return InfluenceType.Friendly;
				else
					return InfluenceType.Hostile;
			}
			private bool CanInfluenceEnter(int sourceTerritory, int targetTerritory)
			{
				int sourcePlayer = territoryOwners[sourceTerritory];
				int targetPlayer = territoryOwners[targetTerritory];
				return CanPlayerEnter(sourcePlayer, targetPlayer);
			}
			/// <summary>
			/// Influence leaves only an owned territory, and enters only an empty territory or one
			/// with the same owner.
			/// </summary>
			private bool CanPlayerEnter(int player, int targetPlayer)
			{
				if(player == int.MinValue)
					return false;

				if(targetPlayer != int.MinValue && player != targetPlayer)
					return false;	//Not possible the other Influence is hostile.

				return true;
			}

			internal override void Reset()
			{
				for(int i = 0; i < territoryCount; i++)
					for(int j = 0; j < territoryCount; j++)
						InfluenceMap[i, j].ReUse();
			}
			/// <summary>
			/// Expects reset cells. Each owned territory becomes a root with zero cost and zero
			/// extras and grows only its own row, so the order of roots does not matter.
			/// </summary>
			internal override void Rebuild()
			{
				for(int i = 0; i < territoryCount; i++)
				{
					if(territoryOwners[i] != int.MinValue)
					{
						InfluenceMap[i, i].Distance = 0;
						InfluenceMap[i, i].ExtraMovements1stArmy = 0;
						InfluenceMap[i, i].ExtraArmies1stArmy = 0;
						Propagate(i, i);
					}
				}
			}

			/// <summary>
			/// On a null clone this allocates a full territoryCount by territoryCount array of new
			/// cells, so the caller can pass the same object back later. A non-null clone must
			/// already be such an array.
			/// </summary>
			internal void CopyInfluenceTo(ref object clone)
			{
				MoveInfluence[,] inf;
				if(clone == null)
				{
					inf = new MoveInfluence[territoryCount, territoryCount];
					for(int i = 0; i < territoryCount; i++)
						for(int j = 0; j < territoryCount; j++)
							inf[i, j] = new MoveInfluence(i, j);
					clone = inf;
				}
				inf = (MoveInfluence[,])clone;

				for(int i = 0; i < territoryCount; i++)
					for(int j = 0; j < territoryCount; j++)
						inf[i, j].CopyFrom(InfluenceMap[i, j]);
			}
			/// <summary>
			/// Inverse of CopyInfluenceTo. clone must be an array that it filled.
			/// </summary>
			internal void CopyInfluenceFrom(object clone)
			{
				MoveInfluence[,] inf = (MoveInfluence[,])clone;
				for(int i = 0; i < territoryCount; i++)
					for(int j = 0; j < territoryCount; j++)
						InfluenceMap[i, j].CopyFrom(inf[i, j]);
			}

			/// <summary>
			/// Re-expands from a cell using its stored values, with force so IsOtherCloser cannot
			/// refuse the write. A non-root cell that was never reached holds Distance int.MaxValue
			/// and stops at the cost check while armiesMovementMax is below that.
			/// </summary>
			private void Propagate(int source, int target)
			{
				MoveInfluence cur = InfluenceMap[source, target];
				Propagate(source, target, cur.Distance, cur.ExtraMovements1stArmy, cur.ExtraArmies1stArmy, cur.Previous, true);
			}
			/// <summary>
			/// Clears the subtree under target. For a non-root target it then regrows the cleared
			/// cells from their border. A cleared root stays empty until the caller seeds it again.
			/// </summary>
			private void ClearAndPropagate(int source, int target)
			{
				processedTerritories.Clear();

				RemoveInfluence(source, target);
				if(source != target)
					CollectBorder(source);
			}
			/// <summary>
			/// Removes every descendant of target but keeps target itself, and regrows nothing.
			/// </summary>
			private void ClearSuccessors(int source, int target)
			{
				processedTerritories.Clear();

				MoveInfluence cur = InfluenceMap[source, target];
				while(cur.Next.Count > 0)
					RemoveInfluence(source, cur.Next[cur.Next.Count - 1]);
			}
			/// <summary>
			/// Cuts only tree edges whose two ends both lie in territories, removes each such child
			/// subtree, then regrows from the border of everything removed. nextIndex advances only
			/// when a child is kept, because RemoveInfluence drops the removed child from cur.Next.
			/// </summary>
			private void ClearSuccessors(int source, FastArrayList_Int32 territories)
			{
				processedTerritories.Clear();

				int[] territoryArray = territories.Array;
				int count = territories.Count;
				for(int index = 0; index < count; index++)
				{
					int territory = territoryArray[index];
					MoveInfluence cur = InfluenceMap[source, territory];
					int nextIndex = 0;
					while(nextIndex < cur.Next.Count)
					{
						int next = cur.Next[nextIndex];
						if(territories.Contains(next))
							RemoveInfluence(source, next);
						else
							++nextIndex;
					}
				}
				CollectBorder(source);
			}
			/// <summary>
			/// The border is ordered with the comparer set for this source, and then each cell is
			/// re-expanded with force from its stored values.
			/// </summary>
			private void PropagateFromBorder(int source)
			{
				distanceComparer.LKJKIFMOFKKGFBFMBPALAKGEKEOJDLJCHJED = source;
				borderTerritories.Sort(distanceComparer);
				int N = borderTerritories.Count;
				for(int i = 0; i < N; i++)
					Propagate(source, borderTerritories[i]);
			}
			/// <summary>
			/// The border is every neighbour of a processed territory that was not itself
			/// processed, each listed once.
			/// </summary>
			private void CollectBorder(int source)
			{
				borderTerritories.Clear();
				int processedCount = processedTerritories.Count;
				for(int i = 0; i < processedCount; i++)
				{
					FastArrayList_Int32_ReadOnly neighbors = territories[processedTerritories[i]].Neighbors;
					int[] neighborArray = neighbors.Array;
					int neighborCount = neighbors.Count;
					for(int j = 0; j < neighborCount; j++)
					{
						int neighbor = neighborArray[j];
						if(!processedTerritories.Contains(neighbor) && !borderTerritories.Contains(neighbor))
							borderTerritories.Add(neighbor);
					}
				}
				PropagateFromBorder(source);
			}
			/// <summary>
			/// Recursive depth-first relaxation for one source. A cell is overwritten only when
			/// forced or when IsOtherCloser accepts the new values.
			/// </summary>
			private void Propagate(int source, int target, int Cost, int extraMovements, int extraArmies, int previous, bool force)
			{
				//Influence of the source territory on the target territory.
				MoveInfluence cur = InfluenceMap[source, target];

				if(source == target)
				{
					if(territoryOwners[source] == int.MinValue)	//No owner => no influence.
						return;
					// A path that returns to the root is ignored, so only the seed call, which has
					// no previous territory, sets the root.
					if(previous != int.MinValue)	//Can't move an army to its own location...
						return;
				}
				else
				{
					//Check if the influence may enter the target territory.
					if(!CanInfluenceEnter(source, target))
						return;

					//Check if max movement is exceeded.
					if(Cost > armiesMovementMax)
						return;

					//Check if max extra armies are exceeded.
					if(extraArmies > armiesMovementMax * 2)
						return;

					//no need to force other influence is closer.
					if(!force && !cur.IsOtherCloser(Cost, extraMovements, extraArmies, previous))
						return;
				}

				//Set the distance and troops count.
				cur.Distance = Cost;
				cur.ExtraMovements1stArmy = extraMovements;
				cur.ExtraArmies1stArmy = extraArmies;
				//Replace previous territory.
				if(cur.Previous != previous)
				{
					// Detaching from the old parent before attaching to the new one keeps target
					// in exactly one Next list.
					if(cur.Previous != int.MinValue)
						InfluenceMap[source, cur.Previous].Next.Remove(target);
					cur.Previous = previous;
					if(cur.Previous != int.MinValue)
						InfluenceMap[source, cur.Previous].Next.Add(target);
				}

				//Compute the extra movement/army
				if(territoryOwners[target] == int.MinValue)	//Empty Territory
				{
					// Leaving an empty territory adds its own path cost to the extra movements and
					// adds one extra army. Owned territories add nothing here.
					extraMovements += Cost;
					extraArmies++;
				}
				Cost++;

				//Test all connections from current territory
				FastArrayList_Int32_ReadOnly n = territories[target].Neighbors;
				int[] neighborArray = n.Array;
				int neighborCount = n.Count;
				for(int k = 0; k < neighborCount; k++)
				{
					int j = neighborArray[k];
					// Example: from a root, Cost is 1 here. armiesLost of 2 to neighbour j gives j
					// movements 0 + 2 * 1 = 2 and armies 2. If j is empty, its children start from
					// movements 3 and armies 3 at Cost 2, before their own armiesLost is added.
					int nextMovements = extraMovements + armiesLost[target, j] * (Cost);
					int nextArmies = extraArmies + armiesLost[target, j];
					Propagate(source, j, Cost, nextMovements, nextArmies, target, false);
				}
			}
			/// <summary>
			/// Removes children last-first until Next is empty, resets each cell to int.MaxValue
			/// and unlinks it from its parent. Every visited target is recorded for border
			/// regrowth.
			/// </summary>
			private void RemoveInfluence(int source, int target)
			{
				MoveInfluence cur = InfluenceMap[source, target];

				//Mark the current node as processed
				processedTerritories.Add(target);

				//Kill all sucessor
				while(cur.Next.Count > 0)
					RemoveInfluence(source, cur.Next[cur.Next.Count - 1]);

				//Reset Distance and troop count
				cur.Distance = int.MaxValue;
				cur.ExtraMovements1stArmy = int.MaxValue;
				cur.ExtraArmies1stArmy = int.MaxValue;

				//Remove from previous
				if(cur.Previous != int.MinValue)
				{
					InfluenceMap[source, cur.Previous].Next.Remove(target);
					cur.Previous = int.MinValue;
				}
			}

			#region ICalculator Members
				internal override void InitAtStartCalculateBestMove(GameStateVolatileBase gameState, bool force)
				{
					bool isNewGame;
					bool isChanged;
					// Compares the stored state, hash and instance counter with gameState.
					Utilities.GameStateChangeChecker.Check(lastGameState, lastHashCode, lastInstanceCounter, gameState, out isNewGame, out isChanged);
					base.InitAtStartCalculateBestMove(gameState, force);

					if(isChanged)
					{
						lastGameState = gameState;
						lastHashCode = lastGameState.HashCode;
						lastInstanceCounter = lastGameState.InstanceCounter;

						if(isNewGame)
						{
							armiesMovementMax = lastGameState.GameStateConstant.RuleProfile.ArmiesMovementMax;
							if((lastGameState.GameStateConstant.RuleProfile.AllowedResourceTypes & ResourceType.ArmiesToMove) == ResourceType.ArmiesToMove)
							{
								ArrayList l = lastGameState.GameStateConstant.RuleProfile.CardCollectionsRuleProfileAllowed;
								// E becomes the smallest ArmiesToMove count among the allowed card
								// collections and raises the limit if it is larger. For example, a
								// limit of 3 with counts 5 and 7 becomes 5.
								int E = Int32.MaxValue;
								foreach(CardCollectionResource collectionResource in l)
									if(collectionResource.ResourceType == ResourceType.ArmiesToMove && collectionResource.ResourceCount < E)
										E = collectionResource.ResourceCount;
								if(armiesMovementMax < E)
									armiesMovementMax = E;
							}
							// Allocated only for a new game, so the first call must see one before
							// any update uses this array.
							territoryOwners = new int[territoryCount];
						}
					}

					if(isChanged || force)
					{
						// Owners are snapshotted before Reset and Rebuild, which read
						// territoryOwners. The comparer gets the map before any border regrowth
						// can need it.
						for(int i = 0; i < territoryCount; i++)
							territoryOwners[i] = territories[i].Player;

						Reset();
						Rebuild();
						distanceComparer.AFMCLFKGFNKLABKBFNFMJPHAEIMBDLDIJINE = InfluenceMap;
					}
				}
				public override void UpdateInfluenceOccupyTerritory(int territory, int fromTerritory, int previousOwner, int armies)
				{
					// Only this owner is refreshed. The others stay as they were, so previousOwner
					// can be compared against them.
					territoryOwners[territory] = territories[territory].Player;

					//Clear the influence rooted at the territory
					ClearAndPropagate(territory, territory);

					// The territory's own tree was cleared above without regrowth and is reseeded
					// here as a fresh root. An emptied territory keeps no tree.
					if(territoryOwners[territory] != int.MinValue)
					{
						InfluenceMap[territory, territory].Distance = 0;
						InfluenceMap[territory, territory].ExtraMovements1stArmy = 0;
						InfluenceMap[territory, territory].ExtraArmies1stArmy = 0;
						Propagate(territory, territory);
					}

					for(int i = 0; i < territoryCount; i++)
					{
						if(i != territory)
						{
							InfluenceType oldType = GetInfluenceType(territoryOwners[i], previousOwner);
							InfluenceType newType = GetInfluenceType(territoryOwners[i], territoryOwners[territory]);

							// An ownerless source i is Empty both times and is skipped. Hostile to
							// Hostile cannot occur inside this branch.
							if(oldType != newType) //Only recalc influence if side of territory has changed
							{
								#region Move Influence has changed...
									if(oldType == InfluenceType.Empty)
									{
										// The territory was empty before, so it may already hold
										// i's influence. Re-expanding from it with force lets
										// paths pass through without the empty-territory extras.
										if(newType == InfluenceType.Friendly)	// from Empty to Friendly
											Propagate(i, territory);
										else    //Changed to Hostile
										{
											// A hostile territory can no longer be entered, so i's
											// subtree through it is cleared and regrown.
											// CanInfluenceEnter stops the regrowth at the
											// territory.
											if(InfluenceMap[i, territory].Distance != int.MaxValue)
												ClearAndPropagate(i, territory);
										}
									}
									else if(oldType == InfluenceType.Friendly)
									{
										// Leaving Friendly either blocks entry (Hostile) or adds
										// empty-territory extras (Empty), so both cases clear i's
										// subtree and regrow it.
										if(newType == InfluenceType.Empty)
										{
											if(InfluenceMap[i, territory].Distance != int.MaxValue)
												ClearAndPropagate(i, territory);
										}
										else
										{
											if(InfluenceMap[i, territory].Distance != int.MaxValue)
												ClearAndPropagate(i, territory);
										}
									}
									else
									{
										// The territory was blocked before, so i's influence is
										// re-expanded from each neighbour to let it enter now.
										// Neighbours that i never reached stop at the cost check.
										if(newType == InfluenceType.Empty)
										{
											FastArrayList_Int32_ReadOnly k = territories[territory].Neighbors;
											int[] neighborArray = k.Array;
											int neighborCount = k.Count;
											for(int index = 0; index < neighborCount; index++)
											{
												int neighbor = neighborArray[index];
												Propagate(i, neighbor);
											}
										}
										else if(newType == InfluenceType.Friendly)
										{
											FastArrayList_Int32_ReadOnly k = territories[territory].Neighbors;
											int[] neighborArray = k.Array;
											int neighborCount = k.Count;
											for(int index = 0; index < neighborCount; index++)
											{
												int neighbor = neighborArray[index];
												Propagate(i, neighbor);
											}
										}
									}
								#endregion
							}
						}
					}
				}
				public override void UpdateInfluenceChangeRoadIsActivated(int territory, bool isActivated)
				{
					//Find the territories connected to the changed road.
					GameStateVolatileBase gameState = lastGameState;
					int startTerritory = territory;
					int[] l;
					gameState.FillConnectingTerritories(startTerritory, isActivated ? null : new int[] { territory }, null, 0, reusableList);

					if(isActivated) //Route is building...
					{
						l = reusableList.Array;
						int count = reusableList.Count;
						// Every source re-expands with force from each territory found, using its
						// stored values.
						for(int i = 0; i < territoryCount; i++)
							for(int j = 0; j < count; j++)
								Propagate(i, l[j]);
					}
					else //Route killing
					{
						// For each source, tree edges between found territories are cut and the
						// cut cells are regrown from their border.
						for(int i = 0; i < territoryCount; i++)
							ClearSuccessors(i, reusableList);
					}
				}

				public override void ExecuteMove_Ended(MoveBase move, MoveDirectionType moveDirection)
				{
					VerifyWithFullRebuild();
				}

				private void VerifyWithFullRebuild()
				{
					// Only the outer instance has a verification calculator. That calculator
					// rebuilds from lastGameState with force, and afterwards this instance is
					// assigned to the state's InfluenceMoveCalculator.
					if(verificationCalculator == null)
						return;
					verificationCalculator.InitAtStartCalculateBestMove(lastGameState, true);
					lastGameState.InfluenceMoveCalculator = this;
				}
		#endregion
		#endregion Methods
	}
}

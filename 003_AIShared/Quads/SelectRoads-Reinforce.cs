/*
 * Chooses which roads the AI tries at each search node, offers reinforce moves, and runs a
 * one-turn look-ahead to find fortify paths. SelectRoads does its work only while the game is in
 * the Road phase. It trials ActivateRoad moves against an influence score and records the change
 * per road in roadInfos and roadActivationCounts, then feeds the best-ranked roads into candidate
 * move generation. SearchFortify builds an ExecuteTurn node for the chosen fortify target and
 * expands the opponents' replies through ExpandNodes with the influence and path caches frozen. It
 * then reverts that node and looks for fortify paths from the best reply.
 */
using System;
using Belmebex;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;
using Belmebex.AI_Shared.Results.Calculators.Snapshot;
using Belmebex.AI_Shared.Results.Calculators.Snapshot.PlayerData;
using Belmebex.AI_Shared.Results.Calculators.NodePath;

namespace Belmebex.AI_Shared.Quads
	{
	partial class QuadAI
		{
		private void SelectRoads()
			{
			if (CanSelectRoads() == false)
				{
				return;
				}

			if (gameState.GameStatus == GameStatusType.Turn)
				{//may happen at a start
				return;
				}

			if (gameState.GameStatus == GameStatusType.Road)
				{
				
				// The three lists are chosen by the road action the current player must perform,
				// so each action type keeps its own lists.
				FastArrayList_Int32 listHq = hqRoadLists[gameState.PlayerTurn.RoadActionTypeToDo];
				FastArrayList_Int32 listSea = seaRoadLists[gameState.PlayerTurn.RoadActionTypeToDo];
				FastArrayList_Int32 listLand = landRoadLists[gameState.PlayerTurn.RoadActionTypeToDo];

				int targetMakeUp = 0;

				// priorityCount is 20% of the hq list, at least 10 and at most the list size: 100
				// roads give 20, 30 give 10, and 5 give 5.
				int priorityCount = (int)Math.Round(listHq.Count * 0.2f);

				if (priorityCount < 10)
					{
					priorityCount = 10;
					}
				if (priorityCount > listHq.Count)
					{
					priorityCount = listHq.Count;
					}

				int listToFillCount = listHq.Count - priorityCount;

				int divider = 1;

				// With 100 hq roads, listToFillCount is 80 and bigDivider is 4; with 5 roads,
				// listToFillCount is 0, so the rounded 0 is raised to 1 to keep the later division
				// valid.
				int bigDivider = (int)Math.Round((float)listToFillCount / priorityCount);

				if (bigDivider < 1)
					{
					bigDivider = 1;
					}

				playerStats.GetActivePlayerCount();
				// scoreBefore is the baseline that every trial activation below is compared
				// against.
				influenceCalculator.Calculate(scoreBefore, CalcScoreType.NodeTree_PT_D0);

				// Trial scoring runs only once per action type, while no road of that type has
				// been counted, and never at search depth 0.
				if (activatedRoadCounts[gameState.PlayerTurn.RoadActionTypeToDo] == 0 && searchDepth > 0)
					{

					// Pass 0 works on land roads and pass 1 on sea roads; each pass has its own
					// quota, targetMakeUp.
					for (int i = 0; i < 2; i++)
						{
						bool isLand = (i == 0);

						FastArrayList_Int32 l = null;
						if (isLand)
							{
							l = listLand;

							if (listLand.Count > priorityCount)
								{
								// For example, 40 land roads with 4 active players and divider 1
								// give a quota of 10 trials.
								targetMakeUp = (int)Math.Round((float)listLand.Count / playerStats.GetActivePlayerCount() / divider);
								}
							else
								{
								targetMakeUp = (int)Math.Round((float)priorityCount / playerStats.GetActivePlayerCount() / divider);
								}

							}
						else
							{
							l = listSea;

							targetMakeUp = listToFillCount / playerStats.GetActivePlayerCount() / bigDivider;
							// The rounded value replaces the integer result above, so 80 fill
							// roads, 4 players and bigDivider 4 give 5 sea trials.
							targetMakeUp = (int)Math.Round((float)listToFillCount / playerStats.GetActivePlayerCount() / bigDivider);
							}

						if (l.Count > 0)
							{
							roadScoreComparer.Prepare(playerIndex, true, roadInfos);
							l.Sort(roadScoreComparer);
							}

						int pendingSwapedLandCount = 0;

						// Roads are taken from the end of the sorted list, and only roads that are
						// actually trialled reduce the quota.
						while (targetMakeUp > 0)
							{
							if (l.Count == 0)
								{
								// The list is refilled from listHq at most once per pass; if it
								// empties a second time, the pass ends.
								if (pendingSwapedLandCount > 0)
									{
									break;
									}
								pendingSwapedLandCount++;

								hqRoadComparer.Prepare(!isLand, roadInfos);
								listHq.Sort(hqRoadComparer);

								if (isLand)
									{

									//add priority count stuff to listLand
									for (int x = 0; x < priorityCount; x++)
										{
										// The first priorityCount hq roads, in hqRoadComparer
										// order, always go into the land list, and the rest go in
										// only if they have never been trialled.
										listLand.Add(listHq[x]);
										}

									//add roads not activated yet to listLand
									int hsCount = listHq.Count;
									for (int x = priorityCount; x < hsCount; x++)
										{
										int idx = listHq[x];
										if (roadActivationCounts[idx] == 0)
											{
											listLand.Add(idx);
											}
										}
								
									// Anything now in the land list is removed from the sea list
									// so that no road is trialled twice from both lists.
									listSea.Remove(listLand); //remove duplicates
									}
								else
									{
									//add already activated roads to listSea
									for (int x = 0; x < listToFillCount; x++)
										{
										// Only roads among the first listToFillCount that were
										// trialled before are added back to the sea list.
										int idx = listHq[x];
										if (roadActivationCounts[idx] != 0)
											{
											listSea.Add(idx);
											}
										}

									if (listSea.Count == 0)
										{
										break;
										}

									listLand.Remove(listSea); //remove duplicates
									}

								roadScoreComparer.Prepare(playerIndex, true, roadInfos);
								l.Sort(roadScoreComparer);
								}

							int currentIdx = l[l.Count - 1];
							l.RemoveAt(l.Count - 1);

							RoadBase r = roads[currentIdx];

							// The road is trialled only if it is unlocked, the game allows the
							// mutation, and it is either inactive or can be deactivated.
							if (roadLocks[currentIdx] <= 0 && 
								(r.IsActivated == false || r.CanBeDeactivated))
								{
								if (gameState.MutationAllowed_Road(currentIdx, mutationOwner))
									{
									moveParameters.Clear();
									moveParameters.Add(currentIdx);
									testMove.ReUse();

									int hashH = MoveAI.CalcHashCode(MoveType.ActivateRoad, moveParameters);
									gameState.Create_Move(MoveType.ActivateRoad, moveParameters, testMove, hashH);
									// The move is done, scored and undone right away, so gameState
									// is unchanged when the loop moves on and only scoreAfter
									// keeps the effect.
									gameState.ExecuteMove(testMove, MoveDirectionType.Do);
									influenceCalculator.Calculate(scoreAfter, CalcScoreType.NodeTree_PT_D0);
									gameState.ExecuteMove(testMove, MoveDirectionType.Undo);

									targetMakeUp--;

									activatedRoadCounts[gameState.PlayerTurn.RoadActionTypeToDo]++;

									roadInfos[currentIdx].AddScoreChange(scoreBefore, scoreAfter);
									roadActivationCounts[currentIdx]++;
									}
								}
							}
						}
					}


				// listHq is ranked again using the collected score changes, with false passed
				// where the trial loop passed true.
				roadScoreComparer.Prepare(playerIndex, false, roadInfos);
				listHq.Sort(roadScoreComparer);
			
				// A depth-0 search offers up to 40 roads that produce candidates, and deeper
				// levels offer 20.
				int totalRuns = 20;

				if (searchDepth == 0)
					{
					totalRuns = 40;
					}

				int hqIndex = 0;
				while (totalRuns > 0 && hqIndex < listHq.Count)
					{
					int idx = listHq[hqIndex];
					hqIndex++;

					if (excludedRoads.Contains(idx) == false &&
						roadLocks[idx] <= 0)
						{
						selectedRoads.Clear();
						selectedRoads.Add(idx);

						int prevStackCount = candidateMoves.Count;

						BeginMoves(MoveType.ActivateRoad);

						AddRoadMoves(gameState.PlayerTurn.RoadActionTypeToDo, selectedRoads);
						EndMoves();
							
						// Only roads that added at least one candidate move count against
						// totalRuns and have their statistics updated.
						if (candidateMoves.Count != prevStackCount)
							{
							totalRuns--;
	
							// An offered road is taken out of its sea or land list so those lists
							// hold only roads that were not offered.
							if (listSea.Contains(idx))
								{
								listSea.Remove(idx);
								}
							else if (listLand.Contains(idx))
								{
								listLand.Remove(idx);
								}
							roadInfos[idx].AddScoreChange(scoreBefore, scoreAfter);
							roadActivationCounts[idx]++;
							}
						}
					}

				// Both caches are unfrozen once road selection is done.
				influenceCache.FreezeState = false;
				pathCache.FreezeState = false;
				}
			}
			private void TryReinforce()
				{
				if (gameState.PlayerTurn.CanReinforce() == false)
					{
					return;
					}
				// No reinforce moves are offered once ExecuteTurn moves have been counted, and
				// they are generated only at the root depth.
				if (moveTypeCounts[UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.ExecuteTurn)] > 0)
					{
					return;
					}

				if (searchDepth == 0)
					{
					BeginMoves();
					AddReinforceMoves();
					FinishReinforceMoves();
					}
				}

			/// <summary>
			/// Returns true only when a fortify path with improvements is found for node c. When
			/// useExisting is set, cached paths from fortifyPaths are used if available; otherwise
			/// the fortify target is simulated one turn ahead.
			/// </summary>
			private bool SearchFortify(MoveTree.Node c, bool useExisting, bool ignoreSwapland)
				{
				if (players[playerIndex].Continents.Count == 0)
					{//avoid crash just in case
					return false;
					}

				// Unless forceFortifySearch is set, the search is skipped if a move stack exists
				// and no fortify, break-fortify, road or watchtower moves have been counted.
				if (forceFortifySearch == false &&
					moveTypeCounts[UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.FortifyLand)] == 0 &&
					moveTypeCounts[UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.BreakFortify)] == 0 &&
					moveTypeCounts[UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.ActivateRoad)] == 0 &&
					moveTypeCounts[UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.Watchtower)] == 0 &&
					gameState.MoveStack.Count > 0)
					{//all fortify stuff doing nothing
					return false;
					}

				FortifyPaths.PathSet paths = null;
				if (useExisting)
					{
					paths = fortifyPaths.GetCached();
					}
		
				if (paths == null)
					{
					int[] pLand = playerStats.GetLandCounts();
					playerStats.Update();

					int[] pResourceStuff = playerStats.GetResourceCounts();

					fortifyPlanner.ChooseTarget(playerIndex, ignoreSwapland, out int toFortify, out int breakOut, out int swaplandReceiver);

					// When the planner picks this player itself, paths stays null and the method
					// returns false.
					if (toFortify != playerIndex)
						{
						fortifyPlanner.BreakOuts[toFortify] = breakOut;
						fortifyPlanner.SwaplandReceivers[toFortify] = swaplandReceiver;

						if (c.TurnEnds == null)
							{
							c.TurnEnds = MoveTree.NodeList.Create(5, null);
							}

						// Cards used are the target's land count capped at CardsMaxPerTurn, so
						// with a cap of 3, a count of 2 gives 2; any positive resource count
						// raises it to the cap.
						int cardUsage = pLand[toFortify] > gameRules.CardsMaxPerTurn ? gameRules.CardsMaxPerTurn : pLand[toFortify];

						if (pResourceStuff[toFortify] > 0)
							{
							cardUsage = gameRules.CardsMaxPerTurn;
							}

						EndTurnSpecialType eF = EndTurnSpecialType.MustFortify | EndTurnSpecialType.PointsPlusOne;
						if (ignoreSwapland)
							{
							eF |= EndTurnSpecialType.NotSafeUnit;
							}
						if (swaplandReceiver != int.MinValue)
							{
							eF |= EndTurnSpecialType.SwaplandOut;
							}

						moveParameters.Clear();
						moveParameters.Add(toFortify, (int)eF, 0, cardUsage, 1);
						int eHash = MoveAI.CalcHashCode(MoveType.ExecuteTurn, moveParameters);
						
						// The simulated end of turn becomes a child of c.TurnEnds, one level
						// deeper and one turn later than c.
						var newS = MoveTree.Node.Create(c.TurnEnds);
						gameState.Create_Move(MoveType.ExecuteTurn, moveParameters, newS.Move, eHash);

						newS.Depth = c.Depth + 1;
						newS.TurnCount = c.TurnCount + 1;

						c.TurnEnds.Add(newS);

						ApplyNode(newS);

						snapshotCalculator.Calculate(newS.Snapshot, CalcScoreType.Snapshot_CWT);

						if (newS.Children == null)
							{
							newS.Children = MoveTree.NodeList.Create(5, newS);
							}

						// The caches are frozen during the look-ahead and then set back to their
						// previous states, so a caller that had already frozen them keeps them
						// frozen.
						bool g = influenceCache.FreezeState;
						bool h = pathCache.FreezeState;
						influenceCache.FreezeState = true;
						pathCache.FreezeState = true;

						ExpandNodes(newS.Children);

						pathCache.FreezeState = h;
						influenceCache.FreezeState = g;

						// The node is reverted before fortifyPaths.Find runs, so the search sees
						// the same game state as before the simulation.
						RevertNode(newS);
					
						paths = fortifyPaths.Find(newS.Children.Best, ignoreSwapland, baseSnapshot, currentSnapshot);
						}
					}


				if (paths == null)
					{
					return false;
					}

				if (paths.ImprovementCount > 0 &&
					c.Move.Type == MoveType.HybridWatchtower)
					{
					hybridWatchtowerUseful = true;
					}

				SearchFortify(c, paths);

				return paths.ImprovementCount > 0;
				}

			/// <summary>
			/// Expands a node list, follows the Best child down to get the principal line, and
			/// applies it. Then it either scores the resulting snapshot or recurses into the next
			/// player's turn, and reverts everything it applied.
			/// </summary>
			private void ExpandNodes(MoveTree.NodeList nodeList)
				{
				treeSearch.Expand(gameState, ref searchState, int.MinValue, nodeList);

				var kList = bestLinesByPlayer[gameState.PlayerTurn.Player];

				MoveTree.Node node = nodeList.Best;
				kList.Add(node);

				while (node.Children != null && node.Children.Count > 0)
					{
					node = node.Children.Best;
					kList.Add(node);
					}

				int kCount = kList.Count;

				bool haveLand = false;
				for (int i = 0; i < kCount; i++)
					{
					if (kList[i].Move.Type == MoveType.FortifyLand || 
						kList[i].Move.Type == MoveType.BreakFortify)
						{
						haveLand = true;
						break;
						}
					}

				// If the line contains a fortify or break-fortify move, every node is applied in
				// order; otherwise only the last node is applied.
				if (haveLand)
					{
					for (int i = 0; i < kCount; i++)
						{
						ApplyNode(kList[i]);
						}
					}
				else
					{
					ApplyNode(kList[kCount - 1]);
					}
				
				// The last move's first original parameter is read as a player index; when the
				// turn is back to this player, currentSnapshot is computed and the recursion
				// stops.
				int lCount = kList[kCount - 1].Move.ParametersOriginal[0];
				if (lCount == playerIndex)
					{
					snapshotCalculator.Calculate(currentSnapshot, CalcScoreType.Snapshot_CWT);
					}
				else
					{
					if (kList[kCount - 1].Children == null)
						{
						kList[kCount - 1].Children = MoveTree.NodeList.Create(5, kList[kCount - 1]);
						}

					ExpandNodes(kList[kCount - 1].Children);
					}
				
				if (haveLand)
					{
					// Nodes are reverted in reverse order of application so each undo runs on the
					// state its own apply produced.
					for (int i = kCount - 1; i >= 0; i--)
						{
						RevertNode(kList[i]);
						}
					}
				else
					{
					RevertNode(kList[kCount - 1]);
					}
			
				// The shared per-player line list is emptied so the next expansion for this player
				// starts fresh.
				kList.Clear();
				}
		}
	}

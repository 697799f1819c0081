/*
 * Manages a pool of CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM items alongside its base class and keeps
 * them in step with the game state the AI searches from. InitAtStartCalculateBestMove compares the
 * incoming state with the last one seen. Depending on the result, it either returns every item to
 * the shared free pool or keeps the items and replays the latest move into them. Move, wall and
 * position events are forwarded to items, either through one player's list or to all items in use.
 * JPNOPGOFODECDEHPPNCIGIALABANJDPGGCAC hands out initialized items, and
 * EJKBIMBHDPDEJAEFNDKIGMBKINAEPDNCODLG picks one from a sorted candidate list by filtering on two
 * path values and then taking the smallest absolute score.
 */
namespace PKEMGMPHDJNCBDOBMOGJAPLKEAKPKDLHAIHC
{
	using System;
	using System.Collections.Generic;

	using Belmebex.Game;
	using Belmebex.GlobalUtil;

	using BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE = PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE;

	internal class JKDAKKPKLOPNFGKPAICCBIJJMJFHODGAIMHG : MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.JKDAKKPKLOPNFGKPAICCBIJJMJFHODGAIMHG
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static JKDAKKPKLOPNFGKPAICCBIJJMJFHODGAIMHG()
		{
		}

		/// <summary>
		/// The limit is kept only as the threshold EJKBIMBHDPDEJAEFNDKIGMBKINAEPDNCODLG applies
		/// when KLEKJGOGMLLEHNLHHKNNMEKPNKOHFDMDJACO is false.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal JKDAKKPKLOPNFGKPAICCBIJJMJFHODGAIMHG(OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP AICalcChanceOfVictory, float ChanceOfVictoryBoostLimitPerPlayer)
			: base(AICalcChanceOfVictory)
		{
			ItemsInUse = new List<CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>();
			ChanceOfVictoryBoostLimit = ChanceOfVictoryBoostLimitPerPlayer;

		}
		/// <summary>
		/// Items in use are moved to FreeItems whatever the flag is. The flag only decides whether
		/// the per-player list array is replaced by a fresh one of length
		/// KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ after the existing lists are cleared.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ResetItems(bool PbAddToFreeItemsArrayList)
		{
			for (int i = 0; i < ItemsInUse.Count; i++)
			{
				FreeItems.Add(ItemsInUse[i]);
			}
			ItemsInUse.Clear();
			CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH.Clear();
			JPCDJAEGDPAHBMJHKPIBHLIIJMPFKOPEBCAA.Clear();
			if (MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF != null)
			{
				int j;
				for (j = 0; j < MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF.Length; j++)
				{
					MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[j].Clear();
				}
			}
			if (PbAddToFreeItemsArrayList)
			{
				MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF = new List<MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>[KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ];
				int i;
				for (i = 0; i < MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF.Length; i++)
				{
					MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[i] = new List<MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>();
				}

			}
		}

		/// <summary>
		/// Indexes the per-player array by PiPlayerIndex, so that index needs a list. The count is
		/// read once, so entries added during the calls are not visited.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void JBAICFJNFLJAKGEMLBNPGEAKOCOMGDKBOPFL(int PiPlayerIndex, int PiMoveCounter, MoveDirectionType PMoveDirectionType)
		{
			int iCount = MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[PiPlayerIndex].Count;
			for (int i = 0; i < iCount; i++)
			{
				MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[PiPlayerIndex][i].JBAICFJNFLJAKGEMLBNPGEAKOCOMGDKBOPFL(PiPlayerIndex, PiMoveCounter, PMoveDirectionType);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void HCHINJLLKEBBNKDLAOHCHOHACHGEEANJJFGP(int PiPlayerIndex, int PiMoveCounter, int PiWallID, int PiX, int PiY, MoveDirectionType PWallDirectionType)
		{
			int iCount = MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[PiPlayerIndex].Count;
			for (int i = 0; i < iCount; i++)
			{
				MGFEDLINCFMLOBOHALNMDAIMKEJAJAHJCGLF[PiPlayerIndex][i].HCHINJLLKEBBNKDLAOHCHOHACHGEEANJJFGP(PiPlayerIndex, PiMoveCounter, PiWallID, PiX, PiY, PWallDirectionType);
			}
		}

		/// <summary>
		/// Unlike the two methods above, this one reaches every item in use regardless of player.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void MLCPLBANODMFEBFEFLDHACJFNIKAAKKAHKEN(int PiPlayerIndex, int PiMoveCounter, int PiX, int PiY, MoveDirectionType PMoveDirectionType)
		{
			int iCount = ItemsInUse.Count;
			for (int i = 0; i < iCount; i++)
			{
				ItemsInUse[i].MLCPLBANODMFEBFEFLDHACJFNIKAAKKAHKEN(PiPlayerIndex, PiMoveCounter, PiX, PiY, PMoveDirectionType);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void InitAtStartCalculateBestMove(GameStateVolatileAI GameStateVolatileAI)
		{
			bool bGameStateVolatileAIIsBest = false;
			bool bNewGameStateVolatileAI = false;
			// The helper receives the previously recorded state, hash code and instance counter,
			// because these are overwritten only afterwards inside the bNewGameStateVolatileAI
			// branch.
			HOJKDJDNDADLHJPEKHNOHEGLLEMLOLMPDGHL.LELDOBEKKOFPBAFICKGCBHDHHLNGKKFGIKFH.DNMEOKMOBDONDKDNIMAFLHGNGNFEBONOCPJN(CurrentGameStateVolatileAI, PfGameStateVolatileAIHashCode, PfGameStateVolatileAIInstanceCounter, GameStateVolatileAI, out bGameStateVolatileAIIsBest, out bNewGameStateVolatileAI);
			base.InitAtStartCalculateBestMove(GameStateVolatileAI);

			if (bNewGameStateVolatileAI)
			{
				GameStateVolatileAI PrevGameStateVolatileAI = CurrentGameStateVolatileAI;
				CurrentGameStateVolatileAI = GameStateVolatileAI;
				PfGameStateVolatileAIHashCode = CurrentGameStateVolatileAI.HashCode;
				PfGameStateVolatileAIInstanceCounter = CurrentGameStateVolatileAI.InstanceCounter;


				// When the helper flags the state as best, items are released and the per-player
				// lists are rebuilt. The other reset paths keep the existing, cleared lists.
				if (bGameStateVolatileAIIsBest)
				{
					ResetItems(true);
				}
				else
				{
					// A change of the player whose turn it is invalidates the items. So does a
					// LastMove that is neither unchanged nor one past the previous value: previous
					// 7 with current 7 or 8 keeps the items, while 9 or 5 resets them.
					if (CurrentGameStateVolatileAI.PlayerTurn.Player != PrevGameStateVolatileAI.PlayerTurn.Player)
					{
						ResetItems(false);
					}
					else if ((CurrentGameStateVolatileAI.LastMove != (PrevGameStateVolatileAI.LastMove + 1)) &&
						 (CurrentGameStateVolatileAI.LastMove != PrevGameStateVolatileAI.LastMove))
					{
						ResetItems(false);
					}
					else
					{
						// Only the final move of this turn's history is replayed, which matches
						// the one-step LastMove advance allowed above.
						if (CurrentGameStateVolatileAI.MovesHistoryThisTurn.Length > 0)
						{
							MJGLGCNCJCDBDECLOPAEAIOALPJGGBAGJBGE(CurrentGameStateVolatileAI.MovesHistoryThisTurn[CurrentGameStateVolatileAI.MovesHistoryThisTurn.Length - 1]);
						}
					}
				}
			}
		}
		/// <summary>
		/// The base class sees the move first, then each item in use in list order.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void MJGLGCNCJCDBDECLOPAEAIOALPJGGBAGJBGE(MoveBase NMove)
		{
			base.MJGLGCNCJCDBDECLOPAEAIOALPJGGBAGJBGE(NMove);

			int iCount = ItemsInUse.Count;
			for (int i = 0; i < iCount; i++)
			{
				ItemsInUse[i].MJGLGCNCJCDBDECLOPAEAIOALPJGGBAGJBGE(NMove);
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void FPGNNLDHOLGICKNAHHLNIEEEFLDMEMKBMFHA(MoveBase NMove)
		{
			base.FPGNNLDHOLGICKNAHHLNIEEEFLDMEMKBMFHA(NMove);

			int iCount = ItemsInUse.Count;
			for (int i = 0; i < iCount; i++)
			{
				ItemsInUse[i].FPGNNLDHOLGICKNAHHLNIEEEFLDMEMKBMFHA(NMove);
			}
		}

		/// <summary>
		/// Free items are taken from the end of the static list, so the most recently released item
		/// is reused first. The item is tracked in ItemsInUse, so the next ResetItems returns it to
		/// the pool.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM JPNOPGOFODECDEHPPNCIGIALABANJDPGGCAC(
			BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE PPrevScan,
			bool bPlayMove,
			BOGPCKLCCEAOJPHFPMFDCAADNKMFGFHDOJOG.JBBIMDILKIOJGEKKNKMGEPDKICLMIJLEGODC PPlayerDijkstraCounters,
			BOGPCKLCCEAOJPHFPMFDCAADNKMFGFHDOJOG.JBBIMDILKIOJGEKKNKMGEPDKICLMIJLEGODC POpponentDijkstraCounters)
		{
			CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM GameStateVolatileAICalcChanceOfVictory_RM = null;

			if (FreeItems.Count > 0)
			{
				GameStateVolatileAICalcChanceOfVictory_RM =
				(CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM)FreeItems[FreeItems.Count - 1];

				FreeItems.RemoveAt(FreeItems.Count - 1);
			}
			else
			{
				GameStateVolatileAICalcChanceOfVictory_RM = new CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM();
			}
			GameStateVolatileAICalcChanceOfVictory_RM.BBADKPKEOFKDCIAMIPONAHBJKGMDNJJEMGGA(
				this,
				PPrevScan,
				bPlayMove,
				PPlayerDijkstraCounters,
				POpponentDijkstraCounters,
				CurrentGameStateVolatileAI);

			ItemsInUse.Add(GameStateVolatileAICalcChanceOfVictory_RM);

			return GameStateVolatileAICalcChanceOfVictory_RM;
		}

		/// <summary>
		/// Returns null when the candidate list is empty or no item passes the filters. Items whose
		/// AGPPKEHKNMMPFDCGIGGJAOGDOCGJJBNCDAPC() is false, or whose
		/// DAJDKIOACKOLNBLEMFEGPHHMKPAFJFEBLHLG is negative, are never chosen.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM EJKBIMBHDPDEJAEFNDKIGMBKINAEPDNCODLG()
		{
			CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM GameStateVolatileAICalcChanceOfVictory_RM = null;
			int iBestScore = int.MaxValue;

			int iCount = CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH.Count;
			if (iCount > 0)
			{
				// Sorting first is what gives the early break below its meaning. Once an item is
				// chosen, the scan stops at the first passing item whose
				// DAJDKIOACKOLNBLEMFEGPHHMKPAFJFEBLHLG is lower than the chosen item's, for
				// example 1 after a chosen 2.
				CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH.Sort(ItemsComparer);
				for (int i = 0; i < iCount; i++)
				{
					CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM GameStateVolatileAICalcChanceOfVictory_RMTest = (CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM)CIPKIALIEINFNPPKMGNPNEOHAJJJFNLPOIOH[i];
					if (GameStateVolatileAICalcChanceOfVictory_RMTest.AGPPKEHKNMMPFDCGIGGJAOGDOCGJJBNCDAPC())
					{
						if ((GameStateVolatileAICalcChanceOfVictory_RM != null) && (GameStateVolatileAICalcChanceOfVictory_RMTest.DAJDKIOACKOLNBLEMFEGPHHMKPAFJFEBLHLG < GameStateVolatileAICalcChanceOfVictory_RM.DAJDKIOACKOLNBLEMFEGPHHMKPAFJFEBLHLG))
						{
							break;
						}

						if (GameStateVolatileAICalcChanceOfVictory_RMTest.DAJDKIOACKOLNBLEMFEGPHHMKPAFJFEBLHLG > 0)
						{
							int PlayerShortestPath = GameStateVolatileAICalcChanceOfVictory_RMTest.CPECHOKCHMDLGPEJCJHNPBAFHEJANNJAGKCF();

							int OpponentShortestPath = GameStateVolatileAICalcChanceOfVictory_RMTest.JMFJJNPGIPOELOHIDGDJCDGPJIABECCKHENP();

							// With the flag set, an item is skipped when the player's path is
							// shorter than the opponent's. Otherwise it is skipped when
							// CalcChanceOfVictoryNo1 of the two paths falls below
							// ChanceOfVictoryBoostLimit.
							if (KLEKJGOGMLLEHNLHHKNNMEKPNKOHFDMDJACO)
							{
								if (PlayerShortestPath < OpponentShortestPath)
								{
									continue;
								}
							}
							else
							{
								if (UtilDice.CalcChanceOfVictoryNo1(PlayerShortestPath, OpponentShortestPath) < ChanceOfVictoryBoostLimit)
								{
									continue;
								}
							}
							int iScore = GameStateVolatileAICalcChanceOfVictory_RMTest.JIKAEHPEFJGBGBKEOMJOPOCIIBKOHCOBPHAO();
							// Candidates are compared by absolute score: a score of -3 beats 5,
							// because 3 is less than 5. This branch also needs
							// CDDLPDGAIDEFAOMDFOKKGEGCIFCFDMKEBCMI() above 0.6.
							if ((System.Math.Abs(iScore) < System.Math.Abs(iBestScore)) &&
								(GameStateVolatileAICalcChanceOfVictory_RMTest.CDDLPDGAIDEFAOMDFOKKGEGCIFCFDMKEBCMI() > 0.6f))
							{
								iBestScore = iScore;
								GameStateVolatileAICalcChanceOfVictory_RM = GameStateVolatileAICalcChanceOfVictory_RMTest;
							}
						}
						else if (GameStateVolatileAICalcChanceOfVictory_RMTest.DAJDKIOACKOLNBLEMFEGPHHMKPAFJFEBLHLG == 0)
						{
							int iScore = GameStateVolatileAICalcChanceOfVictory_RMTest.JIKAEHPEFJGBGBKEOMJOPOCIIBKOHCOBPHAO();
							if (System.Math.Abs(iScore) < System.Math.Abs(iBestScore))
							{
								iBestScore = iScore;
								GameStateVolatileAICalcChanceOfVictory_RM = GameStateVolatileAICalcChanceOfVictory_RMTest;
							}
						}
					}
				}
			}
			return GameStateVolatileAICalcChanceOfVictory_RM;
		}

		/// <summary>
		/// FreeItems is static, so items released by one instance can be handed out by another.
		/// </summary>
		static List<MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM> FreeItems = new List<MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>();
		static IANMHAAOCNHNGJOCCJAKLPJKEEBKINFJHEFN ItemsComparer = new IANMHAAOCNHNGJOCCJAKLPJKEEBKINFJHEFN();

		float ChanceOfVictoryBoostLimit;
		List<CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM> ItemsInUse;

		/// <summary>
		/// The last state seen, its hash code and its instance counter are all passed to the
		/// comparison helper at the next call.
		/// </summary>
		GameStateVolatileAI
			CurrentGameStateVolatileAI;
		int
				PfGameStateVolatileAIInstanceCounter;
		uint
				PfGameStateVolatileAIHashCode;

	}
}

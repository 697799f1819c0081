/*
 * Recomputes per-source, per-target balance and strength matrices for an AI turn evaluation, on
 * top of values the base class supplies. InitAtStartCalculateBestMove must run first: it caches
 * the game state, player and movement limit, allocates the matrices when the helper asks for it,
 * and snapshots the starting balance and strength. The two overrides then fill the matrices. For a
 * target the player holds now but did not hold originally, they instead take the snapshot plus
 * three times the net army change that the pending move stack causes in that target's territories
 * owned by others.
 */
namespace DOBNHGNGOGIJFFBAHPKCHALDOFFBHOHCIFPL
{
	internal class OCPMFNGHJANEAHBIJKOBACPOEKMIMKJFMEAI : OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE.OCPMFNGHJANEAHBIJKOBACPOEKMIMKJFMEAI
	{
		[System.Flags]
		private enum MembersUpToDateType : int
		{
			None = 0,
		}

		private const int UnitWeight = 1;

		private const int ChangeWeight = 3;

		/// <summary>
		/// Net army change on one territory from every move in the state's move stack, read from
		/// ParametersOriginal. A Move takes index 2 off its source at index 0 and adds index 3 to
		/// its destination at index 1. A Bribe adds index 1, and Guerrillas and Probe take index 2
		/// off the territory at index 0; other move types are ignored. Example: a move sending 5
		/// out gives -5 for its source.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private int GetArmyChange(int territory)
		{
			Belmebex.Game.GameStateVolatileAI state = (Belmebex.Game.GameStateVolatileAI)cachedGameState;
			int change = 0;
			System.Collections.Generic.List<Belmebex.Game.MoveBase> moves = state.MoveStack;
			for (int count = moves.Count, i = 0; i < count; i++)
			{
				Belmebex.Game.MoveBase move = moves[i];
				if (move.Type == Belmebex.Game.MoveType.Move)
				{
					// A move whose source and destination are both this territory counts only on
					// the outgoing side.
					if (move.ParametersOriginal[0] == territory)
					{
						change -= move.ParametersOriginal[2];
					}
					else if (move.ParametersOriginal[1] == territory)
					{
						change += move.ParametersOriginal[3];
					}
				}
				else if (move.Type == Belmebex.Game.MoveType.Bribe)
				{
					if (move.ParametersOriginal[0] == territory)
					{
						change += move.ParametersOriginal[1];
					}
				}
				else if (move.Type == Belmebex.Game.MoveType.Guerrillas)
				{
					if (move.ParametersOriginal[0] == territory)
					{
						change -= move.ParametersOriginal[2];
					}
				}
				else if (move.Type == Belmebex.Game.MoveType.Probe)
				{
					if (move.ParametersOriginal[0] == territory)
					{
						change -= move.ParametersOriginal[2];
					}
				}
			}
			return change;
		}

		/// <summary>
		/// Sums GetArmyChange over the target group's territories whose current owner is not this
		/// player, so only other owners' armies count; an empty group gives 0.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private int GetArmyChangeOfOthers(int target)
		{
			int[] owners = thisInstance.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int total = 0;
			Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly territories = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[target].Territories;
			int[] items = territories.Array;
			for (int count = territories.Count, i = 0; i < count; i++)
			{
				int territory = items[i];
				if (owners[territory] != player)
				{
					int change = GetArmyChange(territory);
					total += change;
				}
			}
			return total;
		}

		/// <summary>
		/// Points at this object; the base-class lookups below are all made through it.
		/// </summary>
		private OCPMFNGHJANEAHBIJKOBACPOEKMIMKJFMEAI thisInstance;

		private DEJFIGANDGNNKDOMOLOLMECBBMNCFGEGKOHN.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP primaryData;

		private LILBJNCKHIAMNLOGEPGPOHEOFNKGFAFBEKHA.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP influenceData;

		private GPLAGBAOLBOPGNOMPFEENJEGALJBKMFEBLPK.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP secondaryData;

		private MembersUpToDateType membersUpToDate;

		/// <summary>
		/// Passes the three data objects to the base and keeps its own references. Scratch lists
		/// and the comparer are made once here and reused by every strength calculation.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal OCPMFNGHJANEAHBIJKOBACPOEKMIMKJFMEAI(DEJFIGANDGNNKDOMOLOLMECBBMNCFGEGKOHN.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP primary, LILBJNCKHIAMNLOGEPGPOHEOFNKGFAFBEKHA.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP influence, GPLAGBAOLBOPGNOMPFEENJEGALJBKMFEBLPK.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP secondary) : base(primary, influence, secondary)
		{
            territoryBuffer = new Belmebex.GlobalUtil.FastArrayList_Int32(false);
            sourceDestCombinations = Belmebex.GlobalUtil.SourceDestCombiList.CreateOrGetFromCache(4);
            auxiliaryData = new CNMAIOCOKADCPFIPDIEDCBLPFLFIAKGIIKNN.PDFEDDNMFMEMHJJIPBCALBLHMFDDFCEKKJMN();
            distanceComparer = new JIDFACOILMAOPJANOKLBCABJFFBJEJEHKBMF.ELANHAKOOGPHNFAHCDCNFALMDPDHMNBKIGFJ();
            candidateTerritories = new Belmebex.GlobalUtil.FastArrayList_Int32(false);
            thisInstance = this;
			primaryData = primary;
			influenceData = influence;
			secondaryData = secondary;
		}

		/// <summary>
		/// Fills and returns the shared balance array: each cell is the base value minus the two
		/// deductions. Targets captured by the player as source instead take the start snapshot
		/// plus three times GetArmyChangeOfOthers. Example: a snapshot of 10 and a change of -2
		/// give 4.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override int[,] CCELENBNGAIDHEBFBFCKAEJLHACLOGOMFEFF()
		{
			int[,] values = thisInstance.AKAAKMIJDHEOAMHBLICEGGBOBPKLPBLGHHNI();
			int[,] firstDeduction = thisInstance.LPIEABCJGEIJDIGIMDDJDHEBKMAJKOALIJGI();
			int[,] secondDeduction = thisInstance.ADCJFMGGKOOIMFHHDMAOAKKPHGLIPMBKMCGC();
			int[] targetOwners = thisInstance.EDPELCHLNOCFBEFIMOHMKLCCJJPKHHFAFOOP();
			int[] targetOwnersOriginal = thisInstance.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP();
			for (int source = 0; source < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; source++)
			{
				for (int target = 0; target < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; target++)
				{
					// The target is the player's now but was not in the original ownership, so it
					// changed hands since the start state.
					if (source == player && targetOwners[target] == player && targetOwnersOriginal[target] != player)
					{
						int change = GetArmyChangeOfOthers(target);
						balance[source, target] = balanceAtStart[source, target] + change * 3;
					}
					else
					{
						balance[source, target] = values[source, target] - (firstDeduction[source, target] + secondDeduction[source, target]);
					}
				}
			}
			return balance;
		}

		/// <summary>
		/// Fills and returns the shared strength array. For each source group and target it adds
		/// armies already assigned to the target, armies that stay held, and armies that can reach
		/// the target within the per-turn movement budget, taking candidates in sorted order.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override int[,] AGDOJGJHAIBLGLAKLBLDBDBOKFBCBLFGLJLO()
		{
			int[] targetOfTerritory = thisInstance.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			int[] territoryArmies = thisInstance.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
			int[,] heldArmies = thisInstance.HEOILMHIPOENOJNDNBHICJCHOFBKMDEHLMBC();
			int[,] movableArmies = thisInstance.FFDNMICHKAMNHBIJEMKPOALBJENCFNNLAOAB();
			int[,] moveSources = thisInstance.IKLLKHPLBAOKDGEHCKFEDOELGPGLOBBGOOBK();
			int[,] distanceData = thisInstance.KMNIABFPEAJPCJKGKHFHEMOOPFHNGEAGPLNK();
			int[] targetOwners = thisInstance.EDPELCHLNOCFBEFIMOHMKLCCJJPKHHFAFOOP();
			int[] targetOwnersOriginal = thisInstance.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP();
			for (int source = 0; source < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; source++)
			{
				Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly territories = KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[source].Territories;
				int[] territoryArray = territories.Array;
				int territoryCount = territories.Count;
				for (int target = 0; target < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; target++)
				{
					int moved = 0;
					int held = 0;
					int own = 0;
					int movementsUsed = 0;
					// Scratch list emptied for each source and target pair. Each territory then
					// falls into one bucket: already aimed at the target (own), better held than
					// moved (held), or movable toward it (candidate).
					candidateTerritories.Clear();
					for (int i = 0; i < territoryCount; i++)
					{
						int territory = territoryArray[i];
						if (targetOfTerritory[territory] == target)
						{
							own += territoryArmies[territory];
						}
						else if (heldArmies[territory, target] >= movableArmies[territory, target])
						{
							held += heldArmies[territory, target];
						}
						else if (movableArmies[territory, target] > 0)
						{
							candidateTerritories.Add(territory);
						}
					}
					// The comparer is primed with the movable armies, distance data and target
					// before sorting, so the order is computed for this target.
					distanceComparer.INODIOKOCILFIDJJNJGKHMHDFFKPJGDGGECP(movableArmies, distanceData, target);
					candidateTerritories.Sort(distanceComparer);
					int[] candidates = candidateTerritories.Array;
					for (int candidateCount = candidateTerritories.Count, j = 0; j < candidateCount; j++)
					{
						int candidate = candidates[j];
						int moveSource = moveSources[candidate, target];
						int armies = 0;
						int movements = 0;
						// Once the budget is spent, armies stays 0 and the candidate counts with
						// its held armies instead.
						if (movementsUsed < armiesMovementMax)
						{
							Belmebex.Game.Influence.Move.Influence influence = influenceData.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB[candidate, moveSource];
							armies = movableArmies[candidate, target];
							// Cost is Distance per army plus a one-off extra for the first army.
							movements = influence.Distance * armies + influence.ExtraMovements1stArmy;
							// When the full move overruns the budget, only as many armies as fit
							// are taken. Example: budget 10, 4 used, Distance 2, extra 1, 5
							// armies: cost 11 is too much, 6 remain, (6-1)/2 gives 2 armies
							// costing 5, so 9 are used. A remainder below the extra leaves armies
							// at 0 or less.
							if (movementsUsed + movements > armiesMovementMax)
							{
								movements = armiesMovementMax - movementsUsed;
								armies = (movements - influence.ExtraMovements1stArmy) / influence.Distance;
								if (armies > 0)
								{
									movements = influence.Distance * armies + influence.ExtraMovements1stArmy;
								}
							}
						}
						// Moving counts only if it brings more armies than holding would;
						// otherwise the held armies count and no budget is spent.
						if (armies > heldArmies[candidate, target])
						{
							moved += armies;
							movementsUsed += movements;
						}
						else
						{
							held += heldArmies[candidate, target];
						}
					}
					// Same captured-target case as for balance, using the strength snapshot.
					if (source == player && targetOwners[target] == player && targetOwnersOriginal[target] != player)
					{
						int change = GetArmyChangeOfOthers(target);
						strength[source, target] = strengthAtStart[source, target] + change * 3;
					}
					else
					{
						strength[source, target] = own + held + moved;
					}
				}
			}
			return strength;
		}

		/// <summary>
		/// Output arrays returned by the two overrides; callers get the same instance each time,
		/// overwritten on the next call.
		/// </summary>
		private int[,] balance;

		/// <summary>
		/// Start-state snapshots taken in InitAtStartCalculateBestMove and used only for targets
		/// captured since.
		/// </summary>
		private int[,] balanceAtStart;

		private int[,] strength;

		private int[,] strengthAtStart;

		private Belmebex.GlobalUtil.FastArrayList_Int32 territoryBuffer;

		private Belmebex.GlobalUtil.SourceDestCombiList sourceDestCombinations;

		private CNMAIOCOKADCPFIPDIEDCBLPFLFIAKGIIKNN.PDFEDDNMFMEMHJJIPBCALBLHMFDDFCEKKJMN auxiliaryData;

		private JIDFACOILMAOPJANOKLBCABJFFBJEJEHKBMF.ELANHAKOOGPHNFAHCDCNFALMDPDHMNBKIGFJ distanceComparer;

		private Belmebex.GlobalUtil.FastArrayList_Int32 candidateTerritories;

		/// <summary>
		/// Identity of the last state seen at initialisation, passed to the helper to decide
		/// whether an update or reallocation is needed.
		/// </summary>
		private Belmebex.Game.GameStateVolatileBase cachedGameState;

		private int cachedInstanceCounter;

		private uint cachedHashCode;

		private int player;

		private Belmebex.Game.RuleProfile ruleProfile;

		/// <summary>
		/// Per-turn movement budget, read from the rule profile only when the arrays are
		/// reallocated.
		/// </summary>
		private int armiesMovementMax;

		private int cardsMaxPerTurn;

		/// <summary>
		/// Prepares the object for a new turn evaluation. Cached fields are refreshed only when the
		/// helper reports a changed state, and the matrices are replaced only when it also asks for
		/// allocation.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void InitAtStartCalculateBestMove(Belmebex.Game.GameStateVolatileBase gameState)
		{
			bool needsAllocation = false;
			bool needsUpdate = false;
			// Compares the cached state, hash and instance counter with the new state to set both
			// flags.
			HOJKDJDNDADLHJPEKHNOHEGLLEMLOLMPDGHL.LELDOBEKKOFPBAFICKGCBHDHHLNGKKFGIKFH.DNMEOKMOBDONDKDNIMAFLHGNGNFEBONOCPJN(cachedGameState, cachedHashCode, cachedInstanceCounter, gameState, out needsAllocation, out needsUpdate);
			base.InitAtStartCalculateBestMove(gameState);
			if (needsUpdate)
			{
				cachedGameState = gameState;
				cachedHashCode = cachedGameState.HashCode;
				cachedInstanceCounter = cachedGameState.InstanceCounter;
				player = cachedGameState.PlayerTurn.Player;
				ruleProfile = cachedGameState.GameStateConstant.RuleProfile;
				if (needsAllocation)
				{
					armiesMovementMax = ruleProfile.ArmiesMovementMax;
					cardsMaxPerTurn = ruleProfile.CardsMaxPerTurn;
					balance = new int[ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH, IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA];
					balanceAtStart = new int[ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH, IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA];
					strength = new int[ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH, IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA];
					strengthAtStart = new int[ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH, IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA];
				}
				// Copied element by element, so the snapshots keep these values whatever later
				// happens to the arrays the base returned.
				int[,] initialBalance = GAJIMNLOOEMEFLKIBPAJGENBLBMILMPKBCIN();
				int[,] initialStrength = LCAHBCBDEDNJEEBCLHNAIDHMOHNDMGBMOKMB();
				for (int i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; i++)
				{
					for (int j = 0; j < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; j++)
					{
						balanceAtStart[i, j] = initialBalance[i, j];
						strengthAtStart[i, j] = initialStrength[i, j];
					}
				}
			}
		}
	}
}

/*
 * Derives per-player and per-continent estimates for a strategy AI from arrays it gets from
 * BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK. The estimates cover continent strength, the leading player
 * per continent, a greedy attack plan, card-trade gains and spare army capacity. Each method fills
 * an array field owned by this class and returns that same array, so a later call overwrites what
 * an earlier caller holds. The attack-planning method writes four tables at once. Several small
 * getters return one of those tables, or the card-gain array, after calling into
 * BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK, and they do not compute it themselves.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex;

namespace OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE
{
	internal partial class OCPMFNGHJANEAHBIJKOBACPOEKMIMKJFMEAI : JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP
	{
		/// <summary>
		/// For each player and continent, totals the armies the player could bring to bear there.
		/// These are armies on the player's territories inside the continent, plus armies on
		/// outside territories that already meet their needed count, plus armies from short
		/// territories that still fit into the shared movement budget
		/// FIDMEGEDOHJCIFLCGJNPDBKGMFFHMKAMGAHK. The result lands in
		/// NLBBCLCLJEJPBILNFPCIIFIFLKGADIKCOBGF[player, continent].
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] AGDOJGJHAIBLGLAKLBLDBDBOKFBCBLFGLJLO()
		{
			int[] territoryContinents = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			int[] territoryArmies = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
			int[,] presentArmies = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HEOILMHIPOENOJNDNBHICJCHOFBKMDEHLMBC();
			int[,] neededArmies = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.FFDNMICHKAMNHBIJEMKPOALBJENCFNNLAOAB();
			int[,] moveTargets = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.IKLLKHPLBAOKDGEHCKFEDOELGPGLOBBGOOBK();
			int[,] sortKeys = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.KMNIABFPEAJPCJKGKHFHEMOOPFHNGEAGPLNK();

			for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
			{
				var territories = KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[player].Territories;
				int[] territoryArray = territories.Array;
				int territoryCount = territories.Count;
				for (int continent = 0; continent < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; continent++)
				{
					// These four counters restart for every continent, so the movement budget is
					// spent separately per player and continent, not shared across continents.
					int movedArmies = 0,
						keptArmies = 0,
						ownArmies = 0,
						usedMovements = 0;
					// The candidate list is a shared field reused per continent; clearing it stops
					// short territories from the previous continent being considered again.
					FEBEICOJNGGKIDKLMBOLHMBBMCIOCGIEDNBB.Clear();
					for (int i = 0; i < territoryCount; i++)
					{
						int territory = territoryArray[i];
						// Each owned territory falls into at most one bucket: inside the
						// continent, already sufficient, or short with a positive need. A short
						// territory whose needed count is zero or less adds nothing.
						if (territoryContinents[territory] == continent)
							ownArmies += territoryArmies[territory];
						else if (presentArmies[territory, continent] >= neededArmies[territory, continent])
							keptArmies += presentArmies[territory, continent];
						else if (neededArmies[territory, continent] > 0)
							FEBEICOJNGGKIDKLMBOLHMBBMCIOCGIEDNBB.Add(territory);
					}
					// The comparer is pointed at this continent's needed counts and sort keys
					// before sorting, and this order decides which short territories get movement
					// budget first.
					OEGHFICEMPMOJOHMFJFBKKFMGFAJLIOPIHJM.INODIOKOCILFIDJJNJGKHMHDFFKPJGDGGECP(neededArmies, sortKeys, continent);
					FEBEICOJNGGKIDKLMBOLHMBBMCIOCGIEDNBB.Sort(OEGHFICEMPMOJOHMFJFBKKFMGFAJLIOPIHJM);
					int[] candidates = FEBEICOJNGGKIDKLMBOLHMBBMCIOCGIEDNBB.Array;
					int candidateCount = FEBEICOJNGGKIDKLMBOLHMBBMCIOCGIEDNBB.Count;
					for (int j = 0; j < candidateCount; j++)
					{
						int source = candidates[j];
						int target = moveTargets[source, continent];
						int armiesToMove = 0,
							movements = 0;
						// Once the budget is used up, later candidates keep armiesToMove at 0, so
						// they fall to the else branch and their present armies count as kept.
						if (usedMovements < FIDMEGEDOHJCIFLCGJNPDBKGMFFHMKAMGAHK)
						{
							var moveInfluence = HMHMIKNLNLFKDLGBBGNLEPJCOLAEDKCODPKK.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB[source, target];
							armiesToMove = neededArmies[source, continent];
							// Cost is distance times armies plus a one-off charge for the first
							// army. For example, distance 2, 3 armies and a charge of 1 cost 7
							// movements.
							movements = moveInfluence.Distance * armiesToMove + moveInfluence.ExtraMovements1stArmy;
							// If the full move overshoots the budget, the move is shrunk to what
							// the remaining budget allows. With a budget of 10, 6 used, distance 2
							// and charge 1: movements 4, armies (4-1)/2 = 1, cost recomputed to 3.
							if (usedMovements + movements > FIDMEGEDOHJCIFLCGJNPDBKGMFFHMKAMGAHK)
							{
								movements = FIDMEGEDOHJCIFLCGJNPDBKGMFFHMKAMGAHK - usedMovements;
								armiesToMove = (movements - moveInfluence.ExtraMovements1stArmy) / moveInfluence.Distance;
								if (armiesToMove > 0)
									movements = moveInfluence.Distance * armiesToMove + moveInfluence.ExtraMovements1stArmy;
							}
						}
						// The move counts only when it brings more armies than the source already
						// has for this continent; otherwise the armies already present are counted
						// as kept.
						if (armiesToMove > presentArmies[source, continent])
						{
							movedArmies += armiesToMove;
							usedMovements += movements;
						}
						else
							keptArmies += presentArmies[source, continent];
					}
					NLBBCLCLJEJPBILNFPCIIFIFLKGADIKCOBGF[player, continent] = ownArmies + keptArmies + movedArmies;
				}
			}
			return NLBBCLCLJEJPBILNFPCIIFIFLKGADIKCOBGF;
		}

		/// <summary>
		/// For each continent, picks the player with the highest value in the array from
		/// LCAHBCBDEDNJEEBCLHNAIDHMOHNDMGBMOKMB. The comparison is strict, so ties go to the lowest
		/// player index, and player 0 is returned when all are equal.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] ANIDEAACAIBMMAFDONGFPMMFFMNHMBCOOFCP()
		{
			int[,] strengths = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCAHBCBDEDNJEEBCLHNAIDHMOHNDMGBMOKMB();
			for (int continent = 0; continent < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; continent++)
			{
				int bestPlayer = 0,
					bestStrength = strengths[bestPlayer, continent];
				for (int player = 1; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
				{
					if (strengths[player, continent] > bestStrength)
					{
						bestPlayer = player;
						bestStrength = strengths[bestPlayer, continent];
					}
				}
				NADGPEPJPGFAPAPJPILFPJHOHHFDOHBMABPD[continent] = bestPlayer;
			}
			return NADGPEPJPGFAPAPJPILFPJHOHHFDOHBMABPD;
		}
		/// <summary>
		/// For each continent, folds ABEOOHNPEBFOLKIPNINMKEKLEEMKNAMMDDEB over every player's
		/// value, starting from 0 and feeding each result back as the second argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] OOHKEKGJDIANDOBCFOHPDPADLMEHJCMOEOFC()
		{
			int[,] strengths = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCAHBCBDEDNJEEBCLHNAIDHMOHNDMGBMOKMB();
			for (int continent = 0; continent < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; continent++)
			{
				AEFALGPGOKDINEDAKMFCMHFFGCAAILJKMIAE[continent] = 0;
				for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
				{
					AEFALGPGOKDINEDAKMFCMHFFGCAAILJKMIAE[continent] = ABEOOHNPEBFOLKIPNINMKEKLEEMKNAMMDDEB(
						strengths[player, continent], AEFALGPGOKDINEDAKMFCMHFFGCAAILJKMIAE[continent]);
				}
			}
			return AEFALGPGOKDINEDAKMFCMHFFGCAAILJKMIAE;
		}

		/// <summary>
		/// Plans attacks greedily per player. It lists every source-destination pair reachable from
		/// owned territories that have at least one spare army, then repeatedly takes the best pair
		/// under the comparer and captures it when the spare armies beat the defenders plus
		/// expected losses. Per player it records how many armies each capture needs, the target
		/// territory and the armies gathered there, and in KNOOCKDCGNOHCEOBCJAKHNEJNINOPBDDDDKL the
		/// number of captures.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] PALCJAOGGOMPNJDILJIDCICLKLPJAKGFEDDC()
		{
			Belmebex.Game.Influence.Attack.Influence[,] attackInfluences = IGIKNHOIBCHDBMGHOAGEEHHGFNEFINNEPOIO.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB;
			int[] territoryArmies = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
			BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int[,] armiesLost = KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.Terr_SourceDest_ArmiesLost;
			// The comparer receives the working arrays themselves. These are cleared and refilled
			// in place below and updated during the loop, so sorting always sees the current
			// defenders, spare armies and remaining pair counts.
			ELOKIFBNDLCDNMPLKPFOCKJJECIJDAPNJMOK.EBHOGPHLFIGDFIHBDMGKPICEAAAGBJNNIPNE(BDGHDHFNEIEHFMEDKCOEAICCGCPFCPINJPJB, CNNFHMKGIGPOAOIHLLDMNAOFPCCHPEMPINIA, IHMGAOOFNHDPOFJDABEEJNOKCHMPLCEMDOOL, armiesLost);
			for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
			{
                Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly territories = KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[player].Territories;
				int[] territoryArray = territories.Array;
				int territoryCount = territories.Count;
				int attackCount = 0;
				IMOKJMEJMPIOJLLCGNFDADLFHJAFLLIFOPBE.Clear();
				System.Array.Clear(IBMIMMMIOPBFIKPKEIBMEMLHPGNBCADFIOMC, 0, IBMIMMMIOPBFIKPKEIBMEMLHPGNBCADFIOMC.Length);
				System.Array.Clear(CNNFHMKGIGPOAOIHLLDMNAOFPCCHPEMPINIA, 0, CNNFHMKGIGPOAOIHLLDMNAOFPCCHPEMPINIA.Length);
				System.Array.Clear(IHMGAOOFNHDPOFJDABEEJNOKCHMPLCEMDOOL, 0, IHMGAOOFNHDPOFJDABEEJNOKCHMPLCEMDOOL.Length);
				// Working defender counts start as a copy of the real armies for every territory;
				// the fallback branch below lowers them without touching territoryArmies.
				for (int territory = 0; territory < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; territory++)
					BDGHDHFNEIEHFMEDKCOEAICCGCPFCPINJPJB[territory] = territoryArmies[territory];
				ELKFNAKHOMHFJIFFHCEMOKNLJBGAOIFIKJMD.Clear(false, true);
				for (int i = 0; i < territoryCount; i++)
				{
					int source = territoryArray[i];
					// One army must stay behind, so only territories with at least two armies
					// produce pairs.
					CNNFHMKGIGPOAOIHLLDMNAOFPCCHPEMPINIA[source] = territoryArmies[source] - 1;
					if (CNNFHMKGIGPOAOIHLLDMNAOFPCCHPEMPINIA[source] >= 1)
					{
						Belmebex.Game.Influence.Attack.Influence influence = attackInfluences[source, source];
						int[] nextArray = influence.Next.Array;
						int nextCount = influence.Next.Count;
						for (int j = 0; j < nextCount; j++)
						{
							int dest = nextArray[j];
							SourceDestCombi combi = SourceDestCombi.CreateOrGetFromCache();
							combi._source = source;
							combi._dest = dest;
							ELKFNAKHOMHFJIFFHCEMOKNLJBGAOIFIKJMD.Add(combi);
							IHMGAOOFNHDPOFJDABEEJNOKCHMPLCEMDOOL[source]++;
						}
					}
				}
				// Stops when no pairs remain or when the number of captured destinations reaches
				// IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL times ABEMIPOHDDLBLAOFAIDIBGLBHAHJALIKJGMJ.
				while (ELKFNAKHOMHFJIFFHCEMOKNLJBGAOIFIKJMD.Count > 0
					&& IMOKJMEJMPIOJLLCGNFDADLFHJAFLLIFOPBE.Count < IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL * ABEMIPOHDDLBLAOFAIDIBGLBHAHJALIKJGMJ)
				{
					// The list is sorted again every round because the previous round changed the
					// arrays the comparer reads; the best pair is taken from the end.
					ELKFNAKHOMHFJIFFHCEMOKNLJBGAOIFIKJMD.Sort(ELOKIFBNDLCDNMPLKPFOCKJJECIJDAPNJMOK);
					SourceDestCombi best = ELKFNAKHOMHFJIFFHCEMOKNLJBGAOIFIKJMD[ELKFNAKHOMHFJIFFHCEMOKNLJBGAOIFIKJMD.Count - 1];
					ELKFNAKHOMHFJIFFHCEMOKNLJBGAOIFIKJMD.RemoveAt(ELKFNAKHOMHFJIFFHCEMOKNLJBGAOIFIKJMD.Count - 1, false, false);
					// Counts down the pairs still pending for this source, so the fallback branch
					// can tell when this was the source's last option.
					IHMGAOOFNHDPOFJDABEEJNOKCHMPLCEMDOOL[best._source]--;
					// A destination is captured at most once; later pairs aiming at it are
					// discarded and their pooled object is returned.
					if (IMOKJMEJMPIOJLLCGNFDADLFHJAFLLIFOPBE.Contains(best._dest))
					{
						best.ReturnToCache();
						continue;
					}
					// A capture needs more spare armies than defenders plus expected losses. For
					// example, 5 spare against 3 defenders and 1 loss succeeds, and the source
					// keeps 5 - (3+1+1) = 0 spare.
					if (CNNFHMKGIGPOAOIHLLDMNAOFPCCHPEMPINIA[best._source] > BDGHDHFNEIEHFMEDKCOEAICCGCPFCPINJPJB[best._dest] + armiesLost[best._source, best._dest])
					{
						IBMIMMMIOPBFIKPKEIBMEMLHPGNBCADFIOMC[best._dest] += CNNFHMKGIGPOAOIHLLDMNAOFPCCHPEMPINIA[best._source];
						CNNFHMKGIGPOAOIHLLDMNAOFPCCHPEMPINIA[best._source] -= BDGHDHFNEIEHFMEDKCOEAICCGCPFCPINJPJB[best._dest] + 1 + armiesLost[best._source, best._dest];
						IMOKJMEJMPIOJLLCGNFDADLFHJAFLLIFOPBE.Add(best._dest);
						// The recorded requirement uses the real army count, not the working count
						// lowered by earlier fallback moves.
						MCICMFMNHNFJABEPOPMJEPAMAHFAEECPHIBA[player, attackCount] = territoryArmies[best._dest] + 1 + armiesLost[best._source, best._dest];
						MGNFIJJCIBJJAOEIOLMIAOKKAIBLIHOOKHJM[player, attackCount] = best._dest;
						MOMBHNJAJAGPALJHHIAGLJLJFMCECOBHGADN[player, attackCount] = IBMIMMMIOPBFIKPKEIBMEMLHPGNBCADFIOMC[best._dest];
						attackCount++;
					}
					else if(IHMGAOOFNHDPOFJDABEEJNOKCHMPLCEMDOOL[best._source] == 0)
					{
						//must move some armies to there to not "stagnate"
						int surplus = CNNFHMKGIGPOAOIHLLDMNAOFPCCHPEMPINIA[best._source] - armiesLost[best._source, best._dest];
						if (surplus > 0)
							BDGHDHFNEIEHFMEDKCOEAICCGCPFCPINJPJB[best._dest] -= surplus;
						if (BDGHDHFNEIEHFMEDKCOEAICCGCPFCPINJPJB[best._dest] == 0)
							BDGHDHFNEIEHFMEDKCOEAICCGCPFCPINJPJB[best._dest] = 1;
						IBMIMMMIOPBFIKPKEIBMEMLHPGNBCADFIOMC[best._dest] += CNNFHMKGIGPOAOIHLLDMNAOFPCCHPEMPINIA[best._source];
					}
					best.ReturnToCache();
				}
				// Only the first attackCount columns of the three tables are written for this
				// player in this run.
				KNOOCKDCGNOHCEOBCJAKHNEJNINOPBDDDDKL[player] = attackCount;
			}

			return KNOOCKDCGNOHCEOBCJAKHNEJNINOPBDDDDKL;
		}

		/// <summary>
		/// Returns the per-attack army requirements written by the attack planner, indexed [player,
		/// attack]; only columns below that player's attack count are from the latest run.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] NDHLIDOPNFPFDCGMPDGOKDCALGPCMOJPNALM()
		{
			BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.MFMKJEFPDNFIGEEFBALLKJBMKCDEHLGFJIGJ();
			return MCICMFMNHNFJABEPOPMJEPAMAHFAEECPHIBA;
		}
		/// <summary>
		/// Returns the armies gathered per planned attack, with the same indexing and the same
		/// validity limit as the requirement table.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] JDMDLCKKGONPADDHCGPFAAFGEAKGLLKNBBAM()
		{
			BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.MFMKJEFPDNFIGEEFBALLKJBMKCDEHLGFJIGJ();
			return MOMBHNJAJAGPALJHHIAGLJLJFMCECOBHGADN;
		}

		/// <summary>
		/// Returns the destination territory per planned attack, with the same indexing and the
		/// same validity limit.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] DGHKCMHNACDJJFGGCNOMKFCMEDLKACAOBONC()
		{
			BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.MFMKJEFPDNFIGEEFBALLKJBMKCDEHLGFJIGJ();
			return MGNFIJJCIBJJAOEIOLMIAOKKAIBLIHOOKHJM;
		}

		/// <summary>
		/// For each player, tries taking 0 up to the maximum number of extra cards. The cost of
		/// each extra card is added to a running total. The gain is the average estimate at the new
		/// card count minus the estimate at the current count, minus that total cost. The best
		/// count and its gain are stored. Example: costs 1 and 2 and estimate rises of 3 then 1
		/// give gains 2 and 1, so 1 extra is chosen.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] BBEKDEILKDOGCKBOGNOIMLJAFDFINCKNBJDK()
		{
			int[] cardCounts = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.CHBJFBHKAPGDOBELGDIIBMOBDJHBLMDDCOBN();
			int[] maxExtraCards = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.MFMKJEFPDNFIGEEFBALLKJBMKCDEHLGFJIGJ();
			int[,] cardCosts = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.FIBDCLAHAHCBDKLOPMKGDLFDKNALJCHDBNDO();
			for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
			{
				int cardCount = cardCounts[player],
					maxExtra = maxExtraCards[player];
				float gain = 0f;
				int cost = 0,
					bestExtra = 0;
				float bestGain = 0f;
				for (int extra = 0; extra <= maxExtra; extra++)
				{
					if (extra > 0)
						cost += cardCosts[player, extra - 1];
					gain = 0f;
					if (extra > 0)
					{
						gain =
							JIKOFNJLHFKJIEGAJBFEPFHBDFKJMEFCILOO.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Card,
							cardCount + extra) -
							JIKOFNJLHFKJIEGAJBFEPFHBDFKJMEFCILOO.EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType.Card, cardCount);
						gain -= cost;
					}
					// bestGain starts at 0 and must be beaten by more than float.Epsilon, so when
					// no gain is positive, 0 extra cards and a gain of 0 are stored.
					if (gain > bestGain + float.Epsilon)
					{
						bestExtra = extra;
						bestGain = gain;
					}
				}
				IJKFGLKJNEFPMNJAGOKGELFEOBAMLLEIFEFB[player] = bestExtra;
				KKOPDAEAOPKOMDJMJIDNGFLPJBEJFBFHEAAC[player] = bestGain;
			}
			return IJKFGLKJNEFPMNJAGOKGELFEOBAMLLEIFEFB;
		}

        /// <summary>
        /// Returns the best gains that the card-count search stored in
        /// KKOPDAEAOPKOMDJMJIDNGFLPJBEJFBFHEAAC.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override float[] AEBGIJAHPOKNKCIPKAOJGJHGMKCCJONALMMD()
        {
            BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.NICHKBGOINACBEGFMIEKNEFLAMOLIPNAACJI();
            return KKOPDAEAOPKOMDJMJIDNGFLPJBEJFBFHEAAC;
        }

		/// <summary>
		/// Copies each player's current card count into the reused output array.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] CMONEMFDMJAMDHJEJFCEEEDFFNGMOIEAHNGC()
		{
			for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
				LMEAGKCNADDCGJJDGMCJDCAMPLKHMABHCFLJ[player] =
					KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[player].Cards.CardsCount;
			return LMEAGKCNADDCGJJDGMCJDCAMPLKHMABHCFLJ;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] OLIGKBJJGGOPNFAAJCKBKFOPDHPOPKANLIPA()
		{
			BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.EAEGMFAOPMOKCGCLCGPBAGOABEOIPEJACBHF();
			return HBCEHAOEIKKJFMHMGBNPAPBJEPODFLHDOPKF;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] ANJENIHKBCNGGEKGAKNJMINKKIIEIFCJEMDO()
		{
			BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HNHHGLLHCDEEAMABGDHIBFNDLEBBFBEANFLL();
			return PLODKBDLAFIIOHOHDDONHNIPHGJBFMDGBLGL;
		}

		/// <summary>
		/// Stores, per player, the reinforcement armies from CalcArmiesToAddReinforce, called with
		/// true as its second argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] FNAMIGOGFBAAKALHPKOCNBEJEOCJFNCAPLGK()
		{
			for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
				PGPIJEOEGDMHIDDDMIIHNNDEMNOFEFNGEFFE[player] = KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.CalcArmiesToAddReinforce(player, true);
			return PGPIJEOEGDMHIDDDMIIHNNDEMNOFEFNGEFFE;
		}
		/// <summary>
		/// Stores, per player, the continent armies from CalcArmiesToAddContinents, called with
		/// true as its second argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] HGOLDDFCPPAMOOLHCKAEBCBDCCDCOFPNMIKO()
		{
			for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
				MNLKFBEFEDFFHHLCNNGNDCIOHAKBCLODEHMO[player] = KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.CalcArmiesToAddContinents(player, true);
			return MNLKFBEFEDFFHHLCNNGNDCIOHAKBCLODEHMO;
		}

        /// <summary>
        /// Per player, adds the average card estimate at the player's current card count to the
        /// base value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override float[] DEGEHGINKPAAGNILOIFEMKAIBMCFJNMJLIHF()
		{
			int[] baseValues =
				BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.IHAGGDBDAHMBIBEMMKFAGIBCFFFNEJNEHDBI();
			int[] cardCounts =
				BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.CHBJFBHKAPGDOBELGDIIBMOBDJHBLMDDCOBN();
			for (int player = 0;
				player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
				EDKODBDMAOIHDDHLNJLGCDNGFMDNILGNDHBF[player] =
					baseValues[player] +
					JIKOFNJLHFKJIEGAJBFEPFHBDFKJMEFCILOO.EstimateAvgResourceCount(ResourceType.Card, cardCounts[player]);
			return EDKODBDMAOIHDDHLNJLGCDNGFMDNILGNDHBF;
		}
        /// <summary>
        /// Per player, the extra card count is capped at IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL, and
        /// any positive base value forces it to that cap. With a cap of 3: 5 extra and base 0 give
        /// 3; 1 extra and base 2 also give 3. The average estimate at current plus extra cards is
        /// added to the base.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override float[] OBGMIFLLEMCMFHCJBCLILIMBKFFKGFAKKNBE()
        {
            int[] extraCards =
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.MFMKJEFPDNFIGEEFBALLKJBMKCDEHLGFJIGJ();
			int[] baseValues =
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.IHAGGDBDAHMBIBEMMKFAGIBCFFFNEJNEHDBI();
			int[] cardCounts =
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.CHBJFBHKAPGDOBELGDIIBMOBDJHBLMDDCOBN();
			for (int player = 0;
				player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
			{
				int extra = extraCards[player] > IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL ?
						IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL : extraCards[player];
				if (baseValues[player] > 0)
					extra = IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL;
				int totalCards = cardCounts[player] + extra;
				NPAAGGHDAONNCNEMAHFNCIHNCPIJJLIEFBNF[player] =
					baseValues[player] +
					JIKOFNJLHFKJIEGAJBFEPFHBDFKJMEFCILOO.EstimateAvgResourceCount(ResourceType.Card, totalCards);
			}
			return NPAAGGHDAONNCNEMAHFNCIHNCPIJJLIEFBNF;
		}
        /// <summary>
        /// Same card count as the average variant above, but it adds the maximum estimate instead
        /// of the average.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override float[] IILBEPEPBNMFJJMFNDEJAANDIGDBDDLJCOAI()
        {
            int[] extraCards =
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.MFMKJEFPDNFIGEEFBALLKJBMKCDEHLGFJIGJ();
            int[] baseValues =
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.IHAGGDBDAHMBIBEMMKFAGIBCFFFNEJNEHDBI();
            int[] cardCounts =
                BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.CHBJFBHKAPGDOBELGDIIBMOBDJHBLMDDCOBN();
            for (int player = 0;
                player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
            {
                int extra = extraCards[player] > IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL ?
                        IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL : extraCards[player];
                if (baseValues[player] > 0)
                    extra = IBJIHIKOOKDFBIHPIIBGGJFEFCDPDBIADJAL;
                int totalCards = cardCounts[player] + extra;
                JBGBGMOIFGHOOBICOFGGFACBIPIEANGOHPJC[player] =
                    baseValues[player] +
                    JIKOFNJLHFKJIEGAJBFEPFHBDFKJMEFCILOO.EstimateMaxResourceCount(ResourceType.Card, totalCards);
            }
            return JBGBGMOIFGHOOBICOFGGFACBIPIEANGOHPJC;
        }
		/// <summary>
		/// Uses the game's card maximum for every player instead of their own count, then adds the
		/// average estimate to each base value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[] HJFDFOFLJAHOJGOCPAFFNENKHCPEEGJKPHBJ()
		{
			int[] baseValues =
				BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.IHAGGDBDAHMBIBEMMKFAGIBCFFFNEJNEHDBI();
			int maxCards = BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.CardsMax;
			for (int player = 0;
				player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
				POMHMINGCKGJOJGNCBCHPFCDPAGMKJNNMGAB[player] =
					baseValues[player] +
					JIKOFNJLHFKJIEGAJBFEPFHBDFKJMEFCILOO.EstimateAvgResourceCount(ResourceType.Card, maxCards);
			return POMHMINGCKGJOJGNCBCHPFCDPAGMKJNNMGAB;
		}
		/// <summary>
		/// Per player, the sum of the two arrays element by element.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] LPBMCOPBGHLFKDKLOMHBLGJLMALHOHAEANPG()
		{
			int[] baseValues =
				BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.IHAGGDBDAHMBIBEMMKFAGIBCFFFNEJNEHDBI();
			int[] additions =
				BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.BIBNIMIIENEOFJEGNGIGOIFIIGGPDLBDOKNM();

			for (int player = 0;
				player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
				OCFNLDCMMFPHAAAGJBNFOKFJNOHPAIKOKFFK[player] = baseValues[player] + additions[player];

			return OCFNLDCMMFPHAAAGJBNFOKFJNOHPAIKOKFFK;
		}

        /// <summary>
        /// Sums, per owner, how many more armies its territories can still hold. The cap is the
        /// normal per-territory maximum, or the placement maximum while armies are being placed.
        /// Territories whose owner is int.MinValue are skipped, and full or overfull ones add
        /// nothing; a cap of 10 with 7 armies adds 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override int[] AMGBEAHKAOLDEIHEIPAEKIIIPIIAHPACOALB()
        {
			int[] territoryArmies =
				BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
            int[] territoryOwners =
				BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();

			int maxArmies =
                BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.ArmiesMaxPerTerritory;

            if (KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.GameStatus == GameStatusType.PlacingArmies)
                maxArmies =
                    BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.PlacingArmiesMaxPerTerritory;
			
			for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
				MLPLJDCBNOEGPJINBGNMFEHOOMMDLOGFBLGM[player] = 0;
			for (int territory = 0; territory < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; territory++)
				if(territoryOwners[territory] != int.MinValue)
				{
					int room = maxArmies - territoryArmies[territory];
					if (room > 0)
						MLPLJDCBNOEGPJINBGNMFEHOOMMDLOGFBLGM[territoryOwners[territory]] += room;
				}
			return MLPLJDCBNOEGPJINBGNMFEHOOMMDLOGFBLGM;
        }
    }
}

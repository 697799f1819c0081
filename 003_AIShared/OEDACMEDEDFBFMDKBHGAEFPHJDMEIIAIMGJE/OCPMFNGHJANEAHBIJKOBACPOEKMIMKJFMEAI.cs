/*
 * Builds count and cost tables for the game AI from per-territory arrays that come from
 * BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK. In those arrays, x maps each territory to a row index,
 * with int.MinValue meaning no row, and z maps each territory to a column group.
 * OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[group].Territories lists the territories of each group.
 * Each method resets a preallocated field array, fills it and returns that same array, so the next
 * call overwrites it and a caller that keeps a result must copy it. Some methods also fill a
 * second field, which a paired getter later returns exactly as it was last written.
 */
using System;

namespace OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE {
	using System;
	using System.Runtime.CompilerServices;

	internal partial class OCPMFNGHJANEAHBIJKOBACPOEKMIMKJFMEAI : JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP {
		/// <summary>
		/// Sums, per row and group, the armies still missing up to the cap, using y as the current
		/// count. The cap is PlacingArmiesMaxPerTerritory during ReinforcementPhase and
		/// ArmiesMaxPerTerritory otherwise. For example, with a cap of 10, a territory holding 7
		/// adds 3, and one holding 12 adds 0 because the clamp keeps negatives out of the sum.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] CEHGJOMLDLLCDMHGJMGOPFOBNLPPKOKNBAIG() {
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int[] y = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
			int[] z = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			int max = KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.GameStatus == Belmebex.Game.GameStatusType.ReinforcementPhase ? (int)KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.GameStateConstant.RuleProfile.PlacingArmiesMaxPerTerritory : (int)KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.GameStateConstant.RuleProfile.ArmiesMaxPerTerritory;
			// The cell update below uses +=, so the whole array must be zeroed first. Without
			// this, totals would build up across calls.
			Array.Clear(LKCEJPBCAKONNDMECNCCEPLKAAACAHEEENJL, 0, LKCEJPBCAKONNDMECNCCEPLKAAACAHEEENJL.Length);
			for (int i = 0; i < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; i++)
			{
				// Territories with no row index are skipped, because int.MinValue would be an
				// out-of-range index.
				if (x[i] == int.MinValue) continue;
				int addition = max - y[i];
				if (addition < 0) addition = 0;
				LKCEJPBCAKONNDMECNCCEPLKAAACAHEEENJL[x[i], z[i]] += addition;
			}
			return LKCEJPBCAKONNDMECNCCEPLKAAACAHEEENJL;
		}
		/// <summary>
		/// For each group, counts the territories held by every row except their own, so a
		/// territory mapped to row 1 with three rows adds to rows 0 and 2.
		/// FIIBKMJGPMBGPKOFJMAMEJGGIEMKAILOFPDC gets the matching sums of the IJGD values but is
		/// not returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] KILCHEFOKDPCMDJAKONFOAGPKBKILJMDNDNE() {
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int[] y = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.IJGDJGEAAJNNAOHNNHGJNFFOLPOGNCHKAPGJ();
			for (int j = 0; j < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; j++)
			{
				for (int i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; i++)
				{
					// The column is zeroed per group, just before that group is counted, so after
					// the outer loop every cell has been reset.
					FAOMKIAEJBLGBMFICKPKMGDFHCNPHFFAGNOK[i, j] = 0;
					FIIBKMJGPMBGPKOFJMAMEJGGIEMKAILOFPDC[i, j] = 0;
				}
				Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly myTerritoriesList = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[j].Territories;
				int[] myTerritoriesArray = myTerritoriesList.Array;
				int count = myTerritoriesList.Count;
				for (int i = 0; i < count; i++)
				{
					int territory = myTerritoriesArray[i];
					int index = x[territory];
					if (index != int.MinValue)
					{
						for (int iPlayer = 0; iPlayer < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; iPlayer++)
						{
							// A territory never counts against the row that holds it.
							if (iPlayer == index) continue;
							FAOMKIAEJBLGBMFICKPKMGDFHCNPHFFAGNOK[iPlayer, j]++;
							FIIBKMJGPMBGPKOFJMAMEJGGIEMKAILOFPDC[iPlayer, j] += y[territory];
						}
					}
				}
			}
			return FAOMKIAEJBLGBMFICKPKMGDFHCNPHFFAGNOK;
		}
		/// <summary>
		/// Counts, per row and group, the listed territories mapped to that row.
		/// PLODKBDLAFIIOHOHDDONHNIPHGJBFMDGBLGL also gets each row's total across all groups, so
		/// only territories that appear in some group list are counted.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] JLCJCODNNKHBPGEJMEHMOPNAPHHLFAFIKKMA() {
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			Array.Clear(PLODKBDLAFIIOHOHDDONHNIPHGJBFMDGBLGL, 0, PLODKBDLAFIIOHOHDDONHNIPHGJBFMDGBLGL.Length);
			for (int iPlayer = 0; iPlayer < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; iPlayer++)
			{
				int i;
				for (i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; i++)
				{
					LJJFCPGOFANEBCNKDJJPIOKOGBMEGKOEKDLA[i, iPlayer] = 0;
				}
				Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly myTerritoriesList = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[iPlayer].Territories;
				int[] myTerritoriesArray = myTerritoriesList.Array;
				int count = myTerritoriesList.Count;
				for (i = 0; i < count; i++)
				{
					int territory = myTerritoriesArray[i];
					int index = x[territory];
					if (index != int.MinValue)
					{
						LJJFCPGOFANEBCNKDJJPIOKOGBMEGKOEKDLA[index, iPlayer]++;
						PLODKBDLAFIIOHOHDDONHNIPHGJBFMDGBLGL[index]++;
					}
				}
			}
			return LJJFCPGOFANEBCNKDJJPIOKOGBMEGKOEKDLA;
		}
		/// <summary>
		/// For each group, counts the territories that have no row (x is int.MinValue). The sum of
		/// their IJGD values goes into MKPLLIAAKJKFBEGANLENDLJLGKCCHHOCLDGI, and only the count
		/// array is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[] AJLNDIFFCPFCEHOLBBFJFIPBEHDJNMAGEFKL() {
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int[] y = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.IJGDJGEAAJNNAOHNNHGJNFFOLPOGNCHKAPGJ();
			for (int j = 0; j < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; j++)
			{
				JDIAHMAFAIJEGOJGEJHNJPIMIPLDICCHDGOK[j] = 0;
				MKPLLIAAKJKFBEGANLENDLJLGKCCHHOCLDGI[j] = 0;
				Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly myTerritoriesList = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[j].Territories;
				int[] myTerritoriesArray = myTerritoriesList.Array;
				int count = myTerritoriesList.Count;
				for (int i = 0; i < count; i++)
				{
					int territory = myTerritoriesArray[i];
					if (x[territory] == int.MinValue)
					{
						JDIAHMAFAIJEGOJGEJHNJPIMIPLDICCHDGOK[j]++;
						MKPLLIAAKJKFBEGANLENDLJLGKCCHHOCLDGI[j] += y[territory];
					}
				}
			}
			return JDIAHMAFAIJEGOJGEJHNJPIMIPLDICCHDGOK;
		}
		/// <summary>
		/// For each row and group, counts the mapped territories where at least one row of a has a
		/// value in that territory's column that exceeds y. The territory's own row is included in
		/// this check.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] GFGHJJALPHJEAEANMJIICGGPNGJFAJGCABJD() {
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int[] y = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
			int[] z = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			int[,] a = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.DGBNMELLBLCJOEJBEECGKFPFDCMILIGJOHDF();
			for (int i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; i++)
			{
				for (int j = 0; j < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; j++)
				{
					PCEFDEBINMEJJLALKBOOLOOKBDAGHFDFHAKC[i, j] = 0;
				}
			}
			for (int i = 0; i < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; i++)
			{
				if (x[i] == int.MinValue) continue;
				bool isCapital = false;
				for (int j = 0; j < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; j++)
				{
					// The check stops at the first row that exceeds y, since one is enough to set
					// the flag.
					if (a[j, i] > y[i])
					{
						isCapital = true;
						break;
					}
				}
				if (isCapital) PCEFDEBINMEJJLALKBOOLOOKBDAGHFDFHAKC[x[i], z[i]]++;
			}
			return PCEFDEBINMEJJLALKBOOLOOKBDAGHFDFHAKC;
		}
		/// <summary>
		/// This is the complement of the method above, over the same a and y. A territory is
		/// counted only when no row of a exceeds y in its column, so a territory whose a values are
		/// all equal to y still counts.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] BCJCGBFFEFDAJLKMIGJBAPEBGIADPDKDNCBD() {
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int[] y = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
			int[] z = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			int[,] a = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.DGBNMELLBLCJOEJBEECGKFPFDCMILIGJOHDF();
			for (int i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; i++)
			{
				for (int j = 0; j < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; j++)
				{
					FDMPIGMAIPGPIDMODBOEOFFMBFJDEEDALHKG[i, j] = 0;
				}
			}
			for (int i = 0; i < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; i++)
			{
				if (x[i] == int.MinValue) continue;
				bool isCapital = true;
				for (int j = 0; j < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; j++)
				{
					if (a[j, i] > y[i])
					{
						isCapital = false;
						break;
					}
				}
				if (isCapital) FDMPIGMAIPGPIDMODBOEOFFMBFJDEEDALHKG[x[i], z[i]]++;
			}
			return FDMPIGMAIPGPIDMODBOEOFFMBFJDEEDALHKG;
		}
		/// <summary>
		/// Same test as the DGBN-based count above, but a comes from
		/// KOCFBGNAMBFCIGEIEKFNIMIALNBPIDAEOAKK. Its result goes into a separate field array, so
		/// the two results can be kept at once.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] IFBDLFJNNPOBLOGJJOMDBIBMHPNKCMKMPNJK() {
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int[] y = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
			int[] z = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			int[,] a = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.KOCFBGNAMBFCIGEIEKFNIMIALNBPIDAEOAKK();
			for (int i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; i++)
			{
				for (int j = 0; j < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; j++)
				{
					AFBFPIDKBFCAMPCFHDANLCGPEMEGDODCAJCH[i, j] = 0;
				}
			}
			for (int i = 0; i < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; i++)
			{
				if (x[i] == int.MinValue) continue;
				bool isCapital = false;
				for (int j = 0; j < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; j++)
				{
					if (a[j, i] > y[i])
					{
						isCapital = true;
						break;
					}
				}
				if (isCapital) AFBFPIDKBFCAMPCFHDANLCGPEMEGDODCAJCH[x[i], z[i]]++;
			}
			return AFBFPIDKBFCAMPCFHDANLCGPEMEGDODCAJCH;
		}
		/// <summary>
		/// Counts, per row and group, the mapped territories whose KLBG entry is exactly 1. Here y
		/// holds the group mapping from HKIL.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] ECHDMOBMGLNLEKGOCNJJFGMLFIEFBCHDKIBE() {
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int[] y = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			int[] z = KLBGAKOOBIEKPBIOIGDEDNAGFOMHCKKJMDKG();
			Array.Clear(IFCMJBEDNHGAOIACNFPAKOEALCKKMLJBFOBP, 0, IFCMJBEDNHGAOIACNFPAKOEALCKKMLJBFOBP.Length);
			for (int i = 0; i < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; i++)
			{
				if (x[i] == int.MinValue) continue;
				if (z[i] == 1)
					IFCMJBEDNHGAOIACNFPAKOEALCKKMLJBFOBP[x[i], y[i]]++;
			}
			return IFCMJBEDNHGAOIACNFPAKOEALCKKMLJBFOBP;
		}
		/// <summary>
		/// For each group j and row i, stores the share of the group's territories mapped to row i.
		/// For example, 3 of 4 gives 0.75. Territories with no row match no i, so a column can sum
		/// to less than 1. An empty group yields NaN (0f/0f).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override float[,] BHDIIKNPLLLGAGHBHHJANNJICEDEGAOCNKHB() {
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			for (int j = 0; j < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; j++)
			{
				Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly myTerritoriesList = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[j].Territories;
				int[] myTerritoriesArray = myTerritoriesList.Array;
				int count = myTerritoriesList.Count;
				for (int i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; i++)
				{
					int p = 0;
					for (int k = 0; k < count; k++)
					{
						int territory = myTerritoriesArray[k];
						if (x[territory] == i) p++;
					}
					DIMFAJELCLHCIPBCGLGJHNKICMAONDLFGEEP[i, j] = (float)p / (float)count;
				}
			}
			return DIMFAJELCLHCIPBCGLGJHNKICMAONDLFGEEP;
		}
		/// <summary>
		/// Adds up CountCardsReceived from every move on the current state's MoveStack into
		/// [move.Player, group of the move's territory]. The move's territory is taken from
		/// ParametersOriginal[1].
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] JEAJDFJPNAHGCIKGCNFCIMKFBAEKAGFHMMHN() {
			int[] z = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			int i, j;
			for (i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; i++)
			{
				for (j = 0; j < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; j++) FBPINEOIFBHLIHKDIAOKLHGDPOHJAMECEOLP[i, j] = 0;
			}
			// This is a direct cast, so the state must be a GameStateVolatileAI or it throws
			// InvalidCastException. move.Player is then used as a row index and must be below the
			// row count.
			Belmebex.Game.GameStateVolatileAI state = (Belmebex.Game.GameStateVolatileAI)KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO;
			for (int count = state.MoveStack.Count, k = 0; k < count; k++)
			{
				Belmebex.Game.MoveAI move = (Belmebex.Game.MoveAI)state.MoveStack[k];
				if (move.CountCardsReceived != 0)
				{
					int territory = move.ParametersOriginal[1];
					FBPINEOIFBHLIHKDIAOKLHGDPOHJAMECEOLP[move.Player, z[territory]] += move.CountCardsReceived;
				}
			}
			return FBPINEOIFBHLIHKDIAOKLHGDPOHJAMECEOLP;
		}
		/// <summary>
		/// For each pair of row and group, greedily matches source territories of that row to
		/// unowned target territories in the group, then records the total cost.
		/// FBGNFKEAKDFHCKEIMHDDFGCJNIJFPIKMGEAM gets y2 of the group minus the number of targets
		/// taken.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] FNGIOFFIOJGPJMFMKJKDKJPDJGNBKAGKBJMA() {
			int[] y = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			int[] z = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HKILEGHNIEMAKLDKJNPMFHLINAKOIDFGABBG();
			int[] y2 = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PDGMICBCPECGFGECPLLCPIJEGKFOOCKEEADK();
			int[,] a = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PIEOPOHBFAAJDHOJPFEAMFJCKFHIEPIDAPCF();
			int numAttacksAllow = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HIAMJFIDKBNIBPHJAAJFPCMFHEDAFDCFLFNE();
			for (int j = 0; j < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; j++)
			{
				for (int i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; i++)
				{
					// Every list, cost and remainder cell is reset first. Because of this, the
					// early return below hands back an all-zero table and a zero remainder table.
					JEGEOBIFHAKKDKMEPPCICOCCPKCMPIAKNCLJ[i, j].Clear(false, true);
					ABMHJOCAGKEHBLIPHCDNHFAHIOFDHLLPCINI[i, j] = 0;
					FBGNFKEAKDFHCKEIMHDDFGCJNIJFPIKMGEAM[i, j] = 0;
				}
			}
			if (numAttacksAllow == 0) return ABMHJOCAGKEHBLIPHCDNHFAHIOFDHLLPCINI;
			for (int i = 0; i < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; i++)
			{
				// A source needs at least 2 in y. Its budget below is y - 1, so one is always left
				// behind.
				if (y[i] >= 2)
				{
					for (int j = 0; j < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; j++)
					{
						// Only targets with no row qualify, and a nonzero entry in a is required
						// to pair a source with a target. Each pair is stored under the source's
						// row and the target's group.
						if (x[j] != int.MinValue) continue;
						if (a[i, j] != 0)
						{
							Belmebex.GlobalUtil.SourceDestCombi combi = Belmebex.GlobalUtil.SourceDestCombi.CreateOrGetFromCache();
							combi._source = i;
							combi._dest = j;
							JEGEOBIFHAKKDKMEPPCICOCCPKCMPIAKNCLJ[x[i], z[j]].Add(combi);
						}
					}
				}
			}
			// The comparer's matrix is set before any Sort, so the ordering uses the current
			// influences.
			FLEHPHJMIIDDCAFMPDKJGFFIPPKHJBMEEFNJ.AELEKGFAOIOABGFMKOGDNAKDNDAMFKPPJIGJ = HMHMIKNLNLFKDLGBBGNLEPJCOLAEDKCODPKK.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB;
			for (int iEnemy = 0; iEnemy < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; iEnemy++)
			{
				for (int iPlayer = 0; iPlayer < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; iPlayer++)
				{
					//prepare loop
					int cost = 0;
					int territoryOwnerArmies = y2[iPlayer];
					Belmebex.GlobalUtil.SourceDestCombiList combis = JEGEOBIFHAKKDKMEPPCICOCCPKCMPIAKNCLJ[iEnemy, iPlayer];
					int combisCount = combis.Count;
					//prepare sourceArmiesAllowed
					for (int k = 0; k < combisCount; k++)
					{
						Belmebex.GlobalUtil.SourceDestCombi currCombi = combis[k];
						// Only the sources and targets in this list have their scratch entries
						// reset. This keeps the shared arrays correct without clearing them in
						// full for each pair.
						IMIPNFNKBBPNJMPKMMOEHJCNPEJMOAPGBFIK[currCombi._source] = y[currCombi._source] - 1;
						DNIJMPEADOPCFJFBHJGIINPHIHNGHOHJMKBM[currCombi._dest] = false;
					}
					// Sort order decides which pair wins when two pairs compete for the same
					// source budget or target.
					combis.Sort(FLEHPHJMIIDDCAFMPDKJGFFIPPKHJBMEEFNJ);
					//start loop
					for (int k = 0; k < combisCount; k++)
					{
						Belmebex.GlobalUtil.SourceDestCombi currCombi = combis[k];
						// Each target is taken at most once per row and group.
						if (DNIJMPEADOPCFJFBHJGIINPHIHNGHOHJMKBM[currCombi._dest]) continue;
						Belmebex.Game.Influence.Move.Influence influence = HMHMIKNLNLFKDLGBBGNLEPJCOLAEDKCODPKK.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB[currCombi._source, currCombi._dest];
						// A pair costs ExtraArmies1stArmy + 1 armies from the source budget. For
						// example, with y of 5 the budget is 4. A pair needing 2 leaves 2, and a
						// later pair needing 3 is then skipped.
						if (influence.ExtraArmies1stArmy + 1 > IMIPNFNKBBPNJMPKMMOEHJCNPEJMOAPGBFIK[currCombi._source]) continue;
						cost += influence.Distance + influence.ExtraMovements1stArmy;
						DNIJMPEADOPCFJFBHJGIINPHIHNGHOHJMKBM[currCombi._dest] = true;
						IMIPNFNKBBPNJMPKMMOEHJCNPEJMOAPGBFIK[currCombi._source] -= influence.ExtraArmies1stArmy + 1;
						territoryOwnerArmies--;
					}
					ABMHJOCAGKEHBLIPHCDNHFAHIOFDHLLPCINI[iEnemy, iPlayer] = cost;
					FBGNFKEAKDFHCKEIMHDDFGCJNIJFPIKMGEAM[iEnemy, iPlayer] = territoryOwnerArmies;
				}
			}
			return ABMHJOCAGKEHBLIPHCDNHFAHIOFDHLLPCINI;
		}
		/// <summary>
		/// Returns the remainder table that the greedy matching method fills, after first calling
		/// KCAHKIDGPBJFBGEJLGODNFDNHCKOMIOLJFHE. In this class, only that matching method writes
		/// the field.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] FHPBINCFIMHKCEOANKDFAEBNPPGOHAINEHFP() {
			BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.KCAHKIDGPBJFBGEJLGODNFDNHCKOMIOLJFHE();
			//** return preallocated array (better performance)
			return FBGNFKEAKDFHCKEIMHDDFGCJNIJFPIKMGEAM;
		}
		/// <summary>
		/// For each territory that has a row, passes every neighbour listed in influences[t,
		/// t].Next to PMAAGNANGFMLPMONANPIHIAOBEJLNJPPCCJM, capped at ArmiesMovementMax. The helper
		/// writes into two cleared tables, and the second table is returned by the paired getter
		/// below.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] MIMBOFAFDMLDGNKOFOOHKHCELJKNEEMGEJPN() {
			int[] z = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			Belmebex.Game.Influence.Move.Influence[,] influences = HMHMIKNLNLFKDLGBBGNLEPJCOLAEDKCODPKK.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB;
			int max = BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.ArmiesMovementMax;
			// Both output tables are cleared because the helper only writes into them and never
			// resets them.
			Array.Clear(LCGGCDMFNACLOEIHPHLKCKEDNPOMGDEGPALD, 0, LCGGCDMFNACLOEIHPHLKCKEDNPOMGDEGPALD.Length);
			Array.Clear(PPIJGGLKFFLDNGMIKLJPPCAAFCECKLHIOJFK, 0, PPIJGGLKFFLDNGMIKLJPPCAAFCECKLHIOJFK.Length);
			for (int iEnemySource = 0; iEnemySource < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; iEnemySource++)
			{
				if (x[iEnemySource] == int.MinValue) continue;
				Belmebex.Game.Influence.Move.Influence influence = influences[iEnemySource, iEnemySource];
				for (int j = influence.Next.Count, i = 0; i < j; i++) PMAAGNANGFMLPMONANPIHIAOBEJLNJPPCCJM(iEnemySource, influence.Next[i], max, z, LCGGCDMFNACLOEIHPHLKCKEDNPOMGDEGPALD, PPIJGGLKFFLDNGMIKLJPPCAAFCECKLHIOJFK);
			}
			return LCGGCDMFNACLOEIHPHLKCKEDNPOMGDEGPALD;
		}
		/// <summary>
		/// Returns the second table filled by the ArmiesMovementMax scan, after first calling
		/// PIEOPOHBFAAJDHOJPFEAMFJCKFHIEPIDAPCF.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] NPJGCPPKBOBAGBLJIIKNGLJECMFDOOGFBIDG() {
			BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PIEOPOHBFAAJDHOJPFEAMFJCKFHIEPIDAPCF();
			//** return preallocated array (better performance)
			return PPIJGGLKFFLDNGMIKLJPPCAAFCECKLHIOJFK;
		}
		/// <summary>
		/// Works like the ArmiesMovementMax scan, but only from territories whose row equals
		/// PlayerTurn.Player. The limit is ArmiesToMove, capped at ArmiesMovementMax, so 12 to move
		/// with a cap of 8 gives 8.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] IOLDFAGJNIBMLOAENGHNHEOKCIKGNPFEEMBM() {
			int[] z = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
			int[] x = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
			Belmebex.Game.Influence.Move.Influence[,] influences = HMHMIKNLNLFKDLGBBGNLEPJCOLAEDKCODPKK.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB;
			int toMove = KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.PlayerTurn.Player;
			int max = KHKFGIPFBGBDEICDNLJAMOHNBJPFDBNBDFEO.PlayerTurn.ArmiesToMove;
			if (max > BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.ArmiesMovementMax) max = BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.ArmiesMovementMax;
			Array.Clear(ADJIPBDGODNGNPMEFLCOJEFPFKGCGDIHLHMB, 0, ADJIPBDGODNGNPMEFLCOJEFPFKGCGDIHLHMB.Length);
			Array.Clear(ENHLCJBJIINPACBLIKLJIDGHAIMCAINAIJOC, 0, ENHLCJBJIINPACBLIKLJIDGHAIMCAINAIJOC.Length);
			for (int i = 0; i < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; i++)
			{
				// Territories with no row hold int.MinValue, so they never match the player index
				// and are skipped by this check.
				if (x[i] != toMove) continue;
				Belmebex.Game.Influence.Move.Influence influence = influences[i, i];
				for (int j = influence.Next.Count, l = 0; l < j; l++) PMAAGNANGFMLPMONANPIHIAOBEJLNJPPCCJM(i, influence.Next[l], max, z, ADJIPBDGODNGNPMEFLCOJEFPFKGCGDIHLHMB, ENHLCJBJIINPACBLIKLJIDGHAIMCAINAIJOC);
			}
			return ADJIPBDGODNGNPMEFLCOJEFPFKGCGDIHLHMB;
		}
		/// <summary>
		/// Returns the second table written by the PlayerTurn scan, after first calling
		/// MLCELDMIGINJCJBMAPIFHPKFENECPOBEMICN.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal override int[,] NCGNPPCIHPEGPIIDHMEBICNNPLEGNCAJNHNL() {
			BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.MLCELDMIGINJCJBMAPIFHPKFENECPOBEMICN();
			//** return preallocated array (better performance)
			return ENHLCJBJIINPACBLIKLJIDGHAIMCAINAIJOC;
		}
	}
}

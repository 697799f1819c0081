/*
 * Derives per-player, per-bonus and per-player-pair tables from arrays that
 * BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK returns. Three methods subtract several [player, bonus]
 * arrays from one base array. One method sums three per-territory player matrices, adds up how far
 * each sum goes past a territory limit, and totals this per bonus. Another method totals negative
 * territory balances per bonus. The last large method fills two player-by-player matrices and a
 * per-player count. Results go into inherited fields that are reused on every call, so callers
 * receive the same array instances each time. Some getters only return a field that a sibling
 * method fills.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using AI_Shared;
using Belmebex.GlobalUtil;

namespace OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE;

internal partial class OCPMFNGHJANEAHBIJKOBACPOEKMIMKJFMEAI : JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[,] CCELENBNGAIDHEBFBFCKAEJLHACLOGOMFEFF()
    {
        // The result is available minus the sum of the three reserved arrays, with no clamping.
        // For example, 10 - (2 + 3 + 1) gives 4, and a result can be negative.
        int[,] available = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.AKAAKMIJDHEOAMHBLICEGGBOBPKLPBLGHHNI();
        int[,] reservedA = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LPIEABCJGEIJDIGIMDDJDHEBKMAJKOALIJGI();
        int[,] reservedB = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.ADCJFMGGKOOIMFHHDMAOAKKPHGLIPMBKMCGC();
        int[,] reservedC = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.ECMHLFBKKMLDBOGNDLLGCOOGENKLPCJJLFCL();
        for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
        {
            for (int bonus = 0; bonus < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; bonus++)
            {
                // Every cell is overwritten, so the shared field needs no clearing first.
                BNDNIBENPDKDEMDMDILGCAANPJPEJNEBONBL[player, bonus] = available[player, bonus] - (reservedA[player, bonus] + reservedB[player, bonus] + reservedC[player, bonus]);
            }
        }
        return BNDNIBENPDKDEMDMDILGCAANPJPEJNEBONBL;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[,] LHAFFHMGJNDJLLOIPLFMMIAKNOKKNEJKKIMI()
    {
        int[,] available = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCAHBCBDEDNJEEBCLHNAIDHMOHNDMGBMOKMB();
        int[,] reservedA = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LPIEABCJGEIJDIGIMDDJDHEBKMAJKOALIJGI();
        int[,] reservedB = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.ECMHLFBKKMLDBOGNDLLGCOOGENKLPCJJLFCL();
        int[] bonusReserve = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.BHKJOOKAACHCGAJBDGBANFDIAGCKCDLGGEGC();
        for (int bonus = 0; bonus < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; bonus++)
        {
            // The territory count depends only on the bonus, so it is read once per bonus outside
            // the player loop.
            int territoryCount = ((FastArrayList_Base)OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[bonus].Territories).Count;
            for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
            {
                // There are two extra per-bonus terms: the bonus's territory count and
                // bonusReserve[bonus]. For example, 12 - (2 + 5 + 1 + 3) gives 1.
                MONNMNFBEHBNGCGMFBPOPEIKJNLALDOFOFKD[player, bonus] = available[player, bonus] - (reservedA[player, bonus] + territoryCount + reservedB[player, bonus] + bonusReserve[bonus]);
            }
        }
        return MONNMNFBEHBNGCGMFBPOPEIKJNLALDOFOFKD;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[,] MGJEDGOBJDCHILCLOKAEJKIFEHMADGLGJNPL()
    {
        int[,] available = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.KCBEJKCNFMAFKGGJOJMCKNEMAINJNHJALDGK();
        int[,] reserved = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.CBCOGCDNFMICFBGMKOGDOJBIPENCFMNNNAIO();
        for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
        {
            for (int bonus = 0; bonus < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; bonus++)
            {
                // This is a plain element-wise difference over all players and bonuses.
                DIJPMABLJEGBPCCIICAMCGLICPHJJOCNGBDK[player, bonus] = available[player, bonus] - reserved[player, bonus];
            }
        }
        return DIJPMABLJEGBPCCIICAMCGLICPHJJOCNGBDK;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] OIHJLDLMIAEONKNPPBIJILNOKBCCOIDKJLPP()
    {
        int[,] firstByTerritory = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.CCCPIGJMINGMCLNGFAOLDHLGEHIFLMPNBCEE();
        int[,] secondByTerritory = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.IPPGHDECJDKPPHNKNKIBBKPLOKJOALJIDCEO();
        int[,] thirdByTerritory = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HPLLGDBHIHEJLCLCHFFOBBDLKEPMCKLNBHEC();
        int[] bonusValues = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP();
        int[] territoryLimits = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
        bool[] territoryFlags = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.FNNJMHEDIBNJEOKNALLKHAOJMOGNDEJCAOFO();
        // The three per-bonus arrays are cleared because the loop below adds to them with +=.
        // Without the clear, totals would carry over from the previous call.
        Array.Clear(IKMGALLBLMJFPPKFKLNNGIEPAFKHLNLFBEJP, 0, IKMGALLBLMJFPPKFKLNNGIEPAFKHLNLFBEJP.Length);
        Array.Clear(BEFAOKELBNNDONADMMBMPCHOMEGLBJMHOJNP, 0, BEFAOKELBNNDONADMMBMPCHOMEGLBJMHOJNP.Length);
        Array.Clear(EFKELKIHBBHBGNDCFLNAAGDIHGMAKKLEAOGM, 0, EFKELKIHBBHBGNDCFLNAAGDIHGMAKKLEAOGM.Length);
        for (int bonus = 0; bonus < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; bonus++)
        {
            // A bonus value of int.MinValue marks a bonus to skip. Its entries stay 0 in all three
            // arrays.
            if (bonusValues[bonus] == int.MinValue)
            {
                continue;
            }
            FastArrayList_Int32_ReadOnly territories = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[bonus].Territories;
            int[] territoryArray = territories.Array;
            int count = ((FastArrayList_Base)territories).Count;
            for (int index = 0; index < count; index++)
            {
                int territory = territoryArray[index];
                // Territories whose flag is false add nothing.
                if (!territoryFlags[territory])
                {
                    continue;
                }
                int firstSum = 0;
                int secondSum = 0;
                int thirdSum = 0;
                // Each sum adds up every player's value on this territory in one of the three
                // matrices.
                for (int player = 0; player < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; player++)
                {
                    firstSum += firstByTerritory[player, territory];
                    secondSum += secondByTerritory[player, territory];
                    thirdSum += thirdByTerritory[player, territory];
                }
                // Only the amount strictly above the limit counts. With limit 4 and sums 6, 3 and
                // 4, only the first array gains 2. A territory listed under several bonuses adds
                // to each of them.
                if (firstSum > territoryLimits[territory])
                {
                    IKMGALLBLMJFPPKFKLNNGIEPAFKHLNLFBEJP[bonus] += firstSum - territoryLimits[territory];
                }
                if (secondSum > territoryLimits[territory])
                {
                    BEFAOKELBNNDONADMMBMPCHOMEGLBJMHOJNP[bonus] += secondSum - territoryLimits[territory];
                }
                if (thirdSum > territoryLimits[territory])
                {
                    EFKELKIHBBHBGNDCFLNAAGDIHGMAKKLEAOGM[bonus] += thirdSum - territoryLimits[territory];
                }
            }
        }
        // Only the first array is returned. The other two are exposed by
        // JKOBIIELBIHALCCCPGKCCMJCNNDHNDHNLHOG and ADLBFCDGFIPBKKNLJOBAANAGMMLIPCMOBMDE.
        return IKMGALLBLMJFPPKFKLNNGIEPAFKHLNLFBEJP;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] NLNLEAIKOPIJOKFCBLLGNMALMDKDFJOIEINI()
    {
        int[] territoryBalance = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.MIOACCFAFDMNACAMBNLNPNKFAHFMBIIDKGAD();
        int[] bonusValues = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.EFEBADBEPJENBBCAOEIJNONJDFNJDEOGEOIP();
        bool[] territoryFlags = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.FNNJMHEDIBNJEOKNALLKHAOJMOGNDEJCAOFO();
        for (int bonus = 0; bonus < IKPGBEAKHCIPHGABENPBMHHEDJDGKFIKDCBA; bonus++)
        {
            int bonusValue = bonusValues[bonus];
            // A bonus marked int.MinValue is set to 0 explicitly, because this array is not
            // cleared beforehand.
            if (bonusValue == int.MinValue)
            {
                MGGFCHBLNFKMBINBIABOIOADDELHDJNCHJMA[bonus] = 0;
                continue;
            }
            int shortfall = 0;
            FastArrayList_Int32_ReadOnly territories = OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC[bonus].Territories;
            int[] territoryArray = territories.Array;
            int count = ((FastArrayList_Base)territories).Count;
            for (int index = 0; index < count; index++)
            {
                int territory = territoryArray[index];
                // Only flagged territories with a negative balance count. Their magnitudes are
                // summed, so balances of -3, 2 and -1 give 4.
                if (territoryFlags[territory] && territoryBalance[territory] < 0)
                {
                    shortfall -= territoryBalance[territory];
                }
            }
            MGGFCHBLNFKMBINBIABOIOADDELHDJNCHJMA[bonus] = shortfall;
        }
        return MGGFCHBLNFKMBINBIABOIOADDELHDJNCHJMA;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] JKOBIIELBIHALCCCPGKCCMJCNNDHNDHNLHOG()
    {
        // After this call, the method returns whatever the second overflow array from
        // OIHJLDLMIAEONKNPPBIJILNOKBCCOIDKJLPP holds at that moment.
        BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HHLBHAEGIMOOFDAOGMDMDCDBIEHOFDDFCAEJ();
        return BEFAOKELBNNDONADMMBMPCHOMEGLBJMHOJNP;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] ADLBFCDGFIPBKKNLJOBAANAGMMLIPCMOBMDE()
    {
        // Same pattern as the method above, but it returns the third overflow array.
        BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.HHLBHAEGIMOOFDAOGMDMDCDBIEHOFDDFCAEJ();
        return EFKELKIHBBHBGNDCFLNAAGDIHGMAKKLEAOGM;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[,] CEELMOGIOEMEFKFPBEEIIOFPELJMCPOBBEPN()
    {
        _ = IGIKNHOIBCHDBMGHOAGEEHHGFNEFINNEPOIO.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB;
        int[] territoryLimits = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PLLICMOFHOENCAIHPLAAAFIKDNAGDFPKDHGH();
        BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();
        int[,] territoryScores = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.MNGIJAHCPOPHAKHGLDDGDGGINNOKAMBDKOAL();
        int[] playerValuesA = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.MBOGHFLFCGMNELALKNGDPMDIBHEPOOCPBFJP();
        int[] playerValuesB = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.KJLHOLNCDMIPHIJBNKKLKMIFBOAKKOKPOBFB();
        int[,] playerTerritoryValues = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.CCCPIGJMINGMCLNGFAOLDHLGEHIFLMPNBCEE();
        float[] playerIncome = BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.PFPPKMMCOOFGCOOPABBMEKJHCFIOJGMAJFPK();
        // The two matrices are reset to int.MaxValue and int.MinValue. Any pair that fails the
        // checks below keeps these values, which marks it as not filled. The per-column counts
        // restart at 0.
        for (int i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; i++)
        {
            CBAOCHEFIEAKIFGBMMFCBOMHCFAJGBLJJAGJ[i] = 0;
            for (int j = 0; j < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; j++)
            {
                EBPBDHCIFGJLLCPBJAALLOELIFHFLMKCAGKF[i, j] = int.MaxValue;
                DHICADOCJHAHNJLFHGADODNKEHBGKHCACFOB[i, j] = int.MinValue;
            }
        }
        for (int attacker = 0; attacker < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; attacker++)
        {
            // A row player whose playerValuesB entry is 0 gets no entries at all.
            if (playerValuesB[attacker] == 0)
            {
                continue;
            }
            for (int defender = 0; defender < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; defender++)
            {
                // Three kinds of pair are skipped: a player paired with itself, a column player
                // with zero playerValuesB, and a row whose A - B + income is below the column's A
                // + B. For example, row A=10, B=4, income 5 gives 11, and column A=6, B=3 gives 9,
                // so the pair passes.
                if (attacker == defender || playerValuesB[defender] == 0 || playerValuesA[attacker] - playerValuesB[attacker] + playerIncome[attacker] < playerValuesA[defender] + playerValuesB[defender])
                {
                    continue;
                }
                bool feasible = true;
                float remaining = playerIncome[attacker];
                FastArrayList_Int32_ReadOnly targetTerritories = KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[defender].Territories;
                int[] targetArray = targetTerritories.Array;
                int targetCount = ((FastArrayList_Base)targetTerritories).Count;
                // Income is spent on each of the column player's territories where the row
                // player's value does not exceed the limit. The cost is limit + 1 - value, which
                // is just enough to go past the limit.
                for (int index = 0; index < targetCount; index++)
                {
                    int territory = targetArray[index];
                    if (playerTerritoryValues[attacker, territory] > territoryLimits[territory])
                    {
                        continue;
                    }
                    remaining -= territoryLimits[territory] + 1 - playerTerritoryValues[attacker, territory];
                    // The check uses float.Epsilon, so remaining must stay above zero. With income
                    // 5, limit 2 and value 0 on two territories, the first costs 3 (remaining 2)
                    // and the second leaves -1, so the pair is rejected. Reaching exactly 0 also
                    // fails.
                    if (remaining < float.Epsilon)
                    {
                        feasible = false;
                        break;
                    }
                }
                if (!feasible)
                {
                    continue;
                }
                int score = 0;
                FastArrayList_Int32_ReadOnly ownTerritories = KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[attacker].Territories;
                int[] ownArray = ownTerritories.Array;
                int ownCount = ((FastArrayList_Base)ownTerritories).Count;
                // For each of the row player's territories, this adds the best territoryScores
                // entry against any of the column player's territories. Since best starts at 0,
                // negative scores never lower the total.
                for (int ownIndex = 0; ownIndex < ownCount; ownIndex++)
                {
                    int best = 0;
                    int ownTerritory = ownArray[ownIndex];
                    for (int targetIndex = 0; targetIndex < targetCount; targetIndex++)
                    {
                        int targetTerritory = targetArray[targetIndex];
                        if (territoryScores[ownTerritory, targetTerritory] > best)
                        {
                            best = territoryScores[ownTerritory, targetTerritory];
                        }
                    }
                    score += best;
                }
                // The first matrix stores the column player's A + B, the same quantity used in the
                // threshold check above.
                EBPBDHCIFGJLLCPBJAALLOELIFHFLMKCAGKF[attacker, defender] = playerValuesA[defender] + playerValuesB[defender];
                // The second matrix is score + rounded income - first entry. Math.Round rounds
                // halves to even by default, so an income of 2.5 adds 2.
                DHICADOCJHAHNJLFHGADODNKEHBGKHCACFOB[attacker, defender] = score + (int)Math.Round(playerIncome[attacker]) - EBPBDHCIFGJLLCPBJAALLOELIFHFLMKCAGKF[attacker, defender];
                // This counts how many row players produced entries against each column player.
                CBAOCHEFIEAKIFGBMMFCBOMHCFAJGBLJJAGJ[defender]++;
            }
        }
        // Only the first matrix is returned here. The second matrix and the counts are exposed
        // through the next two methods.
        return EBPBDHCIFGJLLCPBJAALLOELIFHFLMKCAGKF;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[,] MDAJBBJKAPADCFNJBIFEEHHECOIKEEIFBDOF()
    {
        // After this call, the method returns the second pair matrix as it was last filled by
        // CEELMOGIOEMEFKFPBEEIIOFPELJMCPOBBEPN.
        BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.CKLMEHGDBGGLAFCIEANIKMBGMMAHHBNIDOLG();
        return DHICADOCJHAHNJLFHGADODNKEHBGKHCACFOB;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override int[] NIKLJACEAEEJOFMCHDDMKDOHAGMBDECNGMKI()
    {
        // Returns the per-column-player counts from the same pass, after the same call.
        BFJHJKAKIGLDDMCEHBHJJCAKAOHCEOOPNJPK.CKLMEHGDBGGLAFCIEANIKMBGMMAHHBNIDOLG();
        return CBAOCHEFIEAKIFGBMMFCBOMHCFAJGBLJJAGJ;
    }
}

/*
 * Lazily builds and caches lists of territory, continent and player indices for the player
 * HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK. The flag field BPEIDOEAAOMABPPEBLKOIFCFOICMGNCNBHLC
 * records which cached lists are current: each Get method runs its Compute method only while its
 * bit is clear, then sets that bit. The Compute methods clear and refill reusable list fields
 * instead of allocating, so a returned list is the same object that the next recompute overwrites.
 * Other helpers walk linked chains of move nodes into ArrayLists, pick the first option in a chain
 * that passes card checks, simulate other players' reserve and placement moves on
 * KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB, and decide when to stop conquering.
 */
namespace FALJKMNFICNMODCLKCOGABJAFLLACEBLDDEK
{
    internal partial class FHMGBBAAIDODOHAEAFHHHENCCFEBPIPAJLNF : LCMHEHIBHFMCNHBBLLFAKIDJFGOMEMBGJAKP.IMJPBDFHHMAAPHOLCDHIOKKGDBJKAEHAEDGG
    {
        #region Internals

        /// <summary>
        /// Returns the cached list and rebuilds it only while its bit in
        /// BPEIDOEAAOMABPPEBLKOIFCFOICMGNCNBHLC is clear. Nothing in these methods clears the bit,
        /// so after the first call the same list is returned until other code resets the flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Belmebex.GlobalUtil.FastArrayList_Int32 GetTerrBorderOccContNoHostileEmptyNeighbors()
        {
            // The masked value is compared against the whole mask, so the cache counts as current
            // only when every bit of this flag is set.
            if ((BPEIDOEAAOMABPPEBLKOIFCFOICMGNCNBHLC & MembersUpToDateType._terr_PT_D0_Border_OccCont_No_HostileEmptyNeighbors) != MembersUpToDateType._terr_PT_D0_Border_OccCont_No_HostileEmptyNeighbors)
            {
                // The Compute method refills this same field and returns it, so the assignment
                // leaves the reference unchanged and earlier callers holding the list see the new
                // contents.
                HGPAOIJADIPIPLLMABMMHAAPAJNMFLKAOGOJ = ComputeTerrBorderOccContNoHostileEmptyNeighbors();

                // Mark the computation of this member as done.
                BPEIDOEAAOMABPPEBLKOIFCFOICMGNCNBHLC |= MembersUpToDateType._terr_PT_D0_Border_OccCont_No_HostileEmptyNeighbors;
            }
            return HGPAOIJADIPIPLLMABMMHAAPAJNMFLKAOGOJ;
        }

        /// <summary>
        /// Same lazy pattern for the list built by ComputeTerrOpponents, guarded by its own flag
        /// bit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Belmebex.GlobalUtil.FastArrayList_Int32 GetTerrOpponents()
        {
            if ((BPEIDOEAAOMABPPEBLKOIFCFOICMGNCNBHLC & MembersUpToDateType._terr_PT_D0_Opponents) != MembersUpToDateType._terr_PT_D0_Opponents)
            {
                GJGJPFPKAIKNHCADBFFFGFJMDJFLOFEGFBHH = ComputeTerrOpponents();

                // Mark the computation of this member as done.
                BPEIDOEAAOMABPPEBLKOIFCFOICMGNCNBHLC |= MembersUpToDateType._terr_PT_D0_Opponents;
            }
            return GJGJPFPKAIKNHCADBFFFGFJMDJFLOFEGFBHH;
        }

        /// <summary>
        /// Same lazy pattern for the continent list built by ComputeContsNodeTree.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Belmebex.GlobalUtil.FastArrayList_Int32 GetContsNodeTree()
        {
            if ((BPEIDOEAAOMABPPEBLKOIFCFOICMGNCNBHLC & MembersUpToDateType._conts_PT_D0_NodeTree) != MembersUpToDateType._conts_PT_D0_NodeTree)
            {
                FHODOKCHLFNACLICOEKJDABPDCGHKLCIJNDP = ComputeContsNodeTree();

                // Mark the computation of this member as done.
                BPEIDOEAAOMABPPEBLKOIFCFOICMGNCNBHLC |= MembersUpToDateType._conts_PT_D0_NodeTree;
            }
            return FHODOKCHLFNACLICOEKJDABPDCGHKLCIJNDP;
        }

        /// <summary>
        /// Same lazy pattern for the NoCWT list; its Compute method may call GetContsNodeTree,
        /// which fills that other cache first if its bit is clear.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Belmebex.GlobalUtil.FastArrayList_Int32 GetContsNodeTreeNoCWT()
        {
            if ((BPEIDOEAAOMABPPEBLKOIFCFOICMGNCNBHLC & MembersUpToDateType._conts_PT_D0_NodeTree_NoCWT) != MembersUpToDateType._conts_PT_D0_NodeTree_NoCWT)
            {
                PHCHBOHFABCBKBJEHKKCBIPLMCMJKHBAPOBJ = ComputeContsNodeTreeNoCWT();

                // Mark the computation of this member as done.
                BPEIDOEAAOMABPPEBLKOIFCFOICMGNCNBHLC |= MembersUpToDateType._conts_PT_D0_NodeTree_NoCWT;
            }
            return PHCHBOHFABCBKBJEHKKCBIPLMCMJKHBAPOBJ;
        }

        /// <summary>
        /// Walks a chain that starts at hand. At each node it takes the selected element
        /// JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF, collects its MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK
        /// value, and moves on to that element's GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI node. A chain
        /// of three non-empty nodes yields three entries, in chain order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.ArrayList ToMoveList(
          PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA hand)
        {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            // A null node or a node whose Count is zero ends the walk, so an empty node ends the
            // list.
            while (hand != null

              && hand.Count > 0)
            {
                result.Add(hand.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK);
                hand = hand.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI;
            }
            return result;
        }

        /// <summary>
        /// Starts from a single element rather than a node. It collects the element's value, then
        /// steps through its GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI node to that node's selected
        /// element. The walk alternates between the two node kinds until a link is null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.ArrayList ToMoveList(
          PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE transferArmies)
        {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            while (transferArmies != null)
            {
                result.Add(transferArmies.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK);
                // A missing next node ends the walk here; a next node with no selected element
                // ends it through the while condition.
                if (transferArmies.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI == null)
                {
                    transferArmies = null;
                }
                else
                {
                    transferArmies = transferArmies.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF;
                }
            }
            return result;
        }

        /// <summary>
        /// Follows the IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM links instead of the selected-element
        /// links. The walk begins at combatCardsExchange's IAAH element and at each step passes
        /// through the element's DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA node to that node's IAAH
        /// element. combatCardsExchange itself is dereferenced without a null check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.ArrayList ToMoveListFromFirst(
          PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA combatCardsExchange)
        {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE transferArmies =
              combatCardsExchange.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM;
            while (transferArmies != null)
            {
                result.Add(transferArmies.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK);
                transferArmies = transferArmies.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM;
            }
            return result;
        }


        /// <summary>
        /// Collects every territory of the player that has at least one neighbor whose Player is
        /// someone else. For example, an owned territory 5 with neighbors 4 (own) and 6 (other) is
        /// added once, when 6 is reached. A territory with no neighbors is never added.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Belmebex.GlobalUtil.FastArrayList_Int32 ComputeBorderTerritories()
        {
            CFKAJIKENEAKELOMMBOKLDOFDKBAEJIECIFJ.Clear();

            Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly territories =
              KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK].Territories;
            // The loops run over the raw backing array, bounded by Count rather than by the
            // array's length.
            int[] territories_array = (int[])territories.Array; // For better performance
            int n = territories.Count;
            for (int i = 0; i < n; ++i)
            {
                int ti = territories_array[i];
                Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly neighbors =
                  GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[ti].Neighbors;
                int[] neighbors_array = (int[])neighbors.Array; // For better performance
                int m = neighbors.Count;
                for (int j = 0; j < m; ++j)
                {
                    int tj = neighbors_array[j];
                    if (GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ[tj].Player != HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK)
                    {
                        CFKAJIKENEAKELOMMBOKLDOFDKBAEJIECIFJ.Add(ti);
                        // Stops at the first foreign neighbor, so a territory with several foreign
                        // neighbors is still added only once.
                        break;
                    }
                }
            }
            return CFKAJIKENEAKELOMMBOKLDOFDKBAEJIECIFJ;
        }

        /// <summary>
        /// Returns the player's territories that are absent from the list returned by
        /// MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD, in the order of the player's own territory list.
        /// That list is fetched before the result field is cleared.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Belmebex.GlobalUtil.FastArrayList_Int32 ComputeInteriorTerritories()
        {
            Belmebex.GlobalUtil.FastArrayList_Int32 terrs = MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD();
            DEPPIOMOLLIMGPPCEIKPIEIGDPHFMFJFPJDJ.Clear();

            Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly territories =
              KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK].Territories;
            int[] territories_array = (int[])territories.Array; // For better performance
            int n = territories.Count;
            for (int i = 0; i < n;
                ++i)
            {
                int ti = territories_array[i];
                if (!terrs.Contains(ti))
                {
                    DEPPIOMOLLIMGPPCEIKPIEIGDPHFMFJFPJDJ.Add(ti);
                }
            }
            return DEPPIOMOLLIMGPPCEIKPIEIGDPHFMFJFPJDJ;
        }

        /// <summary>
        /// For each continent index in the player's Continents, adds the list at that index of the
        /// array from DNGHPPJPCLIGMEIABGCHFMDCKIBNFPLPIIPM to the reusable result field.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Belmebex.GlobalUtil.FastArrayList_Int32 ComputeOwnedContinentTerritories()
        {
            Belmebex.GlobalUtil.FastArrayList_Int32[] conts =
              DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.DNGHPPJPCLIGMEIABGCHFMDCKIBNFPLPIIPM();
            NFJJJKPJICOJNMNIHBMGNCLMIDMGDEMGDEJP.Clear();

            Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly continents =
              KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK].Continents;
            int[] continents_array = (int[])continents.Array; // For better performance
            int n = continents.Count;
            for (int i = 0; i < n;
                ++i)
            {
                int ci = continents_array[i];
                NFJJJKPJICOJNMNIHBMGNCLMIDMGDEMGDEJP.Add(conts[ci]);
            }
            return NFJJJKPJICOJNMNIHBMGNCLMIDMGDEMGDEJP;
        }

        /// <summary>
        /// Keeps the entries of the PBPJGJPLCLBIBKINGNCGKDBFMJPPKLBBFBLB list that do not appear in
        /// the MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD list, preserving the first list's order. For
        /// example, {3, 7, 9} minus {7} gives {3, 9}.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Belmebex.GlobalUtil.FastArrayList_Int32 ComputeTerrBorderOccContNoHostileEmptyNeighbors()
        {

            DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.DNGHPPJPCLIGMEIABGCHFMDCKIBNFPLPIIPM();
            Belmebex.GlobalUtil.FastArrayList_Int32 terrs =
              MNCDGMGDBJIIKECJCBBDIFDFMJGNDMMLJNBD();
            Belmebex.GlobalUtil.FastArrayList_Int32 terrsWithOccCont =
              PBPJGJPLCLBIBKINGNCGKDBFMJPPKLBBFBLB();

            HGPAOIJADIPIPLLMABMMHAAPAJNMFLKAOGOJ.Clear();
            int[] terrsWithOccCont_array =
              (int[])terrsWithOccCont.Array; // For better performance
            int n = terrsWithOccCont.Count;
            for (int i = 0; i < n; ++i)
            {
                int ti = terrsWithOccCont_array[i];
                if (!terrs.Contains(ti))
                {
                    HGPAOIJADIPIPLLMABMMHAAPAJNMFLKAOGOJ.Add(ti);
                }
            }

            return HGPAOIJADIPIPLLMABMMHAAPAJNMFLKAOGOJ;
        }




        /// <summary>
        /// Scans the array returned by LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG over the first
        /// KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ indices. It adds each index whose entry is neither
        /// the player's own index nor Int32.MinValue. For example, entries {2, MinValue, 0} with
        /// player 0 give {0}. The array must be at least that long.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Belmebex.GlobalUtil.FastArrayList_Int32 ComputeTerrOpponents()
        {
            int[] hostiles = DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.LCKGFLENEMIAAIHJMKAHEFEFKMGFKEANHCMG();

            GJGJPFPKAIKNHCADBFFFGFJMDJFLOFEGFBHH.Clear();

            // The result holds indices into the array, not the values stored in it.
            for (int i = 0; i < KHFHOHBGKMCBOBPFMAOBPBGPCMBMOFHOEICJ; ++i)
            {
                if (hostiles[i] != HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK && hostiles[i] != System.Int32.MinValue)
                {
                    GJGJPFPKAIKNHCADBFFFGFJMDJFLOFEGFBHH.Add(i);
                }
            }
            return GJGJPFPKAIKNHCADBFFFGFJMDJFLOFEGFBHH;
        }

        /// <summary>
        /// The player's continents minus the single value NOMDMCEIEAAKKJBFHDMNJCJACDGMNIBBCIBG.
        /// Clearing first stops entries from an earlier call from surviving into the new result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Belmebex.GlobalUtil.FastArrayList_Int32 ComputeContsNodeTree()
        {
            FHODOKCHLFNACLICOEKJDABPDCGHKLCIJNDP.Clear();
            FHODOKCHLFNACLICOEKJDABPDCGHKLCIJNDP.Add(KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK].Continents);
            FHODOKCHLFNACLICOEKJDABPDCGHKLCIJNDP.Remove(NOMDMCEIEAAKKJBFHDMNJCJACDGMNIBBCIBG);
            return FHODOKCHLFNACLICOEKJDABPDCGHKLCIJNDP;
        }

        /// <summary>
        /// Uses the continent list of the object from EJKBIMBHDPDEJAEFNDKIGMBKINAEPDNCODLG when
        /// there is one. Otherwise it copies GetContsNodeTree. NOMDMCEIEAAKKJBFHDMNJCJACDGMNIBBCIBG
        /// is excluded in both branches: removed explicitly in the second, and already removed by
        /// ComputeContsNodeTree in the first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Belmebex.GlobalUtil.FastArrayList_Int32 ComputeContsNodeTreeNoCWT()
        {
            PHCHBOHFABCBKBJEHKKCBIPLMCMJKHBAPOBJ.Clear();

            PKEMGMPHDJNCBDOBMOGJAPLKEAKPKDLHAIHC.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM cont =
              COJMPLBPGNPBGICCGNIJNHONALAHLNKCGONL.EJKBIMBHDPDEJAEFNDKIGMBKINAEPDNCODLG();
            if (cont == null)
            {
                // Going through GetContsNodeTree rather than its field makes sure that list is
                // computed before it is copied.
                PHCHBOHFABCBKBJEHKKCBIPLMCMJKHBAPOBJ.Add(GetContsNodeTree());
            }
            else
            {
                PHCHBOHFABCBKBJEHKKCBIPLMCMJKHBAPOBJ.Add(cont.GEFFNNKKODEPEKGCJGPLBOKNDNDCKCJPLGNH);
                PHCHBOHFABCBKBJEHKKCBIPLMCMJKHBAPOBJ.Remove(NOMDMCEIEAAKKJBFHDMNJCJACDGMNIBBCIBG);
            }
            return PHCHBOHFABCBKBJEHKKCBIPLMCMJKHBAPOBJ;
        }

        /// <summary>
        /// Plays forward, on KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB, a reserve move and an even army
        /// placement for every other player whose HasPlaced is false, then a reserve move for the
        /// player itself. Every move is executed FORWARD, and none is undone here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SimulateOtherPlayersPlacement()
        {
            EAEBKAEEFKCLGHCOJAEMMFHNHCICNNCJPKFI.Clear(false, false);

            Belmebex.Game.MoveAI move = null;
            int code = 0;

            for (int i = 0; i < ECHMOAAGHFJIMKBNAEIBFAIDKGKGBIOMDMLH; ++i)
            {
                // The player itself and players that have already placed are skipped.
                if (i != HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK && !KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[i].HasPlaced)
                {
                    CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK.Clear();
                    // The shared parameter list CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK is cleared
                    // and refilled before each move. Each move's hash code and creation must
                    // therefore happen before the list is reused.
                    CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK.Add(i, 0, 0, 0, 0);

                    move = new Belmebex.Game.MoveAI();
                    code = Belmebex.Game.MoveAI.CalcHashCode(Belmebex.Game.MoveType._2_RESERVE_TERRITORIES, CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK);
                    KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.Create_Move(Belmebex.Game.MoveType._2_RESERVE_TERRITORIES, CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK, move, code);
                    KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.ExecuteMove(move, Belmebex.Game.MoveDirectionType.FORWARD);

                    // Territories are read for the player that PlayerTurn reports after the
                    // reserve move executes, not for i directly.
                    Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly territories =
                      KGOECEJDCOCDBEJNNPFHPMGNBADPKEBEHAEK[KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.Player].Territories;
                    int[] territories_array = (int[])territories.Array; // For better performance
                    int n = territories.Count;
                    int m = n;
                    for (int j = 0; j < n; ++j)
                    {
                        int t = territories_array[j];
                        // The divisor m counts down once per territory, so ArmiesToAdd is re-read
                        // and divided by the territories still left. If each placement lowers
                        // ArmiesToAdd by the amount placed, 10 armies over 3 territories go 10/3 =
                        // 3, 7/2 = 3, then 4/1 = 4.
                        int a = KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.ArmiesToAdd / m;

                        CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK.Clear();
                        CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK.Add(t, a);

                        move = new Belmebex.Game.MoveAI();
                        code = Belmebex.Game.MoveAI.CalcHashCode(Belmebex.Game.MoveType._4_PLACE_ARMIES, CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK);
                        KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.Create_Move(Belmebex.Game.MoveType._4_PLACE_ARMIES, CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK, move, code);
                        KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.ExecuteMove(move, Belmebex.Game.MoveDirectionType.FORWARD);
                        --m;
                    }
                }
            }

            // After every other player is handled, the player itself gets a reserve move built the
            // same way, with its index followed by four zeros.
            CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK.Clear();
            CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK.Add(HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK, 0, 0, 0, 0);
            move = new Belmebex.Game.MoveAI();
            code = Belmebex.Game.MoveAI.CalcHashCode(Belmebex.Game.MoveType._2_RESERVE_TERRITORIES, CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK);
            KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.Create_Move(Belmebex.Game.MoveType._2_RESERVE_TERRITORIES, CCMHKIDHHGKHLDAOEKJFBLJHDDHODKPEKNFK, move, code);
            KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.ExecuteMove(move, Belmebex.Game.MoveDirectionType.FORWARD);
        }

        /// <summary>
        /// Walks the node chain from transferArmies.CEEIKOKHMGIHHCBFIEHHODMGKGFHOLBHPOHO through
        /// each node's selected element. It returns true as soon as a node's
        /// FINPJKBOIAGJMNHPFEEHADDHFDLCOGEKPHGF value contains every bit of either of the two
        /// ClientFeatureType masks. A null node or a node with no selected element ends the walk.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool HasAggressionOrCohabitTag(
          PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE transferArmies)
        {
            PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA atoms =
              transferArmies.CEEIKOKHMGIHHCBFIEHHODMGKGFHOLBHPOHO;
            for (;
                 atoms != null && atoms.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF != null;
                atoms = atoms.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI)
            {
                if (((Belmebex.Game.ClientFeatureType)(atoms.FINPJKBOIAGJMNHPFEEHADDHFDLCOGEKPHGF) & Belmebex.Game.ClientFeatureType._TMARKER___UNUSED_11_FROM_HERE) == Belmebex.Game.ClientFeatureType._TMARKER___UNUSED_11_FROM_HERE)
                {
                    return true;
                }
                if (((Belmebex.Game.ClientFeatureType)(atoms.FINPJKBOIAGJMNHPFEEHADDHFDLCOGEKPHGF) & Belmebex.Game.ClientFeatureType._TAGGR_OR_COHABIT) == Belmebex.Game.ClientFeatureType._TAGGR_OR_COHABIT)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums the per-player counters from LLJLPBPFMLABEIOKIBCPCCKKENNECKBOALCO for each listed
        /// player. For example, players {1, 3} with counters 4 and 2 give 6. An empty list gives 0,
        /// and a player listed twice is counted twice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int CountTerritoriesOfPlayers(
          Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly players)
        {
            int[] territoryCounters = (int[])DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.LLJLPBPFMLABEIOKIBCPCCKKENNECKBOALCO();
            int count = 0;
            int[] players_array = (int[])players.Array; // For better performance
            int n = players.Count;
            for (int i = 0; i < n; ++i)
            {
                int pi = players_array[i];
                count += territoryCounters[pi];
            }
            return count;
        }

        /// <summary>
        /// Returns true at the first met condition, checked in this order: cards must be handed in,
        /// the player's army counter is zero, or territories conquered this turn have reached the
        /// rule profile's CardsMaxPerTurn.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ShouldStopConquering()
        {
            if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.MustHandInCards())
            {
                return true;
            }
            int[] armyCounters = (int[])DHNNJAGNIMDAMDHCHNOAOLICMDKJKFPDMJLJ.NICHKBGOINACBEGFMIEKNEFLAMOLIPNAACJI();
            if (armyCounters[HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK] == 0)
            {
                return true;
            }
            if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.CountTerritoriesConquered >=
              KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStateConstant.RuleProfile.CardsMaxPerTurn)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scans hand's elements in index order and stores the first acceptable one in
        /// hand.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF, the selected-element link that the chain
        /// walkers above follow. It returns false, leaving the selection untouched, when nothing
        /// qualifies.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool SelectExecutableOption(
          PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA hand,
          bool recursion,
          Belmebex.Game.CardType cardTypeToAddTo3)
        {
            {
                // hand.Count is read once, before the scan starts.
                for (int i = hand.Count, j = 0; j < i; ++j)
                {
                    PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE combat = hand[j];
                    if (combat.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type != Belmebex.Game.MoveType._16_COMBAT)
                    {
                        // A non-combat element is taken at once, without any card checks.
                        hand.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF = combat;
                        return true;
                    }
                    else if (((Belmebex.Game.ClientFeatureType)(combat.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Tags) & Belmebex.Game.ClientFeatureType._TAGGR_OR_COHABIT) == Belmebex.Game.ClientFeatureType._TAGGR_OR_COHABIT)
                    {
                        // A combat with every bit of the _TAGGR_OR_COHABIT tag set is never
                        // selected by this scan.
                        continue; // Now we try with the others.
                    }
                    else if (((combat.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ResourceTypeHandInCards & Belmebex.Game.ResourceType._1_CARD) == Belmebex.Game.ResourceType._1_CARD || (combat.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ResourceTypeHandInCards & Belmebex.Game.ResourceType._2_CARDS) == Belmebex.Game.ResourceType._2_CARDS) && (combat.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI == null || combat.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.Count == 0))
                    {
                        // A combat that hands in one or two cards is skipped when nothing follows
                        // it, that is, when its next node is null or empty.
                        continue; // Now we try with the others.
                    }
                    else
                    {
                        bool noMoveHasError = true;

                        PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE transferArmies = combat;
                        // The walk follows next node, then selected element, and ends at the first
                        // failing combat move or at the end of the chain. Moves that are not
                        // combats are not checked.
                        while (noMoveHasError && transferArmies != null)
                        {
                            if (transferArmies.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == Belmebex.Game.MoveType._16_COMBAT)
                            {
                                noMoveHasError = IsCardTransferAllowed(
                                  transferArmies,
                                  recursion,
                                  cardTypeToAddTo3);
                            }
                            if (transferArmies.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI == null)
                            {
                                transferArmies = null;
                            }
                            else
                            {
                                transferArmies = transferArmies.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF;
                            }
                        }

                        // The combat is chosen only if every combat move along its chain passed
                        // IsCardTransferAllowed.
                        if (noMoveHasError)
                        {
                            // This combat should not result in any error later on.
                            hand.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF = hand[j];

                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the forward atoms of one move. Atoms whose first entry is 3 carry card types from
        /// index 2 on. Any such card fails when it is the continental bonus and recursion is false,
        /// or when it is another type equal to cardTypeToAddTo3. For example, atom {3, x, A, B}
        /// with cardTypeToAddTo3 = B returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsCardTransferAllowed(
          PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE transferArmies,
          bool recursion,
          Belmebex.Game.CardType cardTypeToAddTo3)
        {
            Belmebex.Game.MoveAtomList atoms = transferArmies.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.AtomsForward;
            int atomsCount = atoms.Count;
            for (int i = 0; i < atomsCount; ++i)
            {
                Belmebex.GlobalUtil.FastArrayList_Int32_NoBitIndex atom = atoms[i];

                if (atom[0] == 3)
                {
                    for (int n = atom.Count, j = 2; j < n; ++j)
                    {
                        Belmebex.Game.CardType cardTypeToAddTo3Another = (Belmebex.Game.CardType)((int)(atom[j]));
                        // With recursion true, continental bonus cards are excluded by the second
                        // test as well, so they never cause a failure.
                        if (!recursion && cardTypeToAddTo3Another == Belmebex.Game.CardType._CARD_CONTINENTAL_BONUS)
                        {
                            return false;
                        }
                        if (cardTypeToAddTo3Another != Belmebex.Game.CardType._CARD_CONTINENTAL_BONUS && cardTypeToAddTo3Another == cardTypeToAddTo3)
                        {
                            return false;
                        }
                    }
                }
            }

            // Atoms with a different first entry, and moves with no atoms, always pass.
            return true;
        }

        #endregion
    }
}

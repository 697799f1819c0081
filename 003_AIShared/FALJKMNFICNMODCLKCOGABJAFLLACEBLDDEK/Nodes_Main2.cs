/*
 * Generates candidate attack moves and card hand-in moves from the current game state. The attack
 * entry point runs one or two passes over the source and target lists. Each pass widens the search
 * depth one step at a time, collects the targets reachable at exactly that depth through the
 * attack influence table, and passes each source with its targets to the move builder. Attack
 * generation can set FLJEJCIOAEBHHOBONCJPAJFDPKKAJGFDAPKK when a new move receives cards, and the
 * hand-in builder later reads that field to decide whether a Wild card may be assumed. The hand-in
 * builder totals what HandInCards nodes in the chain have already handed in and keeps only
 * collections that add resources beyond that.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace FALJKMNFICNMODCLKCOGABJAFLLACEBLDDEK
{
    internal partial class FHMGBBAAIDODOHAEAFHHHENCCFEBPIPAJLNF : LCMHEHIBHFMCNHBBLLFAKIDJFGOMEMBGJAKP.IMJPBDFHHMAAPHOLCDHIOKKGDBJKAEHAEDGG
    {
        #region Methods

        #region Attack moves
    
        /// <summary>
        /// Builds attack moves, returning early when the guard check fails or the status is None;
        /// statuses other than Regular produce nothing. When HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB
        /// is zero it runs two passes and then scans the moves they added. Otherwise it runs a
        /// single Max pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BIHBKGNOJDICJOKIMGPOINILKHDOACMGHPJI()
        {
            #region Implementation

            if(!LFLHNJHEOBKIEEEIACGOMONBFHALHJGMKEJG())
            {
                return; 
            }

            if(KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStatus == (Belmebex.Game.GameStatusType) Belmebex.Game.GameStatusType.None)
            {
                return;
            }
                                    
            if(KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStatus == (Belmebex.Game.GameStatusType) Belmebex.Game.GameStatusType.Regular)
            {
                Belmebex.AI_Shared.Node.GenerateNodes_Props_AttackType attackProps = Belmebex.AI_Shared.Node.GenerateNodes_Props_AttackType.None; 

                // The IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL entry is looked up by turning the
                // CardMutation flag value into a sequential index; card mutations are allowed only
                // when that entry is zero.
                if(IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int) Belmebex.AI_Shared.Node.GenerateNodes_Type2.CardMutation)] == 0)
                {
                    attackProps |= Belmebex.AI_Shared.Node.GenerateNodes_Props_AttackType.AllowCardMutations; 
                }
                
                EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(Belmebex.Game.MoveType.AddArmies);
                EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(Belmebex.Game.MoveType.Attack);

                // Taken before both passes, so the scan below covers every move that either pass
                // appends.
                int countBefore = AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.Count; 

                if(HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB == 0)
                {
                    Belmebex.AI_Shared.Node.GenerateNodesAttackType attackType = Belmebex.AI_Shared.Node.GenerateNodesAttackType.Conquer1; 

                    // In this first pass the depth-1 sweep never checks for abort; its deeper
                    // sweeps still do.
                    NGIJHHOAACCADFBBHNJHNMCBCFAIBADDEPIG(attackType, attackProps, DBIJMBNIHDKIFPMLELAHKHLJECCLMFNNANBF, JDAOPLBGOFPLHEJJCJNJDBDGHDAADEHBKGNJ, int.MinValue, false); 

                    // In the second pass MaxDiv2 is added only when
                    // DJGBGJEMCKJDKANCJEEGKEHCPOPHHPDAHPMO is set, and the abort check runs before
                    // every source.
                    attackType = Belmebex.AI_Shared.Node.GenerateNodesAttackType.Max | Belmebex.AI_Shared.Node.GenerateNodesAttackType.SofteningUp | Belmebex.AI_Shared.Node.GenerateNodesAttackType.ConquerOccupyEntireChain;

                    if(DJGBGJEMCKJDKANCJEEGKEHCPOPHHPDAHPMO)
                    {
                        attackType |= Belmebex.AI_Shared.Node.GenerateNodesAttackType.MaxDiv2; 
                    }

                    NGIJHHOAACCADFBBHNJHNMCBCFAIBADDEPIG(attackType, attackProps, DBIJMBNIHDKIFPMLELAHKHLJECCLMFNNANBF, JDAOPLBGOFPLHEJJCJNJDBDGHDAADEHBKGNJ, int.MinValue, true); 

                    int countAfter = AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.Count; 

                    // Only the slice from countBefore to countAfter holds moves made by this call.
                    // The first move there that receives cards sets the field and ends the scan.
                    for(int i = countBefore; i < countAfter; i++)
                    {
                        if(AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO[i].MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.CountCardsReceived > 0)
                        {
                            FLJEJCIOAEBHHOBONCJPAJFDPKKAJGFDAPKK = true; 

                            break; 
                        }
                    }
                }
                else
                {
                    NGIJHHOAACCADFBBHNJHNMCBCFAIBADDEPIG(Belmebex.AI_Shared.Node.GenerateNodesAttackType.Max, attackProps, DBIJMBNIHDKIFPMLELAHKHLJECCLMFNNANBF, JDAOPLBGOFPLHEJJCJNJDBDGHDAADEHBKGNJ, int.MinValue, true); 
                }
            }

            #endregion
        }

        /// <summary>
        /// Sweeps depth 1, 2 and so on. At each depth, every source not yet marked in
        /// HLLOLPCAOOKNOAJABLCDGLCPJDKGAAFCLLLI has the targets at exactly that depth collected. If
        /// any are found, the source alone and those targets go to
        /// GMAIMPNDDPEOBNONIENLLHKKLLBLPDHCLAMM. The loop stops after a depth at which no source
        /// found a target, after maxDepth, or as soon as the abort check returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NGIJHHOAACCADFBBHNJHNMCBCFAIBADDEPIG(Belmebex.AI_Shared.Node.GenerateNodesAttackType attackType, Belmebex.AI_Shared.Node.GenerateNodes_Props_AttackType attackProps, Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly sources, Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly targets, int limit, bool checkAbort) 
        {           
            #region Implementation

            // Exhaustion marks last only for this call, so a source marked in the first pass is
            // tried again in the second.
            System.Array.Clear(HLLOLPCAOOKNOAJABLCDGLCPJDKGAAFCLLLI, 0, HLLOLPCAOOKNOAJABLCDGLCPJDKGAAFCLLLI.Length);  

            int maxDepth = int.MaxValue; 
            
            // maxDepth drops to 1 when HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB is zero,
            // PHPBKFNDKEJEFPPCMIJDBOJDFJFJLPHKAIDF is set, and either
            // KLEKJGOGMLLEHNLHHKNNMEKPNKOHFDMDJACO or PIDBBEHBMNKKOMKMODKLGJBOBJODBLAGGOKO is
            // false. For example, with PIDBBEHBMNKKOMKMODKLGJBOBJODBLAGGOKO false, only depth-1
            // targets are generated.
            if(HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB == 0)
            {
                if(PHPBKFNDKEJEFPPCMIJDBOJDFJFJLPHKAIDF != null)
                {
                    if( !KLEKJGOGMLLEHNLHHKNNMEKPNKOHFDMDJACO || !PIDBBEHBMNKKOMKMODKLGJBOBJODBLAGGOKO )
                    {
                        maxDepth = 1; 
                    }
                }
            }
      
            int depth = 1; 

            // foundAny starts true, so depth 1 always runs. depth is raised after each sweep, so
            // with maxDepth 1 the loop ends after one sweep.
            for(bool foundAny = true; foundAny && depth <= maxDepth; depth++)
            {
                foundAny = false; 

                int[] sourceArray = sources.Array; 

                for(int j = 0, sourceCount = sources.Count; j < sourceCount; j++)
                {
                    int source = sourceArray[j];

                    if(!HLLOLPCAOOKNOAJABLCDGLCPJDKGAAFCLLLI[source])
                    {
                        // Every sweep past depth 1 checks for abort before each unmarked source.
                        // An abort returns at once and leaves the moves already built in place.
                        if(checkAbort || depth > 1)
                        {
                            if(OJJNKOIGIFKANGCMBBEKEFJCOJOLJDLCMOEH())
                            {
                                return; 
                            }
                        }
                    
                        NJNLLOOHBNKJDCIFBOHIMCNLMICCILNGEAFO.Clear(); 

                        JAGDPBEMLJONOBAKADLOCCKADFPAMKBFFEKB(source, source, depth, targets); 

                        // A source with no target at this depth is marked and is never searched at
                        // greater depths in this call.
                        if(NJNLLOOHBNKJDCIFBOHIMCNLMICCILNGEAFO.Count == 0) 
                        {
                            HLLOLPCAOOKNOAJABLCDGLCPJDKGAAFCLLLI[source] = true; 

                            continue; 
                        }

                        foundAny = true;

                        // FCCADPECBJPGHCBIBLFINBKLNLOOCPCLBCDA is reused as a one-element source
                        // list, so it is emptied before this source goes in.
                        if(FCCADPECBJPGHCBIBLFINBKLNLOOCPCLBCDA.Count > 0)
                        {
                            FCCADPECBJPGHCBIBLFINBKLNLOOCPCLBCDA.Clear();
                        }

                        FCCADPECBJPGHCBIBLFINBKLNLOOCPCLBCDA.Add(source); 
                      
                        // The EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE call before the builder and the
                        // HGEANLNNAMODMCDMNINEAHHLOOEJFPGIHMDE call after it run once for each
                        // source that found targets.
                        EENFGIJOCGCMLMEHCHPAENBKODODCIAPHJHE(Belmebex.Game.MoveType.Attack);

                        GMAIMPNDDPEOBNONIENLLHKKLLBLPDHCLAMM(attackType, attackProps, FCCADPECBJPGHCBIBLFINBKLNLOOCPCLBCDA, NJNLLOOHBNKJDCIFBOHIMCNLMICCILNGEAFO, limit); 

                        HGEANLNNAMODMCDMNINEAHHLOOEJFPGIHMDE();
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Adds to NJNLLOOHBNKJDCIFBOHIMCNLMICCILNGEAFO the targets reached in exactly depth steps,
        /// following the Next list of the influence entry for (origin, current); origin stays fixed
        /// through the recursion. Example: with depth 2, each node n in the Next list of [origin,
        /// origin] is followed through [origin, n], and only the second-step nodes found in targets
        /// are added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void JAGDPBEMLJONOBAKADLOCCKADFPAMKBFFEKB(int origin, int current, int depth, Belmebex.GlobalUtil.FastArrayList_Int32_ReadOnly targets) 
        {
            #region Implementation

            // Only when the step count is used up is a node tested against targets, so nodes
            // passed at earlier steps are never added.
            if(depth == 0)
            {
                if(targets.Contains(current))
                {
                    NJNLLOOHBNKJDCIFBOHIMCNLMICCILNGEAFO.Add(current); 
                }
            }
            else
            {
                Belmebex.Game.Influence.Attack.Influence influence = BCDFDCIFIHHDNHKCKJOAHOOBOODFNEDMHENK.INPKGPEHMBLEFKLCJDKLBAIFNEPMELEHKEPB[origin, current];

                int[] nextArray = influence.Next.Array; 
                    
                for(int i = 0, nextCount = influence.Next.Count; i < nextCount; i++)
                {
                    JAGDPBEMLJONOBAKADLOCCKADFPAMKBFFEKB(origin, nextArray[i], depth - 1, targets); 
                }
            }

            #endregion
        }

        /// <summary>
        /// Builds hand-in moves. It first totals the resources and cards from HandInCards nodes in
        /// the chain. It then asks for collections that either extend that hand-in by one card or,
        /// when nothing was handed in, draw on the player's cards. Finally it passes on each
        /// collection with only the resources and cards it adds beyond the existing hand-in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BHOPKOOBEGDDHNPBPHGGMIHCAAIKIPPFFKCJ()
        {
            #region Implementation

            // A HandInCards node carrying this tag bit stops the method at once, so no hand-in
            // moves are built.
            const int HandInCardsTagWildcardTurnInDone = 256; 

            GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD.Clear();

            // Overwritten by each HandInCards node, so it ends as the last one's type; it keeps
            // the int.MaxValue start value when the chain has no such node.
            Belmebex.Game.ResourceType handedInResourceType = (Belmebex.Game.ResourceType) int.MaxValue;  
        
            int handedInResourceCount = 0; 

            // Walks the chain from AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO through
            // IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM links until null. The count is summed over all
            // HandInCards nodes, and their cards are gathered in
            // GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD.
            for(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE node = AHBEKBMLNKJOKKHLKCMGNDMHHCLHHNGNEIAO.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM; node != null; node = node.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA.IAAHAMPCGLOKPJCNGAELHHBPFOLKBKJAICOM)
            {
                if(node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == Belmebex.Game.MoveType.HandInCards)
                {
                    if( ((int)node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Tags & HandInCardsTagWildcardTurnInDone) == HandInCardsTagWildcardTurnInDone)
                    {
                        return; 
                    }

                    handedInResourceCount += node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ResourceCountHandInCards; 

                    GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD.AddCards(node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.GetCards()); 

                    handedInResourceType = node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ResourceTypeHandInCards; 
                }
            }

            // When the handed-in cards already number CountCards_Max_WithResourceCount, nothing is
            // generated.
            if(GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD.CardsCount == Belmebex.GlobalUtil.UtilConstants.CountCards_Max_WithResourceCount)
            {
                return; 
            }

            Belmebex.Game.CardCollectionResourceList cardCollections = Belmebex.Game.CardCollectionResourceList.CreateOrGetFromCache(); 
           
            // Computed with ResourceCount_ArmiesToAddCards_Max; the value feeds the queries and
            // also clips ArmiesToAdd results below.
            int armiesToAddPotential = KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.PlayerState.CalcArmiesToAddPotential(Belmebex.GlobalUtil.UtilConstants.ResourceCount_ArmiesToAddCards_Max); 

            IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.Clear(); 

            Belmebex.Game.CardCollection playerCards = KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.PlayerState.Cards; 
            
            // With cards already handed in, the working set is those cards plus one more. That
            // card is the first non-Wild handed-in card the player still holds; failing that, a
            // Wild is used when the flag is set or the player holds one.
            if(GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD.CardsCount > 0)
            {
                IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.AddCards(GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD); 

                bool cardAdded = false;

                if(!cardAdded)
                {
                    for(int i = 0, handedInCount = (int) GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD.CardsCount; i < handedInCount; i++)
                    {
                        Belmebex.Game.CardType card = GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD[i]; 

                        if(card != Belmebex.Game.CardType.Wild && playerCards.Contains(card))
                        {
                            IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.AddCard(card); 
                            cardAdded = true; 
                            break;
                        }
                    }
                }

                if(!cardAdded)
                {
                    if(FLJEJCIOAEBHHOBONCJPAJFDPKKAJGFDAPKK || playerCards.Contains(Belmebex.Game.CardType.Wild))
                    {                    
                        IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.AddCard(Belmebex.Game.CardType.Wild); 
                        cardAdded = true; 
                    }
                }

                if(cardAdded)
                {
                    // Minimum and maximum card counts both equal the working set's size, so only
                    // collections that use the whole extended set come back.
                    BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.GetPossibleCardCollections_HIC_AI(cardCollections, handedInResourceType, IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF, armiesToAddPotential, IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.CardsCount, IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.CardsCount, int.MinValue);
                }
            }
            else
            {
                // With nothing handed in, the whole hand is the working set, and the first query
                // asks for ArmiesToAdd collections of any size.
                IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.AddCards(playerCards); 

                BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.GetPossibleCardCollections_HIC_AI(cardCollections, Belmebex.Game.ResourceType.ArmiesToAdd, IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF, armiesToAddPotential, 0, int.MaxValue, armiesToAddPotential);

                // While the flag is set and no collection has been found, one more Wild is assumed
                // each round and the query is repeated.
                while(FLJEJCIOAEBHHOBONCJPAJFDPKKAJGFDAPKK && cardCollections.Count == 0)
                {
                    IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.AddCard(Belmebex.Game.CardType.Wild);

                    BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.GetPossibleCardCollections_HIC_AI(cardCollections, Belmebex.Game.ResourceType.ArmiesToAdd, IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF, armiesToAddPotential, 0, int.MaxValue, armiesToAddPotential);
                }

                // No HandInCards node was found on this branch, so the type is still int.MaxValue.
                // Clearing bit 0 gives int.MaxValue minus 1, which is then queried with up to
                // CountCards_Min_WithResourceCount cards.
                handedInResourceType = (Belmebex.Game.ResourceType) ((int) handedInResourceType & ~1); 

                BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.GetPossibleCardCollections_HIC_AI(cardCollections, handedInResourceType, IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF, armiesToAddPotential, 0, Belmebex.GlobalUtil.UtilConstants.CountCards_Min_WithResourceCount, int.MinValue);
            }

            Belmebex.Game.CardCollectionResourceList adjustedCollections = Belmebex.Game.CardCollectionResourceList.CreateOrGetFromCache(); 

            for(int i = 0; i < cardCollections.Count; i++)
            {
                Belmebex.Game.CardCollectionResource cardCollection = cardCollections[i];
    
                Belmebex.Game.ResourceType resourceType = cardCollection.ResourceType; 
                
                int resourceCount = cardCollection.ResourceCount; 

                // Only the gain over what was already handed in counts. A collection worth 10
                // after 6 were handed in yields 4; for ArmiesToAdd this is clipped, so with
                // armiesToAddPotential at 3 it yields 3.
                resourceCount -= handedInResourceCount; 

                if(resourceType == Belmebex.Game.ResourceType.ArmiesToAdd && resourceCount > armiesToAddPotential)
                {
                    resourceCount = armiesToAddPotential; 
                }

                // Collections that add nothing are dropped; each kept one lists only its cards not
                // already in the handed-in set.
                if(resourceCount > 0)
                {
                    IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.Clear(); 

                    IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.AddCards(cardCollection.Cards); 
                
                    IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.RemoveCards(GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD.Cards); 

                    adjustedCollections.Add(Belmebex.Game.CardCollectionResource.CreateOrGetFromCache(IALFHACOAENHMELBOMMNNIFHHDLJHKLDOAHF.CardsToInt, resourceCount, resourceType)); 
                }
            }

            // cardCollections goes back to the cache only after the loop has read every entry, and
            // adjustedCollections only after LMLHLEIPKPCDJHCBDONJIGIMDHBEGCBGEMNO has used it.
            cardCollections.ReturnToCache(); 

            LMLHLEIPKPCDJHCBDONJIGIMDHBEGCBGEMNO(adjustedCollections); 

            adjustedCollections.ReturnToCache(); 

            #endregion
        }

        #endregion

        #region Hand in cards moves
        
        /// <summary>
        /// Entry point for hand-in moves. It returns after a failed guard or a None status. For
        /// Regular it builds hand-in moves when HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB is zero, or
        /// when the IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL entry for HandInCards is above zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HIFLAENNOKMMJNPKIBEPBDFLPAMEGDAOJIOO()
        {
            #region Implementation

            if(!PHOKJPKFIFBKHGBCBPCCEBNKCEDBAMHEECGA())
            {
                return; 
            }

            if(KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStatus == (Belmebex.Game.GameStatusType) Belmebex.Game.GameStatusType.None)
            {
                return;
            }
                                    
            if(KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStatus == (Belmebex.Game.GameStatusType) Belmebex.Game.GameStatusType.Regular)
            {
                if(HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB == 0)
                {
                    BHOPKOOBEGDDHNPBPHGGMIHCAAIKIPPFFKCJ(); 
                }
                else if(IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int) Belmebex.AI_Shared.Node.GenerateNodes_Type2.HandInCards)] > 0)
                {
                    BHOPKOOBEGDDHNPBPHGGMIHCAAIKIPPFFKCJ();
                }
            }

            #endregion
        }
        
        #endregion

        #endregion Methods
    
    }
}

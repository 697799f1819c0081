/*
 * Builds, replays and scores branches of a search tree of candidate moves, where each node holds
 * one move and an optional list of child nodes, and each list points to its first node. The
 * recursive replayer creates one child per move in a sequence, using the node factory to check
 * each move against the game state, and stops a branch at the first rejected move. The
 * card-scaling method rebuilds a chain's moves and cards in two shared scratch collections,
 * replays the sequence under each card-receiving child and shrinks the resulting score gain by the
 * draws still needed. The post-order list walk and the validity check for Cards chains both follow
 * first-child links. The remaining boolean gates decide whether card, attack, end-turn and road
 * actions are open, from per-move-type counters and the current player's turn state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using IMJPBDFHHMAAPHOLCDHIOKKGDBJKAEHAEDGG = LCMHEHIBHFMCNHBBLLFAKIDJFGOMEMBGJAKP.IMJPBDFHHMAAPHOLCDHIOKKGDBJKAEHAEDGG;

namespace FALJKMNFICNMODCLKCOGABJAFLLACEBLDDEK
{
    partial class FHMGBBAAIDODOHAEAFHHHENCCFEBPIPAJLNF : IMJPBDFHHMAAPHOLCDHIOKKGDBJKAEHAEDGG
    {
        /// <summary>
        /// Accepts any non-Cards move; for a Cards move, hand-in flag bits 4 or 8 need a non-empty
        /// child list, and bit 2 also needs the first child to be a MoveArmies_ToAttack move. It
        /// then follows first-child links from this node downward and rejects the chain if any move
        /// on it, this one included, carries the CollectCards tag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool EIHIODBDIGALEJPECGOIFFIHGBPHAPDBEJML(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE node)
        {
            if (node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type != MoveType.Cards)
            {
                return true;
            }
            if (((int)node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ResourceTypeHandInCards & 4) == 4 || ((int)node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ResourceTypeHandInCards & 8) == 8)
            {
                if (node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI == null || node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.Count == 0)
                {
                    return false;
                }
            }
            if (((int)node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.ResourceTypeHandInCards & 2) == 2)
            {
                if (node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI == null || node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.Count == 0)
                {
                    return false;
                }
                if (node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type != MoveType.MoveArmies_ToAttack)
                {
                    return false;
                }
            }
            // The walk ends once a node has no child list or its list has no first node, so a
            // chain with no CollectCards tag returns true.
            while (true)
            {
                if ((node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Tags & MoveTag.CollectCards) == MoveTag.CollectCards)
                {
                    return false;
                }
                PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE next = null;
                if (node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI != null)
                {
                    next = node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF;
                }
                node = next;
                if (node == null)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks the tree depth first, descending only through nodes whose
        /// CJIEBJCFLDNDKCDAOGAAGBNNBHLLIOPBILLE counter is non-zero or whose move is a Cards move.
        /// Nested lists are finished before their parent list runs its own bit-32 step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FANALLPDDPKLPFAAANHPGMINMKPOJPJAJAJP(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA list)
        {
            // The count is read once, so the loop covers only the entries present when it starts.
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE node = list[i];
                if (node.CJIEBJCFLDNDKCDAOGAAGBNNBHLLIOPBILLE != 0 || node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == MoveType.Cards)
                {
                    if (node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI != null)
                    {
                        FANALLPDDPKLPFAAANHPGMINMKPOJPJAJAJP(node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI);
                    }
                }
            }
            // NAKNBEMMLOGLFFNELNEBINKMHFIOLJKKMEEO is held false only while
            // BMGFECFJKOPIHMLIDMEKMLPIDAPJCMKGAFFI runs on the list's first node, and is set back
            // to true afterwards.
            if (((int)list.FINPJKBOIAGJMNHPFEEHADDHFDLCOGEKPHGF & 32) == 32)
            {
                NAKNBEMMLOGLFFNELNEBINKMHFIOLJKKMEEO = false;
                BMGFECFJKOPIHMLIDMEKMLPIDAPJCMKGAFFI(list.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF);
                NAKNBEMMLOGLFFNELNEBINKMHFIOLJKKMEEO = true;
            }
        }

        /// <summary>
        /// Discounts the score gain of children that receive cards, in proportion to how many draws
        /// are still needed to own every card the chain's Cards moves require.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void JILIHLDPJIIEJALMIHBMADCHACIMOFBCBPPH(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA list)
        {
            // Both scratch collections are shared fields, so each call starts by emptying them;
            // the move list is then replayed under every card-receiving child below.
            GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD.Clear();
            FHFKLLCGMBLMGEEPABCNFGFBOKBEFDAAMLFJ.Clear();

            {
                PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE node = list.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF;
                // Follows first-child links from the list's first node, keeping each move in order
                // and adding up the cards of every Cards move.
                while (node != null)
                {
                    FHFKLLCGMBLMGEEPABCNFGFBOKBEFDAAMLFJ.Add(node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK);
                    if (node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.Type == MoveType.Cards)
                    {
                        GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD.AddCards(node.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.GetCards());
                    }
                    if (node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI != null)
                    {
                        node = node.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.JPCPFNOEKNLBAGOJMCBLJPAEFEEKGAHGAJFF;
                    }
                    else
                    {
                        node = null;
                    }
                }
            }

            int[] ownedCounts = KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.PlayerState.Cards.CardTypesCount;
            int[] neededCounts = GLIMPIBDOFNOEMFKPOCIOPMIGEFHIPAFKDPD.CardTypesCount;

            int missingCards = 0;
            // Counts only shortfalls, so surplus cards of one type never offset missing cards of
            // another; neededCounts must be at least as long as ownedCounts. Example: owned
            // {1,0,3} and needed {2,2,1} give 1 + 2 = 3 missing.
            for (int i = 0; i < ownedCounts.Length; ++i)
            {
                if (ownedCounts[i] < neededCounts[i])
                {
                    missingCards += neededCounts[i] - ownedCounts[i];
                }
            }

            // The per-draw chance of a card is the joker chance plus the non-joker chance, and it
            // is fixed at 1 when card picking uses the Reinforcement type.
            float cardChance = BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.ChanceAtJoker + BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.ChanceAtNonJoker;
            if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStateConstant.CardPickingType == BattleType.Reinforcement)
            {
                cardChance = 1f;
            }

            // Example: 3 missing cards at a 0.5 chance give 6 expected draws; the value is used
            // only when at least one card is missing.
            float drawsNeeded = (1f / cardChance) * missingCards;

            if (missingCards > 0)
            {
                // Children are visited from the last index down to the first.
                for (int i = list.Count - 1; i >= 0; --i)
                {
                    PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE child = list[i];
                    if (child.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.CountCardsReceived != 0)
                    {
                        float scoreBefore = child.CLPMNKHLGIPPJDPIBOBLLDCNJBOAPKBHGCLK;

                        // The same surrounding pair of calls as the recursive replayer:
                        // MJGLGCNCJCDBDECLOPAEAIOALPJGGBAGJBGE before the sequence is replayed
                        // under the child and FPGNNLDHOLGICKNAHHLNIEEEFLDMEMKBMFHA after it.
                        MJGLGCNCJCDBDECLOPAEAIOALPJGGBAGJBGE(child);
                        DFJBCJPGKFJLBMMAMKDMINNIBPBKFMODMIFF(child, FHFKLLCGMBLMGEEPABCNFGFBOKBEFDAAMLFJ, 0);
                        FPGNNLDHOLGICKNAHHLNIEEEFLDMEMKBMFHA(child);

                        float scoreGain = child.CLPMNKHLGIPPJDPIBOBLLDCNJBOAPKBHGCLK - scoreBefore;

                        // Only the part of the score gained by the replay is scaled. Example: a
                        // gain of 12, 1 card received and 6 draws needed leave the score at its
                        // old value plus 2.
                        child.CLPMNKHLGIPPJDPIBOBLLDCNJBOAPKBHGCLK = scoreBefore + (scoreGain * child.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.CountCardsReceived) / drawsNeeded;
                    }
                }
            }
        }

        /// <summary>
        /// Takes a node from the factory for the parent's child list and, when the move is allowed,
        /// builds the move into it with the candidate's hash. A rejected move sends the node back
        /// to the cache and yields null, which callers read as an end of the branch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE GLPADNCLAFBGODGHKLMMIPDAGIEKEDACKNJP(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE parent, MoveAI move)
        {
            PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE child = PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE.IFIMHPJLGPLMFHKGOLIFEMLBCIPIKBPKPMGF(parent.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI);

            switch (move.Type)
            {
                case MoveType.MoveArmies_All:
                case MoveType.MoveArmies_ToAdjacentOnly:
                case MoveType.MoveArmies_ToAttack:
                    {
                        // Army moves are checked using the first four original parameters.
                        if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.IsMoveArmiesAllowed(move.ParametersOriginal[0], move.ParametersOriginal[1], move.ParametersOriginal[2], move.ParametersOriginal[3]).Succes)
                        {
                            KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.Create_Move(move.Type, move.ParametersOriginal, child.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK, move.GetHashCode());
                        }
                        else
                        {
                            child.ReturnToCache();
                            child = null;
                        }
                        break;
                    }
                case MoveType.DrawCard:
                case MoveType.Reinforce:
                case MoveType.CardsEnd:
                case MoveType.Cards:
                    {
                        KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.Create_Move(move.Type, move.ParametersOriginal, child.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK, move.GetHashCode());
                        break;
                    }
                case MoveType.ActivateRoad:
                case MoveType.DestroyRoad:
                    {
                        KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.Create_Move(move.Type, move.ParametersOriginal, child.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK, move.GetHashCode());
                        break;
                    }
                case MoveType.AttackSpecial:
                case MoveType.Attack_RegularBased:
                    {
                        // Both attack kinds are checked with Is_AttackSpecial_Allowed, using the
                        // first three original parameters.
                        if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.Is_AttackSpecial_Allowed(move.ParametersOriginal[0], move.ParametersOriginal[1], move.ParametersOriginal[2]))
                        {
                            KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.Create_Move(move.Type, move.ParametersOriginal, child.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK, move.GetHashCode());
                        }
                        else
                        {
                            child.ReturnToCache();
                            child = null;
                        }
                        break;
                    }
                // Any other move type still yields the fresh node, but Create_Move is not called
                // on it.
                default:
                    {
                        break;
                    }
            }

            return child;
        }

        /// <summary>
        /// Replays moves from index onward as a single chain, where each accepted move becomes the
        /// child of the one before it. The chain stops at the end of the list or at the first
        /// rejected move, and the moves after that one are not built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DFJBCJPGKFJLBMMAMKDMINNIBPBKFMODMIFF(PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE parent, List<MoveAI> moves, int index)
        {
            if (index >= moves.Count)
            {
                return;
            }

            // The child list is created on first use, with the parent passed to the factory.
            if (parent.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI == null)
            {
                parent.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI = PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.DLOAAMLPLBDPDFJMOMHFBKEGCKGEFMJHPLMA.IFIMHPJLGPLMFHKGOLIFEMLBCIPIKBPKPMGF(5, parent);
            }

            MoveAI move = moves[index];

            PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE child = GLPADNCLAFBGODGHKLMMIPDAGIEKEDACKNJP(parent, move);

            if (child == null)
            {
                return;
            }

            // A child whose move hash is already keyed in the list replaces the older entry: the
            // key is removed, and the older node is removed too unless its looked-up position is
            // int.MinValue.
            if (parent.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.FPHPJAHGKCAKMNELBJPGGEKGNNAKPMNAAOBD.ContainsKey(child.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.GetHashCode()))
            {
                int position = parent.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.GIIPNEEGDCIIECHBBMNKKDEOCLHKDIBMBBOO(child.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.GetHashCode());
                parent.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.FPHPJAHGKCAKMNELBJPGGEKGNNAKPMNAAOBD.Remove(child.MGHMJLNCEJACLBNCPACDLJJDCBHJOPIFKCJK.GetHashCode());
                if (position != int.MinValue)
                {
                    parent.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.RemoveAt(position, false, true);
                }
            }

            LHLADIGGOCDKGMMONKABGGGNHDLBAIBPMOCI(child);
            parent.GMBBGNECKCOOMPDEAGADKAIGIKJIDNFHENAI.Add(child);

            // Each node is set up with three calls before its own subtree is built.
            // FPGNNLDHOLGICKNAHHLNIEEEFLDMEMKBMFHA runs only after the whole subtree has returned,
            // so calls for deeper nodes finish first.
            MJGLGCNCJCDBDECLOPAEAIOALPJGGBAGJBGE(child);
            CBPBCDBIBEJHEDOBCNGIEMHCINLNKIFFONKP(child);
            BMGFECFJKOPIHMLIDMEKMLPIDAPJCMKGAFFI(child);

            DFJBCJPGKFJLBMMAMKDMINNIBPBKFMODMIFF(child, moves, index + 1);

            FPGNNLDHOLGICKNAHHLNIEEEFLDMEMKBMFHA(child);
        }

        /// <summary>
        /// Ending the turn is open once any CardsEnd move is counted, and otherwise whenever the
        /// turn itself allows it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool JFKBOAHOCBFBLMBMEMHOHLDAOMNGKLEBPAFN()
        {
            if (IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.CardsEnd)] > 0)
            {
                return true;
            }

            return KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.CanEndTurn();
        }

        /// <summary>
        /// Attacking is refused while the armies still to move exceed ArmiesMovementMax, and
        /// otherwise follows CanAttack.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool LFLHNJHEOBKIEEEIACGOMONBFHALHJGMKEJG()
        {
            if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.ArmiesToMove > BEPANKAMFBFHEEEDJKPNOEMELHPBICNJCCMO.ArmiesMovementMax)
            {
                return false;
            }

            return KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.CanAttack();
        }

        /// <summary>
        /// Card play is closed once any CardsEnd move is counted. When
        /// HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB is zero it also needs
        /// KKDOOKACKBGIIJPEKAPGPPIANMGOKFJKJHDP to be true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool PHOKJPKFIFBKHGBCBPCCEBNKCEDBAMHEECGA()
        {
            if (IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.CardsEnd)] > 0)
            {
                return false;
            }

            if (HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB == 0)
            {
                if (KKDOOKACKBGIIJPEKAPGPPIANMGOKFJKJHDP == false)
                {
                    return false;
                }
            }
            else if (HIPFKBKHFOEOOJHCBIOEJDDCPLGLHOPALFBB > 0)
            {
                if (IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.Cards)] == 0)
                {
                    return false;
                }
                if (IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.Attack_RegularBased)] > 0)
                {
                    return false;
                }
                if (IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.AttackSpecial)] > 0)
                {
                    return false;
                }
                if (IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.DestroyRoad)] > 0)
                {
                    return false;
                }
                if (IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.CardsEnd)] > 0)
                {
                    return false;
                }
                if (IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.MoveArmies_ToAttack)] > 0)
                {
                    return false;
                }
            }

            // Even when the counters allow card play, it is refused unless the game is in Normal
            // status and the turn has not moved or reinforced and has no road actions or armies
            // left to place.
            if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.GameStatus != GameStatusType.Normal)
            {
                return false;
            }

            if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.HasMoved)
            {
                return false;
            }
            if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.HasReinforced)
            {
                return false;
            }
            if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.RoadActionCountToDo > 0)
            {
                return false;
            }
            if (KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.ArmiesToAdd > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Road activation changes are closed once any CardsEnd move is counted, and otherwise
        /// follow CanChangeActivationRoad.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool NLANFMBPKCNCNLFONJHPDNHKAHNPGNACGILK()
        {
            if (IENOCIODBNIIKBBPGAIMKEJOBHPDILEFKBFL[Belmebex.GlobalUtil.UtilMathematics.FlagEnumValToSequentialVal((int)MoveType.CardsEnd)] > 0)
            {
                return false;
            }

            return KAPGJKOFDAANEHHDAFCPGDMFNFGPJFKBKFMB.PlayerTurn.CanChangeActivationRoad();
        }
    }
}

/*
 * Provides a base for an AI bot that caches a snapshot of game state and forwards move atoms to
 * hooks that subclasses implement. InitAtStartCalculateBestMove fills the cached state, arrays,
 * counts and per-game settings from an incoming state. ApplyMoveForward and ApplyMoveBackward walk
 * a move's atom list and send each recognised atom to one of the three abstract On...Atom hooks.
 * UpdateMetrics hands one vector to every object in primaryMetrics and then in secondaryMetrics.
 */
namespace MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG
{
    internal abstract class BotBase
    {
        internal Belmebex.Game.GameStateVolatileAI gameState;
        /// <summary>
        /// The instance counter and hash of the cached state are stored so the next init call can
        /// pass them, with the incoming state, to the new-state check.
        /// </summary>
        private int gameStateInstanceCounter;
        private uint gameStateHashCode;
        internal Belmebex.Game.TerritoryStateBase[] territories;
        /// <summary>
        /// These counts are set only when a new game is detected, from the array lengths, so later
        /// states of the same game leave them unchanged.
        /// </summary>
        internal int territoryCount;
        internal Belmebex.Game.PlayerStateBase[] players;
        internal int playerCount;
        internal Belmebex.Game.ContinentStateBase[] continents;
        internal int continentCount;
        internal bool isInitBattle;
        internal int cardsMaxPerTurn;
        internal Belmebex.Game.CardChanceCalculator cardChanceCalculator;
        internal int currentPlayer;
        internal OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP helper;
        /// <summary>
        /// Both lists start empty, and while both are empty the apply methods decode no atoms and
        /// call no hooks.
        /// </summary>
        internal System.Collections.Generic.List<CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM> primaryMetrics;
        internal System.Collections.Generic.List<CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM> secondaryMetrics;
        internal System.Collections.Generic.List<CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>[] metricGroups;
        /// <summary>
        /// Each hook receives the atom's payload ints in slot order after the type tag, plus the
        /// direction of the list the atom came from.
        /// </summary>
        internal abstract void OnBlockAtom(int value1, int value2, Belmebex.Game.MoveDirectionType direction);
        internal abstract void OnPositionAtom(int value1, int value2, int value3, int value4, int value5, Belmebex.Game.MoveDirectionType direction);
        internal abstract void OnTerritoryAtom(int value1, int value2, int value3, int value4, Belmebex.Game.MoveDirectionType direction);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal BotBase(OEDACMEDEDFBFMDKBHGAEFPHJDMEIIAIMGJE.JENCKJEGFHGBLGLBFMFGPLMABMKCGBBFIGHP botHelper) {
            primaryMetrics = new System.Collections.Generic.List<CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>();
            secondaryMetrics = new System.Collections.Generic.List<CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>();
            helper = botHelper;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void InitAtStartCalculateBestMove(Belmebex.Game.GameStateVolatileAI state)
        {
            bool isNewGame = false;
            bool isNewState = false;
            // This check receives the previously cached state, hash and counter before any of them
            // is overwritten, and its two flags decide how much of the cache is refreshed below.
            HOJKDJDNDADLHJPEKHNOHEGLLEMLOLMPDGHL.LELDOBEKKOFPBAFICKGCBHDHHLNGKKFGIKFH.DNMEOKMOBDONDKDNIMAFLHGNGNFEBONOCPJN(gameState, gameStateHashCode, gameStateInstanceCounter, state, out isNewGame, out isNewState);
            // The helper is initialised on every call, whether or not the state is new.
            helper.InitAtStartCalculateBestMove(state);
            if (isNewState)
            {
                gameState = state;
                gameStateHashCode = gameState.HashCode;
                gameStateInstanceCounter = gameState.InstanceCounter;
                // The territory, continent and player arrays are fetched again for every new
                // state, even within the same game.
                gameState.GetAllObjects(out territories, out continents, out players);
                currentPlayer = gameState.PlayerTurn.Player;
                if (isNewGame)
                {
                    // These per-game settings are read once per game from the constant part of the
                    // state.
                    isInitBattle = gameState.GameStateConstant.BattleType == Belmebex.Game.BattleType.Init;
                    cardsMaxPerTurn = gameState.GameStateConstant.RuleProfile.CardsMaxPerTurn;
                    cardChanceCalculator = gameState.GameStateConstant.RuleProfile.CardChanceCalculator;
                    territoryCount = territories.Length;
                    continentCount = continents.Length;
                    playerCount = players.Length;
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void ApplyMoveForward(Belmebex.Game.MoveBase move)
        {
            // When no metrics are registered, the whole move is skipped and no hook is called.
            if (primaryMetrics.Count + secondaryMetrics.Count > 0)
            {
                Belmebex.Game.MoveAtomList atoms = move.AtomsForward;
                for (int count = atoms.Count, i = 0; i < count; i++)
                {
                    Belmebex.GlobalUtil.FastArrayList_Int32_NoBitIndex atom = atoms[i];
                    // Slot 0 of each atom holds its type tag and the following slots hold its
                    // payload; for example, a BlockForward atom [tag, a, b] becomes OnBlockAtom(a,
                    // b, Forward).
                    Belmebex.Game.MoveAtomType atomType = (Belmebex.Game.MoveAtomType)atom[0];
                    // Atoms whose type is not one of the three tested here are ignored.
                    if (atomType == Belmebex.Game.MoveAtomType.PositionForward)
                    {
                        int value1 = atom[1];
                        int value2 = atom[2];
                        int value3 = atom[3];
                        int value4 = atom[4];
                        int value5 = atom[5];
                        OnPositionAtom(value1, value2, value3, value4, value5, Belmebex.Game.MoveDirectionType.Forward);
                    }
                    else if (atomType == Belmebex.Game.MoveAtomType.BlockForward)
                    {
                        int blockValue1 = atom[1];
                        int blockValue2 = atom[2];
                        OnBlockAtom(blockValue1, blockValue2, Belmebex.Game.MoveDirectionType.Forward);
                    }
                    else if (atomType == Belmebex.Game.MoveAtomType.Territory)
                    {
                        int territoryValue1 = atom[1];
                        int territoryValue2 = atom[2];
                        int territoryValue3 = atom[3];
                        int territoryValue4 = atom[4];
                        OnTerritoryAtom(territoryValue1, territoryValue2, territoryValue3, territoryValue4, Belmebex.Game.MoveDirectionType.Forward);
                    }
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void ApplyMoveBackward(Belmebex.Game.MoveBase move)
        {
            if (primaryMetrics.Count + secondaryMetrics.Count > 0)
            {
                // This reads the backward list but matches the same PositionForward, BlockForward
                // and Territory tags as the forward pass, and only the direction passed to the
                // hooks differs.
                Belmebex.Game.MoveAtomList atoms = move.AtomsBackward;
                for (int count = atoms.Count, i = 0; i < count; i++)
                {
                    Belmebex.GlobalUtil.FastArrayList_Int32_NoBitIndex atom = atoms[i];
                    Belmebex.Game.MoveAtomType atomType = (Belmebex.Game.MoveAtomType)atom[0];
                    if (atomType == Belmebex.Game.MoveAtomType.PositionForward)
                    {
                        int value1 = atom[1];
                        int value2 = atom[2];
                        int value3 = atom[3];
                        int value4 = atom[4];
                        int value5 = atom[5];
                        OnPositionAtom(value1, value2, value3, value4, value5, Belmebex.Game.MoveDirectionType.Backward);
                    }
                    else if (atomType == Belmebex.Game.MoveAtomType.BlockForward)
                    {
                        int blockValue1 = atom[1];
                        int blockValue2 = atom[2];
                        OnBlockAtom(blockValue1, blockValue2, Belmebex.Game.MoveDirectionType.Backward);
                    }
                    else if (atomType == Belmebex.Game.MoveAtomType.Territory)
                    {
                        int territoryValue1 = atom[1];
                        int territoryValue2 = atom[2];
                        int territoryValue3 = atom[3];
                        int territoryValue4 = atom[4];
                        OnTerritoryAtom(territoryValue1, territoryValue2, territoryValue3, territoryValue4, Belmebex.Game.MoveDirectionType.Backward);
                    }
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void UpdateMetrics(BOGPCKLCCEAOJPHFPMFDCAADNKMFGFHDOJOG.JBBIMDILKIOJGEKKNKMGEPDKICLMIJLEGODC vector)
        {
            // Primary metrics are updated before secondary ones, and every metric receives the
            // same vector.
            int count = primaryMetrics.Count;
            for (int i = 0; i < count; i++)
            {
                primaryMetrics[i].FJHOOODIDBDFPMHMONJHAOGDMNKIMJPLEAHK(vector);
            }
            count = secondaryMetrics.Count;
            for (int i = 0; i < count; i++)
            {
                secondaryMetrics[i].FJHOOODIDBDFPMHMONJHAOGDMNKIMJPLEAHK(vector);
            }
        }
    }
}

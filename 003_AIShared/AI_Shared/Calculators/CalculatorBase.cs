/*
 * Abstract base for calculators that keep references to a game state's territory, continent and
 * player arrays and its armies-lost table, and refresh them only when a change checker reports
 * that a different state instance was passed in. Subclasses supply Reset, Rebuild and
 * GetInfluence. The influence-update and move hooks are empty virtual methods, so a subclass
 * overrides only the events it needs. InitAtStartCalculateBestMove must run before the arrays or
 * counts are read, since they start out null and zero.
 */
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.Game.Influence;
using Belmebex.GlobalUtil;

namespace AI_Shared.Calculators
{
    internal abstract class CalculatorBase : ICalculator
    {
        #region Initialized Data

        /// <summary>
        /// The stored instance, its hash code and its instance counter are what the change checker
        /// compares against the incoming state on the next call.
        /// </summary>
        private GameStateVolatileBase gameState;
        private int instanceCounter;
        private uint hashCode;
        internal Belmebex.Game.TerritoryStateBase[] territories;
        /// <summary>
        /// Set from the array length only when the checker asks for a rebuild, not on every
        /// instance change.
        /// </summary>
        internal int territoryCount;
        internal Belmebex.Game.ContinentStateBase[] continents;
        internal int continentCount;
        internal Belmebex.Game.PlayerStateBase[] players;
        internal int playerCount;
        internal int[,] armiesLost;
        internal FastArrayList_Int32 reusableList = new(false); // Reused for any purpose

        /// <summary>
        /// Only read and written through FreezeState; nothing in this class acts on it.
        /// </summary>
        private bool freezeState;

        #endregion Initialized Data

        #region Object Reset and Rebuild

        internal abstract void Reset();

        internal abstract void Rebuild();

        public abstract Belmebex.Game.Influence.Influence GetInfluence(int territoryIndex, int playerIndex);

        #endregion Object Reset and Rebuild

        #region Calculator Initialize Data

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal CalculatorBase()
        {
        }

        /// <summary>
        /// The perPlayer flag is not read by this base implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual void InitAtStartCalculateBestMove(GameStateVolatileBase gs, bool perPlayer)
        {
            var rebuildObjects = false;
            // Compares the cached state, hash and counter with gs and reports both whether the
            // instance changed and whether the cached objects need rebuilding.
            Utilities.GameStateChangeChecker.Check(gameState, hashCode, instanceCounter, gs, out rebuildObjects, out var instanceChanged);
            if (instanceChanged)
            {
                gameState = gs;
                hashCode = gameState.HashCode;
                instanceCounter = gameState.InstanceCounter;
                // The out parameters replace all three cached arrays at once, so they always come
                // from the same state instance.
                gameState.GetAllObjects(out territories, out continents, out players);
                armiesLost = gameState.Terr_SourceDest_ArmiesLost;

                // The counts are recomputed only in this branch; an instance change without a
                // rebuild keeps the earlier counts.
                if (rebuildObjects)
                {
                    territoryCount = territories.Length;
                    continentCount = continents.Length;
                    playerCount = players.Length;
                }
            }
        }

        #endregion Calculator Initialize Data

        #region Calculator Influence Modification

        /// <summary>
        /// This and the hooks below do nothing by default, so calling them on a subclass that
        /// doesn't override them has no effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void UpdateInfluenceModifyTerritory(int troops, int territoryIndex)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void UpdateInfluenceOccupyTerritory(int source, int destination, int troops, int playerIndex)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void UpdateInfluenceChangeArmiesLost(int playerIndex, int destination, int troops, int battleSeed)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void UpdateInfluenceReceiveCards(int playerIndex, int[] oldCards)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void UpdateInfluenceRemoveCards(int playerIndex, int[] cards)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void UpdateInfluenceChangeRoadIsActivated(int roadID, bool isActivated)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ExecuteMove_Started(MoveBase move, MoveDirectionType moveDir)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ExecuteMove_Ended(MoveBase move, MoveDirectionType moveDir)
        {
        }

        #endregion Calculator Influence Modification

        #region Property get, set

        /// <summary>
        /// A plain stored flag for callers and subclasses; setting it triggers no other work here.
        /// </summary>
        public bool FreezeState { [MethodImpl(MethodImplOptions.NoInlining)] get => freezeState; [MethodImpl(MethodImplOptions.NoInlining)] set => freezeState = value; }

        #endregion Property get, set

        #region Method Object Abstraction
        #endregion Method Object Abstraction

        #region Auxiliary Object Abstraction
        #endregion Auxiliary Object Abstraction

        #region Interface Object Abstraction
        #endregion Interface Object Abstraction

        #region Abstract Object Abstraction
        #endregion Abstract Object Abstraction

        #region External Object Abstraction
        #endregion External Object Abstraction
    }
}

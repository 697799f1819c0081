/*
 * Supplies the turn rules for a GameStateVolatileAI, reusing the state and checks of
 * PlayerTurnBase without any change notifications. It replaces the attack test with a direct scan
 * of territories and their neighbors. It also suspends the forced card hand-in while the game
 * state's MoveStack holds entries, which keeps CanAttack and CanMove from being blocked by a full
 * hand during that time.
 */
using System;
using Belmebex.Map.Roads;
using Belmebex.GlobalUtil;



namespace Belmebex.Game
{
    public class PlayerTurnAI : PlayerTurnBase
    {
        #region Constructors and methods

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PlayerTurnAI(GameStateVolatileAI gsVol)
            :
            base(gsVol)
        {
            _gsVolAI = gsVol;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PlayerTurnAI(int[] playerTurnArray, GameStateVolatileAI gsVol)
            :
            base(playerTurnArray, gsVol)
        {
            _gsVolAI = gsVol;
        }

        #endregion

        #region Public properties

        public PlayerStateAI PlayerState
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _gsVolAI.GetPlayerState(_player);
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Returns true when some owned territory has more than one army and a neighbor owned by a
        /// different player, with owner Int32.MinValue excluded. For example, with _player 1, a
        /// territory of 3 armies next to one owned by player 2 gives true, while a territory of 1
        /// army is skipped whatever its neighbors.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override Boolean CanAttack_Territory()
        {
            TerritoryStateBase[] allTerritories;
            

            _gsVolBase.GetAllObjects(out allTerritories);
            PlayerStateBase player = _gsVolBase.GetPlayerState(_player);
            FastArrayList_Int32_ReadOnly territories = player.Territories;
            Int32 territoryCount = territories.Count;
            for (Int32 i = 0; i < territoryCount; i++)
            {
                TerritoryStateBase t = allTerritories[territories[i]];
                if (t.Armies > 1)
                {
                    FastArrayList_Int32_ReadOnly neighbors = t.Neighbors;
                    Int32 neighborCount = neighbors.Count;
                    for (Int32 n = 0; n < neighborCount; n++)
                    {
                        TerritoryStateBase nS = allTerritories[neighbors[n]];
                        if (nS.Player != _player && nS.Player != Int32.MinValue)
                            return (true);
                    }
                }
            }

            return (false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Boolean MustHandInCards()
        {
            // A non-empty MoveStack overrides the card-limit rule entirely; only an empty stack
            // falls through to the base CardsCount comparison.
            if (_gsVolAI.MoveStack.Count > 0)
                return (false);

            return (base.MustHandInCards());
        }

        #endregion

        #region Private data

        /// <summary>
        /// The same object as _gsVolBase, kept with its AI type for GetPlayerState and MoveStack.
        /// </summary>
        protected GameStateVolatileAI _gsVolAI;
        #endregion
    }
}

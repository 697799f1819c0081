/*
 * Extends the AI turn to a GameStateVolatileAIFOW. Both constructors pass the state to
 * PlayerTurnAI and keep it again under the FOW type, and PlayerState hides the inherited property
 * to return the FOW player state. The attack, move and card rules are inherited unchanged from
 * PlayerTurnAI and PlayerTurnBase.
 */
namespace Belmebex.Game
{
    public class PlayerTurnAIFOW : PlayerTurnAI
    {
        #region Constructors and methods

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PlayerTurnAIFOW(GameStateVolatileAIFOW gsVol)
            :
            base(gsVol)
        {
            _gsVolAIFOW = gsVol;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PlayerTurnAIFOW(int[] playerTurnArray, GameStateVolatileAIFOW gsVol)
            :
            base(playerTurnArray, gsVol)
        {
            _gsVolAIFOW = gsVol;
        }

        #endregion

        #region Public properties

        public PlayerStateAIFOW PlayerState
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _gsVolAIFOW.GetPlayerState(_player);
            }
        }

        #endregion

        #region Private data

        /// <summary>
        /// Holds the same object as _gsVolAI and _gsVolBase.
        /// </summary>
        protected GameStateVolatileAIFOW _gsVolAIFOW;

        #endregion
    }
}

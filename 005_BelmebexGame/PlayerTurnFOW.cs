/*
 * Specializes PlayerTurn for a GameStateVolatileFOW. The state object is passed up to PlayerTurn,
 * so the notifying setters report to it. It is also kept under its FOW type for PlayerState, which
 * hides the inherited property and returns PlayerStateFOW. All turn rules, including the attack
 * test, come from PlayerTurn and PlayerTurnBase.
 */
using System;



namespace Belmebex.Game
{
    [Serializable]
    public class PlayerTurnFOW : PlayerTurn
    {
        #region Constructors and methods

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PlayerTurnFOW(GameStateVolatileFOW gsVol)
            :
            base(gsVol)
        {
            _gsVolFOW = gsVol;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PlayerTurnFOW(int[] playerTurnArray, GameStateVolatileFOW gsVol)
            :
            base(playerTurnArray, gsVol)
        {
            _gsVolFOW = gsVol;
        }

        #endregion

        #region Public properties

        public PlayerStateFOW PlayerState
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _gsVolFOW.GetPlayerState(_player);
            }
        }

        #endregion

        #region Private data

        /// <summary>
        /// Holds the same object as _gsVol and _gsVolBase.
        /// </summary>
        protected GameStateVolatileFOW _gsVolFOW;
        #endregion
    }
}

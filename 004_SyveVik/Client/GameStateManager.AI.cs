using System;
using Belmebex.AI_lib;

namespace Belmebex.Client
{
    partial class GameStateManager
    {
        /// <summary>
        /// Stops an AI calculation that is running, so that _switchAI is set soon.
        /// </summary>
        internal void InterruptAI()
        {
            // A set _switchAI means no calculation is queued or running, so there is nothing to
            // stop.
            if (this._switchAI.WaitOne(0))
                return;

            if (this._gsReal != null && this._bmcb_Players != null)
            {
                BestMoveCalculatorBase bmcb = this._bmcb_Players[this._gsReal.PlayerTurn.Player];
                if (bmcb != null)
                    bmcb.StopCalculateBestMove();
            }
            this._bmc_Default.StopCalculateBestMove();
        }
    }
}

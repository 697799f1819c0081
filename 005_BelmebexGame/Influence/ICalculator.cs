using System;

namespace Belmebex.Game.Influence
{
    /// <summary>
    /// Keeps influence values per territory and player in step with game changes reported through
    /// its update and move callbacks.
    /// </summary>
    public interface ICalculator
    {
        /// <summary>
        /// Gets or sets a value indicating whether [freeze state].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [freeze state]; otherwise, <c>false</c>.
        /// </value>
        bool FreezeState { get; set; }

        void UpdateInfluenceModifyTerritory(int territory, int player);

        /// <summary>
        /// Reports an occupation from source into dest, with the armies lost on each side.
        /// </summary>
        void UpdateInfluenceOccupyTerritory(int source, int dest, int armieslostS, int armieslostD);
        /// <summary>
        /// Updates the influence change armies lost.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <param name="p_2">The p_2.</param>
        /// <param name="p_3">The p_3.</param>
        /// <param name="p_4">The p_4.</param>
        void UpdateInfluenceChangeArmiesLost(int p, int p_2, int p_3, int p_4);

        /// <summary>
        /// arrCards holds the cards that player receives.
        /// </summary>
        void UpdateInfluenceReceiveCards(int player, int[] arrCards);

        /// <summary>
        /// Counterpart of UpdateInfluenceReceiveCards that takes cards away from dest.
        /// </summary>
        void UpdateInfluenceRemoveCards(int dest, int[] arrCards);

        /// <summary>
        /// Updates the influence change road is activated.
        /// </summary>
        /// <param name="roadIndex">Index of the road.</param>
        /// <param name="isActivated">if set to <c>true</c> [is activated].</param>
        void UpdateInfluenceChangeRoadIsActivated(int roadIndex, bool isActivated);

        /// <summary>
        /// Executes the move_ started.
        /// </summary>
        /// <param name="move">The move.</param>
        /// <param name="direction">The direction.</param>
        void ExecuteMove_Started(MoveBase move, MoveDirectionType direction);

        /// <summary>
        /// Executes the move_ ended.
        /// </summary>
        /// <param name="move">The move.</param>
        /// <param name="direction">The direction.</param>
        void ExecuteMove_Ended(MoveBase move, MoveDirectionType direction);

        /// <summary>
        /// Returns the Influence of the given player on the given territory.
        /// </summary>
        Influence GetInfluence(int territory, int player);
    }
}

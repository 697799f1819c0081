/*
 * Attack influence calculator that lowers each opponent's minimum count by the armies that
 * opponent would receive. InitAtStartCalculateBestMove clears the once-only flag and, when the
 * checker reports a changed game state, caches the rule profile, card calculator and player on
 * turn before running the base setup. UpdatePlayerCountMin then acts only for that player's
 * instance, and only if that player holds at least one continent. For each opponent it adds up the
 * armies of the continents they hold and an estimate of the armies from their cards, both as
 * negative values.
 */
using System;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.Game.Influence.Calculators;
using Belmebex.Game.Influence.Calculators.Attack;
using Belmebex.AI_Shared.Influence.Calculators.Attack;

namespace Belmebex.Game.Influence.Calculators.Attack
{
	internal class InfluenceCountMinType_Adjusted : AttackInfluence.AttackInfluenceCalculator
    {
        /// <summary>
        /// Chooses the card estimate: the maximum if true, the rounded average if false.
        /// </summary>
        bool _maxMax;
        GameStateVolatileBase _gameState_Restore;
        int _instanceCounter_Restore;
        uint _hashCode_Restore;
        RuleProfile _ruleSet_Restore;
        CardChanceCalculator _avCardCalc;
        int _playerTurn;
        /// <summary>
        /// Extra cards added to each opponent's hand size; set from the rule profile's per-turn
        /// card maximum only when the checker asks for a game state transfer.
        /// </summary>
        int _predefinedCards;
        /// <summary>
        /// Lets UpdatePlayerCountMin run its loop once between two calls to
        /// InitAtStartCalculateBestMove.
        /// </summary>
        bool _alreadyCalculated;

        /// <summary>
        /// The base always receives the same influence type, whatever maxMax is.
        /// </summary>
        internal InfluenceCountMinType_Adjusted(bool calculateExactly, bool maxMax)
            : base(InfluenceCountMinType.MaxMax_1Player_EndTurn, calculateExactly)
        {
            _maxMax = maxMax;
        }

        internal override void UpdatePlayerCountMin(int instanceNumber, bool firstTime)
        {
            if (countMinPerPlayer == null)
                return;

            if (instanceNumber != _playerTurn)
                return;

            //Man kann eigentlich nicht jeden Zug neue Karten bekommen!

            if (players[_playerTurn].Continents.Count == 0)
                return;

            if (_alreadyCalculated)
                return;

            _alreadyCalculated = true;

            for (int otherPlayer = 0; otherPlayer < playerCount; otherPlayer++)
            {
                if (otherPlayer != _playerTurn)
                {
                    //Armeen, die man erhalten würde

                    int avContinentArmies = 0;

                    for (int i = 0; i < players[otherPlayer].Continents.Count; i++)
                    {
                        // Values add up as negatives. For example, continents worth 5 and 2 plus a
                        // card estimate of 4 give -11.
                        avContinentArmies -= continents[players[otherPlayer].Continents[i]].Armies;
                    }

                    int cardCount = players[otherPlayer].Cards.CardsCount + _predefinedCards;

                    if (_maxMax)
                        avContinentArmies -= _avCardCalc.EstimateMaxResourceCount(ResourceType.ArmiesToAdd, cardCount);
                    else
                        avContinentArmies -= (int)Math.Round(_avCardCalc.EstimateAvgResourceCount(ResourceType.ArmiesToAdd, cardCount));

                    // Only ever lowers the minimum: a stored -8 drops to -11, while a stored -12
                    // stays. Territories are rebuilt only on the first pass.
                    if (avContinentArmies < countMinPerPlayer[otherPlayer])
                    {
                        countMinPerPlayer[otherPlayer] = avContinentArmies;

                        if (firstTime)
                            RebuildPlayerTerritories(otherPlayer);
                    }
                }
            }
        }

        internal override void InitAtStartCalculateBestMove(GameStateVolatileBase gameState, bool calculateExactly)
        {
            bool transferGameState;
            bool restore;

            // Compares the cached state, hash and instance counter with the new state, and reports
            // whether to refresh the cache and whether to transfer it.
            Utilities.GameStateChangeChecker.Check(_gameState_Restore, _hashCode_Restore, _instanceCounter_Restore, gameState, out transferGameState, out restore);

            _alreadyCalculated = false;

            if (restore)
            {
                _gameState_Restore = gameState;
                _hashCode_Restore = _gameState_Restore.HashCode;
                _instanceCounter_Restore = _gameState_Restore.InstanceCounter;

                _ruleSet_Restore = _gameState_Restore.GameStateConstant.RuleProfile;
                _avCardCalc = _ruleSet_Restore.CardChanceCalculator;
                _playerTurn = _gameState_Restore.PlayerTurn.Player;

                if (transferGameState)
                {
                    _predefinedCards = _ruleSet_Restore.CardsMaxPerTurn;
                }
            }

            base.InitAtStartCalculateBestMove(gameState, calculateExactly);
        }
    }
}

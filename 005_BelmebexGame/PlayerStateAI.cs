/*
 * Builds the AI's copy of a player state and hides the hand of every player who is not on turn.
 * Such a player keeps the number of cards but every card becomes a joker. This happens both when
 * the copy is built and after each CopyDataFrom refresh.
 */
using Belmebex.GlobalUtil;



namespace Belmebex.Game
{
    public class PlayerStateAI : PlayerStateBase
    {

        internal PlayerStateAI(PlayerState playerState, GameStateVolatileAI gsVolAI) : base(playerState, gsVolAI)
        {

            if (_index != _gsVolBase.PlayerTurn.Player)
            {

                FillCardsWithJokers();

            }

        }



        /// <summary>
        /// Keeps the hand size but not its content. For example, 3 real cards become 3 jokers. The
        /// joker kind is Joker_Virtueel unless card picking is Exact, in which case it is Joker.
        /// </summary>
        protected void FillCardsWithJokers()
        {

            int nCardsCount = _cards.CardsCount;



            CardType cardType = CardType.Joker_Virtueel;



            if (_gsVolBase.GameStateConstant.CardPickingType == BattleType.Exact)
            {

                cardType = CardType.Joker;

            }



            _cards.Clear();



            for (int i = 0; i < nCardsCount; i++)
            {

                _cards.AddCard(cardType);

            }

        }



        internal override void CopyDataFrom(PlayerStateBase playerState)
        {

            base.CopyDataFrom(playerState);



            if (_index != _gsVolBase.PlayerTurn.Player)
            {

                FillCardsWithJokers();

            }

        }

    }

}

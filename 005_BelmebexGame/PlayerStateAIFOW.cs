using System;

using Belmebex.GlobalUtil;


namespace Belmebex.Game
{

    /// <summary>
    /// Builds the AI's view of a fog-of-war player, limited to what the AI may know, using the
    /// display status and the visibility status. A CurrentlyExplored player is copied fully. A
    /// player displayed as NeverExplored but PreviouslyExplored in visibility shows its frozen card
    /// snapshot. A player never explored at all shows no cards and zero armies lost. The hand of a
    /// player not on turn is then turned into jokers, and the territory and continent lists are
    /// replaced or cleared. The constructor and CopyDataFrom follow the same rules; CopyDataFrom
    /// refills the existing collections instead of creating new ones.
    /// </summary>
    public class PlayerStateAIFOW : PlayerStateAI
    {

        private GameStateVolatileAIFOW _gsVolFOW;



        internal PlayerStateAIFOW(PlayerStateFOW playerStateFOW, GameStateVolatileAIFOW gsVolAIFOW) : base(playerStateFOW, gsVolAIFOW)
        {

            _gsVolFOW = gsVolAIFOW;



            // Overwrites what the base constructors copied and joker-filled, so that the fog rules
            // below decide which hand the AI sees.
            switch (playerStateFOW.FOWStatusDisplay)
            {

                case FOWStatusType.CurrentlyExplored:
                    {

                        // complete copy



                        _cards = new CardCollection(playerStateFOW.Cards);



                        _hasPlaced = playerStateFOW.HasPlaced;

                        _armiesLost = playerStateFOW.ArmiesLost;





                        break;

                    }

                case FOWStatusType.NeverExplored:
                    {

                        switch (playerStateFOW.FOWVisibility.Status)
                        {

                            case FOWStatusType.PreviouslyExplored:
                                {

                                    // The AI sees the snapshot taken when the player was last
                                    // visible, not the current hand. For example, a snapshot of 4
                                    // cards against a current hand of 6 gives a 4-card view.
                                    _cards = new CardCollection(playerStateFOW.Cards_Frozen);



                                    _hasPlaced = playerStateFOW.HasPlaced;



                                    _armiesLost = playerStateFOW.ArmiesLost;





                                    break;

                                }

                            case FOWStatusType.NeverExplored:
                                {

                                    _cards = new CardCollection();



                                    _hasPlaced = playerStateFOW.HasPlaced;



                                    _armiesLost = 0;





                                    break;

                                }

                        }



                        break;

                    }

            }



            // Must come after the switch so that the joker count follows the visible hand chosen
            // above, not the real one.
            if (_index != _gsVolBase.PlayerTurn.Player)
            {

                FillCardsWithJokers();

            }



            // Fresh lists take the place of the copied territory and continent ids; CopyDataFrom
            // clears them so both paths match.
            _territories = new FastArrayList_Int32(playerStateFOW.Territories.Count, 63, false);

            _continents = new FastArrayList_Int32(playerStateFOW.Continents.Count, 63, false);

        }



        internal override void CopyDataFrom(PlayerStateBase playerState)
        {

            // The base copies everything and joker-fills the hand; the steps below then overwrite
            // it with the fog-limited view.
            base.CopyDataFrom(playerState);



            // Throws InvalidCastException if the source is not a PlayerStateFOW.
            PlayerStateFOW playerStateFOW = (PlayerStateFOW)playerState;



            switch (playerStateFOW.FOWStatusDisplay)
            {

                case FOWStatusType.CurrentlyExplored:
                    {

                        // complete copy



                        _cards.Clear();

                        _cards.AddCards(playerStateFOW.Cards);



                        _hasPlaced = playerStateFOW.HasPlaced;

                        _armiesLost = playerStateFOW.ArmiesLost;





                        break;

                    }

                case FOWStatusType.NeverExplored:
                    {

                        switch (playerStateFOW.FOWVisibility.Status)
                        {

                            case FOWStatusType.PreviouslyExplored:
                                {

                                    _cards.Clear();

                                    _cards.AddCards(playerStateFOW.Cards_Frozen);



                                    _hasPlaced = playerStateFOW.HasPlaced;



                                    _armiesLost = playerStateFOW.ArmiesLost;





                                    break;

                                }

                            case FOWStatusType.NeverExplored:
                                {

                                    _cards.Clear();



                                    _hasPlaced = playerStateFOW.HasPlaced;



                                    _armiesLost = 0;





                                    break;

                                }

                        }



                        break;

                    }

            }



            if (_index != _gsVolBase.PlayerTurn.Player)
            {

                FillCardsWithJokers();

            }



            _territories.Clear();

            _continents.Clear();

        }

    }

}

/*
 * Adds change logging to the base player state and resolves the player's display name. Each
 * overridden mutator first changes the data through the base class and then reports the change to
 * the game state through LogEvent. The mutators covered are the placed flag, armies lost,
 * territory, continent and card changes. CopyDataFrom is not overridden, and the base version
 * writes the fields directly, so a bulk copy raises no events. The class also answers which card
 * sets the player could hand in for a resource type.
 */
using System;

using Belmebex.GlobalUtil;

using Belmebex.Resources;




namespace Belmebex.Game
{

    [Serializable]

    public class PlayerState : PlayerStateBase

    {

        /// <summary>
        /// The same game state object given to the base constructor, kept with its derived type so
        /// LogEvent and GetPlayerDescription can be called.
        /// </summary>
        protected GameStateVolatile _gsVol;



        /// <summary>
        /// Copy constructor: the base copies the collections and flags from the source, and this
        /// constructor only binds the target game state.
        /// </summary>
        internal PlayerState(PlayerState playerState, GameStateVolatile gsVol) : base(playerState, gsVol)
        {

            _gsVol = gsVol;

        }



        internal PlayerState(int index, GameStateVolatile gsVol) : base(index, gsVol)
        {

            _gsVol = gsVol;

        }



        public virtual string Name

        {

            get

            {

                // Read on every access from the game state's player description, so it is not
                // stored in this object.
                return _gsVol.GetPlayerDescription(_index).Name;

            }

        }



        internal override bool HasPlaced_Internal

        {

            get

            {

                return base.HasPlaced_Internal;

            }

            set

            {

                // Logs only when the value really changes, so setting the same value twice raises
                // no event.
                if (value != _hasPlaced)
                {

                    base.HasPlaced_Internal = value;



                    // The bool is sent as 1 for true and 0 for false.
                    _gsVol.LogEvent(this, PlayerStateModificationType.HasPlaced, Convert.ToInt32(value));

                }

            }

        }



        internal override int ArmiesLost_Internal

        {

            get

            {

                return base.ArmiesLost_Internal;

            }

            set

            {

                if (value != base.ArmiesLost_Internal)
                {

                    base.ArmiesLost_Internal = value;



                    _gsVol.LogEvent(this, PlayerStateModificationType.ArmiesLost, Convert.ToInt32(value));

                }

            }

        }





        internal override void AddTerritory(int territory)
        {

            base.AddTerritory(territory);



            // The event carries 0, not the territory id, so listeners must read Territories to
            // learn the new set.
            _gsVol.LogEvent(this, PlayerStateModificationType.Territories, 0);

        }



        internal override void RemoveTerritory(int territory)
        {

            base.RemoveTerritory(territory);



            _gsVol.LogEvent(this, PlayerStateModificationType.Territories, 0);

        }



        internal override void AddContinent(int continent)
        {

            base.AddContinent(continent);



            _gsVol.LogEvent(this, PlayerStateModificationType.Continents, 0);

        }



        internal override void RemoveContinent(int continent)
        {

            base.RemoveContinent(continent);



            _gsVol.LogEvent(this, PlayerStateModificationType.Continents, 0);

        }



        internal override void AddCard(int card)
        {

            base.AddCard(card);



            _gsVol.LogEvent(this, PlayerStateModificationType.AddCards, 0);

            // A card add logs two events: a plain one with 0 and one carrying the added card as a
            // one-element array.
            _gsVol.LogEvent(this, PlayerStateModificationType.AddCards, new int[] { card });

        }



        internal override void AddCards(int[] cards)
        {

            base.AddCards(cards);



            _gsVol.LogEvent(this, PlayerStateModificationType.AddCards, 0);

            _gsVol.LogEvent(this, PlayerStateModificationType.AddCards, cards);

        }



        internal override void RemoveCard(int card)
        {

            base.RemoveCard(card);



            // Removals log only the plain 0 event; the removed cards are not reported.
            _gsVol.LogEvent(this, PlayerStateModificationType.RemoveCards, 0);

        }



        internal override void RemoveCards(int[] cards)
        {

            base.RemoveCards(cards);



            _gsVol.LogEvent(this, PlayerStateModificationType.RemoveCards, 0);

        }





        public CardCollectionResourceList GetPossibleCardCollectionsResource(ResourceType resourceType)
        {

            // Capping the potential at ResourceCount_ArmiesToAddCards_Max lets
            // CalcArmiesToAddPotential stop summing early, and the capped figure limits which card
            // sets the rule profile returns.
            int nArmiesToAddPotential = this.CalcArmiesToAddPotential(UtilConstants.ResourceCount_ArmiesToAddCards_Max);



            CardCollectionResourceList cardCollectionResourceList = _gsVolBase.GameStateConstant.RuleProfile.GetPossiblePureCardCollections(resourceType, _cards, nArmiesToAddPotential);

            return cardCollectionResourceList;

        }



    }

}

/*
 * Holds one player's game data: owned territory ids, cards in hand, owned continent ids, whether
 * the player has placed, and armies lost. One constructor starts a player with empty data. The
 * other builds new collection objects from an existing player. Reads go through public properties,
 * and changes go through internal virtual methods that subclasses override to add logging or to
 * hide data. CopyDataFrom refreshes the data in place. The remaining methods combine the owned
 * territories with territory states and the rule profile to answer placement and card questions.
 */
using System;



using Belmebex.GlobalUtil;



namespace Belmebex.Game
{

    [Serializable]

    public abstract class PlayerStateBase : GameStateVolatileObject
    {

        protected FastArrayList_Int32 _territories;

        protected CardCollection _cards;

        protected FastArrayList_Int32 _continents;



        protected bool _hasPlaced;

        protected int _armiesLost;



        protected PlayerStateBase(int index, GameStateVolatileBase gsVolBase) : base(index, gsVolBase)
        {

            // Starts with empty data; the bounds passed to the lists come from the game state's
            // territory and continent counts.
            _territories = new FastArrayList_Int32(8, _gsVolBase.TerritoriesCount - 1, false);

            _cards = new CardCollection();

            _continents = new FastArrayList_Int32(0, _gsVolBase.ContinentsCount - 1, false);



            _hasPlaced = false;

            _armiesLost = 0;

        }



        protected PlayerStateBase(PlayerStateBase playerState, GameStateVolatileBase gsVolBase) : base(playerState, gsVolBase)
        {

            // Creates new collection objects instead of keeping the source's instances, so later
            // changes through this object's methods act on its own lists.
            _territories = new FastArrayList_Int32(playerState._territories);

            _cards = new CardCollection(playerState.Cards);

            _continents = new FastArrayList_Int32(playerState._continents);



            _hasPlaced = playerState.HasPlaced;

            _armiesLost = playerState.ArmiesLost;

        }



        public FastArrayList_Int32_ReadOnly Territories
        {

            get
            {

                return _territories;

            }

        }



        public CardCollection Cards
        {

            get
            {

                return _cards;

            }

        }



        public FastArrayList_Int32_ReadOnly Continents
        {

            get
            {

                return _continents;

            }

        }





        /// <summary>
        /// Computed by the game state on each read for this player index, with true as the second
        /// argument; nothing is cached here.
        /// </summary>
        public int ContReinforcements
        {

            get
            {

                return _gsVolBase.CalcArmiesToAddContinents(_index, true);

            }

        }



        public bool HasPlaced
        {

            get
            {

                return _hasPlaced;

            }

        }



        public int ArmiesLost
        {

            get
            {

                return _armiesLost;

            }

        }



        /// <summary>
        /// Internal setters are the path for changes, and subclasses override them to report a
        /// change after storing it.
        /// </summary>
        internal virtual bool HasPlaced_Internal
        {

            get
            {

                return _hasPlaced;

            }

            set
            {

                _hasPlaced = value;

            }

        }



        internal virtual int ArmiesLost_Internal
        {

            get
            {

                return _armiesLost;

            }

            set
            {

                _armiesLost = value;

            }

        }





        /// <summary>
        /// Clears and refills the existing collection objects instead of replacing them, so
        /// references earlier taken from Territories, Cards or Continents still follow this player.
        /// It writes fields directly, so overrides of the single mutators, such as logging, are not
        /// triggered.
        /// </summary>
        internal virtual void CopyDataFrom(PlayerStateBase playerState)
        {

            _territories.Clear();

            _territories.Add(playerState.Territories);



            _cards.Clear();

            _cards.AddCards(playerState.Cards);



            _continents.Clear();

            _continents.Add(playerState.Continents);



            _hasPlaced = playerState.HasPlaced;

            _armiesLost = playerState.ArmiesLost;

        }



        internal virtual void AddTerritory(int territory)
        {

            _territories.Add(territory);

        }



        internal virtual void RemoveTerritory(int territory)
        {

            // Removing an id the player does not own throws. Adding does no ownership check here.
            if (!_territories.Contains(territory))
            {

                throw new Exception("RemoveTerritory error");

            }



            _territories.Remove(territory);

        }



        internal virtual void AddContinent(int continent)
        {

            _continents.Add(continent);

        }



        internal virtual void RemoveContinent(int continent)
        {

            if (!_continents.Contains(continent))
            {

                throw new Exception("RemoveContinent error");

            }



            _continents.Remove(continent);

        }



        internal virtual void AddCard(int card)
        {

            // Card ids arrive as ints and are cast to CardType.
            _cards.AddCard((CardType)card);

        }



        internal virtual void AddCards(int[] cards)
        {

            _cards.AddCards(cards);

        }



        internal virtual void RemoveCard(int card)
        {

            _cards.RemoveCard((CardType)card);

        }



        internal virtual void RemoveCards(int[] cards)
        {

            _cards.RemoveCards(cards);

        }





        public bool CanAddArmies()
        {

            // The per-territory cap depends on the phase: PlacingArmiesMaxPerTerritory while the
            // game is Placing, and ArmiesMaxPerTerritory otherwise.
            int nArmiesMaxPerTerritory = ((_gsVolBase.GameStatus == GameStatusType.Placing) ? _gsVolBase.GameStateConstant.RuleProfile.PlacingArmiesMaxPerTerritory : _gsVolBase.GameStateConstant.RuleProfile.ArmiesMaxPerTerritory);



            // Returns true at the first owned territory below the cap. With no territories, or all
            // of them full, the result is false.
            for (int i = 0; i < _territories.Count; i++)
            {

                TerritoryStateBase territoryState = _gsVolBase.GetTerritoryState(_territories[i]);



                if (territoryState.Armies < nArmiesMaxPerTerritory)
                {

                    return true;

                }

            }



            return false;

        }



        /// <summary>
        /// Sums the free room under the cap over owned territories, counting a territory above the
        /// cap as 0. It stops once the sum reaches the limit, so the result can exceed the limit.
        /// Example: cap 10, armies 4, 12 and 7, limit 8 give 6, then 0 (clamped from -2), then 9,
        /// which stops the loop and returns 9.
        /// </summary>
        public int CalcArmiesToAddPotential(int nArmiesToAddPotential_Limit)
        {

            int nArmiesMaxPerTerritory = ((_gsVolBase.GameStatus == GameStatusType.Placing) ? _gsVolBase.GameStateConstant.RuleProfile.PlacingArmiesMaxPerTerritory : _gsVolBase.GameStateConstant.RuleProfile.ArmiesMaxPerTerritory);



            int nArmiesToAddPotential = 0;



            for (int i = 0, nCount = _territories.Count; i < nCount; i++)
            {

                TerritoryStateBase territoryState = _gsVolBase.GetTerritoryState(_territories[i]);



                int nArmiesCanBeAdded = nArmiesMaxPerTerritory - territoryState.Armies;



                if (nArmiesCanBeAdded < 0)
                {

                    nArmiesCanBeAdded = 0;

                }



                nArmiesToAddPotential += nArmiesCanBeAdded;



                if (nArmiesToAddPotential >= nArmiesToAddPotential_Limit)
                {

                    break;

                }

            }



            return nArmiesToAddPotential;

        }



        public bool CanHandInCards()
        {

            // Fewer cards than CountCards_Min_WithResourceCount returns false without asking the
            // rule profile.
            if (_cards.CardsCount < UtilConstants.CountCards_Min_WithResourceCount)
            {

                return false;

            }



            return _gsVolBase.GameStateConstant.RuleProfile.HasResult(ResourceType.All, _cards);

        }

    }

}

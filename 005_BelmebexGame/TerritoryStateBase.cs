/*
 * Holds one territory's mutable game data (owner index, army count, continent index, neighbor
 * indices and the count of neighbors on other continents) and answers rule questions about it.
 * Other territories are reached by index through GetTerritoryState on the shared volatile state,
 * so no map reference is kept. Public properties only read; changes go through the internal
 * virtual setters and neighbor methods, which subclasses override to add events. One constructor
 * takes only the index and leaves the data to the subclass; the other copies another territory's
 * data, including a new neighbor list.
 */
using System;
using Belmebex.Map;
using Belmebex.GlobalUtil;

namespace Belmebex.Game
{
    [System.Serializable]
    public abstract class TerritoryStateBase : GameStateVolatileObject
    {//TerritoryState can raise event only, and it does not need to reference its map, it has its index in gamestate only
        protected int _armies;
        protected int _player;//if Int32.MinValue =>noplayer, index to Player-array(0..n-1)
        protected int _continent;
        protected FastArrayList_Int32 _neighbors;
        protected int _count_Neighbors_OtherCont;//This is the number of neighbors that are not on the same continent

        /// <summary>
        /// Sets no data fields, so _neighbors stays null until the subclass assigns it, as
        /// TerritoryState does.
        /// </summary>
        protected TerritoryStateBase(int index, GameStateVolatileBase gsVolBase)
            : base(index, gsVolBase)
        {
        }

        protected TerritoryStateBase(TerritoryStateBase source, GameStateVolatileBase gsVolBase)
            : base(source, gsVolBase)
        {
            _player = source.Player;
            _armies = source.Armies;
            _continent = source.Continent;
            // A new list object is built from the source's list instead of sharing the reference.
            _neighbors = new FastArrayList_Int32(source._neighbors);
            _count_Neighbors_OtherCont = source._count_Neighbors_OtherCont;
        }

        internal virtual int Player_Internal
        {
            get { return _player; }
            set { _player = value; }
        }

        public int Player
        {
            get { return _player; }
        }

        public int Continent
        {
            get { return _continent; }
        }

        internal virtual int Armies_Internal
        {
            get { return _armies; }
            set { _armies = value; }
        }

        public int Armies
        {
            get { return _armies; }
        }

        public FastArrayList_Int32_ReadOnly Neighbors
        {
            get { return _neighbors; }
        }

        public int ArmiesMax
        {
            get
            {
                // Placing uses the placement cap; every other status, ended included, uses the
                // normal per-territory cap.
                if (_gsVolBase.GameStatus != GameStatusType.Placing)//also when ended 
                {
                    return _gsVolBase.GameStateConstant.RuleProfile.ArmiesMaxPerTerritory;
                }
                else
                {
                    return _gsVolBase.GameStateConstant.RuleProfile.PlacingArmiesMaxPerTerritory;
                }
            }
        }

        public bool IsBorderToOtherContinent
        {
            // Depends on AddNeighbor and RemoveNeighbor keeping the counter in step with the
            // neighbor list.
            get { return _count_Neighbors_OtherCont > 0; }
        }

        public int Count_Neighbors_OtherCont                { get {return _count_Neighbors_OtherCont;}  }

        /// <summary>
        /// Unlike the copy constructor this reuses the existing neighbor list, clearing and
        /// refilling it, so _neighbors must already exist.
        /// </summary>
        internal virtual void CopyDataFrom(TerritoryStateBase source)
        {
            _player = source.Player;
            _armies = source.Armies;
            _continent = source.Continent;
            _neighbors.Clear(); _neighbors.Add(source.Neighbors);
            _count_Neighbors_OtherCont = source._count_Neighbors_OtherCont;
        }

        internal virtual void AddNeighbor(int neighbor)
        {
            _neighbors.Add(neighbor);

            // Reads the neighbor's state, so it must already exist in the volatile state; for
            // example a territory on continent 1 gaining a neighbor on continent 3 raises the
            // count from 0 to 1.
            if (_continent != _gsVolBase.GetTerritoryState(neighbor).Continent)
            {
                _count_Neighbors_OtherCont++;
            }            
        }

        internal virtual void RemoveNeighbor(int neighbor)
        {
            _neighbors.Remove(neighbor);

            // Mirrors AddNeighbor: the counter drops by one when the removed neighbor lies on
            // another continent.
            if (_continent != _gsVolBase.GetTerritoryState(neighbor).Continent)
            {
                _count_Neighbors_OtherCont--;
            }            
        }

        public bool CanAttackNeighbor()
        {
            // At least two armies are needed before any neighbor is checked.
            if (_armies <= 1)
            {
                return false;
            }

            for (int ii = _neighbors.Count, i = 0; i < ii; i++)
            {
                TerritoryStateBase t_tsb_local = _gsVolBase.GetTerritoryState(_neighbors[i]);

                // Returns at the first neighbor owned by another player; unowned neighbors
                // (Int32.MinValue) are not targets, so a player 0 territory whose neighbors are
                // owned by 0 or nobody gives false.
                if (t_tsb_local.Player != _player && t_tsb_local.Player != Int32.MinValue)
                {
                    return true;
                }
            }

            return false;
        }

        public bool CanMoveToNeighbor()
        {
            if (_armies <= 1)
            {
                return false;
            }

            // Uses the normal cap even while placing, unlike ArmiesMax.
            int i_armiesMax = _gsVolBase.GameStateConstant.RuleProfile.ArmiesMaxPerTerritory;

            for (int ii = _neighbors.Count, i = 0; i < ii; i++)
            {
                TerritoryStateBase t_tsb_local = _gsVolBase.GetTerritoryState(_neighbors[i]);

                // && binds tighter than ||, so a neighbor qualifies if it is own and below the
                // cap, or if it is unowned at any army count; with a cap of 10, an own neighbor
                // holding 10 fails.
                if (t_tsb_local.Player == _player && t_tsb_local.Armies < i_armiesMax || t_tsb_local.Player == Int32.MinValue)
                {
                    return true;
                }
            }

            return false;
        }
    }
}

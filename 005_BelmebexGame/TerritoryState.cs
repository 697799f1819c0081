/*
 * Game-side territory state that keeps the base territory data and reports each change to its
 * owning GameStateVolatile. The index constructor builds a fresh territory from the constant map,
 * with no player, zero armies, and the continent and neighbors of the map territory. The copy
 * constructor clones another TerritoryState and binds it to the given volatile state. The
 * overridden setters and neighbor methods update the base fields first and then call
 * RaiseEventTerritoryStateChanged with the modification kind and either the old value or the
 * neighbor index.
 */
using System;
using Belmebex.Map;
using Belmebex.GlobalUtil;

namespace Belmebex.Game
{
    [Serializable]
    public class TerritoryState : TerritoryStateBase
    {
        /// <summary>
        /// Kept as the concrete GameStateVolatile type, beside the base reference used by
        /// TerritoryStateBase, so events can be raised on it.
        /// </summary>
        protected GameStateVolatile _gsVol;

        internal TerritoryState(TerritoryState territoryState, GameStateVolatile gsVol)
            : base(territoryState, gsVol)
        {
            _gsVol = gsVol;            
        }

        internal TerritoryState(int index, GameStateVolatile gsVol)
            : base(index, gsVol)
        {
            _gsVol = gsVol;

            Territory i_territory = _gsVol.GameStateConstant.Map.Territories[_index];

            // Int32.MinValue marks a territory with no owner.
            _player = Int32.MinValue;
            _armies = 0;
            _continent = i_territory.Continent.IndexGameState;
            // The list is created empty here and filled by Initialize.
            _neighbors = new FastArrayList_Int32(i_territory.Neighbors.Count, _gsVol.TerritoriesCount - 1, false);//territory neighbors
            _count_Neighbors_OtherCont = 0;

            // Must run after the fields above are set, since it appends to _neighbors and
            // overwrites _count_Neighbors_OtherCont.
            Initialize();
        }

        internal override int Player_Internal
        {
            get { return _player;}
            set
            {
                // Assigning the current value returns early, so no event fires when nothing
                // changes.
                if (_player != value)
                {
                    int i_playerOld = _player;
                    base.Player_Internal = value;

                    // Raised after the base setter, so handlers read the new owner from this
                    // object and get the old one as the last argument; for example owner 2
                    // becoming 5 passes 2.
                    _gsVol.RaiseEventTerritoryStateChanged(this, (int)TerritoryStateModificationType.Player, i_playerOld);
                }
            }
        }

        internal override int Armies_Internal
        {
            get { return _armies;}
            set
            {
                if (_armies != value)
                {
                    int i_armiesOld = _armies;
                    base.Armies_Internal = value;

                    // Same order as Player_Internal: the new count is stored first, then the old
                    // count travels with the event.
                    _gsVol.RaiseEventTerritoryStateChanged(this, (int)TerritoryStateModificationType.Armies, i_armiesOld);
                }
            }
        }

        private void Initialize()
        {
            Territory i_territory = _gsVol.GameStateConstant.Map.Territories[_index];

            //initialize neighbors & count neighbors in other continents
            foreach (Territory i_territoryNeighbor in i_territory.Neighbors)
            {
                _neighbors.Add(i_territoryNeighbor.IndexGameState);
            }
            // Copied from the map territory instead of being counted from the neighbors just
            // added.
            _count_Neighbors_OtherCont = i_territory.Count_Neighbors_OtherCont;
        }

        internal override void AddNeighbor(int neighbor)
        {//this may throw an exception.. but theoretically it cannot since this is not GUI event
         
            base.AddNeighbor(neighbor);

            // Raised only after the base has updated both the list and the cross-continent count;
            // the neighbor index is the event value.
            _gsVol.RaiseEventTerritoryStateChanged(this, (int)TerritoryStateModificationType.AddNeighbor, neighbor);
        }

        internal override void RemoveNeighbor(int neighbor)
        {//this may throw an exception.. but theoretically it cannot since this is not GUI event

            base.RemoveNeighbor(neighbor);

            _gsVol.RaiseEventTerritoryStateChanged(this, (int)TerritoryStateModificationType.RemoveNeighbor, neighbor);
        }
    }
}

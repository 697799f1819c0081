/*
 * Shared state for the game-state road types: armies lost, activation and whether the road can be
 * deactivated, copied from either a map road or another RoadBase. Geometry and the road type are
 * not stored here; they are read on each call from the map road at this object's _index in the
 * constant game state. Subclasses override the virtual geometry members to substitute their own.
 * CopyDataFrom refreshes only the three stored fields.
 */
#region

using System;
using System.Drawing;
using Belmebex.GlobalUtil;
using Belmebex.Map.Roads;

#endregion

namespace Belmebex.Game
{
    [Serializable]
    public abstract class RoadBase : GameStateVolatileObject
    {
        #region Fields (3) 

        private float _armiesLost;
        private bool _isActivated;

        /// <summary>
        /// Bepaalt of een gewoon mens een weg kan deactiveren. Voor het bepalen of een AI de gere±f±¬­l kan deactiveren maakt deze waarde niet uit.
        /// Deze mogelijkheit is alleen bedoeld voor missies.</summary>
        private bool _canBeDeactivated;
        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// CanBeDeactivated always starts true here whatever the map road holds, and the index
        /// comes from the map road's IndexGameState.
        /// </summary>
        protected RoadBase(Belmebex.Map.Roads.Road mapRoad, GameStateVolatileBase gsVolBase)
            : base(mapRoad.IndexGameState, gsVolBase)
        {
            _armiesLost = mapRoad.ArmiesLost;
            _isActivated = mapRoad.IsActivated;
            _canBeDeactivated = true;
        }

        protected RoadBase(RoadBase road, GameStateVolatileBase gsVolBase)
            : base(road, gsVolBase)
        {
            _armiesLost = road.ArmiesLost;
            _isActivated = road.IsActivated;
            _canBeDeactivated = road.CanBeDeactivated;
        }

        #endregion Constructors 

        #region Properties (7) 

        public float ArmiesLost
        {
            get
            {
                return _armiesLost;
            }
        }

        /// <summary>
        /// Plain setter here; Road adds change notification and RoadFOW adds territory visibility
        /// updates on top of it.
        /// </summary>
        public virtual bool IsActivated
        {
            get
            {
                return _isActivated;
            }
            internal set
            {
                _isActivated = value;
            }
        }
        public virtual bool CanBeDeactivated
        {
            get
            {
                return _canBeDeactivated;
            }
            internal set
            {
                _canBeDeactivated = value;
            }
        }


        /// <summary>
        /// Looked up on every call, so it reflects the map road at _index at that moment.
        /// </summary>
        public virtual FastArrayList_Point_ReadOnly GES
        {
            get
            {
                return _gsVolBase.GameStateConstant.Map.Roads[_index].GES;
            }
        }
        public virtual FastArrayList_Int32_ReadOnly Indexen_GES_StartCrossMapBoundary
        {
            get
            {
                return _gsVolBase.GameStateConstant.Map.Roads[_index].Indexen_GES_StartCrossMapBoundary;
            }
        }
        public RoadType Type
        {
            get
            {
                return _gsVolBase.GameStateConstant.Map.Roads[_index].Type;
            }
        }
        public virtual Rectangle Bounds
        {
            get
            {
                return _gsVolBase.GameStateConstant.Map.Roads[_index].Bounds;
            }
        }

        /// <summary>
        /// Copies only the stored fields, not any geometry a subclass holds; RoadAIFOW overrides it
        /// to add its FOW data.
        /// </summary>
        internal virtual void CopyDataFrom(RoadBase road)
        {
            _armiesLost = road.ArmiesLost;
            _isActivated = road.IsActivated;
            _canBeDeactivated = road.CanBeDeactivated;
        }

        /// <summary>
        /// Needs a non-empty GES. With GES (1,1),(5,5),(9,9), an end of (1,1) gives (9,9), while
        /// (9,9) or any other point gives (1,1). It uses the overridable GES, so a Road's own GES
        /// counts when set.
        /// </summary>
        internal Point GetOtherEnd(Point end)
        {
            FastArrayList_Point_ReadOnly gesBase = GES;
            if (gesBase[0] == end)
            {
                return gesBase[gesBase.Count - 1];
            }
            return gesBase[0];
        }

        public virtual FastArrayList_Point[] GetPointsDisplay()
        {
            return _gsVolBase.GameStateConstant.Map.Roads[_index].GetPointsDisplay();
        }
        #endregion Methods 
    }
}

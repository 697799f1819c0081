using System;
using System.Collections.Generic;
using System.Drawing;
using Belmebex.GlobalUtil;
using Belmebex.Map.Roads;

namespace Belmebex.Map
{
    public partial class Map
    {
        #region Road calculation

        /// <summary>
        /// These fields are set to null here so that the first road calculation builds them again.
        /// </summary>
        private void RoadCalculation_InitializeFields()
        {
            //built again on the first road calculation
            _fringe_RoadCalc = null;
            _fringe_Done_RoadCalc = null;
            _nodes_ReturnToCache_RoadCalc = null;
            _ccs_Restricted_RoadCalc = null;
            _sort_RoadCalc = null;
            _rcData_TerritoryToTerritory = null;
            _rcData_WaterToWater = null;
            _rcData_TerritoryToWater = null;
            _rcData_WaterToWater_Test = null;
            _temp_GES_WtW_CalcDistance = new FastArrayList_Point(6, -1, -1, false);
        }

        /// <summary>Creates an activated road between the centers of two territories; null when no road can be made.</summary>
        internal Road CreateRoad(Territory territory1, Territory territory2)
        {
            // Create_RoadCreation returns null when no road can be laid between the two centers,
            // and the caller then gets null as well.
            RoadCreation roadCreation = Create_RoadCreation(territory1.GECenter, territory2.GECenter, true, false, true, false);
            if (roadCreation == null)
            {
                return null;
            }
            // The road is created first and only then activated, so activation works on a road
            // that is already registered.
            Road road = PerformRoadCreation(roadCreation);
            GetRoadActivated(road);
            return road;
        }

        private Road GetNewRoad(FastArrayList_Point_ReadOnly ges, FastArrayList_Int32_ReadOnly indexen_GES_StartCrossMapBoundary)
        {
            // Clearing the cached road array makes the next read build it again, so it includes
            // the new road.
            _roads = null;
            return new Road(_mapObjectContainer.IndexGenerator.RequestIndex(typeof(Road)), this, (FastArrayList_Point)ges, (FastArrayList_Int32)indexen_GES_StartCrossMapBoundary);
        }

        private Road GetNewRoad(RoadCreation roadCreation)
        {
            return GetNewRoad(roadCreation.GES, roadCreation.Indexen_GES_StartCrossMapBoundary);
        }

        private void AddRoadToGEsAndMap(Road road)
        {
            //a road that starts or ends in the middle of another splits it there, as PerformRoadCreation does
            foreach (Point end in new Point[] { road.GES[0], road.GES[road.GES.Count - 1] })
            {
                GridElement ge = _ges[end.X, end.Y];
                // This walks backwards so that roads SplitRoad takes out of or adds to the end of
                // the list do not shift the entries still to be visited. Splitting happens only on
                // territory cells.
                for (int j = ge._roads.Count - 1; ge._landscape == Landscape.Territory && j >= 0; j--)
                {
                    if (!ge._roads[j].StartsOrEndsIn(end))
                    {
                        SplitRoad(ge._roads[j], end);
                    }
                }
            }
            // The road is added to its cells only after the splits, so only roads that were
            // already there get split.
            for (int i = 0, li = road.GES.Count; i < li; i++)
            {
                _ges[road.GES[i].X, road.GES[i].Y].AddRoad(road);
            }
        }

        private void Reset_Index_LM_Territories()
        {
            // The landmass index is cleared first so that CreateContinents builds it again from
            // the current grid.
            _indexLM_Territories = null;
            CreateContinents();
        }

        #endregion

        #region Moves

        /// <summary>After the atoms of a move: forget the cached arrays and report the modified map objects.</summary>
        private void MoveMapObjects_ExecuteCompleted()
        {
            // Every cached array is dropped before the modified objects are reported, so no
            // handler reads an array from before the move.
            _territories = null;
            _continents = null;
            _roads = null;
            _harbors = null;
            _regionCCKusten = null;
            _regionCCKusten_Cliffs = null;
            _regionSea = null;
            // This makes the next FinalizeMap rebuild the grid, not just the roads.
            _finalizeNeeded = true;
            _mapObjectContainer.ProcessMosModified();
        }

        #endregion

        #region Finalize

        /// <summary>The closed curves of a landscape drop what they calculated from the grid elements before.</summary>
        private void Finalize_Landscape(Landscape landscape)
        {
            foreach (ClosedCurve closedCurve in _mapObjectContainer.GetAllClosedCurves())
            {
                if (closedCurve.Landscape == landscape)
                {
                    closedCurve.Invalidate();
                }
            }
        }

        /// <summary>Marks the territory centers and the grid elements above them (the TerrCenter lines).</summary>
        private void Finalize_GEsLocation()
        {
            foreach (Territory territory in _mapObjectContainer.GetAllTerritories())
            {
                Point center = territory.GECenter;
                // Territories without a center get no mark.
                if (center == UtilConstants.EmptyPoint)
                {
                    continue;
                }
                _ges[center.X, center.Y]._location |= GELocationType.TerrCenter;
                // The line stops at the top row, so a center at Y = 1 marks only row 0.
                for (int distance = 1; distance <= _distanceGES_Above_TerrCenter && center.Y - distance >= 0; distance++)
                {
                    _ges[center.X, center.Y - distance]._location |= GELocationType.Above_TerrCenter;
                }
            }
        }

        /// <summary>Coast water that borders no land of a closed curve is not coast.</summary>
        private void Finalize_CoastPlain()
        {
            for (int x = 0; x <= _ges.GetUpperBound(0); x++)
            {
                for (int y = 0; y <= _ges.GetUpperBound(1); y++)
                {
                    GridElement ge = _ges[x, y];
                    // This must run after Determine_ClosedPath_Water, which gives coast water its
                    // closed curve. Coast water that got no curve there loses the flag here.
                    if ((ge._location & GELocationType.Coast_Water) == GELocationType.Coast_Water && ge._closedCurve == null)
                    {
                        ge._location &= ~GELocationType.Coast_Water;
                    }
                }
            }
        }

        /// <summary>The plains (polar, moderate, desert bands) are made once.</summary>
        private void Finalize_Plains()
        {
            if (_plains == null)
            {
                Calc_GESUitval();
            }
        }

        /// <summary>Connects the territories of each land mass by roads.</summary>
        private void CreateTempRoads_PerLandmassa()
        {
            Reset_Index_LM_Territories();
            CreateNeighbors();
        }

        /// <summary>A territory whose center has no road gets one to its nearest bordering territory.</summary>
        private void IsolateTerritories_WithoutRoad()
        {
            foreach (Territory territory in Territories)
            {
                if (territory.GECenter == UtilConstants.EmptyPoint || _ges[territory.GECenter.X, territory.GECenter.Y]._roads.Count > 0)
                {
                    continue;
                }
                Territory nearest = null;
                double distanceMin = double.MaxValue;
                // The nearest neighbour is chosen by straight distance between centers, and the
                // first one wins a tie. A neighbour without a center is never chosen.
                foreach (Territory neighbor in territory.Neighbors_CCS)
                {
                    double distance = UtilGraphics.CalcDistance(territory.GECenter, neighbor.GECenter);
                    if (neighbor.GECenter != UtilConstants.EmptyPoint && distance < distanceMin)
                    {
                        distanceMin = distance;
                        nearest = neighbor;
                    }
                }
                if (nearest != null)
                {
                    CreateRoad(territory, nearest);
                }
            }
        }

        /// <summary>A territory that has roads but no neighbours gets its roads activated.</summary>
        private void IsolateTerritories_WithTempRoadOnly()
        {
            foreach (Territory territory in Territories)
            {
                if (territory.GECenter == UtilConstants.EmptyPoint || territory.Neighbors.Count > 0)
                {
                    continue;
                }
                // Activation goes through a copy, so the cell's own list is free to change during
                // the loop.
                List<Road> roads = new List<Road>(_ges[territory.GECenter.X, territory.GECenter.Y]._roads);
                foreach (Road road in roads)
                {
                    GetRoadActivated(road);
                }
            }
        }

        #endregion
    }
}

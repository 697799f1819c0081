/*
 * Manages the road network on the GridElement grid: it finds roads and territories reachable over
 * roads, searches for nearby harbors, territory centers and road ends, and creates, splits, merges
 * and removes roads. Each road is registered on every GridElement along its GES path, and removing
 * a road unregisters it from all of them. Creating a road splits any existing road that passes
 * through one of its territory-land endpoints, so that roads there meet only at endpoints.
 * Activating a road makes every territory reached over activated roads a neighbor of every other
 * one. CreateNeighbors groups territories by land mass and adds roads until each group's neighbor
 * graph reaches all its members or no candidate road is left. Results requested with
 * UseStaticTempList come from shared field lists, so the next such call clears them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Belmebex.GlobalUtil;
using Belmebex.Map.Roads;
using System.Collections;
using System.Windows.Forms;

namespace Belmebex.Map
{
    public partial class Map
    {
        ////////////////////////////////////
        #region Methods
        private List<Territory> GetConnectingTerritories(Road road, bool filterOnActivatedRoad, bool filterOnTerrCenter, bool filterOnWaterGE, bool UseStaticTempList)
        {
            // With UseStaticTempList the shared field list is cleared and returned, so the caller
            // must finish with the result before the next call that uses it; otherwise a fresh
            // list is allocated.
            List<Territory> retval = null;
            if (UseStaticTempList) { if (_temp_Terrs_GetConnectingTerritories == null) { _temp_Terrs_GetConnectingTerritories = new List<Territory>(); } else { _temp_Terrs_GetConnectingTerritories.Clear(); } retval = _temp_Terrs_GetConnectingTerritories; }
            else { retval = new List<Territory>(); }
            List<Road> roads = GetConnectingRoads(road, filterOnActivatedRoad, filterOnTerrCenter, filterOnWaterGE, UseStaticTempList);
            for (int i = 0; i < roads.Count; i++)
            {
                Road r = roads[i];
                // Only the two endpoints of each road are checked, and a territory is collected
                // when an endpoint carries the TerrCenter flag. For example, road A from the
                // center of T1 to a junction and road B from that junction to the center of T2
                // give [T1, T2]. The Contains checks keep each territory to a single entry.
                GridElement ge = _ges[r.GES[0].X, r.GES[0].Y];
                Territory t;
                if ((ge._location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
                {
                    t = ge._closedCurve.Territory;
                    if (!retval.Contains(t)) { retval.Add(t); }
                }
                ge = _ges[r.GES[r.GES.Count - 1].X, r.GES[r.GES.Count - 1].Y];
                if ((ge._location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
                {
                    t = ge._closedCurve.Territory;
                    if (!retval.Contains(t)) { retval.Add(t); }
                }
            }
            return retval;
        }


        /// <summary>
        /// Entry from a grid point: every road registered on the GridElement at p is walked into
        /// the result.
        /// </summary>
        private List<Road> GetConnectingRoads(Point p, bool filterOnActivatedRoad, bool filterOnTerrCenter, bool filterOnWaterGE, bool UseStaticTempList)
        {
            List<Road> retval = null;
            if (UseStaticTempList) { if (_temp_Roads_GetConnectingRoads == null) { _temp_Roads_GetConnectingRoads = new List<Road>(); } else { _temp_Roads_GetConnectingRoads.Clear(); } retval = _temp_Roads_GetConnectingRoads; }
            else { retval = new List<Road>(); }
            GetConnectingRoads(p, retval, filterOnActivatedRoad, filterOnTerrCenter, filterOnWaterGE);
            return retval;
        }
        private List<Road> GetConnectingRoads(Road road, bool filterOnActivatedRoad, bool filterOnTerrCenter, bool filterOnWaterGE, bool UseStaticTempList)
        {
            List<Road> retval = null;
            if (UseStaticTempList) { if (_temp_Roads_GetConnectingRoads == null) { _temp_Roads_GetConnectingRoads = new List<Road>(); } else { _temp_Roads_GetConnectingRoads.Clear(); } retval = _temp_Roads_GetConnectingRoads; }
            else { retval = new List<Road>(); }
            GetConnectingRoads(road, retval, filterOnActivatedRoad, filterOnTerrCenter, filterOnWaterGE);
            return retval;
        }
        /// <summary>
        /// Depth-first flood over the road graph. The Contains check stops the recursion on cycles,
        /// and with filterOnActivatedRoad an inactive road is neither added nor walked through.
        /// Only a road's two endpoints are expanded, not its inner points.
        /// </summary>
        private void GetConnectingRoads(Road road, List<Road> foundRoads, bool filterOnActivatedRoad, bool filterOnTerrCenter, bool filterOnWaterGE)
        {
            if (foundRoads.Contains(road)) { return; }
            if (filterOnActivatedRoad)
            {
                if (!road.IsActivated) { return; }
            }
            foundRoads.Add(road);
            GetConnectingRoads(road.GES[0], foundRoads, filterOnActivatedRoad, filterOnTerrCenter, filterOnWaterGE);
            GetConnectingRoads(road.GES[road.GES.Count - 1], foundRoads, filterOnActivatedRoad, filterOnTerrCenter, filterOnWaterGE);
        }
        private void GetConnectingRoads(Point p, List<Road> foundRoads, bool filterOnActivatedRoad, bool filterOnTerrCenter, bool filterOnWaterGE)
        {
            GridElement ge = _ges[p.X, p.Y];
            // With filterOnTerrCenter the walk stops at territory centers, so roads beyond a
            // center are not reached, although the road ending at the center has already been
            // added. Starting the Point overload on a center with this filter returns an empty
            // list.
            if (filterOnTerrCenter && (ge._location & GELocationType.TerrCenter) == GELocationType.TerrCenter) { return; }
            if (filterOnWaterGE)
            {
                if (ge._landscape == Landscape.Water) { return; }
            }
            // ge._roads holds every road registered on this GridElement, including roads that only
            // pass through it.
            for (int i = 0; i < ge._roads.Count; i++)
            {
                GetConnectingRoads(ge._roads[i], foundRoads, filterOnActivatedRoad, filterOnTerrCenter, filterOnWaterGE);
            }
        }

        #region TryGet...-methods
        /// <summary>
        /// Return the closest harbor-GridElement. If radius=0, only check if p is a harbor. If not found, return .Empty
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Point TryGetClosestHarbor(Point p, int radius)
        {
            // Ring search: p itself is checked first, then rings of increasing radius r. The first
            // match is returned, so the result has the smallest ring distance, and within a ring
            // the order comes from GetSurroundingLineGrid. For radius 2 the order checked is p,
            // ring 1, ring 2; for radius 0 only p is checked.
            if (IsHarbor(p)) { return p; }
            for (int r = 1; r <= radius; r++)
            {
                FastArrayList_Point l = _geCalculator.GetSurroundingLineGrid(p, r, false, false, true);
                for (int i = 0; i < l.Count; i++)
                {
                    if (IsHarbor(l[i])) { return l[i]; }
                }
            }
            return UtilConstants.EmptyPoint;
        }

        /// <summary>
        /// Return the closest VALID harbor-GridElement. If radius=0, only check if p is a harbor. If not found, return .Empty
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Point TryGetClosestValidHarbor(Point p, int radius)
        {
            // Tests spots where a harbor could be placed (IsPossibleHarbor) rather than existing
            // harbors, with the same ring order as TryGetClosestHarbor.
            if (IsPossibleHarbor(p, false)) { return p; }
            for (int r = 1; r <= radius; r++)
            {
                FastArrayList_Point l = _geCalculator.GetSurroundingLineGrid(p, r, false, false, false);
                for (int i = 0; i < l.Count; i++)
                {
                    if (IsPossibleHarbor(l[i], false)) { return l[i]; }
                }
            }
            return UtilConstants.EmptyPoint;
        }
        /// <summary>
        /// Return the closest center of territory GridElement. If radius=0, only check if p is the center of a territory. If not found, return Point.Empty
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Point TryGetClosestTerritoryCenter(Point p, int radius)
        {
            if (IsTerrCenter(p)) { return p; }
            for (int r = 1; r <= radius; r++)
            {
                FastArrayList_Point l = _geCalculator.GetSurroundingLineGrid(p, r, false, false, true);
                for (int i = 0; i < l.Count; i++)
                {
                    if (IsTerrCenter(l[i])) { return l[i]; }
                }
            }
            return UtilConstants.EmptyPoint;
        }

        private Point TryGetClosestRoadStartEnd(Point p, int radius)
        {
            GridElement ge = _ges[p.X, p.Y];
            // p itself is accepted on any territory GridElement that carries a road, even if it is
            // a territory center.
            if ((ge.Landscape == Landscape.Territory && ge.Roads.Count>0)) { return p; }
            // Two passes over the same rings. Pass 0 accepts only road-carrying territory
            // GridElements that are not centers, and pass 1 also accepts centers. With a center in
            // ring 1 and a plain road cell in ring 2, radius 2 returns the ring 2 cell.
            for (int x = 0; x < 2; x++)
            {
                for (int r = 1; r <= radius; r++)
                {
                    FastArrayList_Point l = _geCalculator.GetSurroundingLineGrid(p, r, false, false, true);
                    for (int i = 0; i < l.Count; i++)
                    {
                        ge = _ges[l[i].X, l[i].Y];
                        if(x==0)
                        {

                            if (ge.Landscape == Landscape.Territory && ge.Roads.Count > 0 && (ge.Location & GELocationType.TerrCenter) != GELocationType.TerrCenter) { return l[i]; }
                        }
                        else{
                           if (ge.Landscape == Landscape.Territory && ge.Roads.Count > 0) { return l[i]; }
                        }
                    }
                }
            }
            return UtilConstants.EmptyPoint;
        }
        #endregion
        #region Road Creation (GES) stuff
        internal Road PerformRoadCreation(RoadCreation rc)
        {
            return PerformRoadCreation((FastArrayList_Point)rc.GES, (FastArrayList_Int32)rc.Indexen_GES_StartCrossMapBoundary);
        }
        internal Road PerformRoadCreation(FastArrayList_Point pGES, FastArrayList_Int32 startCrossMapBoundaryIndexes)
        {
            // _roads is set to null because the set of roads is about to change.
            _roads = null;
            // Only the two endpoints of the new path are examined. On territory land, any existing
            // road that runs through an endpoint without ending there is split at that point
            // first.
            GridElement[] ge = { _ges[pGES[0].X, pGES[0].Y], _ges[pGES[pGES.Count - 1].X, pGES[pGES.Count - 1].Y] };
            for (int i = 0; i < ge.Length; i++)
            {
                if (ge[i]._landscape == Landscape.Territory)
                {
                    for (int j = 0; j < ge[i]._roads.Count; j++)
                    {
                        Road road = ge[i]._roads[j];
                        if (!road.StartsOrEndsIn(ge[i]._coordinaatGrid))
                        {
                            SplitRoad(road, ge[i]._coordinaatGrid);
                        }
                    }
                }
            }
            // The new road gets an index from the IndexGenerator for the Road type and is then
            // registered on every GridElement of its path.
            Road r = new Road(_mapObjectContainer.IndexGenerator.RequestIndex(typeof(Road)), this, pGES, startCrossMapBoundaryIndexes);
            for (int i = 0, li = pGES.Count; i < li; i++)
            {
                _ges[pGES[i].X, pGES[i].Y].AddRoad(r);
            }
            return r;
        }

        internal void SplitRoad(Road road, Point splitLoc)
        {
            // A road of undefined type cannot be split and throws.
            if (road.Type == RoadType.undefined) { throw new Exception("SplitRoad error"); }
            int i = road.GES.GetIndex(splitLoc);
            // i is the position of splitLoc in the path. l1 takes points 0..i (i+1 points) and l2
            // takes points i..end (Count-i points), so the split point becomes a shared endpoint.
            // For a 7-point road split at index 3, both halves have 4 points.
            FastArrayList_Point l1 = new FastArrayList_Point(i + 1, _geCalculator.GridGrootte.X - 1, _geCalculator.GridGrootte.Y - 1, true); 
            l1.Add(road.GES, 0, i + 1);
            FastArrayList_Point l2 = new FastArrayList_Point(road.GES.Count - i, _geCalculator.GridGrootte.X - 1, _geCalculator.GridGrootte.Y - 1, true); 
            l2.Add(road.GES, i, road.GES.Count - i);
            // The old road is removed before the halves are created, so they register on the
            // GridElements without it. Each half keeps the activation state, and the
            // boundary-crossing indexes are passed as null.
            RemoveRoad(road);

            Road road1 = PerformRoadCreation(l1, null);
            road1.IsActivated = road.IsActivated;
            Road road2 = PerformRoadCreation(l2, null);
            road2.IsActivated = road.IsActivated;
        }

        private void MergeRoad(Road road1, Road road2)
        {
            if (road1.Type == RoadType.undefined) { throw new Exception("MergeRoad error"); }
            if (road2.Type == RoadType.undefined) { throw new Exception("MergeRoad error"); }
            // Joins two roads that share an endpoint. The shared point is stored once, so the
            // capacity is Count1 + Count2 - 1, and the path starts as road1's path.
            FastArrayList_Point l = new FastArrayList_Point(road1.GES.Count + road2.GES.Count - 1, _geCalculator.GridGrootte.X - 1, _geCalculator.GridGrootte.Y - 1, true);
            l.Add(road1.GES);
            FastArrayList_Point r2 = (FastArrayList_Point)road2.GES;
            int li2 = r2.Count;
            // road1 ends where road2 starts: road2 is appended without its first point. For
            // example, A-B-C and C-D-E give A-B-C-D-E.
            if (l[l.Count - 1] == r2[0]) { l.Add(r2, 1, li2 - 1); }
            else if (l[l.Count - 1] == r2[li2 - 1])
            {
                // Both roads end at the same point: road2 without its last point is reversed and
                // appended. For example, A-B-C and E-D-C give A-B-C-D-E.
                FastArrayList_Point r = r2.GetRange(0, li2 - 1);
                r.Reverse();
                l.Add(r);
            }
            else if (l[0] == r2[li2 - 1])
            {
                // road1 starts where road2 ends: road2 without its last point is inserted in
                // front, in order.
                FastArrayList_Point r = r2.GetRange(0, li2 - 1);
                l.InsertAt(0, r);
            }
            else if (l[0] == r2[0])
            {
                // Both roads start at the same point: road2 without its first point is reversed
                // and inserted in front.
                FastArrayList_Point r = r2.GetRange(1, li2 - 1);
                r.Reverse();
                l.InsertAt(0, r);
            }
            else { throw new Exception("MergeRoad error"); }
            RemoveRoad(road1);
            RemoveRoad(road2);
            Road r1 = PerformRoadCreation(l, null);
            // The merged road takes its activation state from road1 only.
            r1.IsActivated = road1.IsActivated;
        }

        internal void RemoveRoad(Road road)
        {
            FastArrayList_Point_ReadOnly ges = road.GES;
            // The road is unregistered from each GridElement of its path before road.Remove() is
            // called.
            for (int i = 0, li = ges.Count; i < li; i++) { _ges[ges[i].X, ges[i].Y].RemoveRoad(road); }
            road.Remove();
        }
        internal void GetRoadActivated(Road road)
        {
            road.IsActivated = true;
            // create neighbors
            List<Territory> territories = GetConnectingTerritories(road, true, true, false, false);
            for (int i = 0; i < territories.Count; i++)
            {
                Territory t1 = territories[i];
                // Every ordered pair of distinct territories is visited, so the links are made in
                // both directions; three territories give six AddNeighbor checks.
                for (int j = 0; j < territories.Count; j++)
                {
                    if (i != j)
                    {
                        Territory t2 = territories[j];
                        if (!t1.NeighborsContains(t2))
                        {
                            t1.AddNeighbor(t2);
                        }
                    }
                }
            }
        }

        internal Harbor CreateHarbor(Point p, bool geneXleftY)
        {
            // Returns null when no harbor can be placed at p.
            if (!IsPossibleHarbor(p, geneXleftY)) { return null; }
            _harbors = null;
            // p must lie inside a territory's closed curve, and the road target is that
            // territory's center.
            Point center = _ges[p.X, p.Y]._closedCurve.Territory.GECenter;  // this one is the PROPER center
            GridElement geCenter = _ges[center.X, center.Y];
            List<IIndex> af = new List<IIndex>();
            Sort_GES_Distance_ASC sortGE = new Sort_GES_Distance_ASC();
            sortGE.GE = p;
            RoadCreation road = null;
            Harbor h = new Harbor(_mapObjectContainer.IndexGenerator.RequestIndex(typeof(Harbor)), this, p);
            _ges[p.X, p.Y]._harbor = h;
            af.Clear();
            af.Add(geCenter);
            // Candidate targets are the center plus every point of every road at the center. With
            // geneXleftY false, points flagged Above_TerrCenter are skipped.
            for (int i = 0; i < geCenter._roads.Count; i++) 
            {
                Road r = geCenter._roads[i];
                for (int j = 0, lj=r.GES.Count; j < lj; j++)
                {
                    Point pge = r.GES[j];
                    GridElement ge = _ges[pge.X, pge.Y];
                    if (geneXleftY || (ge._location & GELocationType.Above_TerrCenter) != GELocationType.Above_TerrCenter) { af.Add(ge); }
                }
            }
            // Candidates are sorted by ascending distance to p, and a road to each is tried in
            // turn until one is created.
            af.Sort(sortGE);
            for (int i = 0; road == null && i < af.Count; i++)
            {
                Point p1 = ((GridElement)af[i])._coordinaatGrid;
                road = Create_RoadCreation(p, p1, geneXleftY, false, geneXleftY, false);
            }
            // If no road could be built, the harbor is taken back off its GridElement and null is
            // returned.
            if (road == null) { RemoveHarbor(h); return null; }
            Road r1 = PerformRoadCreation((FastArrayList_Point)road.GES, (FastArrayList_Int32)road.Indexen_GES_StartCrossMapBoundary);
            // Activating the harbor road links the territories it reaches as neighbors.
            GetRoadActivated(r1);
            return h;
        }

        internal void RemoveHarbor(Harbor h)
        {
            // _harbors is set to null because the set of harbors changes, and the GridElement slot
            // is cleared before h.Remove().
            _harbors = null;
            _ges[h.PGe.X, h.PGe.Y]._harbor = null;
            h.Remove();
        }
        #endregion

        internal void CreateNeighbors()
        {
            // Territories are grouped by land mass, and each group is connected separately.
            CreateContinents();
            foreach (int i in _indexLM_Territories.Keys) { CreateNeighbors(_indexLM_Territories[i]); }
        }

        private void UnlinkedTerrNearestNeighborLine(List<Territory> list)
        {
            Hashtable ht = new Hashtable();
            MapSorters.TerritoryDistanceNearestNeighborLine s = new MapSorters.TerritoryDistanceNearestNeighborLine();
            bool distantTerrsAllowed = false;
            // ht holds the territories reachable from list[0] through Neighbors, keyed by Index,
            // and the loop runs until ht has reached every territory in the list.
            CreateNetworkedTerr(ht, list[0]);
            while (ht.Count < list.Count)
            {
                list.Sort(s);
                bool roadCreated = false;
                for (int i = 0; i < list.Count; i++)
                {
                    Territory t = list[i];
                    Territory tf = null;
                    double mindist = double.MaxValue;
                    // For each territory, the nearest Neighbors_CCS territory in the list that is
                    // not yet a neighbor is chosen by center distance. Only same-continent
                    // territories count until distantTerrsAllowed is set.
                    for (int j = 0; j < t.Neighbors_CCS.Count; j++)
                    {
                        Territory tt = t.Neighbors_CCS[j];
                        if (!t.NeighborsContains(tt) && list.Contains(tt))
                        {
                            if (distantTerrsAllowed || t.Continent == tt.Continent)
                            {
                                double d = GlobalUtil.UtilGraphics.CalcDistance(t.GECenter, tt.GECenter);
                                if (d < mindist) { mindist = d; tf = tt; }
                            }
                        }
                    }
                    if (tf != null)
                    {
                        Road r = CreateRoad(t, tf);
                        // After the first road created, the round ends and reachability is
                        // recomputed.
                        if (r != null) { roadCreated = true; break; } // continue outer loop
                    }
                }
                // A round without a new road first allows territories on other continents. A
                // second such round ends the loop, which leaves the list possibly unconnected.
                if (!roadCreated) { if (distantTerrsAllowed) { break; } distantTerrsAllowed = true; }
                ht.Clear(); CreateNetworkedTerr(ht, list[0]);
            }
        }
        private void CreateNeighbors(List<Territory> list)
        {
            Hashtable ht = new Hashtable();
            MapSorters.Sort_SourceDestCombi s = new MapSorters.Sort_SourceDestCombi(Territories);
            CreateNetworkedTerr(ht, list[0]);
            // Three rounds are made: round 0 pairs only same-continent territories, and rounds 1
            // and 2 pair any two territories that are neighbors in Neighbors_CCS. Candidates are
            // gathered only while the reachable set is still smaller than the list.
            for (int runcounter = 0; runcounter < 3; runcounter++)
            {
                SourceDestCombiList la = SourceDestCombiList.CreateOrGetFromCache(ht.Count * 2);
                if (ht.Count < list.Count)
                {
                    for (int i1 = 0; i1 < list.Count; i1++)
                    {
                        Territory t1 = list[i1];
                        for (int i2 = i1 + 1; i2 < list.Count; i2++)
                        {
                            Territory t2 = list[i2];
                            if (runcounter > 0 || t1.Continent == t2.Continent)
                            {
                                if (t1.Neighbors_CCS.Contains(t2))
                                {
                                    SourceDestCombi c = SourceDestCombi.CreateOrGetFromCache();
                                    c._source = t1.IndexGameState;
                                    c._dest = t2.IndexGameState;
                                    la.Add(c);
                                }
                            }
                        }
                    }
                }
                while (la.Count > 0 && ht.Count < list.Count)
                {
                    // The last entry is taken, which by the sort order is the pair with the
                    // smallest distance, so close pairs are joined first.
                    la.Sort(s); // bigger distance between connected neighbors, earlier in the list
                    SourceDestCombi sdc = la[la.Count - 1];
                    Territory t1 = Territories[sdc._source];
                    Territory t2 = Territories[sdc._dest];
                    la.RemoveAt(la.Count - 1, false, true);

                    // Pairs already joined by a road are skipped, and after each new road the
                    // reachable set is rebuilt from list[0].
                    if (!IsConnectedByRoad(t1.GECenter, t2.GECenter, true, false, true, true))
                    {
                        Road r = CreateRoad(t1, t2);
                        if (r != null) { ht.Clear(); CreateNetworkedTerr(ht, list[0]); }
                    }
                }
                // The candidate list goes back to its cache at the end of each round.
                la.ReturnToCache();
            }
        }

        private void CreateNetworkedTerr(Hashtable ht, Territory t)
        {
            // The Index check prevents revisiting, which ends the recursion on cyclic neighbor
            // links.
            if (ht.ContainsKey(t.Index)) { return; }
            ht.Add(t.Index, t);
            foreach (Territory t2 in t.Neighbors) { CreateNetworkedTerr(ht, t2); }
        }


        private void CreateContinents()
        {
            // Sort territories by landmass. Only get the list for ceneters of territories (if user wants to have more land massa, they should set a harbor)
            if (_indexLM_Territories == null)
            {
                _indexLM_Territories = new Dictionary<int, List<Territory>>();
                foreach (Territory t in Territories)
                {
                    // Each territory is grouped by the land mass index of the GridElement at its
                    // center.
                    int i = _ges[t.GECenter.X, t.GECenter.Y]._index_LandMassa;
                    if (!_indexLM_Territories.ContainsKey(i)) { _indexLM_Territories.Add(i, new List<Territory>()); }
                    _indexLM_Territories[i].Add(t);
                }
            }
        }
        #endregion
    }
}

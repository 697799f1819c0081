/*
 * Builds the game's road network on a grid of GridElement cells, derives per-road army costs, and
 * splits the grid rows into climate plains. Editor roads and harbors are turned into grid roads
 * first. Then Calc_Naar adds extra roads inside each territory group, and the Calc_* passes fill
 * PercArmiesLeft and ArmiesLost from the cells each road crosses. Every created path goes through
 * Create_RoadCreation, then GetNewRoad, and in most cases AddRoadToGEsAndMap, so each new road is
 * on the map and in the roads lists of the cells it uses. Update_PlainsSizes must run after
 * _plains is filled, because GetPlainType reads the row ranges it sets.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Belmebex.GlobalUtil;
using Belmebex.Map.Plains;
using Belmebex.Map.Roads;

namespace Belmebex.Map
{
    public partial class Map
    {
        #region Realistic Map	
        /// <summary>
        /// Tries center to center in both directions first. Only then does it search the boundary
        /// cells of territory1's closed curves that already carry a road, pairing each with every
        /// road-bearing boundary cell of territory2, and it stops at the first pair that yields a
        /// path. Returns null when nothing connects.
        /// </summary>
        private Road Create_Road_RealisticMap(Territory territory1, Territory territory2)
        {
            RoadCreation roadCreation = Create_RoadCreation(territory1.GECenter, territory2.GECenter, true, false, true, false);
            if (roadCreation == null)
                roadCreation = Create_RoadCreation(territory2.GECenter, territory1.GECenter, true, false, true, false);
            if (roadCreation == null)
            {
                foreach (ClosedCurve cc in territory1.ClosedCurves)
                {
                    int around = cc.CoordinatenGridTerritory.Count;
                    // The roadCreation == null test in this loop and the breaks below stop all
                    // four nested loops as soon as one path is found.
                    for (int i = 0; i < around && roadCreation == null; i++)
                    {
                        Point point1 = cc.CoordinatenGridTerritory[i];
                        GridElement ge1 = _ges[point1.X, point1.Y];
                        if (ge1.Roads.Count > 0)
                        {
                            foreach (ClosedCurve cc2 in territory2.ClosedCurves)
                            {
                                int around2 = cc2.CoordinatenGridTerritory.Count;
                                for (int j = 0; j < around2 && roadCreation == null; j++)
                                {
                                    Point point2 = cc2.CoordinatenGridTerritory[j];
                                    GridElement ge2 = _ges[point2.X, point2.Y];
                                    if (ge2.Roads.Count > 0)
                                    {			
                                        roadCreation = Create_RoadCreation(point1, point2, true, false, true, false);
                                    }
                                }
                                if (roadCreation != null)
                                    break;
                            }
                        }
                    }
                    if (roadCreation != null)
                        break;
                }
            }
            if (roadCreation == null)
                return null;
            else
            {
                // GetNewRoad gets the path cells and the indices where the path crosses the map
                // boundary. AddRoadToGEsAndMap then registers the road so later searches see it.
                Road road = GetNewRoad(roadCreation.GES, roadCreation.Indexen_GES_StartCrossMapBoundary);
                AddRoadToGEsAndMap(road);
                return road;
            }
        }
        /// <summary>
        /// Makes four tries in order: i=0 goes territory1 to territory2 with crossing territory
        /// forbidden, i=1 is the reverse, and i=2 and i=3 repeat both with crossing allowed. A path
        /// that stays off other territory is always preferred when one exists.
        /// </summary>
        private Road Create_Road_RealisticMap2(Territory territory1, Territory territory2)
        {
            RoadCreation roadCreation = null;
            for (int i = 0; i <= 3 && roadCreation == null; i++)
            {
                bool roadOverTerritoryAllowed = i < 2 ? false : true;
                switch (i)
                {
                    case 0:
                    case 2:
                        roadCreation = Create_Road_RealisticMap_2(territory1, territory2, roadOverTerritoryAllowed);
                        break;
                    case 1:
                    case 3:
                        roadCreation = Create_Road_RealisticMap_2(territory2, territory1, roadOverTerritoryAllowed);
                        break;
                }
            }
            if (roadCreation == null)
                return null;
            else
            {
                Road road = GetNewRoad(roadCreation.GES, roadCreation.Indexen_GES_StartCrossMapBoundary);
                AddRoadToGEsAndMap(road);
                return road;
            }
        }

        /// <summary>
        /// Tries the two centers first. It then tries every cell of every road on territory1's
        /// center cell, first toward territory2's center and then toward every cell of every road
        /// on territory2's center cell. The cost grows with the product of those road lengths.
        /// </summary>
        private RoadCreation Create_Road_RealisticMap_2(Territory territory1, Territory territory2, bool roadOverTerritoryAllowed)
        {
            GridElement ge1 =_ges[territory1.GECenter.X, territory1.GECenter.Y];
            GridElement ge2 =_ges[territory2.GECenter.X, territory2.GECenter.Y];

            RoadCreation roadCreation = null;

            roadCreation = Create_RoadCreation(territory1.GECenter, territory2.GECenter, true, false, roadOverTerritoryAllowed, false);
            for (int i = 0; i < ge1._roads.Count && roadCreation == null; i++)
            {
                Road array1 = ge1._roads[i];
                int around = array1.GES.Count;
                for (int j = 0; j < around && roadCreation == null; j++)
                {
                    Point GESArray1_1 = array1.GES[j];
                    // Each try overwrites roadCreation, but every loop condition stops on a
                    // non-null result, so the first success is the one returned.
                    roadCreation = Create_RoadCreation(GESArray1_1, territory2.GECenter, true, false, roadOverTerritoryAllowed, false);

                    for (int k = 0; k < ge2._roads.Count && roadCreation == null; k++)
                    {
                        Road array2 = ge2._roads[k];
                        int around2 = array2.GES.Count;
                        for (int l = 0; l < around2 && roadCreation == null; l++)
                        {
                            Point GESArray2_1 = array2.GES[l];
                            roadCreation = Create_RoadCreation(GESArray1_1, GESArray2_1, true, false, roadOverTerritoryAllowed, false);

                        }
                    }
                }
            }	
            return roadCreation;
        }

        /// <summary>
        /// Moves each editor harbor to the closest valid harbor cell found by
        /// TryGetClosestValidHarbor and creates it there. Harbors with no valid cell (EmptyPoint)
        /// are dropped.
        /// </summary>
        private void Calc_Harbours_RealisticMap()
        {
            foreach (Editor.Harbor harbor in _mapObjectContainer.GetAllMapObjects(typeof(Editor.Harbor)))
            {
                Point ge = this.TryGetClosestValidHarbor(harbor.PGE, 0);
                if (ge != UtilConstants.EmptyPoint)
                    CreateHarbor(ge, true);
            }
        }

        /// <summary>
        /// Comparison for List.Sort that puts higher scores first. A road scoring 2 against one
        /// scoring 1 gives 1 - 2 = -1, so the score-2 road sorts earlier.
        /// </summary>
        private int RealisticMap_Sorteer_Roads(Editor.Road editorRoad, Editor.Road editorRoad2)
        {
            return RealisticMap_Calc_Score_Road(editorRoad2) - RealisticMap_Calc_Score_Road(editorRoad);
        }
        /// <summary>
        /// The score is 0 to 2, one point for each end (first and last manual point) that lies on a
        /// territory center cell. An end outside the grid maps to EmptyPoint and adds nothing.
        /// </summary>
        private int RealisticMap_Calc_Score_Road(Editor.Road editorRoad)
        {
            int cnt = 0;

            Point p;
            
            p = _geCalculator.GetCoordinaatGrid(editorRoad.GetPointManual(0));
            if (p != UtilConstants.EmptyPoint)
            {
                if (IsTerrCenter(p))
                    cnt++;
            }

            p = _geCalculator.GetCoordinaatGrid(editorRoad.GetPointManual(editorRoad.PointsManualLength() - 1));
            if (p != UtilConstants.EmptyPoint)
            {
                if (IsTerrCenter(p))
                    cnt++;
            }

            return cnt;
        }

		/// <summary>
		/// Turns editor roads whose first two manual points both fall on cells of the given
		/// landscape into grid roads. It makes up to three passes, and each pass re-sorts so roads
		/// between territory centers are tried first.
		/// </summary>
		private void Calc_RealisticMapRoads(Landscape type)
		{
			List<Editor.Road> sortList = new List<Editor.Road>();
			foreach (Editor.Road editorRoad in _mapObjectContainer.GetAllMapObjects(typeof(Editor.Road)))
			{
				sortList.Add(editorRoad);
			}

			// A road that succeeds is removed from the list, so later passes retry only the
			// failures against the grid as it now stands. The passes end early once the list is
			// empty.
			for (int i = 0; i < 3 && sortList.Count > 0; i++)
			{
				sortList.Sort(RealisticMap_Sorteer_Roads);

				for (int j = 0; j < sortList.Count; j++)
				{
					Editor.Road editorRoad = sortList[j];

					Point p1 = _geCalculator.GetCoordinaatGrid(editorRoad.GetPointManual(0));
					if (p1 == UtilConstants.EmptyPoint)
						continue;
					GridElement ge1 = _ges[p1.X, p1.Y];
					if (ge1.Landscape != type)
						continue;

					Point p2 = _geCalculator.GetCoordinaatGrid(editorRoad.GetPointManual(1));
					if (p2 == UtilConstants.EmptyPoint)
						continue;
					GridElement ge2 = _ges[p2.X, p2.Y];
					if (ge2.Landscape != type)
						continue;

					// All four flags are true here, unlike the other callers in this file, which
					// pass false for the second and fourth.
					RoadCreation creationRoad =
						 Create_RoadCreation(p1, p2, true, true, true, true);
					if (creationRoad == null)
						continue;

					Road road = GetNewRoad(creationRoad.GES, creationRoad.Indexen_GES_StartCrossMapBoundary);
					AddRoadToGEsAndMap(road);

					// Paired with j-- so that, after the removal, the loop index lands on the
					// element that moved into slot j.
					sortList.RemoveAt(j);
					j--;
				}
			}

			#region Calc Naar wil wel...
			// Only for territory landscape. This repeatedly merges the two roads that meet at an
			// end of a TerritoryToTerritory road when that end is not a territory center. After
			// each merge the scan restarts, because the foreach breaks before anything changes. It
			// stops when a full scan finds no such end.
			if (type == Landscape.Territory)
			{
				bool doContinue = true;
				while (doContinue)
				{
					doContinue = false;

					Point p_Calc  = UtilConstants.EmptyPoint;
					foreach (Road role1 in _mapObjectContainer.GetAllMapObjects(typeof(Road)))
					{
						// Territory-territory Road.
						if (role1.Type == RoadType.TerritoryToTerritory)
						{
							if (MapProperties_Calc_Naar_RealisticMap(role1.GES[0]))
							{
								p_Calc = role1.GES[0];
								doContinue = true;
								break;
							}
							else if (MapProperties_Calc_Naar_RealisticMap(role1.GES[role1.GES.Count - 1]))
							{
								p_Calc = role1.GES[role1.GES.Count - 1];
								doContinue = true;
								break;
							}
						}
					}

					if (doContinue)
					{
						GridElement geCalc = _ges[p_Calc.X, p_Calc.Y];
						// Indices 0 and 1 are valid because MapProperties_Calc_Naar_RealisticMap
						// returns true only when the cell holds exactly two roads.
						MergeRoad(geCalc._roads[0], geCalc._roads[1]);
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// True only for a cell that is not flagged TerrCenter and has exactly two roads, which is
		/// a pass-through point where two roads can be joined.
		/// </summary>
		private bool MapProperties_Calc_Naar_RealisticMap(Point p)
		{
			GridElement ge = _ges[p.X, p.Y];
			if ((ge._location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
				return false;
			return ge._roads.Count == 2;
		}


		/// <summary>
		/// Checks every ordered pair of harbors, i == j included. For each path found it makes a
		/// road holding only the path's first and last cell, while the army values are computed
		/// from the full path.
		/// </summary>
		private void Calc_HarbourRoads_RealisticMap()
		{
			Harbor[] harbors = this.Harbors;
			int harbor_cnt = harbors.Length;
			for (int i = 0; i < harbor_cnt; i++)
			{
				Point h1 = harbors[i].PGe;
				for (int j = 0; j < harbor_cnt; j++)
				{ 
					Point h2 = harbors[j].PGe;
					RoadCreation rc = Create_RoadCreation(h1, h2, false, false, true, false);
					if (rc != null)
					{
						FastArrayList_Point x = new FastArrayList_Point(2, _geCalculator.GridGrootte.X - 1, _geCalculator.GridGrootte.Y - 1, true);
						x.Add(rc.GES[0]);
						x.Add(rc.GES[rc.GES.Count - 1]);

						Road road = GetNewRoad(x, null);
						// The road is built from just two points, so the costs must come from
						// rc.GES. Computed from road.GES, they would miss every cell in between.
						road.PercArmiesLeft = Calc_PercArmiesLeft(rc.GES);
						road.ArmiesLost = Calc_ArmiesLost(rc.GES);
					}
				}
			}
		}
		#endregion

		#region Calc_Naar
        /// <summary>
        /// Rebuilds _indexLM_Territories and then adds extra roads within each of its territory
        /// lists separately.
        /// </summary>
        internal void Calc_Naar()
		{
            Reset_Index_LM_Territories();
            foreach (int key in _indexLM_Territories.Keys)
            {
                Naar_Calc_Naar(_indexLM_Territories[key]);
            }
        }

        /// <summary>
        /// Adds extra links to the road network that connects a list of territories. Lists with
        /// fewer than three territories are left unchanged.
        /// </summary>
        private void Naar_Calc_Naar(List<Territory> terlist)
		{
			if (terlist.Count < 3)
				return;

			#region Random
			// The seed comes from the map settings, or from _uniqueID's hash for a loaded game, so
			// the added roads depend only on that seed and the map.
			Random r = null;
			if (_newMapSettings == null)
			{
				// When loading the savegame from a user, there will be no NewMapSettings.
				r = new Random(_uniqueID.GetHashCode());
			}
			else
				r = new Random(_newMapSettings.SeedOutput);
			#endregion

			Point p = terlist[0].GECenter;
			// Candidate roads are those connected to the first road on the first territory's
			// center cell.
			List<Road> roles = GetConnectingRoads(_ges[p.X, p.Y]._roads[0], true, false, true, false);

			RolesListComparer rolesComparer = new RolesListComparer();
			// Integer division happens before the scaling. With 7 roads and _percRoads 0.5, the
			// target is 3 * 0.5 = 1.5, cast to 1 road.
			int iCntResetRoadComparer = (int)((roles.Count / 2) * _percRoads);
			int cnt = 0;
			int dirCount = 12;
			while (cnt < iCntResetRoadComparer && roles.Count > 1)
			{
				roles.Sort(rolesComparer);

				// Takes the road that sorts last under RolesListComparer. If that road has two or
				// fewer cells, the whole method returns, not just this round.
				Road route = roles[roles.Count - 1];

				if (route.GES.Count <= 2)
					return;
				roles.RemoveAt(roles.Count - 1);

				Point p1 = UtilConstants.EmptyPoint;

				// Picks a random interior cell (never the first or last) and searches outward,
				// alternating below and above, for a cell not flagged Above_TerrCenter. With 6
				// cells the range is 1..4; a start of 3 checks 3, 4, 2, then 1.
				int ni_i = 1;
				int ni_n = route.GES.Count - 2;
				int i = r.Next(ni_i, ni_n + 1);
				for (int i_n = i + 1; (p1 == UtilConstants.EmptyPoint) && (i >= ni_i || i_n <= ni_n); i--, i_n++)
				{
					if (i >= ni_i)
					{
						Point geArrayTemp = route.GES[i];
						GridElement geTemp = _ges[geArrayTemp.X, geArrayTemp.Y];
						if ((geTemp._location & GELocationType.Above_TerrCenter) != GELocationType.Above_TerrCenter)
						{
							p1 = geArrayTemp;
							break;
						}
					}

					if (i_n <= ni_n)
					{
						Point geArrayTemp = route.GES[i_n];
						GridElement geTemp = _ges[geArrayTemp.X, geArrayTemp.Y];
						if ((geTemp._location & GELocationType.Above_TerrCenter) != GELocationType.Above_TerrCenter)
						{
							p1 = geArrayTemp;
							break;
						}
					}
				}

				if (p1 != UtilConstants.EmptyPoint)
				{
					// Tries all 12 directions of Naar_Neighbor once each, starting from a random
					// one and wrapping from 11 back to 0. It stops at the first direction that
					// gives a new, unconnected link.
					int dir = r.Next(0, dirCount);
					for (int j = 0; j < dirCount; j++)
					{
						Point p2 = Naar_Neighbor(p1, dir);
						dir++;
						if (dir >= dirCount)
							dir = 0;

						if (p2 == UtilConstants.EmptyPoint)
							continue;
						else
						{
							if (IsConnectedByRoad(p1, p2, true, true, true, true))
								continue;
							else
							{
								RoadCreation roadCreation = Create_RoadCreation(p1, p2, false, false, false, false);
								if (roadCreation != null)
								{
									GridElement geTemp1 = _ges[p1.X, p1.Y];
									GridElement geTemp2 = _ges[p2.X, p2.Y];

									// Extra route toevoegen.
									foreach (Road roadTemp in geTemp1._roads)
									{
										roles.Remove(roadTemp);
									}
									foreach (Road roadTemp in geTemp2._roads)
									{
										roles.Remove(roadTemp);
									}

									{
										Road road = GetNewRoad(roadCreation);
										AddRoadToGEsAndMap(road);

										foreach (Road roadTemp in geTemp1._roads)
											roles.Add(roadTemp);
										foreach (Road roadTemp in geTemp2._roads)
											if (roadTemp != road)
												roles.Add(roadTemp);
										// cnt counts only roads actually added. A round with no
										// success still removed its route, so roles shrinks and
										// the loop ends once one road or none is left.
										cnt++;
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Six indices map to a single direction and six to a pair of neighboring directions.
		/// Naar_Neighbor walks a pair alternately, which gives a zigzag line between the two
		/// directions.
		/// </summary>
		private Point Naar_Neighbor(Point p, int i)
		{
			switch (i)
			{
				case 0: return Naar_Neighbor(p, KijkRichtingType.Boven);
				case 8: return Naar_Neighbor(p, KijkRichtingType.Rechtsboven, KijkRichtingType.Boven);

				case 4: return Naar_Neighbor(p, KijkRichtingType.Rechtsboven);
				case 1: return Naar_Neighbor(p, KijkRichtingType.Rechtsboven, KijkRichtingType.Rechtsonder);
				case 5: return Naar_Neighbor(p, KijkRichtingType.Rechtsonder);
				case 9: return Naar_Neighbor(p, KijkRichtingType.Rechtsonder, KijkRichtingType.Onder);
				case 2: return Naar_Neighbor(p, KijkRichtingType.Onder);
				case 10: return Naar_Neighbor(p, KijkRichtingType.Linksonder, KijkRichtingType.Onder);
				case 6: return Naar_Neighbor(p, KijkRichtingType.Linksonder);
				case 3: return Naar_Neighbor(p, KijkRichtingType.Linksonder, KijkRichtingType.Linksboven);
				case 7: return Naar_Neighbor(p, KijkRichtingType.Linksboven);
				case 11: return Naar_Neighbor(p, KijkRichtingType.Linksboven, KijkRichtingType.Boven);
				default: return UtilConstants.EmptyPoint; 
			}
		}

		/// <summary>
		/// Steps from p through the directions in turn, cycling back to the first. It returns the
		/// first cell that carries a road, or EmptyPoint when the walk leaves the grid or meets
		/// water or an Above_TerrCenter cell. The loop exits only through these returns.
		/// </summary>
		private Point Naar_Neighbor(Point p, params KijkRichtingType[] kijkRichtingTypes)
		{
			Point p2 = UtilConstants.EmptyPoint;
			int index = 0;
			do
			{
				p2 = _geCalculator.GetNeighbor(p, kijkRichtingTypes[index], false);
				if (p2 == UtilConstants.EmptyPoint)
					return UtilConstants.EmptyPoint;

				GridElement ge2 = _ges[p2.X, p2.Y];
				if (ge2._landscape == Landscape.Water)
					return UtilConstants.EmptyPoint;

				if ((ge2._location & GELocationType.Above_TerrCenter) == GELocationType.Above_TerrCenter)
					return UtilConstants.EmptyPoint;

				if (ge2._roads.Count > 0)
					return p2;

				p = p2;
				index++;
				if (index == kijkRichtingTypes.Length)
					index = 0;


			} while (p != UtilConstants.EmptyPoint);

			return UtilConstants.EmptyPoint;
		}

        /// <summary>
        /// Recomputes PercArmiesLeft for every road except TerritoryToTerritory roads that are not
        /// activated.
        /// </summary>
        private void Calc_All_Roads()
        {
            foreach (Road road in _mapObjectContainer.GetAllRoads())
            {
                if (road.Type != RoadType.TerritoryToTerritory || road.IsActivated)
                    road.PercArmiesLeft = Calc_PercArmiesLeft(road.GES);
            }
        }
        /// <summary>
        /// A multiplicative survival rate. A land cell multiplies by 0.975² = 0.950625 and a water
        /// cell by √0.975 ≈ 0.9874, so three land cells give 0.950625³ ≈ 0.859. A cell's Surface
        /// takes precedence, raising the land factor to its Factor_ArmiesLost. Cells that are
        /// neither water nor territory leave the rate unchanged.
        /// </summary>
        private float Calc_PercArmiesLeft(FastArrayList_Point_ReadOnly geArray)
        {
            float calc_water = 0.975f;

            float PercArmies_Land = (float)Math.Pow(calc_water, 2);
            float PercArmies_Water = (float)Math.Pow(calc_water, 0.5);
            float PercArmies_Left = 1;

            int _l = geArray.Count;
            for (int i = 0; i < _l; i++)
            {
                Point ge = geArray[i];
                GridElement ge2 = _ges[ge.X, ge.Y];
                if (ge2.Surface != null)
                    PercArmies_Left *= (float)Math.Pow(PercArmies_Land, ge2.Surface.Factor_ArmiesLost);
                else if (ge2.Landscape == Landscape.Water)
                    PercArmies_Left *= PercArmies_Water;
                else if (ge2.Landscape == Landscape.Territory)
                    PercArmies_Left *= PercArmies_Land;
            }

            return PercArmies_Left;
        }
        /// <summary>
        /// Applies the same road filter as Calc_All_Roads, this time to ArmiesLost.
        /// </summary>
        private void Calc_All_Roads_ArmiesLost()
        {
            foreach (Road road in _mapObjectContainer.GetAllRoads())
            {
                if (road.Type != RoadType.TerritoryToTerritory || road.IsActivated)
                    road.ArmiesLost = Calc_ArmiesLost(road.GES);
            }
        }
        /// <summary>
        /// Adds up GetArmiesLost over the path's cells. An empty path gives 0.
        /// </summary>
        private float Calc_ArmiesLost(FastArrayList_Point_ReadOnly geArray)
        {
            float armiesLost = 0;

            int _l = geArray.Count;
            for (int i = 0; i < _l; i++)
            {
                Point ge = geArray[i];
                GridElement ge2 = _ges[ge.X, ge.Y];
                armiesLost += ge2.GetArmiesLost();
            }

            return armiesLost;
        }
        /// <summary>
        /// Sets up five plains running polar, moderate, desert, moderate, polar, each with its
        /// minimum height, then sizes them by the ratios 20:20:40:20:20. That gives the desert a
        /// third of the rows.
        /// </summary>
        private void Calc_GESUitval()
        {
            Map map = this;
            Plains.Plain[] vlaktes = new Plains.Plain[]
			{
				new Plains.Plain(PlainType.Polar,_calc_GESUitval_Poolstuk(PlainType.Polar)),
				new Plains.Plain(PlainType.Moderate,_calc_GESUitval_Poolstuk(PlainType.Moderate)),
				new Plains.Plain(PlainType.Desert,_calc_GESUitval_Poolstuk(PlainType.Desert)),
				new Plains.Plain(PlainType.Moderate,_calc_GESUitval_Poolstuk(PlainType.Moderate)),
				new Plains.Plain(PlainType.Polar,_calc_GESUitval_Poolstuk(PlainType.Polar))
			};
            map._plains = vlaktes;

            Update_PlainsSizes(new int[] { 20, 20, 40, 20, 20 });
        }


        /// <summary>
        /// Minimum row count per plain type. With grens 60 and Hoogte 11, the value is ceil(60 / 2
        /// / 10) = 3, so polar gets 3 rows and moderate or desert gets 6. Any other type returns
        /// int.MinValue.
        /// </summary>
        private int _calc_GESUitval_Poolstuk(Plains.PlainType plainType)
        {
            float grens = _pixelBounds.Height * UtilConstants.PercMapHeight_HeightPlainsBorderImg;

            int hoogtePentagon = (int)System.Math.Ceiling(grens / 2 / (_geCalculator.Hoogte - 1));

            PlainType plainType2 = plainType;
            switch (plainType2)
            {
                case PlainType.Polar:
                    return hoogtePentagon;
                case PlainType.Moderate:
                case PlainType.Desert:
                    return hoogtePentagon * 2;
            }
            return int.MinValue;
        }

        /// <summary>
        /// Recalcs the Vlaktes list.
        /// </summary>
        public void Update_PlainsSizes(int[] maxPolar_Moderate_Desert_Moderate_Polar)
        {
            // If all ratios are zero, the middle entry of the caller's array is set to 100, so
            // only that plain is laid out.
            int ratioTotal = 0;
            int index;
            for (index = 0; index < maxPolar_Moderate_Desert_Moderate_Polar.Length; index++)
            {
                ratioTotal += maxPolar_Moderate_Desert_Moderate_Polar[index];
            }
            if (ratioTotal == 0)
            {
                maxPolar_Moderate_Desert_Moderate_Polar[maxPolar_Moderate_Desert_Moderate_Polar.Length / 2] = 100;
                ratioTotal = 100;
            }

            // mimimumTotal is the sum of the minimum heights of the plains still to be placed. It
            // shrinks as each plain is assigned, so earlier plains cannot take rows the later ones
            // need. The ratio array must be at least as long as _plains.
            int mimimumTotal = 0;
            for (int i = 0; i < _plains.Length; i++)
            {
                if (maxPolar_Moderate_Desert_Moderate_Polar[i] > 0)
                    mimimumTotal += _plains[i].CountGES_MinHeight;
            }

            int heightLeft;
            heightLeft = _geCalculator.GridGrootte.Y;
            int startY = -1;
            for (int i = 0; i < _plains.Length; i++)
            {   
                // A plain with a zero ratio gets int.MinValue bounds, which GetPlainType treats as
                // absent.
                if (maxPolar_Moderate_Desert_Moderate_Polar[i] == 0)
                {
                    _plains[i].SetLowValues(int.MinValue, int.MinValue);
                    _plains[i].SetHighValues(int.MinValue, int.MinValue);
                    continue;
                }

                int startYTemp = startY + 1;

                // Rows are proportional to the ratio. With 60 grid rows and ratios 20,20,40,20,20
                // (minimums 3,6,6,6,3), the plains get rows 0–9, 10–19, 20–39, 40–49 and 50–59.
                int heightPlain = (int)Math.Round((float)maxPolar_Moderate_Desert_Moderate_Polar[i] / (float)ratioTotal * _geCalculator.GridGrootte.Y);
                
                if (heightPlain < _plains[i].CountGES_MinHeight)
                    heightPlain = _plains[i].CountGES_MinHeight;
                // Shrinks this plain if taking its share would leave too few rows for the minimums
                // of the plains after it.
                if (heightLeft - heightPlain < mimimumTotal - _plains[i].CountGES_MinHeight)
                    heightPlain = heightLeft - (mimimumTotal - _plains[i].CountGES_MinHeight);
                // The last plain with a nonzero ratio takes every remaining row, so rounding never
                // leaves rows unassigned or over-assigned.
                if (mimimumTotal == _plains[i].CountGES_MinHeight)
                    heightPlain = heightLeft;

                // startY starts at -1, so the first plain begins at row 0 and each plain begins on
                // the row after the previous one ends.
                startY = startYTemp + heightPlain - 1;

                {
                    _plains[i].SetLowValues(startYTemp, CalcYPixel_Top(startYTemp));
                    _plains[i].SetHighValues(startY, CalcYPixel_Bottom(startY));

                    heightLeft -= heightPlain;

                    mimimumTotal -= _plains[i].CountGES_MinHeight;
                }
            }
        }

        /// <summary>
        /// Gets the type of the plain.
        /// </summary>
        /// <param name="pixelY">The Y value to look up.</param>
        /// <returns>The PlainType of that Y value</returns>
        public PlainType GetPlainType(int pixelY)
        {
            // Plains whose GeYLow is int.MinValue are skipped. The first plain whose
            // GeYLow..GeYHigh range, inclusive, contains the value wins.
            for (int i = 0; i < _plains.Length; i++)
            {
                if (_plains[i].GeYLow != int.MinValue)
                {
                    if (pixelY >= _plains[i].GeYLow && pixelY <= _plains[i].GeYHigh)
                        return _plains[i].Type;
                }
            }
            // Reached when no laid-out plain covers the value, for example a value outside the
            // grid's rows.
            throw new Exception("GetPlainType error");
        }
        #endregion
	}
}

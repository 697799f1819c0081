#define PERFORMANCE

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

using System.Runtime.Serialization;

using Belmebex.GlobalUtil;
using Belmebex.Map.MapStructures.OCS;
using Belmebex.Map.Plains;

namespace Belmebex.Map
{
	/// <summary>
	/// Represents the Map. 
	/// <para>Provides methods that can be used by windows to obtain and display parts of the map.</para>
	/// <para>Acts as a container of all mapObjects.</para>
	/// <para>Can be extended for a typical environment by means of inheritance.</para>
	/// </summary>
	public partial class Map
	{
		#region Readabillity

		#region GetPlainType_Pixel

		/// <summary>
		/// Obtain the plain type at a specified pixel position.
		/// <para>This is not very accurate due to the fact that only the minimum and maximum pixel boundaries of a plain are stored.</para>
		/// </summary>
		/// <param name="q">Pos Y</param>
		public Plains.PlainType GetPlainType_Pixel(int q)
		{
			// Plains whose PYLow is int.MinValue are skipped. If no other plain covers q, the
			// method throws.
			for (int r = 0; r < _plains.Length; r++)
			{
				if (_plains[r].PYLow != int.MinValue)
				{
					if (q >= _plains[r].PYLow && q <= _plains[r].PYHigh)
					{
						return _plains[r].Type;
					}

					continue;
				}
			}

			throw new Exception("GetPlainType error");
		}

		#endregion

		#region CalcYPixel_Bottom / Top

		/// <summary>
		/// Calculate the y-coordinate (in pixels) of the middle of the bottom of the specified grid row.
		/// <para>This does not necessarily mean One particular GridElement.</para>
		/// </summary>
		/// <param name="q">Grid Y</param>
		/// <returns></returns>
		public int CalcYPixel_Bottom(int q)
		{
			// Corner 4 of columns 0 and 1 is averaged, so rows whose columns differ in height get
			// the middle. For example, 100 and 107 give 103.5, which Math.Round rounds to 104.
			Point r = _geCalculator.GetHoekpuntenEndMap(new Point(0, q))[4];
			Point s = _geCalculator.GetHoekpuntenEndMap(new Point(1, q))[4];

			float t = (float)(r.Y + s.Y) / 2;

			return (int)Math.Round(t);
		}

		/// <summary>
		/// Calculate the y-coordinate (in pixels) of the middle of the Top of the specified grid row.
		/// <para>This does not necessarily mean One particular GridElement.</para>
		/// </summary>
		/// <param name="q">Grid Y</param>
		/// <returns></returns>
		public int CalcYPixel_Top(int q)
		{
			Point r = _geCalculator.GetHoekpuntenEndMap(new Point(0, q))[0];
			Point s = _geCalculator.GetHoekpuntenEndMap(new Point(1, q))[0];

			float t = (float)(r.Y + s.Y) / 2;

			// We must substract 1 due to rounding issues
			// Code determining plains uses these CalcXPixel and CalcYPixel methods, 
			// but uses different strategies for determining plain path.
			// For the coast, the CalcYPixel must be 1 pixel smaller to avoid problems when
			// plainpath is determined by different strategy.

			return (int)Math.Round(t) - 1;
		}

		#endregion



		internal Adjustment_Source_Dynamic GetAdjustmentSource(Adjustment_Source_Dynamic.MainGroupType q, Adjustment_Source_Dynamic.SubGroupType r)
		{
			// The cache is created on first use and kept afterwards.
			if (_container_Adjustment_Source_Dynamic == null)
				_container_Adjustment_Source_Dynamic = new KKCECEKAFLBKJMHCONCDPDCGAOHEIIPBFEFG.DynamicSourceCache(this);

			return _container_Adjustment_Source_Dynamic.GetSource(q, r);
		}

		#endregion


		#region FinalizeMap

		/// <summary>Finalize the map so that it can be worked on in the graphical environment</summary>
		public virtual void FinalizeMap(bool q)
		{
			// When no finalize is needed, only the roads, territories, continents and coast curves
			// below are rebuilt.
			if (_finalizeNeeded)
			{
				// 1 (ivm maximale index en niet grid size)
				int r = _ges.GetUpperBound(0);
				int s = _ges.GetUpperBound(1);

				for (int t = 0; t <= r; t++)
				{
					for (int u = 0; u <= s; u++)
					{
						// Every cell goes back to water with no curve, mass, location, road or
						// harbor. Finalize_Game then marks only the territory cells, so every
						// other cell stays water.
						GridElement v = _ges[t, u];
						v._closedCurve = null;
						v._index_Watermassa = int.MinValue;
						v._index_LandMassa = int.MinValue;
						v._landscape = Landscape.Water;
						v._location = GELocationType.None;
						v.RemoveRoads();
						v._harbor = null;
					}
				}


				foreach (Territory w in _mapObjectContainer.GetAllTerritories())
					w.ResetFinalization();


				_indexLM_Territories = null;

				// The roads are removed while walking a snapshot, so Remove may change the
				// container meanwhile. The same applies to the harbors below.
				ArrayList x = new ArrayList(_mapObjectContainer.GetAllRoads());

				for (Int32 y = x.Count, z = 0; z < y; z++)
				{
					((Belmebex.Map.Roads.Road)x[z]).Remove();
				}


				ArrayList aa = new ArrayList(_mapObjectContainer.GetAllHarbors());

				for (Int32 ab = aa.Count, ac = 0; ac < ab; ac++)
				{
					((Belmebex.Map.Roads.Harbor)aa[ac]).Remove();
				}


				// In GridElements ClosedCurve en Landscape instellen en TerrCenters bepalen
				if (!Finalize_Game())
				{
					// On failure the method returns before _finalizeNeeded is cleared, so the next
					// call redoes the whole grid. The roads, continents and coast curves are not
					// rebuilt in that case.
					return;
				}


				// Order matters here. Finalize_Lands fills _indexLM_CountGES and the coast flags,
				// and Determine_ClosedPath_Water reads those together with the watermass indices.
				// Finalize_CoastPlain then needs the curves that Determine_ClosedPath_Water
				// assigns.
				Finalize_Waters();// Indexen voor watermassa's zetten
				Finalize_Lands();// Indexen voor landmassa's zetten
				Determine_ClosedPath_Water(); // Bepaal alle ClosedCurves van type Water (CC_Watermassa) door alle grid elements te bekijken. 
				// Niet door het bekijken van hun Open Curves.
				Finalize_Landscape(Landscape.Territory);
				Finalize_GEsLocation();
				Finalize_CoastPlain();
				Finalize_Landscape(Landscape.Water);
				Finalize_Plains();

				foreach (OpenCurve ad in _mapObjectContainer.GetAllOpenCurves())
					ad.UpdateOpenCurveType();
			}


			// Roads are only built when q is true. The territories are finalized after them either
			// way.
			if (q)
			{
				CreateTempRoads_PerLandmassa();
				IsolateTerritories_WithoutRoad();
				IsolateTerritories_WithTempRoadOnly();
			}


			foreach (Territory ae in _mapObjectContainer.GetAllTerritories())
			{
				ae.FinalizeTerritory();
			}


			// Continent curves are cleared and then built again from the current open curves. The
			// coast curves below are handled the same way.
			_mapObjectContainer.Clear(typeof(ClosedCurveContinent), true);

			// Determine continents
			foreach (Continent af in _mapObjectContainer.GetAllContinents())
			{
				af.ResetClosedCurves();
				Finalize_Continent(af);
			}

			_mapObjectContainer.Clear(typeof(ClosedCurveKust), true);

			Finalize_ClosedCurveKust();


			// RemoveLSS runs only in the game environment.
			if (Belmebex.GlobalUtil.UtilEnvironment.GetEnvironmentType() == EnvironmentType.Game)
			{
				RemoveLSS();
			}

			// what a road costs the armies that move over it
			Calc_All_Roads();
			Calc_All_Roads_ArmiesLost();

			_finalizeNeeded = false;
		}

		#endregion


		#region private methods

		/// <summary>
		/// Sets the ClosedCurve and landscape for each GridElement and determines the TerrCenters
		/// <para>It also sets the middle point of each ClosedCurve</para>
		/// </summary>
		/// <returns>True if all territories have a TerrCenter, otherwise false</returns>
		internal bool Finalize_Game()
		{
			// Length of TerrCenter lines above the TerrCenter
			_distanceGES_Above_TerrCenter = UtilConstants.Max_DistanceGES_Above_TerrCenter;


			List<ClosedCurve> l_alClosedCurve = new List<ClosedCurve>(20);

			foreach (ClosedCurve l_ClosedCurve in _mapObjectContainer.GetAllClosedCurves())
			{
				// Centers from an earlier run are wiped, so only the CC_GeCenter objects found
				// below or the fallback can set them again.
				l_ClosedCurve.GECenter = UtilConstants.EmptyPoint;
				l_alClosedCurve.Add(l_ClosedCurve);
			}


			foreach (Territory territory in _mapObjectContainer.GetAllTerritories())
			{
				territory.GECenter = UtilConstants.EmptyPoint;
			}


			// ClosedCurves sorteren op grootte, biggest first
			l_alClosedCurve.Sort(new ClosedCurveComparers.OrderBySize_Biggest_First());


			{
				int l_Index;
				ClosedCurve l_ClosedCurve;
				FastArrayList_Point_ReadOnly l_alGridOC;
				int l_CountPoints, l_Index_Grid;
				Point l_Point;

				if (_finalizeNeeded)
				{
					for (l_Index = 0; l_Index < l_alClosedCurve.Count; l_Index++)
					{
						l_ClosedCurve = (ClosedCurve)l_alClosedCurve[l_Index];
						l_ClosedCurve.DetermineCoordinatenGrid();




						l_alGridOC = l_ClosedCurve.CoordinatenGridTerritory;
						l_CountPoints = l_alGridOC.Count;
						for (l_Index_Grid = 0; l_Index_Grid < l_CountPoints; l_Index_Grid++)
						{
							l_Point = (Point)l_alGridOC[l_Index_Grid];

							_ges[l_Point.X, l_Point.Y]._closedCurve = l_ClosedCurve;
							_ges[l_Point.X, l_Point.Y]._landscape = Landscape.Territory;
						}
					}
				}
			}


			Hashtable l_htIndexTerrAlreadyBelongsTo = new Hashtable();



			// TerrCenters. Loop through the MO_CC_GeCenters in the container. And determine their
			// closedcurves and territories. Also assign them to the closedcurves and territories.
			// At the time of writing, there is no ordering in the CC_GeCenters in te container.
			// THis does not matter, as we check for the already having a CC_GeCenter.
			foreach (Belmebex.Map.Editor.CC_GeCenter l_geCenter in _mapObjectContainer.GetAllMapObjects(typeof(Belmebex.Map.Editor.CC_GeCenter)))
			{
				Point l_Position = l_geCenter.PGE;
				GridElement l_gridElement = _ges[l_Position.X, l_Position.Y];
				// A CC_GeCenter counts only if the middle of its cell lies inside the curve's
				// path. A cell that is merely attached to the curve is not enough.
				if (l_gridElement.Landscape == Landscape.Territory && l_gridElement.ClosedCurve != null && l_gridElement.ClosedCurve.GraphicsPathCurves.IsVisible(_geCalculator.GetMiddelpuntMap(l_Position)))
				{
					l_gridElement.ClosedCurve.GECenter = l_Position;

					// The first valid CC_GeCenter of a territory sets its center. A later one only
					// sets the center of its own curve.
					if (l_gridElement.ClosedCurve.Territory != null && !l_htIndexTerrAlreadyBelongsTo.ContainsKey(l_gridElement.ClosedCurve.Territory.Index))
					{
						l_gridElement.ClosedCurve.Territory.GECenter = l_Position;
						l_htIndexTerrAlreadyBelongsTo.Add(l_gridElement.ClosedCurve.Territory.Index, null);
					}
				}
			}


			// Sort, per Continent,  the ClosedCurves with biggest => smallest 
			{
				ClosedCurveComparers.ClosedCurveOrderByIndexTerrDependency_Biggest_Smallest l_comparer = new ClosedCurveComparers.ClosedCurveOrderByIndexTerrDependency_Biggest_Smallest();
				l_comparer.SetMap(this);
				l_alClosedCurve.Sort(l_comparer);

				ClosedCurve l_ClosedCurve;

				// For each of them, loop arround and assign a GE as their new middel point.
				for (Int32 l_Index = 0; l_Index < l_alClosedCurve.Count; l_Index++)
				{
					l_ClosedCurve = (ClosedCurve)l_alClosedCurve[l_Index];
					// Territories that got no CC_GeCenter get a center from their curve, in the
					// order of the second sort.
					if (l_ClosedCurve.Territory != null && !l_htIndexTerrAlreadyBelongsTo.ContainsKey(l_ClosedCurve.Territory.Index))
					{
						l_ClosedCurve.NoEmptySpaceFound_ProceedAnyway(null, false);
						l_ClosedCurve.Territory.UpdateGECenter();
					}
				}


				// Check if all have new TerrCenters
				Boolean l_man = true;
				foreach (Territory l_Territory in _mapObjectContainer.GetAllTerritories())
				{
					// When any territory is still without a center, false is returned. The centers
					// are stored below in any case.
					if (l_Territory.GECenter == UtilConstants.EmptyPoint)
						l_man = false;
				}


				// TerrCenter lijnen bepalen. We ontkomen er niet aan om een aantal lijnen te tekenen indien
				// er een TerrCenter is. Voor elk territory loopen we een vast aantal grid elementen omhoog
				// en omlaag. Indien we op enig moment op deze lijn eentje tegen komen die een TerCenter is 
				// dan stoppen we met deze lijn. Bij het kiezen van de TerrCenter wordt rekening gehouden met
				// de positionering. En hoger dan de _iDistanceGES_Above_TerrCenter_Top is niet toegestaan.
				foreach (Territory l_Territory in _mapObjectContainer.GetAllTerritories())
				{
					if (l_Territory.GECenter == UtilConstants.EmptyPoint)
						continue;

					int l_DistanceAboveTerrCenter;
					for (l_DistanceAboveTerrCenter = 1; l_DistanceAboveTerrCenter <= _distanceGES_Above_TerrCenter; l_DistanceAboveTerrCenter++)
					{
						Point l_Position = new Point(l_Territory.GECenter.X, l_Territory.GECenter.Y - l_DistanceAboveTerrCenter);
						if (l_Position.Y < 0)
						{
							_distanceGES_Above_TerrCenter = l_DistanceAboveTerrCenter - 1;
							break;
						}

						GridElement l_gridElement = _ges[l_Position.X, l_Position.Y];

						if ((l_gridElement._location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
						{
							_distanceGES_Above_TerrCenter = l_DistanceAboveTerrCenter - 1;
							break;
						}

						// We herhalen het voorgaande, alleen nu naar beneden toe. En niet op de positie zelf omdat 
						// deze al is behandeld
						{
							Point l_PositionBelow = new Point(l_Territory.GECenter.X, l_Territory.GECenter.Y + l_DistanceAboveTerrCenter);
							if (l_PositionBelow.Y < _geCalculator.GridGrootte.Y)
							{
								GridElement l_gridElementBelow = _ges[l_PositionBelow.X, l_PositionBelow.Y];
								if ((l_gridElementBelow._location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
								{
									_distanceGES_Above_TerrCenter = l_DistanceAboveTerrCenter - 1;
									break;
								}
							}
						}
					}
				}
				// Evenals voorheen moeten we hier overigens wel een minimum aan overhouden. Er moet altijd
				// aan de bovenkant van een territorium een lijntje door heen lopen.
				if (_distanceGES_Above_TerrCenter < UtilConstants.Max_DistanceGES_Above_TerrCenter)
					_distanceGES_Above_TerrCenter = UtilConstants.Max_DistanceGES_Above_TerrCenter;


				// Opslaan in de territories.
				foreach (Territory l_Territory in _mapObjectContainer.GetAllTerritories())
				{
					l_Territory.StoreGECenter();
				}

				int l_Count = Territories.Length;
				return l_man;
			}
		}
		#endregion


		#region Finalize_Waters

		/// <summary>Determine for each watermass an unique index.</summary>
		internal void Finalize_Waters()
		{
			int iMaxIndex = _ges.GetUpperBound(0);
			int jMaxIndex = _ges.GetUpperBound(1);

			int iIndexW = 0;
			for (int i = 0; i <= iMaxIndex; i++)
			{
				for (int j = 0; j <= jMaxIndex; j++)
				{
					GridElement l_ge = _ges[i, j];

					// Water masses are numbered by the position of their first cell in the scan,
					// not counted. With jMaxIndex = 9, a mass first met at (2, 3) gets index 23.
					// The indices are therefore unique but not consecutive.
					if (l_ge._landscape == Landscape.Water && l_ge._index_Watermassa == int.MinValue)
					{
						Finalize_Waters(l_ge, iIndexW);
					}

					iIndexW++;
				}
			}
		}


		/// <summary>All water grid elements that are connected to this grid element that have not yet been assigned as a Watermassa
		/// get this new index number.</summary>
		/// <param name="q">GridElement</param>
		/// <param name="r">Index to be assigned</param>
		private void Finalize_Waters(GridElement q, int r)
		{
			q._index_Watermassa = r;

			// Water follows _crossMapBoundary, while land never crosses the map boundary. This
			// means one water mass may span both map edges.
			FastArrayList_Point l_scope =
				_geCalculator.GetSurroundingLineGrid(q._coordinaatGrid, 1, _crossMapBoundary, false, false);

			for (int i = 0; i < l_scope.Count; i++)
			{
				GridElement l_ge = _ges[((FastArrayList_Point_ReadOnly)l_scope)[i].X, ((FastArrayList_Point_ReadOnly)l_scope)[i].Y];
				if (l_ge._landscape == Landscape.Water && l_ge._index_Watermassa == int.MinValue)
				{
					Finalize_Waters(l_ge, r);
				}
			}
		}

		#endregion


		#region Finalize_Lands

		// Determination of land areas. A Land area is an area that contains land!

		/// <summary>
		/// Sets a unique index for seperated landmassas, counts the grid elements per landmassa
		/// and sets the locations Edge_Land, Edge_Water, Coast_Land and Coast_Water
		/// </summary>
		internal void Finalize_Lands()
		{
			int l_UpperBoundI = _ges.GetUpperBound(0);
			int l_UpperBoundJ = _ges.GetUpperBound(1);

			// The first land mass gets index 0. With no land at all the count array has length 0.
			int l_IndexIndex_land = -1; // Start met -1 omdat we deze eerst een keer opbogen.

			for (int i = 0; i <= l_UpperBoundI; i++)
			{
				for (int j = 0; j <= l_UpperBoundJ; j++)
				{
					GridElement l_GE = _ges[i, j]; // defineren is beter

					// 1. Landrand lengte en breedte bepalen.
					if (i == 0 || i == l_UpperBoundI || j == 0 || j == l_UpperBoundJ)
					{
						if (l_GE._landscape == Landscape.Territory)
						{
							l_GE._location |= GELocationType.Edge_Land;
						}
						else
						{
							l_GE._location |= GELocationType.Edge_Water;
						}
					}

					// 2. index Landmassa's
					if (l_GE._landscape == Landscape.Territory && l_GE._index_LandMassa == int.MinValue)
					{
						l_IndexIndex_land++;
						Finalize_Lands(l_GE, l_IndexIndex_land);
					}
				}
			}


			// Count landmassas
			_indexLM_CountGES = new int[l_IndexIndex_land + 1];
			for (int i = 0; i <= l_UpperBoundI; i++)
			{
				for (int j = 0; j <= l_UpperBoundJ; j++)
				{
					GridElement l_GE = _ges[i, j];
					if (l_GE._landscape == Landscape.Territory)
					{
						// Every territory cell has a land mass index here, because the scan above
						// fills each unvisited one.
						_indexLM_CountGES[l_GE._index_LandMassa]++;
					}
				}
			}
		}


		/// <summary>
		/// Apart from setting the Index_Landmassa (applying recursive approach)
		/// also do determine the locations of Coast_Land and Coast_Water
		/// </summary>
		/// <param name="q">GridElement</param> 
		/// <param name="r">Unique index</param>
		private void Finalize_Lands(GridElement q, int r)
		{
			q._index_LandMassa = r;

			FastArrayList_Point l_scope =
				_geCalculator.GetSurroundingLineGrid(q._coordinaatGrid, 1, false, false, false);

			for (int i = 0; i < l_scope.Count; i++)
			{
				GridElement l_GE = _ges[((FastArrayList_Point_ReadOnly)l_scope)[i].X, ((FastArrayList_Point_ReadOnly)l_scope)[i].Y];

				// Coast flags are set only inside the flood fill, which visits each land cell
				// exactly once.
				if (l_GE._landscape == Landscape.Water)
				{
					q._location |= GELocationType.Coast_Land;
					l_GE._location |= GELocationType.Coast_Water;
				}
				else
				{
					if (l_GE._index_LandMassa == int.MinValue)
						Finalize_Lands(l_GE, r);
				}
			}
		}

		#endregion


		#region Determine_ClosedPath_Water 

		/// <summary>
		/// Constuction of the seperated water areas. We know if a grid element is marked COASTAL_WATER for that the 
		/// grid element has a COASTAL_LAND as neighbour. However, we do not know which coastal land is its neighbour.
		/// This function determines this and assigns the coastal water grid element to the ClosedCurve of that coastal land. 
		/// </summary>
		internal void Determine_ClosedPath_Water()
		{
			// For each land mass, this holds the indices of the water masses whose coast water has
			// already been given to one of its curves.
			Dictionary<int, object>[] l_indexeswater_landsmasss = new Dictionary<int, object>[_indexLM_CountGES.Length];
			for (Int32 l_Index = 0; l_Index < l_indexeswater_landsmasss.Length; l_Index++)
				l_indexeswater_landsmasss[l_Index] = new Dictionary<int, object>();

			Int32 l_MaxIIndex = _ges.GetUpperBound(0);
			Int32 l_MaxJIndex = _ges.GetUpperBound(1);

			// Remove coastals for water in MO_CC_Watermassa
			foreach (ClosedCurve l_ClosedCurve in _mapObjectContainer.GetAllClosedCurves())
				l_ClosedCurve.GetCoastalPoints().Clear();


			for (Int32 l_iIndex = 0; l_iIndex <= l_MaxIIndex; l_iIndex++)
			{
				for (Int32 l_jIndex = 0; l_jIndex <= l_MaxJIndex; l_jIndex++)
				{
					GridElement l_ge = _ges[l_iIndex, l_jIndex]; // is beter om te defineren

					if ((l_ge._location & GELocationType.Coast_Water) == GELocationType.Coast_Water)
					{
						ClosedCurve l_choosenClosedCurve = null;

						FastArrayList_Point l_alSurroundingPoints =
							_geCalculator.GetSurroundingLineGrid(l_ge._coordinaatGrid, (Int32)1, false, false, true);

						for (Int32 l_Index = 0; l_Index < l_alSurroundingPoints.Count; l_Index++)
						{
							GridElement l_aGridElement = _ges[((FastArrayList_Point_ReadOnly)l_alSurroundingPoints)[l_Index].X, ((FastArrayList_Point_ReadOnly)l_alSurroundingPoints)[l_Index].Y];

							if (l_aGridElement.Landscape == Landscape.Water) continue;
							// Non-water cells got their curve in Finalize_Game, so a curve is
							// present here.
							ClosedCurve l_aClosedCurve = l_aGridElement.ClosedCurve;

							// Curves without a center never receive coast water.
							if (l_aClosedCurve.GECenter == UtilConstants.EmptyPoint) continue;

							if (l_choosenClosedCurve == null)
							{
								l_choosenClosedCurve = l_aClosedCurve;
							}
							else if (l_choosenClosedCurve.Territory == null)
							{
								l_choosenClosedCurve = l_aClosedCurve;
							}
							else
							{
								if (l_aClosedCurve.Territory != null)
								{
									// Between two curves with territories, the checks run in a
									// fixed order. A curve that holds its territory's center wins
									// first. Next, the curve with fewer coastal points so far
									// wins. After that, a land mass that does not yet reach this
									// water mass wins. Failing all that, the smaller land mass
									// wins.
									if (l_choosenClosedCurve.Territory.GECenter != l_choosenClosedCurve.GECenter &&
                                        l_aClosedCurve.Territory.GECenter == l_aClosedCurve.GECenter)
                                    {
                                        l_choosenClosedCurve = l_aClosedCurve;
									}
									else if (l_choosenClosedCurve.GetCoastalPoints().Count > l_aClosedCurve.GetCoastalPoints().Count)
									{
										l_choosenClosedCurve = l_aClosedCurve;
									}
									else
									{
										Point l_GEMiddelpunt = l_choosenClosedCurve.GECenter;
										int l_iIndexLM = _ges[l_GEMiddelpunt.X, l_GEMiddelpunt.Y]._index_LandMassa;

										if (l_indexeswater_landsmasss[l_iIndexLM].ContainsKey(l_ge._index_Watermassa) &&
											!l_indexeswater_landsmasss[l_aGridElement._index_LandMassa].ContainsKey(l_ge._index_Watermassa))
										{
											l_choosenClosedCurve = l_aClosedCurve;
										}
										else
										{
											if (_indexLM_CountGES[l_iIndexLM] > _indexLM_CountGES[l_aGridElement._index_LandMassa])
											{
												l_choosenClosedCurve = l_aClosedCurve;
											}
										}
									}
								}
							}
						}

						if (l_choosenClosedCurve != null)
						{
							l_ge._closedCurve = l_choosenClosedCurve;
							l_choosenClosedCurve.GetCoastalPoints().Add(l_ge._coordinaatGrid);

							Point l_pGECenter = l_choosenClosedCurve.GECenter;
							int l_indexLM = _ges[l_pGECenter.X, l_pGECenter.Y]._index_LandMassa;
							if (!l_indexeswater_landsmasss[l_indexLM].ContainsKey(l_ge._index_Watermassa))
								l_indexeswater_landsmasss[l_indexLM].Add(l_ge._index_Watermassa, null);
						}
					}
				}
			}


			// Sort CoastalPoints within each ClosedCurve
			PointComparers.ComparerOfPoint_Random_Constant l_ComparerRandomConstant = new PointComparers.ComparerOfPoint_Random_Constant();
			foreach (ClosedCurve l_ClosedCurve in _mapObjectContainer.GetAllClosedCurves())
			{
				if (l_ClosedCurve.GetCoastalPoints().Count > 0)
				{
					Random l_objRandomNumber = null;
					if (_newMapSettings == null)
					{
						// Default, ook Verzamelaar
						l_objRandomNumber = new Random(_uniqueID.GetHashCode() + l_ClosedCurve.GECenter.X + l_ClosedCurve.GECenter.Y);
					}
					else
					{
						// Dynamisch Landschap
						l_objRandomNumber = new Random(_newMapSettings.SeedOutput + l_ClosedCurve.GECenter.X + l_ClosedCurve.GECenter.Y);
					}
					// Coastal points are ordered relative to one of the curve's own cells, which
					// is picked with that seed.
					l_ComparerRandomConstant.ReferencePoint =
						(Point)l_ClosedCurve.CoordinatenGridTerritory[l_objRandomNumber.Next(0, l_ClosedCurve.CoordinatenGridTerritory.Count)];

					l_ClosedCurve.GetCoastalPoints().Sort(l_ComparerRandomConstant);
				}
			}
		}

		#endregion


		#region Finalize_Continents

		private void Finalize_Continent(Continent q)
		{
			ArrayList l_alOpenCurve = new ArrayList();

			foreach (Territory l_Territory in q.Territories)
			{
				foreach (ClosedCurve l_ClosedCurve in l_Territory.ClosedCurves)
				{
					foreach (OpenCurve l_OpenCurve in l_ClosedCurve.OpenCurves)
					{
						// Only coast and continent-border curves bound a continent. These are
						// taken from each curve and from the curves it encloses.
						if (l_OpenCurve.Type == OpenCurveType.Kust || l_OpenCurve.Type == OpenCurveType.ContinentGrens)
						{
							l_alOpenCurve.Add(l_OpenCurve);
						}
					}

					foreach (ClosedCurve l_ClosedCurveChild in l_ClosedCurve.EnclosedClosedCurves)
					{
						foreach (OpenCurve l_OpenCurve in l_ClosedCurveChild.OpenCurves)
						{
							if (l_OpenCurve.Type == OpenCurveType.Kust || l_OpenCurve.Type == OpenCurveType.ContinentGrens)
							{
								l_alOpenCurve.Add(l_OpenCurve);
							}
						}
					}
				}
			}

			// Each pass has to take the curves it closes out of the list, or this loop never ends.
			while (l_alOpenCurve.Count > 0)
			{
				ClosedCurveCreation l_ClosedCurveCreation = ClosedCurveCreation.Create(MapObjectContainer, l_alOpenCurve, typeof(ClosedCurveContinent));
				ClosedCurveContinent l_ClosedCurve
					= new ClosedCurveContinent(MapObjectContainer.IndexGenerator.RequestIndex(typeof(ClosedCurveContinent)), MapObjectContainer, q);
				foreach (OpenCurve l_OpenCurve in l_ClosedCurveCreation.OpenCurves)
				{
					l_ClosedCurve.AddOpenCurve(l_OpenCurve);
				}
				foreach (ClosedCurveContinent l_ClosedCurveChild in l_ClosedCurveCreation.EnclosedClosedCurves)
				{
					// A child is first detached from its previous parent, so it only ever has one
					// enclosing continent curve.
					if (l_ClosedCurveChild.ClosedCurveContinent_Internal != null)
					{
						l_ClosedCurveChild.ClosedCurveContinent_Internal.RemoveEnclosedClosedCurve(l_ClosedCurveChild);
					}
					l_ClosedCurveChild.ClosedCurveContinent_Internal = l_ClosedCurve;
					l_ClosedCurve.AddEnclosedClosedCurve(l_ClosedCurveChild);
				}
				if (l_ClosedCurveCreation.EnclosingClosedCurve != null)
				{
					ClosedCurveContinent closedCurveParent = (ClosedCurveContinent)l_ClosedCurveCreation.EnclosingClosedCurve;
					closedCurveParent.AddEnclosedClosedCurve(l_ClosedCurve);
					l_ClosedCurve.ClosedCurveContinent_Internal = closedCurveParent;
				}
				l_ClosedCurveCreation.Remove();
			}
		}

		#endregion



		#region Finalize_ClosedCurveKust
		private void Finalize_ClosedCurveKust()
		{
			ArrayList l_alOpenCurve = new ArrayList(_mapObjectContainer.GetAllOpenCurves());
			ArrayList l_alOpenCurveForKustTerEdgeMap = new ArrayList();

			foreach (OpenCurve l_OpenCurve in l_alOpenCurve)
			{
				if (l_OpenCurve.Type == OpenCurveType.Kust || l_OpenCurve.Type == OpenCurveType.EdgeMap)
				{
					l_alOpenCurveForKustTerEdgeMap.Add(l_OpenCurve);
				}
			}

			while (l_alOpenCurveForKustTerEdgeMap.Count > 0)
			{
				ClosedCurveCreation l_ClosedCurveCreation = ClosedCurveCreation.Create(MapObjectContainer, l_alOpenCurveForKustTerEdgeMap, typeof(ClosedCurveKust));

				ClosedCurveKust l_ClosedCurve
					= new ClosedCurveKust(MapObjectContainer.IndexGenerator.RequestIndex(typeof(ClosedCurveKust)), MapObjectContainer, this);


				foreach (OpenCurve l_OpenCurve in l_ClosedCurveCreation.OpenCurves)
				{
					l_ClosedCurve.AddOpenCurve(l_OpenCurve);
				}

				foreach (ClosedCurveKust l_ClosedCurveChild in l_ClosedCurveCreation.EnclosedClosedCurves)
				{
					// As with continents, each coast curve keeps a single enclosing coast curve.
					if (l_ClosedCurveChild.GetEnclosingClosedCurveKust() != null)
					{
						l_ClosedCurveChild.GetEnclosingClosedCurveKust().RemoveEnclosedClosedCurve(l_ClosedCurveChild);
					}
					l_ClosedCurveChild.SetEnclosingClosedCurveKust(l_ClosedCurve);
					l_ClosedCurve.AddEnclosedClosedCurve(l_ClosedCurveChild);
				}

				if (l_ClosedCurveCreation.EnclosingClosedCurve != null)
				{
					ClosedCurveKust closedCurveParent = (ClosedCurveKust)l_ClosedCurveCreation.EnclosingClosedCurve;
					closedCurveParent.AddEnclosedClosedCurve(l_ClosedCurve);
					l_ClosedCurve.SetEnclosingClosedCurveKust(closedCurveParent);
				}

				l_ClosedCurveCreation.Remove();
			}
		}
		#endregion



		#region Serialization

		[OnSerializing]
		private void BeforeSerialize( StreamingContext q ){
			// The reader lock is held from the start to the end of serialization, and it waits
			// without a timeout.
			_lock.AcquireReaderLock(-1);
		}
		[OnSerialized]
		private void AfterSerialize( StreamingContext q ){
			_lock.ReleaseReaderLock();
		}

		[OnDeserializing]
		private void BeforeDeserialize( StreamingContext q ){
		}
		[OnDeserialized]
		private void AfterDeserialize( StreamingContext q ){
			// After deserializing, the map always gets a new lock rather than one taken from the
			// stream.
			_lock = new ReaderWriterLock();
		}

		#endregion
	}
}

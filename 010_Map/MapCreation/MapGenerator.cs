/*
 * Names every continent and joins territory groups whose territories are not all reachable through
 * neighbor links. AssignContinentNames names the pole continents first, then gives special names
 * to the first continents that pass each predicate, then assigns random names from rows of a name
 * table, and falls back to numbered names. ConnectSeparatedTerritories repeatedly floods each
 * group through territory neighbors. When some territories stay unreached, it takes the shortest
 * measured pair of closed curves between reached and unreached territories and joins them with
 * ConnectClosedCurves. That call updates neighbors, so the next flood reaches further. Both parts
 * read the shared grid, territory info tables, _map and _random.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Belmebex.GlobalUtil;
using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;
using Belmebex.Map.Roads;
using ContinentInfo = KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP.FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK;
using TerritoryInfo = Belmebex.Map.MapCreation.MapGenerator.TerritoryCreation;
using TerritoryGroup = KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP.IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF;
using TerritorySubGroup = KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP.BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH;
using TerritoryLink = Belmebex.Map.MapCreation.MapGenerator.GEMassa;

namespace Belmebex.Map.MapCreation
{
	internal partial class MapGenerator
	{
		#region continent names

		private void AssignContinentNames()
		{
			// ArrayList.Clone makes a shallow copy, so removing named continents here leaves
			// _continentInfoList intact.
			ArrayList continents = (ArrayList)_continentInfoList.Clone();

			GridElement northElement;
			if (_poles.GetNorthPole() != UtilConstants.EmptyPoint)
			{
				northElement = _gridElements[_poles.GetNorthPole().X, _poles.GetNorthPole().Y];
				northElement._territory.Continent.SetName("NorthArctica");
				// Removing the pole continent keeps it from being renamed later. If both poles lie
				// on one continent, the second Remove finds nothing, and the later SetName call
				// wins, giving "SouthArctica".
				continents.Remove(_continentInfos[northElement._territory.Continent]);
			}

			GridElement southElement;
			if (_poles.GetSouthPole() != UtilConstants.EmptyPoint)
			{
				southElement = _gridElements[_poles.GetSouthPole().X, _poles.GetSouthPole().Y];
				southElement._territory.Continent.SetName("SouthArctica");
				continents.Remove(_continentInfos[southElement._territory.Continent]);
			}

			foreach (ContinentInfo info in continents)
			{
				// The count is stored on the info so the "Pacifica" predicate can read it back
				// without recounting.
				info.SetConnectionCount(CountConnections(info.GetContinent()));
			}

			// Each special name is given at most once. The continent that receives it is removed,
			// so no continent can get two special names, and each name goes to whichever match
			// comes first in the current sort order.
			continents.Sort(new ContinentConnectionComparer(true));
			NameFirstMatching(continents, info => HasManyConnections(info.GetContinent(), info.GetConnectionCount()), "Pacifica");

			continents.Sort(new ContinentSizeComparer(true));
			NameFirstMatching(continents, info => IsLargeContinent(info.GetContinent()), "Gondwana");
			NameFirstMatching(continents, info => IsArcticContinent(info.GetContinent()), "Arctica");
			NameFirstMatching(continents, info => IsCentralContinent(info.GetContinent()), "Romanum");
			NameFirstMatching(continents, info => IsIsolatedContinent(info.GetContinent()), "Atlantis");

			UtilNames names = UtilNames.GetInstance();
			int nameGroup = 0;
			ArrayList availableNames = new ArrayList();
			// Continents are taken from the end of the size-sorted list. Names come one table row
			// at a time, chosen at random without repeats within a row; the next row is loaded
			// only after the current one is used up.
			while (continents.Count > 0)
			{
				// This branch is reached only when every row of the name table has been consumed
				// and no names are left. All remaining continents then get numbered names in one
				// pass.
				if (availableNames.Count == 0 && nameGroup > names.NamesContinents.GetUpperBound(0))
				{
					// Upper bounds are used, not lengths. For a 3×4 table this is 2*3+5+1 = 12, so
					// the first numbered continent is "Continent 13".
					int number = names.NamesContinents.GetUpperBound(0) * names.NamesContinents.GetUpperBound(1) + 5 + 1;
					while (continents.Count > 0)
					{
						number++;
						ContinentInfo lastInfo = (ContinentInfo)continents[continents.Count - 1];
						lastInfo.GetContinent().SetName("Continent " + number.ToString());
						continents.RemoveAt(continents.Count - 1);
					}
				}
				else
				{
					if (availableNames.Count == 0)
					{
						for (int j = 0; j <= names.NamesContinents.GetUpperBound(1); j++)
						{
							availableNames.Add(names.NamesContinents[nameGroup, j]);
						}
						nameGroup++;
					}
					ContinentInfo info = (ContinentInfo)continents[continents.Count - 1];
					int nameIndex = _random.Next(0, availableNames.Count);
					info.GetContinent().SetName((string)availableNames[nameIndex]);
					availableNames.RemoveAt(nameIndex);
					continents.RemoveAt(continents.Count - 1);
				}
			}
		}

		/// <summary>
		/// Scans in the list's current order, names the first continent the predicate accepts, and
		/// removes it. If nothing matches, the list is left unchanged and no continent gets the
		/// name.
		/// </summary>
		private static void NameFirstMatching(ArrayList continents, Predicate<ContinentInfo> condition, string name)
		{
			for (int i = 0; i < continents.Count; i++)
			{
				ContinentInfo info = (ContinentInfo)continents[i];
				if (condition(info))
				{
					info.GetContinent().SetName(name);
					continents.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Needs at least twice the integer-average continent size. For example, 40 territories
		/// over 6 continents gives an average of 6, so at least 12 territories are required. On
		/// non-wrapping maps, any territory touching a polar edge rules the continent out.
		/// </summary>
		private bool IsLargeContinent(Continent continent)
		{
			int averageSize = _territories.Count / _continents.Count;
			if (continent.Territories.Count < averageSize * 2)
			{
				return false;
			}
			if (!_map.CrossMapBoundary)
			{
				foreach (Territory territory in continent.Territories)
				{
					if (_territoryInfos[territory].TouchesPolarEdge())
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Accepts a continent of at most average size that touches no map edge when the map does
		/// not wrap. No territory of another continent may have its center on a land mass that this
		/// continent's territory centers use.
		/// </summary>
		private bool IsIsolatedContinent(Continent continent)
		{
			int averageSize = _territories.Count / _continents.Count;
			if (continent.Territories.Count > averageSize)
			{
				return false;
			}
			if (!_map.CrossMapBoundary)
			{
				foreach (Territory territory in continent.Territories)
				{
					TerritoryInfo info = _territoryInfos[territory];
					if (info.TouchesPolarEdge() || info.TouchesSideEdge())
					{
						return false;
					}
				}
			}

			FastArrayList_Int32 landMasses = new FastArrayList_Int32(2, 63, false);
			foreach (Territory territory in continent.Territories)
			{
				int landMass = _gridElements[territory.GECenter.X, territory.GECenter.Y]._index_LandMassa;
				if (!landMasses.Contains(landMass))
				{
					landMasses.Add(landMass);
				}
			}

			// A shared land mass index means some other continent's territory sits on the same
			// land as this continent.
			for (int i = 0; i < _territories.Count; i++)
			{
				Territory other = _territories[i];
				if (other.Continent != continent
					&& landMasses.Contains(_gridElements[other.GECenter.X, other.GECenter.Y]._index_LandMassa))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The threshold is seven distinct links, as counted by CountConnections.
		/// </summary>
		private bool HasManyConnections(Continent continent, int connectionCount)
		{
			return connectionCount >= 7;
		}

		/// <summary>
		/// On maps that wrap across the boundary, this always returns false, so "Arctica" is never
		/// given there.
		/// </summary>
		private bool IsArcticContinent(Continent continent)
		{
			if (!_map.CrossMapBoundary)
			{
				foreach (Territory territory in continent.Territories)
				{
					if (_territoryInfos[territory].TouchesPolarEdge())
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Requires at least four entries in the continent's Neighbors. On non-wrapping maps it
		/// also requires that no territory touch a polar or side edge.
		/// </summary>
		private bool IsCentralContinent(Continent continent)
		{
			if (continent.Neighbors.Count < 4)
			{
				return false;
			}
			if (!_map.CrossMapBoundary)
			{
				foreach (Territory territory in continent.Territories)
				{
					TerritoryInfo info = _territoryInfos[territory];
					if (info.TouchesPolarEdge() || info.TouchesSideEdge())
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Gathers link keys from every territory of the continent and counts each distinct link
		/// once, even when several of its territories share it.
		/// </summary>
		private int CountConnections(Continent continent)
		{
			ArrayList links = new ArrayList();
			foreach (Territory territory in continent.Territories)
			{
				foreach (TerritoryLink link in _territoryLinks[territory].Keys)
				{
					if (!links.Contains(link))
					{
						links.Add(link);
					}
				}
			}
			return links.Count;
		}

		#endregion continent names

		#region connect separated territories

		/// <summary>
		/// The three collections are created once and cleared for each group. A territory listed in
		/// two subgroups would make Hashtable.Add throw on the duplicate Index key.
		/// </summary>
		private void ConnectSeparatedTerritories()
		{
			SourceDestCombiCache connectedCurves = new SourceDestCombiCache();
			Hashtable groupTerritories = new Hashtable();
			Hashtable reached = new Hashtable();

			foreach (TerritoryGroup group in _territoryGroups)
			{
				connectedCurves.Clear();
				groupTerritories.Clear();
				reached.Clear();

				foreach (TerritorySubGroup subGroup in group.GetSubGroups())
				{
					foreach (TerritoryInfo info in subGroup.GetTerritoryInfos())
					{
						Territory territory = info.GetTerritory();
						groupTerritories.Add(territory.Index, territory);
					}
				}

				while (true)
				{
					reached.Clear();
					// The loop body runs once, taking an arbitrary territory as the flood start.
					// An empty group leaves reached at 0, which equals the group count and ends
					// the loop.
					foreach (Territory start in groupTerritories.Values)
					{
						CollectReachable(reached, start, groupTerritories);
						break;
					}
					if (reached.Count == groupTerritories.Count)
					{
						break;
					}

					// Candidates pair every curve of each unreached territory with every curve of
					// each reached territory. Pairs already joined are skipped, and the reached
					// curve is always the source.
					SourceDestCombiList candidates = SourceDestCombiList.CreateOrGetFromCache(10);
					foreach (Territory territory in groupTerritories.Values)
					{
						if (reached.ContainsKey(territory.Index))
						{
							continue;
						}
						foreach (ClosedCurve curve in territory.ClosedCurves)
						{
							foreach (Territory reachedTerritory in reached.Values)
							{
								foreach (ClosedCurve reachedCurve in reachedTerritory.ClosedCurves)
								{
									if (!connectedCurves.Contains(curve.Index, reachedCurve.Index))
									{
										SourceDestCombi combi = SourceDestCombi.CreateOrGetFromCache();
										combi._source = reachedCurve.Index;
										combi._dest = curve.Index;
										candidates.Add(combi);
									}
								}
							}
						}
					}

					// After the ascending sort, every candidate is still measured. The best length
					// so far is passed in, so MeasureConnection can skip the blocking test for
					// lines that cannot win. Ties keep the earlier candidate, since the test is
					// strict.
					_sourceDestComparer.Descending = false;
					candidates.Sort(_sourceDestComparer);

					ClosedCurve bestSource = null;
					ClosedCurve bestDest = null;
					int bestLength = int.MaxValue;
					bool bestCrossesBoundary = false;
					for (int i = 0; i < candidates.Count; i++)
					{
						SourceDestCombi combi = candidates[i];
						if (connectedCurves.Contains(combi._source, combi._dest))
						{
							continue;
						}
						ClosedCurve source = _map.MapObjectContainer.GetClosedCurve(combi._source);
						ClosedCurve dest = _map.MapObjectContainer.GetClosedCurve(combi._dest);
						bool crossesBoundary;
						bool wrapsVertically;
						int length;
						if (MeasureConnection(source, dest, bestLength, out crossesBoundary, out wrapsVertically, out length) && length < bestLength)
						{
							bestSource = source;
							bestDest = dest;
							bestLength = length;
							bestCrossesBoundary = crossesBoundary;
						}
					}

					// The pair is recorded in both directions, so later rounds skip it whichever
					// side becomes the source.
					connectedCurves.Add(bestSource.Index, bestDest.Index);
					connectedCurves.Add(bestDest.Index, bestSource.Index);
					ConnectClosedCurves(bestSource, bestDest, bestCrossesBoundary);
					candidates.ReturnToCache();
				}
			}
		}

		/// <summary>
		/// A recursive flood over Neighbors, limited to territories in allowed. Each territory is
		/// added once, so cycles end.
		/// </summary>
		private void CollectReachable(Hashtable reached, Territory territory, Hashtable allowed)
		{
			if (!allowed.ContainsKey(territory.Index))
			{
				return;
			}
			if (reached.ContainsKey(territory.Index))
			{
				return;
			}
			reached.Add(territory.Index, territory);
			foreach (Territory neighbor in territory.Neighbors)
			{
				CollectReachable(reached, neighbor, allowed);
			}
		}

		private bool ConnectClosedCurves(ClosedCurve first, ClosedCurve second, bool crossMapBoundary)
		{
			List<Harbor> harbors = new List<Harbor>();
			Point firstPoint = UtilConstants.EmptyPoint;
			Point secondPoint = UtilConstants.EmptyPoint;
			Point firstHarborPoint = UtilConstants.EmptyPoint;
			Point secondHarborPoint = UtilConstants.EmptyPoint;

			// Both curves are linked and their territories' neighbors refreshed first. The flood
			// in ConnectSeparatedTerritories and the return value both depend on these neighbor
			// lists.
			first.ConnectTo(second, crossMapBoundary);
			first.Territory.UpdateNeighbors();
			second.ConnectTo(first, crossMapBoundary);
			second.Territory.UpdateNeighbors();

			int attempt = 0;
			// On the first pass, if no harbor is possible at the second harbor point, connection
			// points are searched again. The second pass then creates the second harbor without
			// that check.
			while (attempt < 2)
			{
				attempt++;
				FindConnectionPoints(first, second, out firstPoint, out secondPoint, out firstHarborPoint, out secondHarborPoint);
				if (firstHarborPoint != UtilConstants.EmptyPoint)
				{
					Harbor firstHarbor = _map.CreateHarbor(firstHarborPoint, true);
					if (firstHarbor != null)
					{
						harbors.Add(firstHarbor);
					}
				}
				if (secondHarborPoint != UtilConstants.EmptyPoint)
				{
					if (attempt == 1 && !_map.IsHarborPossible(secondHarborPoint, false))
					{
						continue;
					}
					Harbor secondHarbor = _map.CreateHarbor(secondHarborPoint, true);
					if (secondHarbor != null)
					{
						harbors.Add(secondHarbor);
					}
				}
				break;
			}

			// A land point is preferred at each end, and the harbor point is used when none was
			// found.
			Point start = firstPoint == UtilConstants.EmptyPoint ? firstHarborPoint : firstPoint;
			Point end = secondPoint == UtilConstants.EmptyPoint ? secondHarborPoint : secondPoint;
			bool noRoadCreated = true;
			if (start != UtilConstants.EmptyPoint && end != UtilConstants.EmptyPoint)
			{
				// Roads are attempted in both directions. Harbors are registered only when neither
				// road was created.
				RoadCreation roadCreation = _map.Create_RoadCreation(start, end, false, true, true, false);
				if (roadCreation != null)
				{
					Road road = _map.CreateRoad(roadCreation.GES, roadCreation.Indexen_GES_StartCrossMapBoundary);
					_map.AddRoad(road);
					noRoadCreated = false;
				}
				roadCreation = _map.Create_RoadCreation(end, start, false, true, true, false);
				if (roadCreation != null)
				{
					Road road = _map.CreateRoad(roadCreation.GES, roadCreation.Indexen_GES_StartCrossMapBoundary);
					_map.AddRoad(road);
					noRoadCreated = false;
				}
			}

			if (noRoadCreated)
			{
				foreach (Harbor harbor in harbors)
				{
					_map.RegisterHarbor(harbor);
				}
			}
			return first.Territory.NeighborsContains(second.Territory);
		}

		/// <summary>
		/// Returns false only when FindConnectionPoints finds nothing. Otherwise length is the
		/// number of cells in the chosen line, and the wrapped line is used only when it is
		/// strictly shorter than the direct one.
		/// </summary>
		private bool MeasureConnection(ClosedCurve first, ClosedCurve second, int maxLength, out bool crossMapBoundary, out bool wrapsVertically, out int length)
		{
			Point firstPoint, secondPoint, firstHarborPoint, secondHarborPoint;
			bool found = FindConnectionPoints(first, second, out firstPoint, out secondPoint, out firstHarborPoint, out secondHarborPoint);
			crossMapBoundary = false;
			wrapsVertically = false;
			length = int.MaxValue;
			if (!found)
			{
				return false;
			}

			Point start = firstPoint != UtilConstants.EmptyPoint ? firstPoint : firstHarborPoint;
			Point end = secondPoint != UtilConstants.EmptyPoint ? secondPoint : secondHarborPoint;

			FastArrayList_Point line;
			FastArrayList_Point directLine = _map.GECalculator.DrawLine(start, end, true);
			FastArrayList_Point boundaryLine = null;
			if (_map.CrossMapBoundary)
			{
				boundaryLine = _map.GECalculator.DrawLine_CrossMapBoundary(start, end, true);
			}
			if (boundaryLine == null || directLine.Count <= boundaryLine.Count)
			{
				line = directLine;
				crossMapBoundary = false;
				wrapsVertically = false;
			}
			else
			{
				line = boundaryLine;
				crossMapBoundary = true;
				wrapsVertically = WrapsVertically(line);
			}

			length = line.Count;
			// Once the line is no shorter than maxLength, it cannot beat the caller's best. The
			// blocking test is skipped and the straight-line values are returned.
			if (length >= maxLength)
			{
				return true;
			}

			// A line is blocked by territory land, by a harbor at any cell other than the two land
			// points, or by a cell flagged Above_TerrCenter. A blocked line is replaced by the
			// cell count and boundary crossings of a test road route.
			bool blocked = false;
			for (int i = 0; i < line.Count; i++)
			{
				Point point = line[i];
				GridElement element = _map.GES[point.X, point.Y];
				if (element.Landscape == Landscape.Territory)
				{
					blocked = true;
					break;
				}
				if (point != firstPoint && point != secondPoint && element.Harbor != null)
				{
					blocked = true;
					break;
				}
				if ((element._location & GELocationType.Above_TerrCenter) == GELocationType.Above_TerrCenter)
				{
					blocked = true;
					break;
				}
			}

			if (blocked)
			{
				RoadCreation roadCreation = _map.Create_RoadCreation_WtW_Test(start, end);
				crossMapBoundary = roadCreation.Indexen_GES_StartCrossMapBoundary.Count > 0;
				wrapsVertically = crossMapBoundary && WrapsVertically(roadCreation.GES);
				length = roadCreation.GES.Count;
			}
			return true;
		}

		#endregion connect separated territories
	}
}

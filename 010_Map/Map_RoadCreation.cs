/*
 * Finds grid paths for new roads with a best-first search over map cells and wraps the result in a
 * RoadCreation. Create_RoadCreation checks both endpoints and picks a road type and a cost table
 * built by InitRoadCreationData. It then expands neighbouring cells, scoring each step with
 * CalcDistance and CalcExtraPathCost, and keeps the fringe sorted with a shared comparer. The
 * chain it finds is read back from end to start, pooled nodes go back to their cache, and
 * Calc_Indexen_GES_StartCrossMapBoundary marks steps that wrap across the map edge. Both search
 * methods clear and reuse the same scratch lists held in fields, so they must not run at the same
 * time on one Map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Belmebex.GlobalUtil;
using Belmebex.Map.Roads;

namespace Belmebex.Map
{
 public partial class Map
 {
  #region "Helper Methods"

   /// <summary>
   /// Returns a path from q toward r, or null when the endpoints are rejected or no path is found.
   /// The search can stop before r. For water-to-water it stops at the first harbor reached. For
   /// other types it stops at the first territory cell that already has roads or is a territory
   /// centre. The returned path runs from the cell where the search stopped back to q.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   public RoadCreation Create_RoadCreation(Point q, Point r, bool skipCountingSameRoadInNeighbors, bool addDestinationRoadIfCMB, bool allowTerrCenter, bool performCorrectionBetweenNeighborPoint)
   {
    GridElement geStart = _ges[q.X, q.Y];
    GridElement geDest = _ges[r.X, r.Y];
    // Between two territory cells the search always starts from the one with the smaller Y; for
    // example q=(4,9), r=(7,2) is rerun as a search from (7,2) to (4,9).
    if (q.Y > r.Y && geStart.Landscape == Landscape.Territory && geDest.Landscape == Landscape.Territory)
     return Create_RoadCreation(r, q, skipCountingSameRoadInNeighbors, addDestinationRoadIfCMB, allowTerrCenter, performCorrectionBetweenNeighborPoint);


    InitRoadCreationData(addDestinationRoadIfCMB);

    // Scratch lists are created once, sized from the grid's cell count, and cleared on every call
    // so no state leaks between searches.
    if (_fringe_RoadCalc == null)
    {
     _fringe_RoadCalc = new FastArrayList_IIndex(10, this._geCalculator.GridGrootte.X * this._geCalculator.GridGrootte.Y - 1, false);
     _fringe_Done_RoadCalc = new FastArrayList_IIndex(10, this._geCalculator.GridGrootte.X * this._geCalculator.GridGrootte.Y - 1, false);
     _nodes_ReturnToCache_RoadCalc = new List<Node_PathFinding>();
     _ccs_Restricted_RoadCalc = new List<ClosedCurve>();
     _sort_RoadCalc = new Sort_Node_PathFinding();
    }
    _fringe_RoadCalc.Clear();
    _fringe_Done_RoadCalc.Clear();
    _nodes_ReturnToCache_RoadCalc.Clear();
    _ccs_Restricted_RoadCalc.Clear();



    Landscape targetLandscape = Landscape.Empty;
    bool crossMapBoundary = false;
    RoadCreation_Data rcd = null;

    // Rejected requests return null: the same cell, cells already sharing the same roads, water
    // without a harbor, a cell outside any territory, and, unless allowTerrCenter is set, a cell
    // above a territory centre.
    if (q == r)
     return null;

    if (geStart.ContainSameRoads(geDest))
     return null;

    if (geStart._landscape == Landscape.Water && geStart._harbor == null)
     return null;

    if (geDest._landscape == Landscape.Water && geDest._harbor == null)
     return null;

    if (geStart._closedCurve == null)
     return null;
    if (geStart._closedCurve.Territory == null)
     return null;
    if (geDest._closedCurve == null)
     return null;
    if (geDest._closedCurve.Territory == null)
     return null;

    if (!allowTerrCenter)
    {
     if ((geStart._location & GELocationType.Above_TerrCenter) == GELocationType.Above_TerrCenter)
      return null;

     if ((geDest._location & GELocationType.Above_TerrCenter) == GELocationType.Above_TerrCenter)
      return null;
    }

    // TerritoryToWater is the fallback for mixed landscapes. It leaves targetLandscape at Empty
    // and crossMapBoundary false, so no landscape is blocked and the search never wraps.
    RoadType roadType = RoadType.TerritoryToWater;
    if (geStart._landscape == geDest._landscape)
    {
     // A same-landscape road must stay within one water mass or one land mass.
     if (geStart._landscape == Landscape.Water && geStart._index_Watermassa != geDest._index_Watermassa)
      return null;

     if (geStart._landscape == Landscape.Territory && geStart._index_LandMassa != geDest._index_LandMassa)
      return null;


     // For water roads targetLandscape is Territory, which means land cells are blocked, not
     // sought. Only water roads may wrap across the map edge, and only when the map's own setting
     // allows it.
     if (geStart._landscape == Landscape.Water)
     {
      crossMapBoundary = this._crossMapBoundary;
      targetLandscape = Landscape.Territory;
      rcd = _rcData_WaterToWater;
      roadType = RoadType.WaterToWater;
     }
     else if (geStart._landscape == Landscape.Territory)
     {
      // Territory roads block water cells in the same way.
      targetLandscape = Landscape.Water;
      rcd = _rcData_TerritoryToTerritory;
      roadType = RoadType.TerritoryToTerritory;
     }
    }
    else
    {
     rcd = _rcData_TerritoryToWater;
     roadType = RoadType.TerritoryToWater;
    }

    // Path capacity starts at the rounded-up straight-line distance; for example 6.2 becomes 7.
    FastArrayList_Point grid_Path = new FastArrayList_Point((int)Math.Ceiling(UtilGraphics.CalcDistance(q, r)), this._geCalculator.GridGrootte.X - 1, this._geCalculator.GridGrootte.Y - 1, true);
    // Every node taken from the cache is recorded so it can be handed back once the path has been
    // read.
    Node_PathFinding node = Node_PathFinding.CreateOrGetFromCache();
    _nodes_ReturnToCache_RoadCalc.Add(node);
    node._ge = geStart;
    node._distanceToSource = 0;
    node._distanceToDest = this.CalcDistance(q, r, crossMapBoundary, false);
    node._extraPathCost = 0;
    node._previous = null;
    this._fringe_RoadCalc.Add(node);
    this._fringe_Done_RoadCalc.Add(node);

    Node_PathFinding nodeDest = null;
    while (this._fringe_RoadCalc.Count > 0)
    {
     // The fringe is re-sorted after each expansion, so the node at the end is the one the
     // comparer ranks next.
     node = (Node_PathFinding)this._fringe_RoadCalc[this._fringe_RoadCalc.Count - 1];
     this._fringe_RoadCalc.RemoveAt(this._fringe_RoadCalc.Count - 1);
     if (node._ge._coordinaatGrid == r)
     {
      nodeDest = node;
      break;
     }
     // The start cell never ends the search, even if it has a harbor or roads.
     if (node._ge._coordinaatGrid != q)
     {
      if (roadType == RoadType.WaterToWater)
      {
       if (node._ge._harbor != null)
       {
        nodeDest = node;
        break;
       }
      }
      else
      {
       if (node._ge._landscape == Landscape.Territory && node._ge._roads.Count > 0)
       {
        nodeDest = node;
        break;
       }
       if ((node._ge._location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
       {
        nodeDest = node;
        break;
       }
      }
     }

     // Neighbours are taken within radius 1 and wrap across the map edge only for water roads.
     FastArrayList_Point line = this._geCalculator.GetSurroundingLineGrid(node._ge._coordinaatGrid, 1, crossMapBoundary, false, true);
     int lineCount = line.Count; for (int pp = 0; pp < lineCount; pp++)
     {
      GridElement ge = this._ges[line[pp].X, line[pp].Y];
      // Each cell is handled once. Blocked cells go straight into the done list as grid elements,
      // so later rounds skip them without creating a node.
      if (!_fringe_Done_RoadCalc.Contains(ge))
      {
       if (!allowTerrCenter && (ge._location & GELocationType.Above_TerrCenter) == GELocationType.Above_TerrCenter)
        _fringe_Done_RoadCalc.Add(ge);
       else if (ge._landscape == targetLandscape)
        _fringe_Done_RoadCalc.Add(ge);
       else
       {
        if (roadType == RoadType.WaterToWater)
        {
         if (ge._index_Watermassa != geStart._index_Watermassa)
         {
          _fringe_Done_RoadCalc.Add(ge);
          continue;
         }
        }
        else if (roadType == RoadType.TerritoryToWater)
        {
         // None of these filters apply to r, so the destination itself is never blocked by them.
         if (ge._coordinaatGrid != r)
         {
          if (ge._harbor != null)
          {
           _fringe_Done_RoadCalc.Add(ge);
           continue;
          }
          // A cell is blocked if it is in neither endpoint's water mass. A territory cell is
          // blocked only when both its land mass and its territory differ from those of both
          // endpoints.
          if (ge._index_Watermassa != geStart._index_Watermassa && ge._index_Watermassa != geDest._index_Watermassa)
          {
           _fringe_Done_RoadCalc.Add(ge);
           continue;
          }
          if (ge._landscape == Landscape.Territory && ge._index_LandMassa != geStart._index_LandMassa && ge._index_LandMassa != geDest._index_LandMassa
           && ge._closedCurve.Territory != geStart._closedCurve.Territory && ge._closedCurve.Territory != geDest._closedCurve.Territory)
          {
           _fringe_Done_RoadCalc.Add(ge);
           continue;
          }
          // With skipCountingSameRoadInNeighbors, a territory cell with roads is blocked unless a
          // road already links it to r.
          if (skipCountingSameRoadInNeighbors && ge.Landscape == Landscape.Territory && ge._roads.Count > 0
           && !this.IsConnectedByRoad(ge._coordinaatGrid, r, true, false, true, true))
          {
           _fringe_Done_RoadCalc.Add(ge);
           continue;
          }
         }
        }
        else if (roadType == RoadType.TerritoryToTerritory && ge._coordinaatGrid != r)
        {
         // Cells that carry the same roads as the start are blocked.
         if (ge.ContainSameRoads(geStart))
         {
          _fringe_Done_RoadCalc.Add(ge);
          continue;
         }
         else
         {
          // With performCorrectionBetweenNeighborPoint, any territory centre or cell with roads is
          // blocked. Without it, road cells are blocked when already connected to q, or, with the
          // skip flag, when not connected to r.
          if (performCorrectionBetweenNeighborPoint)
          {
           if ((ge._location & GELocationType.TerrCenter) == GELocationType.TerrCenter || ge._roads.Count > 0)
           {
            _fringe_Done_RoadCalc.Add(ge);
            continue;
           }
          }
          else if (ge._roads.Count > 0)
          {
           if (this.IsConnectedByRoad(q, ge._coordinaatGrid, true, true, true, true))
           {
            _fringe_Done_RoadCalc.Add(ge);
            continue;
           }
           else if (skipCountingSameRoadInNeighbors && !this.IsConnectedByRoad(ge._coordinaatGrid, r, true, false, true, true))
           {
            _fringe_Done_RoadCalc.Add(ge);
            continue;
           }
          }
         }
        }

        Node_PathFinding child = Node_PathFinding.CreateOrGetFromCache();
        this._nodes_ReturnToCache_RoadCalc.Add(child);
        child._ge = ge;
        // Each step adds 1 to the distance from the start; distanceToDest is the estimate to r,
        // which may be measured across the map edge.
        child._distanceToSource = node._distanceToSource + 1;
        child._distanceToDest = this.CalcDistance(ge._coordinaatGrid, r, crossMapBoundary, false);
        child._count_CMB = node._count_CMB;
        // Neighbours are adjacent, so a Manhattan jump above 4 can only be a wrap across the map
        // edge; _count_CMB counts such crossings along the path.
        if (UtilGraphics.CalcDistance_Manhattan(node._ge._coordinaatGrid, ge._coordinaatGrid) > 4)
        {
         child._count_CMB++;
        }
        // Extra cost accumulates along the path, and stepping onto r adds none.
        child._extraPathCost = node._extraPathCost + (ge._coordinaatGrid != r ? this.CalcExtraPathCost(node, child, rcd) : 0);
        child._previous = node;
        this._fringe_RoadCalc.Add(child);
        // A node is marked done when it is pushed, so each cell gets at most one node: the first
        // one to reach it.
        this._fringe_Done_RoadCalc.Add(child);
       }
      }
     }
     this._fringe_RoadCalc.Sort(_sort_RoadCalc);
    }

    // Follows the _previous links from the stopping cell back to q, so grid_Path is in reverse
    // search order.
    while (nodeDest != null)
    {
     grid_Path.Add(nodeDest._ge._coordinaatGrid);
     nodeDest = nodeDest._previous;
    }



    // Nodes are returned to the cache only after the read-back, because the read-back walks their
    // links.
    int c = 0; int cCount = this._nodes_ReturnToCache_RoadCalc.Count; while (c < cCount) { this._nodes_ReturnToCache_RoadCalc[c].ReturnToCache();   c++; }

    // With no stopping cell the path is empty; an empty or one-cell path yields null.
    if (grid_Path.Count <= 1)
     return null;

    RoadCreation rc = new RoadCreation(grid_Path, Calc_Indexen_GES_StartCrossMapBoundary(grid_Path, crossMapBoundary));
    return rc;
   }

   /// <summary>
   /// Water-to-water search with no endpoint checks and no early stop. It runs until r is popped
   /// and blocks only land cells and water masses other than the start's. It uses the separate test
   /// cost table and returns a RoadCreation even when no path was found, holding an empty path.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   public RoadCreation Create_RoadCreation_WtW_Test(Point q, Point r)
   {
    GridElement geStart = _ges[q.X, q.Y];
    GridElement geDest = _ges[r.X, r.Y];

    InitRoadCreationData(false);

    if (this._fringe_RoadCalc == null)
    {
     this._fringe_RoadCalc = new FastArrayList_IIndex(10, this._geCalculator.GridGrootte.X * this._geCalculator.GridGrootte.Y - 1, false);
     this._fringe_Done_RoadCalc = new FastArrayList_IIndex(10, this._geCalculator.GridGrootte.X * this._geCalculator.GridGrootte.Y - 1, false);
     this._nodes_ReturnToCache_RoadCalc = new List<Node_PathFinding>();
     this._ccs_Restricted_RoadCalc = new List<ClosedCurve>();
     this._sort_RoadCalc = new Sort_Node_PathFinding();
    }
    this._fringe_RoadCalc.Clear();
    this._fringe_Done_RoadCalc.Clear();
    this._nodes_ReturnToCache_RoadCalc.Clear();
    this._ccs_Restricted_RoadCalc.Clear();



    Landscape targetLandscape = Landscape.Territory;
    RoadCreation_Data rcd = _rcData_WaterToWater_Test;

    FastArrayList_Point grid_Path = new FastArrayList_Point((int)Math.Ceiling(UtilGraphics.CalcDistance(q, r)), this._geCalculator.GridGrootte.X - 1, this._geCalculator.GridGrootte.Y - 1, true);
    Node_PathFinding node = Node_PathFinding.CreateOrGetFromCache();
    this._nodes_ReturnToCache_RoadCalc.Add(node);
    node._ge = geStart;
    node._distanceToSource = 0;
    node._distanceToDest = this.CalcDistance(q, r, this._crossMapBoundary, false);
    node._extraPathCost = 0;
    node._previous = null;
    this._fringe_RoadCalc.Add(node);
    this._fringe_Done_RoadCalc.Add(node);

    Node_PathFinding nodeDest = null;
    while (this._fringe_RoadCalc.Count > 0)
    {
     node = (Node_PathFinding)this._fringe_RoadCalc[this._fringe_RoadCalc.Count - 1];
     this._fringe_RoadCalc.RemoveAt(this._fringe_RoadCalc.Count - 1);
     if (node._ge._coordinaatGrid == r)
     {
      nodeDest = node;
      break;
     }

     FastArrayList_Point line = this._geCalculator.GetSurroundingLineGrid(node._ge._coordinaatGrid, 1, this._crossMapBoundary, false, true);
     int lineCount = line.Count; for (int pp = 0; pp < lineCount; pp++)
     {
      GridElement ge = this._ges[line[pp].X, line[pp].Y];
      if (!this._fringe_Done_RoadCalc.Contains(ge))
      {
       if (ge._landscape == targetLandscape)
        this._fringe_Done_RoadCalc.Add(ge);
       else if (ge._index_Watermassa != geStart._index_Watermassa)
        this._fringe_Done_RoadCalc.Add(ge);
       else
       {
        Node_PathFinding child = Node_PathFinding.CreateOrGetFromCache();
        this._nodes_ReturnToCache_RoadCalc.Add(child);
        child._ge = ge;
        child._distanceToSource = node._distanceToSource + 1;
        child._distanceToDest = this.CalcDistance(ge._coordinaatGrid, r, this._crossMapBoundary, false);
        child._count_CMB = node._count_CMB;
        if (UtilGraphics.CalcDistance_Manhattan(node._ge._coordinaatGrid, ge._coordinaatGrid) > 4)
        {
         child._count_CMB++;
        }
        child._extraPathCost = node._extraPathCost + (ge._coordinaatGrid != r ? this.CalcExtraPathCost(node, child, rcd) : 0);
        child._previous = node;
        this._fringe_RoadCalc.Add(child);
        this._fringe_Done_RoadCalc.Add(child);
       }
      }
     }
     this._fringe_RoadCalc.Sort(this._sort_RoadCalc);
    }

    while (nodeDest != null)
    {
     grid_Path.Add(nodeDest._ge._coordinaatGrid);
     nodeDest = nodeDest._previous;
    }




    int c = 0; int cCount = this._nodes_ReturnToCache_RoadCalc.Count; while (c < cCount) { this._nodes_ReturnToCache_RoadCalc[c].ReturnToCache();   c++; }

    RoadCreation rc = new RoadCreation(grid_Path, this.Calc_Indexen_GES_StartCrossMapBoundary(grid_Path, this._crossMapBoundary));
    return rc;
   }

   /// <summary>
   /// Builds each cost table that is still null. GELocationType keys are bit flags, matched in
   /// CalcExtraPathCost with a bitwise AND.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   private void InitRoadCreationData(bool addExtraCostCorrectionBetweenTerritories)
   {
    if (_rcData_TerritoryToTerritory == null)
    {
     _rcData_TerritoryToTerritory = new RoadCreation_Data();
     _rcData_TerritoryToTerritory._extraCost_GELocationType = new Dictionary<int, int>();
     _rcData_TerritoryToTerritory._extraCost_GELocationType.Add((int)GELocationType.TerrCenter, 10);
     _rcData_TerritoryToTerritory._extraCost_GELocationType.Add((int)GELocationType.Above_TerrCenter, 1);

     _rcData_TerritoryToTerritory._extraCost_Landscape = new Dictionary<Landscape, int>();
     _rcData_TerritoryToTerritory._extraCost_PerRoad = 0;
     _rcData_TerritoryToTerritory._extraCost_PerRoad_InNeighbor = 1;
     _rcData_TerritoryToTerritory._extraCost_Harbor = 0;
     _rcData_TerritoryToTerritory._extraCost_CrossMapBoundary = 0;
     // The index is the number of same-surface surrounding cells, from 0 to 6; no matches cost 6
     // and six matches cost 0, so roads favour uniform ground.
     _rcData_TerritoryToTerritory._extraCost_MaxCountSameSurface_Neighbors = new int[] { 6, 5, 4, 3, 2, 1, 0 };
    }

    if (_rcData_WaterToWater == null)
    {
     _rcData_WaterToWater = new RoadCreation_Data();
     _rcData_WaterToWater._extraCost_GELocationType = new Dictionary<int, int>();
     _rcData_WaterToWater._extraCost_GELocationType.Add((int)GELocationType.TerrCenter, 5);
     _rcData_WaterToWater._extraCost_GELocationType.Add((int)GELocationType.Coast_Water, 1);

     _rcData_WaterToWater._extraCost_PerRoad = 0;
     _rcData_WaterToWater._extraCost_PerRoad_InNeighbor = 0;
     // Harbor cost 1000 makes paths through harbor cells very expensive. Crossing cost 25 is
     // charged for each wrap after the first.
     _rcData_WaterToWater._extraCost_Harbor = 1000;
     _rcData_WaterToWater._extraCost_CrossMapBoundary = 25;
     // The water tables have no same-surface array. CalcExtraPathCost reads it only for territory
     // cells, and water searches block territory cells, so it is never indexed.
     _rcData_WaterToWater._extraCost_MaxCountSameSurface_Neighbors = null;
    }

    if (_rcData_WaterToWater_Test == null)
    {
     _rcData_WaterToWater_Test = new RoadCreation_Data();
     _rcData_WaterToWater_Test._extraCost_GELocationType = new Dictionary<int, int>();
     _rcData_WaterToWater_Test._extraCost_GELocationType.Add((int)GELocationType.TerrCenter, 5);
     _rcData_WaterToWater_Test._extraCost_GELocationType.Add((int)GELocationType.Coast_Water, 1);

     _rcData_WaterToWater_Test._extraCost_PerRoad = 0;
     _rcData_WaterToWater_Test._extraCost_PerRoad_InNeighbor = 0;
     _rcData_WaterToWater_Test._extraCost_Harbor = 1000;
     _rcData_WaterToWater_Test._extraCost_CrossMapBoundary = 25;
     _rcData_WaterToWater_Test._extraCost_MaxCountSameSurface_Neighbors = null;
    }

    if (_rcData_TerritoryToWater == null)
    {
     _rcData_TerritoryToWater = new RoadCreation_Data();
     _rcData_TerritoryToWater._extraCost_GELocationType = new Dictionary<int, int>();
     // Territory-to-water steps pay 30 for a territory-centre cell and 20 for any water cell.
     _rcData_TerritoryToWater._extraCost_GELocationType.Add((int)GELocationType.TerrCenter, 30);

     _rcData_TerritoryToWater._extraCost_Landscape = new Dictionary<Landscape, int>();
     _rcData_TerritoryToWater._extraCost_Landscape.Add(Landscape.Water, 20);

     _rcData_TerritoryToWater._extraCost_PerRoad = 0;
     _rcData_TerritoryToWater._extraCost_PerRoad_InNeighbor = 1;
     _rcData_TerritoryToWater._extraCost_Harbor = 1000;
     _rcData_TerritoryToWater._extraCost_CrossMapBoundary = 0;
     _rcData_TerritoryToWater._extraCost_MaxCountSameSurface_Neighbors = new int[] { 6, 5, 4, 3, 2, 1, 0 };
    }

    if (addExtraCostCorrectionBetweenTerritories)
     _rcData_WaterToWater._extraCost_PerRoad = 0;
    else
     _rcData_WaterToWater._extraCost_PerRoad = 0;
   }

   /// <summary>
   /// Returns the shorter of the direct distance and the distance that wraps across the map's
   /// horizontal edge. Example with grid width 100, q=(2,5), r=(97,5): direct is 95; the wrapped
   /// route measures (97,5) to (102,5), which is 5, so 5 is returned.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   public double CalcDistance(Point q, Point r, bool crossMapBoundary, bool useManhattanDistance)
   {
    double distanceDirectPath = double.MaxValue;
    if (useManhattanDistance)
     distanceDirectPath = UtilGraphics.CalcDistance_Manhattan(q, r);
    else
     distanceDirectPath = UtilGraphics.CalcDistance(q, r);

    double distanceCrossBoundary = double.MaxValue;
    if (crossMapBoundary)
    {
     // The point with the smaller X is shifted one grid width to the right, and the distance is
     // measured from the other point.
     Point qq = q.X < r.X ? q : r;
     Point pp = qq == q ? r : q;

     Point ppp = new Point(qq.X + this._geCalculator.GridGrootte.X, qq.Y);
     distanceCrossBoundary = UtilGraphics.CalcDistance(pp, ppp);
    }

    if (distanceDirectPath < distanceCrossBoundary)
     return distanceDirectPath;
    return distanceCrossBoundary;
   }

   /// <summary>
   /// Cost of stepping from node's cell onto child's cell under table rcd. Example with the
   /// territory-to-water table: a plain territory cell has six neighbours, four of the same
   /// landscape and surface and holding two roads between them. It costs 2 for the roads plus
   /// array[4]=2, so 4 in total.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   private int CalcExtraPathCost(Node_PathFinding node, Node_PathFinding child, RoadCreation_Data rcd)
   {
    GridElement current = node._ge;
    GridElement neighbor = child._ge;

    int iReturn = 0;
    if (rcd._extraCost_GELocationType != null)
    {
     foreach (int gelt in rcd._extraCost_GELocationType.Keys)
     {
      // Any shared flag bit counts, so a cell matching several keys pays each of their costs.
      if (((int)neighbor._location & gelt) != 0)
       iReturn += rcd._extraCost_GELocationType[gelt];
     }
    }

    if (rcd._extraCost_Landscape != null)
    {
     foreach (Landscape landscape in rcd._extraCost_Landscape.Keys)
     {
      if (neighbor._landscape == landscape)
       iReturn += rcd._extraCost_Landscape[landscape];
     }
    }

    iReturn += rcd._extraCost_PerRoad * neighbor.CountRoads();

    if (neighbor._harbor != null)
     iReturn += rcd._extraCost_Harbor;

    // Only the second and later crossings cost: a count going from 0 to 1 adds nothing, from 1 to
    // 2 adds _extraCost_CrossMapBoundary.
    if (child._count_CMB > 1 && child._count_CMB > node._count_CMB)
    {
     iReturn += rcd._extraCost_CrossMapBoundary;
    }

    if (neighbor._landscape == Landscape.Territory)
    {
     _temp_GES_CalcExtraPathCost.Clear();
     this._geCalculator.FillWithSurroundingLineGrid(neighbor._coordinaatGrid, 1, false, false, this._temp_GES_CalcExtraPathCost);
     int neighborsCount = this._temp_GES_CalcExtraPathCost.Count;
     // Cells missing from the surrounding list at the map edge (no wrapping here) count as same
     // surface. With at most six neighbours returned, the index stays within 0..6.
     int neighbor_countSameSurface = 6 - neighborsCount;

     for (int i = 0; i < neighborsCount; i++)
     {
      Point gridNeighbor = this._temp_GES_CalcExtraPathCost[i];
      GridElement geNeighbor = this._ges[gridNeighbor.X, gridNeighbor.Y];
      if (neighbor._landscape == geNeighbor._landscape)
      {
       // Two cells match when both have no surface or both surfaces share the same Index.
       if (neighbor._surface == null && geNeighbor._surface == null ||
        (neighbor._surface != null && geNeighbor._surface != null && neighbor._surface.Index == geNeighbor._surface.Index))
        neighbor_countSameSurface++;
       // Roads in neighbouring cells of the same landscape add the per-road neighbour cost.
       iReturn += rcd._extraCost_PerRoad_InNeighbor * geNeighbor.CountRoads();
      }
     }

     iReturn += rcd._extraCost_MaxCountSameSurface_Neighbors[neighbor_countSameSurface];
    }
    return iReturn;
   }

   /// <summary>
   /// Lists each path position i where the step from i-1 to i spans more than 2 cells, which marks
   /// a wrap across the map edge. The list is empty when crossing is off, and positions follow
   /// grid_Path order, which runs from end to start.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   public FastArrayList_Int32 Calc_Indexen_GES_StartCrossMapBoundary(FastArrayList_Point path, bool crossMapBoundary)
   {
    FastArrayList_Int32 indexen_GES_StartCrossMapBoundary = new FastArrayList_Int32(2, 63, true);
    if (crossMapBoundary)
    {
     int pathCount = path.Count; for (int i = 1; i < pathCount; i++)
     {
      if (UtilGraphics.CalcDistance(path[i - 1], path[i]) > 2)
       indexen_GES_StartCrossMapBoundary.Add(i);
     }
    }
    return indexen_GES_StartCrossMapBoundary;
   }

   /// <summary>
   /// True only for a coastal water cell with no harbor and no roads, inside a territory whose
   /// closed curve is centred on the territory's own centre. When addDestinationRoadIfCMB is false,
   /// the cell also must not lie above a territory centre or touch a harbor.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   internal bool IsPossibleHarbor(Point q, bool addDestinationRoadIfCMB)
   {
    GridElement geCurrent = _ges[q.X, q.Y];
    if (geCurrent._landscape != Landscape.Water)
     return false;

    if (geCurrent._harbor != null)
     return false;


    if (geCurrent.CountRoads() > 0)
     return false;

    if (!addDestinationRoadIfCMB && (geCurrent._location & GELocationType.Above_TerrCenter) == GELocationType.Above_TerrCenter)
     return false;

    if ((geCurrent._location & GELocationType.Coast_Water) != GELocationType.Coast_Water)
     return false;

    if (geCurrent._closedCurve == null)
     return false;
    if (geCurrent._closedCurve.Territory == null)
     return false;
    // Only a closed curve centred on the territory's centre qualifies.
    if (geCurrent._closedCurve.GECenter != geCurrent._closedCurve.Territory.GECenter)
     return false;

    if (!addDestinationRoadIfCMB)
    {
     // Neighbours are checked without wrapping across the map edge.
     FastArrayList_Point line = this._geCalculator.GetSurroundingLineGrid(q, 1, false, false, true);
     for (int i = 0; i < line.Count; i++)
     {
      if (this.IsHarbor(line[i]))
       return false;
     }
    }

    return true;
   }

   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   public bool IsHarbor(Point q)
   {
    // Non-water cells are never harbors.
    GridElement ge = this._ges[q.X, q.Y];
    if (ge._landscape != Landscape.Water)
     return false;
    return ge._harbor != null;
   }

   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   public bool IsTerrCenter(Point q)
   {
    // Only territory cells can be territory centres.
    GridElement ge = this._ges[q.X, q.Y];
    if (ge._landscape != Landscape.Territory)
     return false;
    return (ge.Location & GELocationType.TerrCenter) == GELocationType.TerrCenter;
   }

   /// <summary>
   /// True when any road that GetConnectingRoads returns for q has r among its cells.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   private bool IsConnectedByRoad(Point q, Point r, bool includeEmptyRoads, bool useRotationI, bool includeTerrCenter_NoCoastLand, bool skipCountingSameRoadInNeighbors)
   {
    List<Road> roads = this.GetConnectingRoads(q, includeEmptyRoads, useRotationI, includeTerrCenter_NoCoastLand, skipCountingSameRoadInNeighbors);
    for (int i = 0; i < roads.Count; i++)
    {
     if (roads[i].GES.Contains(r))
      return true;
    }
    return false;
   }

   /// <summary>
   /// Collects territories reached through the roads of the territory's centre cell, leaving out
   /// the territory itself and duplicates. With skipCountingSameRoadInNeighbors, the shared list in
   /// _temp_Terrs_GetConnectingNeighbors is cleared and reused, so a caller must finish with the
   /// result before the next such call.
   /// </summary>
   [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
   private List<Territory> GetConnectingNeighbors(Territory territory, bool addTerritoryWithoutBorders, bool addEmptyRoads, bool useRotationI, bool skipCountingSameRoadInNeighbors)
   {
    List<Territory> terrs = null;
    if (skipCountingSameRoadInNeighbors)
    {
     if (this._temp_Terrs_GetConnectingNeighbors == null)
      this._temp_Terrs_GetConnectingNeighbors = new List<Territory>();
     else
      this._temp_Terrs_GetConnectingNeighbors.Clear();
     terrs = this._temp_Terrs_GetConnectingNeighbors;
    }
    else
     terrs = new List<Territory>();

    // The road count of the centre cell is read again on every pass of the loop.
    int i = 0; while (i < this._ges[territory.GECenter.X, territory.GECenter.Y]._roads.Count)
    {
     Road road = this._ges[territory.GECenter.X, territory.GECenter.Y]._roads[i];
     List<Territory> territoriesConnectedByRoad = this.GetConnectingTerritories(road, addTerritoryWithoutBorders, addEmptyRoads, useRotationI, skipCountingSameRoadInNeighbors);
     int pp = 0; int ppCount = territoriesConnectedByRoad.Count; while (pp < ppCount)
     {
      Territory terr = territoriesConnectedByRoad[pp];
      if (!object.ReferenceEquals(terr, territory) && !terrs.Contains(terr))
       terrs.Add(terr);
      pp++;
     }
     i++;
    }
    return terrs;
   }

  #endregion
 }
}

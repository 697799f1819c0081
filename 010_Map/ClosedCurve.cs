/*
 * Extends ClosedCurveBase with the grid cells a closed outline covers, its coast and fog cells,
 * its owning territory, its landscape and a chosen center cell. DetermineCoordinatenGrid fills the
 * territory cells from the outline. UpdateFow then derives the fog cells, excluding any territory
 * cell. NoEmptySpaceFound_ProceedAnyway filters those territory cells and scores what remains to
 * place _geCenter. Setting the territory or the landscape calls Invalidate, which drops the cached
 * per-plain-type counts so they are recomputed on next read.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;

namespace Belmebex.Map;

[Serializable]
public class ClosedCurve : ClosedCurveBase
{
	/// <summary>
	/// Cells inside the outline that no other curve had claimed, as found by
	/// DetermineCoordinatenGrid; this list stays empty while the landscape is Water.
	/// </summary>
	private FastArrayList_Point _coordinatenGridTerritory;

	private FastArrayList_Point _coordinatenGridCoastWater;

	private FastArrayList_Point _coordinatenGridSeaFOW;

	private Map _map;

	/// <summary>
	/// Grid cell chosen as the center; UtilConstants.EmptyPoint means no center has been chosen.
	/// </summary>
	private Point _geCenter;

	private Territory _territory;

	private Landscape _landscape;

	/// <summary>
	/// Lazily computed count of territory cells per plain type, or null until PlainType_CountGES is
	/// next read.
	/// </summary>
	private int[] _plainType_CountGES;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ClosedCurve(int index, Map map)
		: base(index, map.MapObjectContainer)
	{
		_map = map;
		// Each list is constructed with 8 and the largest valid grid column and row indices of the
		// map.
		_coordinatenGridTerritory = new FastArrayList_Point(8, map.GridGrootte.X - 1, map.GridGrootte.Y - 1, true);
		_coordinatenGridCoastWater = new FastArrayList_Point(8, map.GridGrootte.X - 1, map.GridGrootte.Y - 1, true);
		_coordinatenGridSeaFOW = new FastArrayList_Point(8, map.GridGrootte.X - 1, map.GridGrootte.Y - 1, true);
		// A new curve starts with no center, no territory and a Water landscape, so
		// DetermineCoordinatenGrid yields no cells until SetLandscape changes the landscape.
		_geCenter = UtilConstants.EmptyPoint;
		_territory = null;
		_landscape = Landscape.Water;
	}

	public FastArrayList_Point_ReadOnly CoordinatenGridTerritory
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _coordinatenGridTerritory;
		}
	}

	/// <summary>
	/// Replaces the list reference itself; unlike SetTerritory and SetLandscape, it leaves the
	/// cached plain type counts as they are.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	[SpecialName]
	internal void SetCoordinatenGridTerritory(FastArrayList_Point coordinatenGridTerritory)
	{
		_coordinatenGridTerritory = coordinatenGridTerritory;
	}

	public FastArrayList_Point_ReadOnly CoordinatenGridCoastWater
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _coordinatenGridCoastWater;
		}
	}

	/// <summary>
	/// Returns the same mutable list that CoordinatenGridCoastWater exposes read-only, so internal
	/// callers can fill it directly.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	[SpecialName]
	internal FastArrayList_Point GetCoastalPoints()
	{
		return _coordinatenGridCoastWater;
	}

	public FastArrayList_Point_ReadOnly CoordinatenGridSeaFOW
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _coordinatenGridSeaFOW;
		}
	}

	/// <summary>
	/// Rebuilds the fog list from the given points, skipping any that are territory cells of this
	/// curve. For example, given (1,1) and (2,1) where (2,1) is territory, the result is just
	/// (1,1). A null argument leaves the list empty.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	[SpecialName]
	internal void UpdateFow(FastArrayList_Point coordinatenGridSeaFOW)
	{
		_coordinatenGridSeaFOW.Clear();
		if (coordinatenGridSeaFOW != null)
		{
			FastArrayList_Point_ReadOnly coordinatenGridTerritory = CoordinatenGridTerritory;
			for (int i = 0; i < coordinatenGridSeaFOW.Count; i++)
			{
				Point point = coordinatenGridSeaFOW[i];
				if (!coordinatenGridTerritory.Contains(point))
				{
					_coordinatenGridSeaFOW.Add(point);
				}
			}
		}
	}

	public Territory Territory
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _territory;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[SpecialName]
	internal void SetTerritory(Territory territory)
	{
		_territory = territory;
		Invalidate();
	}

	public Landscape Landscape
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _landscape;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[SpecialName]
	internal void SetLandscape(Landscape landscape)
	{
		_landscape = landscape;
		Invalidate();
	}

	public Point Center
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// An unset center passes through as EmptyPoint instead of being converted to map
			// coordinates by GetMiddelpuntMap.
			if (_geCenter == UtilConstants.EmptyPoint)
			{
				return UtilConstants.EmptyPoint;
			}
			return _map.GECalculator.GetMiddelpuntMap(_geCenter);
		}
	}

	public Point GECenter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return _geCenter;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal set
		{
			_geCenter = value;
		}
	}

	public ClosedCurve EnclosingClosedCurve
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// The cast throws if the base holds an enclosing curve of another ClosedCurveBase
			// type; a null passes through.
			return (ClosedCurve)base.EnclosingClosedCurve;
		}
	}

	public int[] PlainType_CountGES
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			if (_plainType_CountGES == null)
			{
				_plainType_CountGES = CalculatePlainTypeCounts();
			}
			return _plainType_CountGES;
		}
	}

	/// <summary>
	/// Averages the manual points of all open curves, truncating by integer division. For example,
	/// (0,0) and (3,1) give (1,0). With no points at all, the division throws
	/// DivideByZeroException.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private Point CalculateAverageManualPoint()
	{
		int sumX = 0;
		int sumY = 0;
		int pointCount = 0;
		foreach (OpenCurve openCurve in OpenCurves)
		{
			int curvePointCount = openCurve.PointsManualLength();
			pointCount += curvePointCount;
			for (int i = 0; i < curvePointCount; i++)
			{
				Point point = openCurve.PointsManual[i];
				sumX += point.X;
				sumY += point.Y;
			}
		}
		return new Point(sumX / pointCount, sumY / pointCount);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private int[] CalculatePlainTypeCounts()
	{
		// One slot per PlainType value, indexed by the enum value cast to int. The plain type
		// depends only on the cell's row.
		int[] plainTypeCounts = new int[Enum.GetValues(typeof(Plains.PlainType)).Length];
		FastArrayList_Point_ReadOnly coordinatenGridTerritory = CoordinatenGridTerritory;
		for (int i = coordinatenGridTerritory.Count; i > 0; i--)
		{
			Point point = coordinatenGridTerritory[i - 1];
			plainTypeCounts[(int)_map.GetPlainType(point.Y)]++;
		}
		return plainTypeCounts;
	}

	/// <summary>
	/// These four overrides only forward to the base implementation.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected internal override void AddOpenCurve(OpenCurveBase openCurve)
	{
		base.AddOpenCurve(openCurve);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal override void RemoveOpenCurve(OpenCurveBase openCurve)
	{
		base.RemoveOpenCurve(openCurve);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected internal override void AddEnclosedClosedCurve(ClosedCurveBase closedCurve)
	{
		base.AddEnclosedClosedCurve(closedCurve);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected internal override void RemoveEnclosedClosedCurve(ClosedCurveBase closedCurve)
	{
		base.RemoveEnclosedClosedCurve(closedCurve);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal void DetermineCoordinatenGrid()
	{
		// Clearing comes first so a Water curve ends with an empty list, not the cells from an
		// earlier run.
		_coordinatenGridTerritory.Clear();
		if (_landscape == Landscape.Water)
		{
			return;
		}
		// Candidate cells are those in the outline's bounding box, converted from RectangleF to
		// Rectangle.
		FastArrayList_Point coordinatenGrid = _map.GECalculator.GetCoordinatenGrid(UtilGraphics.RectangleFToRectangle(GraphicsPathLines.GetBounds()), clearTemp: true);
		int count = coordinatenGrid.Count;
		for (int gridIndex = 0; gridIndex < count; gridIndex++)
		{
			Point point = coordinatenGrid[gridIndex];
			GridElement gridElement = _map.GES[point.X, point.Y];
			// A cell is kept only if no curve owns it yet and its center point in map coordinates
			// lies inside the outline path.
			if (gridElement._closedCurve == null && GraphicsPathLines.IsVisible(_map.GECalculator.GetMiddelpuntMap(point)))
			{
				_coordinatenGridTerritory.Add(point);
			}
		}
	}

	/// <summary>
	/// Picks _geCenter from the territory cells. With renamed_closed_curve null, it sets a center
	/// only when this curve has none and is the principal curve of a territory that also has none.
	/// Otherwise, it re-places an existing center that equals the territory's center, but only if
	/// the curve has no neighbours and the center cell has no roads. The `high` flag only matters
	/// in that second mode.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal void NoEmptySpaceFound_ProceedAnyway(ClosedCurve renamed_closed_curve, bool high)
	{
		// Neighbours are fetched before the Water and empty checks, so that lookup runs even when
		// the method then returns early.
		Hashtable neighbors = GetNeighbors();
		if (_landscape == Landscape.Water)
		{
			return;
		}
		if (_coordinatenGridTerritory.Count == 0)
		{
			return;
		}
		if (renamed_closed_curve == null)
		{
			if (_geCenter != UtilConstants.EmptyPoint)
			{
				return;
			}
			if (_territory == null)
			{
				return;
			}
			if (_territory.GECenter != UtilConstants.EmptyPoint)
			{
				return;
			}
			if (_territory.GetPrincipalClosedCurve() != this)
			{
				return;
			}
		}
		else
		{
			if (_geCenter == UtilConstants.EmptyPoint)
			{
				return;
			}
			if (neighbors.Count != 0)
			{
				return;
			}
			if (_map.GES[_geCenter.X, _geCenter.Y].Roads.Count > 0)
			{
				return;
			}
			if (_territory == null)
			{
				return;
			}
			if (_geCenter != _territory.GECenter)
			{
				return;
			}
		}
		// Starts with the centers of neighbouring curves that have one; later steps add marked
		// centers near the candidates.
		FastArrayList_Point existingCenters = new FastArrayList_Point(neighbors.Count, _map.GridGrootte.X - 1, _map.GridGrootte.Y - 1, false);
		// Candidates come from a clone of the territory cells. Each filter below stops removing
		// once one candidate remains, so at least one candidate always survives, because the list
		// was checked to be non-empty.
		FastArrayList_Point candidatePoints = _coordinatenGridTerritory.Clone();
		foreach (ClosedCurve neighborCurve in neighbors.Values)
		{
			Point gECenter = neighborCurve.GECenter;
			if (gECenter != UtilConstants.EmptyPoint)
			{
				existingCenters.Add(gECenter);
			}
		}
		// Adds every cell flagged TerrCenter that lies in the same column as a candidate, up to
		// Max_DistanceGES_Above_TerrCenter rows above or below it, skipping rows off the grid.
		for (int candidateIndex = 0; candidateIndex < candidatePoints.Count; candidateIndex++)
		{
			Point point = candidatePoints[candidateIndex];
			_ = _map.GES[point.X, point.Y];
			for (int offset = 1; offset <= UtilConstants.Max_DistanceGES_Above_TerrCenter; offset++)
			{
				Point verticalPoint = new Point(point.X, point.Y - offset);
				if (verticalPoint.Y >= 0)
				{
					GridElement gridElement = _map.GES[verticalPoint.X, verticalPoint.Y];
					if ((gridElement.Location & GELocationType.TerrCenter) == GELocationType.TerrCenter && !existingCenters.Contains(verticalPoint))
					{
						existingCenters.Add(verticalPoint);
					}
				}
				verticalPoint = new Point(point.X, point.Y + offset);
				if (verticalPoint.Y < _map.GridGrootte.Y)
				{
					GridElement gridElement = _map.GES[verticalPoint.X, verticalPoint.Y];
					if ((gridElement.Location & GELocationType.TerrCenter) == GELocationType.TerrCenter && !existingCenters.Contains(verticalPoint))
					{
						existingCenters.Add(verticalPoint);
					}
				}
			}
		}
		// Later steps compare against this fixed number of centers only.
		int existingCenterCount = existingCenters.Count;
		// Removes candidates in rows 0 through Max_DistanceGES_Above_TerrCenter - 1, since point.Y
		// == offset - 1; with a maximum of 3, rows 0, 1 and 2 go.
		for (int offset = 1; offset <= UtilConstants.Max_DistanceGES_Above_TerrCenter; offset++)
		{
			int candidateIndex = 0;
			while (candidateIndex < candidatePoints.Count && candidatePoints.Count > 1)
			{
				Point point = candidatePoints[candidateIndex];
				if (point.Y == -1 + offset)
				{
					candidatePoints.RemoveAt(candidateIndex);
				}
				else
				{
					candidateIndex++;
				}
			}
		}
		// When re-placing, drops candidates with a harbor up to the maximum distance directly
		// above. While more than one candidate remains, the row filter has already removed every
		// row below the maximum, so abovePoint.Y is never negative here.
		if (renamed_closed_curve != null)
		{
			for (int offset = 1; offset <= UtilConstants.Max_DistanceGES_Above_TerrCenter; offset++)
			{
				int candidateIndex = 0;
				while (candidateIndex < candidatePoints.Count && candidatePoints.Count > 1)
				{
					Point point = candidatePoints[candidateIndex];
					Point abovePoint = new Point(point.X, point.Y - offset);
					if (abovePoint.Y >= 0)
					{
						GridElement gridElement = _map.GES[abovePoint.X, abovePoint.Y];
						if (gridElement.Harbor != null)
						{
							candidatePoints.RemoveAt(candidateIndex);
						}
						else
						{
							candidateIndex++;
						}
					}
				}
			}
		}
		// Drops candidates in the same column as an existing center and exactly 1 to the maximum
		// rows above or below it; a candidate on a center itself is not removed by this step.
		for (int offset = 1; offset <= UtilConstants.Max_DistanceGES_Above_TerrCenter; offset++)
		{
			int candidateIndex = 0;
			while (candidateIndex < candidatePoints.Count && candidatePoints.Count > 1)
			{
				Point point = candidatePoints[candidateIndex];
				bool isNearExistingCenter = false;
				for (int centerIndex = 0; centerIndex < existingCenterCount; centerIndex++)
				{
					Point existingCenter = existingCenters[centerIndex];
					if (point.X != existingCenter.X)
					{
						continue;
					}
					if (point.Y == existingCenter.Y - offset || point.Y == existingCenter.Y + offset)
					{
						isNearExistingCenter = true;
						break;
					}
				}
				if (isNearExistingCenter)
				{
					candidatePoints.RemoveAt(candidateIndex);
				}
				else
				{
					candidateIndex++;
				}
			}
		}
		// Keeps a candidate if the cell above is Water, or if the upper-left or upper-right cell
		// is Territory; neighbours reported as EmptyPoint count as neither.
		if (candidatePoints.Count > 1)
		{
			int candidateIndex = 0;
			while (candidateIndex < candidatePoints.Count && candidatePoints.Count > 1)
			{
				Point point = candidatePoints[candidateIndex];
				Point neighbor = _map.GECalculator.GetNeighbor(point, KijkRichtingType.Boven, false);
				if (neighbor != UtilConstants.EmptyPoint && _map.GES[neighbor.X, neighbor.Y]._landscape == Landscape.Water)
				{
					candidateIndex++;
					continue;
				}
				neighbor = _map.GECalculator.GetNeighbor(point, KijkRichtingType.Linksboven, false);
				if (neighbor != UtilConstants.EmptyPoint && _map.GES[neighbor.X, neighbor.Y]._landscape == Landscape.Territory)
				{
					candidateIndex++;
					continue;
				}
				neighbor = _map.GECalculator.GetNeighbor(point, KijkRichtingType.Rechtsboven, false);
				if (neighbor != UtilConstants.EmptyPoint && _map.GES[neighbor.X, neighbor.Y]._landscape == Landscape.Territory)
				{
					candidateIndex++;
				}
				else
				{
					candidatePoints.RemoveAt(candidateIndex);
				}
			}
		}
		int moderateCount = 0;
		int desertCount = 0;
		int polarCount = 0;
		for (int candidateIndex = 0; candidateIndex < candidatePoints.Count; candidateIndex++)
		{
			Point point = candidatePoints[candidateIndex];
			if (_map.GetPlainType(point.Y) == Plains.PlainType.Moderate)
			{
				moderateCount++;
			}
			else if (_map.GetPlainType(point.Y) == Plains.PlainType.Desert)
			{
				desertCount++;
			}
			else if (_map.GetPlainType(point.Y) == Plains.PlainType.Polar)
			{
				polarCount++;
			}
		}
		// Desert candidates go when more than one moderate candidate exists. If the neighbours are
		// not isolated, moderates must also exceed a third of the deserts: 2 moderate against 9
		// desert gives 2 > 3, false, so deserts stay; isolated neighbours would drop them. Polar
		// always uses the third rule: 2 moderate against 3 polar gives 2 > 1, so polar goes.
		bool removeDesert = false;
		if (desertCount > 0)
		{
			removeDesert = ((!GetNeighbors_AreIsolated()) ? (moderateCount > 1 && moderateCount > desertCount / 3) : (moderateCount > 1));
		}
		bool removePolar = moderateCount > 1 && moderateCount > polarCount / 3;
		int plainFilterIndex = 0;
		while (plainFilterIndex < candidatePoints.Count && candidatePoints.Count > 1)
		{
			Point point = candidatePoints[plainFilterIndex];
			if (removeDesert && _map.GetPlainType(point.Y) == Plains.PlainType.Desert)
			{
				candidatePoints.RemoveAt(plainFilterIndex);
			}
			else if (removePolar && _map.GetPlainType(point.Y) == Plains.PlainType.Polar)
			{
				candidatePoints.RemoveAt(plainFilterIndex);
			}
			else
			{
				plainFilterIndex++;
			}
		}
		int candidateCount = candidatePoints.Count;
		// Each candidate is scored by its distance to the nearest territory cell of
		// renamed_closed_curve. A high call keeps the smallest score, starting from
		// double.MaxValue, while the other mode keeps the largest, starting from 0. Ties are
		// broken by CalcComparison against the current _geCenter.
		if (renamed_closed_curve != null)
		{
			double bestDistance = 0.0;
			if (high)
			{
				bestDistance = double.MaxValue;
			}
			Point[] otherTerritoryPoints = renamed_closed_curve.CoordinatenGridTerritory.Array;
			int otherTerritoryPointCount = renamed_closed_curve.CoordinatenGridTerritory.Count;
			for (int candidateIndex = 0; candidateIndex < candidateCount; candidateIndex++)
			{
				Point candidate = candidatePoints[candidateIndex];
				double nearestDistance = double.MaxValue;
				for (int otherIndex = 0; otherIndex < otherTerritoryPointCount; otherIndex++)
				{
					double distance = UtilGraphics.CalcDistance(candidate, otherTerritoryPoints[otherIndex]);
					if (distance < nearestDistance - double.Epsilon)
					{
						nearestDistance = distance;
					}
				}
				if (high)
				{
					if (nearestDistance < bestDistance - double.Epsilon || (Math.Abs(nearestDistance - bestDistance) < double.Epsilon && UtilGraphics.CalcComparison(_geCenter, candidate) < 0))
					{
						bestDistance = nearestDistance;
						_geCenter = candidate;
					}
				}
				else if (nearestDistance > bestDistance + double.Epsilon || (Math.Abs(nearestDistance - bestDistance) < double.Epsilon && UtilGraphics.CalcComparison(_geCenter, candidate) < 0))
				{
					bestDistance = nearestDistance;
					_geCenter = candidate;
				}
			}
		}
		else
		{
			// With known centers, the candidate farthest from its nearest existing center wins,
			// with the same tie rule.
			if (existingCenterCount > 0)
			{
				double bestDistance = 0.0;
				for (int candidateIndex = 0; candidateIndex < candidateCount; candidateIndex++)
				{
					Point candidate = candidatePoints[candidateIndex];
					double nearestDistance = double.MaxValue;
					for (int centerIndex = 0; centerIndex < existingCenterCount; centerIndex++)
					{
						double distance = UtilGraphics.CalcDistance(candidate, existingCenters[centerIndex]);
						if (distance < nearestDistance - double.Epsilon)
						{
							nearestDistance = distance;
						}
					}
					if (nearestDistance > bestDistance + double.Epsilon || (Math.Abs(nearestDistance - bestDistance) < double.Epsilon && UtilGraphics.CalcComparison(_geCenter, candidate) < 0))
					{
						bestDistance = nearestDistance;
						_geCenter = candidate;
					}
				}
				return;
			}
			// Without centers, each candidate's radius is the first ring size whose ring holds a
			// cell outside the territory. For example, rings 1 and 2 fully inside and ring 3 not
			// gives radius 3. The largest radius wins, and the earlier candidate keeps a tie
			// because of the strict comparison.
			int bestRadius = 0;
			for (int candidateIndex = 0; candidateIndex < candidateCount; candidateIndex++)
			{
				Point candidate = candidatePoints[candidateIndex];
				GridElement candidateGridElement = _map.GES[candidate.X, candidate.Y];
				bool foundOutsidePoint = false;
				int radius = 0;
				while (!foundOutsidePoint)
				{
					radius++;
					FastArrayList_Point surroundingLineGrid = _map.GECalculator.GetSurroundingLineGrid(candidate, radius, tempPolarity: false, tempResultaat: false, clearTemp: true);
					int ringPointCount = surroundingLineGrid.Count;
					for (int ringIndex = 0; ringIndex < ringPointCount; ringIndex++)
					{
						Point ringPoint = surroundingLineGrid[ringIndex];
						if (!_coordinatenGridTerritory.Contains(ringPoint))
						{
							foundOutsidePoint = true;
							break;
						}
					}
				}
				if (radius > bestRadius)
				{
					bestRadius = radius;
					_geCenter = candidate;
				}
			}
		}
	}

	/// <summary>
	/// Also drops the cached plain type counts so PlainType_CountGES recomputes them on next read.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected internal override void Invalidate()
	{
		base.Invalidate();
		_plainType_CountGES = null;
	}
}

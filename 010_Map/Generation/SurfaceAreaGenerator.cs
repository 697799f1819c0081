/*
 * Grows surface patches such as villages, rocks or forest onto free cells of the map grid, either
 * as a blob spreading from a start cell or as the traced outline of a randomly rotated rectangle.
 * Both grow methods first pick a start cell in the given area with one of the Find helpers, and
 * every cell they take must pass CanPlace, which checks earlier surfaces, earlier rejections and
 * plain-type rules. Gathered cells build up in _selected; if at least _minimumSize were gathered
 * they all receive the surface, otherwise they go into RejectedElements and CanPlace refuses them
 * from then on. The scratch lists, sorters and _matrix are fields reset at the start of each grow
 * call, so calls on one instance must not overlap.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.Map.Plains;
using Belmebex.Map.Surfaces;
using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;

namespace Belmebex.Map.Generation;

internal class SurfaceAreaGenerator
{
	/// <summary>
	/// Its GE point is the moving target that orders blob candidates in GrowCluster; it keeps its
	/// value between calls, but NextTarget replaces it whenever nothing has been placed yet.
	/// </summary>
	private Sort_GES_Distance_ASC _targetSorter;
	/// <summary>
	/// Sorter used only by FindNearestToCentre, with GE set to a point computed from the placeable
	/// cells.
	/// </summary>
	private Sort_GES_Distance_ASC _distanceSorter;
	private Random _random;
	private Map _map;
	private GridElementHexagonCalculator _calculator;
	private GridElement[,] _grid;
	private int _maxX;
	private int _maxY;
	private int _minimumSize;
	/// <summary>
	/// Grid rows where one plain meets another, taken from each plain's GeYLow and GeYHigh.
	/// </summary>
	private FastArrayList_Int32 _plainBorderRows;
	private FastArrayList_IIndex _selected;
	private FastArrayList_IIndex _candidates;
	private FastArrayList_Point _neighbours;
	private FastArrayList_Point _outline;
	/// <summary>
	/// Four straight grid steps (up, right, down, left) used by the distance scans in
	/// FindFurthestFromSurfaces and FindMostSpacious.
	/// </summary>
	private static readonly Point[] Directions;
	private System.Drawing.Drawing2D.Matrix _matrix;
	/// <summary>
	/// Cells from patches that came out too small; CanPlace refuses them for later patches too.
	/// </summary>
	internal FastArrayList_IIndex RejectedElements;

	[MethodImpl(MethodImplOptions.NoInlining)]
	static SurfaceAreaGenerator()
	{
		var array = new Point[4];
		array[0] = new Point(0, -1);
		array[1] = new Point(1, 0);
		array[2] = new Point(0, 1);
		array[3] = new Point(-1, 0);
		Directions = array;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal SurfaceAreaGenerator(Random random, Map map, float minimumFraction)
	{
		_targetSorter = new Sort_GES_Distance_ASC();
		_distanceSorter = new Sort_GES_Distance_ASC();
		_neighbours = new FastArrayList_Point(6, -1, -1, false);
		_matrix = new System.Drawing.Drawing2D.Matrix();
		this._random = random;
		this._map = map;
		_calculator = this._map.GECalculator;
		_grid = this._map.GES;
		_maxX = this._map.GES.GetUpperBound(0);
		_maxY = this._map.GES.GetUpperBound(1);
		// Smallest patch that gets applied, as a share of all grid cells: a 100 by 80 grid with
		// minimumFraction 0.01 gives 80 cells.
		this._minimumSize = (int)((float)_grid.Length * minimumFraction);
		_selected = new FastArrayList_IIndex(10, this._map.GridGrootte.X * this._map.GridGrootte.Y - 1, false);
		_candidates = new FastArrayList_IIndex(10, this._map.GridGrootte.X * this._map.GridGrootte.Y - 1, false);
		_outline = new FastArrayList_Point(10, _maxX, _maxY, true);
		RejectedElements = new FastArrayList_IIndex(this._map.GridGrootte.X * this._map.GridGrootte.Y / 20, this._map.GridGrootte.X * this._map.GridGrootte.Y - 1, false);
		_plainBorderRows = new FastArrayList_Int32(6, _maxY, false);
		// int.MinValue marks a missing bound, and rows 0 and _maxY are grid edges rather than
		// borders between plains, so both are left out.
		for (int plainIndex = 0; plainIndex < this._map.Plains.Length; plainIndex++)
		{
			if (this._map.Plains[plainIndex].GeYLow != int.MinValue && this._map.Plains[plainIndex].GeYLow != 0)
			{
				_plainBorderRows.Add(this._map.Plains[plainIndex].GeYLow);
			}
			if (this._map.Plains[plainIndex].GeYHigh != int.MinValue && this._map.Plains[plainIndex].GeYHigh != _maxY)
			{
				_plainBorderRows.Add(this._map.Plains[plainIndex].GeYHigh);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal bool CanPlace(GridElement element, GenerateSurface surface)
	{
		if (element._surface != null)
		{
			return false;
		}
		if (RejectedElements.Contains(element))
		{
			return false;
		}
		PlainType plainType = _map.GetPlainType(element._coordinaatGrid.Y);
		if (surface.Surface == UtilConstants.Surface_Village)
		{
			// Villages go only on Moderate plains and rocks only on Desert plains; forest goes
			// anywhere except Desert, and every other surface goes anywhere.
			return plainType == PlainType.Moderate;
		}
		if (surface.Surface == UtilConstants.Surface_Rocks)
		{
			return plainType == PlainType.Desert;
		}
		if (surface.Surface == UtilConstants.Surface_Forest && plainType == PlainType.Desert)
		{
			return false;
		}
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void FillRotatedRectangleOutline(System.Drawing.Rectangle rectangle, int angle)
	{
		Point[] corners = UtilGraphics.GetCornersRectangle(rectangle);
		_matrix.Reset();
		_matrix.RotateAt(angle, new PointF(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2), System.Drawing.Drawing2D.MatrixOrder.Append);
		_matrix.TransformPoints(corners);
		_outline.Clear();
		// Each edge is traced from one corner to the next, and the last corner joins back to the
		// first to close the shape; only points inside the grid are kept, each once.
		for (int i = 0; i < corners.Length; i++)
		{
			Point[] line = null;
			line = ((i != corners.Length - 1) ? UtilGraphics.DrawLine(corners[i], corners[i + 1]) : UtilGraphics.DrawLine(corners[i], corners[0]));
			for (int j = 0; j < line.Length; j++)
			{
				Point point = line[j];
				if (point.X >= 0 && point.X <= _maxX && point.Y >= 0 && point.Y <= _maxY && !_outline.Contains(point))
				{
					_outline.Add(point);
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Point NextTarget(Point target, int placed, int total, ref int turns, int maxTurns)
	{
		Point point;
		if (placed == 0)
		{
			point = new Point(_random.Next(0, _maxX + 1), _random.Next(0, _maxY + 1));
			if (point.X < _maxX / 2)
			{
				point.X -= _maxX;
			}
			else
			{
				point.X += _maxX;
			}
			if (point.Y < _maxY / 2)
			{
				point.Y -= _maxY;
			}
			else
			{
				point.Y += _maxY;
			}
			return point;
		}
		if (maxTurns == 0)
		{
			return target;
		}
		// With maxTurns 2 and total 30, step is 10, so the target turns when placed reaches 10 and
		// again at 20; turns counts how many turns have been made.
		float step = (float)total / (float)(maxTurns + 1);
		if (placed == (int)Math.Round(step * ((float)turns + 1f)))
		{
			Point rotated = target;
			// The target is rotated about the grid centre: by 45 to 89 degrees at the first turn,
			// 180 to 224 at the second, and by any angle after that, converted to radians for
			// RotatePoint.
			rotated = Point.Subtract(rotated, new Size(_maxX / 2, _maxY / 2));
			if (turns == 0)
			{
				rotated = UtilGraphics.RotatePoint(rotated, _random.Next(45, 90) / 360f * Math.PI * 2.0);
			}
			else if (turns == 1)
			{
				rotated = UtilGraphics.RotatePoint(rotated, _random.Next(180, 225) / 360f * Math.PI * 2.0);
			}
			else
			{
				rotated = UtilGraphics.RotatePoint(rotated, _random.Next(0, 360) / 360f * Math.PI * 2.0);
			}
			rotated = Point.Add(rotated, new Size(_maxX / 2, _maxY / 2));
			turns++;
			return rotated;
		}
		return target;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ApplySurface(GenerateSurface surface)
	{
		int count = _selected.Count;
		for (int i = 0; i < count; i++)
		{
			((GridElement)_selected[i])._surface = Map.SurfacesAvailable[surface.Surface];
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ResetCandidates()
	{
		int count = _candidates.Count;
		for (int i = 0; i < count; i++)
		{
			((GridElement)_candidates[i])._sortVal = 0;
		}
		_candidates.Clear();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Point FindNearestToCentre(FastArrayList_IIndex area, GenerateSurface surface)
	{
		for (int pass = 1; pass <= 1; pass++)
		{
			int sumX = 0;
			int sumY = 0;
			int usable = 0;
			int count = area.Count;
			for (int j = 0; j < count; j++)
			{
				GridElement element = (GridElement)area[j];
				if (CanPlace(element, surface))
				{
					if (pass > 0 || _plainBorderRows.Contains(element._coordinaatGrid.Y))
					{
						usable++;
					}
					sumX += element._coordinaatGrid.X;
					sumY += element._coordinaatGrid.Y;
				}
			}
			if (usable != 0)
			{
				_distanceSorter.GE = new Point(sumX / count, sumY / count);
				area.Sort(_distanceSorter);
				for (int k = 0; k < count; k++)
				{
					GridElement candidate = (GridElement)area[k];
					if ((pass > 0 || _plainBorderRows.Contains(candidate._coordinaatGrid.Y)) && CanPlace(candidate, surface))
					{
						return candidate._coordinaatGrid;
					}
				}
			}
		}
		return UtilConstants.EmptyPoint;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Point FindFurthestFromSurfaces(FastArrayList_IIndex area, GenerateSurface surface)
	{
		for (int pass = 1; pass <= 1; pass++)
		{
			GridElement best = null;
			int bestDistance = int.MinValue;
			int count = area.Count;
			for (int j = 0; j < count; j++)
			{
				GridElement element = (GridElement)area[j];
				if (pass == 0 && !_plainBorderRows.Contains(element._coordinaatGrid.Y) || !CanPlace(element, surface))
				{
					continue;
				}
				int shortest = int.MaxValue;
				for (int k = 0; k < Directions.Length; k++)
				{
					int dx = Directions[k].X;
					int dy = Directions[k].Y;
					int startX = element._coordinaatGrid.X;
					int startY = element._coordinaatGrid.Y;
					int x = startX;
					int y = startY;
					int distance = 0;
					GridElement current;
					do
					{
						// The step that leaves the grid is still counted: from x = 2 going left, x
						// = -1 is reached at distance 3, so the walk scores 3.
						distance++;
						x = startX + dx * distance;
						y = startY + dy * distance;
						if (x < 0 || x > _maxX || y < 0 || y > _maxY)
						{
							break;
						}
						current = _grid[x, y];
					}
					while (current._surface == null);
					if (distance < shortest)
					{
						shortest = distance;
					}
				}
				if (shortest > bestDistance)
				{
					bestDistance = shortest;
					best = element;
				}
			}
			if ((pass == 0 && best == null) || best == null)
			{
				// No placeable cell was found, so the result comes from FindNearestToCentre, which
				// returns EmptyPoint as well when nothing fits.
				return FindNearestToCentre(area, surface);
			}
			return best._coordinaatGrid;
		}
		return UtilConstants.EmptyPoint;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Point FindMostSpacious(FastArrayList_IIndex area, GenerateSurface surface)
	{
		for (int pass = 1; pass <= 1; pass++)
		{
			GridElement best = null;
			int bestDistance = int.MinValue;
			int count = area.Count;
			for (int j = 0; j < count; j++)
			{
				GridElement element = (GridElement)area[j];
				if (pass == 0 && !_plainBorderRows.Contains(element._coordinaatGrid.Y) || !CanPlace(element, surface))
				{
					continue;
				}
				int total = 0;
				for (int k = 0; k < Directions.Length; k++)
				{
					int dx = Directions[k].X;
					int dy = Directions[k].Y;
					int startX = element._coordinaatGrid.X;
					int startY = element._coordinaatGrid.Y;
					int x = startX;
					int y = startY;
					int distance = 0;
					GridElement current;
					do
					{
						distance++;
						x = startX + dx * distance;
						y = startY + dy * distance;
						if (x < 0 || x > _maxX || y < 0 || y > _maxY)
						{
							break;
						}
						current = _grid[x, y];
					}
					while (current._surface == null);
					total += distance;
				}
				if (total > bestDistance)
				{
					bestDistance = total;
					best = element;
				}
			}
			if ((pass == 0 && best == null) || best == null)
			{
				return FindNearestToCentre(area, surface);
			}
			return best._coordinaatGrid;
		}
		return UtilConstants.EmptyPoint;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Point FindRandom(FastArrayList_IIndex area, GenerateSurface surface)
	{
		for (int pass = 1; pass <= 1; pass++)
		{
			int count = area.Count;
			int start = _random.Next(0, count);
			for (int offset = 0; offset < count; offset++)
			{
				int lowerIndex = start - offset;
				if (lowerIndex >= 0)
				{
					GridElement lower = (GridElement)area[lowerIndex];
					if ((pass > 0 || _plainBorderRows.Contains(lower._coordinaatGrid.Y)) && CanPlace(lower, surface))
					{
						return lower._coordinaatGrid;
					}
				}
				int upperIndex = start + offset;
				if (upperIndex < count)
				{
					GridElement upper = (GridElement)area[upperIndex];
					if ((pass > 0 || _plainBorderRows.Contains(upper._coordinaatGrid.Y)) && CanPlace(upper, surface))
					{
						return upper._coordinaatGrid;
					}
				}
			}
		}
		return UtilConstants.EmptyPoint;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal void GrowCluster(FastArrayList_IIndex area, GenerateSurface surface, int size)
	{
		_selected.Clear();
		ResetCandidates();
		Point start = UtilConstants.EmptyPoint;
		// Draws 0 to 3, so the furthest and most-spacious strategies each run a quarter of the
		// time and FindRandom half of the time.
		int strategy = _random.Next(0, 4);
		if (strategy == 0)
		{
			start = FindFurthestFromSurfaces(area, surface);
		}
		else if (strategy == 1)
		{
			start = FindMostSpacious(area, surface);
		}
		else
		{
			start = FindRandom(area, surface);
		}
		if (!(start == UtilConstants.EmptyPoint))
		{
			_candidates.Add(_grid[start.X, start.Y]);
			// Caps how many selected neighbours a candidate may have: PercStretched 0 gives 6,
			// which allows any count, while 0.2 gives 5 and 1 gives 1, so stretched surfaces avoid
			// filling in around themselves.
			int maxNeighbours = (int)Math.Round(5f * (1f - surface.PercStretched) + 1f);
			int turns = 0;
			while (_selected.Count < size && _candidates.Count > 0)
			{
				_targetSorter.GE = NextTarget(_targetSorter.GE, _selected.Count, size, ref turns, 2);
				_candidates.Sort(_targetSorter);
				// After sorting toward the target, PercStretched chooses where in the list to
				// pick: 0 takes the first candidate and 1 takes the last, so with 11 candidates
				// and 0.5 it takes index 5.
				int index = (int)Math.Round((float)(_candidates.Count - 1) * surface.PercStretched);
				GridElement element = (GridElement)_candidates[index];
				// Moves to later candidates while the pick has too many selected neighbours. If
				// the list runs out, the last candidate is still taken, and the loop below ends
				// the growth.
				while (element._sortVal > maxNeighbours && index < _candidates.Count - 1)
				{
					index++;
					element = (GridElement)_candidates[index];
				}
				_selected.Add(element);
				_candidates.RemoveAt(index);
				if (element._sortVal > maxNeighbours)
				{
					break;
				}
				_neighbours.Clear();
				// Every placeable, unselected neighbour of the new cell gains one selected
				// neighbour in _sortVal and joins _candidates if it is not already there.
				_calculator.FillWithSurroundingLineGrid(element._coordinaatGrid, 1, false, false, _neighbours);
				int count = _neighbours.Count;
				Point[] array = _neighbours.Array;
				for (int i = 0; i < count; i++)
				{
					Point neighbourPoint = array[i];
					GridElement neighbour = _grid[neighbourPoint.X, neighbourPoint.Y];
					if (!_selected.Contains(neighbour) && CanPlace(neighbour, surface))
					{
						neighbour._sortVal++;
						if (!_candidates.Contains(neighbour))
						{
							_candidates.Add(neighbour);
						}
					}
				}
			}
			// Too-small patches are not painted; recording their cells in RejectedElements keeps
			// later attempts from choosing them again.
			if (_selected.Count >= _minimumSize)
			{
				ApplySurface(surface);
			}
			else
			{
				RejectedElements.Add(_selected);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal void GrowAlongOutline(FastArrayList_IIndex area, GenerateSurface surface, int size)
	{
		_selected.Clear();
		ResetCandidates();
		// Makes the rectangle outline about size cells long: for size 60, width is 15 to 19, say
		// 16, and height is (60 - 32) / 2 = 14, giving a perimeter of 60.
		int width = _random.Next(size / 4, size / 3);
		int height = (size - width * 2) / 2;
		Point start = UtilConstants.EmptyPoint;
		if (_random.Next(0, 2) == 0)
		{
			start = FindFurthestFromSurfaces(area, surface);
		}
		else
		{
			start = FindMostSpacious(area, surface);
		}
		if (!(start == UtilConstants.EmptyPoint))
		{
			System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(start.X - width / 2, start.Y - height / 2, width, height);
			int angle = _random.Next(0, 360);
			FillRotatedRectangleOutline(rectangle, angle);
			int count = _outline.Count;
			// Walks the outline from a random point and wraps at the end, taking up to size points
			// (fewer if the outline is shorter) and keeping those that CanPlace allows.
			int index = _random.Next(0, count);
			int i = 0;
			while (i < size && i < count)
			{
				Point outlinePoint = _outline[index];
				GridElement outlineElement = _grid[outlinePoint.X, outlinePoint.Y];
				if (CanPlace(outlineElement, surface))
				{
					_selected.Add(outlineElement);
				}
				i++;
				index++;
				if (index == count)
				{
					index = 0;
				}
			}
			int selectedCount = _selected.Count;
			// Raises _sortVal on the placeable, unselected neighbours of the outline cells and
			// collects them in _candidates; the next grow call clears both through
			// ResetCandidates.
			for (int j = 0; j < selectedCount; j++)
			{
				GridElement selectedElement = (GridElement)_selected[j];
				_neighbours.Clear();
				_calculator.FillWithSurroundingLineGrid(selectedElement._coordinaatGrid, 1, false, false, _neighbours);
				int neighbourCount = _neighbours.Count;
				Point[] array = _neighbours.Array;
				for (int k = 0; k < neighbourCount; k++)
				{
					Point neighbourPoint = array[k];
					GridElement neighbour = _grid[neighbourPoint.X, neighbourPoint.Y];
					if (!_selected.Contains(neighbour) && CanPlace(neighbour, surface))
					{
						neighbour._sortVal++;
						if (!_candidates.Contains(neighbour))
						{
							_candidates.Add(neighbour);
						}
					}
				}
			}
			// The drawn value is discarded, but the draw still advances _random.
			_random.Next(0, 2);
			if (_selected.Count >= _minimumSize)
			{
				ApplySurface(surface);
			}
			else
			{
				RejectedElements.Add(_selected);
			}
		}
	}
}

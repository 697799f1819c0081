using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;

namespace Belmebex.Map;

[Serializable]
public class ClosedCurve : ClosedCurveBase
{
	private FastArrayList_Point _coordinatenGridTerritory;

	private FastArrayList_Point _coordinatenGridCoastWater;

	private FastArrayList_Point _coordinatenGridSeaFOW;

	private Map _map;

	private Point _geCenter;

	private Territory _territory;

	private Landscape _landscape;

	private int[] _plainType_CountGES;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ClosedCurve(int index, Map map)
		: base(index, map.MapObjectContainer)
	{
		_map = map;
		_coordinatenGridTerritory = new FastArrayList_Point(8, map.GridGrootte.X - 1, map.GridGrootte.Y - 1, true);
		_coordinatenGridCoastWater = new FastArrayList_Point(8, map.GridGrootte.X - 1, map.GridGrootte.Y - 1, true);
		_coordinatenGridSeaFOW = new FastArrayList_Point(8, map.GridGrootte.X - 1, map.GridGrootte.Y - 1, true);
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

	[MethodImpl(MethodImplOptions.NoInlining)]
	private Point CalculateAverageManualPoint()
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		foreach (OpenCurve openCurve in OpenCurves)
		{
			int num4 = openCurve.PointsManualLength();
			num3 += num4;
			for (int i = 0; i < num4; i++)
			{
				Point point = openCurve.PointsManual[i];
				num += point.X;
				num2 += point.Y;
			}
		}
		return new Point(num / num3, num2 / num3);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private int[] CalculatePlainTypeCounts()
	{
		int[] array = new int[Enum.GetValues(typeof(Plains.PlainType)).Length];
		FastArrayList_Point_ReadOnly coordinatenGridTerritory = CoordinatenGridTerritory;
		for (int i = coordinatenGridTerritory.Count; i > 0; i--)
		{
			Point point = coordinatenGridTerritory[i - 1];
			array[(int)_map.GetPlainType(point.Y)]++;
		}
		return array;
	}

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
		_coordinatenGridTerritory.Clear();
		if (_landscape == Landscape.Water)
		{
			return;
		}
		FastArrayList_Point coordinatenGrid = _map.GECalculator.GetCoordinatenGrid(UtilGraphics.RectangleFToRectangle(GraphicsPathLines.GetBounds()), clearTemp: true);
		int count = coordinatenGrid.Count;
		for (int num = 0; num < count; num++)
		{
			Point point = coordinatenGrid[num];
			GridElement gridElement = _map.GES[point.X, point.Y];
			if (gridElement._closedCurve == null && GraphicsPathLines.IsVisible(_map.GECalculator.GetMiddelpuntMap(point)))
			{
				_coordinatenGridTerritory.Add(point);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal void NoEmptySpaceFound_ProceedAnyway(ClosedCurve renamed_closed_curve, bool high)
	{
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
		FastArrayList_Point fastArrayList_Point = new FastArrayList_Point(neighbors.Count, _map.GridGrootte.X - 1, _map.GridGrootte.Y - 1, false);
		FastArrayList_Point fastArrayList_Point2 = _coordinatenGridTerritory.Clone();
		foreach (ClosedCurve value in neighbors.Values)
		{
			Point gECenter = value.GECenter;
			if (gECenter != UtilConstants.EmptyPoint)
			{
				fastArrayList_Point.Add(gECenter);
			}
		}
		for (int i = 0; i < fastArrayList_Point2.Count; i++)
		{
			Point point = fastArrayList_Point2[i];
			_ = _map.GES[point.X, point.Y];
			for (int j = 1; j <= UtilConstants.Max_DistanceGES_Above_TerrCenter; j++)
			{
				Point point2 = new Point(point.X, point.Y - j);
				if (point2.Y >= 0)
				{
					GridElement gridElement = _map.GES[point2.X, point2.Y];
					if ((gridElement.Location & GELocationType.TerrCenter) == GELocationType.TerrCenter && !fastArrayList_Point.Contains(point2))
					{
						fastArrayList_Point.Add(point2);
					}
				}
				point2 = new Point(point.X, point.Y + j);
				if (point2.Y < _map.GridGrootte.Y)
				{
					GridElement gridElement = _map.GES[point2.X, point2.Y];
					if ((gridElement.Location & GELocationType.TerrCenter) == GELocationType.TerrCenter && !fastArrayList_Point.Contains(point2))
					{
						fastArrayList_Point.Add(point2);
					}
				}
			}
		}
		int count = fastArrayList_Point.Count;
		for (int k = 1; k <= UtilConstants.Max_DistanceGES_Above_TerrCenter; k++)
		{
			int num = 0;
			while (num < fastArrayList_Point2.Count && fastArrayList_Point2.Count > 1)
			{
				Point point = fastArrayList_Point2[num];
				if (point.Y == -1 + k)
				{
					fastArrayList_Point2.RemoveAt(num);
				}
				else
				{
					num++;
				}
			}
		}
		if (renamed_closed_curve != null)
		{
			for (int l = 1; l <= UtilConstants.Max_DistanceGES_Above_TerrCenter; l++)
			{
				int num2 = 0;
				while (num2 < fastArrayList_Point2.Count && fastArrayList_Point2.Count > 1)
				{
					Point point = fastArrayList_Point2[num2];
					Point point2 = new Point(point.X, point.Y - l);
					if (point2.Y >= 0)
					{
						GridElement gridElement = _map.GES[point2.X, point2.Y];
						if (gridElement.Harbor != null)
						{
							fastArrayList_Point2.RemoveAt(num2);
						}
						else
						{
							num2++;
						}
					}
				}
			}
		}
		for (int m = 1; m <= UtilConstants.Max_DistanceGES_Above_TerrCenter; m++)
		{
			int num3 = 0;
			while (num3 < fastArrayList_Point2.Count && fastArrayList_Point2.Count > 1)
			{
				Point point = fastArrayList_Point2[num3];
				bool flag = false;
				for (int n = 0; n < count; n++)
				{
					Point point2 = fastArrayList_Point[n];
					if (point.X != point2.X)
					{
						continue;
					}
					if (point.Y == point2.Y - m || point.Y == point2.Y + m)
					{
						flag = true;
						break;
					}
				}
				if (flag)
				{
					fastArrayList_Point2.RemoveAt(num3);
				}
				else
				{
					num3++;
				}
			}
		}
		if (fastArrayList_Point2.Count > 1)
		{
			int num4 = 0;
			while (num4 < fastArrayList_Point2.Count && fastArrayList_Point2.Count > 1)
			{
				Point point = fastArrayList_Point2[num4];
				Point neighbor = _map.GECalculator.GetNeighbor(point, KijkRichtingType.Boven, false);
				if (neighbor != UtilConstants.EmptyPoint && _map.GES[neighbor.X, neighbor.Y]._landscape == Landscape.Water)
				{
					num4++;
					continue;
				}
				neighbor = _map.GECalculator.GetNeighbor(point, KijkRichtingType.Linksboven, false);
				if (neighbor != UtilConstants.EmptyPoint && _map.GES[neighbor.X, neighbor.Y]._landscape == Landscape.Territory)
				{
					num4++;
					continue;
				}
				neighbor = _map.GECalculator.GetNeighbor(point, KijkRichtingType.Rechtsboven, false);
				if (neighbor != UtilConstants.EmptyPoint && _map.GES[neighbor.X, neighbor.Y]._landscape == Landscape.Territory)
				{
					num4++;
				}
				else
				{
					fastArrayList_Point2.RemoveAt(num4);
				}
			}
		}
		int num5 = 0;
		int num6 = 0;
		int num7 = 0;
		for (int num8 = 0; num8 < fastArrayList_Point2.Count; num8++)
		{
			Point point = fastArrayList_Point2[num8];
			if (_map.GetPlainType(point.Y) == Plains.PlainType.Moderate)
			{
				num5++;
			}
			else if (_map.GetPlainType(point.Y) == Plains.PlainType.Desert)
			{
				num6++;
			}
			else if (_map.GetPlainType(point.Y) == Plains.PlainType.Polar)
			{
				num7++;
			}
		}
		bool flag2 = false;
		if (num6 > 0)
		{
			flag2 = ((!GetNeighbors_AreIsolated()) ? (num5 > 1 && num5 > num6 / 3) : (num5 > 1));
		}
		bool flag3 = num5 > 1 && num5 > num7 / 3;
		int num9 = 0;
		while (num9 < fastArrayList_Point2.Count && fastArrayList_Point2.Count > 1)
		{
			Point point = fastArrayList_Point2[num9];
			if (flag2 && _map.GetPlainType(point.Y) == Plains.PlainType.Desert)
			{
				fastArrayList_Point2.RemoveAt(num9);
			}
			else if (flag3 && _map.GetPlainType(point.Y) == Plains.PlainType.Polar)
			{
				fastArrayList_Point2.RemoveAt(num9);
			}
			else
			{
				num9++;
			}
		}
		int count2 = fastArrayList_Point2.Count;
		if (renamed_closed_curve != null)
		{
			double num10 = 0.0;
			if (high)
			{
				num10 = double.MaxValue;
			}
			Point[] array = renamed_closed_curve.CoordinatenGridTerritory.Array;
			int count3 = renamed_closed_curve.CoordinatenGridTerritory.Count;
			for (int num11 = 0; num11 < count2; num11++)
			{
				Point point3 = fastArrayList_Point2[num11];
				double num12 = double.MaxValue;
				for (int num13 = 0; num13 < count3; num13++)
				{
					double num14 = UtilGraphics.CalcDistance(point3, array[num13]);
					if (num14 < num12 - double.Epsilon)
					{
						num12 = num14;
					}
				}
				if (high)
				{
					if (num12 < num10 - double.Epsilon || (Math.Abs(num12 - num10) < double.Epsilon && UtilGraphics.CalcComparison(_geCenter, point3) < 0))
					{
						num10 = num12;
						_geCenter = point3;
					}
				}
				else if (num12 > num10 + double.Epsilon || (Math.Abs(num12 - num10) < double.Epsilon && UtilGraphics.CalcComparison(_geCenter, point3) < 0))
				{
					num10 = num12;
					_geCenter = point3;
				}
			}
		}
		else
		{
			if (count > 0)
			{
				double num15 = 0.0;
				for (int num16 = 0; num16 < count2; num16++)
				{
					Point point3 = fastArrayList_Point2[num16];
					double num17 = double.MaxValue;
					for (int num18 = 0; num18 < count; num18++)
					{
						double num19 = UtilGraphics.CalcDistance(point3, fastArrayList_Point[num18]);
						if (num19 < num17 - double.Epsilon)
						{
							num17 = num19;
						}
					}
					if (num17 > num15 + double.Epsilon || (Math.Abs(num17 - num15) < double.Epsilon && UtilGraphics.CalcComparison(_geCenter, point3) < 0))
					{
						num15 = num17;
						_geCenter = point3;
					}
				}
				return;
			}
			int num20 = 0;
			for (int num21 = 0; num21 < count2; num21++)
			{
				Point point3 = fastArrayList_Point2[num21];
				GridElement gridElement2 = _map.GES[point3.X, point3.Y];
				bool flag4 = false;
				int num22 = 0;
				while (!flag4)
				{
					num22++;
					FastArrayList_Point surroundingLineGrid = _map.GECalculator.GetSurroundingLineGrid(point3, num22, tempPolarity: false, tempResultaat: false, clearTemp: true);
					int count4 = surroundingLineGrid.Count;
					for (int num23 = 0; num23 < count4; num23++)
					{
						Point point4 = surroundingLineGrid[num23];
						if (!_coordinatenGridTerritory.Contains(point4))
						{
							flag4 = true;
							break;
						}
					}
				}
				if (num22 > num20)
				{
					num20 = num22;
					_geCenter = point3;
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected internal override void Invalidate()
	{
		base.Invalidate();
		_plainType_CountGES = null;
	}
}

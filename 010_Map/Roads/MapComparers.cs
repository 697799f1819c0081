using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Belmebex.GlobalUtil;
using Belmebex.Map.Roads;

namespace Belmebex.Map.Roads
{
	/// <summary>Orders path finding nodes by expected cost, the cheapest last (the fringe is taken from its end).</summary>
	public class Sort_Node_PathFinding : IComparer<IIndex>
	{
		/// <summary>
		/// b is compared to a, so a higher total cost sorts first and the cheapest node ends up
		/// last. Costs 10 and 7 put the 7 node after the 10 node.
		/// </summary>
		public int Compare(IIndex x, IIndex y)
		{
			Node_PathFinding a = (Node_PathFinding)x;
			Node_PathFinding b = (Node_PathFinding)y;
			double costA = a._distanceToSource + a._distanceToDest + a._extraPathCost;
			double costB = b._distanceToSource + b._distanceToDest + b._extraPathCost;
			int q = costB.CompareTo(costA);
			if (q != 0) { return q; }
			// Ties fall back to the GE index, also reversed, so the order never depends on the
			// input order.
			return b._ge.Index.CompareTo(a._ge.Index);
		}
	}
}

namespace Belmebex.Map
{
	/// <summary>Orders grid elements on their distance to the grid point GE, nearest first.</summary>
	public class Sort_GES_Distance_ASC : IComparer<IIndex>
	{
		public Point GE;

		public int Compare(IIndex x, IIndex y)
		{
			GridElement a = (GridElement)x;
			GridElement b = (GridElement)y;
			// Equal distances fall back to the index in ascending order.
			int q = UtilGraphics.CalcDistance(a._coordinaatGrid, GE).CompareTo(UtilGraphics.CalcDistance(b._coordinaatGrid, GE));
			if (q != 0) { return q; }
			return a.Index.CompareTo(b.Index);
		}
	}

	internal static class MapComparers
	{
		/// <summary>Orders open curves on their index.</summary>
		internal class OpenCurveBaseComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((MapObject)x).Index.CompareTo(((MapObject)y).Index);
			}
		}
	}

	internal static class MapSorters
	{
		/// <summary>Orders territories on the distance to their nearest closed curve neighbour, nearest first.</summary>
		internal class TerritoryDistanceNearestNeighborLine : IComparer<Territory>
		{
			private static double Nearest(Territory t)
			{
				// A territory without closed-curve neighbours gets double.MaxValue and sorts last.
				double q = double.MaxValue;
				foreach (Territory r in t.Neighbors_CCS)
				{
					double d = UtilGraphics.CalcDistance(t.GECenter, r.GECenter);
					if (d < q) { q = d; }
				}
				return q;
			}

			public int Compare(Territory x, Territory y)
			{
				// Nearest walks all neighbours again on every comparison.
				int q = Nearest(x).CompareTo(Nearest(y));
				if (q != 0) { return q; }
				return x.Index.CompareTo(y.Index);
			}
		}

		/// <summary>Orders territory pairs on the distance between their centers, the biggest distance first.</summary>
		internal class Sort_SourceDestCombi : IComparer<SourceDestCombi>
		{
			private Territory[] _territories;

			internal Sort_SourceDestCombi(Territory[] territories)
			{
				_territories = territories;
			}

			private double Distance(SourceDestCombi c)
			{
				return UtilGraphics.CalcDistance(_territories[c._source].GECenter, _territories[c._dest].GECenter);
			}

			public int Compare(SourceDestCombi x, SourceDestCombi y)
			{
				// y before x puts the biggest distance first. Ties fall back to source and then
				// dest, both descending.
				int q = Distance(y).CompareTo(Distance(x));
				if (q != 0) { return q; }
				q = y._source.CompareTo(x._source);
				if (q != 0) { return q; }
				return y._dest.CompareTo(x._dest);
			}
		}
	}

	internal static class ClosedCurveComparers
	{
		private static int Size(ClosedCurve c)
		{
			Rectangle r = c.Bounds;
			// Size is the bounds area: 20 x 30 gives 600.
			return r.Width * r.Height;
		}

		/// <summary>Orders closed curves on their size, the biggest first.</summary>
		internal class OrderBySize_Biggest_First : IComparer<ClosedCurve>
		{
			public int Compare(ClosedCurve x, ClosedCurve y)
			{
				int q = Size(y).CompareTo(Size(x));
				if (q != 0) { return q; }
				return x.Index.CompareTo(y.Index);
			}
		}

		/// <summary>Orders closed curves per territory, within a territory the biggest first.</summary>
		internal class ClosedCurveOrderByIndexTerrDependency_Biggest_Smallest : IComparer<ClosedCurve>
		{
			private Map _map;

			internal void SetMap(Map map)
			{
				_map = map;
			}

			public int Compare(ClosedCurve x, ClosedCurve y)
			{
				// Curves without a territory get int.MaxValue and sort after all others.
				int tx = x.Territory == null ? int.MaxValue : x.Territory.Index;
				int ty = y.Territory == null ? int.MaxValue : y.Territory.Index;
				int q = tx.CompareTo(ty);
				if (q != 0) { return q; }
				// Within a territory, biggest means the most CoordinatenGridTerritory entries, not
				// the bounds area.
				q = y.CoordinatenGridTerritory.Count.CompareTo(x.CoordinatenGridTerritory.Count);
				if (q != 0) { return q; }
				return x.Index.CompareTo(y.Index);
			}
		}
	}

	internal static class PointComparers
	{
		/// <summary>Orders points on their distance to a (randomly chosen, then constant) reference point.</summary>
		internal class ComparerOfPoint_Random_Constant : IComparer<Point>
		{
			internal Point ReferencePoint;

			public int Compare(Point x, Point y)
			{
				int q = UtilGraphics.CalcDistance(x, ReferencePoint).CompareTo(UtilGraphics.CalcDistance(y, ReferencePoint));
				if (q != 0) { return q; }
				// Equal distances fall back to X and then Y, so only identical points compare as
				// 0.
				q = x.X.CompareTo(y.X);
				if (q != 0) { return q; }
				return x.Y.CompareTo(y.Y);
			}
		}
	}

	/// <summary>Orders roads on their length, the longest last.</summary>
	internal class RolesListComparer : IComparer<Road>
	{
		public int Compare(Road x, Road y)
		{
			// Ascending GES count puts the shortest road first and the longest last.
			int q = x.GES.Count.CompareTo(y.GES.Count);
			if (q != 0) { return q; }
			return x.Index.CompareTo(y.Index);
		}
	}
}

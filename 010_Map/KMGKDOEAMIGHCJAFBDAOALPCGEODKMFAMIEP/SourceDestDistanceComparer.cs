/*
 * Orders SourceDestCombi entries by the distance between the GECenter points of their source and
 * destination closed curves, which are looked up through the map's MapObjectContainer. Distances
 * are memoized per ordered source/destination pair, so each one is computed at most once per
 * comparer.
 */
namespace KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP {
	using Belmebex.GlobalUtil;
	using Belmebex.Map;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	internal class SourceDestDistanceComparer : IComparer<SourceDestCombi> {
		private Map _map;
		/// <summary>
		/// False by default, which puts the nearest pair first; true puts the farthest pair first.
		/// </summary>
		internal bool Descending;
		private Dictionary<ClosedCurve, Dictionary<ClosedCurve, double>> _distances;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SourceDestDistanceComparer(Map map) {
			_distances = new Dictionary<ClosedCurve, Dictionary<ClosedCurve, double>>();
			_map = map;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double GetDistance(SourceDestCombi combi) {
			ClosedCurve source = _map.MapObjectContainer.GetClosedCurve(combi._source);
			ClosedCurve dest = _map.MapObjectContainer.GetClosedCurve(combi._dest);
			if (!_distances.ContainsKey(source)) {
				_distances.Add(source, new Dictionary<ClosedCurve, double>());
			}
			if (!_distances[source].ContainsKey(dest)) {
				// The reverse pair has its own entry and is computed separately.
				_distances[source].Add(dest, UtilGraphics.CalcDistance(source.GECenter, dest.GECenter));
			}
			return _distances[source][dest];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(SourceDestCombi x, SourceDestCombi y) {
			if (x == y) {
				return 0;
			}
			double distanceX = GetDistance(x);
			double distanceY = GetDistance(y);
			if (Descending) {
				if (distanceX > distanceY) {
					return -1;
				}
				if (distanceX < distanceY) {
					return 1;
				}
				// Equal distances tie at 0 in either direction.
				return 0;
			}
			if (distanceX > distanceY) {
				return 1;
			}
			if (distanceX < distanceY) {
				return -1;
			}
			return 0;
		}
	}
}

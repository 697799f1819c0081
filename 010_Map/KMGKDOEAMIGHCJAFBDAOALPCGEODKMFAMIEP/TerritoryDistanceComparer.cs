/*
 * Orders territories by the distance of their GECenter from a fixed origin point, nearest first.
 */
namespace KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP {
	using Belmebex.Map;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Runtime.CompilerServices;

	internal class TerritoryDistanceComparer : IComparer<Territory> {
		private Point _origin;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal TerritoryDistanceComparer(Point origin) {
			_origin = origin;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int IComparer<Territory>.Compare(Territory x, Territory y) {
			double distanceX = Belmebex.GlobalUtil.UtilGraphics.CalcDistance(x.GECenter, _origin);
			double distanceY = Belmebex.GlobalUtil.UtilGraphics.CalcDistance(y.GECenter, _origin);
			if (x == y) {
				return 0;
			}
			// double.Epsilon is the smallest positive double, so this margin matters only for
			// distances that differ by that tiny amount; equal distances return 0.
			if (distanceX < distanceY - double.Epsilon) {
				return -1;
			}
			if (distanceX > distanceY + double.Epsilon) {
				return 1;
			}
			return 0;
		}
	}
}

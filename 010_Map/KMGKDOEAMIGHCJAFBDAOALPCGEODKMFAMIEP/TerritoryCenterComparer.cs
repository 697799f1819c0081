/*
 * Sorts closed curves so that those with a Territory come before those without. Among those,
 * curves whose GECenter equals their territory's GECenter come first, and all other pairs compare
 * equal.
 */
namespace KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP {
	using Belmebex.Map;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	internal class TerritoryCenterComparer : IComparer<ClosedCurve> {
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal TerritoryCenterComparer() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int IComparer<ClosedCurve>.Compare(ClosedCurve x, ClosedCurve y) {
			if (x.Territory == null && y.Territory == null) {
				return 0;
			}
			if (x.Territory == null) {
				return 1;
			}
			if (y.Territory == null) {
				return -1;
			}
			// A curve counts as centered when its own GECenter equals its territory's.
			if (x.Territory.GECenter == x.GECenter && y.Territory.GECenter == y.GECenter) {
				return 0;
			}
			if (x.Territory.GECenter == x.GECenter) {
				return -1;
			}
			if (y.Territory.GECenter == y.GECenter) {
				return 1;
			}
			return 0;
		}
	}
}

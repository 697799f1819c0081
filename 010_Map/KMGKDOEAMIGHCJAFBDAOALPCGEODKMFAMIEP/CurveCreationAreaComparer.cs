/*
 * Orders ClosedCurveCreation objects by the area of their Bounds, smallest first, or largest first
 * when constructed with descending true.
 */
namespace KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP {
	using Belmebex.Map;
	using System.Collections;
	using System.Runtime.CompilerServices;

	internal class CurveCreationAreaComparer : IComparer {
		
		private bool _descending;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CurveCreationAreaComparer(bool descending) {
			_descending = descending;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(object x, object y) {
			if (x == y) {
				return 0;
			}
			ClosedCurveCreation first = (ClosedCurveCreation)x;
			ClosedCurveCreation second = (ClosedCurveCreation)y;
			if (_descending) {
				// For example, areas of 20 for x and 9 for y give 9 - 20 = -11, putting x first;
				// an argument that is not a ClosedCurveCreation throws InvalidCastException.
				return second.Bounds.Width * second.Bounds.Height - first.Bounds.Width * first.Bounds.Height;
			}
			return first.Bounds.Width * first.Bounds.Height - second.Bounds.Width * second.Bounds.Height;
		}
	}
}

namespace KKCECEKAFLBKJMHCONCDPDCGAOHEIIPBFEFG {
	using System.Drawing;
	using System.Runtime.CompilerServices;

	internal class CurvePoints {
		internal PointF[] Points;
		internal bool TouchesLeft;
		internal bool TouchesTop;
		internal bool TouchesRight;
		internal bool TouchesBottom;
		internal bool IsMarked;
		internal Point StartPoint;
		internal Point EndPoint;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal CurvePoints() {
			CIDGIJFDHDKCCOLMJKDNFABDKHHJBJJABPEP.IPEKOGGIGGCEIODLGMHFCIHDKEBABICMMJAA.LBOIDLAKFMBOBLCBNKKALCALPGAHIMAANHBD();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal bool TouchesAnyEdge() {
			return TouchesLeft || TouchesTop || TouchesRight || TouchesBottom;
		}
	}
}

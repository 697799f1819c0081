/*
 * Wraps two Single objects from this namespace, applies damping and reset to both, and exports
 * their point arrays together; Single1 and Single2 expose each one.
 */
using System;
using System.Drawing;

namespace Belmebex.GlobalUtil.Trapezoide
{
	public class Multiple
	{
		private Single[] _singles;
		
		public Single Single1
		{
			get
			{
				return _singles[0];
			}
		}
		public Single Single2
		{
			get
			{
				return _singles[1];
			}
		}

		public Multiple()
		{
			_singles = new Single[2];
			_singles[0] = new Single();
			_singles[1] = new Single();
		}

		public void ApplyDemping_Vertical(float demping)
		{
			// Both Singles receive the same demping value.
			for (int i = 0 ; i < _singles.Length ; i++)
			{
				_singles[i].ApplyDemping(demping);
			}
		}
		public void Reset()
		{
			for (int i = 0 ; i < _singles.Length ; i++)
			{
				_singles[i].Reset();
			}
		}
		public PointF[][] Export()
		{
			// A Single whose _LB is UtilConstants.EmptyPoint is left out: the result is null when
			// both are empty, a one-element array when one is, and otherwise both arrays in order.
			if (_singles[0]._LB == UtilConstants.EmptyPoint && _singles[1]._LB == UtilConstants.EmptyPoint)
			{
				return null;
			}
			if (_singles[0]._LB == UtilConstants.EmptyPoint)
			{
				PointF[][] result1 = new PointF[1][];
				result1[0] = _singles[1].Export();
				return result1;
			}
			if (_singles[1]._LB == UtilConstants.EmptyPoint)
			{
				PointF[][] result = new PointF[1][];
				result[0] = _singles[0].Export();
				return result;
			}

			PointF[][] results = new PointF[2][];
			results[0] = _singles[0].Export();
			results[1] = _singles[1].Export();
			return results;
		}
	}
}

/*
 * Evaluates a piecewise function built from Formula ranges. It returns fixed defaults below the
 * lowest _x1 and above the highest _x2. Within that range the first formula covering x wins. The
 * integer CalcY caches each result in _cacheY, one slot per whole x, while the float overload
 * recomputes every time.
 */
using System;

namespace Belmebex.GlobalUtil.YCalculator
{
	public class Calculator
	{
		private int _x1;
		private int _x2;
		private float _defaultYLowX;
		private float _defaultYHighX;
		private Formula[] _formulas;
		private float[] _cacheY;

		public int X1
		{
			get
			{
				return _x1;
			}
		}
		public int X2
		{
			get
			{
				return _x2;
			}
		}

		public Calculator(Formula[] formulas, float defaultYLowX, float defaultYHighX)
		{
			_formulas = formulas;
			_defaultYLowX = defaultYLowX;
			_defaultYHighX = defaultYHighX;

			_x1 = Int32.MaxValue;
			_x2 = Int32.MinValue;
			for (int i = 0; i < _formulas.Length; i++)
			{
				Formula bndry = _formulas[i];
				if (_x1 > bndry._x1)
				{
					_x1 = bndry._x1;
				}
				if (_x2 < bndry._x2)
				{
					_x2 = bndry._x2;
				}
			}
			// An empty formula array leaves _x1 at MaxValue and _x2 at MinValue, so it throws
			// here, as does a range of a single point.
			if (_x2 <= _x1)
			{
				throw new Exception("YCalculator constructor error");
			}

			_cacheY = new float[_x2 - _x1 + 1];
			for (int i = 0; i < _cacheY.Length; i++)
			{
				_cacheY[i] = Single.MinValue;
			}
		}

		public float CalcY(int x)
		{
			if (x < _x1)
			{
				return _defaultYLowX;
			}
			if (x > _x2)
			{
				return _defaultYHighX;
			}

			int iCalc = x - _x1;
			// Single.MinValue marks a slot not yet computed: with formulas covering 0..10 and
			// 5..20, CalcY(7) reads slot 7, which the 0..10 formula filled on the first call.
			if (_cacheY[iCalc] > Single.MinValue)
			{
				return _cacheY[iCalc];
			}
			
			for (int i = 0; i < _formulas.Length; i++)
			{
				Formula bndry = _formulas[i];
				if (x >= bndry._x1 && x <= bndry._x2)
				{
					_cacheY[iCalc] = bndry.CalcY(x);
					return _cacheY[iCalc];
				}
			}
			throw new Exception("YCalculator.CalcY  error");
		}
		public float CalcY(float x)
		{
			if (x < _x1)
			{
				return _defaultYLowX;
			}
			if (x > _x2)
			{
				return _defaultYHighX;
			}
			
			for (int i = 0; i < _formulas.Length; i++)
			{
				Formula bndry = _formulas[i];
				if (x >= bndry._x1 && x <= bndry._x2)
				{
					return bndry.CalcY(x);
				}
			}
			// Also reached for an x between integer bounds, such as 10.5 with formulas covering
			// 0..10 and 11..20.
			throw new Exception("YCalculator.CalcY  error");
		}
	}
}

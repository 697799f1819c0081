/*
 * Gives a map object a drawing bounds that is derived from one grid cell: the box reaches from the
 * top of the cell above down to the cell's middle point, and leftward from that middle point.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;
using Belmebex.Map.Plains;

namespace Belmebex.Map.Editor
{
	[Serializable()]
	public class CC_GeCenter : MapObject
	{
		private Map _map;
		private Point _pGe;

		public CC_GeCenter(int index, Map map, Point pGe)
			: base(index, map.MapObjectContainer)
		{
			_map = map;
			_pGe = pGe;
		}

		public Point PGE
		{
			get { return _pGe; }
		}

		protected override Rectangle CalculateBounds()
		{
			Point q = _map.GECalculator.GetMiddelpuntMap(_pGe);
			int r = q.Y;
			int s;
			int t;
			int u;
			Rectangle v = _map.GECalculator.GetBounds(_pGe);
			s = v.Top;
			// For row 0 there is no cell above, so the top of the cell itself is used.
			if (_pGe.Y > 0) {
				s = _map.GECalculator.GetBounds(new Point(_pGe.X, _pGe.Y - 1)).Top;
			}
			// Integer division: a top width of 21 and a side width of 5 give 10 + 5 = 15.
			t = _map.GECalculator.BreedteBovenkant / 2 + _map.GECalculator.BreedteZijkant;
			u = q.X - t;
			return new Rectangle(u, s, t, r - s);
		}
	}
}

/*
 * Places a map object on one grid cell, and its bounds are simply that cell's bounds as given by
 * the GECalculator.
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
	public class Harbor : MapObject
	{
		private Map _map;
		private Point _pGe;

		public Harbor(int index, Map map, Point pGe)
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
			return _map.GECalculator.GetBounds(_pGe);
		}
	}
}

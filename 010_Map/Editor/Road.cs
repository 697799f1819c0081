/*
 * A segment-type map object that adds no members to LijnstukBase; it passes an index, two end
 * points and the container to the base.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;

namespace Belmebex.Map.Editor
{
	[Serializable()]
	public class Road : LijnstukBase
	{
		internal Road(int q, Point r, Point s, MapObjectContainer t) : base(q, r, s, t)
		{
		}
	}
}

/*
 * Holds a pair of grid points, Neg built from the two negative extents and Pos from the two
 * positive ones, and scales both by a zoom factor.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Belmebex.Map;

[Serializable]
public struct Amplituden
{
	public Point Neg;

	public Point Pos;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Amplituden(int negx, int posx, int negy, int posy)
	{
		ModuleSupport.ModuleInitializer.Initialize();
		Neg = new Point(negx, negy);
		Pos = new Point(posx, posy);
	}

	/// <summary>
	/// Each coordinate is truncated toward zero after scaling; for example 5 * 1.5 = 7.5 becomes 7.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Modify(float zoomfactor)
	{
		Neg.X = (int)((float)Neg.X * zoomfactor);
		Neg.Y = (int)((float)Neg.Y * zoomfactor);
		Pos.X = (int)((float)Pos.X * zoomfactor);
		Pos.Y = (int)((float)Pos.Y * zoomfactor);
	}
}

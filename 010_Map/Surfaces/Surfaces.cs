using System;

namespace Belmebex.Map.Surfaces
{
	/// <summary>A surface a grid element can carry (forest, mountains, ...); loaded from surface/objects/config.</summary>
	[Serializable()]
	public class Surface
	{
		public int Index;
		public string Name = "";
		/// <summary>
		/// Multiplier on armies lost on this surface; 1 leaves the loss unchanged.
		/// </summary>
		public float Factor_ArmiesLost = 1f;
		public int CurvesRoads;
	}

	/// <summary>How often and how one surface is spread over a continent during map generation.</summary>
	[Serializable()]
	public class GenerateSurface
	{
		public int Surface;
		public float PercStretched;
		public float PercCondensation;
		public float PercGESTerrs_Min;
		public float PercGESTerrs_Max;
	}

	/// <summary>The surfaces generated on a continent; loaded from surface/generation/config.</summary>
	[Serializable()]
	public class ContinentGenerateSurfaces
	{
		/// <summary>
		/// Starts empty rather than null, so a continent without generated surfaces can still be
		/// iterated.
		/// </summary>
		public GenerateSurface[] GenerateSurfaces = new GenerateSurface[0];
	}
}

/*
 * Lazily creates and caches one Adjustment_Source_Dynamic for each pair of main group and sub
 * group, so repeated GetSource calls for the same pair return the same instance. Each new source
 * gets its own Random. It is seeded from the map's NewMapSettings seed, or from the hash of the
 * map's UniqueID when those settings are null, plus both enum indexes. The drawn starting value is
 * scaled by the map's GECalculator.Hoogte through _heightScale.
 */
namespace KKCECEKAFLBKJMHCONCDPDCGAOHEIIPBFEFG {
	using Belmebex.Map;
	using Belmebex.Map.MapStructures.OCS;
	using System;
	using System.Runtime.CompilerServices;
		
	internal class DynamicSourceCache {
		private Map _map;
		/// <summary>
		/// Indexed by the integer values of the two enums and sized by their value counts, so each
		/// value is expected to lie below its count; a slot stays null until first requested.
		/// </summary>
		private Adjustment_Source_Dynamic[,] _sources;
		private float _heightScale;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DynamicSourceCache(Map map) {
			_map = map;
			_sources = new Adjustment_Source_Dynamic[Enum.GetValues(typeof(Adjustment_Source_Dynamic.MainGroupType)).Length, Enum.GetValues(typeof(Adjustment_Source_Dynamic.SubGroupType)).Length];
			// The ranges below are written for a Hoogte of 32; for example, a Hoogte of 64 gives a
			// scale of 2.
			_heightScale = _map.GECalculator.Hoogte / 32f;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Adjustment_Source_Dynamic GetSource(Adjustment_Source_Dynamic.MainGroupType mainGroup, Adjustment_Source_Dynamic.SubGroupType subGroup) {
			if (_sources[(int)mainGroup, (int)subGroup] == null) {
				Random random = null;
				if (_map.NewMapSettings == null) {
					random = new Random(_map.UniqueID.GetHashCode() + (int)mainGroup + (int)subGroup);
				} else {
					random = new Random(_map.NewMapSettings.SeedOutput + (int)mainGroup + (int)subGroup);
				}
				int lowerBound, upperBound, value, roadLowerBound, roadUpperBound, roadValue;
				if ((int)mainGroup == 0) {
					// With scale 2 the bounds are 10 and 20, and Random.Next excludes the upper
					// bound, so the value falls in 10..19; equal bounds return the lower bound.
					lowerBound = (int)Math.Round(5f * _heightScale);
					upperBound = (int)Math.Round(10f * _heightScale);
					// Stays int.MinValue for any sub group other than the five listed.
					value = int.MinValue;
					Adjustment_Source_Dynamic.SubGroupType subType = subGroup;
					switch (subType) {
						case Adjustment_Source_Dynamic.SubGroupType.VeryQuiet:
						case Adjustment_Source_Dynamic.SubGroupType.Quiet:
						case Adjustment_Source_Dynamic.SubGroupType.Normal:
						case Adjustment_Source_Dynamic.SubGroupType.Busy:
						case Adjustment_Source_Dynamic.SubGroupType.VeryBusy:
							value = random.Next(lowerBound, upperBound);
							break;
						default:
							break;
					}
					_sources[(int)mainGroup, (int)subGroup] = new Adjustment_Source_Dynamic(random, Adjustment_Source_Dynamic.MainGroupType.OpenCurves, subGroup, value);
				} else if (mainGroup == Adjustment_Source_Dynamic.MainGroupType.Roads) {
					// Roads use a narrower range: with scale 2 the bounds are 6 and 12, giving a
					// value in 6..11.
					roadLowerBound = (int)Math.Round(3f * _heightScale);
					roadUpperBound = (int)Math.Round(6f * _heightScale);
					roadValue = int.MinValue;
					Adjustment_Source_Dynamic.SubGroupType roadSubType = subGroup;
					switch (roadSubType) {
						case Adjustment_Source_Dynamic.SubGroupType.VeryQuiet:
						case Adjustment_Source_Dynamic.SubGroupType.Quiet:
						case Adjustment_Source_Dynamic.SubGroupType.Normal:
						case Adjustment_Source_Dynamic.SubGroupType.Busy:
						case Adjustment_Source_Dynamic.SubGroupType.VeryBusy:
							roadValue = random.Next(roadLowerBound, roadUpperBound);
							break;
						default:
							break;
					}
					_sources[(int)mainGroup, (int)subGroup] = new Adjustment_Source_Dynamic(random, Adjustment_Source_Dynamic.MainGroupType.Roads, subGroup, roadValue);
				}
			}
			// For a main group other than the zero group and Roads nothing is stored, so this
			// returns null.
			return _sources[(int)mainGroup, (int)subGroup];
		}
	}
}

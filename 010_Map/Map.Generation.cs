namespace Belmebex.Map
{
	public partial class Map
	{
		// The map steps of the random map generator (MapGenerator.Generate), under the names it calls them by.

		// forget what was worked out of the map objects: the map is finalized anew
		internal void INFJILMIIEHLJBLIEMOFJMBGELFNHGLPALLJ() { ClearSouvenirs(); }

		// the new territories get their grid elements, centres, water and land masses and coasts
		internal void LNKKKJAAJCMOJLCBKKHHDAKCNFJABMCNGBFM() { FinalizeMap(false); }

		// the territories of each land mass are joined by roads, and no territory stays without one
		internal void GEPLHNKAGDKKLPNCPHPFMLAFDBMJOHIGNEFD() { CreateTempRoads_PerLandmassa(); }
		/// <summary>
		/// Forwards to IsolateTerritories_WithoutRoad under the name the generator calls it by. It
		/// takes nothing and returns nothing, so it runs on the map's current state.
		/// </summary>
		internal void PGCDNFENCFCMJMFCIBHJCOILHMOMJACJGCJD() { IsolateTerritories_WithoutRoad(); }
		/// <summary>
		/// Forwards to IsolateTerritories_WithTempRoadOnly under the generator's name, in the same
		/// way as the step above.
		/// </summary>
		internal void BPJIOOFOOMFOHGEENEGBFGJDKPPCFDIDPAMJ() { IsolateTerritories_WithTempRoadOnly(); }

		// the road network of each land mass is thinned and rerouted (PercRoads)
		internal void OOMGOABMJFCJGCECOBGPNEHOEONDLJAPLEJA() { Calc_Naar(); }
	}
}

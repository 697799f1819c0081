using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;
using Belmebex.Map;

namespace KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP
{
	// The working types of the random map generator (NPCPHCBNBDLLLCGPPEAIOIIKEJKGCKLBPFDB). They are named as the
	// generator pieces call them; the readable names some pieces use stand beside the obfuscated ones.


	/// <summary>
	/// A group of land masses that becomes one or more continents (TerritoryGroup).
	/// </summary>
	internal class IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF
	{
		/// <summary>
		/// The land masses of the group, filled by callers through the getter below.
		/// </summary>
		private GesMassaCollection _masses;
		private List<BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH> _regions;
		private int _countTerritories;
		private int _countContinents;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF()
		{
			_masses = new GesMassaCollection();
			_regions = new List<BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal GesMassaCollection GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI() { return _masses; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal List<BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH> JCPBNOGDNAAKOLHKCEDKEEAHMEELCJEHGFNO() { return _regions; }

		/// <summary>
		/// Returns the same list as the getter above, not a copy.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal List<BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH> GetSubGroups() { return _regions; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM() { return _countTerritories; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK(int countTerritories) { _countTerritories = countTerritories; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int MEEBAAIBHDAOGFDBDFDJODLNFPLPMAKKLMMO() { return _countContinents; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void CBGAGJJKFDADOIGHLOOMMJOALPOCOGCMCADI(int countContinents) { _countContinents = countContinents; }
	}

	/// <summary>
	/// The shortest water crossing found between two land masses.
	/// </summary>
	internal class NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK
	{
		private GridElement _source;
		private GridElement _target;
		/// <summary>
		/// Length of the crossing between the source and target elements.
		/// </summary>
		private int _distance;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK(GridElement source, GridElement target, int distance)
		{
			_source = source;
			_target = target;
			_distance = distance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal GridElement MLJEPCHLFLACDMJMAFELFAEFLCEJBNCGGDPE() { return _source; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal GridElement LCLBDLDPOOFEDFDJJBDAPGGAEMNLFKJMDAKB() { return _target; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int IKGMLHKFIHNHJMIJMJDFDGMICMIFCDFBLCKK() { return _distance; }
	}


	/// <summary>
	/// A continent while it is built from territories (ContinentInfo).
	/// </summary>
	internal class FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK
	{
		// the free neighbouring territories
		internal List<Territory> AKKBFJCHHINBNCGJAFJPHPGJHCDLCKDKMCNJ = new List<Territory>();
		// the territories of the continent
		internal List<Territory> GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ = new List<Territory>();
		// the territories on the continent's border
		internal List<Territory> AICHCNAFBOKKIJJIFGLKCCMAAABIELIPIEPH = new List<Territory>();
		// smallest, largest and wanted count of territories
		internal int EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA;
		internal int IKJFPDBBPJJMNOPJEECKLOGGMKHODFBDCEPB;
		internal int CGCBDALDOHDINHIEMFCKKCKKNDEHDHJOMKNB;

		private Continent _continent;
		/// <summary>
		/// Zero until it is set.
		/// </summary>
		private int _connectionCount;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void PEJGIENCKFKNHODOIDPNKBPEHCLABAOLKOAF(Continent continent) { _continent = continent; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Continent GetContinent() { return _continent; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int GetConnectionCount() { return _connectionCount; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetConnectionCount(int connectionCount) { _connectionCount = connectionCount; }
	}

	// helpers the generator holds (_mapHelper, _primaryHelper, _secondaryHelper); nothing of them is called
	internal class EBLFMAFHENMKLCHNCBIOCMCNIFAJMAKCFANE
	{
		private Map _map;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal EBLFMAFHENMKLCHNCBIOCMCNIFAJMAKCFANE(Map map) { _map = map; }
	}

	internal class LKGPEFNODHAGHPEHKCPGPCANNKPPAJMFJKDB
	{
	}

	internal class LKFJCDCJGKAKAAGIJADBGPGEEFDBNPFDLEII
	{
	}

	/// <summary>
	/// Orders territories for placing harbours: fewest neighbours first.
	/// </summary>
	internal class OAFAAABFFLPLLIPMLFLLBPLGKDAGDLKNONMH : IComparer<Territory>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(Territory first, Territory second)
		{
			if (first == second)
			{
				return 0;
			}
			// Ties on neighbour count fall back to Index, so two distinct territories never
			// compare equal and the order is repeatable.
			int result = first.Neighbors.Count - second.Neighbors.Count;
			return result != 0 ? result : first.Index - second.Index;
		}
	}
}

namespace Belmebex.Map.MapCreation
{
	using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;

	internal partial class MapGenerator
	{
		/// <summary>
		/// A land mass (GEMassa): the territory grid elements that touch each other.
		/// </summary>
		internal partial class GEMassa
		{
			internal FastArrayList_IIndex JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM;
			private int _weight;
			private IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF _continentGroup;
			private BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH _region;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal GEMassa(int maxIndex)
			{
				// Starts with room for 10 elements. The list holds element indices up to maxIndex.
				JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM = new FastArrayList_IIndex(10, maxIndex);
			}

			// elements
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal FastArrayList_IIndex EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ() { return JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM; }

			// add an element
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void IONDIDBIAEPBJCOJHDOHBBFCMGIGJHMHGNHF(GridElement element)
			{
				JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM.Add(element);
				// The weight is kept in step only here. Elements added straight to the list from
				// the getter are not counted in the weight.
				_weight += element._plainType_WeightFactor;
			}

			// count of elements
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal int FDDECOKFNLIALNPBCBFCBPFJGLBHEGKLCHHF() { return JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM.Count; }

			// weight of the elements (plain weight factors)
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal int FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() { return _weight; }

			// continent group
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF AFMBMCGLAOKFFNOOIANHIAEGIBLBFLMKJLOC() { return _continentGroup; }

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void HDFBHIMJDAOGMAHGAFEBHJLHNEGEPPNGMNPD(IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF continentGroup) { _continentGroup = continentGroup; }

			// region
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH BHJJNEFOIBOPDDHPGOEHLGODIBLIFLJOKDCA() { return _region; }

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void GJDHHOOKIMNJJJKJOILHOFHMBIMODNJCPFDB(BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH region) { _region = region; }
		}

		/// <summary>
		/// A territory while it is grown over the grid (TerritoryCreation / TerritoryInfo).
		/// </summary>
		internal partial class TerritoryCreation
		{
			// the free grid elements around the territory
			internal FastArrayList_IIndex OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN;
			// the smallest weight a territory may have
			internal int NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH;
			// the weight the territory is grown to
			internal int IJPLKCFCJKAADJEAJPHKEFFGGMMPHFLBFPOI;

			private FastArrayList_IIndex _elements;
			private int _weight;
			/// <summary>
			/// Null until it is set.
			/// </summary>
			private Territory _territory;
			private BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH _region;
			private bool _touchesSideEdge;
			private bool _touchesPolarEdge;

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal TerritoryCreation(Map map)
			{
				// This is the last grid index: on a 40 x 30 grid it is 1199.
				int maxIndex = map.GridGrootte.X * map.GridGrootte.Y - 1;
				OANMOFGJLIJFNCFLBNBGNIDGOELHLHFEBELN = new FastArrayList_IIndex(10, maxIndex);
				// The free-neighbour list and the element list share the same index bound.
				_elements = new FastArrayList_IIndex(10, maxIndex);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal FastArrayList_IIndex EDGONHDFJNGDOCEFPHKKNKOHJHBOHCPLCLJJ() { return _elements; }

			// add an element
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void JAIDCLEIONNPAGANCFICHOMENBEFCAJOEAIP(GridElement element)
			{
				_elements.Add(element);
				// As in GEMassa, only this method adds to the weight. Direct adds to the list from
				// the getter skip it.
				_weight += element._plainType_WeightFactor;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal int FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() { return _weight; }

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void OEMIHLDAFCDADHEOLBIKHMJBJDEKHGKEGMIF(Territory territory) { _territory = territory; }

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Territory HFKKFNBMJCECCCBFKPKFKLMLMEGGFHGFPAHD() { return _territory; }

			/// <summary>
			/// Returns the same field as the getter above.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Territory GetTerritory() { return _territory; }

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void GJDHHOOKIMNJJJKJOILHOFHMBIMODNJCPFDB(BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH region) { _region = region; }

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void HKEBNPOCICKLFJIKDHPHALEMDBBIEOJHMGAJ(bool touchesSideEdge) { _touchesSideEdge = touchesSideEdge; }

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool TouchesSideEdge() { return _touchesSideEdge; }

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void LOONJMFAALOBLPJPFLEMDAPKABIFDAAKEICJ(bool touchesPolarEdge) { _touchesPolarEdge = touchesPolarEdge; }

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal bool TouchesPolarEdge() { return _touchesPolarEdge; }
		}
	}
}

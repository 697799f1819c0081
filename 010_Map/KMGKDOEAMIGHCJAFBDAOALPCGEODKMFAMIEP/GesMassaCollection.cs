/*
 * Grows a connected group of GEMassa objects joined by links and keeps running totals of two
 * per-mass values. The group is seeded with one mass. It then grows either through a link with
 * exactly one end already inside, which brings in the other end, or by merging a whole other
 * collection through a joining link. Every added mass updates both sums, and the getters return
 * the live lists and totals.
 */
namespace KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP {
	using System;
	using System.Collections.Generic;
	using GEMassa = Belmebex.Map.MapCreation.MapGenerator.GEMassa;
	using System.Runtime.CompilerServices;
		
	internal class GesMassaCollection {
		private List<GEMassa> _masses;
		private List<NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK> _links;
		private int _firstSum;
		private int _secondSum;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal GesMassaCollection() {
			_masses = new List<GEMassa>();
			_links = new List<NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK>();
			_firstSum = 0;
			_secondSum = 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal List<GEMassa> GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI() {
			return _masses;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal List<NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK> GetLinks() {
			return _links;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int GetFirstSum() {
			return _firstSum;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG() {
			return _secondSum;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void IONDIDBIAEPBJCOJHDOHBBFCMGIGJHMHGNHF(GEMassa mass) {
			// Only an empty collection can be seeded; a second seed throws.
			if (_masses.Count > 0) {
				throw new Exception("GESMassaCollection.Add error");
			}
			_masses.Add(mass);
			_firstSum += mass.FDDECOKFNLIALNPBCBFCBPFJGLBHEGKLCHHF();
			_secondSum += mass.FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void IONDIDBIAEPBJCOJHDOHBBFCMGIGJHMHGNHF(NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK link) {
			// Counts how many ends of the link are already members and remembers the end that is
			// not.
			byte count = 0;
			GEMassa other = null;
			if (_masses.Contains(link.MLJEPCHLFLACDMJMAFELFAEFLCEJBNCGGDPE()._gesMassa)) {
				count++;
				other = link.LCLBDLDPOOFEDFDJJBDAPGGAEMNLFKJMDAKB()._gesMassa;
			}
			if (_masses.Contains(link.LCLBDLDPOOFEDFDJJBDAPGGAEMNLFKJMDAKB()._gesMassa)) {
				count++;
				other = link.MLJEPCHLFLACDMJMAFELFAEFLCEJBNCGGDPE()._gesMassa;
			}
			byte matches = count;
			switch (matches) {
				default:
					return;
				// Zero means the link does not touch the group, and two means both ends are
				// already inside; both cases are rejected.
				case 0:
				case 2:
					throw new Exception("GESMassaCollection.Add error");
				// With exactly one end inside, the link is kept and the outside end is added along
				// with its values.
				case 1:
					_links.Add(link);
					_masses.Add(other);
					_firstSum += other.FDDECOKFNLIALNPBCBFCBPFJGLBHEGKLCHHF();
					_secondSum += other.FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG();
					return;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void IONDIDBIAEPBJCOJHDOHBBFCMGIGJHMHGNHF(GesMassaCollection collection, NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK link) {
			List<GEMassa> masses = collection.GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI();
			List<NJKBLHIADPFILOBPIFDEFCKHJONCPJCOJHFK> links = collection.GetLinks();
			// A mass that is already present throws, but masses added earlier in this loop stay
			// added and summed.
			for (int i = 0; i < masses.Count; i++) {
				GEMassa mass = masses[i];
				if (_masses.Contains(mass)) {
					throw new Exception("GESMassaCollection.Add error");
				}
				_masses.Add(mass);
				_firstSum += mass.FDDECOKFNLIALNPBCBFCBPFJGLBHEGKLCHHF();
				_secondSum += mass.FPNCIKNJJEGCEFMCCGHJJHNKDEGLNANOGFMG();
			}
			// The other collection's links come first, then the joining link, whose ends are not
			// checked here.
			_links.AddRange(links);
			_links.Add(link);
		}
	}
}

/*
 * Holds the state of one group under construction: a GesMassaCollection created empty and a list
 * of TerritoryCreation items. It also holds a reference object and a number, which stay null and 0
 * until their setters are called. The getters hand back the live collection and list, so callers
 * change them in place rather than through this class.
 */
namespace KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP {
	using System.Collections.Generic;
	using TerritoryCreation = Belmebex.Map.MapCreation.MapGenerator.TerritoryCreation;
	using System.Runtime.CompilerServices;

	internal class BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH {
		private GesMassaCollection _collection;
		private IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF _reference;
		/// <summary>
		/// Stays 0 until HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK sets it.
		/// </summary>
		private int _number;
		private List<TerritoryCreation> _items;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH() {
			// Both containers exist from construction, so their getters never return null.
			_collection = new GesMassaCollection();
			_items = new List<TerritoryCreation>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal GesMassaCollection GEPBEHJFAKBILKCDLJLKCJCGFNDLBBPDFAJI() {
			return _collection;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF AFMBMCGLAOKFFNOOIANHIAEGIBLBFLMKJLOC() {
			return _reference;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void HDFBHIMJDAOGMAHGAFEBHJLHNEGEPPNGMNPD(IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF reference) {
			_reference = reference;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int LMAHOCCFPBANDOBNOMLHKNKPHDGOKANICBEM() {
			return _number;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void HOEMOLDDHBKPGFAFCDGLKHFPEKKCJNENLNLK(int number) {
			_number = number;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal List<TerritoryCreation> HIPHOIFGIKLKIPONPLKPBFJJKFOLGMJMMNBO() {
			return _items;
		}
	}
}

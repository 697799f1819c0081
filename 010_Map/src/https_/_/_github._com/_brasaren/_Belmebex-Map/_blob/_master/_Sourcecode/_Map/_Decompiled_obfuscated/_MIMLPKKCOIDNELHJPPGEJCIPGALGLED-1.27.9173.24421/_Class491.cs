namespace KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP {
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	internal class GesMassaGroup {
		private GesMassaCollection _collection;
		private IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF _reference;
		private int _number;
		private List<GIPPPFFJGOABGDIOBPGJKNCBNJLHGJMEINDB> _items;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal GesMassaGroup() {
			CIDGIJFDHDKCCOLMJKDNFABDKHHJBJJABPEP.IPEKOGGIGGCEIODLGMHFCIHDKEBABICMMJAA.LBOIDLAKFMBOBLCBNKKALCALPGAHIMAANHBD();
			_collection = new GesMassaCollection();
			_items = new List<GIPPPFFJGOABGDIOBPGJKNCBNJLHGJMEINDB>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal GesMassaCollection GetCollection() {
			return _collection;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF GetReference() {
			return _reference;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetReference(IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF reference) {
			_reference = reference;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int GetNumber() {
			return _number;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetNumber(int number) {
			_number = number;
		}

		[SpecialName]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal List<GIPPPFFJGOABGDIOBPGJKNCBNJLHGJMEINDB> GetItems() {
			return _items;
		}
	}
}

/*
 * A poolable list of CardCollectionResource objects. CreateOrGetFromCache reuses a pooled list
 * when one is available and otherwise creates one with room for 4 entries, and both cache hooks
 * defer to the base list.
 */
using Belmebex.GlobalUtil;
using System.Runtime.CompilerServices;

namespace Belmebex.Game
{
	public class CardCollectionResourceList : FastArrayList_Cacheable<CardCollectionResource>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CardCollectionResourceList(int capacity) : base(capacity)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static new CardCollectionResourceList CreateOrGetFromCache()
		{
			// Unlike the as-cast in CardCollectionResource, this direct cast throws
			// InvalidCastException if the pool yields a list of another type.
			CardCollectionResourceList cardCollectionResourceList = (CardCollectionResourceList)(object)FastArrayList_Cacheable<CardCollectionResource>.GetFromCache();
			if (cardCollectionResourceList == null)
			{
				cardCollectionResourceList = new CardCollectionResourceList(4);
			}
			return cardCollectionResourceList;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnGetFromCache()
		{
			base.OnGetFromCache();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnReturnToCache()
		{
			base.OnReturnToCache();
		}
	}
}

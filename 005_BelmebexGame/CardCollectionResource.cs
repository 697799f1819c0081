/*
 * Holds a fixed set of card types together with a resource amount and a resource type. Each
 * instance is filled once, either by the constructor or by CreateOrGetFromCache reusing a pooled
 * object; the fill adds and sorts the cards, sets the count and type, recomputes the hash code and
 * clears the cached description. Every public mutator inherited from CardCollection throws, so the
 * card set only changes through that fill. IsMatchingCardCollection and
 * GetResourceCommonComplement compare this set against another collection. In both, card types at
 * indices 3 and 4 are held back to cover shortages in the other types.
 */
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.Resources;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Belmebex.Game
{
	[Serializable]
	public class CardCollectionResource : CardCollection, IDeserializationCallback
	{
		private int _resourceCount;

		private ResourceType _resourceType;

		/// <summary>
		/// Lazily built text for Description; string.Empty means it has not been built yet or must
		/// be rebuilt.
		/// </summary>
		private string _description;

		public int ResourceCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._resourceCount;
			}
		}

		/// <summary>
		/// Changing the count alters the packed hash code and the description text, so both are
		/// refreshed here; the description is rebuilt on its next read.
		/// </summary>
		internal int ResourceCount_Internal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._resourceCount = value;
				_hashCode = CalcHashCode();
				this._description = string.Empty;
			}
		}

		/// <summary>
		/// Returns the first card in the order produced by the sort during filling, so a collection
		/// with no cards has no valid first element.
		/// </summary>
		public CardType EersteCard
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._cards[0];
			}
		}

		public ResourceType ResourceType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._resourceType;
			}
		}

		/// <summary>
		/// Built once from the localized resource strings and then reused until the count changes
		/// or the object is deserialized or refilled.
		/// </summary>
		public string Description
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// A resource type outside the four handled cases leaves the text empty, so this
				// branch runs again on every read and the property returns string.Empty.
				if (this._description == string.Empty)
				{
					UtilResource instance = UtilResource.GetInstance();
					ResourceType resourceType = this._resourceType;
					switch (resourceType)
					{
					case ResourceType.ArmiesToAdd:
						this._description = instance.GetResourceString("kcarmies", new string[]
						{
							this._cards.Count.ToString(),
							this._resourceCount.ToString()
						});
						break;
					case ResourceType.ArmiesToMove:
						this._description = instance.GetResourceString("kcmovements", new string[]
						{
							this._cards.Count.ToString(),
							this._resourceCount.ToString()
						});
						break;
					// The road and sea cases choose a singular string key when the count is
					// exactly 1 and a plural key otherwise. In every case the arguments are the
					// card count followed by the resource count.
					case ResourceType.ActivationRoad:
						if (this._resourceCount == 1)
						{
							this._description = instance.GetResourceString("kcRoadTtT_TtW_1", new string[]
							{
								this._cards.Count.ToString(),
								this._resourceCount.ToString()
							});
						}
						else
						{
							this._description = instance.GetResourceString("kcRoadTtT_TtW_Multiple", new string[]
							{
								this._cards.Count.ToString(),
								this._resourceCount.ToString()
							});
						}
						break;
					case ResourceType.ActivationSeaBelmebex:
						if (this._resourceCount == 1)
						{
							this._description = instance.GetResourceString("kcRoadWtW_1", new string[]
							{
								this._cards.Count.ToString(),
								this._resourceCount.ToString()
							});
						}
						else
						{
							this._description = instance.GetResourceString("kcRoadWtW_Multiple", new string[]
							{
								this._cards.Count.ToString(),
								this._resourceCount.ToString()
							});
						}
						break;
					}
				}
				return this._description;
			}
		}

		/// <summary>
		/// Delegates to the fill method so that a fresh object and a pooled one are set up by
		/// exactly the same steps.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CardCollectionResource(int[] cards, int resourceCount, ResourceType resourceType)
		{
			CardCollectionResource_Private_Old(cards, resourceCount, resourceType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CardCollectionResource_Private_Old(int[] cards, int resourceCount, ResourceType resourceType)
		{
			for (int i = 0; i < cards.Length; i++)
			{
				// Uses the protected add path, because the public AddCard overrides below throw.
				AddCard_Protected((CardType)cards[i]);
			}
			// Sorting gives the same card multiset the same order whatever order the input array
			// had.
			_cards.Sort();
			this._resourceCount = resourceCount;
			this._resourceType = resourceType;
			// Recomputed only after the cards, count and type are all set, because CalcHashCode
			// reads all three.
			_hashCode = CalcHashCode();
			this._description = string.Empty;
		}

		/// <summary>
		/// Avoids the creation of new CardCollectionResource objects by maintaining a cache of existing ones.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static new CardCollectionResource CreateOrGetFromCache(int[] cards, int resourceCount, ResourceType resourceType)
		{
			// The shared pool is typed as CardCollection, so the as-cast gives null when it yields
			// nothing or yields a collection of another type; either way a new instance is built.
			CardCollectionResource cardCollection = Cacheable<CardCollection>.GetFromCache() as CardCollectionResource;
			if (cardCollection == null)
			{
				cardCollection = new CardCollectionResource(cards, resourceCount, resourceType);
			}
			else
			{
				cardCollection.CardCollectionResource_Private_Old(cards, resourceCount, resourceType);
			}
			return cardCollection;
		}

		/// <summary>
		/// Extends the base card hash with two fields placed above the card bits. The bit index of
		/// the resource type is packed at offset _cardTypeEnumLength * 4, and the count goes in the
		/// 6 bits after it. For example, a resource type with value 4 gives round(log2 4) = 2, so 2
		/// &lt;&lt; offset is added. A count above 63 would not fit in 6 bits, so it throws
		/// instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override int CalcHashCode()
		{
			int hashCode = base.CalcHashCode();
			int resourceTypeBitIndex = (int)Math.Round(Math.Log((double)this._resourceType, 2.0));
			int bitOffset = CardCollection._cardTypeEnumLength * 4;
			hashCode += resourceTypeBitIndex << bitOffset;
			int resourceCountBits = 6;
			int maxResourceCount = (int)Math.Pow(2.0, (double)resourceCountBits) - 1;
			bitOffset += resourceCountBits;
			if (this._resourceCount > maxResourceCount)
			{
				throw new Exception("CalcHashCode error");
			}
			hashCode += this._resourceCount << bitOffset;
			return hashCode;
		}

		/// <summary>
		/// Reports whether the other collection could supply this set. Each shortage in the
		/// ordinary types must be covered by the other collection's cards at indices 3 and 4. For
		/// example, if this needs {type0:2, type1:1} and the other holds {type0:1, type1:1,
		/// type3:1}, the shortage is 1 and one type-3 card covers it, so the result is true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsMatchingCardCollection(CardCollection cardCollection)
		{
			// A smaller collection can never cover this one, so it is rejected before any
			// counting.
			if (cardCollection.CardsCount < this._cards.Count)
			{
				return false;
			}
			int[] cardTypesCount = cardCollection.CardTypesCount;
			int missingCardsCount = 0;
			for (int i = 0; i < CardCollection._cardTypeEnumLength; i++)
			{
				// Indices 3 and 4 are skipped here, including this set's own counts at those
				// indices; they only serve as the reserve compared against at the end.
				if (i != 3 && i != 4)
				{
					int cardTypeShortage = this._cardTypesCount[i] - cardTypesCount[i];
					if (cardTypeShortage > 0)
					{
						missingCardsCount += cardTypeShortage;
					}
				}
			}
			return missingCardsCount <= cardTypesCount[3] + cardTypesCount[4];
		}

		/// <summary>
		/// Builds the part of this set that the other collection can supply and returns null when
		/// shortages cannot be covered. For each ordinary type it takes the smaller of the needed
		/// and held counts. The total shortage is then filled with held type-3 cards first and
		/// type-4 cards for the rest. The cached flag picks a pooled instance over a new one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal CardCollectionResource GetResourceCommonComplement(CardCollection cardCollection, bool cached, RuleProfile ruleProfile)
		{
			if (cardCollection.CardsCount < this._cards.Count)
			{
				return null;
			}
			int[] cardTypesCount = cardCollection.CardTypesCount;
			int[] complementTypesCount = new int[CardCollection._cardTypeEnumLength];
			int missingCardsCount = 0;
			for (int i = 0; i < CardCollection._cardTypeEnumLength; i++)
			{
				if (i != 3 && i != 4)
				{
					int cardTypeShortage = this._cardTypesCount[i] - cardTypesCount[i];
					if (cardTypeShortage > 0)
					{
						// The other collection holds fewer than needed, so all of its cards of
						// this type go into the complement and the difference counts as missing.
						complementTypesCount[i] = cardTypesCount[i];
						missingCardsCount += cardTypeShortage;
					}
					else
					{
						complementTypesCount[i] = this._cardTypesCount[i];
					}
				}
			}
			if (missingCardsCount <= cardTypesCount[3] + cardTypesCount[4])
			{
				// Example: with a shortage of 3, two held type-3 cards and two type-4 cards, the
				// complement gets 2 of type 3 and 1 of type 4.
				if (missingCardsCount > cardTypesCount[3])
				{
					complementTypesCount[3] = cardTypesCount[3];
					missingCardsCount -= cardTypesCount[3];
					complementTypesCount[4] = missingCardsCount;
				}
				else
				{
					complementTypesCount[3] = missingCardsCount;
				}
				int complementCardsCount = 0;
				int j;
				for (j = 0; j < complementTypesCount.Length; j++)
				{
					complementCardsCount += complementTypesCount[j];
				}
				int[] complementCards = new int[complementCardsCount];
				int cardIndex = 0;
				int k;
				int l;
				// Expands the per-type counts into a flat card array in ascending type order, e.g.
				// counts {2,0,0,1,0} become [0,0,3].
				for (k = 0; k < complementTypesCount.Length; k++)
				{
					for (l = 1; l <= complementTypesCount[k]; l++)
					{
						complementCards[cardIndex] = k;
						cardIndex++;
					}
				}
				// Type-4 cards are weighted separately in the resource estimate below; all other
				// cards count as real.
				int virtualJokersCount = complementTypesCount[4];
				int realCardsCount = complementCardsCount - virtualJokersCount;
				float p = (float)realCardsCount / (float)complementCardsCount;
				float virtualJokersFraction = (float)virtualJokersCount / (float)complementCardsCount;
				// Blends this set's resource count for the real share with the rule profile's
				// estimate for the type-4 share. Example: resource count 6, three complement cards
				// of which one is type 4, and an estimate of 3 give round(2/3*6 + 1/3*3) = 5.
				int complementResourceCount = (int)Math.Round((double)(p * (float)this._resourceCount + virtualJokersFraction * (float)ruleProfile.CardChanceCalculator.EstimateAvgResourceCount(this._resourceType, complementCardsCount)));
				if (cached)
				{
					return CardCollectionResource.CreateOrGetFromCache(complementCards, complementResourceCount, this._resourceType);
				}
				return new CardCollectionResource(complementCards, complementResourceCount, this._resourceType);
			}
			return null;
		}

		/// <summary>
		/// Clear and all the add and remove overrides below throw, so the card set stays as filled.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Clear()
		{
			throw new Exception("Method not allowed, CardCollectionResource is immutable");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AddCard(CardType cardType)
		{
			throw new Exception("Method not allowed, CardCollectionResource is immutable");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AddCards(List<CardType> cards)
		{
			throw new Exception("Method not allowed, CardCollectionResource is immutable");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AddCards(int[] cards)
		{
			throw new Exception("Method not allowed, CardCollectionResource is immutable");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AddCards(CardCollection cardCollection)
		{
			throw new Exception("Method not allowed, CardCollectionResource is immutable");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void AddCardTypes(int[] cardTypesCount)
		{
			throw new Exception("Method not allowed, CardCollectionResource is immutable");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RemoveCards(List<CardType> cardsToBeRemoved)
		{
			throw new Exception("Method not allowed, CardCollectionResource is immutable");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void RemoveCards(int[] cardTypesToBeRemoved)
		{
			throw new Exception("Method not allowed, CardCollectionResource is immutable");
		}

		/// <summary>
		/// Clearing the text makes Description rebuild it from the resource strings on its next
		/// read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OnDeserialization(object obj)
		{
			this._description = string.Empty;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnGetFromCache()
		{
			base.OnGetFromCache();
		}
		
		/// <summary>
		/// Does nothing and does not call the base; a later CreateOrGetFromCache refill overwrites
		/// count, type, hash and description.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnReturnToCache()
		{
		}
	}
}

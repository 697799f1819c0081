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

		private string _description;

		public int ResourceCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._resourceCount;
			}
		}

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

		public string Description
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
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
				AddCard_Protected((CardType)cards[i]);
			}
			_cards.Sort();
			this._resourceCount = resourceCount;
			this._resourceType = resourceType;
			_hashCode = CalcHashCode();
			this._description = string.Empty;
		}

		/// <summary>
		/// Avoids the creation of new CardCollectionResource objects by maintaining a cache of existing ones.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static new CardCollectionResource CreateOrGetFromCache(int[] cards, int resourceCount, ResourceType resourceType)
		{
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

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override int CalcHashCode()
		{
			int num = base.CalcHashCode();
			int num2 = (int)Math.Round(Math.Log((double)this._resourceType, 2.0));
			int num3 = CardCollection._cardTypeEnumLength * 4;
			num += num2 << num3;
			int num4 = 6;
			int num5 = (int)Math.Pow(2.0, (double)num4) - 1;
			num3 += num4;
			if (this._resourceCount > num5)
			{
				throw new Exception("CalcHashCode error");
			}
			num += this._resourceCount << num3;
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsMatchingCardCollection(CardCollection cardCollection)
		{
			if (cardCollection.CardsCount < this._cards.Count)
			{
				return false;
			}
			int[] cardTypesCount = cardCollection.CardTypesCount;
			int num = 0;
			for (int i = 0; i < CardCollection._cardTypeEnumLength; i++)
			{
				if (i != 3 && i != 4)
				{
					int num2 = this._cardTypesCount[i] - cardTypesCount[i];
					if (num2 > 0)
					{
						num += num2;
					}
				}
			}
			return num <= cardTypesCount[3] + cardTypesCount[4];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal CardCollectionResource GetResourceCommonComplement(CardCollection cardCollection, bool cached, RuleProfile ruleProfile)
		{
			if (cardCollection.CardsCount < this._cards.Count)
			{
				return null;
			}
			int[] cardTypesCount = cardCollection.CardTypesCount;
			int[] array = new int[CardCollection._cardTypeEnumLength];
			int num = 0;
			for (int i = 0; i < CardCollection._cardTypeEnumLength; i++)
			{
				if (i != 3 && i != 4)
				{
					int num2 = this._cardTypesCount[i] - cardTypesCount[i];
					if (num2 > 0)
					{
						array[i] = cardTypesCount[i];
						num += num2;
					}
					else
					{
						array[i] = this._cardTypesCount[i];
					}
				}
			}
			if (num <= cardTypesCount[3] + cardTypesCount[4])
			{
				if (num > cardTypesCount[3])
				{
					array[3] = cardTypesCount[3];
					num -= cardTypesCount[3];
					array[4] = num;
				}
				else
				{
					array[3] = num;
				}
				int num3 = 0;
				int j;
				for (j = 0; j < array.Length; j++)
				{
					num3 += array[j];
				}
				int[] array2 = new int[num3];
				int num4 = 0;
				int k;
				int l;
				for (k = 0; k < array.Length; k++)
				{
					for (l = 1; l <= array[k]; l++)
					{
						array2[num4] = k;
						num4++;
					}
				}
				int num5 = array[4];
				int num6 = num3 - num5;
				float p = (float)num6 / (float)num3;
				float num7 = (float)num5 / (float)num3;
				int num8 = (int)Math.Round((double)(p * (float)this._resourceCount + num7 * (float)ruleProfile.CardChanceCalculator.EstimateAvgResourceCount(this._resourceType, num3)));
				if (cached)
				{
					return CardCollectionResource.CreateOrGetFromCache(array2, num8, this._resourceType);
				}
				return new CardCollectionResource(array2, num8, this._resourceType);
			}
			return null;
		}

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
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnReturnToCache()
		{
		}
	}
}

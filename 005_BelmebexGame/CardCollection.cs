/*
 * Keeps a hand in two forms: the list of cards in the order they were added, and a count per card
 * type, with a cached hash code built from the counts. Every public mutator changes both forms
 * through AddCard_Protected or RemoveCard_Private, then recomputes the hash once, so a batch costs
 * one recalculation. OnGetFromCache empties a pooled instance the same way Clear does.
 */
using System;
using System.Collections.Generic;
using Belmebex.GlobalUtil;

namespace Belmebex.Game
{
    /// <summary>
    /// A hand of cards: the cards in order of receipt and the count per card type. The hash code is the content
    /// (4 bits per card type), so equal hands give equal hash codes.
    /// </summary>
    [Serializable]
    public class CardCollection : Cacheable<CardCollection>
    {
        /// <summary>
        /// Card types serve directly as indexes into _cardTypesCount, so this size fits only when
        /// CardType values run from 0 to count - 1.
        /// </summary>
        protected static int _cardTypeEnumLength = Enum.GetValues(typeof(CardType)).Length;

        protected List<CardType> _cards;
        protected int[] _cardTypesCount;
        protected int _hashCode;

        public CardCollection()
        {
            _cards = new List<CardType>();
            _cardTypesCount = new int[_cardTypeEnumLength];
            _hashCode = CalcHashCode();
        }

        public CardCollection(CardCollection source)
            : this()
        {
            AddCards(source);
        }

        public int CardsCount
        {
            get { return _cards.Count; }
        }

        /// <summary>
        /// A copy of the count per card type.
        /// </summary>
        public int[] CardTypesCount
        {
            get { return (int[])_cardTypesCount.Clone(); }
        }

        public int[] CardsToInt
        {
            get
            {
                int[] cards = new int[_cards.Count];
                for (int i = 0; i < cards.Length; i++)
                    cards[i] = (int)_cards[i];
                return cards;
            }
        }

        /// <summary>
        /// This is the live list: changing it directly bypasses _cardTypesCount and _hashCode,
        /// which then no longer match the cards.
        /// </summary>
        public List<CardType> Cards
        {
            get { return _cards; }
        }

        public CardType this[int index]
        {
            get { return _cards[index]; }
        }

        public int JokersCount
        {
            // Virtual jokers count as jokers here.
            get { return _cardTypesCount[(int)CardType.Joker] + _cardTypesCount[(int)CardType.Joker_Virtueel]; }
        }

        public bool Contains(CardType cardType)
        {
            return _cardTypesCount[(int)cardType] > 0;
        }

        /// <summary>
        /// Tests inclusion by count per type, ignoring order: a hand with two cards of a type
        /// contains a hand with one of it, and an empty argument is always contained.
        /// </summary>
        public bool Contains(CardCollection cardCollection)
        {
            for (int i = 0; i < _cardTypeEnumLength; i++)
            {
                if (cardCollection._cardTypesCount[i] > _cardTypesCount[i])
                    return false;
            }
            return true;
        }

        public CardCollection Clone()
        {
            return new CardCollection(this);
        }

        public virtual void Clear()
        {
            _cards.Clear();
            Array.Clear(_cardTypesCount, 0, _cardTypesCount.Length);
            _hashCode = CalcHashCode();
        }

        public virtual void AddCard(CardType cardType)
        {
            AddCard_Protected(cardType);
            _hashCode = CalcHashCode();
        }

        public virtual void AddCards(List<CardType> cards)
        {
            for (int i = 0; i < cards.Count; i++)
                AddCard_Protected(cards[i]);
            _hashCode = CalcHashCode();
        }

        public virtual void AddCards(int[] cards)
        {
            for (int i = 0; i < cards.Length; i++)
                AddCard_Protected((CardType)cards[i]);
            _hashCode = CalcHashCode();
        }

        public virtual void AddCards(CardCollection cardCollection)
        {
            AddCards(cardCollection._cards);
        }

        /// <summary>
        /// Adds cardTypesCount[i] cards of type i, grouped by type, so the order of receipt becomes
        /// type order. Example: {2, 0, 1} adds type 0, type 0, type 2.
        /// </summary>
        public virtual void AddCardTypes(int[] cardTypesCount)
        {
            for (int i = 0; i < cardTypesCount.Length; i++)
            {
                for (int j = 0; j < cardTypesCount[i]; j++)
                    AddCard_Protected((CardType)i);
            }
            _hashCode = CalcHashCode();
        }

        public void RemoveCard(CardType cardType)
        {
            RemoveCard_Private(cardType);
            _hashCode = CalcHashCode();
        }

        public virtual void RemoveCards(List<CardType> cardsToBeRemoved)
        {
            for (int i = 0; i < cardsToBeRemoved.Count; i++)
                RemoveCard_Private(cardsToBeRemoved[i]);
            _hashCode = CalcHashCode();
        }

        public virtual void RemoveCards(int[] cardTypesToBeRemoved)
        {
            for (int i = 0; i < cardTypesToBeRemoved.Length; i++)
                RemoveCard_Private((CardType)cardTypesToBeRemoved[i]);
            _hashCode = CalcHashCode();
        }

        protected void AddCard_Protected(CardType cardType)
        {
            _cards.Add(cardType);
            _cardTypesCount[(int)cardType]++;
        }

        private void RemoveCard_Private(CardType cardType)
        {
            // Removes the first card of that type in order of receipt; a type the hand lacks
            // throws before the count is touched.
            if (!_cards.Remove(cardType))
                throw new Exception("RemoveCard error");
            _cardTypesCount[(int)cardType]--;
        }

        /// <summary>
        /// Each type's count is shifted left by 4 bits per index and added. Example: two cards of
        /// type 0 and one of type 1 give 2 + (1 &lt;&lt; 4) = 18. A count of 16 or more carries
        /// into the next type's bits, so different hands can then share a hash code.
        /// </summary>
        protected virtual int CalcHashCode()
        {
            int hashCode = 0;
            for (int i = 0; i < _cardTypeEnumLength; i++)
                hashCode += _cardTypesCount[i] << (i * 4);
            return hashCode;
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        /// <summary>
        /// Empties the instance directly rather than through the virtual Clear, so an override of
        /// Clear does not run here.
        /// </summary>
        public override void OnGetFromCache()
        {
            _cards.Clear();
            Array.Clear(_cardTypesCount, 0, _cardTypesCount.Length);
            _hashCode = CalcHashCode();
        }

        public override void OnReturnToCache()
        {
        }
    }
}

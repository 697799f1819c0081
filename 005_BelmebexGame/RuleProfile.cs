/*
 * Holds one rule set for a game setup: card limits, reinforcement and army limits, and the list of
 * card collections that can be traded for a resource. The AllowedResourceTypes flags filter the
 * full list into an allowed list, and every lookup method reads that allowed list. Changing those
 * flags rebuilds the allowed list, empties the result cache and creates a new
 * CardChanceCalculator. GetMaxResourceCount caches its best count per resource type and
 * card-collection hash code, HasResult builds on it, and the two GetPossible methods pick concrete
 * matches for a hand. Fields marked NonSerialized are rebuilt in OnDeserialization, because field
 * initializers do not run when the object is deserialized.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;

using Belmebex.GlobalUtil;
using Belmebex.Resources;

namespace Belmebex.Game
{
    [Serializable()]
    public class RuleProfile : IDeserializationCallback
    {
        /// <summary>
        /// Key and name of the built-in default profile, set to "default" in the static
        /// constructor. RuleProfiles registers that profile under this key and skips a saved file
        /// with this name when loading.
        /// </summary>
        public static string DefaultName;
        //
        [NonSerialized]
        private UtilResource _utilResource = UtilResource.GetInstance();

        /// <summary>
        /// Cache for GetMaxResourceCount. The outer key is the resource type as int, the inner key
        /// is the hash code of a CardCollection, and the value is the best count found. It is
        /// emptied whenever the allowed resource types change.
        /// </summary>
        [NonSerialized]
        private Dictionary<int, Dictionary<int, int>> _resultsMaxResourceCount = new Dictionary<int, Dictionary<int, int>>();

        /// <summary>
        /// Scratch dictionary for GetPossibleCardCollections_HIC_AI that holds the best match so
        /// far per resource type. It is kept as a field and reused between calls, and cleared at
        /// the start of each call.
        /// </summary>
        [NonSerialized]
        private Dictionary<int, CardCollectionResource> _temp_ResTyype_CCRMatch_Legal = new Dictionary<int, CardCollectionResource>();

        /// <summary>
        /// Built from this profile in every constructor, in OnDeserialization, and whenever
        /// AllowedResourceTypes changes.
        /// </summary>
        [NonSerialized]
        private CardChanceCalculator _cardChanceCalculator;
        /// <summary>
        /// Every defined card collection, allowed or not, as CardCollectionResource items.
        /// </summary>
        private ArrayList _cardCollectionsRuleProfile;
        /// <summary>
        /// Subset of the full list whose resource type is fully covered by _allowedResourceTypes,
        /// rebuilt by CalcAllowedCardCollections. Every lookup reads this list rather than the full
        /// one.
        /// </summary>
        private ArrayList _cardCollectionsRuleProfileAllowed;
        /// <summary>
        /// Flags combination; a collection counts only if all of its resource type bits are set
        /// here.
        /// </summary>
        private ResourceType _allowedResourceTypes;
        //if not editable, it is a built in ruleProfile
        public bool Editable;
        public string Name;
        public int CardsMax;
        public int CardsMaxPerTurn;
        public bool CardsDefeatedOpponent;
        //
        public int ReinforceMin;
        public int ReinforceTerritoriesPerArmy;
        public float ReinforceContinentEmphasis; //0.5f = half, 2.0f = double, we give this to users for finetuning
        private int _placingArmiesMaxPerTerritory;
        private int _armiesMaxPerTerritory;
        public int ArmiesMovementMax;
        public int ArmiesInitialPerTerritory;
        //
        public float ChanceAtJoker;
        public float ChanceAtNonJoker;
        //
        public float RoadPercArmiesLeftEmphasis;
        //
        internal BattleType CardPickingType;
        //
        static RuleProfile()
        {
            // The enum value arrays are built once per type, so HasResult can loop over resource
            // types without calling Enum.GetValues on each call.
            DefaultName = "default";
            //
            Array tempResourceTypes = Enum.GetValues(typeof(ResourceType));
            _resourceTypeValues = new ResourceType[tempResourceTypes.Length];
            Array.Copy(tempResourceTypes, _resourceTypeValues, tempResourceTypes.Length);
            //
            Array tempCardTypes = Enum.GetValues(typeof(CardType));
            _cardTypeValues = new CardType[tempCardTypes.Length];
            Array.Copy(tempCardTypes, _cardTypeValues, tempCardTypes.Length);
        }
        //first version = (static) default
        //second version = new ruleProfile, with default values
        public RuleProfile(string name)
        {
            //ruleProfile
            Editable = true;
            // Builds an editable profile with default limits and the full default set of card
            // collections. Each group of collections gives a base amount for a pair and multiplies
            // it by 2, 3 and 4 for three, four and five of the same card. The allowed list is
            // filled before the calculator is created from this profile.
            Name = name;
            CardsMax = 5;
            CardsMaxPerTurn = 1;
            CardsDefeatedOpponent = true;
            //reinforcements
            ReinforceMin = 3;
            ReinforceTerritoriesPerArmy = 2;
            ReinforceContinentEmphasis = 1.0f;
            //
            PlacingArmiesMaxPerTerritory = 7;
            ArmiesMaxPerTerritory = 100;
            ArmiesMovementMax = 7;
            ArmiesInitialPerTerritory = 5;
            //
            _allowedResourceTypes = ResourceType.ArmiesToAdd | ResourceType.ArmiesToMove | ResourceType.ActivationRoad | ResourceType.ActivationSeaBelmebex;
            _cardCollectionsRuleProfile = new ArrayList();
            _cardCollectionsRuleProfileAllowed = new ArrayList();
            //
            int joker_Count = 3;
            int infantry_Count = 7;
            CardCollectionResource ccr;
            // Example: two cards of type 2 give joker_Count = 3 armies to add; three give 6, four
            // give 9 and five give 12.
            ccr = new CardCollectionResource(new int[] { 2, 2 }, joker_Count, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 2, 2, 2 }, joker_Count * 2, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 2, 2, 2, 2 }, joker_Count * 3, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 2, 2, 2, 2, 2 }, joker_Count * 4, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            //
            ccr = new CardCollectionResource(new int[] { 2, 2 }, infantry_Count * 2, ResourceType.ArmiesToMove);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 2, 2, 2 }, infantry_Count * 2 * 2, ResourceType.ArmiesToMove);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 2, 2, 2, 2 }, infantry_Count * 2 * 3, ResourceType.ArmiesToMove);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 2, 2, 2, 2, 2 }, infantry_Count * 2 * 4, ResourceType.ArmiesToMove);
            _cardCollectionsRuleProfile.Add(ccr);
            //
            ccr = new CardCollectionResource(new int[] { 2, 2 }, 1, ResourceType.ActivationRoad);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 2, 2, 2 }, 2, ResourceType.ActivationRoad);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 2, 2, 2, 2 }, 3, ResourceType.ActivationRoad);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 2, 2, 2, 2, 2 }, 4, ResourceType.ActivationRoad);
            _cardCollectionsRuleProfile.Add(ccr);
            //
            int cavalry_Count = 5;
            // Type 1 pairs give cavalry_Count = 5 armies to add, then 10, 15 and 20.
            ccr = new CardCollectionResource(new int[] { 1, 1 }, cavalry_Count, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 1, 1, 1 }, cavalry_Count * 2, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 1, 1, 1, 1 }, cavalry_Count * 3, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 1, 1, 1, 1, 1 }, cavalry_Count * 4, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            //
            ccr = new CardCollectionResource(new int[] { 1, 1 }, 1, ResourceType.ActivationSeaBelmebex);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 1, 1, 1 }, 2, ResourceType.ActivationSeaBelmebex);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 1, 1, 1, 1 }, 3, ResourceType.ActivationSeaBelmebex);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 1, 1, 1, 1, 1 }, 4, ResourceType.ActivationSeaBelmebex);
            _cardCollectionsRuleProfile.Add(ccr);
            //artillery
            int artillery_Count = 7;
            // Type 0 collections give artillery_Count = 7 armies to add for a pair, then 14, 21
            // and 28.
            ccr = new CardCollectionResource(new int[] { 0, 0 }, artillery_Count, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 0, 0, 0 }, artillery_Count * 2, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 0, 0, 0, 0 }, artillery_Count * 3, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            ccr = new CardCollectionResource(new int[] { 0, 0, 0, 0, 0 }, artillery_Count * 4, ResourceType.ArmiesToAdd);
            _cardCollectionsRuleProfile.Add(ccr);
            //
            ChanceAtJoker = 0.1f;
            // The chance left after the joker chance (0.9 with the default 0.1) is split evenly
            // over the card types, with two of the enum values left out of the count.
            ChanceAtNonJoker = (1.0f - ChanceAtJoker) / (Enum.GetValues(typeof(CardType)).Length - 2);
            RoadPercArmiesLeftEmphasis = 1.0f;
            //
            CalcAllowedCardCollections();
            _cardChanceCalculator = new CardChanceCalculator(this);
        }
        //third version = serialized version
        //fourth version = clone
        private RuleProfile(RuleProfile rp)
        {
            // Copy constructor used by Clone. The collection lists are new ArrayLists holding the
            // same CardCollectionResource objects as the source, so changing an item through one
            // profile also changes it in the other. The allowed flags and allowed list are copied
            // directly, so nothing is recalculated, and the result cache starts empty from its
            // field initializer.
            Editable = rp.Editable;
            Name = rp.Name;
            CardsMax = rp.CardsMax;
            CardsMaxPerTurn = rp.CardsMaxPerTurn;
            CardsDefeatedOpponent = rp.CardsDefeatedOpponent;
            //
            ReinforceMin = rp.ReinforceMin;
            ReinforceTerritoriesPerArmy = rp.ReinforceTerritoriesPerArmy;
            ReinforceContinentEmphasis = rp.ReinforceContinentEmphasis;
            // The placing maximum is copied first, so the later ArmiesMaxPerTerritory assignment
            // is the value that stays, as long as it is not below the placing maximum.
            PlacingArmiesMaxPerTerritory = rp.PlacingArmiesMaxPerTerritory;
            ArmiesMaxPerTerritory = rp.ArmiesMaxPerTerritory;
            ArmiesMovementMax = rp.ArmiesMovementMax;
            ArmiesInitialPerTerritory = rp.ArmiesInitialPerTerritory;
            _allowedResourceTypes = rp.AllowedResourceTypes;
            //
            _cardCollectionsRuleProfile = new ArrayList(rp.CardCollectionsRuleProfile);
            _cardCollectionsRuleProfileAllowed = new ArrayList(rp.CardCollectionsRuleProfileAllowed);
            ChanceAtJoker = rp.ChanceAtJoker;
            ChanceAtNonJoker = rp.ChanceAtNonJoker;
            RoadPercArmiesLeftEmphasis = rp.RoadPercArmiesLeftEmphasis;
            //
            _cardChanceCalculator = new CardChanceCalculator(this);
        }

        /// <summary>
        /// Display text for the profile, looked up in the resource strings with Name as the key.
        /// </summary>
        public String Name_Description
        {
            get { return _utilResource.GetResourceStringFast(Name); }
        }

        /// <summary>
        /// Returns the list itself, not a copy. The allowed list is rebuilt only when
        /// AllowedResourceTypes changes, not when this list is edited.
        /// </summary>
        public ArrayList CardCollectionsRuleProfile
        {
            get { return _cardCollectionsRuleProfile; }
        }

        public ArrayList CardCollectionsRuleProfileAllowed
        {
            get { return _cardCollectionsRuleProfileAllowed; }
        }

        public ResourceType AllowedResourceTypes
        {
            get { return _allowedResourceTypes; }
            set
            {
                // Only a real change clears the cache and rebuilds; assigning the same value does
                // nothing, so cached counts stay valid.
                if (value != _allowedResourceTypes)
                {
                    _allowedResourceTypes = value;
                    // Cached maximum counts depend on which collections are allowed, so they are
                    // dropped before the allowed list is rebuilt.
                    _resultsMaxResourceCount.Clear();
                    CalcAllowedCardCollections();
                    _cardChanceCalculator = new CardChanceCalculator(this);
                }
            }
        }

        public CardChanceCalculator CardChanceCalculator
        {
            get { return _cardChanceCalculator; }
        }

        public int PlacingArmiesMaxPerTerritory
        {
            get { return _placingArmiesMaxPerTerritory; }
            set
            {
                _placingArmiesMaxPerTerritory = value;
                // Keeps the rule that the armies maximum per territory is never below the placing
                // maximum: raising the placing limit above it lifts the armies limit too.
                if (_placingArmiesMaxPerTerritory > _armiesMaxPerTerritory) _armiesMaxPerTerritory = _placingArmiesMaxPerTerritory;
            }
        }

        public int ArmiesMaxPerTerritory
        {
            get { return _armiesMaxPerTerritory; }
            set
            {
                _armiesMaxPerTerritory = value;
                // Same rule from the other side: an armies maximum below the placing maximum is
                // replaced by the placing maximum. For example, placing 7 with a requested 5
                // leaves 7.
                if (_placingArmiesMaxPerTerritory > _armiesMaxPerTerritory) _armiesMaxPerTerritory = _placingArmiesMaxPerTerritory;
            }
        }

        private void CalcAllowedCardCollections()
        {
            _cardCollectionsRuleProfileAllowed.Clear();
            foreach (CardCollectionResource ccr in _cardCollectionsRuleProfile)
            {
                // Bit test: a collection is kept only if every bit of its resource type is in the
                // allowed flags. With the traditionalrisk profile, which allows only ArmiesToAdd,
                // all ArmiesToMove, road and sea collections drop out.
                if ((_allowedResourceTypes & ccr.ResourceType) == ccr.ResourceType)
                {
                    _cardCollectionsRuleProfileAllowed.Add(ccr);
                }
            }
        }

        #region Results of (Max)Resource
        private int GetResults_MaxResource(ResourceType resourceType, CardCollection cards)
        {
            // Lookup by resource type, then by the hash code of the cards; any collection with the
            // same hash code returns the stored value.
            if (_resultsMaxResourceCount.ContainsKey((int)resourceType))
            {
                Dictionary<int, int> cardsHashCode_ResultPair = (Dictionary<int, int>)_resultsMaxResourceCount[(int)resourceType];
                if (cardsHashCode_ResultPair.ContainsKey(cards.GetHashCode()))
                {
                    return cardsHashCode_ResultPair[cards.GetHashCode()]; //no lookupfails in this case, we only call it if _possibleResults contains result
                }
            }
            // int.MinValue marks a cache miss. Stored counts are 0 or more, so the marker cannot
            // clash with a real value.
            return int.MinValue;
        }

        private void SetResults_MaxResource(ResourceType resourceType, int result, CardCollection cards)
        {
            if (!_resultsMaxResourceCount.ContainsKey((int)resourceType)) _resultsMaxResourceCount.Add((int)resourceType, new Dictionary<int, int>());
            Dictionary<int, int> cardsHashCode_ResultPair = (Dictionary<int, int>)_resultsMaxResourceCount[(int)resourceType];
            // Dictionary.Add throws on an existing key, so this is called only after
            // GetResults_MaxResource reported a miss for the same type and cards.
            cardsHashCode_ResultPair.Add(cards.GetHashCode(), result);
        }
        #endregion Results of (Max)Resource
        public RuleProfile Clone()
        {
            return new RuleProfile(this);
        }

        internal bool HasResult(ResourceType resourceType, CardCollection cards)
        {
            //all resources, so if 1 succeeds we return true
            for (int i = 0; i < _resourceTypeValues.Length; i++)
            {
                ResourceType r = _resourceTypeValues[i];
                switch (r)
                {
                    // None and All are skipped; every other enum value is tested on its own.
                    case ResourceType.None:
                    case ResourceType.All:
                        continue;
                }
                // A value r is tested only if all its bits are in the request, so passing
                // ArmiesToAdd | ActivationRoad checks those two types.
                if ((r & resourceType) == r)
                {
                    // Uses the cached maximum, so repeated calls for the same hand are cheap. The
                    // first type with a positive count returns true; false means no requested type
                    // allows any trade.
                    if (GetMaxResourceCount(r, cards) > 0)
                    {
                        return true;
                    }
                }//if ((r & resourceType)==r)
            }//foreach(ResourceType r in _resources)
            return false;
        }

        /// <summary>
        /// Collects, for each allowed collection whose type lies within the request, the match for
        /// the given cards (found with false as the second argument). Unlike the AI variant, it
        /// does not pick one best match per type.
        /// </summary>
        internal CardCollectionResourceList GetPossiblePureCardCollections(ResourceType resourceType, CardCollection cards, int maxArmies)
        {
            CardCollectionResourceList pccr = new CardCollectionResourceList(8);
            foreach (CardCollectionResource ccr in _cardCollectionsRuleProfileAllowed)
            {
                if ((ccr.ResourceType & resourceType) == ccr.ResourceType)
                {
                    CardCollectionResource match = ccr.GetResourceCommonComplement(cards, false, this);
                    if (match != null)
                    {
                        // Army gains are capped at maxArmies on the match itself; for example, a
                        // 12-army match with maxArmies 8 is stored with 8. Other resource types
                        // keep their count.
                        if (match.ResourceType == ResourceType.ArmiesToAdd && match.ResourceCount > maxArmies)
                        {
                            match.ResourceCount_Internal = maxArmies;
                        }
                        ((FastArrayList<CardCollectionResource>)pccr).Add(match);
                    }
                }//if( (. & X)==X) 
            }
            return pccr;
        }

        /// <summary>
        /// Picks at most one match per resource type for a hand and appends them to dest.
        /// Candidates are allowed collections within the requested types whose card count lies
        /// between numbCardsMin and numbCardsMax. Passing int.MinValue as minArmiesRequired
        /// switches to a plain largest-count rule.
        /// </summary>
        public void GetPossibleCardCollections_HIC_AI(CardCollectionResourceList dest, ResourceType resourceType, CardCollection cards, int maxAdds, int numbCardsMin, int numbCardsMax, int minArmiesRequired)
        {
            _temp_ResTyype_CCRMatch_Legal.Clear();
            foreach (CardCollectionResource ccr in _cardCollectionsRuleProfileAllowed)
            {
                if ((ccr.ResourceType & resourceType) == ccr.ResourceType && ccr.CardsCount >= numbCardsMin && ccr.CardsCount <= numbCardsMax)
                {
                    CardCollectionResource match = ccr.GetResourceCommonComplement(cards, true, this);
                    if (match != null)
                    {
                        int match_ResCount = match.ResourceCount;
                        // The cap to maxAdds is applied to a local copy used only for comparison;
                        // the match is stored with its own count.
                        if (match.ResourceType == ResourceType.ArmiesToAdd && match_ResCount > maxAdds) match_ResCount = maxAdds;
                        if (_temp_ResTyype_CCRMatch_Legal.ContainsKey((int)match.ResourceType))
                        {
                            CardCollectionResource match2 = _temp_ResTyype_CCRMatch_Legal[(int)match.ResourceType];
                            int match2_ResCount = match2.ResourceCount;
                            if (match2.ResourceType == ResourceType.ArmiesToAdd && match2_ResCount > maxAdds) match2_ResCount = maxAdds;
                            // With a required minimum, a match that reaches it beats one that does
                            // not. For example, with minimum 5, a stored 4 and a new 6, the new
                            // one replaces the stored one; a stored 6 is kept against a new 4.
                            if (minArmiesRequired != int.MinValue)
                            {
                                if (match2_ResCount < minArmiesRequired && match_ResCount >= minArmiesRequired) // eerst is niet, nu wel
                                {
                                    _temp_ResTyype_CCRMatch_Legal[(int)match.ResourceType] = match;
                                }
                                else if ((match2_ResCount >= minArmiesRequired && match_ResCount < minArmiesRequired) == false)
                                {
                                    // When neither reaches the minimum, the larger count wins; for
                                    // example, 3 is replaced by 4.
                                    if (match2_ResCount < minArmiesRequired && match_ResCount < minArmiesRequired) // beide zitten er niet in.. grootste voldoet dan?
                                    {
                                        if (match_ResCount > match2_ResCount) _temp_ResTyype_CCRMatch_Legal[(int)match.ResourceType] = match;
                                    }
                                    else if (match2_ResCount >= minArmiesRequired && match_ResCount >= minArmiesRequired) // beide hebben de optie om het te gebruiken.. grootste en minst aantal kaarten
                                    {
                                        // if the amount of armies is smaller... choose this one, because AI can't use so many armies anyway.
                                        if (match_ResCount < match2_ResCount)
                                        {
                                            // When both reach the minimum, the smaller count wins;
                                            // for example, a stored 8 and a new 6 keep 6.
                                            _temp_ResTyype_CCRMatch_Legal[(int)match.ResourceType] = match;
                                        }
                                        // if same amount of armies, check the cardcount, smallest win.
                                        else if (match_ResCount == match2_ResCount && ((float)match_ResCount / (float)match.CardsCount) > ((float)match2_ResCount / (float)match2.CardsCount))
                                        {
                                            // For equal counts, the higher armies per card wins,
                                            // which means fewer cards: 6 from two cards (3 per
                                            // card) beats 6 from three (2 per card).
                                            _temp_ResTyype_CCRMatch_Legal[(int)match.ResourceType] = match;
                                        }
                                    }
                                }
                            }
                            else if (match_ResCount > match2_ResCount) //grootste aantal pakken
                            {
                                // Without a minimum, the larger count wins, then fewer cards for
                                // equal counts, then fewer jokers; on a full tie the first match
                                // found stays.
                                _temp_ResTyype_CCRMatch_Legal[(int)match.ResourceType] = match;
                            }
                            else if (match_ResCount == match2_ResCount && match.CardsCount < match2.CardsCount) //zelfde ResCount, pakken met minste aantal kaarten
                            {
                                _temp_ResTyype_CCRMatch_Legal[(int)match.ResourceType] = match;
                            }
                            else if (match_ResCount == match2_ResCount && match.CardsCount == match2.CardsCount && match.JokersCount < match2.JokersCount)
                            {
                                _temp_ResTyype_CCRMatch_Legal[(int)match.ResourceType] = match;
                            }
                        }//if (_temp_ResTyype_CCRMatch_Legal.ContainsKey(match.ResourceType) )
                        else
                        {
                            _temp_ResTyype_CCRMatch_Legal.Add((int)match.ResourceType, match);
                        }
                    }
                }//if( (. & X)==X) 
            }
            // One entry per resource type is appended to dest; dest is not cleared here.
            foreach (int ccr in _temp_ResTyype_CCRMatch_Legal.Keys)
            {
                ((FastArrayList<CardCollectionResource>)dest).Add(_temp_ResTyype_CCRMatch_Legal[ccr]);
            }
        }

        /// <summary>
        /// Returns the best count for exactly this resource type from any allowed collection
        /// matching the cards, or 0 if none matches. The value is computed once per type and cards
        /// hash code, then served from the cache.
        /// </summary>
        public int GetMaxResourceCount(ResourceType rt, CardCollection cards)
        {
            //lets look in results first
            //if we find it, return
            //if not, calculate, then return
            int maxResourcesCount = GetResults_MaxResource(rt, cards);
            if (maxResourcesCount == int.MinValue)
            {
                maxResourcesCount = 0;
                int maxResourcesCounts = _cardCollectionsRuleProfileAllowed.Count;
                for (int i = 0; i < maxResourcesCounts; i++)
                {
                    CardCollectionResource ruleProfile = (CardCollectionResource)_cardCollectionsRuleProfileAllowed[i];
                    // Uses exact equality, unlike the bit tests elsewhere, so a combined flags
                    // value matches only a collection with that same combined type.
                    if (ruleProfile.ResourceType == rt)
                    {
                        CardCollectionResource match = ruleProfile.GetResourceCommonComplement(cards, true, this);
                        if (match != null && match.ResourceCount > maxResourcesCount) maxResourcesCount = match.ResourceCount;
                    }//if(ccrp.ResourceType == rt)
                }//foreach(CardCollectionResource ruleProfile in _cardCollectionsRuleProfile)
                // Zero is stored too, so a hand with no possible trade is not recomputed.
                SetResults_MaxResource(rt, maxResourcesCount, cards);
            }
            return maxResourcesCount;
        }

        /// <summary>
        /// Returns the card type of the first allowed collection for exactly this resource type,
        /// read from its first card. With the default profile and ArmiesToAdd, that is the type of
        /// the {2, 2} pair. Joker_Virtueel is returned when no allowed collection has that type.
        /// </summary>
        public CardType GetCardType(ResourceType rt)
        {
            //_cardCollectionsRuleProfileAllowed ipv _cardCollectionsRuleProfile!
            int maxrt = _cardCollectionsRuleProfileAllowed.Count;
            for (int i = 0; i < maxrt; i++)
            {
                CardCollectionResource ruleProfile = (CardCollectionResource)_cardCollectionsRuleProfileAllowed[i];
                if (ruleProfile.ResourceType == rt)
                {
                    return ruleProfile.Cards[0];
                }
            }
            return CardType.Joker_Virtueel;
        }

        /// <summary>
        /// Runs after deserialization, when the NonSerialized fields are null because their
        /// initializers did not run. It recreates the resource helper, the empty cache, the scratch
        /// dictionary and the calculator; the serialized lists and flags are used as stored.
        /// </summary>
        public void OnDeserialization(Object obj)
        {
            _utilResource = UtilResource.GetInstance();
            _resultsMaxResourceCount = new Dictionary<int, Dictionary<int, int>>();
            _cardChanceCalculator = new CardChanceCalculator(this);
            _temp_ResTyype_CCRMatch_Legal = new Dictionary<int, CardCollectionResource>();
        }
        /// <summary>
        /// Filled in the static constructor and read by HasResult.
        /// </summary>
        private static ResourceType[] _resourceTypeValues;
        private static CardType[] _cardTypeValues;
    }
}

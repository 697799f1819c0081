/*
 * Keeps a 32-bit hash of a game state up to date one change at a time: each Calc method takes the
 * current hash, XORs out the key of the piece as it was and XORs in its key as it is now. Key
 * builds every key by packing a kind tag and three ints into 16 bytes and hashing them with
 * UtilMemory. The calculator holds no state, but callers must pass the same before values that an
 * earlier call put in.
 */
using System;
using Belmebex.GlobalUtil;

namespace Belmebex.Game
{
    /// <summary>
    /// Incremental hash of a game state (Zobrist style): every piece of state has a Jenkins one-at-a-time key, a change
    /// XORs the old key out and the new key in, so taking a move back gives the old hash again.
    /// </summary>
    [Serializable]
    public class HashCodeCalculatorInt32_JenkinsOneAtATime
    {
        /// <summary>
        /// The kind tag fills the first four key bytes, so a territory and a road with equal
        /// numbers still get different keys.
        /// </summary>
        private const int KindTerritory = 1, KindArmiesLost = 2, KindCards = 3, KindPlayerTurn = 4, KindRoad = 5, KindRoadsUsed = 6;

        public HashCodeCalculatorInt32_JenkinsOneAtATime()
        {
        }

        public uint CalcHashCode_TerritoryChange(uint oldHash, int territoryNumber, int oldArmies, int oldPlayer, int newArmies, int newPlayer)
        {
            // If nothing changed (old armies and player equal the new ones), the two keys are
            // equal and cancel, so oldHash comes back unchanged.
            return oldHash ^ Key(KindTerritory, territoryNumber, oldArmies, oldPlayer) ^ Key(KindTerritory, territoryNumber, newArmies, newPlayer);
        }

        public uint CalcHashCode_ArmiesLostChange(uint oldHash, int territoryNumber, int oldArmies, int defenderPlayer, int newArmies)
        {
            // territoryNumber/oldArmies: the two territories; defenderPlayer/newArmies: the armies lost before/after
            return oldHash ^ Key(KindArmiesLost, territoryNumber, oldArmies, defenderPlayer) ^ Key(KindArmiesLost, territoryNumber, oldArmies, newArmies);
        }

        public uint CalcHashCode_CardsChange(uint oldHash, int player, int[] cardTypesCountBefore, int[] cardTypesCountAfter)
        {
            uint hash = oldHash;
            // The arrays are indexed by card type, so cardTypesCountAfter must be at least as long
            // as cardTypesCountBefore.
            for (int i = 0; i < cardTypesCountBefore.Length; i++)
                hash ^= Key(KindCards, player, i, cardTypesCountBefore[i]) ^ Key(KindCards, player, i, cardTypesCountAfter[i]);
            return hash;
        }

        public uint CalcHashCode_PlayerTurnChange(uint oldHash, int type, int before, int after)
        {
            return oldHash ^ Key(KindPlayerTurn, type, before, 0) ^ Key(KindPlayerTurn, type, after, 0);
        }

        public uint CalcHashCode_RoadChange(uint oldHash, int road, bool isActivated)
        {
            // Activating road 4 XORs out its key for state 0 and XORs in its key for state 1;
            // deactivating it does the reverse.
            return oldHash ^ Key(KindRoad, road, Convert.ToInt32(!isActivated), 0) ^ Key(KindRoad, road, Convert.ToInt32(isActivated), 0);
        }

        public uint CalcHashCode_RoadsUsedChange(uint oldHash, int terrSource, int terrDest, int[] roadsBefore, int[] roadsAfter)
        {
            return oldHash ^ RoadsKey(terrSource, terrDest, roadsBefore) ^ RoadsKey(terrSource, terrDest, roadsAfter);
        }

        private uint RoadsKey(int terrSource, int terrDest, int[] roads)
        {
            // A null list gets its own key built with Int32.MinValue, so it differs from an empty
            // list, whose key is 0 and leaves the hash as it is.
            if (roads == null)
                return Key(KindRoadsUsed, terrSource, terrDest, Int32.MinValue);
            uint key = 0;
            // The keys of the roads are XORed together, so their order does not matter and a road
            // listed twice cancels itself out.
            for (int i = 0; i < roads.Length; i++)
                key ^= Key(KindRoadsUsed, terrSource, terrDest, roads[i]);
            return key;
        }

        private static uint Key(int kind, int a, int b, int c)
        {
            byte[] bytes = new byte[16];
            BitConverter.GetBytes(kind).CopyTo(bytes, 0);
            BitConverter.GetBytes(a).CopyTo(bytes, 4);
            BitConverter.GetBytes(b).CopyTo(bytes, 8);
            BitConverter.GetBytes(c).CopyTo(bytes, 12);
            return UtilMemory.Jenkins_one_at_a_time_hash(bytes);
        }
    }
}

/*
 * Counts how often each source and destination pair has been added, packing the pair into one int
 * key. Add increments that count, Remove decrements it, and Contains is true only while it stays
 * above zero.
 */
using System.Collections.Generic;

namespace Belmebex.GlobalUtil
{
    public class SourceDestCombiCache
    {
        Dictionary<int, int> _cache;       

        public SourceDestCombiCache()
        {
            _cache = new Dictionary<int, int>();
        }

        int CombineSourceDest(int source, int dest)
        {
            // Source is shifted into the upper 16 bits and dest added below; source 2, dest 5
            // gives 131077.
            return (source << 16) + dest;
        }

        void GetSourceDest(int combinationSourceDest, out int source, out int dest)
        {
            source = combinationSourceDest >> 16;
            dest = (combinationSourceDest << 16) >> 16;
        }

        public void Add(int source, int dest)
        {
            int sourceDest = CombineSourceDest(source, dest);
            if (_cache.ContainsKey(sourceDest))
            {
                _cache[sourceDest]++;
            }
            else
            {
                _cache.Add(sourceDest, 1);
            }
        }
        public void Remove(int source, int dest)
        {
            int sourceDest = CombineSourceDest(source, dest);
            _cache[sourceDest]--;
        }
        public bool Contains(int source, int dest)
        {
            int sourceDest = CombineSourceDest(source, dest);
            // A pair removed as often as added keeps its key with count zero, so the count
            // decides.
            return _cache.ContainsKey(sourceDest) && _cache[sourceDest] > 0;
        }
        public void Clear()
        {
            _cache.Clear();
        }
    }

}

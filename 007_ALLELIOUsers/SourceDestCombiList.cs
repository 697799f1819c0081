/*
 * Pooled list of SourceDestCombi items: instances come from and return to the static pool of
 * FastArrayList_Cacheable<SourceDestCombi>, and Clone makes a deep copy whose items also come from
 * SourceDestCombi's own pool.
 */
namespace Belmebex.GlobalUtil
{
    public class SourceDestCombiList : FastArrayList_Cacheable<SourceDestCombi>
    {
        private SourceDestCombiList(int initialCapacity)
            : base(initialCapacity)
        {
        }

        private SourceDestCombiList(SourceDestCombiList sdclOther)
            : base(sdclOther._count)
        {
            for (int i = 0; i < sdclOther._count; i++)
            {
                SourceDestCombi sdOther = sdclOther._array[i];
                // Each item is a fresh or pooled SourceDestCombi with _source and _dest copied, so
                // the clone shares no item objects with sdclOther.
                SourceDestCombi sdNew = SourceDestCombi.CreateOrGetFromCache();
                sdNew._source = sdOther._source;
                sdNew._dest = sdOther._dest;
                this.Add(sdNew);
            }
        }

        public static new SourceDestCombiList CreateOrGetFromCache(int initialCapacity)
        {
            // The pooled list is cast to this type; when the pool is empty a new list of the given
            // capacity is built.
            SourceDestCombiList ret = (SourceDestCombiList)FastArrayList_Cacheable<SourceDestCombi>.GetFromCache();
            if (ret == null)
                ret = new SourceDestCombiList(initialCapacity);

            return ret;
        }

        public override void OnGetFromCache()
        {
            base.OnGetFromCache();
        }

        public override void OnReturnToCache()
        {
            base.OnReturnToCache();
        }

        public new SourceDestCombiList Clone()
        {
            return new SourceDestCombiList(this);
        }
    }
}

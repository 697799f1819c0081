/*
 * Pools dictionaries that map a Type to an int-keyed set of MapObject entries. Each new
 * dictionary's starting capacity is the average number of Type keys the pooled items held at the
 * last release.
 */
using System;
using System.Collections.Generic;

namespace Belmebex.Map
{
    public class MapObjectsDictCache : GlobalUtil.GenericCache<Dictionary<Type, Dictionary<int, MapObject>>>
    {
        private int _size;

        public MapObjectsDictCache() : base()
        {
            _size = 5;
        }

        protected override Dictionary<Type, Dictionary<int, MapObject>> CreateNewInstance()
        {
            return new Dictionary<Type, Dictionary<int, MapObject>>(_size);
        }

        public override void ReleaseAllItems()
        {
            if (_count > 0)
            {
                int dictTypes = 0;
                for (int i = 0; i < _count; i++)
                {
                    dictTypes += _array[i].Count;
                    foreach (Dictionary<int, MapObject> dict in _array[i].Values)
                        dict.Clear();
                }

                // Example: three pooled items holding 4, 5 and 6 types give 15 / 3 = 5 as the next
                // capacity.
                _size = (int)Math.Round((float)dictTypes / (float)_count);
            }

            base.ReleaseAllItems();
        }
    }
}

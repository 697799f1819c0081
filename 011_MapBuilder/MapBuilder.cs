/*
 * Holds the map being built and a volatile stop flag that subclasses check during long builds;
 * EndBuild_MT sets the flag, and Map exposes the map a subclass stored.
 */
namespace Belmebex.MapBuilder
{
    using ModuleSupport;
    using System;
    using System.Runtime.CompilerServices;

    [Serializable]
    public class MapBuilder
    {
        protected Belmebex.Map.Map _map;
        /// <summary>
        /// Volatile, so every check of this flag inside a running build reads the latest value
        /// written through EndBuild_MT, even from another thread.
        /// </summary>
        protected volatile bool _endBuild_MT;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MapBuilder()
        {
            ModuleInit.Initialize();
            this._endBuild_MT = false;
        }

        public Belmebex.Map.Map Map
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._map;
            }
        }

        public bool EndBuild_MT
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this._endBuild_MT = value;
            }
        }
    }
}

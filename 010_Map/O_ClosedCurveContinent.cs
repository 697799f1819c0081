/*
 * Ties a closed curve to a Continent and exposes its enclosing curve typed as
 * ClosedCurveContinent. IsBinnenMeer uses that link together with the Type of each open curve.
 */
using System;
using System.Drawing.Drawing2D;
using Belmebex.GlobalUtil;
using System.Runtime.CompilerServices;
using System.Diagnostics.Contracts;

namespace Belmebex.Map
{
    [Serializable]
    public class ClosedCurveContinent : ClosedCurveBase
    {
        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(index >= 0);
        /// Requires(mapObjectContainer != null);
        /// Ensures(this.MapObjectContainer == mapObjectContainer);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ClosedCurveContinent(Int32 index, MapObjectContainer mapObjectContainer, Continent continent)
            : base(index, mapObjectContainer)
        {
            Contract.Requires(index >= 0);
            Contract.Requires(mapObjectContainer != null);
            Contract.Ensures(base.MapObjectContainer == mapObjectContainer);

            // The continent is stored as given; no contract rules out null.
            _continent = continent;
        }

        private Continent _continent;

        /// <Classification>Property</Classification>
        public Continent Continent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _continent; }
        }

        internal ClosedCurveContinent ClosedCurveContinent_Internal
        {
            // The cast throws InvalidCastException if the enclosing curve is another
            // ClosedCurveBase subtype; null passes through unchanged.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ClosedCurveContinent)EnclosingClosedCurve; }
            // Routing through EnclosingClosedCurve_Internal makes the change invalidate the
            // caches.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this.EnclosingClosedCurve_Internal = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override GraphicsPath CalculateGraphicsPathCurves()
        {
            // Defers entirely to the base path assembly.
            return base.CalculateGraphicsPathCurves();
        }

        #region Methods, Overrides

        /// <Classification>Method</Classification>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean IsBinnenMeer()
        {
            // True only when an enclosing curve is set and every open curve has type Kust. An
            // enclosed curve with no open curves also gives true, and a curve with no enclosing
            // curve always gives false. The loop casts each open curve to OpenCurve.
            if (this.ClosedCurveContinent_Internal != null)
            {
                Boolean isBinnenMeer = true;
                foreach (OpenCurve openCurve in this.OpenCurves)
                {
                    if (openCurve.Type != OpenCurveType.Kust)
                    {
                        isBinnenMeer = false;
                        break;
                    }
                }
                return isBinnenMeer;
            }
            return false;
        }

        #endregion
    }
}

/*
 * Curve type built from manual points that exposes the base's closed-curve attachment and removal
 * as internal members, forwarding each call unchanged to the base implementation.
 */
namespace Belmebex.GameRenderer
{
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using Belmebex.Game;
    using Belmebex.GlobalUtil;
    using Belmebex.Map;
    using Belmebex.Map.Roads;
    using Belmebex.MapRenderer;

    public class OpenCurveFOW : OpenCurveBase
    {
        public OpenCurveFOW(int index, MapObjectContainer mapObjectContainer, FastArrayList_Point pointsManual)
            : base(index, mapObjectContainer)
        {
            this.PointsManual = pointsManual;
        }

        internal void AddClosedCurve(ClosedCurveFOW cc)
        {
            base.AddClosedCurve(cc);
        }

        internal void Remove()
        {
            base.Remove();
        }
    }
}

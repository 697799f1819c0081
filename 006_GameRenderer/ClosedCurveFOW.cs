/*
 * Models one closed curve of a fog-of-war map as a node in a tree of nested curves. Fog alternates
 * with nesting depth, read up the enclosing chain, and only fogged curves draw their pens and
 * brushes; bounds widen to cover the stroke.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Belmebex.Map;
using Belmebex.GlobalUtil;

namespace Belmebex.GameRenderer {
    public class ClosedCurveFOW : Belmebex.Map.ClosedCurveBase {
		private Pen[] _pens;
        private Brush[] _brushes;   
     
        /// <summary>
        /// A curve with no enclosing curve is fogged, its child is clear, a grandchild fogged
        /// again.
        /// </summary>
        internal bool Fog{get{
            if (EnclosingClosedCurve==null) return true;
            else return !((ClosedCurveFOW)EnclosingClosedCurve).Fog;
        }}
        
        internal new ClosedCurveFOW EnclosingClosedCurve{ get {
            return (ClosedCurveFOW)base.EnclosingClosedCurve;
        } set {
            base.EnclosingClosedCurve_Internal = value;
        }}
        
        internal ClosedCurveFOW (int index, MapObjectContainer mapObjectContainer, Brush[] brushes, Pen[] pens) : base(index, mapObjectContainer) {
            _brushes = brushes;
            _pens=pens;
        }
		private FastArrayList_Point FlattenOpenCurve_RemoveHorizontalBumps (FastArrayList_Point pointsIn) {
			Region rgn=Region_GraphicsPathLines;
			bool fog=Fog;
			FastArrayList_Point pointsOut=new FastArrayList_Point (8,-1,-1,true);
			for (int i=0;i<pointsIn.Count;) {
				pointsOut.Add(pointsIn[i]);
				int move=1;
				if (i+3<pointsIn.Count){
					// When points i and i+3 share a Y value, their midpoint is tested; if it lies
					// on the fogged side (inside when fogged, outside when clear), points i+1 and
					// i+2 are skipped. E.g. (0,5),(2,3),(4,3),(6,5) tests (3,5).
					if (pointsIn[i].Y==pointsIn[i+3].Y){
						Point mp=new Point((pointsIn[i+3].X+pointsIn[i].X)/2,pointsIn[i].Y);
						if (fog && rgn.IsVisible(mp)) move=3;
						else if (!fog && !rgn.IsVisible(mp)) move=3;
					}
				}
				i=i+move;
			}
			return pointsOut;
		}
	    protected override Rectangle CalculateBounds() {
			Rectangle rect=base.CalculateBounds();
            // Half the first pen's width, rounded up: width 5 gives 3, so each side grows by 3.
            int add=(int)Math.Ceiling((_pens[0].Width/2.0f));
            return new Rectangle (rect.X-add, rect.Y-add, rect.Width+2*add, rect.Height+2*add);
        }
        
        internal void Render (Graphics g) {
            if (Fog) {
                // Strokes come first, so the fills paint over their inner half.
                for (int i=0;i<_pens.Length;i++) g.DrawPath (_pens[i], GraphicsPathCurves);
                for (int i=0;i<_brushes.Length;i++) g.FillPath (_brushes[i], GraphicsPathCurves);
            }
        }
        
        internal void AddOpenCurve(OpenCurveFOW oc){
            base.AddOpenCurve(oc);
        }
        protected internal new void AddEnclosedClosedCurve(ClosedCurveFOW cc) {
            base.AddEnclosedClosedCurve ((Belmebex.Map.ClosedCurveBase)cc);
        }
        protected internal new void RemoveEnclosedClosedCurve(ClosedCurveFOW cc){
            base.RemoveEnclosedClosedCurve ((Belmebex.Map.ClosedCurveBase)cc);
        }
        
        internal new void Remove() {
			base.Remove ();
        }
    }
}

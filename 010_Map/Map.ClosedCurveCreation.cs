/*
 * Assembles closed curves out of open curves whose end points meet, and links each finished curve
 * into the container's nesting of closed curves. One Create overload chains a given list of open
 * curves end to end until the chain returns to its start. The other searches outward from one open
 * curve's first point, preferring branches nearest to that curve's ends by the hop counts from
 * CalculateDistances, and forks a copy of the partial curve at every junction. Finished loops are
 * pruned by RemoveDuplicateClosedCurves and then passed to DetermineEnclosure, while abandoned
 * partial curves are discarded through Remove.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;

using Belmebex.GlobalUtil;

namespace Belmebex.Map
{
    public class ClosedCurveCreation : ClosedCurveBase
    {
        #region members

        /// <summary>
        /// Copied by Clone when a partial curve is duplicated, so branches don't share one point
        /// list.
        /// </summary>
        FastArrayList_Point points = null;
        /// <summary>
        /// Open curves a branch must not take, keyed by their Index; it is used for membership
        /// tests and for the inside test in RemoveDuplicateClosedCurves.
        /// </summary>
        Hashtable excludedOpenCurves = null;
        /// <summary>
        /// Same curves in the order they were excluded; the copy constructor starts it empty, so a
        /// clone reports none of the inherited exclusions as last.
        /// </summary>
        List<OpenCurveBase> excludedOpenCurvesOrdered;
        /// <summary>
        /// Fixed for the whole search, while endPoint moves with every open curve added; the loop
        /// is closed once the two are equal.
        /// </summary>
        Point startPoint = Point.Empty;
        Point endPoint = Point.Empty;

        #endregion members

        #region constructor

        public ClosedCurveCreation(int q, MapObjectContainer r)
            : base(q, r)
        {
            excludedOpenCurvesOrdered = new List<OpenCurveBase>();
            excludedOpenCurves = new Hashtable();
        }

        /// <summary>
        /// Copy used to fork a branch; it takes the source's points, exclusions and current ends.
        /// </summary>
        public ClosedCurveCreation(int q, MapObjectContainer r, ClosedCurveCreation s)
            : base(q, r, s)
        {
            excludedOpenCurvesOrdered = new List<OpenCurveBase>();

            if (s.points != null) points = s.points.Clone();
            excludedOpenCurves = (Hashtable)s.excludedOpenCurves.Clone();

            startPoint = s.GetStartPoint();
            endPoint = s.GetEndPoint();
        }

        #endregion constructor

        #region properties

        internal FastArrayList_Point GetPoints() { return points; }
        internal void SetPoints(FastArrayList_Point value) { points = value; }

        internal Point GetStartPoint() { return startPoint; }
        internal void SetStartPoint(Point value) { startPoint = value; }

        internal Point GetEndPoint() { return endPoint; }
        internal void SetEndPoint(Point value) { endPoint = value; }

        internal ICollection GetExcludedOpenCurves() { return excludedOpenCurves.Values; }

        #endregion properties

        #region methods

        /// <summary>
        /// Climbs from closedCurve through its enclosing curves while this curve still overlaps
        /// them, and adds the outermost such ancestor as enclosed unless it is already listed.
        /// </summary>
        private void AddEnclosedClosedCurveOutermost(ClosedCurveBase closedCurve)
        {
            //overeenkomstig de omsluiting waartussen de hinge ligt,
            //dient dat object in die omsluiting overgenomen te worden

            while ((closedCurve.EnclosingClosedCurve != null) &&
                (Overlaps(closedCurve.EnclosingClosedCurve)))
            {
                closedCurve = closedCurve.EnclosingClosedCurve;
            }

            if (!ContainsEnclosedClosedCurve(closedCurve)) AddEnclosedClosedCurve(closedCurve);
        }

        /// <summary>
        /// Descends from closedCurve into the first enclosed child that overlaps this curve,
        /// recursively, and takes the deepest match as the enclosing curve. Example: if A encloses
        /// B, B encloses C, and only B overlaps this curve, the result is B.
        /// </summary>
        private void SetEnclosingClosedCurveInnermost(ClosedCurveBase closedCurve)
        {
            foreach (ClosedCurveBase enclosed in closedCurve.EnclosedClosedCurves)
            {
                if (enclosed.Overlaps(this))
                {
                    SetEnclosingClosedCurveInnermost(enclosed);
                    return;
                }
            }

            EnclosingClosedCurve_Internal = closedCurve;
        }

        /// <summary>
        /// Queries the container for objects of the given type inside this curve's bounds and
        /// handles each closed curve found both ways: one that overlaps this curve becomes the
        /// start of the downward search for the innermost enclosing curve, and one this curve
        /// overlaps becomes a candidate for the outermost enclosed curve.
        /// </summary>
        internal void DetermineEnclosure(Type type)
        {
            MapObjectContainer container = MapObjectContainer;
            Rectangle bounds = Bounds;
            Dictionary<Type, Dictionary<int, MapObject>> intersected = container.GetIntersectedMapObjects(bounds, new Type[] { type }, null);
            if ((type != null) && intersected.ContainsKey(type))
            {
                // Each value of that type is cast to ClosedCurveBase, so the type passed in must
                // be a closed curve type.
                foreach (ClosedCurveBase closedCurve in intersected[type].Values)
                {
                    if (closedCurve.Overlaps(this))
                    {
                        //overeenkomstig de omsluiting waartussen de hinge ligt,
                        //dient dat object in die omsluiting overgenomen te worden

                        SetEnclosingClosedCurveInnermost(closedCurve);
                    }

                    //kijken of er reeds een object in deze omsluiting ligt waardoor we in de omsluiting zouden vallen

                    if (Overlaps(closedCurve))
                    {
                        AddEnclosedClosedCurveOutermost(closedCurve);
                    }
                }
            }
        }

        /// <summary>
        /// Consumes r: the first curve and every curve it chains onto are removed from the list, so
        /// r must hold at least one element. Returns null, after removing the partial curve, when
        /// no curve continues the chain or the curves run out before the loop closes.
        /// </summary>
        public static ClosedCurveCreation Create(MapObjectContainer q, ArrayList r, System.Type s)
        {
            ClosedCurveCreation creation = new ClosedCurveCreation(q.IndexGenerator.RequestIndex(typeof(ClosedCurveCreation)), q);
            OpenCurveBase ocb = (OpenCurveBase)r[0];
            creation.AddOpenCurve(ocb);
            r.RemoveAt(0);

            //start en einde van first moeten gelijk zijn anders word het niets
            Point start = ocb.PointsManual[ocb.PointsManual.Count - 1];
            // The walk begins at the first curve's first point and has to come back to its last
            // point.
            Point current = ocb.PointsManual[0];
            while ((start != current) &&
                (r.Count > 0))
            {
                //zoek nog een openCurveToEvaluate waarvan het eerste of het laatste punt overeenkomt met current
                bool found = false;

                for (int index = 0; index < r.Count; index++)
                {
                    OpenCurveBase candidate = (OpenCurveBase)r[index];

                    // A curve may be met at either end; the first match in list order is taken.
                    if ((current == candidate.PointsManual[0]) ||
                        (current == candidate.PointsManual[candidate.PointsManual.Count - 1]))
                    {
                        ocb = candidate;
                        r.RemoveAt(index);

                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    creation.Remove();
                    return null;
                }

                //indien het laatste punt van ocb gelijk is aan current, dan wordt current dus gelijk aan het eerste punt van ocb
                //indien het eerste punt van ocb gelijk is aan current, dan wordt current dus gelijk aan het laatste punt van ocb

                current = (current == ocb.PointsManual[0]) ? ocb.PointsManual[ocb.PointsManual.Count - 1] : ocb.PointsManual[0];

                creation.AddOpenCurve(ocb);
            }

            if (start != current)
            {
                creation.Remove();
                return null;
            }

            creation.DetermineEnclosure(s);

            return creation;
        }

        /// <summary>
        /// Explores the graph of open curves joined at hinge points, keeping a list of partial
        /// curves and always extending the one whose end lies closest to r's end points. The search
        /// stops once two closed loops survive pruning, when nothing is pending, or once 300
        /// partial curves have been created.
        /// </summary>
        public static List<ClosedCurveCreation> Create(MapObjectContainer q, OpenCurve r, System.Type s)
        {
            Dictionary<Point, int> distances = new Dictionary<Point, int>();

            Point point = r.PointsManual[0];
            // Hop counts are seeded from both ends of r, so a point gets its distance to the
            // nearer end.
            CalculateDistances(q, distances, point, 0);

            point = r.PointsManual[r.PointsManual.Count - 1];
            CalculateDistances(q, distances, point, 0);

            List<ClosedCurveCreation> result = new List<ClosedCurveCreation>();
            List<ClosedCurveCreation> pending = new List<ClosedCurveCreation>();

            point = r.PointsManual[0];
            // The starting partial curve has no open curves yet and starts and ends at r's first
            // point, so its first step may take r or any other curve that meets there.
            ClosedCurveCreation creation = new ClosedCurveCreation(q.IndexGenerator.RequestIndex(typeof(ClosedCurveCreation)), q);
            creation.SetStartPoint(point);
            creation.SetEndPoint(point);
            pending.Add(creation);

            int creationCount = 1;

            List<OpenCurve> candidates = new List<OpenCurve>();

            while ((pending.Count > 0) &&
                (result.Count < 2) &&
                (creationCount < 300))
            {
                //bepaal het dichtstbijzijnde punt
                int iClosest = int.MaxValue;
                int indexClosest = int.MinValue;
                int i;

                for (i = 0; i < pending.Count; i++)
                {
                    // Picks the smallest hop count and, on a tie, the partial curve with fewer
                    // open curves. Every end point is reached through the same hinge lookups
                    // CalculateDistances walked, so the dictionary holds it.
                    if ((distances[pending[i].GetEndPoint()] < iClosest) ||
                        ((distances[pending[i].GetEndPoint()] == iClosest) &&
                        (pending[i].OpenCurves.Count < pending[indexClosest].OpenCurves.Count)))
                    {
                        iClosest = distances[pending[i].GetEndPoint()];
                        indexClosest = i;
                    }
                }

                creation = pending[indexClosest];
                pending.RemoveAt(indexClosest);

                //zoek alle opencurves die uitgangspunt gebruiken
                candidates.Clear();
                // All curves meeting at the current end, minus those already used, already
                // excluded on this branch, or listed twice.
                ArrayList hinges = q.GetLijnstukHinges(creation.GetEndPoint(), typeof(Lijnstuk), false);
                foreach (Lijnstuk lijnstuk in hinges)
                {
                    OpenCurve openCurve = (OpenCurve)lijnstuk.OpenCurve;
                    if ((openCurve != null) &&
                        (!candidates.Contains(openCurve)) &&
                        (!creation.ContainsOpenCurve(openCurve)) &&
                        (!creation.ContainsExcludedOpenCurve(openCurve)))
                    {
                        candidates.Add(openCurve);
                    }
                }

                // A dead end: the partial curve is discarded and not put back in the pending list.
                if (candidates.Count == 0)
                {
                    //sluit op niks aan : opruimen
                    creation.Remove();
                }
                else
                {
                    // Taken before any candidate is added, so sibling curves are excluded only at
                    // junctions after the first step.
                    bool hasOpenCurves = (creation.OpenCurves.Count > 0);

                    for (int index = 0; index < candidates.Count; index++)
                    {
                        ClosedCurveCreation target = null;

                        // Every candidate but the last forks a copy of the still unchanged partial
                        // curve; the last reuses the original, which is why it must come last.
                        if (index == (candidates.Count - 1))
                        {
                            target = creation;
                        }
                        else
                        {
                            target = new ClosedCurveCreation(q.IndexGenerator.RequestIndex(typeof(ClosedCurveCreation)), q, creation);
                            creationCount++;
                        }

                        OpenCurve candidate = candidates[index];
                        target.AddOpenCurve(candidate);

                        if (hasOpenCurves)
                        {
                            // Every branch records its siblings as excluded, so it cannot turn
                            // into them later and a loop that encloses one of them is dropped.
                            foreach (OpenCurve other in candidates)
                            {
                                if (other != candidate) target.AddExcludedOpenCurve(other);
                            }
                        }

                        // The end moves to the candidate's other end point, whichever end was
                        // reached.
                        target.SetEndPoint((target.GetEndPoint() == candidate.PointsManual[0]) ? candidate.PointsManual[candidate.PointsManual.Count - 1] : candidate.PointsManual[0]);

                        if (target.GetStartPoint() == target.GetEndPoint())
                        {
                            result.Add(target);

                            // Pruning can remove earlier results as well, so result.Count may fall
                            // again.
                            RemoveDuplicateClosedCurves(result);
                        }
                        else
                        {
                            pending.Add(target);
                        }
                    }
                }
            }

            // Partial curves still pending when the search stops are discarded.
            for (int i = 0; i < pending.Count; i++)
            {
                creation = pending[i];
                creation.Remove();
            }

            foreach (ClosedCurveCreation closed in result)
            {
                closed.DetermineEnclosure(s);
            }

            return result;
        }

        /// <summary>
        /// Prunes in three passes: drop each creation built from exactly the same open curves as a
        /// closed curve already attached to one of those curves, then keep only the first of
        /// creations with equal open curve sets, then drop each creation that has an excluded curve
        /// inside it. Sets are equal when their counts match and every curve of one is in the
        /// other.
        /// </summary>
        private static void RemoveDuplicateClosedCurves(List<ClosedCurveCreation> creations)
        {
            List<ClosedCurveBase> existing = new List<ClosedCurveBase>();

            foreach (ClosedCurveCreation creation in creations)
            {
                foreach (OpenCurve openCurve in creation.OpenCurves)
                {
                    foreach (ClosedCurve closedCurve in openCurve.ClosedCurves)
                    {
                        if (!existing.Contains(closedCurve)) existing.Add(closedCurve);
                    }
                }
            }

            foreach (ClosedCurveBase existingClosedCurve in existing)
            {
                //check if a closedcurve is our of the same configuration as another one
                //(hence: these to closedcurves are the same)
                //(this is not detected in the isomorphic checking)

                int index = 0;
                while (index < creations.Count)
                {
                    ClosedCurveCreation candidate = creations[index];
                    bool different = (candidate.OpenCurves.Count != existingClosedCurve.OpenCurves.Count);
                    if (!different)
                    {
                        foreach (OpenCurve openCurve in existingClosedCurve.OpenCurves)
                        {
                            if (!candidate.ContainsOpenCurve(openCurve))
                            {
                                different = true;
                                break;
                            }
                        }
                    }

                    if (!different)
                    {
                        candidate.Remove();
                        creations.RemoveAt(index);
                    }
                    else index++;
                }
            }

            // The survivors are rebuilt into creations so that only earlier ones serve as the
            // reference for duplicates.
            List<ClosedCurveCreation> copy = new List<ClosedCurveCreation>();
            copy.AddRange(creations);

            creations.Clear();

            foreach (ClosedCurveCreation candidate in copy)
            {
                bool duplicate = false;
                foreach (ClosedCurveCreation added in creations)
                {
                    bool different = (added.OpenCurves.Count != candidate.OpenCurves.Count);
                    if (!different)
                    {
                        foreach (OpenCurve openCurve in candidate.OpenCurves)
                        {
                            if (!added.ContainsOpenCurve(openCurve))
                            {
                                different = true;
                                break;
                            }
                        }
                    }

                    if (!different)
                    {
                        duplicate = true;
                        break;
                    }
                }

                if (duplicate) candidate.Remove();
                else creations.Add(candidate);
            }

            for (int i = 0; i < creations.Count; )
            {
                ClosedCurveCreation creation = creations[i];

                //check if the nodes intersect with an existing other node
                bool intersects = false;
                foreach (OpenCurve openCurve in creation.GetExcludedOpenCurves())
                {
                    Point middle = Point.Empty;
                    // A two-point curve is tested at its midpoint; a longer one at its middle
                    // stored point, index 2 of 5 points.
                    if (openCurve.PointsManual.Count == 2)
                    {
                        middle = UtilGraphics.GetPointBetweenPoints(openCurve.PointsManual[0], openCurve.PointsManual[1]);
                    }
                    else
                    {
                        middle = openCurve.PointsManual[openCurve.PointsManual.Count / 2];
                    }

                    // IsVisible tests whether the point falls inside the area of the curve's
                    // outline path.
                    if (creation.GraphicsPathLines.IsVisible(middle))
                    {
                        intersects = true;
                        break;
                    }
                }

                if (intersects)
                {
                    creation.Remove();
                    creations.RemoveAt(i);
                }
                else i++;
            }
        }

        /// <summary>
        /// Depth-first relaxation of hop counts over the hinge graph: a point is revisited only
        /// when reached by a strictly shorter path, so the recursion ends. Example: if P is first
        /// reached at 3 hops and later at 1, its neighbours are updated to 2.
        /// </summary>
        private static void CalculateDistances(MapObjectContainer container, Dictionary<Point, int> distances, Point point, int distance)
        {
            if (distances.ContainsKey(point))
            {
                if (distances[point] <= distance) return;
                else distances[point] = distance;
            }
            else
            {
                distances.Add(point, distance);
            }

            ArrayList hinges = container.GetLijnstukHinges(point, typeof(Lijnstuk), false);
            foreach (Lijnstuk lijnstuk in hinges)
            {
                OpenCurve openCurve = (OpenCurve)(lijnstuk.OpenCurve);
                if (openCurve != null)
                {
                    // Steps to the far end of each curve meeting at point.
                    Point otherPoint = (point == openCurve.PointsManual[0]) ? openCurve.PointsManual[openCurve.PointsManual.Count - 1] : openCurve.PointsManual[0];

                    CalculateDistances(container, distances, otherPoint, distance + 1);
                }
            }
        }

        /// <summary>
        /// Hashtable.Add throws on an Index that is already present, so a curve may be excluded
        /// only once per partial curve.
        /// </summary>
        internal void AddExcludedOpenCurve(OpenCurveBase openCurve)
        {
            excludedOpenCurves.Add(openCurve.Index, openCurve);
            excludedOpenCurvesOrdered.Add(openCurve);
        }

        internal bool ContainsExcludedOpenCurve(OpenCurveBase openCurve)
        {
            return excludedOpenCurves.Contains(openCurve.Index);
        }

        /// <summary>
        /// True only when the curve is the most recently excluded one still in the ordered list.
        /// </summary>
        internal bool IsLastExcludedOpenCurve(OpenCurveBase openCurve)
        {
            if (!excludedOpenCurvesOrdered.Contains(openCurve)) return false;
            return (excludedOpenCurvesOrdered[excludedOpenCurvesOrdered.Count - 1] == openCurve);
        }

        /// <summary>
        /// Affects only the ordering; the curve stays in the lookup that ContainsExcludedOpenCurve
        /// uses.
        /// </summary>
        internal void RemoveExcludedOpenCurveOrder(OpenCurveBase openCurve)
        {
            excludedOpenCurvesOrdered.Remove(openCurve);
        }

        #endregion methods

        #region remove

        /// <summary>
        /// Declared with new, so a call through a ClosedCurveBase reference binds to the base
        /// method directly; both paths end in base.Remove.
        /// </summary>
        public new void Remove()
        {
            base.Remove();
        }

        #endregion remove
    }
}

/*
 * Decides where harbors go on territory coastlines and reshapes coast curves during map
 * generation. PlaceHarbors counts the harbors each territory already has per water body, gathers
 * spaced coast candidates and turns a random share of them into harbors. FindClosestConnection and
 * FindClosestTarget share two scratch point lists: the first method fills both lists and the
 * second reads the target list, so FindClosestTarget is only meaningful inside that call.
 * DistortCoastlines must set the noise range before DistortCoastline reads it. The remaining
 * helpers test which side of a coast is inside and straighten kinks in curve points.
 */
using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Belmebex.GlobalUtil;
using Belmebex.Map;

namespace Belmebex.Map.MapCreation {
	partial class MapGenerator {

		/// <summary>
		/// Skips the first and last point, so a list of two or fewer points always returns false;
		/// only the interior points are checked against the road lists of the GES grid.
		/// </summary>
		private bool HasRoadOnInnerPoints(FastArrayList_Point_ReadOnly points) {
	        for (int index = 1; index < points.Count - 1; index++) {
	            if (EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GES[points[index].X, points[index].Y]._roads.Count > 0) {
	                return true;
	            }
	        }

	        return false;
	    }

		/// <summary>
		/// Returns true when some point of fromCurve can reach a point of toCurve over the same
		/// water body. Each side's nearest point goes into either the harbor or the coast out
		/// parameter, and the other parameter of that pair stays EmptyPoint.
		/// </summary>
		private bool FindClosestConnection(ClosedCurve fromCurve, ClosedCurve toCurve, out Point fromHarbor, out Point toHarbor, out Point fromCoast, out Point toCoast) {
	        fromHarbor = UtilConstants.EmptyPoint;
	        toHarbor = UtilConstants.EmptyPoint;
	        fromCoast = UtilConstants.EmptyPoint;
	        toCoast = UtilConstants.EmptyPoint;

	        // Both scratch lists are cleared before refilling, so nothing from an earlier call
	        // survives; FindClosestTarget scans the second list.
	        this.AJBDNGLKNMMDALJCGIBDNBDANNBCKPEFDCGG.Clear();
	        this.AJBDNGLKNMMDALJCGIBDNBDANNBCKPEFDCGG.Add(fromCurve.LDCCBKKPLHOIPDJJCBPFHONONKLFJDPAMCCF());

	        this.HFMOBDEHBNIMBBFAOEOBJGPBEEGNHEHGGBDD.Clear();
	        this.HFMOBDEHBNIMBBFAOEOBJGPBEEGNHEHGGBDD.Add(toCurve.LDCCBKKPLHOIPDJJCBPFHONONKLFJDPAMCCF());

	        // Three passes loosen the source filter step by step: harbors only, then points
	        // passing ABJOHDJLEKNECCHCEAEHGDJEHINAJKJCLGKE with false, then with true. A harbor in
	        // pass 0 therefore wins even over a closer plain coast point.
	        int count = this.AJBDNGLKNMMDALJCGIBDNBDANNBCKPEFDCGG.Count;
	        for (int pass = 0; pass <= 2; pass++) {
	            double bestDistance = double.MaxValue;
	            // The out values are reset at the start of every pass, so a failed pass leaves
	            // nothing behind and a false result comes with all four set to EmptyPoint.
	            fromHarbor = UtilConstants.EmptyPoint;
	            toHarbor = UtilConstants.EmptyPoint;
	            fromCoast = UtilConstants.EmptyPoint;
	            toCoast = UtilConstants.EmptyPoint;
	            bool found = false;
	            
	            for (int index = 0; index < count; index++) {
	                Point source = this.AJBDNGLKNMMDALJCGIBDNBDANNBCKPEFDCGG[index];
	                if (pass == 0) {
	                    if (!EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.IsHarbor(source)) {
	                    	continue;
	                    }
	                } else if (pass == 1) {
	                    if (!EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.ABJOHDJLEKNECCHCEAEHGDJEHINAJKJCLGKE(source, false)) {
	                        continue;
	                    }
	                } else if (pass == 2) {
	                    if (!EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.ABJOHDJLEKNECCHCEAEHGDJEHINAJKJCLGKE(source, true)) {
	                    	continue;
	                    }
	                }

	                // The water body index comes from the JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM
	                // grid and limits targets to the same water body as the source.
	                int waterIndex = this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[source.X, source.Y]._index_Watermassa;
	                Point target = FindClosestTarget(source, toCurve, waterIndex);

					if (target == UtilConstants.EmptyPoint) {
						continue;
					}

	                double distance = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.CalcDistance(source, target, EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.CrossMapBoundary, false);
	                // Subtracting double.Epsilon leaves the comparison strict, so on equal
	                // distances the first point found is kept.
	                if (distance < bestDistance - double.Epsilon) {
	                    found = true;
	                    bestDistance = distance;
	                    // A source from pass 1 or 2 can still be a harbor, so each end is sorted
	                    // by IsHarbor rather than by the pass number.
	                    if (EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.IsHarbor(source)) {
	                        fromHarbor = source;
	                        fromCoast = UtilConstants.EmptyPoint;
	                    } else {
	                        fromCoast = source;
	                        fromHarbor = UtilConstants.EmptyPoint;
	                    }

	                    if (EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.IsHarbor(target)) {
	                        toHarbor = target;
	                        toCoast = UtilConstants.EmptyPoint;
	                    } else {
	                        toCoast = target;
	                        toHarbor = UtilConstants.EmptyPoint;
	                    }
	                }
	            }
	            // Stops at the first pass that finds any pair; later, looser passes are never
	            // tried.
	            if (found) {
	                return found;
	            }
	        }

	        return false;
	    }


		/// <summary>
		/// Uses the same three-pass filter on the target list that FindClosestConnection filled,
		/// limited to candidates with the given water body index. Returns the nearest candidate of
		/// the first pass that has one, or EmptyPoint.
		/// </summary>
		private Point FindClosestTarget(Point source, ClosedCurve targetCurve, int waterIndex) {
	        int count = this.HFMOBDEHBNIMBBFAOEOBJGPBEEGNHEHGGBDD.Count;

	        for (int pass = 0; pass <= 2; pass++) {
	            Point best = UtilConstants.EmptyPoint;
	            double bestDistance = double.MaxValue;
	            bool found = false;
	            for (int index = 0; index < count; index++) {
	                Point candidate = this.HFMOBDEHBNIMBBFAOEOBJGPBEEGNHEHGGBDD[index];
	                GridElement element = this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[candidate.X, candidate.Y];
	                // Candidates on another water body are skipped in every pass, so a source
	                // never connects across separate water.
	                if (element._index_Watermassa == waterIndex) {
	                    if (pass == 0) {
	                        if (!EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.IsHarbor(candidate)) {
	                        	continue;
	                        }
	                    } else if (pass == 1) {
	                        if (!EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.ABJOHDJLEKNECCHCEAEHGDJEHINAJKJCLGKE(candidate, false)) {
	                            continue;
	                        }
	                    } else if (pass == 2) {
	                        if (!EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.ABJOHDJLEKNECCHCEAEHGDJEHINAJKJCLGKE(candidate, true)) {
	                        	continue;
	                        }
	                    }

	                    double distance = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.CalcDistance(source, candidate, EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.CrossMapBoundary, false);
	                    if (distance < bestDistance - double.Epsilon) {
	                        found = true;
	                        bestDistance = distance;
	                        best = candidate;
	                    }
	                }
	            }
	            if (found) {
	            	return best;
	            }
	        }

	        // Reached only when no candidate in the water body passes any of the three filters.
	        return UtilConstants.EmptyPoint;
	    }

		/// <summary>
		/// Collects coast candidates per water body from each territory's curve, pools the water
		/// bodies that have at least two possible ends, and turns a random share of the pooled
		/// points into harbors. A water body left with one harbor may then get one more.
		/// </summary>
		private void PlaceHarbors() {
			List<Territory> territories = new List<Territory>(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.Territories);
	        // Territories are visited in the order given by the comparer, and that order decides
	        // which territory's points claim the spaced candidate slots first.
	        territories.Sort(new OAFAAABFFLPLLIPMLFLLBPLGKDAGDLKNONMH());
	        int territoryCount = territories.Count;
	        Dictionary<int, int> harborCounts = new Dictionary<int, int>();
	        Dictionary<int, FastArrayList_Point> coastCandidates = new Dictionary<int, FastArrayList_Point>();
	        for (int territoryIndex = 0; territoryIndex < territoryCount; territoryIndex++) {
	            Territory territory = territories[territoryIndex];

	            // The scratch set holds the water body indexes the current territory already has a
	            // harbor or a candidate on, so it is cleared for each territory.
	            this.ENHBCMMJHBBLGDLFLJOKKGMKLKAKBBFIOLCD.Clear();

	            ClosedCurve curve = territory.GetClosedCurveGECenter();
	            FastArrayList_Point_ReadOnly points = curve.LDCCBKKPLHOIPDJJCBPFHONONKLFJDPAMCCF();

	            int pointCount = points.Count;
	            // First loop: counts existing harbors per water body and marks those water bodies
	            // as served for this territory.
	            for (int pointIndex = 0; pointIndex < pointCount; pointIndex++) {
	                Point point = points[pointIndex];
	                if (EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.IsHarbor(point)) {
	                    GridElement element = this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[point.X, point.Y];	                    
	                    if (!this.ENHBCMMJHBBLGDLFLJOKKGMKLKAKBBFIOLCD.Contains(element._index_Watermassa)) {
	                        this.ENHBCMMJHBBLGDLFLJOKKGMKLKAKBBFIOLCD.Add(element._index_Watermassa);
	                    }
	                    if (!harborCounts.ContainsKey(element._index_Watermassa)) {
	                        harborCounts.Add(element._index_Watermassa, 0);
	                    }
	                    harborCounts[element._index_Watermassa] = harborCounts[element._index_Watermassa] + 1;
	                }
	            }


	            // Second loop: for each water body this territory has no harbor on, takes at most
	            // one candidate, because adding the index to the scratch set blocks later points
	            // on the same water.
	            for (int pointIndex = 0; pointIndex < pointCount; pointIndex++) {
	                Point point = points[pointIndex];
	                GridElement element = this.JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[point.X, point.Y];
	                if (!this.ENHBCMMJHBBLGDLFLJOKKGMKLKAKBBFIOLCD.Contains(element._index_Watermassa)) {
	                    bool farEnough = true;
	                    // A point within Manhattan distance 2 of an earlier candidate on the same
	                    // water body is rejected; for example (10,10) is too near (11,11), which
	                    // is at distance 2, but (13,10) at distance 3 is allowed.
	                    if (coastCandidates.ContainsKey(element._index_Watermassa)) {

	                        int candidateCount = coastCandidates[element._index_Watermassa].Count;
	                        for (int candidateIndex = 0; candidateIndex < candidateCount; candidateIndex++) {
	                            if (UtilGraphics.CalcDistance_Manhattan(coastCandidates[element._index_Watermassa][candidateIndex], point) <= 2) {
	                                farEnough = false;
	                                break;
	                            }
	                        }
	                    }

	                    // The index is only marked when the point is actually taken, so a failed
	                    // point lets a later point of the same territory try again.
	                    if (farEnough && EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.ABJOHDJLEKNECCHCEAEHGDJEHINAJKJCLGKE(point, false)) {
	                        this.ENHBCMMJHBBLGDLFLJOKKGMKLKAKBBFIOLCD.Add(element._index_Watermassa);
	                        if (!coastCandidates.ContainsKey(element._index_Watermassa)) {
	                            coastCandidates.Add(element._index_Watermassa, new FastArrayList_Point(2, EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.X - 1, EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.Y - 1, false));
	                        }
	                        coastCandidates[element._index_Watermassa].Add(point);
	                    }
	                }
	            }
	        }

	        // Candidates from a water body with one candidate and no harbor are left out, since
	        // one point on that water has nothing to connect to.
	        FastArrayList_Point selectable = new FastArrayList_Point(2, EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.X - 1, EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.Y - 1, false);
	        foreach (int waterIndex in coastCandidates.Keys) {
	            int total = coastCandidates[waterIndex].Count;
	            if (harborCounts.ContainsKey(waterIndex)) {
	                total += harborCounts[waterIndex];
	            }
	            if (total > 1) {
	                selectable.Add(coastCandidates[waterIndex]);
	            }
	        }

	        System.Random random = GNBPCJCFIFDPFOPGGGLPFLECIJHAFBKMIECD();
	        // Math.Round rounds halves to even, so 5 selectable points with a factor of 0.5 give
	        // 2.5 and then 2 picks.
	        int remaining = (int) Math.Round((float)selectable.Count * this.CIOEHFCBACEJGAPIIDGLLFFFMJAFMMIJFECM);

	        // Each pick is removed from both the pool and its water body's list, so no point is
	        // chosen twice and the last loop draws only from unpicked points.
	        while (selectable.Count > 0 && remaining > 0) {
	            int pick = random.Next(0, selectable.Count);

	            Point chosen = selectable[pick];
	            GridElement chosenElement = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GES[chosen.X, chosen.Y];

	            selectable.RemoveAt(pick);

	            coastCandidates[chosenElement._index_Watermassa].Remove(chosen);
	            remaining--;

	            // The check is repeated because an earlier pick in this loop may have changed the
	            // point's state. A pick that fails the check still uses up one of the remaining
	            // picks.
	            if (EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.ABJOHDJLEKNECCHCEAEHGDJEHINAJKJCLGKE(chosen, false)) {
	                EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MNNMCBFCJLCPIKJPCKENCHBGDFLPAAHODJLL(chosen, true);
	                if (!harborCounts.ContainsKey(chosenElement._index_Watermassa)) {
	                    harborCounts.Add(chosenElement._index_Watermassa, 0);
	                }
	                harborCounts[chosenElement._index_Watermassa] = harborCounts[chosenElement._index_Watermassa] + 1;
	            }
	        }

	        // A water body with exactly one harbor gets one extra random candidate, so the lone
	        // harbor has a partner. Points placed here are not added to the counts.
	        foreach (int waterIndex in harborCounts.Keys) {
	            if (harborCounts[waterIndex] == 1 && coastCandidates.ContainsKey(waterIndex) && coastCandidates[waterIndex].Count > 0) {
	                int pick = random.Next(0, coastCandidates[waterIndex].Count);
	                Point extra = coastCandidates[waterIndex][pick];
	                if (EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.ABJOHDJLEKNECCHCEAEHGDJEHINAJKJCLGKE(extra, false)) {
	                    EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MNNMCBFCJLCPIKJPCKENCHBGDFLPAAHODJLL(extra, true);
	                }
	            }
	        }
	    }
        
        /// <summary>
        /// Derives a noise range from the corner offsets in GECalculator. It then collects all
        /// curves of type Kust and runs the two per-curve steps around a single
        /// DGHBNIMFHBOPNABBLCNFPDPGGGGDHKBDNHKB call.
        /// </summary>
        private void DistortCoastlines() {
		    this.CIBIEHDJKJOBFCJMPLMDGDIJHKEGMKKDJIFI = new Dictionary<OpenCurve, bool>();

		    // The center lies halfway between the X of corners 5 and 2 at corner 5's Y; with X
		    // values 0 and 40 the center X is 20 and the first range is 19.
		    int centerX = (EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.HoekpuntenStartMapDelta[5].X + EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.HoekpuntenStartMapDelta[2].X)/2;
		    int centerY = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.HoekpuntenStartMapDelta[5].Y;
		    this.KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD = Math.Abs(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.HoekpuntenStartMapDelta[5].X - centerX) - 1;

		    // Every corner lowers the range to its own distance from the center, taken as the
		    // larger axis gap minus one.
		    foreach (HoekpuntLokatie corner in Enum.GetValues(typeof(HoekpuntLokatie))) {
		        int deltaX = Math.Abs(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.HoekpuntenStartMapDelta[(int) corner].X - centerX) - 1;
		        int deltaY = Math.Abs(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.HoekpuntenStartMapDelta[(int) corner].Y - centerY) - 1;

		        int delta = deltaX > deltaY ? deltaX : deltaY;
		        if (delta < this.KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD) {
		            this.KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD = delta;
		        }

		        foreach (HoekpuntLokatie otherCorner in Enum.GetValues(typeof(HoekpuntLokatie))) {
		            if (corner != otherCorner) {
		                deltaX = Math.Abs(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.HoekpuntenStartMapDelta[(int) corner].X - EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.HoekpuntenStartMapDelta[(int) otherCorner].X) - 1;
		                deltaY = Math.Abs(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.HoekpuntenStartMapDelta[(int) corner].Y - EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GECalculator.HoekpuntenStartMapDelta[(int) otherCorner].Y) - 1;

		                delta = deltaX > deltaY ? deltaX : deltaY;
		                // Then to half the larger axis gap to any other corner, with integer
		                // division; a gap of 9 gives 4, so noise from two corners cannot overlap.
		                if (delta / 2 < this.KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD) {
		                    this.KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD = delta / 2;
		                }
		            }
		        }
		    }

		    // The coast curves are gathered into their own list first, and every curve gets the
		    // first step before DGHBNIMFHBOPNABBLCNFPDPGGGGDHKBDNHKB runs once and the second step
		    // follows.
		    ArrayList allCurves = new ArrayList(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.PCACNECOKEADALHPFFAIDGCADFDNLODJPEGA());
		    ArrayList coastCurves = new ArrayList();
		    foreach (OpenCurve curve in allCurves) {
		        if (curve.Type == OpenCurveType.Kust) {
		            coastCurves.Add(curve);
		        }
		    }

		    foreach (OpenCurve curve in coastCurves) {
		        this.ECINJIGJKPKOIBKKILKCBEAKEBJPLHIPBEOI(curve);
		    }
		    this.DGHBNIMFHBOPNABBLCNFPDPGGGGDHKBDNHKB();

		    foreach (OpenCurve curve in coastCurves) {
		        this.PEBOFDNLJGOOHOBINEMPPGPFOHHPCEGNEHLN(curve);
		    }
		}

		/// <summary>
		/// Moves each interior point of the curve by Perlin noise in [-range, range] on both axes,
		/// changes the point list in place and hands the result to
		/// BCEOOPDGJJBOLDNJGIKLGECFFEGFNNJMKFJE.
		/// </summary>
		private void DistortCoastline(OpenCurve curve) {
		    int range = this.KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD;
		    FastArrayList_Point points = curve.PointsManual;
		    int count = points.Count;
		    // The first and last points are never moved, so the curve keeps its end positions.
		    for (int index = 1; index < count - 1; index++) {
		        Point point = points[index];
		        // a point on the map edge stays there, as the warped coast keeps its edge segments (AdjustCurve)
		        if (EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.IsOnEdge(point)) continue;
		        // X samples the noise at the map's Perlin offset and Y at the raw point, so the
		        // two offsets come from different parts of the field and do not move together.
		        int offsetX = UtilPerlinNoise.PerlinNoiseCalcNoise2(point.X + EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.PerlinNoiseOffset.X, point.Y + EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.PerlinNoiseOffset.Y, -range, range, 1, 10000.0);
		        int offsetY = UtilPerlinNoise.PerlinNoiseCalcNoise2(point.X, point.Y, -range, range, 1, 10000.0);
		        points[index] = new Point(point.X + offsetX, point.Y + offsetY);
		    }
		    this.BCEOOPDGJJBOLDNJGIKLGECFFEGFNNJMKFJE(curve, points);
		}
	    
		/// <summary>
		/// Tests one side of a Kust curve's first segment: a probe point on the segment is turned
		/// 90 degrees about the segment's midpoint, then tested against the curve's first closed
		/// curve. Other curve types, and Kust curves without closed curves, give true.
		/// </summary>
		private bool IsNormalInsideCurve(OpenCurve curve) {
		    if (curve.Type == OpenCurveType.Kust) {
		        FastArrayList_Point points = curve.PointsManual;
		        // Needs at least two points. The probe starts halfway between the midpoint and the
		        // second point, three quarters of the way along the segment.
		        Point middle = UtilGraphics.GetPointBetweenPoints(points[0], points[1]);
		        Point[] probe = new Point[] {UtilGraphics.GetPointBetweenPoints(middle, points[1])};

		        // On very short segments the probe can round onto the midpoint, and turning it
		        // there would leave it in place, so the second point is used instead.
		        if (probe[0] == middle) {
					probe[0] = points[1];
		        }

		        // The matrix is a shared field, so Reset clears earlier turns first. With midpoint
		        // (2,0) and probe (3,0), a 90 degree turn gives (2,1).
		        this.LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.Reset();
		        this.LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.RotateAt(90.0f, new PointF(middle.X, middle.Y), MatrixOrder.Append);
		        this.LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.TransformPoints(probe);

		        // Only the first closed curve is tested; the loop returns on its first pass.
		        foreach (ClosedCurve closedCurve in curve.ClosedCurves) {
		            return closedCurve.GraphicsPathLines.IsVisible(probe[0]);
		        }
		    } else {
		        return true;
		    }

		    return true;
		}
	    
		/// <summary>
		/// Walks from start toward end by step, comparing each segment's X direction with the next
		/// one's. Where it flips and the segment runs up-right or down-left, the next point gets
		/// the current X, giving a vertical step.
		/// </summary>
		private void FixCoastReversals(OpenCurve curve, int start, int end, int step) {
		    FastArrayList_Point points = curve.PointsManual;

		    // end must be reachable from start in whole steps, and both must be valid indexes,
		    // because points[index + step] is read up to end.
		    for (int index = start; index != end; index += step) {
		        Point current = points[index];
		        Point next = points[index + step];

		        int deltaX = next.X - current.X;
		        int nextDeltaX = deltaX;
		        int deltaY = next.Y - current.Y;

		        // The last segment has no follower, so its X direction is compared with itself and
		        // it is never counted as reversed.
		        if (index + step != end) {
		            Point afterNext = points[index + 2 * step];
		            nextDeltaX = afterNext.X - points[index + step].X;
		        }

		        // A zero X change on either segment never counts as a reversal.
		        bool reversed = deltaX != 0 && nextDeltaX != 0 && !(deltaX / Math.Abs(deltaX) == nextDeltaX / Math.Abs(nextDeltaX));
		        // Points change in place, so the next step uses the moved point: current (5,10),
		        // next (8,7) and after (6,6) flip X direction, so next becomes (5,7).
		        if (reversed && deltaX > 0 && deltaY < 0) {
		            int shift = current.X - next.X;
		            points[index + step] = new Point(next.X + shift, next.Y);
		        }

		        if (reversed && deltaX < 0 && deltaY > 0) {
		            int shift = current.X - next.X;
		            points[index + step] = new Point(next.X + shift, next.Y);
		        }
		    }
		}
	    
		/// <summary>
		/// Finds points where both neighbours share one X while the point's Y differs from both of
		/// them. The point is moved randomly along X toward the neighbours' column, using the
		/// shared random generator.
		/// </summary>
		private void JitterVerticalSpikes(FastArrayList_Point points, int start, int end, int step) {
		    for (int index = start; index != end; index += step) {
		        // The start point is skipped because it has no previous neighbour; end is never
		        // visited, but points[index + step] still reads it, so it must be a valid index.
		        if (index != start && index != end) {
		            Point previous = points[index - step];

		            if (previous.X == points[index + step].X) {
				        Point before = points[index - step];
				        if (before.Y != points[index].Y) {
				            Point after = points[index + step];

				            if (after.Y != points[index].Y) {
				                Point reference = points[index - step];

				                // The shift range runs from about 1/1.3 of the gap up to the full
				                // gap: a gap of 6 gives a shift of 5 or 6, and a gap of 0 gives 0.
				                int upper = reference.X - points[index].X;
				                int lower = (int) Math.Round(upper / 1.3f);

				                // For a negative gap the rounded share is the larger value, so the
				                // bounds are swapped: -6 gives the range -6 to -5.
				                if (upper < 0) {
				                    int swap = lower;
				                    lower = upper;
				                    upper = swap;
				                }

				                // Next excludes its upper bound, so the +1 keeps the full gap as a
				                // possible shift.
				                int shift = this.DIFGPOPFMIBMPMBICKPJIMMGKNDFBBDGBNMD.Next(lower, upper + 1);
				                points[index] = new Point(points[index].X + shift, points[index].Y);
				            }
				        }
				    }
		        }
		    }
		}
	}
}

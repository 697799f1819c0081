/*
 * Validates and builds undoable edits to a map's network of Lijnstukken, the OpenCurves that chain
 * them and the ClosedCurves those curves bound, plus removal of rectangle images and editor
 * objects. The Is...Allowed checks query the shared _mapObjectContainer for overlaps and
 * crossings, building trial geometry only in a local container. CreateLijnstuk_Move and
 * RemoveMapObjects_Move apply each redo MoveAtom through DoMoveAtom as soon as it is made, so
 * later queries see the edited map. Each matching inverse atom is inserted at the front of a
 * second list. Running that list at the end reverses the steps newest-first, and both lists go
 * into the returned Move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;
using Belmebex.Map.RectangleImage;

namespace Belmebex.Map
{
    /// <summary>
    /// The class Map holds the objects of a map and creates
    /// the moves that change them.
    /// </summary>
    public partial class Map
    {
        /// <summary>
        /// Accepts a new Lijnstuk from q to r only when it crosses no other Lijnstuk except at its
        /// own ends and no single Lijnstuk is already found at both ends. Equal points are rejected
        /// first, then each end must pass the single-point overload before any geometry is tested.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsCreateLijnstukAllowed(Point q, Point r)
        {
            if (q == r) return false;
            if (!IsCreateLijnstukAllowed(q)) return false;
            if (!IsCreateLijnstukAllowed(r)) return false;

            // Exclude Lijnstukken with a hinge point
            // on the new Lijnstuk.
            // This is necessary to allow inserting
            // Lijnstukken on an existing Lijnstuk.
            var excludeList = new ArrayList();
            excludeList.AddRange(_mapObjectContainer.GetLijnstukHinges(q, typeof(Lijnstuk), false));
            excludeList.AddRange(_mapObjectContainer.GetLijnstukHinges(r, typeof(Lijnstuk), false));

            // Only Lijnstukken whose bounds meet the rectangle spanned by q and r are fetched; the
            // exact crossing is then tested against the new line's slope equation.
            Rectangle bounds = UtilGraphics.CalculateBounds(q, r);
            var slopeEquation = new SlopeEquation(q, r);
            Dictionary<Type, Dictionary<Int32, MapObject>> list =
                _mapObjectContainer.GetIntersectedMapObjects(bounds, new Type[] { typeof(Lijnstuk) }, null);

            if (list.ContainsKey(typeof(Lijnstuk)))
            {
                foreach (Lijnstuk lijnstuk in list[typeof(Lijnstuk)].Values)
                {
                    if (!excludeList.Contains(lijnstuk))
                    {
                        Point intersection = UtilGraphics.CalcSlopeEquationsIntersection(lijnstuk.SlopeEquation, slopeEquation);
                        // A crossing exactly at q or r is allowed, which lets an end land in the
                        // middle of an existing Lijnstuk that CreateLijnstuk_Move then splits; any
                        // other crossing point rejects. EmptyPoint is the no-intersection result
                        // being screened out.
                        if (intersection != UtilConstants.EmptyPoint && intersection != q && intersection != r)
                            return false;
                    }
                }
            }

            // Every Lijnstuk found at q and at r goes into one list; any entry appearing twice,
            // such as one Lijnstuk reported at both ends, means an existing Lijnstuk already
            // connects or spans both points, so the new one is rejected.
            ArrayList connectedLijnstukken = new ArrayList();
            connectedLijnstukken.AddRange(_mapObjectContainer.GetLijnstukken(q, typeof(Lijnstuk)));
            connectedLijnstukken.AddRange(_mapObjectContainer.GetLijnstukken(r, typeof(Lijnstuk)));
            for (Int32 i = 0; i < connectedLijnstukken.Count; i++)
                for (Int32 j = i + 1; j < connectedLijnstukken.Count; j++)
                    if (connectedLijnstukken[i] == connectedLijnstukken[j])
                        return false;

            return true;
        }

        /// <summary>
        /// Checks dragging the hinge at q to r by turning the pair into an offset and asking
        /// IsMoveMapObjectsAllowed about that single point with no rectangle images; for q (10,20)
        /// and r (15,18) the offset is (5,-2). ChangeHinge_Move builds the same arguments, so the
        /// check and the move agree.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsChangeHingeAllowed(Point q, Point r)
        {
            Point offset = new Point(r.X - q.X, r.Y - q.Y);

            FastArrayList_Point hinges = new FastArrayList_Point(1, _pixelBounds.X, _pixelBounds.Y, false);
            hinges.Add(q);
            return IsMoveMapObjectsAllowed(hinges, new ArrayList(), offset);
        }

        /// <summary>
        /// Determines whether a list of <see cref="MapObject"/> objects
        /// can be moved to a new position without causing
        /// an overlap of the rectangle images with eachother
        /// and without causing an intersection of the lijnstukken.</summary>
        /// <param name="q">The list of <see cref="Point"/> objects identifying
        /// which <see cref="Lijnstuk"/> objects need to be moved
        /// (together with every <see cref="Lijnstuk"/> with a hinge point
        /// at these positions).</param>
        /// <param name="r">The list of <see cref="MapObject"/> objects to be moved.</param>
        /// <param name="s">The x and y offsets.</param>
        /// <returns>A <see cref="Boolean"/> value
        /// specifying whether the <see cref="MapObject"/>
        /// are allowed to be moved to a new position.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsMoveMapObjectsAllowed(FastArrayList_Point_ReadOnly q, ArrayList r, Point s)
        {
            // Works in three stages and stops at the first failure: moved rectangle images must
            // not overlap unmoved ones, every Lijnstuk with a hinge in q is rebuilt at its shifted
            // position, and each rebuilt one must keep a nonzero length and cross no Lijnstuk
            // outside the moved set and its own neighbors. The Hashtable keys Lijnstukken by
            // Index, so one with both hinges in q is handled once.
            var lijnstukken = new Hashtable();
            var imaginaryLijnstukken = new ArrayList();
            // Trial Lijnstukken are attached to this local container, not to _mapObjectContainer,
            // so building them leaves the real map untouched.
            MapObjectContainer imaginaryMapObjectContainer = new MapObjectContainer(1, _pixelBounds);

            foreach (RectangleImage.Base rectangleImage in r)
            {
                // Rectangle is a struct, so Offset shifts this local copy only; the image keeps
                // its current bounds.
                Rectangle rectangle = rectangleImage.Bounds;
                rectangle.Offset(s);
                Dictionary<Type, Dictionary<Int32, MapObject>> list =
                    _mapObjectContainer.GetIntersectedMapObjects(rectangle, new Type[] { typeof(RectangleImage.Base) }, null);
                if (list.ContainsKey(typeof(RectangleImage.Base)))
                {
                    foreach (RectangleImage.Base rectangleImage2 in list[typeof(RectangleImage.Base)].Values)
                    {
                        // Images in r move together, so their current positions are no obstacle
                        // and are skipped.
                        if (!r.Contains(rectangleImage2))
                        {
                            // The container query only narrows the candidates; this exact bounds
                            // test decides the overlap.
                            if (rectangleImage2.Bounds.IntersectsWith(rectangle))
                                return false;
                        }
                    }
                }
            }

            for (Int32 i = 0; i < q.Count; i++)
            {
                Point point = q[i];
                ArrayList list = _mapObjectContainer.GetLijnstukHinges(point, typeof(Lijnstuk), false);
                foreach (Lijnstuk lijnstuk in list)
                {
                    if (!lijnstukken.ContainsKey(lijnstuk.Index))
                        lijnstukken.Add(lijnstuk.Index, lijnstuk);
                }
            }

            foreach (Lijnstuk lijnstuk in lijnstukken.Values)
            {
                Point hingeManual0 = lijnstuk.GetPointManual(0);
                // Only ends listed in q move; the other end stays fixed. A Lijnstuk from (0,0) to
                // (10,0), with q holding (10,0) and s of (5,-2), becomes (0,0) to (15,-2).
                hingeManual0 = q.Contains(hingeManual0) ? new Point(hingeManual0.X + s.X, hingeManual0.Y + s.Y) : hingeManual0;
                Point hingeManual1 = lijnstuk.GetPointManual(1);
                hingeManual1 = q.Contains(hingeManual1) ? new Point(hingeManual1.X + s.X, hingeManual1.Y + s.Y) : hingeManual1;
                imaginaryLijnstukken.Add(new Lijnstuk(lijnstuk.Index, hingeManual0, hingeManual1, imaginaryMapObjectContainer));
            }

            foreach (Lijnstuk lijnstuk in imaginaryLijnstukken)
            {
                // A zero length arises when both ends land on the same point, for example when a
                // hinge is dragged onto the far end of its own Lijnstuk.
                if (lijnstuk.LengthIsZero())
                    return false;

                Dictionary<Type, Dictionary<Int32, MapObject>> list =
                    _mapObjectContainer.GetIntersectedMapObjects(lijnstuk.Bounds, new Type[] { typeof(Lijnstuk) }, null);
                // Neighbors are read from the real Lijnstuk with the same Index, since the trial
                // copy lives in the other container.
                ArrayList neighbors = _mapObjectContainer.GetLijnstuk(lijnstuk.Index).Neighbors;
                if (list.ContainsKey(typeof(Lijnstuk)))
                {
                    foreach (Lijnstuk lijnstuk2 in list[typeof(Lijnstuk)].Values)
                    {
                        // Moved Lijnstukken are skipped because their old positions will vanish,
                        // and neighbors because they share a hinge with this one. Unlike
                        // IsCreateLijnstukAllowed, any crossing with a remaining Lijnstuk rejects,
                        // even one at an end point.
                        if (!lijnstukken.ContainsKey(lijnstuk2.Index) && !neighbors.Contains(lijnstuk2))
                        {
                            Point intersection = UtilGraphics.CalcSlopeEquationsIntersection(lijnstuk2.SlopeEquation, lijnstuk.SlopeEquation);
                            if (intersection != UtilConstants.EmptyPoint)
                                return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A hinge can be added at q only when exactly one Lijnstuk is found there, the one that
        /// would be split; zero or several give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean IsAddHingeAllowed(Point q)
        {
            return _mapObjectContainer.GetLijnstukken(q, typeof(Lijnstuk)).Count == 1;
        }

        /// <summary>
        /// Creates a <see cref="Move"/> object for a <see cref="Lijnstuk"/>.
        /// </summary>
        /// <param name="q">A <see cref="Point"/> on one side of the new <see cref="Lijnstuk"/> object.</param>
        /// <param name="r">A <see cref="Point"/> on another side of the new <see cref="Lijnstuk"/> object.</param>
        /// <returns>Returns a <see cref="Move"/> object to
        /// be used as the redo operation's parameter.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Move CreateLijnstuk_Move(Point q, Point r)
        {
            // Returns null with the map unchanged when the check fails; otherwise every step below
            // is applied at once and reverted at the end.
            if (!IsCreateLijnstukAllowed(q, r))
                return null;

            // Determine all the new MoveAtom objects and the new MapObject objects
            // and put them in the right execution order.
            var newMoveAtoms = new ArrayList();
            // newMoveAtoms holds redo atoms in execution order, while newMapObjects holds their
            // inverses, each inserted at index 0 so the list runs newest-first. newLijnstukIndices
            // collects Lijnstukken that may still need an OpenCurve.
            var newMapObjects = new ArrayList();
            var newLijnstukIndices = new ArrayList();

            MoveAtom moveAtom = null;
            foreach (Point hinge in new Object[] { q, r })
            {
                // Split an existing Lijnstuk on which the hinge of the new Lijnstuk lies
                ArrayList list = _mapObjectContainer.GetLijnstukken(hinge, typeof(Lijnstuk));

                // Count 0 means the end lies on no Lijnstuk. Count 1 means it touches exactly one,
                // which is split only if the end is not already one of its hinges. Count 3 throws,
                // and any other count falls through with no split.
                switch (list.Count)
                {
                    case 0:
                        break;
                    case 1:
                        {
                            Lijnstuk oldLijnstuk = (Lijnstuk)list[0];
                            if (oldLijnstuk.GetPointManual(0) != hinge && oldLijnstuk.GetPointManual(1) != hinge)
                            {
                                // The two halves run from the hinge to each old end and keep the
                                // old Lijnstuk's OpenCurve index, or Int32.MinValue when it has
                                // none. For an old Lijnstuk from (0,0) to (10,0) and an end at
                                // (4,0), the halves are (4,0)-(0,0) and (4,0)-(10,0).
                                Int32 index0 = _mapObjectContainer.IndexGenerator.RequestIndex(typeof(Lijnstuk));
                                Int32 index1 = _mapObjectContainer.IndexGenerator.RequestIndex(typeof(Lijnstuk));

                                MoveAtom moveAtom2 = Lijnstuk_CreateMoveAtom(index0, hinge, oldLijnstuk.GetPointManual(0), oldLijnstuk.OpenCurve == null ? Int32.MinValue : oldLijnstuk.OpenCurve.Index);
                                MoveAtom moveAtom3 = Lijnstuk_CreateMoveAtom(index1, hinge, oldLijnstuk.GetPointManual(1), oldLijnstuk.OpenCurve == null ? Int32.MinValue : oldLijnstuk.OpenCurve.Index);

                                moveAtom = Lijnstuk_RemoveMoveAtom(oldLijnstuk.Index);

                                newMoveAtoms.Add(moveAtom);
                                newMoveAtoms.Add(moveAtom2);
                                newMoveAtoms.Add(moveAtom3);

                                // Inserting at the front gives the undo order remove index1,
                                // remove index0, then recreate the old Lijnstuk, which is the
                                // reverse of the redo order.
                                newMapObjects.Insert(0, Lijnstuk_CreateMoveAtom(oldLijnstuk));
                                newMapObjects.Insert(0, Lijnstuk_RemoveMoveAtom(index0));
                                newMapObjects.Insert(0, Lijnstuk_RemoveMoveAtom(index1));

                                // The split is applied now so that the second end and the new
                                // Lijnstuk see the two halves instead of the old Lijnstuk.
                                DoMoveAtom(moveAtom);
                                DoMoveAtom(moveAtom2);
                                DoMoveAtom(moveAtom3);

                                newLijnstukIndices.Add(index0);
                                newLijnstukIndices.Add(index1);
                            }
                            break;
                        }
                    case 3:
                        throw new Exception("CreateLijnstuk_Move error");
                }
            }

            Int32 newIndex = _mapObjectContainer.IndexGenerator.RequestIndex(typeof(Lijnstuk));
            // The new Lijnstuk starts with no OpenCurve (Int32.MinValue); curves are attached in
            // the steps below.
            moveAtom = Lijnstuk_CreateMoveAtom(newIndex, q, r, Int32.MinValue);
            newMoveAtoms.Add(moveAtom);
            newMapObjects.Insert(0, Lijnstuk_RemoveMoveAtom(newIndex));
            DoMoveAtom(moveAtom);
            ArrayList openCurves = new ArrayList();
            for (Int32 l = 0; l < 2; l++)
            {
                Point point = new[] { q, r }[l];
                // With the new Lijnstuk applied, a hinge reporting three Lijnstukken is a junction
                // where it meets two others, and the chain through that point must be cut. Zero
                // throws, since the new Lijnstuk itself ends here, and any other count needs no
                // curve split.
                ArrayList hinges1 = _mapObjectContainer.GetLijnstukHinges(point, typeof(Lijnstuk), true);
                switch (hinges1.Count)
                {
                    case 0:
                        throw new Exception("CreateLijnstuk_Move error");
                    case 3:
                        break;
                    default:
                        continue;
                }
                for (Int32 i = 0; i < hinges1.Count; i++)
                {
                    if (((Lijnstuk)hinges1[i]).Index == newIndex)
                    {
                        // Removing the new Lijnstuk leaves the two older ones. The OpenCurve of
                        // the first is taken as the chain cut by the junction, and each curve is
                        // queued once even when both ends touch it.
                        hinges1.RemoveAt(i);
                        break;
                    }
                }
                OpenCurve openCurve = (OpenCurve)((Lijnstuk)hinges1[0]).OpenCurve;
                if (openCurve != null && !openCurves.Contains(openCurve))
                    openCurves.Add(openCurve);
            }

            foreach (OpenCurve openCurve in openCurves)
            {
                // The old OpenCurve is neutralised first and then replaced by one OpenCurve per
                // stretch between junctions, each keeping the old curve's ClosedCurves; an atom
                // restoring the old curve is queued for undo.
                ArrayList openCurveMoveAtoms = new ArrayList();
                openCurveMoveAtoms.Add(OpenCurveNeutral(openCurve.Index));
                newMapObjects.Insert(0, OpenCurveMoveAtom(openCurve));

                Int32 startIndex = Int32.MinValue;
                Int32 pointIndex = 0;
                Int32 m = 0;
                // The walk starts at point 0 and wraps around PointsManual. The first three-way
                // hinge only marks a start, and each later one closes a stretch. m counts
                // Lijnstukken already covered, so the loop ends once every Lijnstuk of the curve
                // belongs to a stretch. With junctions at points 1 and 4 of six points, the
                // stretches are 1 to 4 and 4 around to 1.
                while (m < openCurve.Lijnstukken.Count)
                {
                    Point p = ((FastArrayList_Point_ReadOnly)openCurve.PointsManual)[pointIndex];

                    ArrayList hinges2 = _mapObjectContainer.GetLijnstukHinges(p, typeof(Lijnstuk), false);
                    if (hinges2.Count == 3)
                    {
                        if (startIndex == Int32.MinValue)
                        {
                            startIndex = pointIndex;
                        }
                        else
                        {
                            Int32 endIndex = pointIndex;

                            Int32 newIndex2 = _mapObjectContainer.IndexGenerator.RequestIndex(typeof(OpenCurve));

                            ArrayList partition = openCurve.GetLijnstukken(startIndex, endIndex);
                            m += partition.Count;
                            // An empty stretch would leave m unchanged and the walk could not
                            // finish, so it throws instead.
                            if (partition.Count == 0)
                                throw new Exception("CreateLijnstuk_Move error");

                            openCurveMoveAtoms.Add(OpenCurveMoveAtom(newIndex2, MapObject.MapObjectsToInts(partition), MapObject.MapObjectsToInts(openCurve.ClosedCurves), 0));
                            newMapObjects.Insert(0, OpenCurveNeutral(newIndex2));

                            startIndex = endIndex;
                        }
                    }
                    pointIndex++;
                    if (pointIndex == ((FastArrayList_Base)openCurve.PointsManual).Count)
                        pointIndex = 0;
                }
                // These atoms run only after the walk, so PointsManual and the hinge counts are
                // read from the unchanged curve throughout.
                for (Int32 k = 0; k < openCurveMoveAtoms.Count; k++)
                    DoMoveAtom((MoveAtom)openCurveMoveAtoms[k]);
                newMoveAtoms.AddRange(openCurveMoveAtoms);
            }

            newLijnstukIndices.Add(newIndex);

            // Split halves and the new Lijnstuk that have no OpenCurve get one if
            // OpenCurveCreation finds a chain for them; a null result leaves them without one.
            foreach (Int32 index in newLijnstukIndices)
            {
                Lijnstuk lijnstuk = _mapObjectContainer.GetLijnstuk(index);
                if (lijnstuk.OpenCurve == null)
                {
                    OpenCurveCreation openCurveCreation = OpenCurveCreation.Create(_mapObjectContainer, lijnstuk);
                    if (openCurveCreation != null)
                    {
                        Int32 openCurveIndex = _mapObjectContainer.IndexGenerator.RequestIndex(typeof(OpenCurve));

                        MoveAtom moveAtom4 = OpenCurveMoveAtom(openCurveIndex, MapObject.MapObjectsToInts(openCurveCreation.Lijnstukken), MapObject.MapObjectsToInts(openCurveCreation.ClosedCurves), 0);

                        newMoveAtoms.Add(moveAtom4);
                        newMapObjects.Insert(0, OpenCurveNeutral(openCurveIndex));
                        DoMoveAtom(moveAtom4);
                    }
                }
            }

            // Only when the new Lijnstuk lies on an OpenCurve can it close regions:
            // ClosedCurveCreation yields the curves to create, and GetClosedCurvesToModify yields
            // the existing ones they replace.
            if (_mapObjectContainer.GetLijnstuk(newIndex).OpenCurve != null)
            {
                List<ClosedCurveCreation> closedCurveCreations =
                    ClosedCurveCreation.Create(_mapObjectContainer, (OpenCurve)_mapObjectContainer.GetLijnstuk(newIndex).OpenCurve, typeof(ClosedCurve));
                List<ClosedCurve> closedCurves = GetClosedCurvesToModify(closedCurveCreations);

                // Determine whether all the closed curves belong to the same territory.
                Boolean createSelected = true;
                // createSelected stays true only if every pair shares one Territory, and two null
                // territories count as equal. In that case territoryIndex takes that territory's
                // index, otherwise Int32.MinValue. A Lijnstuk splitting a region of territory 7
                // gives both parts territory 7, while curves of territories 7 and 9 leave the new
                // curves without one.
                foreach (ClosedCurve closedCurve_1 in closedCurves)
                {
                    foreach (ClosedCurve closedCurve_2 in closedCurves)
                    {
                        if (closedCurve_1 != closedCurve_2 && closedCurve_1.Territory != closedCurve_2.Territory)
                        {
                            createSelected = false;
                        }
                    }
                }

                Int32 territoryIndex = Int32.MinValue;
                foreach (ClosedCurve closedCurve in closedCurves)
                {
                    if (createSelected && closedCurve.Territory != null)
                        territoryIndex = closedCurve.Territory.Index;
                    // Each replaced ClosedCurve is neutralised, with an atom restoring it queued
                    // for undo.
                    MoveAtom moveAtom3 = ClosedCurveNeutral(closedCurve.Index);
                    newMoveAtoms.Add(moveAtom3);
                    newMapObjects.Insert(0, ClosedCurveMoveAtom(closedCurve));
                    DoMoveAtom(moveAtom3);
                }

                foreach (ClosedCurveCreation closedCurveCreation2 in closedCurveCreations)
                {
                    // Each new ClosedCurve gets a fresh index, the shared territory index, its
                    // open and enclosed curves, and its enclosing curve, or Int32.MinValue when
                    // there is none.
                    Int32 newIndex2 = _mapObjectContainer.IndexGenerator.RequestIndex(typeof(ClosedCurve));

                    MoveAtom moveAtom4 = ClosedCurveMoveAtom(
                        newIndex2,
                        MapObject.MapObjectsToInts(closedCurveCreation2.OpenCurves),
                        territoryIndex,
                        MapObject.MapObjectsToInts(closedCurveCreation2.EnclosedClosedCurves),
                        closedCurveCreation2.EnclosingClosedCurve == null ? Int32.MinValue : closedCurveCreation2.EnclosingClosedCurve.Index);

                    newMoveAtoms.Add(moveAtom4);
                    newMapObjects.Insert(0, ClosedCurveNeutral(newIndex2));
                    DoMoveAtom(moveAtom4);
                    closedCurveCreation2.Remove();
                }
            }

            // Running the inverses newest-first reverses every applied step, so the method returns
            // with the map as it found it; the returned Move carries both lists plus newIndex.
            for (Int32 n = 0; n < newMapObjects.Count; n++)
                DoMoveAtom((MoveAtom)newMapObjects[n]);

            return new Move(MoveType.CreateLijnstuk, newMoveAtoms, newMapObjects, NextUniqueID(), false, true, newIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Move RemoveEditorRoad_Move(Editor.Road q)
        {
            // Passes the road as the only object in the second of RemoveMapObjects_Move's five
            // lists, leaving the others empty.
            ArrayList list1 = new ArrayList();
            list1.Add(q);
            return RemoveMapObjects_Move(
                new ArrayList(),            // Lijnstukken
                list1,                      // Editor.Road
                new ArrayList(),            // Editor.Harbor
                new ArrayList(),            // Editor.CC_GeCenter
                new ArrayList());           // RectangleImage.Base
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Move RemoveEditorHarbor_Move(Editor.Harbor q)
        {
            // Passes the harbor as the only object in the third list, leaving the others empty.
            ArrayList list1 = new ArrayList();
            list1.Add(q);
            return RemoveMapObjects_Move(
                new ArrayList(),            // Lijnstukken
                new ArrayList(),            // Editor.Road
                list1,                      // Editor.Harbor
                new ArrayList(),            // Editor.CC_GeCenter
                new ArrayList());           // RectangleImage.Base
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Move RemoveEditorCC_GeCenter_Move(Editor.CC_GeCenter q)
        {
            // Passes the object as the only entry in the fourth list, leaving the others empty.
            ArrayList list1 = new ArrayList();
            list1.Add(q);
            return RemoveMapObjects_Move(
                new ArrayList(),            // Lijnstukken
                new ArrayList(),            // Editor.Road
                new ArrayList(),            // Editor.Harbor
                list1,                      // Editor.CC_GeCenter
                new ArrayList());           // RectangleImage.Base
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Move RemoveMapObjects_Move(ICollection q, ICollection r, ICollection s, ICollection t, ICollection u)
        {
            // Removes rectangle images, roads, harbors and CC_GeCenter objects, then Lijnstukken,
            // repairing the curves around each removed Lijnstuk. Like CreateLijnstuk_Move, it
            // applies each atom at once and reverts them all at the end. Parameter order: q
            // Lijnstukken, r roads, s harbors, t CC_GeCenter objects, u rectangle images.
            var newMoveAtoms = new ArrayList();
            var newMapObjects = new ArrayList();
            // The Lijnstukken are copied into an ArrayList so Contains can test whether a Lijnstuk
            // met at a hinge is itself being removed.
            var lijnstukken = new ArrayList(q);

            MoveAtom moveAtomLast = null;

            // Each simple object needs only one remove atom, with a create atom that rebuilds the
            // object as its inverse.
            foreach (RectangleImage.Base rectangleImage in u)
            {
                moveAtomLast = RectangleImage_RemoveMoveAtom(rectangleImage.Index);
                newMoveAtoms.Add(moveAtomLast);
                newMapObjects.Insert(0, RectangleImage_CreateMoveAtom(rectangleImage));
                DoMoveAtom(moveAtomLast);
            }
            foreach (Editor.Road editorObject in r)
            {
                moveAtomLast = EditorRoad_RemoveMoveAtom(editorObject.Index);
                newMoveAtoms.Add(moveAtomLast);
                newMapObjects.Insert(0, EditorRoad_CreateMoveAtom(editorObject));
                DoMoveAtom(moveAtomLast);
            }
            foreach (Editor.Harbor editorObject in s)
            {
                moveAtomLast = EditorHarbor_RemoveMoveAtom(editorObject.Index);
                newMoveAtoms.Add(moveAtomLast);
                newMapObjects.Insert(0, EditorHarbor_CreateMoveAtom(editorObject));
                DoMoveAtom(moveAtomLast);
            }
            foreach (Editor.CC_GeCenter editorObject in t)
            {
                moveAtomLast = EditorCC_GeCenter_RemoveMoveAtom(editorObject.Index);
                newMoveAtoms.Add(moveAtomLast);
                newMapObjects.Insert(0, EditorCC_GeCenter_CreateMoveAtom(editorObject));
                DoMoveAtom(moveAtomLast);
            }
            foreach (Lijnstuk lijnstuk in lijnstukken)
            {
                ArrayList neighborClosedCurves = null, unregisteredClosedCurves = null;
                Int32 territoryIndex = Int32.MinValue, enclosingClosedCurveIndex = Int32.MinValue;

                if (lijnstuk.OpenCurve != null)
                {
                    // A Lijnstuk whose OpenCurve borders exactly two ClosedCurves separates two
                    // regions that merge once it goes. What the merged ClosedCurve needs is
                    // gathered here, before anything is removed.
                    if (lijnstuk.OpenCurve.ClosedCurves.Count == 2)
                    {
                        neighborClosedCurves = new ArrayList();
                        unregisteredClosedCurves = new ArrayList();

                        Int32 i2 = 0;
                        ClosedCurve[] closedCurves = new ClosedCurve[2];
                        foreach (ClosedCurve closedCurve in lijnstuk.OpenCurve.ClosedCurves)
                        {
                            closedCurves[i2] = closedCurve;
                            i2++;

                            // neighborClosedCurves collects the other OpenCurves of both regions,
                            // each once, and unregisteredClosedCurves collects the curves both
                            // regions enclose; together they describe the merged region.
                            foreach (OpenCurve openCurve in closedCurve.OpenCurves)
                                if (openCurve != lijnstuk.OpenCurve && !neighborClosedCurves.Contains(openCurve))
                                    neighborClosedCurves.Add(openCurve);
                            unregisteredClosedCurves.AddRange(closedCurve.EnclosedClosedCurves);
                        }

                        // The merged region keeps a territory only when both regions share a
                        // non-null one; otherwise it gets Int32.MinValue. The enclosing curve is
                        // taken from the first region.
                        territoryIndex = closedCurves[0].Territory == closedCurves[1].Territory ?
                            (closedCurves[0].Territory == null ? Int32.MinValue : closedCurves[0].Territory.Index) :
                            Int32.MinValue;

                        enclosingClosedCurveIndex = closedCurves[0].EnclosingClosedCurve == null ? Int32.MinValue : closedCurves[0].EnclosingClosedCurve.Index;
                    }

                    // Remove ClosedCurves as well
                    ArrayList closedCurves2 = new ArrayList(lijnstuk.OpenCurve.ClosedCurves);
                    // Every ClosedCurve on the OpenCurve is neutralised, then the OpenCurve, then
                    // the Lijnstuk itself. The copy is iterated so that atoms applied inside the
                    // loop cannot change the sequence being enumerated.
                    foreach (ClosedCurve closedCurve in closedCurves2)
                    {
                        moveAtomLast = ClosedCurveNeutral(closedCurve.Index);
                        newMoveAtoms.Add(moveAtomLast);
                        newMapObjects.Insert(0, ClosedCurveMoveAtom(closedCurve));
                        DoMoveAtom(moveAtomLast);
                    }

                    moveAtomLast = OpenCurveNeutral(lijnstuk.OpenCurve.Index);
                    newMoveAtoms.Add(moveAtomLast);
                    newMapObjects.Insert(0, OpenCurveMoveAtom((OpenCurve)lijnstuk.OpenCurve));
                    DoMoveAtom(moveAtomLast);
                }

                moveAtomLast = Lijnstuk_RemoveMoveAtom(lijnstuk.Index);
                newMoveAtoms.Add(moveAtomLast);
                newMapObjects.Insert(0, Lijnstuk_CreateMoveAtom(lijnstuk));
                DoMoveAtom(moveAtomLast);

                // After removal, each former hinge is checked again against the Lijnstukken that
                // remain there.
                for (Int32 j = 0; j < lijnstuk.PointsManualLength(); j++)
                {
                    Point point = lijnstuk.GetPointManual(j);
                    ArrayList hinges = _mapObjectContainer.GetLijnstukHinges(point, typeof(Lijnstuk), true);
                    switch (hinges.Count)
                    {
                        case 0:
                            break;
                        case 1:
                            break;
                        // Two remaining Lijnstukken meeting at a former junction are joined: both
                        // lose their OpenCurves and are removed, and one straight Lijnstuk runs
                        // between their far ends. With A-P and P-B left at P, the result is A-B,
                        // and P is no longer a hinge. This is skipped when either of the two is
                        // also being removed.
                        case 2:
                            if (!lijnstukken.Contains(hinges[0]) && !lijnstukken.Contains(hinges[1]))
                            {
                                ArrayList closedCurves = new ArrayList();

                                // Remove the OpenCurves and the Lijnstukken meeting at this hinge.
                                if (((Lijnstuk)hinges[0]).OpenCurve != null)
                                    closedCurves.AddRange(((Lijnstuk)hinges[0]).OpenCurve.ClosedCurves);

                                foreach (Lijnstuk lijnstuk2 in hinges)
                                {
                                    if (lijnstuk2.OpenCurve != null)
                                    {
                                        // The replaced OpenCurve leaves the outline list, and the
                                        // new one is added below; the null-conditional calls skip
                                        // both when no merge is being prepared.
                                        neighborClosedCurves?.Remove(lijnstuk2.OpenCurve);

                                        moveAtomLast = OpenCurveNeutral(lijnstuk2.OpenCurve.Index);
                                        newMoveAtoms.Add(moveAtomLast);
                                        newMapObjects.Insert(0, OpenCurveMoveAtom((OpenCurve)lijnstuk2.OpenCurve));
                                        DoMoveAtom(moveAtomLast);
                                    }

                                    moveAtomLast = Lijnstuk_RemoveMoveAtom(lijnstuk2.Index);
                                    newMoveAtoms.Add(moveAtomLast);
                                    newMapObjects.Insert(0, Lijnstuk_CreateMoveAtom(lijnstuk2));
                                    DoMoveAtom(moveAtomLast);
                                }

                                // Add a new Lijnstuk between the far ends of the two removed Lijnstukken
                                Int32 newIndex = _mapObjectContainer.IndexGenerator.RequestIndex(typeof(Lijnstuk));

                                // The far end is whichever hinge of each Lijnstuk is not the
                                // shared point.
                                Point pointA = ((Lijnstuk)hinges[0]).GetPointManual(0) == point ? ((Lijnstuk)hinges[0]).GetPointManual(1) : ((Lijnstuk)hinges[0]).GetPointManual(0);
                                Point pointB = ((Lijnstuk)hinges[1]).GetPointManual(0) == point ? ((Lijnstuk)hinges[1]).GetPointManual(1) : ((Lijnstuk)hinges[1]).GetPointManual(0);

                                moveAtomLast = Lijnstuk_CreateMoveAtom(newIndex, pointA, pointB, Int32.MinValue);
                                newMoveAtoms.Add(moveAtomLast);
                                newMapObjects.Insert(0, Lijnstuk_RemoveMoveAtom(newIndex));
                                DoMoveAtom(moveAtomLast);

                                Lijnstuk lijnstuk1 = _mapObjectContainer.GetLijnstuk(newIndex);
                                OpenCurveCreation openCurveCreation = OpenCurveCreation.Create(_mapObjectContainer, lijnstuk1);
                                if (openCurveCreation != null)
                                {
                                    Int32 newIndex2 = _mapObjectContainer.IndexGenerator.RequestIndex(typeof(OpenCurve));

                                    // The new OpenCurve inherits the ClosedCurves of hinges[0]'s
                                    // old OpenCurve, gathered before that curve was neutralised.
                                    moveAtomLast = OpenCurveMoveAtom(newIndex2, MapObject.MapObjectsToInts(openCurveCreation.Lijnstukken), MapObject.MapObjectsToInts(closedCurves), 0);
                                    newMoveAtoms.Add(moveAtomLast);
                                    newMapObjects.Insert(0, OpenCurveNeutral(newIndex2));
                                    DoMoveAtom(moveAtomLast);

                                    OpenCurve openCurve3 = _mapObjectContainer.GetOpenCurve(newIndex2);
                                    neighborClosedCurves?.Add(openCurve3);
                                }
                            }
                            break;
                        case 3:
                            throw new Exception("RemoveLijnstukken_Move error");
                    }
                }

                // With the outline gathered, one ClosedCurve is created for the merged region,
                // carrying the territory, enclosed curves and enclosing curve found before
                // removal. A null creation result adds nothing.
                if (neighborClosedCurves != null)
                {
                    ClosedCurveCreation closedCurveCreation = ClosedCurveCreation.Create(_mapObjectContainer, neighborClosedCurves, null);
                    if (closedCurveCreation != null)
                    {
                        Int32 newIndex2 = _mapObjectContainer.IndexGenerator.RequestIndex(typeof(ClosedCurve));

                        moveAtomLast = ClosedCurveMoveAtom(newIndex2, MapObject.MapObjectsToInts(closedCurveCreation.OpenCurves), territoryIndex,
                            MapObject.MapObjectsToInts(unregisteredClosedCurves), enclosingClosedCurveIndex);
                        newMoveAtoms.Add(moveAtomLast);
                        newMapObjects.Insert(0, ClosedCurveNeutral(newIndex2));
                        DoMoveAtom(moveAtomLast);

                        closedCurveCreation.Remove();
                    }
                }
            }

            // The inverses run newest-first, undoing every applied step before the Move is
            // returned.
            for (Int32 k = 0; k < newMapObjects.Count; k++)
                DoMoveAtom((MoveAtom)newMapObjects[k]);

            return new Move(MoveType.RemoveMapObjects, newMoveAtoms, newMapObjects, NextUniqueID(), false, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Move ChangeHinge_Move(Point q, Point r)
        {
            // Uses the same offset and one-point list as IsChangeHingeAllowed, so
            // MoveMapObjects_Move receives exactly what was checked.
            Point offset = new Point(r.X - q.X, r.Y - q.Y);

            FastArrayList_Point hinges = new FastArrayList_Point(1, _pixelBounds.X, _pixelBounds.Y, false);
            hinges.Add(q);
            return MoveMapObjects_Move(hinges, new ArrayList(), offset);
        }
    }
}

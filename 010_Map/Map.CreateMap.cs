/*
 * Builds Map instances and encodes map edits as MoveAtom records. The three CreateMap overloads
 * lead to the Map constructor: the field-list overload packs its arguments into NewMapSettings and
 * calls the settings overload, which builds the map and then runs MapCreation.MapGenerator on it.
 * The Point overload builds a map with null settings and runs no generator. Most encoder methods
 * put an object's index and data into a jagged int array, plus an object array for strings, colors
 * or points, tagged with a MoveAtomType. Object-taking overloads read the fields and delegate to
 * the raw-value overloads. Private helpers collect connected territories, read the last move's ID,
 * find the closed curves affected by changed open curves, raise MapModified and drop cached state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Belmebex.GlobalUtil;
using Belmebex.Map.RectangleImage;
using Belmebex.Map.Editor;

namespace Belmebex.Map
{
    public partial class Map
    {
        #region Properties

        public LongitudeLatitudeDrawType DrawLatitudeType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _drawLatitudeType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _drawLatitudeType = value; }
        }

        /// <summary>
        /// Plain pass-through to a backing field, with no range check. Nothing here clamps the
        /// percentage, so out-of-range values are stored as given.
        /// </summary>
        public float PercHarbors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _percHarbors; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _percHarbors = value; }
        }

        public float PercRoads
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _percRoads; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _percRoads = value; }
        }

        #endregion

        #region CreateMap

        /// <summary>
        /// Maakt een nieuwe kaart
        /// </summary>
        /// <param name="size">De gridgrootte van de kaart</param>
        /// <param name="pixelgrootte">De grootte van iedere cel in pixels</param>
        /// <param name="crossMapBoundary">Of teritoria, die aan de rand van de kaart liggen
        /// verbonden zijn met teritoria die aan de andere kant van de kaart liggen.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Map CreateMap(Point size, Point pixelgrootte, bool crossMapBoundary)
        {
            // Null settings and no MapGenerator call is what separates this overload from the
            // settings overload below.
            Map map = new Map(size, pixelgrootte, crossMapBoundary, null);

            return map;
        }

        /// <summary>
        /// Maakt een nieuwe kaart
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Map CreateMap(NewMapSettings settings)
        {
            // The grid is always square because GridGrootte is used for both axes: GridGrootte 40
            // gives a 40 by 40 grid. PixelGrootte stays a Point, so its X and Y can differ.
            Map map = new Map(new Point(settings.GridGrootte, settings.GridGrootte), settings.PixelGrootte, settings.CrossMapBoundary, settings);
            // The generator is constructed only for its effect on map, and the reference is
            // discarded. It receives SeedOutput, while the field-list overload below fills
            // SeedInput.
            new MapCreation.MapGenerator(map, settings.SeedOutput, settings.PercKristTovCond, settings.PercTerritory, settings.PercHarbors, settings.PercRoads, settings.CountTerritories, settings.CountContinents);

            // Set after generation, so only maps made through settings get this fixed creator
            // string here. The Point overload leaves Creator as the constructor set it.
            map.Creator = "Belmebex";

            return map;
        }

        /// <summary>
        /// Kijkt naar individuele variabelen en geeft die door aan de grote CreateMap functie
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Map CreateMap(int griddivision, Point pixelgrootte, bool crossMapBoundary, int seed, float percKristTovCond, float percTerritory, float percHarbors, float percRoads, int countTerritories, int countContinents)
        {
            // No argument is validated before it goes into the settings. The values are copied
            // field by field, and griddivision becomes the side of the square grid.
            NewMapSettings settings = new NewMapSettings();

            settings.CountContinents = countContinents;
            settings.CountTerritories = countTerritories;
            settings.CrossMapBoundary = crossMapBoundary;
            settings.GridGrootte = griddivision;
            settings.PercKristTovCond = percKristTovCond;
            settings.PercTerritory = percTerritory;
            settings.PercHarbors = percHarbors;
            settings.PercRoads = percRoads;
            settings.PixelGrootte = pixelgrootte;
            // The seed is stored as SeedInput; CreateMap(settings) passes SeedOutput on to the
            // generator.
            settings.SeedInput = seed;

            return CreateMap(settings);
        }

        #endregion

        #region Internal

        /// <summary>
        /// Depth-first flood fill over Neighbors that collects every territory reachable from the
        /// start through territories whose Continent is not null. It does not check that the
        /// neighbours share one continent. The Contains check stops the recursion on cycles.
        /// Example: in the chain A-B-C-D where D has no continent, starting at A yields A, B, C.
        /// Recursion depth grows with the length of the path, so a very large connected area
        /// deepens the call stack.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillWithNewContinent(FastArrayList_IIndex nieuwContinent, Territory territory)
        {
            if (territory.Continent == null || nieuwContinent.Contains(territory)) return;

            nieuwContinent.Add(territory);
            foreach (Territory _territory in territory.Neighbors) FillWithNewContinent(nieuwContinent, _territory);
        }

        /// <summary>
        /// Returns the UniqueID of the move at _lastMove, for example history[2] when _lastMove is
        /// 2. A value of -1 marks an empty history, and then null is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private UniqueID NextUniqueID()
        {
            if (this._lastMove == -1) return null;

            return this._movesHistory[this._lastMove].UniqueID;
        }

        /// <summary>
        /// Works in three passes. It collects the distinct open curves of all creations, then every
        /// closed curve that uses any of them. It then keeps only closed curves that both consist
        /// wholly of those open curves and enclose one of the other changed open curves. The result
        /// keeps first-seen order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ClosedCurve> GetClosedCurvesToModify(List<ClosedCurveCreation> closedCurveCreation)
        {
            //Algemene list van alle openCurves
            ArrayList _openCurves = new ArrayList();

            //De return value functie
            List<ClosedCurve> closedCurvesModifiedTotaal = new List<ClosedCurve>();

            //Vul algemene lijst met alle openCurves
            foreach (ClosedCurveCreation _closedCurveCreation in closedCurveCreation)
            {
                // ArrayList.Contains scans linearly, so this de-duplication is quadratic in the
                // number of open curves.
                foreach (OpenCurve _openCurve in _closedCurveCreation.OpenCurves)
                {
                    if (!_openCurves.Contains(_openCurve)) _openCurves.Add(_openCurve);
                }
            }


            //////////////////////////////////////////////////////////////
            //Vul algemene lijst met alle ClosedCurves waar minstens
            //een openkromme van die gaat wijzigen instaan
            //////////////////////////////////////////////////////////////
            foreach (OpenCurve _openCurve in _openCurves)
            {
                // At this point the list is a superset: any closed curve touching a single changed
                // open curve is included.
                foreach (ClosedCurve _closedCurve in _openCurve.ClosedCurves)
                {
                    if (!closedCurvesModifiedTotaal.Contains(_closedCurve)) closedCurvesModifiedTotaal.Add(_closedCurve);
                }
            }
            //////////////////////////////////////////////////////////////
            //Klaar
            //////////////////////////////////////////////////////////////


            //////////////////////////////////////////////////////////////
            //Algemene lijst bevat momenteel zowel ook ClosedCurves die
            //niet wijzigen bij deze move omdat all
            //hun openCurves niet wijzigen. (hele lijn was niet geklikt)
            //Verwijderen die ClosedCurves uit de algemene lijst
            //////////////////////////////////////////////////////////////
            int i = 0;
            // A manual index is used because RemoveAt shifts later items down. i advances only
            // when the current item is kept, so no item is skipped.
            while (i < closedCurvesModifiedTotaal.Count)
            {
                ClosedCurve _closedCurve = closedCurvesModifiedTotaal[i];

                // Fails as soon as one of the curve's own open curves is outside the changed set;
                // such a curve is then removed.
                bool allOpenCurvesModified = true;
                foreach (OpenCurve _openCurve in _closedCurve.OpenCurves)
                {
                    if (_openCurves.Contains(_openCurve) == false)
                    {
                        allOpenCurvesModified = false;
                        break;
                    }
                }

                // Even a fully changed curve stays only if at least one changed open curve that is
                // not its own lies inside its path.
                bool enclosed = false;
                if (allOpenCurvesModified)
                {
                    foreach (OpenCurve _openCurve in _openCurves)
                    {
                        // The curve's own borders are skipped; only other changed curves are
                        // tested for enclosure.
                        if (_closedCurve.ContainsOpenCurve(_openCurve) == true) continue;

                        Point pointBetween;

                        // A two-point curve uses the midpoint from UtilGraphics. Longer curves
                        // take the middle manual point by integer division: Count 5 gives index 2,
                        // and Count 4 also gives index 2.
                        if (_openCurve.PointsManual.Count == 2)
                        {
                            pointBetween = UtilGraphics.GetPointBetweenPoints(_openCurve.PointsManual[0], _openCurve.PointsManual[1]);
                        }
                        else
                        {
                            pointBetween = _openCurve.PointsManual[_openCurve.PointsManual.Count / 2];
                        }

                        // GraphicsPath.IsVisible tests whether the point lies in the area filled
                        // by the path, so one interior sample point decides enclosure.
                        if (_closedCurve.GraphicsPathLines.IsVisible(pointBetween) == true)
                        {
                            enclosed = true;
                            break;
                        }
                    }
                }

                // Kept curves advance i; removed ones leave i unchanged, so the next item is
                // tested at the same index.
                if (enclosed) i++;
                else closedCurvesModifiedTotaal.RemoveAt(i);
            }
            //////////////////////////////////////////////////////////////
            //Klaar
            //////////////////////////////////////////////////////////////

            return closedCurvesModifiedTotaal;
        }

        /// <summary>
        /// The null check avoids a NullReferenceException when no handler is subscribed to
        /// MapModified.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMapModified(MapObjectModifiedType modifiedType, MapModificationType modificationType)
        {
            if (MapModified != null)
            {
                MapModified(modifiedType, modificationType);
            }
        }


        /// <summary>
        /// Resets derived and cached state. The flags are set so that code checking them sees the
        /// fog-of-war update as not done and finalizing as needed again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearSouvenirs()
        {
            this._updateFOWCompleted = false;
            this._finalizeNeeded = true;
            // The collections are set to null rather than emptied, so any reader until they are
            // rebuilt must handle null.
            this._territories = null;
            this._continents = null;
            this._roads = null;
            this._harbors = null;


            // The ranking-game mark is cleared together with the other derived state.
            this._usedInRankingGame = false;

            _ges_SurfaceObjects = null;

            _regionCCKusten = null;
            _regionCCKusten_Cliffs = null;
            _regionSea = null;
        }
        #endregion

        #region Moves encoden

        #region Lijnstuk

        /// <summary>
        /// Reads the index and both manual points. A segment with no OpenCurve is encoded as
        /// int.MinValue, because the int rows cannot hold null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Lijnstuk_CreateMoveAtom(Lijnstuk lijnstuk)
        {
            return Lijnstuk_CreateMoveAtom(lijnstuk.Index, lijnstuk.GetPointManual(0), lijnstuk.GetPointManual(1), lijnstuk.OpenCurve == null ? int.MinValue : lijnstuk.OpenCurve.Index);
        }

        /// <summary>
        /// Row layout: [index], [x1, y1], [x2, y2], [openCurveIndex]. Example: index 7 from (10,20)
        /// to (30,40) on curve 3 encodes as {7},{10,20},{30,40},{3}.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Lijnstuk_CreateMoveAtom(int index, Point punt1, Point punt2, int openCurveIndex)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index},
                new int[] { punt1.X, punt1.Y },
                new int[] { punt2.X, punt2.Y },
                new int[] { openCurveIndex}
            };

            return new MoveAtom(MoveAtomType.CreateLijnstuk, _encode);
        }




        /// <summary>
        /// Removal carries only the index in a single one-element row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Lijnstuk_RemoveMoveAtom(int index)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index}
            };

            return new MoveAtom(MoveAtomType.RemoveLijnstuk, _encode);
        }

        #endregion

        #region OpenCurve

        /// <summary>
        /// Related objects are flattened to index arrays by MapObject.MapObjectsToInts, and the
        /// CreatedBy enum is stored as its int value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom OpenCurveMoveAtom(OpenCurve openCurve)
        {
            return OpenCurveMoveAtom(openCurve.Index, MapObject.MapObjectsToInts(openCurve.Lijnstukken), MapObject.MapObjectsToInts(openCurve.ClosedCurves), (int)openCurve.CreatedBy);
        }

        /// <summary>
        /// Rows: [index], segment indexes, closed-curve indexes, [creator]. The two middle rows
        /// vary in length, so a reader must go by row position, not by size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom OpenCurveMoveAtom(int index, int[] lijnstukIndexen, int[] closedCurveIndexen, int creator)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index},
                lijnstukIndexen,
                closedCurveIndexen,
                new int[] { creator }
            };

            return new MoveAtom(MoveAtomType.CreateOpenCurve, _encode);
        }




        /// <summary>
        /// Despite its name, this emits a RemoveOpenCurve atom holding only the index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom OpenCurveNeutral(int index)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index}
            };

            return new MoveAtom(MoveAtomType.RemoveOpenCurve, _encode);
        }

        #endregion

        #region ClosedCurve

        /// <summary>
        /// A missing Territory or EnclosingClosedCurve becomes int.MinValue, the same sentinel the
        /// segment encoder uses for a missing open curve.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom ClosedCurveMoveAtom(ClosedCurve closedCurve)
        {
            return ClosedCurveMoveAtom(closedCurve.Index, MapObject.MapObjectsToInts(closedCurve.OpenCurves), closedCurve.Territory == null ? int.MinValue : closedCurve.Territory.Index, MapObject.MapObjectsToInts(closedCurve.EnclosedClosedCurves), closedCurve.EnclosingClosedCurve == null ? int.MinValue : closedCurve.EnclosingClosedCurve.Index);
        }

        /// <summary>
        /// Five rows in fixed order: [index], open-curve indexes, [territory], enclosed
        /// closed-curve indexes, [enclosing]. Rows two and four vary in length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom ClosedCurveMoveAtom(int index, int[] openCurveIndexen, int territoryIndex, int[] enclosedClosedCurves, int enclosingClosedCurve)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index},
                openCurveIndexen,
                new int[] { territoryIndex},
                enclosedClosedCurves,
                new int[] { enclosingClosedCurve}
            };

            return new MoveAtom(MoveAtomType.CreateClosedCurve, _encode);
        }




        /// <summary>
        /// Both values sit in one two-element row, unlike the create atoms, which put each value in
        /// its own row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom ClosedCurve_SetTerritoryMoveAtom(int closedCurveIndex, int territoryIndex)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { closedCurveIndex, territoryIndex}
            };

            return new MoveAtom(MoveAtomType.SetClosedCurveTerritory, _encode);
        }




        /// <summary>
        /// The Landscape enum is stored as its int value beside the closed-curve index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom ClosedCurve_SetLandscapeMoveAtom(int closedCurveIndex, Landscape landscape)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { closedCurveIndex, (int)landscape}
            };

            return new MoveAtom(MoveAtomType.SetClosedCurveLandscape, _encode);
        }




        /// <summary>
        /// Emits a RemoveClosedCurve atom holding only the index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom ClosedCurveNeutral(int index)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index}
            };

            return new MoveAtom(MoveAtomType.RemoveClosedCurve, _encode);
        }

        #endregion

        #region Editor

        #region Road

        /// <summary>
        /// Same pattern as the segment encoder, but the index and the two manual points are all it
        /// reads; no open-curve reference is included.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom EditorRoad_CreateMoveAtom(Editor.Road road)
        {
            return EditorRoad_CreateMoveAtom(road.Index, road.GetPointManual(0), road.GetPointManual(1));
        }

        /// <summary>
        /// Three rows: [index], [x1, y1], [x2, y2]. The trailing commas in the initializers add no
        /// extra row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom EditorRoad_CreateMoveAtom(int index, Point punt1, Point punt2)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index},
                new int[] { punt1.X, punt1.Y },
                new int[] { punt2.X, punt2.Y },
            };

            return new MoveAtom(MoveAtomType.CreateEditorRoad, _encode);
        }




        /// <summary>
        /// Removal carries only the road index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom EditorRoad_RemoveMoveAtom(int index)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index},
            };

            return new MoveAtom(MoveAtomType.RemoveEditorRoad, _encode);
        }

        #endregion

        #region Harbor

        /// <summary>
        /// The position comes from the harbor's PGE point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom EditorHarbor_CreateMoveAtom(Editor.Harbor harbor)
        {
            return EditorHarbor_CreateMoveAtom(harbor.Index, harbor.PGE);
        }

        /// <summary>
        /// Two rows: [index], [x, y].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom EditorHarbor_CreateMoveAtom(int index, Point punt)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index},
                new int[] { punt.X, punt.Y },
            };

            return new MoveAtom(MoveAtomType.CreateEditorHarbor, _encode);
        }




        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom EditorHarbor_RemoveMoveAtom(int index)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index},
            };

            return new MoveAtom(MoveAtomType.RemoveEditorHarbor, _encode);
        }

        #endregion

        #region CC_GeCenter

        /// <summary>
        /// Same two-row layout as the harbor encoder; only the MoveAtomType tells the two apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom EditorCC_GeCenter_CreateMoveAtom(CC_GeCenter cc_geCenter)
        {
            return EditorCC_GeCenter_CreateMoveAtom(cc_geCenter.Index, cc_geCenter.PGE);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom EditorCC_GeCenter_CreateMoveAtom(int index, Point punt)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index},
                new int[] { punt.X, punt.Y },
            };

            return new MoveAtom(MoveAtomType.CreateEditorCC_GeCenter, _encode);
        }




        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom EditorCC_GeCenter_RemoveMoveAtom(int index)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index},
            };

            return new MoveAtom(MoveAtomType.RemoveEditorCC_GeCenter, _encode);
        }

        #endregion

        #region Surface

        /// <summary>
        /// The only editor encoder here without an index: the change is keyed by the point itself,
        /// with rows [x, y], [surface].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Surface_MoveAtom(Point punt, int surface)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { punt.X, punt.Y },
                new int[] { surface },
            };

            return new MoveAtom(MoveAtomType.SetSurface, _encode);
        }

        #endregion

        #endregion

        #region Territory

        /// <summary>
        /// Copies the closed-curve indexes in the enumeration order of ClosedCurves into an array
        /// of exactly Count elements. A missing continent becomes int.MinValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Territory_CreateMoveAtom(Territory territory)
        {
            int[] closedCurveIndexen = new int[territory.ClosedCurves.Count];

            int ctr = 0;
            foreach (ClosedCurve closedCurve in territory.ClosedCurves)
            {
                closedCurveIndexen[ctr] = closedCurve.Index;
                ctr++;
            }

            return Territory_CreateMoveAtom(territory.Index, territory.Continent == null ? int.MinValue : territory.Continent.Index, closedCurveIndexen, territory.FullName, territory.ShortName);
        }

        /// <summary>
        /// The index and continent index share the first int row, followed by the closed-curve
        /// indexes. The names go in a separate object row because int rows cannot hold strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Territory_CreateMoveAtom(int index, int continentIndex, int[] closedCurveIndexen, string fullName, string shortName)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index, continentIndex},
                closedCurveIndexen
            };

            object[][] _objects = new object[][] { new object[] { fullName, shortName } };

            return new MoveAtom(MoveAtomType.CreateTerritory, _encode, _objects);
        }




        /// <summary>
        /// Same first row and name row as the create atom, but without the closed-curve row; the
        /// type tag SetTerritoryProps marks it as a property change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Territory_ChangePropsMoveAtom(int index, int continentIndex, string fullName, string shortName)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index, continentIndex},
            };

            object[][] _objects = new object[][] { new object[] { fullName, shortName } };

            return new MoveAtom(MoveAtomType.SetTerritoryProps, _encode, _objects);
        }




        /// <summary>
        /// Removal carries only the territory index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Territory_RemoveMoveAtom(int index)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index}
            };

            return new MoveAtom(MoveAtomType.RemoveTerritory, _encode);
        }

        #endregion

        #region Continent

        /// <summary>
        /// Territory indexes are copied in enumeration order, and ArmiesManual is passed on as the
        /// tonnen value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Continent_CreateMoveAtom(Continent continent)
        {
            int[] territoryIndexen = new int[continent.Territories.Count];

            int ctr = 0;
            foreach (Territory territory in continent.Territories)
            {
                territoryIndexen[ctr] = territory.Index;
                ctr++;
            }

            return Continent_CreateMoveAtom(continent.Index, continent.ArmiesManual, territoryIndexen, continent.FullName, continent.Texture, continent.Color, continent.Transparency);
        }

        /// <summary>
        /// The first int row holds index, tonnen and transparency in that order; the object row
        /// holds fullName, texture and the Color value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Continent_CreateMoveAtom(int index, int tonnen, int[] territoryIndexen, string fullName, string texture, Color color, int transparency)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index, tonnen, transparency},
                territoryIndexen
            };

            object[][] _objects = new object[][] { new object[] { fullName, texture, color } };

            return new MoveAtom(MoveAtomType.CreateContinent, _encode, _objects);
        }




        /// <summary>
        /// Same rows as the create atom minus the territory list, tagged SetContinentProps.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Continent_ChangePropsMoveAtom(int index, int tonnen, string fullName, string texture, Color color, int transparency)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index, tonnen, transparency},
            };

            object[][] _objects = new object[][] { new object[] { fullName, texture, color } };

            return new MoveAtom(MoveAtomType.SetContinentProps, _encode, _objects);
        }




        /// <summary>
        /// Removal carries only the continent index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom Continent_RemoveMoveAtom(int index)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index}
            };

            return new MoveAtom(MoveAtomType.RemoveContinent, _encode);
        }

        #endregion

        #region Hinge

        /// <summary>
        /// Despite its name, this emits a ChangeHinge atom. The int row holds only the territory
        /// index, and both hinge points travel in the object row, new first and then old.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom OpenCurve_MoveAtom(int territoryIndex, Point newHinge, Point oldHinge)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { territoryIndex}
            };

            object[][] _extraObjects = new object[][]
            {
                new object[]{newHinge, oldHinge}
            };

            return new MoveAtom(MoveAtomType.ChangeHinge, _encode, _extraObjects);
        }

        #endregion

        #region RectangleImage

        /// <summary>
        /// Reads the index, ImageType and PixelCenter from the Base instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom RectangleImage_CreateMoveAtom(Base rectangleImage)
        {
            return RectangleImage_CreateMoveAtom(rectangleImage.Index, rectangleImage.ImageType, rectangleImage.PixelCenter);
        }

        /// <summary>
        /// Everything fits in one four-element row: index, image type as int, center X, center Y.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom RectangleImage_CreateMoveAtom(int index, ImageType imageType, Point center)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index, (int)imageType, center.X, center.Y}
            };

            return new MoveAtom(MoveAtomType.CreateRectangleImage, _encode);
        }




        /// <summary>
        /// The layout is identical to the create atom, so only the SetRectangleImageProps tag tells
        /// a property update apart from a creation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom RectangleImage_MoveAtom(int index, ImageType imageType, Point center)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index, (int)imageType, center.X, center.Y}
            };

            return new MoveAtom(MoveAtomType.SetRectangleImageProps, _encode);
        }




        /// <summary>
        /// Removal carries only the image index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private MoveAtom RectangleImage_RemoveMoveAtom(int index)
        {
            //Encode string samenstellen
            int[][] _encode = new int[][]
            {
                new int[] { index}
            };

            return new MoveAtom(MoveAtomType.RemoveRectangleImage, _encode);
        }

        #endregion

        #endregion
    }
}

/*
 * Animates a group of armies travelling from a source territory to a destination along the roads
 * used between them, losing armies on the way. The constructor joins those roads into one chain of
 * grid elements and display points, sizes the army marker and chooses random loss points along the
 * route. Each UpdateData call does one thing: on the first frame it highlights the roads and
 * redraws the route area, and after that it either removes an army at an active loss point or
 * moves the marker forward. Render and the territory overrides draw the marker and the reduced
 * source count, and Dispose clears the highlight.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using Belmebex.Game;
using Belmebex.GameRenderer.Skins;
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.Map.Roads;
using Belmebex.MapRenderer;

namespace Belmebex.GameRenderer.Animation.Atomic
{
    public class Road : Base
    {
        /// <summary>
        /// Index of the source territory; the army indicator and player image overrides match
        /// territories against it.
        /// </summary>
        private int _terrSource;
        private TerritoryState _tsSource;
        private int _terrDest;

        /// <summary>
        /// Armies shown on the source territory during the animation, that is, its count minus the
        /// armies that left.
        /// </summary>
        private int _armiesSourceLeft;

        /// <summary>
        /// Armies still drawn on the marker; each loss moment takes one away, and reaching zero
        /// ends the animation.
        /// </summary>
        private int _armiesOnRoad;
        private PointF _positionOnRoad;
        private PointF _lastPositionOnRoad;
        /// <summary>
        /// Size of the marker graphic for the starting army count; it is used to place the marker
        /// and to size the areas that are invalidated.
        /// </summary>
        private RectangleF _bounds_GP_RoadStart;

        /// <summary>
        /// Union of the source territory bounds and every grid element on the route; this area is
        /// redrawn when the animation starts and when it is disposed.
        /// </summary>
        private Rectangle _bounds_Complete;
        private FastArrayList_Point _ges;
        private Belmebex.Sound.Player _soundPlayer = Belmebex.Sound.Player.GetInstance();
        private FastArrayList_Point _pointsDisplay;
        private List<ArmiesLostMoment> _armiesLostMoments;
        /// <summary>
        /// Index of the next entry in _armiesLostMoments that has not been activated yet.
        /// </summary>
        private int _index_ALM;
        private ArmiesLostMoment _armiesLostMoment_Active;

        private float _distancePixelsMapPerSec;
        private float _distanceCrossMapBoundaryIndicator;
        /// <summary>
        /// Index of the display point the marker is heading toward, or Int32.MinValue before the
        /// first UpdateData call has placed the marker.
        /// </summary>
        private int _index_PDS = Int32.MinValue;

        public Road(GameRendererSkins gameRendererSkins, int terrSource, int terrDest, int armiesMoveStart, int armiesMoveEnd, float animationSpeed)
            : base(gameRendererSkins)
        {
            Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;

            _terrSource = terrSource;
            _terrDest = terrDest;

            _tsSource = GameRendererSkins.GSGui.GetTerritoryState(_terrSource);
            TerritoryState tsDest = GameRendererSkins.GSGui.GetTerritoryState(_terrDest);

            // Example: a source with 10 armies sending 7 keeps 3 on the territory while the 7 are
            // on the road.
            _armiesSourceLeft = _tsSource.Armies - armiesMoveStart;

            _armiesOnRoad = armiesMoveStart;

            this.Calc_GES_PointsDisplay(out _ges, out _pointsDisplay);

            GraphicsPath gpCenterSource = GameRendererSkins.ActiveSkin.GetGraphicsPath(UtilString.CalcDigitCount(_armiesSourceLeft));
            GraphicsPath gpCenterRoadstart = GameRendererSkins.ActiveSkin.GetGraphicsPath(UtilString.CalcDigitCount(armiesMoveStart));
            _bounds_GP_RoadStart = gpCenterRoadstart.GetBounds();
            // An empty destination has no army graphic, so null is passed for it.
            GraphicsPath gpCenterDest = (tsDest.Armies == 0 ? null : GameRendererSkins.ActiveSkin.GetGraphicsPath(UtilString.CalcDigitCount(tsDest.Armies)));
            GraphicsPath gpCenterRoadEnd = GameRendererSkins.ActiveSkin.GetGraphicsPath(UtilString.CalcDigitCount(armiesMoveEnd));

            this.CorrectPointsDisplay(_pointsDisplay, gpCenterSource, map.Territories[_terrSource].Center, gpCenterRoadstart, gpCenterDest, map.Territories[_terrDest].Center, gpCenterRoadEnd);

            // The route's final point; UpdateData ends the animation once the marker is at the
            // last index and this close to it.
            _lastPositionOnRoad = _pointsDisplay[_pointsDisplay.Count - 1];

            // One loss moment is created for each army that does not arrive, e.g. 7 sent and 4
            // arriving gives 3.
            int armiesLost = armiesMoveStart - armiesMoveEnd;

            _armiesLostMoments = this.Calc_ArmiesLostMoments(_ges, _pointsDisplay, armiesLost);

            // Marker speed in map pixels per second is the mean of map width and height divided by
            // 8; for an 800 by 600 map that is about 87, and animationSpeed 2 doubles it.
            _distancePixelsMapPerSec = (GameRendererSkins.GSGui.GameStateConstant.Map.PixelBounds.Width + GameRendererSkins.GSGui.GameStateConstant.Map.PixelBounds.Height) / 2 / 8;
            _distancePixelsMapPerSec *= animationSpeed;

            // A single step between display points that is longer than half the map width counts
            // as zero length, so the marker jumps across it without spending its movement.
            _distanceCrossMapBoundaryIndicator = GameRendererSkins.GSGui.GameStateConstant.Map.PixelBounds.Width / 2;

            _bounds_Complete = map.Territories[_terrSource].Bounds;

            for (int i = 0; i < _ges.Count; i++)
                _bounds_Complete = Rectangle.Union(_bounds_Complete, map.GECalculator.GetBounds(_ges[i]));
        }

        /// <summary>
        /// Starting from the source grid element centre, this repeatedly takes an unvisited road
        /// that touches the current end point and appends that road's grid elements and display
        /// points. The new end of the chain becomes the current point, until it equals the
        /// destination centre.
        /// </summary>
        private void Calc_GES_PointsDisplay(out FastArrayList_Point ges, out FastArrayList_Point pointsDisplay)
        {
            Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;
            int[] roads = GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed[_terrSource, _terrDest];

            // Marks roads that are already on the chain so the same road is never appended twice.
            bool[] visited = new bool[roads.Length];

            ges = new FastArrayList_Point(5, -1, -1, true);
            pointsDisplay = new FastArrayList_Point(20, -1, -1, true);

            Point pStart = map.Territories[_terrSource].GECenter;
            Point pEnd = map.Territories[_terrDest].GECenter;

            while (pStart != pEnd)
            {
                for (int ir = 0; ir < roads.Length; ir++)
                {
                    if (!visited[ir])
                    {
                        Belmebex.Game.Road roadState = GameRendererSkins.GSGui.GetRoad(roads[ir]);
                        Belmebex.Map.Roads.Road road = map.Roads[roads[ir]];
                        if (road.StartsOrEndsIn(pStart))
                        {
                            visited[ir] = true;
                            FastArrayList_Point gesRoad = new FastArrayList_Point(roadState.GES.Count, -1, -1, true);
                            gesRoad.Add(roadState.GES);
                            FastArrayList_Point[] pointsDisplayRoad = roadState.GetPointsDisplay();

                            // When the road's stored grid elements end at the current point, its
                            // points run toward us, and this flag tells the helpers which
                            // direction to append them in.
                            bool startsIn = roadState.GES[roadState.GES.Count - 1] == pStart;

                            this.AddToGES(ges, gesRoad, startsIn);
                            this.AddToPointsDisplay(pointsDisplay, pointsDisplayRoad, startsIn);

                            // Continue the walk from the far end of the road that was just added.
                            pStart = ges[ges.Count - 1];
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Invalidates the marker area at the old position, stores the new position, and
        /// invalidates the area again at the new one so both regions are repainted. The rectangles
        /// match Render: centred on the point at the final index, and otherwise running from one
        /// graphic height above the point down to the point.
        /// </summary>
        private void UpdatePositions(int index_PDS, PointF positionOnRoad)
        {
            if (_index_PDS != Int32.MinValue)
            {
                if (_index_PDS == _pointsDisplay.Count - 1)
                {
                    GameRendererSkins.InvalidateMap(new RectangleF(_positionOnRoad.X - _bounds_GP_RoadStart.Width / 2, _positionOnRoad.Y - _bounds_GP_RoadStart.Height / 2, _bounds_GP_RoadStart.Width, _bounds_GP_RoadStart.Height));
                }
                else
                {
                    GameRendererSkins.InvalidateMap(new RectangleF(_positionOnRoad.X - _bounds_GP_RoadStart.Width / 2, _positionOnRoad.Y - _bounds_GP_RoadStart.Height / 1, _bounds_GP_RoadStart.Width, _bounds_GP_RoadStart.Height));
                }
            }

            _positionOnRoad = positionOnRoad;
            _index_PDS = index_PDS;

            // Only one loss moment is activated per call, and only while none is active. Because
            // the list is sorted by display index, several moments at the same point activate in
            // consecutive frames.
            if (_armiesLostMoment_Active == null && _index_ALM < _armiesLostMoments.Count && _armiesLostMoments[_index_ALM]._indexPointDisplay <= _index_PDS)
            {
                _armiesLostMoment_Active = _armiesLostMoments[_index_ALM];
                _index_ALM++;
            }

            if (_index_PDS != Int32.MinValue)
            {
                if (_index_PDS == _pointsDisplay.Count - 1)
                {
                    GameRendererSkins.InvalidateMap(new RectangleF(_positionOnRoad.X - _bounds_GP_RoadStart.Width / 2, _positionOnRoad.Y - _bounds_GP_RoadStart.Height / 2, _bounds_GP_RoadStart.Width, _bounds_GP_RoadStart.Height));
                }
                else
                {
                    GameRendererSkins.InvalidateMap(new RectangleF(_positionOnRoad.X - _bounds_GP_RoadStart.Width / 2, _positionOnRoad.Y - _bounds_GP_RoadStart.Height / 1, _bounds_GP_RoadStart.Width, _bounds_GP_RoadStart.Height));
                }
            }
        }

        internal override void Render(RenderMapStageType renderMapStageType, Graphics g) 
        {
            // The marker and the loss sound belong only to the stage below player graphics; every
            // other stage is ignored.
            if (renderMapStageType != RenderMapStageType.BelowPlayers)
                return;

            if (_index_PDS != Int32.MinValue && _armiesOnRoad > 0)
            {
                // At the final point the marker is centred on the position; elsewhere it is raised
                // by half its height so it sits above the road line.
                if (_index_PDS == _pointsDisplay.Count - 1)
                {
                    this.GameRendererSkins.Render_TerrArmyIndicator(_armiesOnRoad, _tsSource.Player, UtilGraphics.PointFToPoint(_positionOnRoad), false, g);
                }
                else
                {
                    this.GameRendererSkins.Render_TerrArmyIndicator(_armiesOnRoad, _tsSource.Player, new Point((int)Math.Round(_positionOnRoad.X), (int)Math.Round(_positionOnRoad.Y - _bounds_GP_RoadStart.Height / 2)), false, g);
                }
            }

            // The sound is requested on every Render call while a loss moment is active.
            if (_armiesLostMoment_Active != null)
            {
                _soundPlayer.PlaySound(Sound.SoundType.ArmyDie, false);
            }
        }

        /// <summary>
        /// Returning true tells the caller the source territory has been drawn here with its
        /// reduced army count; other territories fall back to the base behaviour.
        /// </summary>
        internal override bool Render_TerrArmyIndicator(Territory territory, Graphics g)
        {
            if (territory.IndexGameState == _terrSource)
            {
                this.GameRendererSkins.Render_TerrArmyIndicator(_armiesSourceLeft, _tsSource.Player, territory.Center, false, g);
                return true;
            }

            return base.Render_TerrArmyIndicator(territory, g);
        }

        internal override bool Render_TerrPlayerImage(Territory territory, Graphics g)
        {
            if (territory.IndexGameState == _terrSource)
            {
                this.GameRendererSkins.Render_TerrPlayerImage(territory, _armiesSourceLeft, _tsSource.Player, g);
                return true;
            }

            return base.Render_TerrPlayerImage(territory, g);
        }


        /// <summary>
        /// Called once per frame. On frame 0 it also prepares the map, and then exactly one branch
        /// runs: finish the current loss, place the marker at the first point, end the animation,
        /// or move the marker by speed times elapsed time.
        /// </summary>
        internal override void UpdateData(int msecDelta, int frameCount)
        {
            if (frameCount == 0)
            {
                // Roads are highlighted only for a local human's move; roads with the default
                // RoadType are skipped, and Dispose deselects the same set.
                if (IsLocalPlayerHuman(_tsSource.Player))
                {
                    Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;
                    int[] roads = GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed[_terrSource, _terrDest];
                    for(int i = 0; i < roads.Length; i++)
                    {
                        Belmebex.Map.Roads.Road road = map.Roads[roads[i]];

                        if (road.Type != default(RoadType))
                            GameRendererSkins.SelectMapObject(road);
                    }
                }

                RenderMapObjectsType rmot = RenderMapObjectsType.RoadsAll;

                if (GameRendererSkins.ShowTerrPlayerImages)
                    rmot |= RenderMapObjectsType.TerritoriesPlayerImages;
                
                GameRendererSkins.UpdateBitMap(_bounds_Complete, rmot);
                GameRendererSkins.InvalidateMap(_bounds_Complete);
            }

            // While a loss is active the marker stays put and one army is removed per frame.
            // Calling UpdatePositions with the unchanged position repaints the marker and may
            // activate the next moment.
            if (_armiesLostMoment_Active != null)
            {
                _armiesOnRoad --;
                _armiesLostMoment_Active._countArmies --;

                if (_armiesLostMoment_Active._countArmies == 0)
                    _armiesLostMoment_Active = null;

                this.UpdatePositions(_index_PDS, _positionOnRoad);
            }
            else if (_index_PDS == Int32.MinValue)
            {
                // The first placement puts the marker on display point 0 without moving it.
                this.UpdatePositions(0, _pointsDisplay[0]);
            }
            else if (_armiesOnRoad == 0 || (_index_PDS == _pointsDisplay.Count - 1 && UtilGraphics.CalcDistance(_positionOnRoad, _lastPositionOnRoad) < Double.Epsilon))
            {
                this.OnAnimationCompleted();
            }
            else
            {
                // Example: about 87 pixels per second with a 50 ms frame gives about 4.35 pixels
                // to travel this frame.
                double distance = _distancePixelsMapPerSec * (msecDelta / 1000f);

                int index_PDS = _index_PDS;
                PointF p1 = _positionOnRoad;
                // The marker lies on the segment leading to display point _index_PDS, so the first
                // target is that point.
                PointF p2 = _pointsDisplay[index_PDS];

                if (distance <= Single.Epsilon)
                    p2 = _positionOnRoad;

                // Consumes the travel budget one segment at a time. If the next point is 10 px
                // away and 4.35 px remain, the marker moves 0.435 of the way and stops; otherwise
                // the whole segment is used up and the target moves to the next point.
                while (distance > Single.Epsilon)
                {
                    double distanceP1_P2 = UtilGraphics.CalcDistance(p1, p2);

                    if (distanceP1_P2 > _distanceCrossMapBoundaryIndicator)
                        distanceP1_P2 = 0;

                    if (distanceP1_P2 > distance)
                    {
                        p2 = UtilGraphics.GetPointBetweenPoints(p1, p2, (float)(distance / distanceP1_P2));
                        distance = 0;
                    }
                    else
                    {
                        distance -= distanceP1_P2;
                        index_PDS++;

                        // Going past the last point pins the marker to the final index and ends
                        // the loop.
                        if (index_PDS == _pointsDisplay.Count)
                        {
                            distance = 0;
                            index_PDS = _pointsDisplay.Count - 1;
                        }

                        p1 = p2;
                        p2 = _pointsDisplay[index_PDS];
                    }
                }

                this.UpdatePositions(index_PDS, p2);
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            // Reverses the road selection made on frame 0 of UpdateData, using the same roads and
            // the same RoadType filter.
            if (IsLocalPlayerHuman(_tsSource.Player))
            {
                Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;
                int[] roadsStates = GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed[_terrSource, _terrDest];
                for (int i = 0; i < roadsStates.Length; i++)
                {
                    Belmebex.Map.Roads.Road roadMap = map.Roads[roadsStates[i]];

                    if (roadMap.Type != default(RoadType))
                        GameRendererSkins.DeSelectMapObject(roadMap);
                }
            }

            GameRendererSkins.UpdateBitMap(Rectangle.Empty, RenderMapObjectsType.MapImageOnly);
            GameRendererSkins.InvalidateMap(_bounds_Complete);
        }


        [Obsolete("Old, suited better for slow animations", true)]
        private List<ArmiesLostMoment> Calc_ArmiesLostMoments_Old(FastArrayList_Point ges, FastArrayList_Point pointsDisplay, int max_ArmiesLostMoments, int armiesLost)
        {
            if (armiesLost == 0)
                return null;

            Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;

            List<ArmiesLostMoment> armiesLostMoments = new List<ArmiesLostMoment>();

            UtilRandom random = UtilRandom.GetInstance();

            int index_GES_10 = 0;
            int index_GES_21 = ges.Count - 1;

            if (ges.Count > 2)
            {
                index_GES_10++;
                index_GES_21--;
            }

            float loss_GES_21 = 0;

            for (int i = index_GES_10; i <= index_GES_21; i++)
            {
                Point p = ges[i];
                GridElement ge = map.GES[p.X, p.Y];

                float loss = ge.GetArmiesLost();

                if (i == 0 || i == ges.Count - 1)
                    loss /= 2;

                loss_GES_21 += loss;
            }

            if (max_ArmiesLostMoments > armiesLost)
                max_ArmiesLostMoments = armiesLost;
            
            int armiesLostMomentsToGo = random.Random.Next(1, max_ArmiesLostMoments + 1);
            int armiesLostToGo = armiesLost;
            float loss_GES_21_ToGo = loss_GES_21;

            int index_GES_10_Current = index_GES_10;

            int index_PDS_10 = 0;

            while (armiesLostToGo > 0)
            {
                int pointsRemainingInPointsDisplay = pointsDisplay.Count - index_PDS_10;

                if (armiesLostMomentsToGo > pointsRemainingInPointsDisplay)
                    armiesLostMomentsToGo = pointsRemainingInPointsDisplay;
                
                int pointsRemainingInGES_10_21 = index_GES_21 - index_GES_10_Current + 1;

                if (armiesLostMomentsToGo > pointsRemainingInGES_10_21)
                    armiesLostMomentsToGo = pointsRemainingInGES_10_21;

                float loss_GES_10_21_Average = (loss_GES_21_ToGo / (armiesLostMomentsToGo + 1));

                // Verdeling loss_Segement_Max
                float lostSegementMax = loss_GES_10_21_Average * 2;
                if (lostSegementMax > loss_GES_21_ToGo)
                    lostSegementMax = loss_GES_21_ToGo;

                float loss_Segment_MaxSegmentWant = random.Next(0f, lostSegementMax);
                float loss_Segment_MaxSegmentGot = Single.Epsilon * -1;

                while (loss_Segment_MaxSegmentGot < loss_Segment_MaxSegmentWant  && index_GES_10_Current <= index_GES_21)
                {
                    Point p = ges[index_GES_10_Current];
                    GridElement ge = map.GES[p.X, p.Y];

                    float loss = ge.GetArmiesLost();

                    if (index_GES_10_Current == 0 || index_GES_10_Current == ges.Count - 1)
                        loss /= 2;

                    loss_Segment_MaxSegmentGot += loss;
                    index_GES_10_Current++;
                }

                loss_GES_21_ToGo -= loss_Segment_MaxSegmentGot;


                ArmiesLostMoment alm = new ArmiesLostMoment();
                alm._countArmies = armiesLostToGo;

                if (armiesLostMomentsToGo > 1 && index_GES_10_Current <= index_GES_21)
                {
                    int armiesLostMoment = armiesLostToGo / armiesLostMomentsToGo;
                    if (armiesLostMoment == 0)
                        armiesLostMoment = 1;
                    alm._countArmies = armiesLostMoment;
                }


                if (alm._countArmies > 0)
                {
                    armiesLostMomentsToGo--;
                    armiesLostToGo -= alm._countArmies;

                    int index_GES = index_GES_10_Current - 1;
                    Point p = map.GECalculator.GetMiddelpuntMap(ges[index_GES]);

                    int index_PDS_21 = pointsDisplay.Count - 1;
                    if (armiesLostToGo > 0)
                        index_PDS_21--;

                    int index_PDS = Int32.MinValue;
                    int minDistance = Int32.MaxValue;
                    for (int i = index_PDS_10; i <= index_PDS_21; i++)
                    {
                        int distance = UtilGraphics.CalcDistance_Manhattan(p, pointsDisplay[i]);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            index_PDS = i;
                        }
                    }

                    alm._indexPointDisplay = index_PDS;

                    armiesLostMoments.Add(alm);


                    // Voor volgende iteratie
                    index_PDS_10 = index_PDS + 1;
                }
            }

            return armiesLostMoments;
        }

        /// <summary>
        /// Creates one single-army loss moment for each lost army and places each at a random spot.
        /// Spots are weighted by each grid element's GetArmiesLost value, then mapped to the
        /// nearest display point. The result is sorted by display index so UpdatePositions can
        /// activate moments in order along the road.
        /// </summary>
        private List<ArmiesLostMoment> Calc_ArmiesLostMoments(FastArrayList_Point ges, FastArrayList_Point pointsDisplay, int armiesLost)
        {
            List<ArmiesLostMoment> armiesLostMoments = new List<ArmiesLostMoment>();

            // With no losses an empty list is returned rather than null, so the Count checks in
            // UpdatePositions still work.
            if (armiesLost == 0)
                return armiesLostMoments;

            Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;

            UtilRandom random = UtilRandom.GetInstance();

            int index_GES_10 = 0;
            int index_GES_21 = ges.Count - 1;

            // For routes longer than two elements, the first and last grid elements are left out
            // of the weighting. Shorter routes keep them, but at half weight.
            if (ges.Count > 2)
            {
                index_GES_10++;
                index_GES_21--;
            }

            float loss_GES_21 = 0;

            for (int i = index_GES_10; i <= index_GES_21; i++)
            {
                Point p = ges[i];
                GridElement ge = map.GES[p.X, p.Y];

                float loss = ge.GetArmiesLost();

                if (i == 0 || i == ges.Count - 1)
                    loss /= 2;

                loss_GES_21 += loss;
            }

            // Example: interior weights 2, 1, 3 at indices 1 to 3 give a total of 6. A random
            // value of 2.5 walks index 1 (sum 2) and index 2 (sum 3), then stops with index_GES at
            // 3.
            for (int i = 0; i < armiesLost; i++)
            {
                float loss_Segment_Random = random.Next(0f, loss_GES_21 - Single.Epsilon);
                float loss_Segment_RandomGot = 0;
                int index_GES = index_GES_10;

                // The walk never passes index_GES_21, so the chosen element always lies inside the
                // weighted range.
                while (loss_Segment_RandomGot < loss_Segment_Random && index_GES < index_GES_21)
                {
                    Point p = ges[index_GES];
                    GridElement ge = map.GES[p.X, p.Y];

                    float loss = ge.GetArmiesLost();

                    if (index_GES == 0 || index_GES == ges.Count - 1)
                        loss /= 2;

                    loss_Segment_RandomGot += loss;
                    index_GES++;
                }

                ArmiesLostMoment alm = new ArmiesLostMoment();
                alm._countArmies = 1;

                Point p2 = map.GECalculator.GetMiddelpuntMap(ges[index_GES]);

                int index_PDS_21 = pointsDisplay.Count - 1;

                int index_PDS = Int32.MinValue;
                int minDistance = Int32.MaxValue;
                // The nearest display point is found by Manhattan distance. The strict comparison
                // means the lowest index wins a tie.
                for (int ip = 0; ip <= index_PDS_21; ip++)
                {
                    int distance = UtilGraphics.CalcDistance_Manhattan(p2, pointsDisplay[ip]);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        index_PDS = ip;
                    }
                }

                alm._indexPointDisplay = index_PDS;
                armiesLostMoments.Add(alm);
            }

            armiesLostMoments.Sort(CompareALM);

            return armiesLostMoments;
        }

        /// <summary>
        /// Orders loss moments by ascending display index; the indices are small and non-negative,
        /// so subtracting them cannot overflow.
        /// </summary>
        private int CompareALM(ArmiesLostMoment alm1, ArmiesLostMoment alm2)
        {
            return alm1._indexPointDisplay - alm2._indexPointDisplay;
        }
    }
}

/*
 * Animates a territory's army count moving from a start value to an end value, and keeps the army
 * indicators on the roads to its neighbours in step when the owner is the local human and no
 * replay is running. The constructor takes a snapshot of neighbour counts, indicator sizes and
 * road positions into arrays indexed by territory. UpdateData selects the territory and its roads
 * on frame 0. It then applies the whole remaining change through UpdateArmies and reports
 * completion on the next update. Render draws the neighbour indicators and plays any pending
 * sound, and Dispose reverses the selection.
 */
namespace Belmebex.GameRenderer.Animation.Atomic
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Belmebex.GlobalUtil;
    using Belmebex.Map;
    using Belmebex.Game;
    using Belmebex.MapRenderer;

    public class AddArmies : Base
    {
        /// <summary>
        /// Territory index into the map's territory list and into the per-neighbour arrays below.
        /// </summary>
        private int _terrSource;
        private TerritoryState _tsSource;
        /// <summary>
        /// Current displayed army count, moved toward _armiesSourceEnd by UpdateArmies.
        /// </summary>
        private int _armiesSource;
        private int _armiesSourceEnd;
        private Rectangle _boundsTerrSource;
        private MapObjectSelectedType _terrSelectedType;
        /// <summary>
        /// The per-neighbour arrays are sized to the territory count and indexed by territory, but
        /// only entries for the source's neighbours are filled. They are allocated only when
        /// _localHuman_NoReplay is true.
        /// </summary>
        private int[] _terrNeighbors_ArmiesAttackStart;
        private Point[] _terrNeighbors_PositionOnRoad;
        /// <summary>
        /// Bounds of the widest label a neighbour indicator can show during the animation, used to
        /// size invalidation rectangles.
        /// </summary>
        private RectangleF[] _terrNeighbors_Bounds_GP_Max;
        private FastArrayList_Point[] _terrNeighbors_PointsDisplay_LastRoad;
        /// <summary>
        /// Neighbour indicators are built and drawn only when the source owner is a local human and
        /// the game is not a replay.
        /// </summary>
        private bool _localHuman_NoReplay;
        private bool _showNeighborsAttack;
        private bool _showNeighborsMove;
        /// <summary>
        /// Army counts at which a move sound is due, built by Calc_ArmiesSource_PlaySound, with
        /// _index_ArmiesSource_PlaySound marking the next threshold.
        /// </summary>
        private int[] _armiesSource_PlaySound;
        private int _index_ArmiesSource_PlaySound;
        /// <summary>
        /// Set in UpdateArmies and consumed in Render, so the sound plays on the frame that is
        /// drawn.
        /// </summary>
        private bool _playSound;
        private Belmebex.Sound.SoundType _soundType;
        private Belmebex.Sound.Player _soundPlayer = Belmebex.Sound.Player.GetInstance();

        public AddArmies(GameRendererSkins gameRendererSkins, int terrSource, MapObjectSelectedType terrSelectedType, int armiesSourceStart, int armiesSourceEnd, bool showNeighborsAttack, bool showNeighborsMove, float animationSpeed)
            : base(gameRendererSkins)
        {
            Belmebex.Map.Map map;

            map = this.GameRendererSkins.GSGui.GameStateConstant.Map;
            this._terrSource = terrSource;
            this._tsSource = this.GameRendererSkins.GSGui.GetTerritoryState(this._terrSource);
            this._terrSelectedType = terrSelectedType;
            this._armiesSource = armiesSourceStart;
            this._armiesSourceEnd = armiesSourceEnd;
            this._boundsTerrSource = map.Territories[this._terrSource].Bounds;
            this._showNeighborsAttack = showNeighborsAttack;
            this._showNeighborsMove = showNeighborsMove;

            int deltaArmies;
            deltaArmies = this._armiesSourceEnd - this._armiesSource;

            // This flag gates the array allocation here and every neighbour loop later, so those
            // loops never touch the unallocated arrays.
            this._localHuman_NoReplay = base.IsLocalPlayerHuman(this._tsSource.Player) && !this.GameRendererSkins.GSGui.Replay;

            if (this._localHuman_NoReplay)
            {
                int[,] terrSD_ALost;
                terrSD_ALost = this.GameRendererSkins.GSGui.Terr_SourceDest_ArmiesLost;

                int territoriesCount;
                territoriesCount = this.GameRendererSkins.GSGui.TerritoriesCount;
                this._terrNeighbors_ArmiesAttackStart = new int[territoriesCount];
                this._terrNeighbors_Bounds_GP_Max = new RectangleF[territoriesCount];
                this._terrNeighbors_PointsDisplay_LastRoad = new FastArrayList_Point[territoriesCount];
                this._terrNeighbors_PositionOnRoad = new Point[territoriesCount];

                for (int i = 0; i < this._tsSource.Neighbors.Count; ++i)
                {
                    int terrNeighbor, digitCount_Min, digitCount_Max, digitCount;
                    GraphicsPath graphicsPath;
                    TerritoryState tsNeighbor;
                    terrNeighbor = this._tsSource.Neighbors[i];

                    tsNeighbor = this.GameRendererSkins.GSGui.GetTerritoryState(terrNeighbor);

                    // Starting neighbour value is the source count less one, less the armies
                    // recorded as lost on that source/destination pair. For example, 10 armies
                    // with 3 lost gives 6.
                    this._terrNeighbors_ArmiesAttackStart[terrNeighbor] = this._armiesSource - 1 - terrSD_ALost[this._terrSource, terrNeighbor];
                    digitCount_Min = UtilString.CalcDigitCount(this._terrNeighbors_ArmiesAttackStart[terrNeighbor]);
                    // Digit counts are taken at both ends of the change and the larger is kept, so
                    // the bounds fit the widest number shown. For example, 8 rising by 3 ends at
                    // 11, which gives 2 digits.
                    digitCount_Max = UtilString.CalcDigitCount(this._terrNeighbors_ArmiesAttackStart[terrNeighbor] + deltaArmies);
                    digitCount = (digitCount_Min > digitCount_Max) ? digitCount_Min : digitCount_Max;
                    graphicsPath = this.GameRendererSkins.ActiveSkin.GetGraphicsPath(digitCount);   //  Ex. 7 --> 1, 10 --> 2
                    this._terrNeighbors_Bounds_GP_Max[terrNeighbor] = graphicsPath.GetBounds();

                    this.Calc_PointsDisplay_LastRoad(this._terrSource, terrNeighbor, out this._terrNeighbors_PointsDisplay_LastRoad[terrNeighbor]);
                    // The position starts empty and is then computed by the base from the last
                    // road's display points and the counts passed in.
                    this._terrNeighbors_PositionOnRoad[terrNeighbor] = UtilConstants.EmptyPoint;
                    base.UpdatePositionOnRoad(this._terrNeighbors_PointsDisplay_LastRoad[terrNeighbor], terrNeighbor, int.MinValue, this._terrNeighbors_ArmiesAttackStart[terrNeighbor], int.MinValue, tsNeighbor.Armies, ref this._terrNeighbors_PositionOnRoad[terrNeighbor]);
                }
            }

            // Sound thresholds are built after _armiesSource and _armiesSourceEnd are set, because
            // the method reads both.
            this._armiesSource_PlaySound = this.Calc_ArmiesSource_PlaySound(animationSpeed);
            this._index_ArmiesSource_PlaySound = 0;
        }

        /// <summary>
        /// Builds one threshold per army added, spread evenly from just above the start count to
        /// the end count. For example, a start of 5 and an end of 8 give a delta of 3, a step of 1
        /// and thresholds {6, 7, 8}. When start equals end, the array has one entry equal to the
        /// start.
        /// </summary>
        private int[] Calc_ArmiesSource_PlaySound(float animationSpeed)
        {
            int deltaArmies;
            deltaArmies = this._armiesSourceEnd - this._armiesSource;
            if (deltaArmies == 0) { deltaArmies = 1; } //  Prevent 0 when divide, next

            int[] retVal; //  retVal[] Will Contain Value Whereupon To Play Sound
            retVal = new int[deltaArmies];

            float armiesNext; // armiesNext Will Change For Each Retval Value. Add Part.
            armiesNext = (float)this._armiesSource;

            //  DivideValue Armies Uniformly To Get Value For Each retVal
            float divideValue;
            // The subtraction is divided as integers before the cast to float.
            divideValue = (float)((this._armiesSourceEnd - this._armiesSource) / deltaArmies);

            armiesNext += divideValue;

            for (int i = 0; i < deltaArmies; ++i)
            {
                retVal[i] = (int)Math.Round(armiesNext);
                armiesNext += divideValue;
            }

            return retVal;
        }

        /// <summary>
        /// Adds deltaArmies to the displayed count and to every neighbour indicator, then arms the
        /// sound when a threshold is reached.
        /// </summary>
        protected void UpdateArmies(int deltaArmies)
        {
            // The source territory area is repainted so its new count is drawn.
            this.GameRendererSkins.InvalidateMap(this._boundsTerrSource);

            if (this._localHuman_NoReplay)
            {
                for (int i = 0; i < this._tsSource.Neighbors.Count; ++i)
                {
                    int terrNeighbor;
                    TerritoryState tsNeighbor;

                    terrNeighbor = this._tsSource.Neighbors[i];
                    tsNeighbor = this.GameRendererSkins.GSGui.GetTerritoryState(terrNeighbor);
                    // Invalidates the indicator area at its old position before the position is
                    // recomputed, so the old drawing is erased.
                    this.GameRendererSkins.InvalidateMap(new RectangleF(this._terrNeighbors_PositionOnRoad[terrNeighbor].X - (this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Width / 2), this._terrNeighbors_PositionOnRoad[terrNeighbor].Y - (this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Height / 2), this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Width, this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Height));

                    this._terrNeighbors_ArmiesAttackStart[terrNeighbor] += deltaArmies;
                    // The position is recalculated from the neighbour's previous and new values.
                    base.UpdatePositionOnRoad(this._terrNeighbors_PointsDisplay_LastRoad[terrNeighbor], terrNeighbor, this._terrNeighbors_ArmiesAttackStart[terrNeighbor] - deltaArmies, this._terrNeighbors_ArmiesAttackStart[terrNeighbor], tsNeighbor.Armies, tsNeighbor.Armies, ref this._terrNeighbors_PositionOnRoad[terrNeighbor]);
                }
            }

            this._armiesSource += deltaArmies;

            // Sound is considered only when armies increase. Once the last threshold is reached
            // the index stays on it, so any later increase that still meets it arms the sound
            // again.
            if (deltaArmies > 0)
            {
                if (this._armiesSource >= this._armiesSource_PlaySound[this._index_ArmiesSource_PlaySound])
                {
                    this._playSound = true; this._soundType = Sound.SoundType.UpdateScoreMove;

                    if (this._index_ArmiesSource_PlaySound < this._armiesSource_PlaySound.Length - 1)
                    {
                        // Dont Increment If Last
                        ++this._index_ArmiesSource_PlaySound;
                    }
                }
            }

            // A second invalidation pass covers each indicator at its new position, after all
            // positions have moved.
            if (this._localHuman_NoReplay)
            {
                for (int i = 0; i < this._tsSource.Neighbors.Count; ++i)
                {
                    int terrNeighbor;

                    terrNeighbor = this._tsSource.Neighbors[i];

                    this.GameRendererSkins.InvalidateMap(new RectangleF(this._terrNeighbors_PositionOnRoad[terrNeighbor].X - (this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Width / 2), this._terrNeighbors_PositionOnRoad[terrNeighbor].Y - (this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Height / 2), this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Width, this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Height));
                }
            }
        }

        /// <summary>
        /// Runs on frame 0. It selects the source territory with the requested selection type, and
        /// for a local human outside replay it also selects every road used toward each neighbour
        /// that passes the attack/move filters.
        /// </summary>
        protected void SelectOnFrameCount0()
        {
            Belmebex.Map.Map map;

            map = this.GameRendererSkins.GSGui.GameStateConstant.Map;
            this.GameRendererSkins.SelectMapObject(map.Territories[this._terrSource], this._terrSelectedType);

            if (this._localHuman_NoReplay)
            {
                int[,][] terrS_D_Roads;
                terrS_D_Roads = this.GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed;
                for (int i = 0; i < this._tsSource.Neighbors.Count; ++i)
                {
                    int terrNeighbor;
                    TerritoryState tsNeighbor;

                    terrNeighbor = this._tsSource.Neighbors[i];
                    tsNeighbor = this.GameRendererSkins.GSGui.GetTerritoryState(terrNeighbor);

                    // Neighbours that could be attacked are skipped unless attack display is on,
                    // and those that could be moved to are skipped unless move display is on.
                    // Render and Dispose apply the same filter, so the drawn, selected and
                    // deselected sets match.
                    if (this._showNeighborsAttack == false && UtilPlayers.CanAttack(this._tsSource.Player, tsNeighbor.Player) == true) { continue; }
                    if (this._showNeighborsMove == false && UtilPlayers.CanMove(this._tsSource.Player, tsNeighbor.Player) == true) { continue; }

                    int[] roadsUsed;
                    roadsUsed = terrS_D_Roads[this._terrSource, terrNeighbor];

                    for (int j = 0; j < roadsUsed.Length; ++j)
                    {
                        Belmebex.Map.Roads.Road road;

                        road = map.Roads[roadsUsed[j]];
                        this.GameRendererSkins.SelectMapObject(road);
                    }
                }
            }
        }

        /// <summary>
        /// Drawing happens only in the MapExtras_BeforeVisitedCache stage, so the pending sound is
        /// also played only from that stage.
        /// </summary>
        internal override void Render(RenderMapStageType renderMapStageType, System.Drawing.Graphics g)
        {
            if (renderMapStageType != RenderMapStageType.MapExtras_BeforeVisitedCache) { return; }

            TerritoryStateBase[] tsArr;
            this.GameRendererSkins.GSGui.GetAllObjects(out tsArr);

            if (this._localHuman_NoReplay)
            {
                for (int i = 0; i < this._tsSource.Neighbors.Count; ++i)
                {
                    int terrNeighbor;
                    
                    terrNeighbor = this._tsSource.Neighbors[i];

                    if (this._showNeighborsAttack == false && UtilPlayers.CanAttack(this._tsSource.Player, tsArr[terrNeighbor].Player) == true) { continue; }
                    if (this._showNeighborsMove == false && UtilPlayers.CanMove(this._tsSource.Player, tsArr[terrNeighbor].Player) == true) { continue; }

                    // Neighbour indicators are drawn in the source owner's colour at their current
                    // positions on the roads.
                    this.GameRendererSkins.Render_TerrArmyIndicator(this._terrNeighbors_ArmiesAttackStart[terrNeighbor], this._tsSource.Player, this._terrNeighbors_PositionOnRoad[terrNeighbor], true, g);
                }
            }

            if (this._playSound)
            {
                this._soundPlayer.PlaySound(this._soundType, false);
                this._playSound = false;
            }
        }

        /// <summary>
        /// For the source territory this draws the animated count at the territory centre instead
        /// of its stored count and returns true. All other territories fall through to the base.
        /// </summary>
        internal override bool Render_TerrArmyIndicator(Territory territory, Graphics g)
        {
            if (territory.IndexGameState == this._terrSource)
            {
                this.GameRendererSkins.Render_TerrArmyIndicator(this._armiesSource, this._tsSource.Player, territory.Center, false, g);
                return true;
            }

            return base.Render_TerrArmyIndicator(territory, g);
        }

        /// <summary>
        /// For the source territory, the player image is drawn with the animated count. Other
        /// territories fall through to the base.
        /// </summary>
        internal override bool Render_TerrPlayerImage(Territory territory, Graphics g)
        {
            if (territory.IndexGameState == this._terrSource)
            {
                this.GameRendererSkins.Render_TerrPlayerImage(territory, this._armiesSource, this._tsSource.Player, g);
                return true;
            }

            return base.Render_TerrPlayerImage(territory, g);
        }

        /// <summary>
        /// Because UpdateArmies receives the full remaining difference, the count reaches the end
        /// value on the first update. The following update then finds the counts equal and
        /// completes the animation.
        /// </summary>
        internal override void UpdateData(int msecDelta, int frameCount)
        {
            if (frameCount == 0)
            {
                this.SelectOnFrameCount0();
            }

            if (this._armiesSource == this._armiesSourceEnd)
            {
                this.OnAnimationCompleted();
                return;
            }

            this.UpdateArmies(this._armiesSourceEnd - this._armiesSource);
        }

        /// <summary>
        /// Deselects the source territory and, under the same filters, the roads selected on frame
        /// 0, then invalidates each neighbour indicator area so the indicators disappear.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            Belmebex.Map.Map map;
            map = this.GameRendererSkins.GSGui.GameStateConstant.Map;

            this.GameRendererSkins.DeSelectMapObject(map.Territories[this._terrSource]);

            if (this._localHuman_NoReplay)
            {
                int[,][] terrS_D_Roads;
                terrS_D_Roads = this.GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed;
                int territoriesCount;
                territoriesCount = this.GameRendererSkins.GSGui.TerritoriesCount;
                for (int i = 0; i < this._tsSource.Neighbors.Count; ++i)
                {
                    int terrNeighbor;
                    TerritoryState tsNeighbor;

                    terrNeighbor = this._tsSource.Neighbors[i];
                    tsNeighbor = this.GameRendererSkins.GSGui.GetTerritoryState(terrNeighbor);

                    if (this._showNeighborsAttack == false && UtilPlayers.CanAttack(this._tsSource.Player, tsNeighbor.Player) == true) { continue; }
                    if (this._showNeighborsMove == false && UtilPlayers.CanMove(this._tsSource.Player, tsNeighbor.Player) == true) { continue; }

                    int[] roadsUsed;
                    roadsUsed = terrS_D_Roads[this._terrSource, terrNeighbor];

                    for (int j = 0; j < roadsUsed.Length; ++j)
                    {
                        Belmebex.Map.Roads.Road road;

                        road = map.Roads[roadsUsed[j]];
                        this.GameRendererSkins.DeSelectMapObject(road);
                    }

                    this.GameRendererSkins.InvalidateMap(new RectangleF(this._terrNeighbors_PositionOnRoad[terrNeighbor].X - (this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Width / 2), this._terrNeighbors_PositionOnRoad[terrNeighbor].Y - (this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Height / 2), this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Width, this._terrNeighbors_Bounds_GP_Max[terrNeighbor].Height));
                }
            }
        }
    }
}

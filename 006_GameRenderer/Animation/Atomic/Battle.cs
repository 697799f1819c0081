using System;
using System.Drawing;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.Map;
using Belmebex.Map.Roads;
using Belmebex.MapRenderer;
using Belmebex.Sound;

namespace Belmebex.GameRenderer.Animation.Atomic
{
    /// <summary>
    /// Animates one attack step by step: each UpdateData removes one army, either from the
    /// attackers on the road or from the defenders in the destination, until both reach their end
    /// counts.
    /// </summary>
    public class Battle : Base
    {
        private Belmebex.Sound.Player _soundPlayer = Belmebex.Sound.Player.GetInstance();
        private int _terrSource;
        private TerritoryState _tsSource;
        private int _armiesSource;

        private int _terrDest;
        private TerritoryState _tsDest;
        private int _armiesDest;
        private int _armiesDestEnd;

        private Rectangle _boundsTerrDest;

        private int _armiesOnRoad;
        private int _armiesOnRoadEnd;
        private Point _positionOnRoad;
        private RectangleF _bounds_GP_RoadStart;

        private int _armiesBattleLeft;
        private int[] _armiesBattleLeft_PlaySound;
        private int _index_ArmiesBattleLeft_PlaySound;

        private bool _exactBattleCalc;
        private float _perc_ArmiesBattle_LostOnRoad;
        private Belmebex.GlobalUtil.UtilRandom _utilRandom = Belmebex.GlobalUtil.UtilRandom.GetInstance();

        private Belmebex.GlobalUtil.FastArrayList_Point _pointsDisplay;

        private bool _playSound= false;
        private SoundType _soundType;


        /// <summary>
        /// armiesAttackStart and armiesAttackEnd are the attackers on the road before and after the
        /// battle, and armiesDestEnd is the defenders left afterwards. armiesSourceLeft is only
        /// drawn at the source territory.
        /// </summary>
        public Battle(GameRendererSkins gameRendererSkins, int terrSource, int terrDest, int armiesSourceLeft, int armiesAttackStart, int armiesAttackEnd, int armiesDestEnd, float animationSpeed)
            : base(gameRendererSkins)
        {
            Belmebex.Map.Map map = this.GameRendererSkins.GSGui.GameStateConstant.Map;

            this._terrSource = terrSource;
            this._tsSource = this.GameRendererSkins.GSGui.GetTerritoryState(this._terrSource);
            this._armiesSource = armiesSourceLeft;

            this._terrDest = terrDest;
            this._tsDest = this.GameRendererSkins.GSGui.GetTerritoryState(this._terrDest);
            this._armiesDest = this._tsDest.Armies;
            this._armiesDestEnd = armiesDestEnd;

            this._boundsTerrDest = map.Territories[this._terrDest].Bounds;


            this._armiesOnRoad = armiesAttackStart;
            this._armiesOnRoadEnd = armiesAttackEnd;
            this._positionOnRoad = Belmebex.GlobalUtil.UtilConstants.EmptyPoint;

            // The starting road count has the most digits the road indicator will ever show,
            // because the count only goes down. So these bounds are used for every later
            // invalidation of the indicator.
            System.Drawing.Drawing2D.GraphicsPath gp = this.GameRendererSkins.ActiveSkin.GetGraphicsPath(Belmebex.GlobalUtil.UtilString.CalcDigitCount(this._armiesOnRoad));
            this._bounds_GP_RoadStart = gp.GetBounds();


            // Total armies to remove. For example, attackers 10 → 6 and defenders 5 → 0 give 4 + 5
            // = 9 steps.
            this._armiesBattleLeft = armiesAttackStart - armiesAttackEnd + this._armiesDest - armiesDestEnd;
            // Share of the removals taken by the attackers. In the example above it is 4 / 9 ≈
            // 0.44. It weights the random choice in UpdateArmies.
            this._perc_ArmiesBattle_LostOnRoad = (float)(armiesAttackStart - armiesAttackEnd) / (float)this._armiesBattleLeft;

            this._armiesBattleLeft_PlaySound = Calc_ArmiesBattleLeft_PlaySound(animationSpeed);
            // The thresholds are consumed from the highest index down, starting at the full battle
            // size.
            this._index_ArmiesBattleLeft_PlaySound = this._armiesBattleLeft_PlaySound.Length - 1;

            this._exactBattleCalc = this.GameRendererSkins.GSGui.GameStateConstant.NewGameSettings.BattleType == BattleType.Exact;
           
            // get points for road (see magic road)
            Calc_PointsDisplay_LastRoad(this._terrSource, this._terrDest, out this._pointsDisplay);
            // The old counts are passed as int.MinValue because nothing has been placed on the
            // road yet.
            this.UpdatePositionOnRoad(this._pointsDisplay, this._terrDest, int.MinValue ,this._armiesOnRoad, int.MinValue, this._armiesDest, ref this._positionOnRoad);
        }

        /// <summary>
        /// Builds ascending sound thresholds from 0 up to _armiesBattleLeft. A sound fires each
        /// time the remaining count drops to the current threshold. For example, 9 armies and
        /// remNum 4 give diff 2.25 and [0, 2, 4, 7, 9] (4.5 rounds to even).
        /// </summary>
        private int[] Calc_ArmiesBattleLeft_PlaySound(float animationSpeed)
        {
            // Slower animations get more sounds: speed 1 gives 2, speed 0.5 gives 4 and speed 0
            // gives 6.
            int remNum =  (int)Math.Round(2 + (1 - animationSpeed) * 4);

            // not enough
            if (remNum > this._armiesBattleLeft) remNum = this._armiesBattleLeft;
           
            // One more entry than remNum, so both 0 and the full count are thresholds.
            int[] result = new int[remNum + 1];
             
            float curValue = this._armiesBattleLeft;
            float diff = curValue / remNum;

            // Filled from the top down, so index remNum holds the full count and index 0 lands at
            // 0.
            for (int i = remNum; i >= 0; i--)
            {
                result[i] = (int)Math.Round(curValue);
                curValue -= diff;
            }

            return result;
        }



        /// <summary>
        /// Removes one army from one side, moves the road indicator to match, and queues a sound
        /// when a threshold is crossed.
        /// </summary>
        private void UpdateArmies()
        {
            // The old indicator area is invalidated before the position changes, and the new area
            // is invalidated at the end.
            this.GameRendererSkins.InvalidateMap(this._boundsTerrDest);
            this.GameRendererSkins.InvalidateMap(new RectangleF(this._positionOnRoad.X - (_bounds_GP_RoadStart.Width / 2), this._positionOnRoad.Y - (_bounds_GP_RoadStart.Height / 2), _bounds_GP_RoadStart.Width, _bounds_GP_RoadStart.Height));

            int intArmiesOnRoad = this._armiesOnRoad;
            int intArmiesDest = this._armiesDest;

            bool moreArmiesOnRoad;
            // Order matters. A side that has already reached its end count can lose no more, so
            // the other side must lose before any other rule applies.
            if (this._armiesDest == this._armiesDestEnd)
            {
                moreArmiesOnRoad = true;
            }
            else if (this._armiesOnRoad == this._armiesOnRoadEnd)
            {
                moreArmiesOnRoad = false;
            }
            else if (this._armiesDestEnd == 0 && this._armiesDest == 1)
            {
                if (this._armiesBattleLeft == 1)
                    moreArmiesOnRoad = false;
                else
                    moreArmiesOnRoad = true;
            }
            else if (this._armiesOnRoadEnd == 0 && this._armiesOnRoad == 1)
            {
                if (this._armiesBattleLeft == 1)
                    moreArmiesOnRoad = true;
                else
                    moreArmiesOnRoad = false;
            }
            else if (this._exactBattleCalc)
            {
                // Exact battles alternate sides by the parity of the remaining count instead of
                // rolling.
                moreArmiesOnRoad = (this._armiesBattleLeft % 2 == 0);
            }
            else
            {
                // Attackers lose with a chance equal to their share of all losses.
                moreArmiesOnRoad = this._utilRandom.Next(0.0f, 1.0f) < this._perc_ArmiesBattle_LostOnRoad;
            }

            if (moreArmiesOnRoad)
                intArmiesOnRoad--;
            else
                intArmiesDest--;

            _armiesBattleLeft--;
            // Thresholds are checked against the count after this removal. The index moves down at
            // most one step per call.
            if (_armiesBattleLeft <= _armiesBattleLeft_PlaySound[_index_ArmiesBattleLeft_PlaySound])
            {
                this._playSound = true;
                // Threshold 0 is only reached on the final removal, which always gets the close
                // gunshot.
                if (this._index_ArmiesBattleLeft_PlaySound == 0)
                {
                    this._soundType = SoundType.GunShotClose;
                }
                else if (this._utilRandom.Random.Next(0, 3) == 0)
                {
                    this._soundType = SoundType.TankFast;
                }
                else
                {
                    this._soundType = SoundType.Explosion;
                }
                // The index stays at 0, so every later threshold check compares against 0.
                if (this._index_ArmiesBattleLeft_PlaySound > 0)
                    this._index_ArmiesBattleLeft_PlaySound--;
            }

            // UpdatePositionOnRoad needs the old counts, so it must run before the fields below
            // are overwritten.
            this.UpdatePositionOnRoad(this._pointsDisplay, this._terrDest, this._armiesOnRoad, intArmiesOnRoad, this._armiesDest, intArmiesDest, ref this._positionOnRoad);

            this._armiesOnRoad = intArmiesOnRoad;
            this._armiesDest = intArmiesDest;


            this.GameRendererSkins.InvalidateMap(new RectangleF(this._positionOnRoad.X - (_bounds_GP_RoadStart.Width / 2), this._positionOnRoad.Y - (_bounds_GP_RoadStart.Height / 2), _bounds_GP_RoadStart.Width, _bounds_GP_RoadStart.Height));
        }


        /// <summary>
        /// Draws the road indicator only in the player-indicator stage. A queued sound is played
        /// once here and then cleared.
        /// </summary>
        internal override void Render(RenderMapStageType renderMapStageType, Graphics g)
        {
            if (renderMapStageType != RenderMapStageType.ObjectsIndicatorsPlayer) return;
            
            if (this._armiesOnRoad > 0)
            {
                this.GameRendererSkins.Render_TerrArmyIndicator(this._armiesOnRoad, this._tsSource.Player, this._positionOnRoad, false, g);
            }

            if (this._playSound)
            {
                this._soundPlayer.PlaySound(this._soundType, false);
                this._playSound = false;
            }
        }

        /// <summary>
        /// Returning true tells the caller this territory was drawn here. The source shows the
        /// armies left behind, and an emptied destination shows nothing.
        /// </summary>
        internal override bool Render_TerrArmyIndicator(Belmebex.Map.Territory territory, Graphics g)
        {
            if (territory.IndexGameState == this._terrSource)
            {
                this.GameRendererSkins.Render_TerrArmyIndicator(this._armiesSource, this._tsSource.Player, territory.Center, false, g);
                return true;
            }
            if (territory.IndexGameState == this._terrDest)
            {
                if (this._armiesDest > 0)
                    this.GameRendererSkins.Render_TerrArmyIndicator(this._armiesDest, this._tsDest.Player, territory.Center, false, g);
                return true;
            }

            return base.Render_TerrArmyIndicator(territory, g);
        }

        internal override bool Render_TerrPlayerImage(Belmebex.Map.Territory territory, Graphics g)
        {
            if (territory.IndexGameState == this._terrSource)
            {
                this.GameRendererSkins.Render_TerrPlayerImage(territory, this._armiesSource, this._tsSource.Player, g);
                return true;
            }
            if (territory.IndexGameState == this._terrDest)
            {
                if (this._armiesDest > 0)
                    this.GameRendererSkins.Render_TerrPlayerImage(territory, this._armiesDest, this._tsDest.Player, g);
                return true;
            }

            return base.Render_TerrPlayerImage(territory, g);
        }

        /// <summary>
        /// On the first frame it highlights the used roads for a local human player, except
        /// water-to-water roads. After that each call performs one removal until none are left.
        /// </summary>
        internal override void UpdateData(int msecDelta, int frameCount)
        {
            if (frameCount == 0)
            {
                if (this.IsLocalPlayerHuman(this._tsSource.Player))
                {
                    Belmebex.Map.Map map = this.GameRendererSkins.GSGui.GameStateConstant.Map;
                    int[] roads = this.GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed[this._terrSource, this._terrDest];
                    Belmebex.Map.Roads.Road road;
                    for (int i = 0; i < roads.Length; i++)
                    {
                        road = map.Roads[roads[i]];
                        if (road.Type != RoadType.WaterToWater)
                        {
                            this.GameRendererSkins.SelectMapObject(road);
                        }
                    }
                }
                this.GameRendererSkins.InvalidateMap(this.GameRendererSkins.GSGui.GameStateConstant.Map.Territories[this._terrSource].Bounds);
                this.GameRendererSkins.InvalidateMap(this._boundsTerrDest);
            }


            // Completion is checked before removing, so the final count stays on screen for one
            // extra update.
            if (this._armiesBattleLeft == 0)
            {
                this.OnAnimationCompleted();
                return;
            }

            this.UpdateArmies();
        }


        /// <summary>
        /// Undoes the first-frame road highlighting and repaints every area this animation drew on.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();       

            if (this.IsLocalPlayerHuman(this._tsSource.Player))
            {
                Belmebex.Map.Map map = this.GameRendererSkins.GSGui.GameStateConstant.Map;
                int[] roads = this.GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed[this._terrSource, this._terrDest];
                Belmebex.Map.Roads.Road road;
                for (int i = 0; i < roads.Length; i++)
                {
                    road = map.Roads[roads[i]];
                    if (road.Type != RoadType.WaterToWater)
                    {
                        this.GameRendererSkins.DeSelectMapObject(road);
                    }
                }
            }

            this.GameRendererSkins.InvalidateMap(new RectangleF(this._positionOnRoad.X - (_bounds_GP_RoadStart.Width / 2), this._positionOnRoad.Y - (_bounds_GP_RoadStart.Height / 2), _bounds_GP_RoadStart.Width, _bounds_GP_RoadStart.Height));
            this.GameRendererSkins.InvalidateMap(this.GameRendererSkins.GSGui.GameStateConstant.Map.Territories[this._terrSource].Bounds);
            this.GameRendererSkins.InvalidateMap(this._boundsTerrDest);
        }
    }
}

/*
 * Builds the selection animation for a territory. For a local human player it holds only the
 * territory selection. For any other owner, a rotating ring comes first, turning from 180 to 0
 * degrees or, with even odds, from 0 to 180, and the selection follows it.
 */
namespace Belmebex.GameRenderer.Animation.Composite
{
    using System;
    using System.Drawing.Drawing2D;
    using Belmebex.Game;
    using Belmebex.GlobalUtil;
    using Belmebex.Map;
    using Belmebex.Map.Roads;
    using Belmebex.MapRenderer;

    public class SelectTerritory : CompositeBase
    {
        public SelectTerritory(GameRendererSkins gameRendererSkins, int terrSource, MapObjectSelectedType terrSelectedType, int armiesSource, bool showNeighborsAttack, bool showNeighborsMove, float animationSpeed)
            : base(gameRendererSkins)
        {
            TerritoryState ts;
            Base[] baseArr;

            ts = this.GameRendererSkins.GSGui.GetTerritoryState(terrSource);

            baseArr = null;
            if (this.IsLocalPlayerHuman(ts.Player))
            {
                baseArr = new Base[1];
            }
            else
            {
                baseArr = new Base[2];
            }

            if (this.IsLocalPlayerHuman(ts.Player))
            { baseArr[0] = new Belmebex.GameRenderer.Animation.Atomic.SelectTerritory(gameRendererSkins, terrSource, terrSelectedType, armiesSource, showNeighborsAttack, showNeighborsMove, animationSpeed); }
            else
            {
                float rotationSource, rotationDest;

                rotationSource = 180.0f; rotationDest = 0.0f;
                // Next(0, 2) yields 0 or 1, so the direction is swapped half the time.
                if (UtilRandom.GetInstance().Random.Next(0, 2) == 0)
                {
                    rotationSource = 0.0f; rotationDest = 180.0f;
                }

                Belmebex.Map.Map map;
                map = this.GameRendererSkins.GSGui.GameStateConstant.Map;
                baseArr[0] = new Belmebex.GameRenderer.Animation.Atomic.Ring_Rotate(gameRendererSkins, terrSelectedType, map.Territories[terrSource].Center, 
                                                                                    rotationSource, rotationDest, 2.0f, 1.0f, animationSpeed);
                baseArr[1] = new Belmebex.GameRenderer.Animation.Atomic.SelectTerritory(gameRendererSkins, terrSource, terrSelectedType, armiesSource, showNeighborsAttack, showNeighborsMove, animationSpeed);
            }

            this.Animations = baseArr;
        }
    }
}

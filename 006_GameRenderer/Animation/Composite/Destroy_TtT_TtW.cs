/*
 * Plays three destroy animations along a road: at one third, two thirds and halfway along the
 * first list of display points the road returns. For example, 30 points give indices 10, 20 and
 * 15.
 */
namespace Belmebex.GameRenderer.Animation.Composite
{
    using System.Collections.Generic;
    using System.Drawing;
    using Belmebex.Game;
    using Belmebex.GlobalUtil;

    public class Destroy_TtT_TtW : CompositeBase
    {
        public Destroy_TtT_TtW(GameRendererSkins gameRendererSkins, int road, float animationSpeed)
            : base(gameRendererSkins)
        {
            List<Base> animationList_Temp;
            FastArrayList_Point pointsDisplay;
            Point point_Image;

            animationList_Temp = new List<Base>();
            pointsDisplay = this.GameRendererSkins.GSGui.GetRoad(road).GetPointsDisplay()[0];

            point_Image = pointsDisplay[pointsDisplay.Count / 3];
            animationList_Temp.Add(new Atomic.Destroy(gameRendererSkins, point_Image, animationSpeed));
            
            point_Image = pointsDisplay[pointsDisplay.Count * 2 / 3];
            animationList_Temp.Add(new Atomic.Destroy(gameRendererSkins, point_Image, animationSpeed));
            
            point_Image = pointsDisplay[pointsDisplay.Count / 2];
            animationList_Temp.Add(new Atomic.Destroy(gameRendererSkins, point_Image, animationSpeed));
            
            this.Animations = animationList_Temp.ToArray();
        }
    }
}

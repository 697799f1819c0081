/*
 * Builds a three-step repair animation on one road. First a hammer image rotates at the point one
 * third of the way along the road's first display point list. Then a repair effect plays at that
 * same spot, and another plays at the point two thirds along. The steps go into Animations, so the
 * composite base plays them in order and reports completion after the last.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

using Belmebex.GlobalUtil;
using Belmebex.Map.Roads;
using Belmebex.Resources;

namespace Belmebex.GameRenderer.Animation.Composite
{
  public class Repair_TtT_TtW : CompositeBase
  {
    public Repair_TtT_TtW(GameRendererSkins gameRendererSkins, int road, float animationSpeed)
      : base(gameRendererSkins)
    {
      Bitmap refHammer = (Bitmap)UtilResource.GetInstance().GetImage("images/belmebex/repair/1.png");

      List<Base> animations = new List<Base>();

      // Only the first display point list of the road is used, and both spots are picked by index
      // in it; with 10 points the indices are 3 and 6.
      FastArrayList_Point ap = this.GameRendererSkins.GSGui.GetRoad(road).GetPointsDisplay()[0];

      float scale_refHammer = 2;
      float trailMaxAlpha_refHammer = 1;
      Point location_refHammer = ap[ap.Count / 3];
      // Shifts the spot right by a quarter of the image width and up by half its height; a 40x40
      // image moves (100,200) to (110,180).
      location_refHammer.X += (int)Math.Round(refHammer.Width * trailMaxAlpha_refHammer / 4);
      location_refHammer.Y -= (int)Math.Round(refHammer.Height * trailMaxAlpha_refHammer / 2);
      animations.Add(new Atomic.Image_Rotate(gameRendererSkins, refHammer, location_refHammer, 0, 0, 180, scale_refHammer, trailMaxAlpha_refHammer, 0.5f, animationSpeed));

      animations.Add(new Atomic.Repair(gameRendererSkins, location_refHammer, animationSpeed));

      Point location_repairHammer = ap[ap.Count * 2 / 3];
      // Reuses the hammer image's size for the offset, so both repair spots sit the same way
      // relative to their road points.
      location_repairHammer.X += (int)Math.Round(refHammer.Width * trailMaxAlpha_refHammer / 4);
      location_repairHammer.Y -= (int)Math.Round(refHammer.Height * trailMaxAlpha_refHammer / 2);
      animations.Add(new Atomic.Repair(gameRendererSkins, location_repairHammer, animationSpeed));

      this.Animations = animations.ToArray();
    }
  }
}

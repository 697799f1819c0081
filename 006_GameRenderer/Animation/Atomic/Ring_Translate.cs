/*
 * Moves the selection ring in a straight line from a source territory's center to a destination
 * territory's center. int.MinValue for either stands for the center of the map's pixel bounds. The
 * speed comes from the map size and animationSpeed, and one box covering the ring at both ends is
 * computed up front. Frame 0 refreshes the map bitmap over that box. Later frames move the ring
 * only after Render has drawn it once, repaint the old and new ring positions, and complete when
 * the destination is reached. Dispose resets the bitmap update and repaints the whole box.
 */
namespace Belmebex.GameRenderer.Animation.Atomic
{
	using System.Windows.Forms;
	using System.Resources;
	using System.Drawing;
	using Belmebex.MapRenderer;
	using Belmebex.Resources;

	public class Ring_Translate : Base
	{
		#region Fields

		private Point _pMap_Start;
		private Point _pMap_End;

		private PointF _pMap_Ring;

		private Rectangle _bounds_Ring;
		private Rectangle _bounds_Complete;

		private float _distancePixelsMapPerSec;

		private bool _firstRenderDone;

		#endregion Fields

		#region Constructor

		public Ring_Translate(GameRendererSkins gameRendererSkins,
			int terrSource, int terrDest, float animationSpeed) : base(gameRendererSkins)
		{
			Belmebex.Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;

			if (terrSource == int.MinValue)
			{
				// Start in center
				// Lets use pixel-bounds here, because not all territories are in use
				_pMap_Start = new Point((int)((map.PixelBounds.Left + map.PixelBounds.Right) / 2), (int)((map.PixelBounds.Top + map.PixelBounds.Bottom) / 2));
			}
			else
			{
				_pMap_Start = map.Territories[terrSource].Center;
			}

			if (terrDest == int.MinValue)
			{
				// End in center
				// Lets use pixel-bounds here, because not all territories are in use
				_pMap_End = new Point((int)((map.PixelBounds.Left + map.PixelBounds.Right) / 2), (int)((map.PixelBounds.Top + map.PixelBounds.Bottom) / 2));
			}
			else
			{
				_pMap_End = map.Territories[terrDest].Center;
			}

			_pMap_Ring = _pMap_Start;

			_distancePixelsMapPerSec = (GameRendererSkins.GSGui.GameStateConstant.Map.PixelBounds.Width +
				GameRendererSkins.GSGui.GameStateConstant.Map.PixelBounds.Height) / 2;
			// Example: bounds 800 by 600 give (800 + 600) / 2 = 700, truncated and halved to 350
			// pixels per second, then multiplied by animationSpeed.
			_distancePixelsMapPerSec = ((int)_distancePixelsMapPerSec / 2);
			_distancePixelsMapPerSec *= animationSpeed;

			_bounds_Ring = GlobalUtil.UtilGraphics.RectangleFToRectangle(GameRendererSkins.GP_TerrCont_Circles.GetBounds());

			// Union of the ring box placed at the start and at the end. Its bounding rectangle
			// also covers the straight path between the two points.
			_bounds_Complete = GlobalUtil.UtilGraphics.TranslateRectangle(_bounds_Ring, _pMap_Start);
			_bounds_Complete = Rectangle.Union(_bounds_Complete, GlobalUtil.UtilGraphics.TranslateRectangle(_bounds_Ring, _pMap_End));
		}

		#endregion Constructor

		#region Methods

		#region Helper Methods

		private void UpdatePositions(PointF pMap_Ring_Next)
		{
			// Invalidates the ring box at the old position before moving and at the new position
			// after, so both the vacated area and the new ring are repainted.
			GameRendererSkins.InvalidateMap(new RectangleF(_pMap_Ring.X - _bounds_Ring.Width / 2f, _pMap_Ring.Y - _bounds_Ring.Height / 2f, _bounds_Ring.Width, _bounds_Ring.Height));
			_pMap_Ring = pMap_Ring_Next;
			GameRendererSkins.InvalidateMap(new RectangleF(_pMap_Ring.X - _bounds_Ring.Width / 2f, _pMap_Ring.Y - _bounds_Ring.Height / 2f, _bounds_Ring.Width, _bounds_Ring.Height));
		}

		#endregion Helper Methods

		#region Base Methods

		internal override void Render(RenderMapStageType renderMapStageType, Graphics g)
		{
			if (renderMapStageType != RenderMapStageType.Under)
				return;

			GameRendererSkins.Render_Ring(Point.Round(_pMap_Ring), MapObjectSelectedType.Once, 0, 1, g);
			_firstRenderDone = true;
		}

		internal override void UpdateData(int msecDelta, int frameCount)
		{
			if (frameCount == 0)
			{
				// Update here, because bitmap can not be influenced by user
				RenderMapObjectsType rmot_Full = RenderMapObjectsType.Territory | RenderMapObjectsType.Other;
				if (GameRendererSkins.ShowTerrPlayerImages)
					rmot_Full |= RenderMapObjectsType.TerrPlayerImages;

				GameRendererSkins.UpdateBitMap(_bounds_Complete, rmot_Full);
				GameRendererSkins.InvalidateMap(_bounds_Complete);
				return;
			}

			// No movement happens until Render has drawn the ring at least once in the Under
			// stage.
			if (_firstRenderDone)
			{
				// Done when target reached
				if (GlobalUtil.UtilGraphics.CalcDistance(_pMap_Ring, _pMap_End) < double.Epsilon)
				{
					OnAnimationCompleted();
					return;
				}

				PointF pMap_Ring_Next = _pMap_Ring;

				double deltaPixels = _distancePixelsMapPerSec * (msecDelta / 1000f);

				double distRingStart = GlobalUtil.UtilGraphics.CalcDistance(_pMap_Ring, _pMap_Start);
				double distRingDest = GlobalUtil.UtilGraphics.CalcDistance(_pMap_Ring, _pMap_End);

				// Within one ring width of the start, a step is capped at half the ring width. For
				// example, a ring 40 wide turns a 60 pixel step into 20.
				if (deltaPixels > _bounds_Ring.Width / 2 && distRingStart < _bounds_Ring.Width)
					deltaPixels = _bounds_Ring.Width / 2;

				// Calculate next position
				if (deltaPixels > float.Epsilon)
				{
					// Passes the fraction step divided by remaining distance to
					// GetPointBetweenPoints, so 30 pixels of 120 remaining gives 0.25. A step that
					// would reach or pass the end snaps to it, so the distance check can complete.
					if (distRingDest > deltaPixels)
					{
						// Calculate position next position ring
						float period = (float)(deltaPixels / distRingDest);
						pMap_Ring_Next = GlobalUtil.UtilGraphics.GetPointBetweenPoints(_pMap_Ring, _pMap_End, period);
					}
					else
					{
						// Destination reached
						pMap_Ring_Next = _pMap_End;
					}
				}

				UpdatePositions(pMap_Ring_Next);
			}
		}

		public override void Dispose()
		{
			base.Dispose();

			GameRendererSkins.UpdateBitMap(Rectangle.Empty,
				RenderMapObjectsType.Territory);

			// Repaints the whole path box so no trace of the ring is left after disposal.
			GameRendererSkins.InvalidateMap(_bounds_Complete);
		}

		#endregion Base Methods

		#endregion Methods
	}
}

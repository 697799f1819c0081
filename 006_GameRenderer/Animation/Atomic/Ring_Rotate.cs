/*
 * Animates the selection ring at a map point in the Under stage, rotating it from a start angle to
 * an end angle and scaling it from a start factor to an end factor. The constructor derives
 * per-second rates from animationSpeed so that rotation and scaling finish together. It also fixes
 * a square box sized for the larger scale. UpdateData refreshes the map bitmap on frame 0. Later
 * frames step rotation and scale toward their targets, clamp them at the end, invalidate the ring
 * box, and complete once both match. Dispose calls UpdateBitMap with an empty rectangle.
 */
using System;

namespace Belmebex.GameRenderer.Animation.Atomic
{
	using System;
	using System.Windows.Forms;
	using System.Resources;
	using System.Drawing;
	using Belmebex.MapRenderer;
	using Belmebex.Resources;

	public class Ring_Rotate : Base
	{
		#region Fields

		private MapObjectSelectedType _selectedType;
		private Point _pMap_Ring;

		private float _rotation_Start;
		private float _rotation_End;
		private float _rotation;
		private float _degrees_Rotation_PerSec;

		private float _scale_Start;
		private float _scale_End;
		private float _scale;
		private float _delta_Scale_PerSec;

		private Rectangle _bounds_Ring;

		#endregion Fields

		#region Constructor

		public Ring_Rotate(GameRendererSkins gameRendererSkins,
			MapObjectSelectedType selectedType,
			Point pMap_Ring,
			float rotation_Start, float rotation_End,
			float scale_Start, float scale_End,
			float animationSpeed) : base(gameRendererSkins)
		{
			_selectedType = selectedType;

			_pMap_Ring = pMap_Ring;

			_rotation_Start = rotation_Start;
			_rotation_End = rotation_End;
			_rotation = _rotation_Start;
			_degrees_Rotation_PerSec = 180;
			// The base rate is 180 degrees per second times animationSpeed, so speed 2 gives 360.
			// It is negated when the end angle is below the start.
			_degrees_Rotation_PerSec *= animationSpeed;

			if (_rotation_End < _rotation_Start)
				_degrees_Rotation_PerSec *= -1;

			_scale_Start = scale_Start;
			_scale_End = scale_End;
			_scale = _scale_Start;

			// Without rotation, scale changes at 1 per second times animationSpeed. Otherwise the
			// scale rate makes scaling last exactly as long as rotating. Example: 0 to 90 degrees
			// at 180 per second takes 0.5 s, so scale 1 to 2 runs at 2 per second.
			if (Math.Abs(_rotation_End - _rotation_Start) < double.Epsilon)
			{
				_delta_Scale_PerSec = 1;
				_delta_Scale_PerSec *= animationSpeed;

				if (_scale_End < _scale_Start)
					_delta_Scale_PerSec *= -1;
			}
			else
			{
				float timeInSec = (float)Math.Abs((_rotation_End - _rotation_Start) / _degrees_Rotation_PerSec);
				_delta_Scale_PerSec = (_scale_End - _scale_Start) / timeInSec;
			}

			_bounds_Ring = GlobalUtil.UtilGraphics.RectangleFToRectangle(GameRendererSkins.GP_TerrCont_Circles.GetBounds());

			// Calculate complete bounds
			float scaleCalc = _scale_End > _scale_Start ? _scale_End : _scale_Start;
			// The side is the larger of the circle path's width and height times the larger scale,
			// centred on the ring point. For example, 40 at scale 1.5 gives 60, so the box starts
			// 30 left of and above the point.
			int ringLength = _bounds_Ring.Width > _bounds_Ring.Height ? _bounds_Ring.Width : _bounds_Ring.Height;
			ringLength = (int)Math.Round(ringLength * scaleCalc);

			_bounds_Ring = new Rectangle(_pMap_Ring.X - ringLength / 2, _pMap_Ring.Y - ringLength / 2,
				ringLength, ringLength);
		}

		#endregion Constructor

		#region Methods

		#region Helper Methods

		private void UpdatePositions(float rotation_Next, float scale_Next)
		{
			_rotation = rotation_Next;
			_scale = scale_Next;
			GameRendererSkins.InvalidateMap(_bounds_Ring);
		}

		#endregion Helper Methods

		#region Base Methods

		internal override void Render(RenderMapStageType renderMapStageType, Graphics g)
		{
			if (renderMapStageType != RenderMapStageType.Under)
				return;

			GameRendererSkins.Render_Ring(Point.Round(_pMap_Ring), _selectedType, _rotation, _scale, g);
		}

		internal override void UpdateData(int msecDelta, int frameCount)
		{
			if (frameCount == 0)
			{
				// Update here, because bitmap can not be influenced by user
				RenderMapObjectsType rmot_Full = RenderMapObjectsType.Territory | RenderMapObjectsType.Other;
				if (GameRendererSkins.ShowTerrPlayerImages)
					rmot_Full |= RenderMapObjectsType.TerrPlayerImages;

				// Player images are included only when shown. This frame returns without advancing
				// rotation or scale.
				GameRendererSkins.UpdateBitMap(_bounds_Ring, rmot_Full);
				GameRendererSkins.InvalidateMap(_bounds_Ring);
				return;
			}

			// Done  when target reached
			if (Math.Abs(_rotation - _rotation_End) < double.Epsilon &&
					Math.Abs(_scale - _scale_End) < double.Epsilon)
			{
				OnAnimationCompleted();
				return;
			}

			float rotation_Next = _rotation;
			float delta;

			// Calculate next rotation
			if (Math.Abs(_rotation - _rotation_End) > double.Epsilon)
			{
				delta = _degrees_Rotation_PerSec * (msecDelta / 1000f);
				rotation_Next += delta;

				// Clamps any overshoot in the direction of travel so the value lands exactly on
				// the target. This lets the epsilon check above end the animation.
				if (_rotation_End >= _rotation_Start && rotation_Next > _rotation_End)
					rotation_Next = _rotation_End;

				if (_rotation_End < _rotation_Start && rotation_Next < _rotation_End)
					rotation_Next = _rotation_End;
			}

			// Calculate next scale
			float scale_Next = _scale;

			// Scale and rotation are stepped independently. One that is already at its target
			// keeps its value while the other continues.
			if (Math.Abs(_scale - _scale_End) > double.Epsilon)
			{
				delta = _delta_Scale_PerSec * (msecDelta / 1000f);
				scale_Next += delta;

				if (_scale_End >= _scale_Start && scale_Next > _scale_End)
					scale_Next = _scale_End;

				if (_scale_End < _scale_Start && scale_Next < _scale_End)
					scale_Next = _scale_End;
			}

			UpdatePositions(rotation_Next, scale_Next);
		}

		public override void Dispose()
		{
			base.Dispose();

			GameRendererSkins.UpdateBitMap(Rectangle.Empty,
				RenderMapObjectsType.Territory);
		}

		#endregion Base Methods

		#endregion Methods
	}
}

/*
 * Plays a sequence of child animations as one. Render and update calls go only to the current
 * child. When that child raises AnimationCompleted, the composite disposes it and moves to the
 * next, and it raises its own completion after the last child finishes. Each child sees a frame
 * count that restarts at zero when it begins.
 */
using System;
using System.Drawing;

using Belmebex.Map;
using Belmebex.MapRenderer;

namespace Belmebex.GameRenderer.Animation
{
	public abstract class CompositeBase : Base
	{
		private Base[] _animations;
		private int _indexCurrAnimation;

		private int _frameCount_Current;
		private int _frameCount_StartAnimation;


		//******************************************************************************
		protected CompositeBase(GameRendererSkins gameRendererSkins)
			: base(gameRendererSkins)
		{
		}
		//******************************************************************************
		protected Base[] Animations
		{
			set
			{
				// Detaches from the previous children so that a replaced array can no longer
				// advance the index.
				if (_animations != null)
				{
					for (int i = 0; i < _animations.Length; i++)
						_animations[i].AnimationCompleted -= new EventHandler(Composite_AnimationCompleted);
				}

				_animations = value;

				if (_animations != null)
				{
					for (int i = 0; i < _animations.Length; i++)
						_animations[i].AnimationCompleted += new EventHandler(Composite_AnimationCompleted);
				}
			}
		}
		//******************************************************************************
		internal override void Render(RenderMapStageType renderMapStageType, Graphics g)
		{
			this._animations[_indexCurrAnimation].Render(renderMapStageType, g);
		}
		//******************************************************************************
		internal override bool Render_TerrArmyIndicator(Territory territory, Graphics g)
		{
			return this._animations[_indexCurrAnimation].Render_TerrArmyIndicator(territory, g);
		}
		//******************************************************************************
		internal override bool Render_TerrPlayerImage(Territory territory, Graphics g)
		{
			return this._animations[_indexCurrAnimation].Render_TerrPlayerImage(territory, g);
		}
		//******************************************************************************
		internal override void UpdateData(int msecDelta, int frameCount)
		{
			_frameCount_Current = frameCount;
			// Gives the child a frame count relative to its own start.
			this._animations[_indexCurrAnimation].UpdateData(msecDelta, frameCount - _frameCount_StartAnimation);
		}
		//******************************************************************************
		public override void Dispose()
		{
			base.Dispose();
			// Only the current child is disposed here, because earlier children were disposed as
			// they finished.
			this._animations[_indexCurrAnimation].Dispose();
		}
		//******************************************************************************
		private void Composite_AnimationCompleted(object sender, EventArgs e)
		{
			// The last child is not disposed here; Dispose handles it.
			if (_indexCurrAnimation == _animations.Length - 1)
				this.OnAnimationCompleted();
			else
			{
				this._animations[_indexCurrAnimation].Dispose();
				_indexCurrAnimation++;
				// The next child's frames count from the frame after the completing one; a
				// completion during frame 41 makes frame 42 the next child's frame 0.
				_frameCount_StartAnimation = _frameCount_Current + 1;
			}
		}
		//******************************************************************************
	}
}

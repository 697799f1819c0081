/*
 * A one-step animation that draws nothing. On its first data update it invalidates the given map
 * rectangle and reports completion, so only that area is repainted.
 */
namespace Belmebex.GameRenderer.Animation.Atomic
{
	using System.Windows.Forms;
	using System.Resources;
	using System.Drawing;
	using Belmebex.MapRenderer;
	using Belmebex.Resources;

	public class Invalidate : Base
	{
		#region Fields

		protected Rectangle _bounds_Complete;

		#endregion Fields

		#region Constructor

		public Invalidate(GameRendererSkins gameRendererSkins, Rectangle bounds_Complete)
			: base(gameRendererSkins)
		{
			_bounds_Complete = bounds_Complete;
		}

		#endregion Constructor

		#region Methods

		#region Base Methods

		internal override void Render(RenderMapStageType renderMapStageType, Graphics g)
		{
			return;
		}

		/// <summary>
		/// Does not check frameCount, so even frame 0 invalidates the rectangle and completes.
		/// </summary>
		internal override void UpdateData(int msecDelta, int frameCount)
		{
			GameRendererSkins.InvalidateMap(_bounds_Complete);
			OnAnimationCompleted();
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		#endregion Base Methods

		#endregion Methods
	}
}

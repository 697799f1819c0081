/*
 * A single-step territory selection built on AddArmies, passing armiesSource as both army values.
 * On frame 0 it selects the territory and calls UpdateArmies(0). Any later update completes the
 * animation.
 */
namespace Belmebex.GameRenderer.Animation.Atomic
{
	using System.Windows.Forms;
	using System.Resources;
	using Belmebex.MapRenderer;
	using Belmebex.Resources;

	public class SelectTerritory : AddArmies
	{
		#region Constructor

		public SelectTerritory(GameRendererSkins gameRendererSkins,
			int terrSource,
			MapObjectSelectedType terrSelectedType, int armiesSource,
			bool showNeighborsAttack, bool showNeighborsMove,
			float animationSpeed)
			: base(gameRendererSkins,
				terrSource, terrSelectedType, armiesSource, armiesSource,
				showNeighborsAttack, showNeighborsMove,
				animationSpeed)
		{
		}

		#endregion Constructor

		#region Methods

		#region Base Methods

		internal override void UpdateData(int msecDelta, int frameCount)
		{
			if (frameCount == 0)
			{
				SelectOnFrameCount0();
				UpdateArmies(0);
			}
			else
			{
				OnAnimationCompleted();
			}
		}

		#endregion Base Methods

		#endregion Methods
	}
}

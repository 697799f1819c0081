using System;

namespace Belmebex.GameRenderer.Animation.Atomic
{
	using System;
	using System.Windows.Forms;
	using System.Resources;
	using System.Drawing;
	using Belmebex.Map;
	using Belmebex.Map.Roads;
	using Belmebex.MapRenderer;
	using Belmebex.Resources;

	/// <summary>
	/// Atomic animation that selects both territories and the roads between them on its first frame
	/// and completes in that same frame. The selection stays visible until Dispose undoes it.
	/// </summary>
	public class Select2Territories : Base
	{
		#region Fields

		private int _terrSource;
		private int _terrDest;
		private Belmebex.Sound.Player _soundPlayer;

		#endregion Fields

		#region Constructor

		public Select2Territories(GameRendererSkins gameRendererSkins, int terrSource, int terrDest)
			: base(gameRendererSkins)
		{
			Belmebex.Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;

			_soundPlayer = Belmebex.Sound.Player.GetInstance();

			_terrSource = terrSource;
			_terrDest = terrDest;
		}

		#endregion Constructor

		#region Base Methods

		protected void SelectOnFrameCount0()
		{
			Belmebex.Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;

			// Init for FrameCount == 0
			GameRendererSkins.SelectMapObject(map.Territories[_terrSource]);
			GameRendererSkins.SelectMapObject(map.Territories[_terrDest]);

			int[, ][] terr_SourceDest_RoadsUsed = GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed;
			// The roads of the route are looked up by [source, destination]. With an empty array
			// only the two territories get selected.
			int[] roadsUsed = terr_SourceDest_RoadsUsed[_terrSource, _terrDest];
			for (int i = 0; i < roadsUsed.Length; i++)
			{
				Belmebex.Map.Roads.Road road = map.Roads[roadsUsed[i]];

				// WaterToWater roads are skipped here and in Dispose, so exactly the objects
				// selected here are deselected later.
				if (road.Type != RoadType.WaterToWater)
					GameRendererSkins.SelectMapObject(road);
			}
		}

		internal override void Render(RenderMapStageType renderMapStageType, Graphics g)
		{
			if (renderMapStageType != RenderMapStageType.OnTop)
				return;
		}

		internal override bool Render_TerrArmyIndicator(Territory territory, Graphics g)
		{
			return base.Render_TerrArmyIndicator(territory, g);
		}

		internal override bool Render_TerrPlayerImage(Territory territory, Graphics g)
		{
			return base.Render_TerrPlayerImage(territory, g);
		}

		internal override void UpdateData(int msecDelta, int frameCount)
		{
			if (frameCount == 0)
			{
				SelectOnFrameCount0();
				// Completing inside frame 0 makes Play leave its loop after this single
				// UpdateData.
				OnAnimationCompleted();
			}
		}

		/// <summary>
		/// Undoes every selection made in SelectOnFrameCount0, using the same road filter.
		/// PlayAnimation calls this when the next animation replaces this one.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			Belmebex.Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;

			GameRendererSkins.DeSelectMapObject(map.Territories[_terrSource]);
			GameRendererSkins.DeSelectMapObject(map.Territories[_terrDest]);

			int[, ][] terr_SourceDest_RoadsUsed = GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed;
			int[] roadsUsed = terr_SourceDest_RoadsUsed[_terrSource, _terrDest];
			for (int i = 0; i < roadsUsed.Length; i++)
			{
				Belmebex.Map.Roads.Road road = map.Roads[roadsUsed[i]];

				if (road.Type != RoadType.WaterToWater)
					GameRendererSkins.DeSelectMapObject(road);
			}
		}

		#endregion Base Methods
	}
}

using System;

namespace Belmebex.GameRenderer.Animation.Atomic
{
	using System;
	using System.Windows.Forms;
	using System.Resources;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using Belmebex.Game;
	using Belmebex.Map;
	using Belmebex.Map.Roads;
	using Belmebex.MapRenderer;
	using Belmebex.Sound;

	/// <summary>
	/// Shows the armies on the road entering the destination. If the destination has a different
	/// owner, it is taken over at once by the source player with the road armies.
	/// </summary>
	public class EnterDest : Base
	{
		#region Fields

		private int _terrSource;
		private TerritoryState _tsSource;
		private int _armiesSource;

		private int _terrDest;
		private TerritoryState _tsDest;
		private int _playerDest;
		private int _armiesDest;

		private Rectangle _boundsTerrDest;
		private int _armiesOnRoad;
		private Point _positionOnRoad;
		/// <summary>
		/// Hides the base member of the same name; this class only uses its own copy.
		/// </summary>
		private new RectangleF _bounds_GP_RoadStart;
		private GlobalUtil.FastArrayList_Point _pointsDisplay;
		private int _countUpdateData_ArmiesOnRoad0;

		private Belmebex.Sound.Player _soundPlayer;
		private int _armiesOnRoad_LastSound;

		#endregion Fields

		#region Constructor

		public EnterDest(GameRendererSkins gameRendererSkins,
			int terrSource, int terrDest,
			int armiesSourceLeft, int armiesMoveIntoDest) : base(gameRendererSkins)
		{
			Belmebex.Map.Map map = GameRendererSkins.GSGui.GameStateConstant.Map;

			_soundPlayer = Belmebex.Sound.Player.GetInstance();

			// int.MinValue never equals a real count, so the first Render always plays a sound.
			_armiesOnRoad_LastSound = int.MinValue;

			_terrSource = terrSource;
			_tsSource = GameRendererSkins.GSGui.GetTerritoryState(_terrSource);
			_armiesSource = armiesSourceLeft;

			_terrDest = terrDest;
			_tsDest = GameRendererSkins.GSGui.GetTerritoryState(_terrDest);
			_playerDest = _tsDest.Player;

			_armiesDest = _tsDest.Armies;

			_boundsTerrDest = map.Territories[_terrDest].Bounds;
			_armiesOnRoad = armiesMoveIntoDest;
			_positionOnRoad = GlobalUtil.UtilConstants.EmptyPoint;

			GraphicsPath gpRoadStart = GameRendererSkins.ActiveSkin.GetGraphicsPath(GlobalUtil.UtilString.CalcDigitCount(_armiesOnRoad));
			_bounds_GP_RoadStart = gpRoadStart.GetBounds();

			// The destination belongs to someone else, so it is shown as the source player's
			// territory with the road armies already inside, and the road stays empty.
			if (_tsSource.Player != _tsDest.Player)
			{
				_playerDest = _tsSource.Player;
				_armiesDest = _armiesOnRoad;
				_armiesOnRoad = 0;
			}

			Calc_PointsDisplay_LastRoad(_terrSource, _terrDest, out _pointsDisplay);
			UpdatePositionOnRoad(_pointsDisplay, _terrDest, int.MinValue, _armiesOnRoad, int.MinValue, _armiesDest, ref _positionOnRoad);
		}

		#endregion Constructor

		#region Methods

		#region Helper Methods

		/// <summary>
		/// Same invalidate, move, invalidate order as in Battle. UpdatePositionOnRoad must still
		/// see the old counts.
		/// </summary>
		private void UpdateArmies(int armiesOnRoad, int armiesDest)
		{
			GameRendererSkins.InvalidateMap(_boundsTerrDest);
			GameRendererSkins.InvalidateMap(new RectangleF(_positionOnRoad.X - _bounds_GP_RoadStart.Width / 2, _positionOnRoad.Y - _bounds_GP_RoadStart.Height / 2, _bounds_GP_RoadStart.Width, _bounds_GP_RoadStart.Height));

			UpdatePositionOnRoad(_pointsDisplay, _terrDest, _armiesOnRoad, armiesOnRoad, _armiesDest, armiesDest, ref _positionOnRoad);

			_armiesOnRoad = armiesOnRoad;
			_armiesDest = armiesDest;

			GameRendererSkins.InvalidateMap(new RectangleF(_positionOnRoad.X - _bounds_GP_RoadStart.Width / 2, _positionOnRoad.Y - _bounds_GP_RoadStart.Height / 2, _bounds_GP_RoadStart.Width, _bounds_GP_RoadStart.Height));
		}

		#endregion Helper Methods

		#region Base Methods

		internal override void Render(RenderMapStageType renderMapStageType, Graphics g)
		{
			// Sounds are played from Render, so they depend on this stage being drawn.
			if (renderMapStageType != RenderMapStageType.OnTop)
				return;

			// Same owner: a sound plays on every change of the road count, including the first.
			if (_tsSource.Player == _tsDest.Player)
			{
				if (_armiesOnRoad > 0)
					GameRendererSkins.Render_TerrArmyIndicator(_armiesOnRoad, _tsSource.Player, _positionOnRoad, false, g);

				// Always play first sound
				if (_armiesOnRoad_LastSound != _armiesOnRoad)
				{
					_soundPlayer.PlaySound(SoundType.Getting, false);
					_armiesOnRoad_LastSound = _armiesOnRoad;
				}
			}
			else
			{
				// Always play first sound
				if (_armiesOnRoad_LastSound != _armiesOnRoad)
				{
					_soundPlayer.PlaySound(SoundType.Lost, false);
					_armiesOnRoad_LastSound = _armiesOnRoad;
				}
			}
		}

		internal override bool Render_TerrArmyIndicator(Territory territory, Graphics g)
		{
			if (territory.IndexGameState == _terrSource)
			{
				GameRendererSkins.Render_TerrArmyIndicator(_armiesSource, _tsSource.Player, territory.Center, false, g);
				return true;
			}
			else if (territory.IndexGameState == _terrDest)
			{
				GameRendererSkins.Render_TerrArmyIndicator(_armiesDest, _playerDest, territory.Center, false, g);
				return true;
			}
			else
				return base.Render_TerrArmyIndicator(territory, g);
		}

		internal override bool Render_TerrPlayerImage(Territory territory, Graphics g)
		{
			if (territory.IndexGameState == _terrSource)
			{
				GameRendererSkins.Render_TerrPlayerImage(territory, _armiesSource, _tsSource.Player, g);
				return true;
			}
			else if (territory.IndexGameState == _terrDest)
			{
				GameRendererSkins.Render_TerrPlayerImage(territory, _armiesDest, _playerDest, g);
				return true;
			}
			else
				return base.Render_TerrPlayerImage(territory, g);
		}

		internal override void UpdateData(int msecDelta, int frameCount)
		{
			if (frameCount == 0)
			{
				if (IsLocalPlayerHuman(_tsSource.Player))
				{
					Belmebex.Map.Map m = GameRendererSkins.GSGui.GameStateConstant.Map;
					int[] indexRoadsUsed = GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed[_terrSource, _terrDest];

					for (int i = 0; i < indexRoadsUsed.Length; i++)
					{
						Belmebex.Map.Roads.Road road = m.Roads[indexRoadsUsed[i]];

						if (road.Type != RoadType.WaterToWater)
							GameRendererSkins.SelectMapObject(road);
					}
				}

				GameRendererSkins.InvalidateMap(GameRendererSkins.GSGui.GameStateConstant.Map.Territories[_terrSource].Bounds);
				GameRendererSkins.InvalidateMap(_boundsTerrDest);
			}

			if (_armiesOnRoad == 0)
			{
				_countUpdateData_ArmiesOnRoad0++;

				// The animation ends once the sound for an empty road has been played. If Render
				// never gets to play it, the animation ends after 10 calls anyway.
				if (_armiesOnRoad_LastSound == _armiesOnRoad || _countUpdateData_ArmiesOnRoad0 > 10)
					OnAnimationCompleted();
				else
					// First, we want a sound of a army on road at 0, before doing the following
					UpdateArmies(_armiesOnRoad, _armiesDest);
			}
			else
			{
				// All road armies enter the destination in a single step.
				UpdateArmies(0, _armiesDest + _armiesOnRoad);
			}
		}

		public override void Dispose()
		{
			base.Dispose();

			if (IsLocalPlayerHuman(_tsSource.Player))
			{
				Belmebex.Map.Map m = GameRendererSkins.GSGui.GameStateConstant.Map;
				int[] indexRoadsUsed = GameRendererSkins.GSGui.Terr_SourceDest_RoadsUsed[_terrSource, _terrDest];

				for (int i = 0; i < indexRoadsUsed.Length; i++)
				{
					Belmebex.Map.Roads.Road road = m.Roads[indexRoadsUsed[i]];

					if (road.Type != RoadType.WaterToWater)
						GameRendererSkins.DeSelectMapObject(road);
				}
			}

			GameRendererSkins.InvalidateMap(new RectangleF(_positionOnRoad.X - _bounds_GP_RoadStart.Width / 2, _positionOnRoad.Y - _bounds_GP_RoadStart.Height / 2, _bounds_GP_RoadStart.Width, _bounds_GP_RoadStart.Height));
			GameRendererSkins.InvalidateMap(GameRendererSkins.GSGui.GameStateConstant.Map.Territories[_terrSource].Bounds);
			GameRendererSkins.InvalidateMap(_boundsTerrDest);
		}

		#endregion Base Methods

		#endregion Methods
	}
}

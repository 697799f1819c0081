/*
 * Extends the map renderer with game state: it draws each territory's owner image and army badge,
 * continent contours, activated roads between territories, and a fog layer over territories that
 * are not currently explored. All of this goes through skins that are created lazily, one per skin
 * type. Assigning GSGui is the entry point: it unhooks the previous game state, clears cached road
 * paths and the animation, sizes the owner image box, builds the per-player face bitmaps, picks a
 * skin and hands the map to the base renderer. After that, game state events flag the fog or
 * invalidate parts of the map, and RenderMap rebuilds the fog curves once before drawing them. An
 * animation, when one is set, may take over drawing a territory's image and badge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using Belmebex.Game;
using Belmebex.GameRenderer.Animation;
using Belmebex.GameRenderer.Skins;
using Belmebex.GlobalUtil;
using YCalculator = Belmebex.GlobalUtil.YCalculator;
using Belmebex.GuiReusable;
using Belmebex.GuiTemplates.Forms;
using Belmebex.Map;
using Belmebex.Map.Roads;
using Belmebex.MapRenderer;

using Road = Belmebex.Map.Roads.Road;

namespace Belmebex.GameRenderer
{
	/// <summary>
	/// Keeps one skin per SkinType value, indexed by the enum's integer value, so switching back to
	/// an earlier skin reuses that object and its scaled fonts.
	/// </summary>
	public class GameRendererSkins : MapRendererSkins
	{
		public GameRendererSkins(FormTemplate mapForm, Boolean generateContinentNames)
			: base(mapForm, generateContinentNames, false)
		{
			// Every slot stays null until its skin type is first selected; indexing by
			// (Int32)_skinType needs the enum values to run from zero without gaps.
			_skins = new SkinBase[Enum.GetValues(typeof(SkinType)).Length];
			// Setting None first makes the next assignment differ from the current value, so the
			// setter runs and creates the Black skin.
			_skinType = SkinType.None;
			this.SkinType = SkinType.Black;
		}
		/// <summary>
		/// Maps an army count to the fraction of the maximum owner image box the image may use; it
		/// is built once for all instances by the static constructor.
		/// </summary>
		private static YCalculator.Calculator _yCalculator_Armies_PercPercMaxImageArmyIndicator;
		static GameRendererSkins()
		{
			YCalculator.Formula[] formulas = new YCalculator.Formula[6];

			// The six formulas cover army bands 1–4, 5–9, 10–14, 15–19, 20–29 and 30–99, each with
			// the same value at both ends: the square roots of 0.25, 0.40, 0.55, 0.70, 0.85 and 1,
			// so 0.5 up to 1. The same factor is later applied to width and height, so the area
			// scales by 0.25 to 1.
			formulas[0] = new YCalculator.Formula(1, (float)Math.Sqrt(0.25), 4, (float)Math.Sqrt(0.25), 1.0F);

			formulas[1] = new YCalculator.Formula(5, (float)Math.Sqrt(0.40), 9, (float)Math.Sqrt(0.40), 1.0F);

			formulas[2] = new YCalculator.Formula(10, (float)Math.Sqrt(0.55), 14, (float)Math.Sqrt(0.55), 1.0F);

			formulas[3] = new YCalculator.Formula(15, (float)Math.Sqrt(0.70), 19, (float)Math.Sqrt(0.70), 1.0F);

			formulas[4] = new YCalculator.Formula(20, (float)Math.Sqrt(.85), 29, (float)Math.Sqrt(0.85), 1.0F);

			formulas[5] = new YCalculator.Formula(30, (float)Math.Sqrt(1), 99, (float)Math.Sqrt(1), 1.0F);

			_yCalculator_Armies_PercPercMaxImageArmyIndicator = new YCalculator.Calculator(formulas, 0.5F, 1.0F);
		}

		Hashtable _mapObjectsToRender = new Hashtable();
		/// <summary>
		/// Returns the skin stored for the current type; it is null only for a type that the
		/// setter's switch does not create.
		/// </summary>
		protected internal SkinBase ActiveSkin
		{
			get { return _skins[(Int32)_skinType]; }
		}
		private SkinBase[] _skins;
		private SkinType _skinType;
		public override SkinType SkinType
		{
			get { return _skinType; }
			set
			{
				// Assigning the current value does nothing, so an existing skin is never rebuilt.
				if(_skinType != value)
				{
					base.SkinType = value;

					_skinType = value;
					// Each skin is built on its first selection and then kept in _skins for later
					// switches.
					if(_skins[(Int32)_skinType] == null)
					{
						switch(_skinType)
						{
							case (SkinType.Black):
								_skins[(Int32)_skinType] = new Skins.SkinBlack(this);
								break;

							case (SkinType.ThreeD):
							case (SkinType.Demo):
							// ThreeD, Demo and None share the Skin3D class, but each gets its own
							// instance in its own slot.
							case (SkinType.None):
								_skins[(Int32)_skinType] = new Skins.Skin3D(this);
								// A newly created 3D skin catches up with font scaling applied
								// earlier through ScaleFont; a factor within Single.Epsilon of 1
								// counts as no scaling. The Black case makes no such call.
								if(Math.Abs(base.ScaleFactorFont - 1) > Single.Epsilon)
								{
									_skins[(Int32)_skinType].ScaleFont(base.ScaleFactorFont);
								}
								break;

							case (SkinType.World):
								_skins[(Int32)_skinType] = new Skins.SkinWorld(this);
								if(Math.Abs(base.ScaleFactorFont - 1) > Single.Epsilon)
								{
									_skins[(Int32)_skinType].ScaleFont(base.ScaleFactorFont);
								}
								break;
							default:
								break;
						}
					}
				}
			}
		}
		private Game.GameStateVolatile _gsGui;
		public virtual Game.GameStateVolatile GSGui
		{
			get { return _gsGui; }
			set
			{
				// Handlers are removed from the old game state before the field is replaced;
				// otherwise the old state would keep calling into this renderer.
				if(_gsGui != null)
				{
					_gsGui.GSVolObjModifiedIntValue -= new GameStateVolatile.EventHandlerGSVolObjModifiedIntValue(_gsGui_GSVolObjModifiedIntValue_MT);
					_gsGui.GotoMoveStarted -= new GameStateVolatile.EventHandlerGotoMove(_gsGui_GotoMoveStarted);
					_gsGui.GotoMoveEnded -= new GameStateVolatile.EventHandlerGotoMove(_gsGui_GotoMoveEnded);
					_gsGui.MoveExecutionStarted -= new GameStateVolatile.EventHandlerMoveExecuted(_gsGui_MoveExecutionStarted);
					_gsGui.MoveExecutionEnded -= new GameStateVolatile.EventHandlerMoveExecuted(_gsGui_MoveExecutionEnded);

					// Only the skin active at this moment has its game state cleared.
					Map = null;
					ActiveSkin.GSGui = null;
				}
				_gsGui = value;

				// These per-game caches are reset both for a new game state and for null: player
				// displays, road outlines and any animation.
				_playerTypeDisplays = null;
				_road_GP.Clear();
				_animation = null;
				if(_gsGui != null)
				{
					// InitTerrObjectsData reads the map through _gsGui, so it can only run after
					// the new value is stored.
					this.InitTerrObjectsData();

					_gsGui.GSVolObjModifiedIntValue += new GameStateVolatile.EventHandlerGSVolObjModifiedIntValue(_gsGui_GSVolObjModifiedIntValue_MT);
					_gsGui.GotoMoveStarted += new GameStateVolatile.EventHandlerGotoMove(_gsGui_GotoMoveStarted);
					_gsGui.GotoMoveEnded += new GameStateVolatile.EventHandlerGotoMove(_gsGui_GotoMoveEnded);
					_gsGui.MoveExecutionStarted += new GameStateVolatile.EventHandlerMoveExecuted(_gsGui_MoveExecutionStarted);
					_gsGui.MoveExecutionEnded += new GameStateVolatile.EventHandlerMoveExecuted(_gsGui_MoveExecutionEnded);

					// Face bitmaps are built only when players are initialized;
					// Render_TerrPlayerImage indexes _player_Face_Image by player number.
					if(_gsGui.PlayersAreInitialized)
					{
						_playerTypeDisplays = new PlayerTypeDisplay[_gsGui.PlayersCount];
						for(Int32 i = 0;i < _gsGui.PlayersCount;i++)
						{
							PlayerDescription playerDescription = _gsGui.GetPlayerDescription(i);
							// AI players get a display chosen by their personality, other players
							// one chosen by PlayerType.
							if(playerDescription.PlayerType == PlayerType.AI)
							{
								_playerTypeDisplays[i] = new PersonalityAIDisplay(playerDescription.PersonalityAI);
							}
							else
							{
								_playerTypeDisplays[i] = new PlayerTypeDisplay(playerDescription.PlayerType);
							}
						}

						GraphicsUnit graphicsUnit = GraphicsUnit.Pixel;
						// Column 0 holds the image used when facing left and column 1 a
						// horizontally mirrored copy; the column is picked from
						// Use_TerrPlayerImage_FacingLeft.
						_player_Face_Image = new Bitmap[_gsGui.PlayersCount, 2];
						for(Int32 i = 0;i < _gsGui.PlayersCount;i++)
						{
							Bitmap playerFaceLeft = (Bitmap)_playerTypeDisplays[i].Image;
							// The clone covers the full pixel bounds and keeps the pixel format,
							// so the mirror flip on it does not touch the first image.
							Bitmap playerFaceRight = playerFaceLeft.Clone(playerFaceLeft.GetBounds(ref graphicsUnit), playerFaceLeft.PixelFormat);

							playerFaceLeft.RotateFlip(RotateFlipType.RotateNoneFlipX);
							playerFaceLeft.RotateFlip(RotateFlipType.RotateNoneFlipX);

							playerFaceRight.RotateFlip(RotateFlipType.RotateNoneFlipX);

							_player_Face_Image[i, 0] = playerFaceLeft;
							_player_Face_Image[i, 1] = playerFaceRight;
						}
					}

					// A live fog-of-war game that has not started uses the Black skin; otherwise
					// the map's skin wins if the map states a preference, else the new game
					// settings decide.
					if(_gsGui.IsFOWGame && !_gsGui.Replay && !_gsGui.Started)
					{
						this.SkinType = SkinType.Black;
					}
					else if(_gsGui.GameStateConstant.Map.SkinTypePreference)
					{
						this.SkinType = _gsGui.GameStateConstant.Map.SkinType;
					}
					else
					{
						this.SkinType = _gsGui.GameStateConstant.NewGameSettings.SkinType;
					}
					base.Map = _gsGui.GameStateConstant.Map;

					ActiveSkin.GSGui = _gsGui;
				}
				// Flagging the fog makes the next RenderMap rebuild the curves for the new game
				// state, or clear them when the state is null or not a fog game.
				_fowChanged = true;
			}
		}
		/// <summary>
		/// The owner image faces the opposite way to the flag, as given by Use_TerrFlag_FacingLeft
		/// with true.
		/// </summary>
		internal bool Use_TerrPlayerImage_FacingLeft(int terr)
		{
			return !Use_TerrFlag_FacingLeft(terr, true);
		}
		/// <summary>
		/// Road outlines keyed by game-state road index; GetGraphicsPath fills entries on demand,
		/// and they are dropped when a road's activation changes or GSGui is replaced.
		/// </summary>
		private Dictionary<Int32,GraphicsPath> _road_GP = new Dictionary<int, GraphicsPath>();
		private Size _sizeBoundsMax_TerrPlayerImage = Size.Empty;
		private void InitTerrObjectsData()
		{
			// The box width is BreedteBovenkant plus BreedteZijkant. The height is Hoogte when
			// DistanceGES_Above_TerrCenter is 0, else Hoogte times that distance plus half of
			// Hoogte (integer division): Hoogte 41 and distance 2 give 82 + 20 = 102.
			Int32 terrPlayerImageMaxDistanceCenterAreaHeight = 0;
			if(_gsGui.GameStateConstant.Map.DistanceGES_Above_TerrCenter == 0)
			{
				terrPlayerImageMaxDistanceCenterAreaHeight = _gsGui.GameStateConstant.Map.GECalculator.Hoogte;
			}
			else
			{
				terrPlayerImageMaxDistanceCenterAreaHeight = _gsGui.GameStateConstant.Map.GECalculator.Hoogte * _gsGui.GameStateConstant.Map.DistanceGES_Above_TerrCenter +
					_gsGui.GameStateConstant.Map.GECalculator.Hoogte / 2;
			}

			_sizeBoundsMax_TerrPlayerImage = new Size(_gsGui.GameStateConstant.Map.GECalculator.BreedteBovenkant + _gsGui.GameStateConstant.Map.GECalculator.BreedteZijkant, terrPlayerImageMaxDistanceCenterAreaHeight);
		}
		private float CalcPercBoundsMax_TerrPlayerImage(Rectangle boundsMax,RectangleF boundsImage, int armies)
		{
			// Takes the smaller of the width and height ratios of box to image, capped at 1, then
			// divides the army band value by it and caps the result at 1. Example: a 60×100 box
			// and a 120×100 image give 0.5, so a band value of 0.632 becomes 1.26, capped to 1.
			float percMaxSqrt_W = boundsMax.Width / boundsImage.Width;
			if((boundsMax.Height / boundsImage.Height) < percMaxSqrt_W)
			{
				percMaxSqrt_W = boundsMax.Height / boundsImage.Height;
			}
			if(percMaxSqrt_W > 1)
			{
				percMaxSqrt_W = 1;
			}

			float percMax = _yCalculator_Armies_PercPercMaxImageArmyIndicator.CalcY(armies);
			percMax /= percMaxSqrt_W;
			if(percMax > 1)
			{
				percMax = 1;
			}

			return percMax;
		}
		Bitmap[,] _player_Face_Image;

		internal Rectangle GetBounds_TerrPlayerImage(Int32 terr, Int32 armies, Image img_TerrPlayerImage, Boolean keepAspectRatio, Boolean facingLeft, GraphicsPath gp_ArmyIndicator)
		{
			TerrObjectsPositioningType terrPlayerImagePositioiningTypeStored = _terr_ObjectsPositioning[terr];
			Map.Map mapMap = _gsGui.GameStateConstant.Map;
			Point centerPoint = mapMap.Territories[terr].GECenter;
			Point middle = mapMap.GECalculator.GetMiddelpuntMap(centerPoint);

			GraphicsUnit gu = GraphicsUnit.Pixel;
			RectangleF bounds_TerrPlayer = img_TerrPlayerImage.GetBounds(ref gu);

			Rectangle b = Rectangle.Empty;
			RectangleCornerType rectangleCornerType = RectangleCornerType.LeftTop;

			Single x = middle.X;
			// The box's top sits its full height above the territory's middle point, lowered by
			// half the army badge height, rounded, so the badge overlaps the image's lower part.
			Single y = middle.Y - _sizeBoundsMax_TerrPlayerImage.Height + (Single)Math.Round((gp_ArmyIndicator.GetBounds().Height / 2));
			if(facingLeft)
			{
				// Facing left, the box ends at the middle point; it shifts by its full width only
				// for a right-corner position without the right-corner flag bit, else by half
				// BreedteBovenkant plus BreedteZijkant.
				if((terrPlayerImagePositioiningTypeStored & TerrObjectsPositioningType.RightCorner) == TerrObjectsPositioningType.RightCorner && (terrPlayerImagePositioiningTypeStored & TerrObjectsPositioningType.RightCorner_Flag) != TerrObjectsPositioningType.RightCorner_Flag)
				{
					x -= _sizeBoundsMax_TerrPlayerImage.Width;
				}
				else
				{
					x -= (mapMap.GECalculator.BreedteBovenkant / 2) + mapMap.GECalculator.BreedteZijkant;
				}
				// The anchor corner goes to both sizing calls below; facing left it is the right
				// bottom corner.
				rectangleCornerType = RectangleCornerType.RightBottom;
			}
			else
			{
				if((terrPlayerImagePositioiningTypeStored & TerrObjectsPositioningType.LeftCorner) == TerrObjectsPositioningType.LeftCorner && (terrPlayerImagePositioiningTypeStored & TerrObjectsPositioningType.LeftCorner_Flag) != TerrObjectsPositioningType.LeftCorner_Flag)
				{
					x = x;
				}
				else
				{
					// Facing right, the box starts half BreedteBovenkant left of the middle point
					// unless the position is a left corner without the left-corner flag bit.
					x -= (mapMap.GECalculator.BreedteBovenkant / 2);
				}
				rectangleCornerType = RectangleCornerType.LeftBottom;
			}
			b = new Rectangle((Int32)Math.Round(x), (Int32)Math.Round(y), _sizeBoundsMax_TerrPlayerImage.Width, _sizeBoundsMax_TerrPlayerImage.Height);
			// The box is first fitted to the image; the army fraction is then passed for both
			// axes, so width and height shrink alike.
			b = CalcBoundsMaxImage(b, bounds_TerrPlayer, rectangleCornerType, keepAspectRatio);

			float sqrtMaxImageArmyIndicator = CalcPercBoundsMax_TerrPlayerImage(b, bounds_TerrPlayer, armies);
			return CalcBounds(b, bounds_TerrPlayer, rectangleCornerType, keepAspectRatio, sqrtMaxImageArmyIndicator, sqrtMaxImageArmyIndicator);
		}
		#region Map object rendering
		protected override void FillMapObjectsToRender_Default(Dictionary<Type, Dictionary<Int32, MapObject>> mapObjectsToRender, Rectangle clipRectMap, RenderMapObjectsType renderMapObjectsType)
		{
			base.FillMapObjectsToRender_Default(mapObjectsToRender, clipRectMap, renderMapObjectsType);
			// Roads are added only to passes that draw below or above territories.
			if((renderMapObjectsType & RenderMapObjectsType.BelowTerritories) == RenderMapObjectsType.BelowTerritories ||
				(renderMapObjectsType & RenderMapObjectsType.AboveTerritories) == RenderMapObjectsType.AboveTerritories)
				{
					RoadBase[] roads;
					_gsGui.GetAllObjects(out roads);

					Map.Map _map = _gsGui.GameStateConstant.Map;

					if(!mapObjectsToRender.ContainsKey(typeof(Road)))
					{
						mapObjectsToRender.Add(typeof(Road), new Dictionary<Int32, MapObject>());
					}
					Dictionary<Int32, MapObject> roads_RoadDisplayType_Road = mapObjectsToRender[typeof(Road)];

					for(Int32 i = 0;i < roads.Length;i++)
					{
						Game.Road g_Road = (Game.Road)roads[i];
						// Only activated roads between two territories that have GES_NotInherited
						// set qualify, and only if their game bounds touch the clip rectangle.
						if(g_Road.Type == RoadType.TerritoryToTerritory && g_Road.IsActivated && g_Road.GES_NotInherited != null)
						{
							Road map_Road = _map.Roads[i];

							// An index that is already present is skipped, so repeated calls for
							// overlapping clips add no duplicates.
							if(!roads_RoadDisplayType_Road.ContainsKey(map_Road.Index) &&
								UtilGraphics.RectanglesContainOrIntersect(clipRectMap, g_Road.Bounds))
							{
								roads_RoadDisplayType_Road.Add(map_Road.Index, map_Road);
							}
						}
					}
				}
		}
		#endregion
		protected override Int32 GetDisplayValue(Road roadMap)
		{
			// The number shown comes from the game road, looked up by the map road's
			// IndexGameState.
			Game.Road road = _gsGui.GetRoad(roadMap.IndexGameState);
			return road.DisplayVal;
		}
		public override void ScaleFont(Single ratio)
		{
			base.ScaleFont(ratio);
			// Every skin created so far is scaled too; 3D and World skins created later catch up
			// in the SkinType setter through base.ScaleFactorFont.
			for(Int32 i = 0;i < _skins.Length;i++)
			{
				if(_skins[i] != null)
				{
					_skins[i].ScaleFont(ratio);
				}
			}
		}
		private PlayerTypeDisplay[] _playerTypeDisplays;
		protected virtual void _gsGui_GSVolObjModifiedIntValue_MT(Object obj, Int32 modificationType, Int32 modificationValue)
		{
			// A fog display change only raises the flag and repaints the form; the curves are
			// rebuilt at the next draw, not once per changed territory.
			if(obj is TerritoryStateFOW && modificationType == (Int32)TerritoryStateModificationType.FOWStatusDisplay)
			{
				_fowChanged = true;
				MapForm.Invalidate_MT();
			}
			if(obj is Game.Road)
			{
				Game.Road _road = (Game.Road)obj;
				switch((RoadModificationType)modificationType)
				{
					case RoadModificationType.IsActivated:
						// A road between territories whose activation changes loses its cached
						// outline, and its bounds are invalidated so the road is drawn or erased.
						if(_road.Type == RoadType.TerritoryToTerritory && _road_GP.ContainsKey(_road.Index))
						{
							_road_GP.Remove(_road.Index);
						}
						InvalidateMap(_road.Bounds);
						break;
					default:
						break;
				}
			}
		}

		protected virtual void _gsGui_GotoMoveStarted(Int32 newLastMove, Boolean enableGUIMoveEvents)
		{
		}
		protected virtual void _gsGui_GotoMoveEnded(Int32 newLastMove, Boolean enableGUIMoveEvents)
		{
			// With GUI move events enabled this returns without repainting; otherwise the whole
			// map form is invalidated.
			if(enableGUIMoveEvents)
			{
				return;
			}
			MapForm.Invalidate_MT();
		}
		protected virtual void _gsGui_MoveExecutionStarted(Game.Move mg, Game.MoveDirectionType md)
		{
		}
		protected virtual void _gsGui_MoveExecutionEnded(Game.Move mg, Game.MoveDirectionType md)
		{
		}

		#region Mutation methods
		protected override Boolean IsActivated(Road road)
		{
			// Activation is read from the game road, not from the map road.
			return _gsGui.GetRoad(road.IndexGameState).IsActivated;
		}
		protected override GraphicsPath GetGraphicsPath(Road road)
		{
			// The outline is built once per game-state road index from the game road's display
			// points and reused until the cache entry is removed.
			if(!_road_GP.ContainsKey(road.IndexGameState))
			{
				_road_GP.Add(road.IndexGameState, CreateGraphicsPath(road));
			}
			return _road_GP[road.IndexGameState];
		}
		protected override GraphicsPath CreateGraphicsPath(Road road)
		{
			return base.CreateGraphicsPath(_gsGui.GetRoad(road.IndexGameState).GetPointsDisplay());
		}
		#endregion
		public override void SelectMapObject(MapObject mo, MapObjectSelectedType type)
		{
			base.SelectMapObject(mo, type);
			// Only roads between territories repaint here, limited to the game road's bounds; all
			// other objects are left to the base.
			if(mo is Road)
			{
				Road r = (Road)mo;
				if(r.Type == RoadType.TerritoryToTerritory)
				{
					Game.Road rg = _gsGui.GetRoad(r.IndexGameState);
					InvalidateMap(rg.Bounds);
				}
			}
		}
		public override void DeSelectMapObject(MapObject mo)
		{
			base.DeSelectMapObject(mo);
			if(mo is Road)
			{
				Road r = (Road)mo;
				if(r.Type == RoadType.TerritoryToTerritory)
				{
					Game.Road rg = _gsGui.GetRoad(r.IndexGameState);
					InvalidateMap(rg.Bounds);
				}
			}
		}
		public virtual Boolean MutationAllowed_Road(Int32 road)
		{
			return true;
		}

		protected override void RenderMap(Graphics g, Rectangle clipRectMap)
		{
			// Fog is drawn after the base map, so it covers it. The flag is cleared before the
			// rebuild, so a change flagged during the rebuild triggers another rebuild at the next
			// draw.
			base.RenderMap(g, clipRectMap);
			if(_fowChanged)
			{
				_fowChanged = false;
				CreateFOWCurves();
			}
			for(Int32 i = 0;i < _fowCurves.Count;i++)
			{
				_fowCurves[i].Render(g);
			}
		}
		#region FOW
		/// <summary>
		/// Shared by all fog curves: a translucent dark fill and a 3-pixel translucent dark
		/// outline.
		/// </summary>
		private static Brush[] _fowBrushes = new Brush[] { new SolidBrush(Color.FromArgb(170, 40, 40, 40)) };
		private static Pen[] _fowPens = new Pen[] { new Pen(Color.FromArgb(120, 20, 20, 20), 3) };
		private List<ClosedCurveFOW> _fowCurves = new List<ClosedCurveFOW>();
		//the fog changed since the last draw: its curves are made anew once when the map is drawn, not for each territory whose fog status a move changes
		private volatile Boolean _fowChanged;
		//The fog of a FOW game: a closed FOW curve over each closed curve of the territories its viewer does not see,
		//each in a container of its own (bordering territories share their border points)
		private void CreateFOWCurves()
		{
			_fowCurves.Clear();
			// With no game state, or in a game without fog, the list stays empty and RenderMap
			// draws no fog.
			if(_gsGui == null || !_gsGui.IsFOWGame)
			{
				return;
			}
			Map.Map map = _gsGui.GameStateConstant.Map;
			for(Int32 t = 0;t < _gsGui.TerritoriesCount;t++)
			{
				TerritoryStateFOW ts = _gsGui.GetTerritoryState(t) as TerritoryStateFOW;
				// Territories whose state is not a fog state, or that are currently explored, get
				// no fog.
				if(ts == null || ts.FOWStatusDisplay == FOWStatusType.CurrentlyExplored)
				{
					continue;
				}
				foreach(ClosedCurveBase cc in map.Territories[t].ClosedCurves)
				{
					FastArrayList_Point points = cc.PointsManual;
					MapObjectContainer fowContainer = new MapObjectContainer(map.PixelBounds.Width, map.PixelBounds);
					LijnstukFOW first = null;
					//the points of a closed curve end with its first point
					for(Int32 i = 0;i + 1 < points.Count;i++)
					{
						// Each segment runs from point i to point i+1; since the last point
						// repeats the first, 5 points give 4 sides.
						LijnstukFOW ls = new LijnstukFOW(fowContainer.IndexGenerator.RequestIndex(typeof(LijnstukFOW)), points[i], points[i + 1], points[i], fowContainer);
						if(first == null)
						{
							first = ls;
						}
					}
					// A curve with fewer than two points yields no segment and therefore no fog.
					if(first == null)
					{
						continue;
					}
					// The open curve is traced from the first segment through the container and
					// then wrapped in a closed fog curve that uses the shared brush and pen.
					OpenCurveCreationFOW creation = OpenCurveCreationFOW.Create(fowContainer, first);
					OpenCurveFOW oc = new OpenCurveFOW(fowContainer.IndexGenerator.RequestIndex(typeof(OpenCurveFOW)), fowContainer, creation.PointsManual);
					ClosedCurveFOW fog = new ClosedCurveFOW(fowContainer.IndexGenerator.RequestIndex(typeof(ClosedCurveFOW)), fowContainer, _fowBrushes, _fowPens);
					fog.AddOpenCurve(oc);
					_fowCurves.Add(fog);
				}
			}
		}
		#endregion
		public Boolean ShouldRender_Territory(Int32 territory)
		{
			return true;
		}
		/// <summary>
		/// Every territory is drawn by default; each Render_Terr method here checks this overload
		/// first.
		/// </summary>
		public virtual Boolean ShouldRender_Territory(Map.Territory territory)
		{
			return true;
		}

		/// <summary>
		/// Returns the active skin's badge outline for this number of digits; its height sets how
		/// far the owner image is lowered.
		/// </summary>
		public GraphicsPath GetGraphicsPath(Int32 digitCount)
		{
			return this.ActiveSkin.GetGraphicsPath(digitCount);
		}
		#region Render TerrObjects
		protected override void Render_TerrPlayerImages(ArrayList territories_SortedOnYAsc, Graphics g)
		{
			// Territories come sorted by ascending Y and are drawn in that order, so lower
			// territories paint over higher ones.
			for(Int32 i = 0; i < territories_SortedOnYAsc.Count; i++)
			{
				Render_TerrPlayerImage((Map.Territory)territories_SortedOnYAsc[i], g);
			}
		}
		protected override void Render_TerrArmyIndicators(ArrayList territories_SortedOnYAsc, Graphics g)
		{
			for(Int32 i = 0; i < territories_SortedOnYAsc.Count; i++)
			{
				Render_TerrArmyIndicator((Map.Territory)territories_SortedOnYAsc[i], g);
			}
		}
		protected override void Render_TerrCont(Map.Territory territory, Graphics g)
		{
			if(!ShouldRender_Territory(territory))
			{
				return;
			}
			Game.ContinentState s_Cont = _gsGui.GetContinentState(territory.Continent.IndexGameState);

			// Only continents with an owner (Player not Int32.MinValue) get contours. Each of the
			// owner's pens strokes the base circle path, which is moved to the territory center by
			// prepending a translation; the transform is restored before the base draws its own
			// contour.
			if(s_Cont.Player != Int32.MinValue)
			{
				Pen[] contourTerritories = this.ActiveSkin.Player_Pen_TerrCont[s_Cont.Player];
				Matrix backupMatrix = g.Transform;

				Matrix matrix = g.Transform.Clone();

				matrix.Translate(territory.Center.X, territory.Center.Y, MatrixOrder.Prepend);
				g.Transform = matrix;
				System.Drawing.Drawing2D.GraphicsPath gpTemp = base.GP_TerrCont_Circles;
				for(Int32 i = 0; i < contourTerritories.Length; i++)
				{
					g.DrawPath(contourTerritories[i], gpTemp);
				}
				g.Transform = backupMatrix;
			}
			base.Render_TerrCont(territory, g);
		}
		private void Render_TerrPlayerImage(Map.Territory territory, Graphics g)
		{
			if(!ShouldRender_Territory(territory))
			{
				return;
			}
			// An animation that reports it drew this territory's image replaces normal drawing for
			// that territory.
			if(_animation != null && _animation.Render_TerrPlayerImage(territory, g))
			{
				return;
			}

			Game.TerritoryState t_gs = _gsGui.GetTerritoryState(territory.IndexGameState);
			if(t_gs.Player != Int32.MinValue)
			{
				Render_TerrPlayerImage(territory, t_gs.Armies, t_gs.Player, g);
			}
		}
		internal void Render_TerrPlayerImage(Map.Territory territory, Int32 armies, Int32 player, Graphics g)
		{
			// Nothing is drawn for zero armies or when there is no owner.
			if(armies == 0)
			{
				return;
			}
			if(player == Int32.MinValue)
			{
				return;
			}
			Image terrPlayerImage = null;
			if(Use_TerrPlayerImage_FacingLeft(territory.IndexGameState))
			{
				terrPlayerImage = _player_Face_Image[player, 0];
			}
			else
			{
				terrPlayerImage = _player_Face_Image[player, 1];
			}

			// The digit count picks the badge path whose height offsets the image; for example,
			// 125 armies give 3 digits.
			Int32 digitCount = UtilString.CalcDigitCount(armies);
			PlayerDescription playerGs = _gsGui.GetPlayerDescription(player);

			GraphicsPath gp_ArmyIndicator = GetGraphicsPath(digitCount);
			Rectangle bounds = GetBounds_TerrPlayerImage(territory.IndexGameState, armies, terrPlayerImage, true, Use_TerrPlayerImage_FacingLeft(territory.IndexGameState), gp_ArmyIndicator);
			g.DrawImage(terrPlayerImage, bounds);
		}

		protected override void Render_TerrFlag(Map.Territory territory, Graphics g, Boolean show_TerrPlayerImage)
		{
			if(!ShouldRender_Territory(territory))
			{
				return;
			}
			base.Render_TerrFlag(territory, g, show_TerrPlayerImage);
		}

		private void Render_TerrArmyIndicator(Map.Territory territory, Graphics g)
		{

			if(!ShouldRender_Territory(territory))
			{
				return;
			}
			// An animation that reports it drew this badge replaces normal drawing for that
			// territory.
			if(_animation != null && _animation.Render_TerrArmyIndicator(territory, g))
			{
				return;
			}

			Game.TerritoryState t_gs = _gsGui.GetTerritoryState(territory.IndexGameState);
			if(t_gs.Player != Int32.MinValue)
			{
				Render_TerrArmyIndicator(t_gs.Armies, t_gs.Player, territory.Center, false, g);
			}
			// Debug text is drawn whenever debug data is shown, even for territories without an
			// owner.
			if(UtilDebug.GetInstance().ShowDebugData)
			{
				Render_TerrArmyIndicator_Debug(territory, g);
			}
		}
		public void Render_TerrArmyIndicator(Int32 armies, Int32 player, Point coordinaten, Boolean semiTransparent, Graphics g)
		{

			// Any army value except Int32.MinValue passes, including 0 and negatives; for a
			// negative value the digit count includes the minus sign.
			if(armies > Int32.MinValue && player != Int32.MinValue)
			{
				String s = armies.ToString();
				Int32 digitCount = s.Length;

				GraphicsPath gp;
				PathGradientBrush br;
				Pen contourPen;
				Font f;
				Brush brString;
				StringFormat sf = null;
				this.ActiveSkin.GetDrawingMaterial(player, digitCount, semiTransparent, out gp, out br, out contourPen, out f, out brString, out sf);

				Matrix backupMatrix = g.Transform;
				Matrix matrix = g.Transform.Clone();
				// Centers the badge on coordinaten by shifting half the brush rectangle: a 30×20
				// rectangle at (100,50) is drawn from (85,40).
				matrix.Translate(coordinaten.X - (br.Rectangle.Width / 2), coordinaten.Y - (br.Rectangle.Height / 2), MatrixOrder.Prepend);

				g.Transform = matrix;
				g.FillPath(br, gp);
				g.DrawPath(contourPen, gp);

				Int32 margin = 1;
				RectangleF boundsCircle = gp.GetBounds();
				// The text box is the path bounds grown by 1 pixel on each side.
				boundsCircle = new RectangleF(boundsCircle.X - margin, boundsCircle.Y - margin, boundsCircle.Width + margin * 2, boundsCircle.Height + margin * 2);

				g.DrawString(s, f, brString, boundsCircle, sf);
				g.Transform = backupMatrix;
			}
		}
		protected void Render_TerrArmyIndicator_Debug(Map.Territory territory, Graphics g)
		{
			Game.TerritoryState t_gs = _gsGui.GetTerritoryState(territory.IndexGameState);

			Matrix backupMatrix = g.Transform;
			Matrix matrix = g.Transform.Clone();
			matrix.Translate(territory.Center.X, territory.Center.Y + 10, MatrixOrder.Prepend);
			g.Transform = matrix;

			UtilDebug dbg = UtilDebug.GetInstance();
			// Writes the territory index and continent 10 pixels below the center, but only while
			// a debug source territory is set.
			if(dbg.TerritorySource != Int32.MinValue)
			{
				Int32 cont = ((Game.TerritoryState)_gsGui.GetTerritoryState(t_gs.Index)).Continent;

				String tgerrTextWrite = "T:" + t_gs.Index.ToString() + " C:" + cont.ToString();

				GraphicsPath gp;
				PathGradientBrush br;
				Pen contourPen;
				Font f;
				Brush brString;
				StringFormat sf = null;
				// Drawing material for player 0 with one digit supplies the font, brush and
				// format.
				this.ActiveSkin.GetDrawingMaterial(0, 1, false, out gp, out br, out contourPen, out f, out brString, out sf);

				g.DrawString(tgerrTextWrite, f, brString, new RectangleF(0, 0, 60, 20), sf);
			}
			g.Transform = backupMatrix;
		}
		#endregion
		#region Animation
		protected override void RenderAnimation(RenderMapStageType renderMapStageType, Graphics g)
		{
			// The animation draws in each render stage it is called for; with none set, nothing
			// extra is drawn.
			if(_animation != null)
			{
				_animation.Render(renderMapStageType, g);
			}
		}
		#endregion

		protected override void SDCN_GetStrings(ref String[] cont_String1, ref String[] cont_String2)
		{
			// The arrays need a slot for each map continent; the continent state is read at the
			// same index.
			for(Int32 ic = 0; ic < Map.Continents.Length; ic++)
			{
				Map.Continent cont = Map.Continents[ic];
				Game.ContinentState s_Cont = _gsGui.GetContinentState(ic);

				if(cont.FullName == null || cont.FullName.Length == 0)
				{
					// A continent without a full name gets an empty first line instead of a
					// resource lookup.
					cont_String1[ic] = String.Empty;
				}
				else
				{
					cont_String1[ic] = _utilResource.GetResourceStringFast(cont.FullName);
				}

				String terrWord, armyWord;
				Int32 terrCont = cont.Territories.Count;
				terrWord = terrCont.ToString() + " " + _utilResource.GetResourceStringFast("settlements");
				Int32 armiesCont = s_Cont.Armies;
				// Builds, for 5 territories and 1 army, "(5 " plus the "settlements" string, ", 1
				// " plus the "army" string, and ")"; the singular word is used only for exactly
				// one army.
				armyWord = armiesCont.ToString() + " " +
					(s_Cont.Armies == 1 ? _utilResource.GetResourceStringFast("army") : _utilResource.GetResourceStringFast("armies"));

				cont_String2[ic] = "(" + terrWord + ", " + armyWord + ")";
			}
		}

		private Animation.Base _animation;
		public void PlayAnimation(Animation.Base animation)
		{
			// The previous animation is disposed before it is replaced; passing null leaves no
			// animation.
			if(_animation != null)
			{
				_animation.Dispose();
			}
			_animation = animation;
			if(_animation != null)
			{
				_animation.Play();
			}
		}
		internal void UpdateBitMap(Rectangle clipRectMap, RenderMapObjectsType bitmap_RenderMapObjectsType)
		{
			// The clip is widened in display space by twice ClipExtending_PixelsForm on each side
			// and then converted back, so the margin is a fixed number of display pixels.
			Rectangle clipRectDisplay = TransformRectangle_Map_MapDisplay(clipRectMap);
			clipRectDisplay.Inflate(UtilConstants.ClipExtending_PixelsForm * 2, UtilConstants.ClipExtending_PixelsForm * 2);
			clipRectMap = TransformRectangle_MapDisplay_Map(clipRectDisplay);

			base.UpdateBitMap(clipRectMap, bitmap_RenderMapObjectsType);
		}
	}
}

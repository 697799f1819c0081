/*
 * Holds a skin's per-game drawing material. When a game state is assigned, and it is not an
 * unstarted network game, it measures the widest text for 1 to 4 digits and builds a circle path
 * that fits it. It then asks the concrete skin for a normal and a semi-transparent brush for each
 * player and digit count. GetGraphicsPath and GetDrawingMaterial hand these out, clamping larger
 * digit counts to 4, and ScaleFont rebuilds them. Subclasses supply the fonts, brushes, pens and
 * string formats through the abstract members.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Belmebex.Game;
using Belmebex.Map;
using Belmebex.MapRenderer;
using GlobalUtil = Belmebex.GlobalUtil;

namespace Belmebex.GameRenderer.Skins
{
	public abstract class SkinBase
	{
		private GameRendererSkins _renderer;
		private GameStateVolatile _gsGui;
		/// <summary>
		/// Indexed [player, digitCount]; column 0 is left empty because digit counts start at 1.
		/// </summary>
		private PathGradientBrush[,] _player_DigitCount_ArmyIndicator_Brush;
		private PathGradientBrush[,] _player_DigitCount_ArmyIndicator_Brush_SemiTransparent;
		private GraphicsPath[] _digitCount_ArmyIndicator_GP;
		private Font _indicatorFont;
		private Hashtable _brushesTerritoryIndicators_SemiTransparent = new Hashtable();
		private Hashtable _brushesTerritoryIndicators = new Hashtable();
		//****************************************************************************************
		public SkinBase(GameRendererSkins renderer)
		{
			_renderer = renderer;
		}
		//****************************************************************************************
		protected GameRendererSkins Renderer
		{
			get { return _renderer; }
		}
		//****************************************************************************************
		public GameStateVolatile GSGui
		{
			get { return _gsGui; }
			set
			{
				_gsGui = value;

				if (_gsGui != null)
				{
					// An unstarted network game gets no material yet; ScaleFont checks the same
					// condition.
					if (_gsGui.Started || !_gsGui.IsNetworkGame)
					{
						InitTerritoryIndicators();
						InitDrawingMaterial();
					}
				}
			}
		}
		//****************************************************************************************
		protected Map.Map Map
		{
			get { return _gsGui.GameStateConstant.Map; }
		}
		//****************************************************************************************
		private void InitTerritoryIndicators()
		{
			int MaxDigitCount_ArmyIndicator = 4;//Has to be >= 1

			// Scales the skin's font size by the renderer pixel factor and by the ratio of the
			// auto-scale height to the font height.
			float emSize = this.IndicatorFontSize * (_renderer.ScaleFactorPixels * (Form.GetAutoScaleSize(IndicatorFont).Height / IndicatorFont.Height));
			_indicatorFont = new Font(IndicatorFont.FontFamily, emSize, GraphicsUnit.Point);

			Graphics g_tmp_measureText = _renderer.MapForm.CreateGraphics();
			g_tmp_measureText.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			// Gains one '9' per digit count as the widest value of that length, so "99" sizes the
			// 2-digit circle.
			string maxTextDigits = "";

			_player_DigitCount_ArmyIndicator_Brush = new PathGradientBrush[_gsGui.PlayersCount, MaxDigitCount_ArmyIndicator + 1];
			_player_DigitCount_ArmyIndicator_Brush_SemiTransparent = new PathGradientBrush[_gsGui.PlayersCount, MaxDigitCount_ArmyIndicator + 1];

			_digitCount_ArmyIndicator_GP = new GraphicsPath[MaxDigitCount_ArmyIndicator + 1];
			for (int digitCount = 1; digitCount <= MaxDigitCount_ArmyIndicator; digitCount++)
			{
				maxTextDigits += "9";

				SizeF sizeText = g_tmp_measureText.MeasureString(maxTextDigits, _indicatorFont, 100, GetStringFormat(digitCount));
				// The circle diameter is the larger of the text's width and height; a 30x16 text
				// gives a 30x30 circle.
				float maxSize = sizeText.Width > sizeText.Height ? sizeText.Width : sizeText.Height;
				GraphicsPath gp = new GraphicsPath(FillMode.Alternate);
				gp.AddEllipse(0, 0, maxSize, maxSize);
				_digitCount_ArmyIndicator_GP[digitCount] = gp;

				//Generate brushes
				for (int player = 0; player < _gsGui.PlayersCount; player++)
				{
					Color c = _gsGui.GetPlayerDescription(player).Color;
					// Every brush is built on that digit count's circle path, so each brush and
					// its path share the same bounds.
					_player_DigitCount_ArmyIndicator_Brush[player, digitCount] = this.TerritoryIndicatorBrush(c, gp, false);
					_player_DigitCount_ArmyIndicator_Brush_SemiTransparent[player, digitCount] = this.TerritoryIndicatorBrush(c, gp, true);
				}
			}
		}
		//****************************************************************************************
		internal GraphicsPath GetGraphicsPath(int digitCount)
		{
			// Counts above 4 reuse the 4-digit circle, so 12345 armies maps to index 4.
			if (digitCount >= _digitCount_ArmyIndicator_GP.Length) digitCount = _digitCount_ArmyIndicator_GP.Length - 1;
			return _digitCount_ArmyIndicator_GP[digitCount];
		}
		//****************************************************************************************
		internal void GetDrawingMaterial(int player, int digitCount, bool semiTransparent, out GraphicsPath gp, out PathGradientBrush brush, out Pen pen, out Font font, out Brush brushText, out StringFormat stringFormat)
		{
			if (digitCount >= _digitCount_ArmyIndicator_GP.Length) digitCount = _digitCount_ArmyIndicator_GP.Length - 1;
			gp = _digitCount_ArmyIndicator_GP[digitCount];
			if (semiTransparent)
				brush = _player_DigitCount_ArmyIndicator_Brush_SemiTransparent[player, digitCount];
			else brush = _player_DigitCount_ArmyIndicator_Brush[player, digitCount];
			pen = this.TerritoryIndicatorPen(semiTransparent);
			font = _indicatorFont;
			brushText = this.IndicatorBrushText(semiTransparent);
			// The string format comes from the subclass, which may change one shared format per
			// call.
			stringFormat = this.GetStringFormat(digitCount);
		}
		//****************************************************************************************
		public virtual void ScaleFont(float ratio)
		{
			if (this.GSGui != null)
			{
				if (_gsGui.Started || !_gsGui.IsNetworkGame)
				{
					this.InitTerritoryIndicators();
				}
			}
		}
		//****************************************************************************************
		public Rectangle GetBounds_TerrArmyIndicator(int terr)
		{
			TerritoryState territoryState = _gsGui.GetTerritoryState(terr);
			int digitCount = territoryState.Armies.ToString().Length;//Don't cache this, territoryState.Armies might change
			if (digitCount == 0) return Rectangle.Empty;
			Territory territory = _gsGui.GameStateConstant.Map.Territories[terr];
			GraphicsPath gp = GetGraphicsPath(digitCount);//Do not dispose

			Rectangle r = GlobalUtil.UtilGraphics.RectangleFToRectangle(gp.GetBounds());
			// Centres the circle's bounds on the territory centre.
			r.Offset(territory.Center.X - r.Width / 2, territory.Center.Y - r.Height / 2);

			return r;
		}
		//****************************************************************************************
		protected abstract float IndicatorFontSize { get; }
		protected abstract Font IndicatorFont { get; }
		internal abstract Pen[][] Player_Pen_TerrCont { get; }
		//****************************************************************************************
		protected abstract PathGradientBrush TerritoryIndicatorBrush(Color baseColor, GraphicsPath myPath, bool semiTransparent);
		//****************************************************************************************
		protected abstract Pen TerritoryIndicatorPen(bool semiTransparent);
		//****************************************************************************************
		protected abstract StringFormat GetStringFormat(int digitCount);
		//****************************************************************************************
		protected abstract void InitDrawingMaterial();
		//****************************************************************************************
		protected abstract Brush IndicatorBrushText(bool semiTransparent);
		//****************************************************************************************
	}
}

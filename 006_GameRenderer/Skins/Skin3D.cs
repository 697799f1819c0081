/*
 * A skin that draws army indicators as circles with a gradient from the player colour at the edge
 * to translucent white near the upper right, with black text and a dark translucent outline. It
 * also builds two contour pens per player for territory control borders. The base class calls
 * these overrides when it builds its circle paths and brushes and when it hands out drawing
 * material.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using Belmebex.GlobalUtil;
using Belmebex.Resources;

namespace Belmebex.GameRenderer.Skins
{
	public class Skin3D : SkinBase
	{
		private static UtilResource _utilResource = UtilResource.GetInstance();

		/// <summary>
		/// Alpha used by every semi-transparent variant in this skin.
		/// </summary>
		private static readonly int _transparanecy_SemiTransparent = 160;
		private static Brush _indicatorBrushText = new SolidBrush(Color.Black);
		private static Brush _indicatorBrushText_SemiTransparent = new SolidBrush(Color.FromArgb(_transparanecy_SemiTransparent, Color.Black));
		/// <summary>
		/// Of these two pens, TerritoryIndicatorPen returns only the second, dark one, whatever
		/// semiTransparent is.
		/// </summary>
		private static Pen[] _pensIndicatorGrens = new Pen[] {
			new Pen(new SolidBrush(Color.FromArgb(128, Color.White)),1),
			new Pen(new SolidBrush(Color.FromArgb(64, Color.Black)),1)};
		/// <summary>
		/// Template font; the base class builds its scaled font from this family and
		/// IndicatorFontSize.
		/// </summary>
		private static Font _indicatorFont = new Font("Comic Sans MS", 10, GraphicsUnit.Point);

		/// <summary>
		/// Starts at 10 and is multiplied by each ScaleFont ratio.
		/// </summary>
		private float _indicatorFontSize;
		private StringFormat _indicatorFormat;
		private Pen[][] _player_Pen_TerrCont;

		//****************************************************************************************
		public Skin3D(GameRendererSkins renderer)
			: base(renderer)
		{
			_indicatorFormat = new StringFormat();
			_indicatorFormat.Alignment = StringAlignment.Center;
			_indicatorFormat.LineAlignment = StringAlignment.Far;
			_indicatorFormat.Trimming = StringTrimming.None;
			_indicatorFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			_indicatorFontSize = 10f;
		}
		//****************************************************************************************
		protected override Font IndicatorFont
		{
			get { return _indicatorFont; }
		}
		//****************************************************************************************
		protected override float IndicatorFontSize
		{
			get { return _indicatorFontSize; }
		}
		//****************************************************************************************
		internal override Pen[][] Player_Pen_TerrCont
		{
			get { return _player_Pen_TerrCont; }
		}
		//****************************************************************************************
		protected override StringFormat GetStringFormat(int digitCount)
		{
			// Up to two digits sit at the bottom of the layout box, and more digits are centred
			// vertically. The one shared format is changed in place, so a returned format reflects
			// the most recent call.
			if (digitCount > 2)
				_indicatorFormat.LineAlignment = StringAlignment.Center;
			else _indicatorFormat.LineAlignment = StringAlignment.Far;
			return _indicatorFormat;
		}
		//****************************************************************************************
		protected override PathGradientBrush TerritoryIndicatorBrush(Color baseColor, GraphicsPath myPath, bool semiTransparent)
		{
			PathGradientBrush brush = new PathGradientBrush(myPath);
			// Places the gradient centre on the top edge, three quarters of the way across, so the
			// white highlight lies toward the upper right.
			brush.CenterPoint = new PointF(brush.Rectangle.Left + brush.Rectangle.Width * 0.75f, brush.Rectangle.Top);
			ColorBlend terrSelectionColorBlend = new ColorBlend();
			Color[] colors = new Color[] { baseColor, Color.FromArgb(200, 255, 255, 255) };
			if (semiTransparent)
				colors = new Color[] { Color.FromArgb(_transparanecy_SemiTransparent, baseColor), Color.FromArgb(_transparanecy_SemiTransparent, 255, 255, 255) };
			// Position 0 is the path boundary and position 1 is the centre point, so the player
			// colour is at the rim.
			terrSelectionColorBlend.Positions = new float[] { 0, 1 };
			terrSelectionColorBlend.Colors = colors;
			brush.InterpolationColors = terrSelectionColorBlend;

			return brush;
		}
		//****************************************************************************************
		protected override Pen TerritoryIndicatorPen(bool semiTransparent)
		{
			return _pensIndicatorGrens[1];
		}
		//****************************************************************************************
		protected override void InitDrawingMaterial()
		{
			int PenColorCount = 2;//For each player, to make shaded contour lines

			// Level 0 is a wide pen of 4 scaled pixels at alpha 150, and level 1 is a narrow,
			// opaque pen of 2 scaled pixels.
			float[] penWidth = new float[] { 4 * Renderer.ScaleFactorPixels, 2 * Renderer.ScaleFactorPixels };//The index corresponds to the contour's level
			int[] transparency = { 150, 255 };

			// Pens are built only for a replay or a started game; otherwise the previous array, or
			// null, is kept.
			if (GSGui.Replay || GSGui.Started)
			{
				_player_Pen_TerrCont = new Pen[GSGui.PlayersCount][];
				for (int player = 0; player < GSGui.PlayersCount; player++)
				{
					_player_Pen_TerrCont[player] = new Pen[PenColorCount];
					Color c = GSGui.GetPlayerDescription(player).Color;
					for (int pensColorIndex = 0; pensColorIndex < PenColorCount; pensColorIndex++)
					{
						_player_Pen_TerrCont[player][pensColorIndex] = new Pen(new SolidBrush(Color.FromArgb(transparency[pensColorIndex], c)), penWidth[pensColorIndex]);
						_player_Pen_TerrCont[player][pensColorIndex].LineJoin = LineJoin.Round;
						_player_Pen_TerrCont[player][pensColorIndex].MiterLimit = 1f;//Otherwise sharp angles in the region contour (player control contour) will need a very long display road
					}
				}
			}
		}
		//****************************************************************************************
		protected override Brush IndicatorBrushText(bool semiTransparent)
		{
			if (semiTransparent)
				return _indicatorBrushText_SemiTransparent;
			return _indicatorBrushText;
		}
		//****************************************************************************************
		public override void ScaleFont(float ratio)
		{
			// The size is scaled before the base rebuilds the indicators, so the rebuild uses the
			// new size.
			_indicatorFontSize *= ratio;
			base.ScaleFont(ratio);
		}
	}
}

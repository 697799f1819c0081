/*
 * Builds the shared colour palettes once, in the private constructor of the lazily created single
 * instance. Players get a fixed list of ten colours. Continents get a 3 by 8 table: row 0 is
 * fixed, and rows 1 and 2 are random RGB colours. Every continent colour is entered in
 * _backColorsUsed, which lets the random fill reject any colour already taken.
 */
using System;
using System.Drawing;
using System.Collections;

namespace Belmebex.GlobalUtil
{

	public class UtilColors
	{
		private static UtilColors _singleInstance;

		/// <summary>
		/// Indexed by player number, 0 to PlayersCountMax - 1.
		/// </summary>
		private Color []	_colorsPlayers;
		/// <summary>
		/// First index is the row (0 fixed, 1 and 2 random) and second is one of eight continent
		/// slots.
		/// </summary>
		private Color [,]	_colorsContinents;
		private Color		_colorNoContinent;
		/// <summary>
		/// Key and value are the same Color, and the table is used only as a set of colours taken
		/// by the continent table.
		/// </summary>
		private Hashtable   _backColorsUsed; // colors that are used
		private Random		_random;

		public Color ColorNoContinent
		{
			get { return _colorNoContinent; }
		}
		public Color[] ColorsPlayers
		{
			get { return _colorsPlayers; }
		}
		public Color[,] ColorsContinents
		{
			get { return _colorsContinents; }
		}

		public Hashtable BackColorsUsed
		{
			get { return _backColorsUsed; }
		}

		public static UtilColors GetInstance()
		{
			if (_singleInstance == null)
			{
				_singleInstance = new UtilColors();
			}
			return _singleInstance;
		}

		private UtilColors()
		{
			_colorsPlayers      = new Color[UtilConstants.PlayersCountMax];
			_colorsContinents   = new Color[3, 8];
			_backColorsUsed     = new Hashtable();
			_random				= UtilRandom.GetInstance().Random;
			_colorNoContinent   = Color.LightGray;

			// Order matters: the manual continent row must be registered in _backColorsUsed before
			// the automatic fill, or random colours could repeat it.
			InitColorsPlayersManual();
			InitColorsContinentsManual();
			InitColorsContinentsAutomatic();
		}


		private void InitColorsPlayersManual()
		{
			_colorsPlayers[0] = Color.CornflowerBlue;
			_colorsPlayers[1] = Color.Yellow;
			_colorsPlayers[2] = Color.Crimson;
			_colorsPlayers[3] = Color.DimGray;
			_colorsPlayers[4] = Color.Pink;
			_colorsPlayers[5] = Color.Green;
			_colorsPlayers[6] = Color.SaddleBrown;
			_colorsPlayers[7] = Color.WhiteSmoke;
			_colorsPlayers[8] = Color.DarkViolet;
			_colorsPlayers[9] = Color.Aqua;

			// The ten assignments above assume exactly ten slots, so any other PlayersCountMax
			// stops construction.
			if (UtilConstants.PlayersCountMax != 10)
			{
				throw new Exception("InitColorsPlayersManual error");
			}
			
			for (int i = 0; i <= _colorsPlayers.GetUpperBound(0); i++)
			{
			}
		}

		private void InitColorsContinentsManual()
		{
			_colorsContinents[0, 0] = Color.FromKnownColor(KnownColor.Blue);
			_colorsContinents[0, 1] = Color.FromKnownColor(KnownColor.DarkViolet);
			_colorsContinents[0, 2] = Color.FromKnownColor(KnownColor.Black);
			_colorsContinents[0, 3] = Color.FromKnownColor(KnownColor.Crimson);
			_colorsContinents[0, 4] = Color.FromKnownColor(KnownColor.DarkCyan);
			_colorsContinents[0, 5] = Color.FromKnownColor(KnownColor.Gray);
			_colorsContinents[0, 6] = Color.FromKnownColor(KnownColor.SaddleBrown);
			_colorsContinents[0, 7] = Color.FromKnownColor(KnownColor.DarkGreen);

			for (int i = 0; i <= _colorsContinents.GetUpperBound(1); i++)
			{
				_backColorsUsed.Add(_colorsContinents[0, i], _colorsContinents[0, i]);
			}
		}

		private void InitColorsContinentsAutomatic()
		{
			// Starts at row 1 because row 0 was filled by hand.
			for (int i = 1; i <= _colorsContinents.GetUpperBound(0); i++)
			{
				for (int j = 0; j <= _colorsContinents.GetUpperBound(1); j++)
				{
					bool	appropriateColorFound = false;
					// Draws colours until one is not yet a key in _backColorsUsed, then records it
					// so later draws skip it too.
					while (!appropriateColorFound)
					{
						int		colorR = _random.Next(0, 256);
						int		colorG = _random.Next(0, 256);
						int		colorB = _random.Next(0, 256);
						Color	color = Color.FromArgb(colorR, colorG, colorB);
						if (!_backColorsUsed.ContainsKey(color))
						{
							appropriateColorFound = true;
							_colorsContinents[i, j] = color;
							_backColorsUsed.Add(color, _colorsContinents[i, j]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Scans only the fixed row 0 and keeps the colour with the smallest CalcDarkLightValue; on
		/// a tie the earlier slot wins.
		/// </summary>
		public Color GetColorContinentManual_Darkest()
		{
			Color ret = _colorsContinents[0, 0];
			int	  darkLightVal = UtilGraphics.CalcDarkLightValue(ret);
			
			for (int i = 1; i <= _colorsContinents.GetUpperBound(1); i++)
			{
				int	darkLightValTmp = UtilGraphics.CalcDarkLightValue(_colorsContinents[0, i]);
				if (darkLightValTmp < darkLightVal)
				{
					darkLightVal = darkLightValTmp;
					ret = _colorsContinents[0, i];
				}
			}
			return ret;
		}

		/// <summary>
		/// Same scan as the darkest search but keeps the largest value; ties again keep the earlier
		/// slot.
		/// </summary>
		public Color GetColorContinentManual_Lightest()
		{
			Color ret = _colorsContinents[0, 0];
			int	  darkLightVal = UtilGraphics.CalcDarkLightValue(ret);
			
			for (int i = 1; i <= _colorsContinents.GetUpperBound(1); i++)
			{
				int	darkLightValTmp = UtilGraphics.CalcDarkLightValue(_colorsContinents[0, i]);
				if (darkLightValTmp > darkLightVal)
				{
					darkLightVal = darkLightValTmp;
					ret = _colorsContinents[0, i];
				}
			}
			return ret;
		}

		/// <summary>
		/// Treats Color.Empty and fully transparent black alike, so Color.FromArgb(0, 0, 0, 0) also
		/// counts as empty.
		/// </summary>
		public static bool IsColorEmpty(Color color)
		{
			if (color.IsEmpty)
				return true;

			return (color.R == 0 && color.G == 0 && color.B == 0 && color.A == 0);
		}
	}

}

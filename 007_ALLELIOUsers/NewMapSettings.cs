/*
 * Holds the options for generating a new map as one lazily created instance. It is loaded from a
 * binary file whose path the static constructor fixes, and saved back by Serialize. A fresh
 * instance copies its values from the readonly Const fields, and each load replaces PixelGrootte
 * with the primary screen's working area. Setting SeedInput also sets SeedOutput.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Belmebex.GlobalUtil;

namespace Belmebex.GlobalUtil
{
	[Serializable]
	public class NewMapSettings
	{
		private static NewMapSettings _singleInstance;
		private static string _serializePath;

		private int _seedInput;
		private int _seedOutput;
		public float PercKristTovCond;
		public float PercTerritory;
		public float PercHarbors;
		public float PercRoads;
		public int CountTerritories;
		public int CountContinents;
		public bool CrossMapBoundary;
		public int GridGrootte;
		public Point PixelGrootte;
		public bool RegenerateRandom;

		/// <summary>
		/// An input of zero draws a random seed from 1 to 9999, since Next excludes its upper
		/// bound; any other input is copied, so 42 gives 42.
		/// </summary>
		public int SeedInput { get { return _seedInput; } set { _seedInput = value; if (_seedInput == 0) { _seedOutput = UtilRandom.GetInstance().Random.Next(1, 10000); } else { _seedOutput = _seedInput; } } }
		public int SeedOutput { get { return _seedOutput; } }
		/// <summary>
		/// Never assigned, so it stays 0, and the constructor's SeedInput = SeedConst draws a
		/// random seed.
		/// </summary>
		public readonly int SeedConst;
		public readonly float PercKristTovCondConst = 0.012f;
		public readonly float PercTerritoryConst = 0.4f;
		public readonly float PercHarborsConst = 0.5f;
		public readonly float PercRoadsConst = 0.5f;
		public readonly int CountTerritoriesConst = 30;
		public readonly int CountContinentsConst = 6;
		public readonly bool CrossMapBoundaryConst = true;
		public readonly int GridGrootteConst = UtilConstants.GridGrootteMedium;
		public readonly Point PixelGrootteConst = new Point(1024, 768);

		static NewMapSettings()
		{
			NewMapSettings._serializePath = System.IO.Path.Combine(UtilConstants.Dir_MyDocuments_Belmebex_Absolute, UtilConstants.DirectorySettings, "newmapsettings.bin");
		}

		public static NewMapSettings GetInstance()
		{
			if (_singleInstance == null)
			{
				object si = UtilFile.DeSerializeObject(_serializePath, true);
				if (si is NewMapSettings)
				{
					_singleInstance = (NewMapSettings)si;
				}
				else
				{
					_singleInstance = new NewMapSettings();
				}
				// Replaces the saved size, so PixelGrootte always starts as the current working
				// area, for example 1920 by 1040.
				_singleInstance.PixelGrootte = new Point(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height); 
			}
			return _singleInstance;
		}

		public NewMapSettings()
		{
			// Field initializers have already run at this point, so the Const values are in place
			// when they are copied here.
			SeedInput = SeedConst;
			PercKristTovCond = PercKristTovCondConst;
			PercTerritory = PercTerritoryConst;
			PercHarbors = PercHarborsConst;
			PercRoads = PercRoadsConst;
			CountTerritories = CountTerritoriesConst;
			CountContinents = CountContinentsConst;
			CrossMapBoundary = CrossMapBoundaryConst;
			GridGrootte = GridGrootteConst;
			PixelGrootte = new Point(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height); 
			RegenerateRandom = false;
		}

		public void Serialize()
		{
			UtilFile.SerializeObject(this, _serializePath);
		}

		public NewMapSettings Clone()
		{
			return (NewMapSettings)this.MemberwiseClone();
		}
	}
}

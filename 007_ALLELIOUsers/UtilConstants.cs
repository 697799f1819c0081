/*
 * Collects application-wide fixed values: player and card limits, folder and file names, layout
 * sizes, grid sizes, surface codes and the EmptyPoint marker. All of them are set once in the
 * static constructor. Dir_MyDocuments_Belmebex_Absolute is the only computed value; it is built on
 * first read and cached in its private field.
 */
using System;
using System.Drawing;

namespace Belmebex.GlobalUtil
{
	public class UtilConstants
	{
        /// <summary>
        /// Both coordinates are int.MinValue. Single and SortPointsOnDistance_ASC compare against
        /// or start with this value to mean that no point has been set.
        /// </summary>
        public static readonly Point EmptyPoint;
        
        public static readonly int PlayersCountMax;
		public static readonly int ResourceCount_ArmiesToAddCards_Max;
		public static readonly int CountCards_Min_WithResourceCount;
		public static readonly int CountCards_Max_WithResourceCount;
		public static readonly int CardsMaxMax;

        public static readonly string DirectoryAI;
        public static readonly string DirectoryGames;
        public static readonly string DirectoryMaps;
        public static readonly string DirectorySounds;
        public static readonly string DirectorySettings;
        public static readonly string DirectoryMapStructures;
        public static readonly string DirectoryProbabilities;
		public static readonly string DirectorySurface;

		public static readonly string FileNameAvgResourceCountCards;  // Where Ai saves its data
		public static readonly string FileNameGrondvlak;

        private static string _dir_MyDocuments_Belmebex_Absolute;
        public static string Dir_MyDocuments_Belmebex_Absolute
        {
            get
            {
                // The first read builds the path under the user's Personal folder and creates that
                // folder along with its maps and games subfolders. Later reads return the cached
                // path.
                if(_dir_MyDocuments_Belmebex_Absolute == string.Empty)
                {
                    _dir_MyDocuments_Belmebex_Absolute = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Corridor");
    	            UtilDirectory.CreateDirectory(_dir_MyDocuments_Belmebex_Absolute);
                    UtilDirectory.CreateDirectory(System.IO.Path.Combine(_dir_MyDocuments_Belmebex_Absolute, UtilConstants.DirectoryMaps));
                    UtilDirectory.CreateDirectory(System.IO.Path.Combine(_dir_MyDocuments_Belmebex_Absolute, UtilConstants.DirectoryGames));
                }
    	        return _dir_MyDocuments_Belmebex_Absolute;
            }
        }

        public static readonly string FileNameMapEditor;
        public static readonly string FileNameBelmebexDemo;
        public static readonly string FileNameLicenseSettings;
        public static readonly string FontFamily;

		public static readonly int MarginXControls;
		public static readonly int MarginYControls;
		public static readonly int HeightCardImage;
		public static readonly int WidthCardImage;
		public static readonly int ClipExtending_PixelsForm;
        public static readonly int WidthIconColumn;
        public static readonly float FontScalingInterval;
        public static readonly float PercMapHeight_HeightPlainsBorderImg;
        public static readonly Color ColorWimpelCont;

        // --- Definition of grid size of map in pixels

        public static readonly int GridGrootteDemoMap;  
        public static readonly int GridGrootteSmall;        // For map with up to 5 players
        public static readonly int GridGrootteMedium;       // For map with 6-8 players
        public static readonly int GridGrootteLarge;        // For map with 9-10 players

        public static readonly int CurvesRoads_Plains;      // Amount of curves of roads drawn in plains
        public static readonly Size SizeMax_Images_Map;     // Is used for calculation of maximum map size

        public static readonly float ArmiesLost_PerGE_Sea;   // Only applies to groundelements in seaRegions
        public static readonly float ArmiesLost_PerGE_Plain;   // Only applies to groundelements in plains

        public static readonly int Max_DistanceGES_Above_TerrCenter;

        // --- 'Surface-Type' of Territory
        public static readonly int Surface_Mountains;
        public static readonly int Surface_Forest;
        public static readonly int Surface_Village;
        public static readonly int Surface_Rocks;

		/// <summary>
		/// Static readonly fields can only be assigned here or at their declaration, which is why
		/// every value is set in this one block.
		/// </summary>
		static UtilConstants()
		{
            PlayersCountMax = 10;
			ResourceCount_ArmiesToAddCards_Max = 28;
			CountCards_Min_WithResourceCount = 2;
			CountCards_Max_WithResourceCount = 5;
			CardsMaxMax = 7;

            DirectoryAI = "ai";
            DirectoryGames = "games";
            DirectoryMaps = "maps";
            DirectorySounds = "sounds";
            DirectorySettings = "settings";
            DirectoryMapStructures = "cmst";
            // Path.Combine inserts the platform's directory separator, which makes this the only
            // nested folder name.
            DirectoryProbabilities = System.IO.Path.Combine("settings", "probabilities");
            DirectorySurface = "surface";

			FileNameAvgResourceCountCards = "avgresourcecountcards.bin";
			FileNameGrondvlak = "grondvlak.png";

            // This must be string.Empty and not null, because the
            // Dir_MyDocuments_Belmebex_Absolute getter only fills the field while it equals
            // string.Empty.
            _dir_MyDocuments_Belmebex_Absolute = string.Empty;
            FileNameMapEditor = "MapEditor.exe";
            FileNameBelmebexDemo = "Belmebex_demo.exe";
            FileNameLicenseSettings = "licensesettings.bin";
            FontFamily = "Verdana";

			MarginXControls = 8;
			MarginYControls = 8;
			HeightCardImage = 40;
			WidthCardImage = 32;
			ClipExtending_PixelsForm = 5;
            WidthIconColumn = 20;
		    FontScalingInterval = 1.1f;
            PercMapHeight_HeightPlainsBorderImg = 0.033f;
            // Fully opaque, with red 45, green 30 and blue 255.
            ColorWimpelCont = Color.FromArgb(255, 45, 30, 255);

            GridGrootteDemoMap = 8;
            GridGrootteSmall = 16;
            GridGrootteMedium = 24;
            GridGrootteLarge = 32;

            CurvesRoads_Plains = 2;
            SizeMax_Images_Map = new Size(100, 50);

            ArmiesLost_PerGE_Sea = 0.2f;
            ArmiesLost_PerGE_Plain = 0.2f;

            Max_DistanceGES_Above_TerrCenter = 2;
            // The four surface codes are the consecutive values 0 to 3.
            Surface_Mountains = 0;
            Surface_Forest = 1;
            Surface_Village = 2;
            Surface_Rocks = 3;
            EmptyPoint = new Point(int.MinValue, int.MinValue);
        }
	}
}

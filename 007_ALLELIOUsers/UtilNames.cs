/*
 * Provides one shared table of continent names. GetInstance creates the single instance on its
 * first call, and that instance fills a 2 by 11 string array. Row 0 holds the older landmass names
 * and row 1 the newer ones, which callers read through NamesContinents.
 */
using System;
using Belmebex.GlobalUtil;

namespace Belmebex.GlobalUtil
{
	public class UtilNames
    {
        private static UtilNames _singleInstance;
        
        private string[,] _namesContinents;
        private Random _random;

        public string[,] NamesContinents
        {
            // The array itself is returned, so a caller that writes into it changes the names for
            // every user of the instance.
            get{ return _namesContinents; }
        }
		
		public static UtilNames GetInstance()
		{
			if(_singleInstance == null)
			{
				_singleInstance = new UtilNames();
			}
			return _singleInstance;
		}

        private UtilNames()
        {
            _namesContinents = new string[2, 11];
            // Takes the generator from the UtilRandom singleton instead of creating a new one, so
            // it follows whatever UtilRandom.Seed was before that singleton's first use.
            this._random = UtilRandom.GetInstance().Random;

            InitNamesContinentsManual();
        }

        private void InitNamesContinentsManual()
        {
            // Landmassa's / Older Continents
            _namesContinents[0, 0] = "Pangaea";
            _namesContinents[0, 1] = "Laurentia";
            _namesContinents[0, 2] = "Iapetus";
            _namesContinents[0, 3] = "Pannotia";
            _namesContinents[0, 4] = "Lemuria";
            _namesContinents[0, 5] = "Thule";
            _namesContinents[0, 6] = "Tethys";
            _namesContinents[0, 7] = "Avalon";
            _namesContinents[0, 8] = "Nantuo";
            _namesContinents[0, 9] = "Mu";
            _namesContinents[0, 10] = "Armorica";

            // Newer Continents
            _namesContinents[1, 0] = "Europe";
            _namesContinents[1, 1] = "Africa";
            _namesContinents[1, 2] = "Asia";
            _namesContinents[1, 3] = "India";
            _namesContinents[1, 4] = "Siberia";
            _namesContinents[1, 5] = "America";
            _namesContinents[1, 6] = "Baltica";
            _namesContinents[1, 7] = "Australia";
            _namesContinents[1, 8] = "Andromeda";
            _namesContinents[1, 9] = "Cinac";
            _namesContinents[1, 10] = "Ma'hoon";
        }
	}
}

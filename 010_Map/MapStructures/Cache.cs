/*
 * Cache is a lazily created singleton holding four CacheDirectory objects, each rooted at a
 * subfolder of the application's map-structure directory. A CacheDirectory lists its folder's file
 * names once at construction, repeating each name as many times as the integer before its first
 * underscore. An index drawn uniformly over GetCountMapStructures therefore favours files with
 * larger prefixes. Files are deserialized only on first request and then kept in memory by file
 * name.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Belmebex.Map.MapStructures
{
    public class Cache
    {
		private static Cache _instance = null;

        private static readonly string _dirGES_Large = @"ges\large";
        private static readonly string _dirGES_Small = @"ges\small";
        private static readonly string _dirOCS_Kust = @"ocs\kust";
        private static readonly string _dirTE_Plains = @"plains";

        private CacheDirectory _gesLarge;
        private CacheDirectory _gesSmall;
        private CacheDirectory _ocsKust;
        private CacheDirectory _tePlains;

        private Cache()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory + GlobalUtil.UtilConstants.DirectoryMapStructures;

            _gesLarge = new CacheDirectory(Path.Combine(dir, _dirGES_Large));
            _gesSmall = new CacheDirectory(Path.Combine(dir, _dirGES_Small));
            _ocsKust = new CacheDirectory(Path.Combine(dir, _dirOCS_Kust));
            _tePlains = new CacheDirectory(Path.Combine(dir, _dirTE_Plains));
        }

        internal CacheDirectory GESLarge { get { return _gesLarge; } }
        internal CacheDirectory GESSmall { get { return _gesSmall; } }
        internal CacheDirectory OCSKust { get { return _ocsKust; } }
        public CacheDirectory Plains { get { return _tePlains; } }

		public static Cache GetInstance()
		{
			if (_instance == null)
				_instance = new Cache();
			return _instance;
		}
	}

	public class CacheDirectory
	{
		private string _directoryName;
		private List<string> _mapStructureTypesPerFile;
		private Dictionary<string, object> _mapStructuresCache;

		internal CacheDirectory(string dir)
		{
			_directoryName = dir;
			_mapStructureTypesPerFile = new List<string>();
			_mapStructuresCache = new Dictionary<string, object>();

			populateMasterList();
		}

		private int compareMapStructureType(string type1, string type2)
		{
			return string.Compare(type1, type2);
		}

		private void populateMasterList()
		{
			// A missing folder leaves the list empty, so GetCountMapStructures returns 0.
			if (!Directory.Exists(_directoryName)) return;

			string[] files = Directory.GetFiles(_directoryName);
			foreach (string file in files)
			{
				string fileName = Path.GetFileName(file);
				// Example: "3_tree" yields "3", so that file is added three times. A name with no
				// underscore makes Substring throw, and a non-numeric prefix makes int.Parse
				// throw.
				string str = fileName.Substring(0, fileName.IndexOf("_", 0));

				int probability = int.Parse(str);
				for (int i = 0; i < probability; i++)
					_mapStructureTypesPerFile.Add(fileName);
			}

			// Sorting makes the list order independent of the order Directory.GetFiles returns,
			// and it keeps the copies of one file next to each other.
			_mapStructureTypesPerFile.Sort(this.compareMapStructureType);
		}

		private object loadMapStructure(string type)
		{
			string filePath = Path.Combine(_directoryName, type);
			object obj = GlobalUtil.UtilFile.DeSerializeObjectCompressed(filePath, false);
			if (obj != null)
			{
				object returnValue = obj;
				return returnValue;
			}
			return null;
		}

		public int GetCountMapStructures()
		{
			return _mapStructureTypesPerFile.Count;
		}

		public object GetMapStructure(int index)
		{
			// index must lie in 0 to GetCountMapStructures() - 1.
			return GetMapStructure(_mapStructureTypesPerFile[index]);
		}

		public object GetMapStructure(string type)
		{
            // A load that returns null is cached too, so later calls return null without reading
            // the file again.
            if (!_mapStructuresCache.ContainsKey(type))
                _mapStructuresCache.Add(type, loadMapStructure(type));

			return _mapStructuresCache[type];
		}
	}
}

using System;
using System.Collections;

using Belmebex.GlobalUtil;
using Belmebex.Map;

namespace Belmebex.Game
{
    /// <summary>
    /// Class representing Settings for a new game
    /// </summary>
    [Serializable]
    public class NewGameSettings
    {
        #region Public fields & properties

        /// <summary>
        /// Is the abstract type of NewGameSettings instance
        /// </summary>
        NewGameSettingsProfileType _newGameSettingsProfileType;

        /// <summary>
        /// Determines how to get player entries
        /// </summary>
        private ArrayList[] _playerEntriesProfiles;
        private PlayerEntriesProfileType _currentPlayerEntriesProfileType;

        /// <summary>
        /// Rule profile (board size, cards allowed, etc).
        /// </summary>
        public string RuleProfile;

        /// <summary>
        /// Game type (conquest, race)
        /// </summary>
        public GameType GameType;

        /// <summary>
        /// FOW settings
        /// </summary>
        public FOWSettings FOWSettings;

        /// <summary>
        /// Depth of the search
        /// </summary>
        public int ExploreTerritoriesStart;

        /// <summary>
        /// Determines which playing instance for battles.
        /// </summary>
        public BattleType BattleType;

        /// <summary>
        /// Determines which playing instance for building roads.
        /// </summary>
        public BattleType RoadType;

        /// <summary>
        /// Determines which playing instance for drawing a card in the
        /// hasprising of a territory.
        /// </summary>
        public BattleType CardPickingType;

        /// <summary>
        /// Senery
        /// </summary>
        public SkinType SkinType;

        /// <summary>
        /// Determines order of territory verdeeling
        /// </summary>
        public VerdeelTerritoriesType VerdeelTerritoriesType;

        /// <summary>
        /// 0 for random
        /// </summary>
        public int Seed;

        /// <summary>
        /// Map to load
        /// </summary>
        public MapType MapType;

        /// <summary>
        /// Is used in the Game form ... doesn't have to be specific
        /// set in this settings structure.
        /// </summary>
        public string MapFile;

        /// <summary>
        /// Is the actual map in memory. For load game only, is not serialized so if not overwritten in GUI will be original map.
        /// </summary>
        [NonSerialized]
        public Belmebex.Map.Map Map;

        #endregion

        #region Constructors & destructor

        /// <summary>
        /// Default constructor.
        /// Note: we construct fields that are not set to null!
        /// </summary>
        /// <param name="profileType"></param>
        public NewGameSettings(NewGameSettingsProfileType profileType)
        {
            // Touch UtilColors so that its instance is created
            UtilColors.GetInstance();

            _newGameSettingsProfileType = profileType;
            RuleProfile = Belmebex.Game.RuleProfile.DefaultName;
            GameType = Belmebex.Game.GameType.Conquest;
            // Null means no fog of war; IsFOWGame tests exactly this.
            FOWSettings = null;
            ExploreTerritoriesStart = 2;
            BattleType = Belmebex.Game.BattleType.Random;
            RoadType = Belmebex.Game.BattleType.Exact;
            CardPickingType = Belmebex.Game.BattleType.Random;
            SkinType = SkinType.ThreeD;
            VerdeelTerritoriesType = VerdeelTerritoriesType.Normal;
            _currentPlayerEntriesProfileType = PlayerEntriesProfileType.ComputerGame;
            // One list per PlayerEntriesProfileType, indexed by the enum's int value. This
            // requires the enum values to run 0..n-1 without gaps, or the indexing below goes out
            // of range.
            _playerEntriesProfiles = new ArrayList[Enum.GetValues(typeof(PlayerEntriesProfileType)).Length];
            foreach (PlayerEntriesProfileType entriesProfileType in Enum.GetValues(typeof(PlayerEntriesProfileType)))
            {
                _playerEntriesProfiles[(int)entriesProfileType] = new ArrayList();
            }
            Seed = 0;
            MapType = Belmebex.Game.MapType.Saved;
        }

        #endregion

        #region Public properties

        public PlayerEntriesProfileType CurrentPlayerEntriesProfileType
        {
            get { return (_currentPlayerEntriesProfileType); }
            set { _currentPlayerEntriesProfileType = value; }
        }

        public NewGameSettingsProfileType NewGameSettingsProfileType
        {
            get { return (_newGameSettingsProfileType); }
        }

        /// <summary>
        /// '_currentPlayerEntriesProfileType' should be caller's responsability
        /// </summary>
        public bool IsNetworkGame
        {
            get
            {
                // Looks only at the current entries profile. An empty list gives false.
                ArrayList entries = GetCurrentPlayerEntriesProfile();
                for (int i = 0; i < entries.Count; i++)
                {
                    // Every item must be a PlayerEntry, or the cast throws.
                    if (((PlayerEntry)entries[i]).PlayerType == PlayerType.Network)
                        return (true);
                }
                return (false);
            }
        }

        /// <summary>
        /// Whether this is a ranking game
        /// </summary>
        internal bool IsRankingGame
        {
            get
            {
                return (_newGameSettingsProfileType == Belmebex.Game.NewGameSettingsProfileType.RankingGame);
            }
        }

        /// <summary>
        /// Whether fog of war settings are present
        /// </summary>
        public bool IsFOWGame
        {
            get { return (FOWSettings != null); }
        }

        #endregion

        #region Public methods

        public ArrayList GetCurrentPlayerEntriesProfile()
        {
            // No bounds check; an enum value outside the array throws.
            return (_playerEntriesProfiles[(int)_currentPlayerEntriesProfileType]);
        }

        public ArrayList GetPlayerEntriesProfile(PlayerEntriesProfileType profileType)
        {
            return (_playerEntriesProfiles[(int)profileType]);
        }

        public void SetPlayerEntriesProfile(PlayerEntriesProfileType profileType, ArrayList value)
        {
            // Stores the given list itself, so later changes to that list show up here.
            _playerEntriesProfiles[(int)profileType] = value;
        }

        /// <summary>
        /// Clone this instance.
        /// Is needed for profiles since else they would refer to the same objects
        /// </summary>
        /// <returns></returns>
        public NewGameSettings Clone()
        {
            // The constructor builds fresh defaults; every field is then overwritten from this
            // instance.
            NewGameSettings clone = new NewGameSettings(_newGameSettingsProfileType);
            clone.BattleType = BattleType;
            clone.RoadType = RoadType;
            clone.CardPickingType = CardPickingType;
            clone.SkinType = SkinType;
            clone.VerdeelTerritoriesType = VerdeelTerritoriesType;
            clone.ExploreTerritoriesStart = ExploreTerritoriesStart;
            if (FOWSettings == null)
            {
                clone.FOWSettings = null;
            }
            else
            {
                // FOWSettings is cloned so that changing it in one profile does not change the
                // other.
                clone.FOWSettings = FOWSettings.Clone();
            }
            clone.GameType = GameType;
            clone.MapFile = MapFile;
            clone.MapType = MapType;
            clone.RuleProfile = RuleProfile;
            clone.Seed = Seed;
            // The map is shared between original and clone. It is not serialized, so after
            // deserialization it is null.
            clone.Map = Map; // no clone

            foreach (PlayerEntriesProfileType entriesProfileType in Enum.GetValues(typeof(PlayerEntriesProfileType)))
            {
                ArrayList entries = new ArrayList();
                // Each entry is cloned along with its AI personality, so editing the clone's
                // players leaves this instance's players unchanged.
                foreach (PlayerEntry entry in GetPlayerEntriesProfile(entriesProfileType))
                {
                    entries.Add(entry.Clone());
                }
                clone.SetPlayerEntriesProfile(entriesProfileType, entries);
            }
            // Set last; otherwise the clone keeps the constructor's ComputerGame default.
            clone.CurrentPlayerEntriesProfileType = _currentPlayerEntriesProfileType;
            return (clone);
        }

        #endregion
    }
}

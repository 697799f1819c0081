using System;

using Belmebex.GlobalUtil;

namespace Belmebex.Game
{
    /// <summary>
    /// Represents NewGameSettings profiles.
    /// </summary>
    [Serializable]
    public class NewGameSettingsProfiles
    {
        #region Static fields & properties

        /// <summary>
        /// There is only 1 instance of NewGameSettingsProfiles.
        /// </summary>
        static NewGameSettingsProfiles _singleInstance;

        /// <summary>
        /// String to path for serialization/deserialization.
        /// </summary>
        static string _serializePath;

        #endregion

        #region Public fields & properties

        /// <summary>
        /// Profiles.
        /// </summary>
        NewGameSettings[] _profiles;

        /// <summary>
        /// Current profile since NewGameSettings can have more than 1 state in a form.
        /// </summary>
        NewGameSettingsProfileType _currentProfileType;

        #endregion

        #region Constructors & destructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        NewGameSettingsProfiles()
        {
            // Touch UtilColors so that its instance is created
            UtilColors.GetInstance();

            // Two slots indexed by (int)NewGameSettingsProfileType, so Normal and RankingGame must
            // be 0 and 1.
            _profiles = new NewGameSettings[2];
            _profiles[(int)NewGameSettingsProfileType.Normal] = new NewGameSettings(NewGameSettingsProfileType.Normal);
            _profiles[(int)NewGameSettingsProfileType.RankingGame] = new NewGameSettings(NewGameSettingsProfileType.RankingGame);
            _currentProfileType = NewGameSettingsProfileType.Normal;
            // Ranking games use exact battles.
            NewGameSettings rankingSettings = _profiles[(int)NewGameSettingsProfileType.RankingGame];
            // Apart from its profile type, the ranking profile differs from a fresh one only in
            // using exact battles.
            rankingSettings.BattleType = BattleType.Exact;
            rankingSettings.CurrentPlayerEntriesProfileType = PlayerEntriesProfileType.ComputerGame;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The NewGameSettings instance to use/write to.
        /// </summary>
        public NewGameSettingsProfileType CurrentProfileType
        {
            get { return (_currentProfileType); }
            set { _currentProfileType = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the single instance, deserialized if available.
        /// </summary>
        /// <returns></returns>
        public static NewGameSettingsProfiles GetInstance()
        {
            // First call ?
            if (_singleInstance == null)
            {
                // Determine serialisation filepath
                _serializePath = System.IO.Path.Combine(UtilConstants.Dir_MyDocuments_Belmebex_Absolute,
                    UtilConstants.DirectorySettings,
                    "newgamesettingsprofiles.bin");
                // Get serialized
                object deserialized = GlobalUtil.UtilFile.DeSerializeObject(_serializePath, true);
                // Any other result, including null, falls back to fresh default profiles.
                if (deserialized is NewGameSettingsProfiles)
                {
                    // Deserialized instance
                    _singleInstance = (NewGameSettingsProfiles)deserialized;
                    // Rule profile could have been removed ...
                    foreach (NewGameSettings settings in _singleInstance._profiles)
                    {
                        // A saved rule profile name that no longer exists is reset to the default
                        // name, so later lookups by name find a profile.
                        if (!RuleProfiles.GetInstance().Profiles.ContainsKey(settings.RuleProfile))
                        {
                            settings.RuleProfile = RuleProfile.DefaultName;
                        }
                    }
                }
                else
                {
                    // New instance
                    _singleInstance = new NewGameSettingsProfiles();
                }
            }
            // Later calls return the same instance and do not reread the file.
            return (_singleInstance);
        }

        public NewGameSettings GetCurrentProfile()
        {
            // No bounds check on the current type.
            return (_profiles[(int)_currentProfileType]);
        }

        public NewGameSettings GetProfile(NewGameSettingsProfileType profileType)
        {
            return (_profiles[(int)profileType]);
        }

        public void SetProfile(NewGameSettingsProfileType profileType, NewGameSettings value)
        {
            // Stores the given instance itself, not a copy.
            _profiles[(int)profileType] = value;
        }

        public void Serialize()
        {
            // NO XMLDOCUMENT SERIALIZATION - TOO LARGE !
            UtilFile.SerializeObject(this, _serializePath);
        }

        #endregion
    }
}

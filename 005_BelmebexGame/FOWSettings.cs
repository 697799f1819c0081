using System;

namespace Belmebex.Game
{
    /// <summary>
    /// Fog of war settings of a new game (no FOWSettings = no fog of war).
    /// </summary>
    [Serializable]
    public class FOWSettings
    {
        public FOWLevelType FOWLevel;
        public bool CommunicateHiddenPlayers;
        public bool CommunicateHiddenContinents;

        /// <summary>
        /// Defaults are light fog, with hidden players and hidden continents both communicated.
        /// </summary>
        public FOWSettings()
        {
            FOWLevel = FOWLevelType.Light;
            CommunicateHiddenPlayers = true;
            CommunicateHiddenContinents = true;
        }

        public FOWSettings Clone()
        {
            // Every field is a value type, so the shallow copy is independent of the original.
            return (FOWSettings)MemberwiseClone();
        }
    }
}

using System;
using System.Drawing;

namespace Belmebex.Game
{
    /// <summary>
    /// Who plays a seat of a game: name, kind of player and, for an AI, its personality.
    /// </summary>
    [Serializable]
    public class PlayerDescription
    {
        public string Name;
        public PlayerType PlayerType;
        public PersonalityAI PersonalityAI;
        /// <summary>
        /// Color and ApplicationID are not set by the constructor; until assigned they keep their
        /// default values.
        /// </summary>
        public Color Color;
        /// <summary>The program whose player sits here (network games); Guid.Empty: the program that made the game.</summary>
        public Guid ApplicationID;

        public PlayerDescription(string name, PlayerType playerType, PersonalityAI personalityAI)
        {
            Name = name;
            PlayerType = playerType;
            PersonalityAI = personalityAI;
        }
    }
}

using System;
using System.Drawing;

namespace Belmebex.Game
{
    /// <summary>
    /// A seat in the new-game settings: kind of player, AI personality and colour.
    /// </summary>
    [Serializable]
    public class PlayerEntry
    {
        public PlayerType PlayerType;
        public PersonalityAI PersonalityAI;
        public Color Color;

        public PlayerEntry(PlayerType playerType, PersonalityAI personalityAI, Color color)
        {
            PlayerType = playerType;
            PersonalityAI = personalityAI;
            Color = color;
        }

        public PlayerEntry Clone()
        {
            // The personality is cloned so that copies of an entry never share it; Color is a
            // struct and is copied by value.
            return new PlayerEntry(PlayerType, PersonalityAI == null ? null : (PersonalityAI)PersonalityAI.Clone(), Color);
        }
    }
}

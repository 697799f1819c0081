/*
 * Holds what stays fixed for a game: map, rule profile, settings, identity and hash calculator. It
 * also holds the battle, road and card-picking types, taken from the settings when the game is
 * created. The first constructor gives the game a new UniqueID. The copy constructor and
 * CopyDataFrom take every field over from a source without cloning, so copies keep the same
 * identity.
 */
using System;
using Belmebex.GlobalUtil;

namespace Belmebex.Game
{
    /// <summary>
    /// The part of a game that does not change while it is played: map, rule profile, settings, identity and hash keys.
    /// </summary>
    [Serializable]
    public class GameStateConstantBase
    {
        protected Belmebex.Map.Map _map;
        protected RuleProfile _ruleProfile;
        protected NewGameSettings _newGameSettings;
        protected UniqueID _uniqueID;
        protected HashCodeCalculatorInt32_JenkinsOneAtATime _hashCodeCalculator;
        protected BattleType _battleType;
        protected BattleType _roadType;
        protected BattleType _cardPickingType;

        public GameStateConstantBase(Belmebex.Map.Map map, RuleProfile ruleProfile, NewGameSettings newGameSettings)
        {
            _map = map;
            _ruleProfile = ruleProfile;
            _newGameSettings = newGameSettings;
            // Each new game gets a fresh identity; GameStateVolatile.ExecuteStateChange refuses
            // changes whose UniqueIDGSConst differs from it.
            _uniqueID = new UniqueID();
            _hashCodeCalculator = new HashCodeCalculatorInt32_JenkinsOneAtATime();
            // These three are captured once, so later changes to the settings object do not alter
            // them, while IsFOWGame reads the settings each time.
            _battleType = newGameSettings.BattleType;
            _roadType = newGameSettings.RoadType;
            _cardPickingType = newGameSettings.CardPickingType;
        }

        public GameStateConstantBase(GameStateConstantBase source)
        {
            // CopyDataFrom is virtual, so an override in a derived class runs here before that
            // class's constructor body.
            CopyDataFrom(source);
        }

        public Belmebex.Map.Map Map
        {
            get { return _map; }
        }

        public RuleProfile RuleProfile
        {
            get { return _ruleProfile; }
        }

        public NewGameSettings NewGameSettings
        {
            get { return _newGameSettings; }
        }

        public UniqueID UniqueID
        {
            get { return _uniqueID; }
        }

        public HashCodeCalculatorInt32_JenkinsOneAtATime HashCodeCalculator
        {
            get { return _hashCodeCalculator; }
        }

        public BattleType BattleType
        {
            get { return _battleType; }
        }

        public BattleType RoadType
        {
            get { return _roadType; }
        }

        public BattleType CardPickingType
        {
            get { return _cardPickingType; }
        }

        public bool IsFOWGame
        {
            get { return _newGameSettings.IsFOWGame; }
        }

        public virtual void CopyDataFrom(GameStateConstantBase source)
        {
            // The same objects are taken over, so the map, profile and settings are shared with
            // source rather than duplicated.
            _map = source.Map;
            _ruleProfile = source.RuleProfile;
            _newGameSettings = source.NewGameSettings;
            _uniqueID = source.UniqueID;
            _hashCodeCalculator = source.HashCodeCalculator;
            _battleType = source.BattleType;
            _roadType = source.RoadType;
            _cardPickingType = source.CardPickingType;
        }
    }
}

/*
 * Describes an AI personality by a type name, a description and an algorithm strength, all fixed
 * at construction, plus an aggression level that can be changed later. The constructor clamps
 * strength to 1..9, and the AgressionLevel setter clamps aggression to -10..10, so both always
 * stay in range. Each subclass supplies its own Clone.
 */
using System;

using Belmebex.GlobalUtil;
using Belmebex.Map;

namespace Belmebex.Game
{
    [Serializable]
    public abstract class PersonalityAI : ICloneable
    {
        #region public fields & properties

        string _typeNameBMC;

        string _descriptionBMC;

        int _algorithmStrengthBMC;

        /// <summary>
        /// Starts at 0 and changes only through AgressionLevel, which keeps it within -10..10.
        /// </summary>
        int _agressionLevel;
        #endregion

        #region Constructors & destructor

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="typeName"></param>
        /// <param name="description"></param>
        /// <param name="algorithmStrength"></param>
        public PersonalityAI(string typeName, string description, int algorithmStrength)
        {
            _typeNameBMC = typeName;
            _descriptionBMC = description;
            _algorithmStrengthBMC = algorithmStrength;
            // Out-of-range strengths are clamped, not rejected: 0 becomes 1 and 12 becomes 9.
            if (_algorithmStrengthBMC < 1)
                _algorithmStrengthBMC = 1;
            if (_algorithmStrengthBMC > 9)
                _algorithmStrengthBMC = 9;
            _agressionLevel = 0;
        }

        #endregion
        #region Public properties

        public string TypeNameBMC
        {
            get { return ( _typeNameBMC); }
        }

        public string DescriptionBMC
        {
            get { return ( _descriptionBMC); }
        }

        public int AlgorithmStrengthBMC
        {
            get { return ( _algorithmStrengthBMC); }
        }

        /// <summary>
        /// Is an advanced option
        /// </summary>
        public int AgressionLevel
        {
            get { return (_agressionLevel); }
            set
            {
                _agressionLevel = value;
                // The value is clamped after it is assigned, so setting 15 stores 10 and setting
                // -20 stores -10.
                if (_agressionLevel < -10)
                    _agressionLevel = -10;
                if (_agressionLevel > 10)
                    _agressionLevel = 10;
            }
        }

        #endregion

        #region Public methods

        public abstract object Clone();
        #endregion
    }
}

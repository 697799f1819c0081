/*
 * Holds a plain's type and minimum-height count, both fixed at construction, together with low and
 * high Y values in two coordinate forms. All four Y values start at int.MinValue, meaning not yet
 * set, and are filled in pairs, low through SetLowValues and high through SetHighValues.
 */
namespace Belmebex.Map.Plains
{
    using System;

    [Serializable]
    public class Plain
    {
        // Fields
        private int _countGES_MinHeight;
        private int _geYHigh;
        private int _geYLow;
        private int _pYHigh;
        private int _pYLow;
        private readonly PlainType _type;

        // Methods
        public Plain(PlainType _type, int _countGES_MinHeight)
        {
            ModuleSupport.ModuleInitializer.Initialize();
            this._type = _type;
            this._countGES_MinHeight = _countGES_MinHeight;
            this._geYLow = int.MinValue;
            this._geYHigh = int.MinValue;
            this._pYLow = int.MinValue;
            this._pYHigh = int.MinValue;
        }

        /// <summary>
        /// Both forms of the high Y are set together, so they stay paired.
        /// </summary>
        internal void SetHighValues(int geYHigh, int pYHigh)
        {
            this._geYHigh = geYHigh;
            this._pYHigh = pYHigh;
        }

        /// <summary>
        /// Same pairing for the low values.
        /// </summary>
        internal void SetLowValues(int geYLow, int pYLow)
        {
            this._geYLow = geYLow;
            this._pYLow = pYLow;
        }

        // Properties
        public PlainType Type =>
            this._type;

        public int CountGES_MinHeight =>
            this._countGES_MinHeight;

        public int GeYLow =>
            this._geYLow;

        public int GeYHigh =>
            this._geYHigh;

        public int PYLow =>
            this._pYLow;

        public int PYHigh =>
            this._pYHigh;
    }
}

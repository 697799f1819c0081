/*
 * Territory snapshots used by AI game states. TerritoryStateAI only copies a TerritoryState into a
 * GameStateVolatileAI and adds no overrides, so changes raise no events. TerritoryStateAIFOW
 * copies a fog-of-war territory and then replaces owner and armies with what the display status
 * allows: no owner and zero armies when never explored, frozen values when the visibility is
 * previously explored, live values when currently explored. CopyDataFrom repeats that selection to
 * refresh an existing snapshot from a TerritoryStateFOW.
 */
using System;
using Belmebex.Map;
using Belmebex.GlobalUtil;

namespace Belmebex.Game
{
    public class TerritoryStateAI : TerritoryStateBase
    {
        internal TerritoryStateAI(TerritoryState territoryState, GameStateVolatileAI gsVolAI)
            : base(territoryState, gsVolAI)
        {
        }
    }

    public class TerritoryStateAIFOW : TerritoryStateAI
    {
        private GameStateVolatileAIFOW _gsVolAIFOW;
        FOWVisibility _fOWVisibility;
        FOWStatusType _fOWStatusDisplay;

        internal TerritoryStateAIFOW(TerritoryStateFOW tsFOW, GameStateVolatileAIFOW gsVolAIFOW)
            : base(tsFOW, gsVolAIFOW)
        {
            _gsVolAIFOW = gsVolAIFOW;

            // Stored as a clone and later refreshed in place by CopyDataFrom.
            _fOWVisibility = tsFOW.FOWVisibility.Clone();

            _fOWStatusDisplay = tsFOW.FOWStatusDisplay;
            // The base copy constructor already set the live owner and armies; those remain for
            // CurrentlyExplored and for any case not matched below.
            switch (_fOWStatusDisplay)
            {
                case FOWStatusType.NeverExplored:
                    // For example, displayed as never explored while visibility says previously
                    // explored shows the frozen owner and armies.
                    if (_fOWVisibility.Status == FOWStatusType.NeverExplored)
                    {
                        _player = Int32.MinValue;
                        _armies = 0;
                    }
                    else if (_fOWVisibility.Status == FOWStatusType.PreviouslyExplored)
                    {
                        _player = tsFOW.Player_Frozen;
                        _armies = tsFOW.Armies_Frozen;
                    }
                    break;
                case FOWStatusType.CurrentlyExplored:
                    _player = tsFOW.Player;
                    _armies = tsFOW.Armies;
                    break;
            }
        }

        public FOWVisibility FOWVisibility
        {
            get { return _fOWVisibility; }
        }

        public FOWStatusType FOWStatusDisplay
        {
            get { return _fOWStatusDisplay; }
            private set { _fOWStatusDisplay = value; }
        }

        internal override void CopyDataFrom(TerritoryStateBase source)
        {
            base.CopyDataFrom(source);

            // The cast throws InvalidCastException unless the source is a TerritoryStateFOW.
            TerritoryStateFOW i_tsFOW = (TerritoryStateFOW)source;

            // Updates the existing visibility object instead of replacing it.
            _fOWVisibility.CopyDataFrom(i_tsFOW.FOWVisibility);

            _fOWStatusDisplay = i_tsFOW.FOWStatusDisplay;
            // Same selection as the constructor, applied after base.CopyDataFrom has copied the
            // live owner and armies.
            switch (_fOWStatusDisplay)
            {
                case FOWStatusType.NeverExplored:
                    if (_fOWVisibility.Status == FOWStatusType.NeverExplored)
                    {
                        _player = Int32.MinValue;
                        _armies = 0;
                    }
                    else if (_fOWVisibility.Status == FOWStatusType.PreviouslyExplored)
                    {
                        _player = i_tsFOW.Player_Frozen;
                        _armies = i_tsFOW.Armies_Frozen;
                    }
                    break;
                case FOWStatusType.CurrentlyExplored:
                    _player = i_tsFOW.Player;
                    _armies = i_tsFOW.Armies;
                    break;
            }
        }
    }
}

/*
 * Tracks, for one object and one viewpoint, how many things currently see it, and turns that count
 * into a status. Increase and Decrease change the count; the status changes on the 0→1 and 1→0
 * steps, and a reveal pins it at CurrentlyExplored. Between BeginUpdate and EndUpdate no event is
 * raised. The outermost EndUpdate raises one event if the status ended up different from where it
 * began.
 */
using System;

namespace Belmebex.Game
{
    /// <summary>
    /// Visibility of one object (territory, player, continent, road) for one viewpoint in a fog of war game.
    /// Reference counted: each thing that sees the object raises the count; above 0 the object is currently explored,
    /// back at 0 it was previously explored. The changed event is raised as (new status, old status).
    /// </summary>
    [Serializable]
    public class FOWVisibility
    {
        private int _count;
        private FOWStatusType _status;
        /// <summary>
        /// Once this is set, a count that falls back to 0 no longer drops the status to
        /// PreviouslyExplored.
        /// </summary>
        private bool _revealed;
        private int _updateDepth;
        private FOWStatusType _statusBeforeUpdate;

        /// <summary>
        /// Not serialized, so a deserialized instance has no subscribers.
        /// </summary>
        [field: NonSerialized]
        internal event FOWVisibilityChangedDelegate FOWVisibilityChangedEvent;

        public FOWVisibility()
        {
            _count = 0;
            _status = FOWStatusType.NeverExplored;
            _revealed = false;
            _updateDepth = 0;
        }

        public FOWStatusType Status
        {
            get { return _status; }
        }

        public FOWVisibility Clone()
        {
            FOWVisibility clone = new FOWVisibility();
            clone.CopyDataFrom(this);
            return clone;
        }

        public void CopyDataFrom(FOWVisibility source)
        {
            _count = source._count;
            _status = source._status;
            _revealed = source._revealed;
            // The update depth restarts at 0 and the subscribers are not touched, so a clone
            // starts outside any update and has no listeners.
            _updateDepth = 0;
        }

        internal void IncreaseVisibility()
        {
            _count++;
            if (_count == 1)
                SetStatus(FOWStatusType.CurrentlyExplored);
        }

        internal void DecreaseVisibility()
        {
            _count--;
            if (_count == 0 && !_revealed)
                SetStatus(FOWStatusType.PreviouslyExplored);
        }

        internal void RevealCurrentlyExplored()
        {
            _revealed = true;
            SetStatus(FOWStatusType.CurrentlyExplored);
        }

        internal void RevealAllFOWStatus()
        {
            RevealCurrentlyExplored();
        }

        internal void CommunicateHiddenToCurrentlyExplored()
        {
            RevealCurrentlyExplored();
        }

        internal void DecreaseInvisibleOpponentTerritoryCountWhenOppponentHasNoVisibleTerritories()
        {
            DecreaseVisibility();
        }

        internal void BeginUpdate()
        {
            // Only the outermost BeginUpdate saves the status, so nested updates compare against
            // the state before the first one.
            if (_updateDepth == 0)
                _statusBeforeUpdate = _status;
            _updateDepth++;
        }

        internal void EndUpdate()
        {
            _updateDepth--;
            // Example: Currently → Previously → Currently inside one update raises nothing,
            // because the status matches the one saved by the first BeginUpdate.
            if (_updateDepth == 0 && _status != _statusBeforeUpdate && FOWVisibilityChangedEvent != null)
                FOWVisibilityChangedEvent(_status, _statusBeforeUpdate);
        }

        private void SetStatus(FOWStatusType status)
        {
            if (_status == status)
                return;
            FOWStatusType old = _status;
            _status = status;
            if (_updateDepth == 0 && FOWVisibilityChangedEvent != null)
                FOWVisibilityChangedEvent(status, old);
        }
    }
}

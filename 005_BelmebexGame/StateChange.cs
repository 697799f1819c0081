/*
 * Serializable records describing a requested change to the game state, each carrying a change
 * kind and a UniqueID. Each subclass passes its own fixed kind to the base constructor and adds
 * the data for that kind: a move with its direction, a target move index with a flag for GUI move
 * events, or a player description. Fields are assigned only in the constructors and exposed
 * through getters alone.
 */
using System;
using Belmebex.GlobalUtil;

namespace Belmebex.Game
{
    [Serializable]
    public class StateChange
    {
        private StateChangeType _type;
        /// <summary>
        /// Stored as given and only exposed through UniqueIDGSConst; nothing in these classes reads
        /// it.
        /// </summary>
        private UniqueID _uniqueIDGSConst;

        public StateChange(StateChangeType type, UniqueID uniqueIDGSConst)
        {
            _type = type;
            _uniqueIDGSConst = uniqueIDGSConst;
        }

        public StateChangeType Type                          { get {return _type;}           }
        public UniqueID UniqueIDGSConst                      { get {return _uniqueIDGSConst;}}
    }

    [Serializable]
    public class StateChangeExecuteMove : StateChange
    {
        private Move _move;
        private MoveDirectionType _moveDirection;

        /// <summary>
        /// The base call fixes Type to ExecuteMove, so a StateChangeExecuteMove always reports the
        /// matching kind.
        /// </summary>
        public StateChangeExecuteMove(Move move, MoveDirectionType moveDirection, UniqueID uniqueIDGSConst)
            : base(StateChangeType.ExecuteMove, uniqueIDGSConst)
        {
            _move = move;
            _moveDirection = moveDirection;
        }

        public Move Move                                { get {return _move;}           }
        public MoveDirectionType MoveDirection          { get {return _moveDirection;}  }
    }

    [Serializable]
    public class StateChangeGotoMove : StateChange
    {
        /// <summary>
        /// Stored as given with no range check here.
        /// </summary>
        private int _newLastMove;
        private bool _enableGUIMoveEvents;

        /// <summary>
        /// The base call fixes Type to GotoMove; both values are kept unchanged for whoever applies
        /// the change.
        /// </summary>
        public StateChangeGotoMove(int newLastMove, bool enableGUIMoveEvents, UniqueID uniqueIDGSConst)
            : base(StateChangeType.GotoMove, uniqueIDGSConst)
        {
            _newLastMove = newLastMove;
            _enableGUIMoveEvents = enableGUIMoveEvents;
        }

        public int NewLastMove                          { get {return _newLastMove;}        }
        public bool EnableGUIMoveEvents                 { get {return _enableGUIMoveEvents;}}
    }

    [Serializable]
    public class StateChangeModifyPlayerDescription : StateChange
    {
        private PlayerDescription _pd;

        /// <summary>
        /// The base call fixes Type to ModifyPlayerDescription.
        /// </summary>
        public StateChangeModifyPlayerDescription(PlayerDescription pd, UniqueID uniqueIDGSConst)
            : base(StateChangeType.ModifyPlayerDescription, uniqueIDGSConst)
        {
            _pd = pd;
        }

        public PlayerDescription PlayerDescription      { get {return _pd;}}
    }
}

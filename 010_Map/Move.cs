/*
 * Move records one map change: a type, a forward and a backward list of MoveAtom steps, a new
 * UniqueID, and the UniqueID of the move before it, which lets moves be chained. Each MoveAtom
 * holds a MoveAtomType together with jagged int and object parameter arrays, read back as
 * ObjectIds and Properties. Neither class has setters, and both are marked Serializable, so a move
 * and its atoms can be persisted together.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Belmebex.Map.MapStructures.OCS;

namespace Belmebex.Map
{
    [Serializable]
    public class Move
    {
        private MoveType _type;

        private bool _automaticTakeback;
        private bool _moveHistory;

        private int _indexMapObjectCreated;

        private MoveAtom[] _atomsForward;
        private MoveAtom[] _atomsBackward;

        private Belmebex.GlobalUtil.UniqueID _uniqueID;
        private Belmebex.GlobalUtil.UniqueID _uniqueIDPrevMove;

        /// <summary>
        /// This overload is for a move that creates no map object, and IndexMapObjectCreated then
        /// reads int.MinValue.
        /// </summary>
        internal Move(MoveType type, ArrayList atomsForward, ArrayList atomsBackward, Belmebex.GlobalUtil.UniqueID uniqueIDPrevMove, bool automaticTakeback, bool moveHistory)
            : this(type, atomsForward, atomsBackward, uniqueIDPrevMove, automaticTakeback, moveHistory, int.MinValue)
        {
        }

        internal Move(MoveType type, ArrayList atomsForward, ArrayList atomsBackward, Belmebex.GlobalUtil.UniqueID uniqueIDPrevMove, bool automaticTakeback, bool moveHistory, int indexMapObjectCreated)
        {
            _type = type;

            // The atoms are copied into new arrays, so later changes to the caller's ArrayLists
            // leave the move unchanged. An element that is not a MoveAtom throws
            // InvalidCastException here.
            _atomsForward = new MoveAtom[atomsForward.Count];
            for (int i = 0; i < atomsForward.Count; i++)
            {
                _atomsForward[i] = (MoveAtom)atomsForward[i];
            }

            _atomsBackward = new MoveAtom[atomsBackward.Count];
            for (int i = 0; i < atomsBackward.Count; i++)
            {
                _atomsBackward[i] = (MoveAtom)atomsBackward[i];
            }

            // Every constructed move gets its own new UniqueID, while the previous move's id is
            // stored exactly as passed.
            _uniqueID = new Belmebex.GlobalUtil.UniqueID();
            _uniqueIDPrevMove = uniqueIDPrevMove;

            _automaticTakeback = automaticTakeback;
            _moveHistory = moveHistory;

            _indexMapObjectCreated = indexMapObjectCreated;
        }

        public MoveType Type
        {
            get
            {
                return _type;
            }
        }

        public int AtomsForwardLength
        {
            get
            {
                return _atomsForward.Length;
            }
        }
        public int AtomsBackwardLength
        {
            get
            {
                return _atomsBackward.Length;
            }
        }

        public Belmebex.GlobalUtil.UniqueID UniqueID
        {
            get
            {
                return _uniqueID;
            }
        }
        public Belmebex.GlobalUtil.UniqueID UniqueIDPrevMove
        {
            get
            {
                return _uniqueIDPrevMove;
            }
        }

        public bool AutomaticTakeback
        {
            get
            {
                return _automaticTakeback;
            }
        }
        public bool MoveHistory
        {
            get
            {
                return _moveHistory;
            }
        }

        public int IndexMapObjectCreated
        {
            get
            {
                return _indexMapObjectCreated;
            }
        }

        /// <summary>
        /// The index must be below AtomsForwardLength, and values out of range throw
        /// IndexOutOfRangeException from the array.
        /// </summary>
        public MoveAtom AtomsForward(int index)
        {
            return _atomsForward[index];
        }

        /// <summary>
        /// The index must be below AtomsBackwardLength, because the backward list can differ in
        /// length from the forward one.
        /// </summary>
        public MoveAtom AtomsBackward(int index)
        {
            return _atomsBackward[index];
        }
    }

    /// <summary>
    /// A MoveAtom is one step of a move, a type with its parameters. Because it is Serializable,
    /// any objects placed in its Properties must also be serializable for the move to persist.
    /// </summary>
    [Serializable]
    public class MoveAtom
    {
        private MoveAtomType _type;

        private int[][] _paramsInt;
        private object[][] _paramsObject;

        /// <summary>
        /// Atoms built with only ints have null Properties, and atoms built with only objects have
        /// null ObjectIds, so readers must check for null.
        /// </summary>
        internal MoveAtom(MoveAtomType type, int[][] paramsInt)
            : this(type, paramsInt, null)
        {
        }

        internal MoveAtom(MoveAtomType type, object[][] paramsObject)
            : this(type, null, paramsObject)
        {
        }

        internal MoveAtom(MoveAtomType type, int[][] paramsInt, object[][] paramsObj)
        {
            _type = type;
            // The jagged arrays are kept by reference and not copied, so changes made by the
            // creator stay visible through ObjectIds and Properties.
            _paramsInt = paramsInt;
            _paramsObject = paramsObj;
        }

        public MoveAtomType Type
        {
            get
            {
                return _type;
            }
        }

        internal int[][] ObjectIds
        {
            get
            {
                return _paramsInt;
            }
        }

        internal object[][] Properties
        {
            get
            {
                return _paramsObject;
            }
        }
    }
}

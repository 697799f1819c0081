using System;
using System.Windows.Forms;

using Belmebex.GlobalUtil;
using Belmebex.Map;

namespace Belmebex.Game
{
    /// <summary>
    /// MoveBase is the base class for move types Move and MoveAI.
    /// </summary>
    [Serializable]
    public abstract class MoveBase : IReUsable
    {
        #region Protected fields & properties

        /// <summary>
        /// Used to serialize/deserialize bit values.
        /// </summary>
        protected static readonly int _bitsPerMoveType;

        /// <summary>
        /// Is an (arbitrary) representation of this move for use
        /// in a hash code.
        /// </summary>
        protected static readonly int _hashCodeUnreachable;

        /// <summary>
        /// The hascode is only calculated at first request since it
        /// created 'fish-eye' types of moves.
        /// </summary>
        protected internal int _hashCode;

        /// <summary>
        /// MoveType
        /// </summary>
        protected internal MoveType _type;

        /// <summary>
        /// Flags associated with this move
        /// </summary>
        MoveTagsType _tags;

        /// <summary>
        /// A list (of lists) of parameters. For game determination. 
        /// From root to leaf the parameters are given in FIFO order.
        /// For display (in form) the parameters have to be given
        /// reversed order. This list doesn't include AtomsForward!
        /// </summary>
        protected internal FastArrayList_Int32_NoBitIndex _parametersOriginal;

        /// <summary>
        /// A list of atomicMoves (which can be applied and undone directly/individually)
        /// that need to be applied (and undone) for one Move.
        /// Atom moves have to be applied from root to leaf.
        /// For deterministic in hashCode everything is index-based.
        /// Is a list of atom move elements. I.e. not only change in atom position or
        /// road state but comprises all changes necessary by the move.
        /// 
        /// For example the 'HandInCards move' with 9 cards => probably a card taken
        /// and possibly a territory execution.
        /// </summary>
        protected internal MoveAtomList _atomsForward;

        /// <summary>
        /// A list of atomicMoves that needs to be applied (and undone) for one Move.
        /// Atom moves have to be applied from leaf to root.
        /// For deterministic in hashCode everything is index-based.
        /// Is a list of atom move elements. I.e. not only change in atom position or
        /// road state but comprises all changes necessary by the move.
        /// </summary>
        protected internal MoveAtomList _atomsBackward;

        /// <summary>
        /// Used to determine whether 'cloned' status applies. Furthermore
        /// used to calculate effects on a possible exchanging deck.
        /// </summary>
        protected internal int _countCardsReceived;

        #endregion
        #region Static constructors

        /// <summary>
        /// Static constructor.
        /// </summary>
        static MoveBase()
        {
            // Calculate bits required
            _bitsPerMoveType = UtilMemory.CalcBitsRequiredForCount((Enum.GetValues(typeof(MoveType)).Length + 1) - 1); // - 1 for None
            // The '+ 1) - 1' above cancels out, so the bit width covers the plain count of
            // MoveType values. This marker puts count - 1 in the type bits and tells GetHashCode
            // that no hash is cached yet. Example: with 4 type bits and 10 values it is 9 << 28.
            _hashCodeUnreachable = (Enum.GetValues(typeof(MoveType)).Length - 1) << (32 - _bitsPerMoveType); // - 1 for None
        }

        #endregion

        #region Constructors & destructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected MoveBase()
        {
            // Starting at the marker makes the first GetHashCode call compute the hash.
            _hashCode = HashCodeUnreachable;
            _type = MoveType.None;
            _tags = MoveTagsType.None;
            _parametersOriginal = new FastArrayList_Int32_NoBitIndex(true);
            _atomsForward = new MoveAtomList();
            _atomsBackward = new MoveAtomList();
            _countCardsReceived = 0;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Is an (arbitrary) representation of this move for use
        /// in a hash code.
        /// </summary>
        public static int HashCodeUnreachable
        {
            get { return (_hashCodeUnreachable); }
        }

        /// <summary>
        /// MoveType
        /// </summary>
        public MoveType Type
        {
            get { return (_type); }
        }

        /// <summary>
        /// Used to determine whether 'cloned' status applies. 
        /// </summary>
        public int CountCardsReceived
        {
            get { return (_countCardsReceived); }
        }

        /// <summary>
        /// Parameters that uniquely define which move is meant.
        /// </summary>
        public FastArrayList_Int32_NoBitIndex_ReadOnly ParametersOriginal
        {
            get { return (_parametersOriginal); }
        }

        /// <summary>
        /// A list of atomic moves that need to be applied (and undone) for one Move.
        /// From root to leaf the parameters are given in FIFO order. For display 
        /// (in form) the parameters have to be given reversed order.
        /// </summary>
        public MoveAtomList AtomsForward
        {
            get { return (_atomsForward); }
        }

        /// <summary>
        /// A list of atom moves that need to be applied (and undone) for one Move.
        /// From leaf to root.
        /// </summary>
        public MoveAtomList AtomsBackward
        {
            get { return (_atomsBackward); }
        }

        /// <summary>
        /// Flags
        /// </summary>
        public MoveTagsType Tags
        {
            get { return (_tags); }
            // Tags are not part of the hash, so changing them leaves the cached hash valid.
            set { _tags = value; }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// CalcHashCode calculates a HashCode with modifying this move
        /// statistics.
        /// </summary>
        /// <returns></returns>
        protected virtual int CalcHashCode()
        {
            // Falls back to the object identity hash, which differs per instance. Only an override
            // makes equal parameters give equal hashes.
            return (base.GetHashCode());
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Calculates a HashCode for every move.
        /// 
        /// For instance, in a square battle playfield just play one stone in the middle and the negamax
        /// algorithm will produce a fixed order of moves: e.g. Row4Col4, Row2Col2, Row2Col3, Row5Col3, etc..
        /// These are stored in a hastable with Value -1 (no null since that would mess up the hashtable).
        /// Really efficient: Instead of generating moves you have to do 1 lookup. Only beatiful if a fixed
        /// opening is used of course.
        /// 
        /// Note that the HashCode is very specific:
        /// 1. A different parametersOriginal list results in a different hashcode
        /// 2. atoms are ignored.
        ///
        /// NOTE MUST BE THE SAME ON SERIALIZATION-DESERIALIZATION ON DIFFERENT PLATFORMS!
        /// 
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // If not cached calculate for future use
            if (_hashCode == HashCodeUnreachable)
            {
                // Cached after the first call, so any code that later changes _type or
                // _parametersOriginal must reset _hashCode to HashCodeUnreachable. A computed
                // value equal to the marker is not cached and is recomputed on every call.
                _hashCode = CalcHashCode();
            }
            return (_hashCode);
        }

        /// <summary>
        /// Copy from other instance.
        /// </summary>
        /// <param name="other"></param>
        public void CopyFrom(MoveBase other)
        {
            // The cached hash can be copied because the type and parameters are copied along with
            // it.
            _hashCode = other._hashCode;
            _type = other._type;
            _tags = other._tags;
            // Cleared first so Add appends onto an empty list and the result equals the other's
            // parameters.
            _parametersOriginal.Clear();
            _parametersOriginal.Add(other._parametersOriginal);
            // Atoms are cloned rather than shared, so reusing either move leaves the other's atoms
            // intact.
            _atomsForward = other._atomsForward.Clone();
            _atomsBackward = other._atomsBackward.Clone();
            _countCardsReceived = other._countCardsReceived;
        }

        /// <summary>
        /// Reuse a instance
        /// </summary>
        public virtual void ReUse()
        {
            // Back to the marker so the next GetHashCode recomputes for the new type and
            // parameters.
            _hashCode = HashCodeUnreachable;
            _type = MoveType.None;
            _tags = MoveTagsType.None;
            _parametersOriginal.Clear();
            // The atom list instances are kept and only emptied here.
            _atomsForward.Clear(true, false);
            _atomsBackward.Clear(true, false);
            _countCardsReceived = 0;
        }

        #endregion
    }
}

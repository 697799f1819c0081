using System;
using System.Windows.Forms;

using Belmebex.GlobalUtil;
using Belmebex.Map;

namespace Belmebex.Game
{
    /// <summary>
    /// Comprises the atom moves.
    /// </summary>
    public class MoveAI : MoveBase
    {
        #region Protected fields & properties

        /// <summary>
        /// Needed for HashCode calculation.
        /// </summary>
        static FastArrayList_Int32_NoBitIndex _tempArrayListForCalcHashCode;

        #endregion

        #region Public fields & properties

        /// <summary>
        /// Is the index of the player that makes the Move. We have this field here for when
        /// a Move is requested from the GUI. During applying a move for simulation
        /// purposes the player index of the GameStatus is used.
        /// 
        /// It is possible for the state ApplyingMove to not have the same playerIndex
        /// as this field if another ApplyingEvents... state comes between requesting the
        /// move from the GUI and actually applying the move. For example:
        /// 1.  USER: Select card
        /// 2.  System: DialogPickCards
        /// 3.  USER: Answer with homeland card
        /// 4.  System: ClaimHomeland (Executed through event)
        /// 5.  System: AttackFailureCompleted (Executed through event)
        /// 6.  System: DialogDisableOneNeighbor (AskDialog)
        /// 
        /// I deem this extremely rare (special) situation no problem for now.
        /// </summary>
        public int Player;

        /// <summary>
        /// Products of changing a RoadState.
        /// </summary>
        SourceDestCombiList _neighborsAdded;

        #endregion

        #region Constructors & destructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public MoveAI()
        {
            // int.MinValue marks a move whose player was not set from the GUI; ReUse restores the
            // same marker.
            Player = int.MinValue;
        }

        #endregion

        #region Static constructors

        /// <summary>
        /// Static constructor
        /// </summary>
        static MoveAI()
        {
            // Create tempArrayList for CalcHashCode operations
            _tempArrayListForCalcHashCode = new FastArrayList_Int32_NoBitIndex(true);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// In case of type 'HandInCards' returns the number
        /// </summary>
        public int ResourceCountHandInCards
        {
            get
            {
                // For HandInCards the parameters are the cards followed by the count and the
                // resource type, so the count is second to last. Any other move type yields
                // int.MinValue.
                if (_type != MoveType.HandInCards)
                    return (int.MinValue);
                return (_parametersOriginal[_parametersOriginal.Count - 2]);
            }
        }

        /// <summary>
        /// In case of type 'HandInCards' returns the type of resource
        /// </summary>
        public ResourceType ResourceTypeHandInCards
        {
            get
            {
                if (_type != MoveType.HandInCards)
                    return ResourceType.None;
                // Last parameter of a HandInCards move. Other move types yield ResourceType.None.
                return (ResourceType)_parametersOriginal[_parametersOriginal.Count - 1];
            }
        }

        /// <summary>
        /// For Moves of MoveType.ChangeActivationRoad {source, dest} tuples added to the list of neighbors.
        /// Important for simulation. Is created on demand.
        /// </summary>
        public SourceDestCombiList NeighborsAdded
        {
            get
            {
                // Built once from the forward atoms and then cached, so atoms added later are not
                // reflected until ReUse or CopyFrom releases the list. For any other move type
                // this stays null.
                if (_neighborsAdded == null && _type == MoveType.ChangeActivationRoad)
                {
                    // Pooled list; ReUse and CopyFrom return it to the cache.
                    _neighborsAdded = SourceDestCombiList.CreateOrGetFromCache(2);

                    int i;
                    int z = _atomsForward.Count;
                    for (i = 0; i < z; i++)
                    {
                        FastArrayList_Int32_NoBitIndex localFslCoordinateStack = _atomsForward[i];
                        // Only atoms whose first element is 17 contribute, with the source at
                        // index 1 and the destination at index 2.
                        if (localFslCoordinateStack[0] == 17)
                        {
                            SourceDestCombi pair = SourceDestCombi.CreateOrGetFromCache();
                            pair._source = localFslCoordinateStack[1];
                            pair._dest = localFslCoordinateStack[2];
                            _neighborsAdded.Add(pair);
                        }
                    }
                }
                return (_neighborsAdded);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Calculates a HashCode without modifying this move
        /// statistics.
        /// </summary>
        /// <returns></returns>
        public static int CalcHashCode(MoveBase move)
        {
            return (CalcHashCode(move.Type, move.ParametersOriginal));
        }

        /// <summary>
        /// Calculates a HashCode without modifying this move
        /// statistics.
        /// </summary>
        /// <returns></returns>
        public static int CalcHashCode(MoveType moveType, FastArrayList_Int32_NoBitIndex_ReadOnly originalParameters)
        {
            int i;

            // Determine count of parameters
            int count = originalParameters.Count;

            // Determine which parameters to use
            FastArrayList_Int32_NoBitIndex_ReadOnly parameters = null;
            // Several types hash only some of their parameters, so moves that differ only in the
            // skipped entries get the same hash. For HandInCards only the count and the type are
            // used, and the individual cards are left out.
            switch (moveType)
            {
                case MoveType.AttackFailure:
                    // All calls share this one static scratch list, so calls must not overlap, for
                    // example from two threads. Its contents are only valid until the next call.
                    _tempArrayListForCalcHashCode.Clear();
                    _tempArrayListForCalcHashCode.Add(
                        originalParameters[0], // Player index
                        originalParameters[1], // Road
                        originalParameters[2]); // Acting-seat restriction for cards or claim
                    parameters = _tempArrayListForCalcHashCode;
                    break;
                case MoveType.HandInCards:
                    _tempArrayListForCalcHashCode.Clear();
                    _tempArrayListForCalcHashCode.Add(
                        originalParameters[count - 2], // ResourceCount
                        originalParameters[count - 1]); // ResourceType
                    parameters = _tempArrayListForCalcHashCode;
                    break;
                case MoveType.AttackSucces:
                    _tempArrayListForCalcHashCode.Clear();
                    _tempArrayListForCalcHashCode.Add(
                        originalParameters[0], // Player index
                        originalParameters[1], // Road
                        originalParameters[4]); // Result
                    parameters = _tempArrayListForCalcHashCode;
                    break;
                case MoveType.Move:
                    _tempArrayListForCalcHashCode.Clear();
                    _tempArrayListForCalcHashCode.Add(
                        originalParameters[0], // ex_pawnPos.Row
                        originalParameters[1], // ex_pawnPos.Col
                        originalParameters[2], // pos.Row
                        originalParameters[3]); // pos.Col
                    parameters = _tempArrayListForCalcHashCode;
                    break;
                case MoveType.AttackFailureSpecial:
                    _tempArrayListForCalcHashCode.Clear();
                    _tempArrayListForCalcHashCode.Add(
                        originalParameters[0], // Player index
                        originalParameters[1], // Pos Row
                        originalParameters[2], // Pos Col
                        originalParameters[4]); // Attack Direction
                    parameters = _tempArrayListForCalcHashCode;
                    break;
                case MoveType.AttackSuccesSpecial:
                    _tempArrayListForCalcHashCode.Clear();
                    _tempArrayListForCalcHashCode.Add(
                        originalParameters[0], // Player index
                        originalParameters[1], // Pos Row
                        originalParameters[2], // Pos Col
                        originalParameters[4]); // Attack Direction
                    parameters = _tempArrayListForCalcHashCode;
                    break;
                case MoveType.EndTurnSpecial:
                    _tempArrayListForCalcHashCode.Clear();
                    _tempArrayListForCalcHashCode.Add(
                        originalParameters[0], // Player index
                        originalParameters[1], // Pawn Pos Row
                        originalParameters[2], // Pawn Pos Col
                        originalParameters[3]); // Pass turn ('X')
                    parameters = _tempArrayListForCalcHashCode;
                    break;
                default:
                    parameters = originalParameters;
                    break;
            }

            // Calculate new hashcode
            int newHashCode;
            // The type index goes into the top _bitsPerMoveType bits. '-' binds tighter than '<<',
            // so the shift is 32 - _bitsPerMoveType, e.g. 27 with 5 type bits.
            newHashCode = (UtilMathematics.FlagEnumValToSequentialVal((int)moveType) << 32 - _bitsPerMoveType);

            // Add hash code for parameters
            count = parameters.Count;
            // If there are any parameters
            if (count > 0)
            {
                // The remaining bits are split evenly and rounded down. With 5 type bits and 4
                // parameters each gets 27 / 4 = 6 bits, at shifts 0, 6, 12 and 18. With more
                // parameters than free bits the width is 0 and all are ORed at shift 0.
                int bitsPerParameter = (int)((float)(32 - _bitsPerMoveType) / (float)count);
                for (i = 0; i < count; i++)
                {
                    // Nothing is masked. A parameter stays within its own slot only when it is
                    // non-negative and fits in bitsPerParameter bits; otherwise it overlaps later
                    // slots or the type bits.
                    newHashCode |= (parameters[i] << i * bitsPerParameter);
                }
            }

            // Return complete hashcode
            return (newHashCode);
        }

        /// <summary>
        /// Calculates a HashCode without modifying this move
        /// statistics.
        /// </summary>
        /// <returns></returns>
        protected override int CalcHashCode()
        {
            // Gives the same result as the static overloads, so it can be compared with a hash
            // computed from a type and parameter list alone.
            return (CalcHashCode(_type, _parametersOriginal));
        }

        /// <summary>
        /// Returns an array/copy of the cards in this move as if it
        /// were an individual object
        /// </summary>
        /// <returns></returns>
        public int[] GetCards()
        {
            if (_type != MoveType.HandInCards)
                return (null);
            // The cards are every parameter except the trailing count and type, e.g. 5 parameters
            // give 3 cards. Other move types yield null.
            int[] res = new int[_parametersOriginal.Count - 2];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = _parametersOriginal[i];
            }
            return (res);
        }

        /// <summary>
        /// Copy from other instance
        /// </summary>
        /// <param name="other"></param>
        public void CopyFrom(MoveAI other)
        {
            // This overload is picked only when the argument's static type is MoveAI. A
            // MoveBase-typed argument binds to the base overload and leaves Player and the
            // neighbor list unchanged.
            base.CopyFrom(other);
            Player = other.Player;

            // If necessary return _neighborsAdded
            if (_neighborsAdded != null)
            {
                // Our pooled list is released before being replaced so it goes back to the cache.
                _neighborsAdded.ReturnToCache();
                _neighborsAdded = null;
            }

            // Reading the property may build and cache the list on other as a side effect. The
            // clone gives this move its own list, because ReUse returns it to the cache.
            if (other.NeighborsAdded != null)
            {
                _neighborsAdded = other.NeighborsAdded.Clone();
            }
        }

        /// <summary>
        /// Reuse a instance.
        /// </summary>
        public override void ReUse()
        {
            // Base
            base.ReUse();

            Player = int.MinValue;

            // If necessary return _neighborsAdded
            if (_neighborsAdded != null)
            {
                // Returned and set to null so the lazy getter rebuilds it for whatever type this
                // instance takes next.
                _neighborsAdded.ReturnToCache();
                _neighborsAdded = null;
            }
        }

        #endregion
    }
}

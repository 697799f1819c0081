/*
 * Holds the per-node state of a game tree level: army snapshots, their per-entry differences, a
 * list of playable moves and an incrementally updated hash. Init_Constants binds a level to its
 * GameTree and sizes the arrays. It must run before any hash-changing call, because the HashCode
 * setter reaches into the tree's ActPlayed_Childs and NotPlayed_Childs lists. The Data_ methods
 * pass each territory change through the shared Jenkins calculator and store the result through
 * that setter, so a level's list membership follows whether its hash is zero. The Load overloads
 * copy army values in and then recompute Influences from them.
 */
using System;
using System.Collections.Generic;

using Belmebex.AI_Shared.Artificial_Intelligence;

using Belmebex.Game.TurnTypes;
using Belmebex.Game;


namespace Belmebex.AI_Shared.Artificial_Intelligence.TreeData
{
    /// <summary>
    /// Abstract base whose subclasses supply Calc_HashCodes. Init_Constants resets the hash, the
    /// arrays and the move list, so an instance can be bound to a tree again without reallocating.
    /// </summary>
    internal abstract class Level
    {

        #region --------> Static Fields and Constructors <--------

        /// <summary>
        /// The hashCalculator
        /// </summary>
        internal static Belmebex.Game.HashCodeCalculatorInt32_JenkinsOneAtATime HashCalculator;
        #region --------> Constructors <--------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Level
            (
            )
        {
            GlobalOutput.Output.Type_Initialized(typename: true, fullname: true);
            // The calculator lives in a static field, so every Level and every Data_ method hashes
            // with this one instance.
            HashCalculator = new Belmebex.Game.HashCodeCalculatorInt32_JenkinsOneAtATime();
        }//ctor
        #endregion//--> Constructors <--
        #endregion//--> Static Fields and Constructors <--


        #region --------> Fields <--------

        /// <summary>
        /// Owning tree, set in Init_Constants. The HashCode setter and every loop bound in this
        /// class read from it, so they throw a NullReferenceException before Init_Constants has
        /// run.
        /// </summary>
        internal TreeData.GameTree myTreeData;
        #region INT
        #region ef member
        /// <summary>
        /// Raw backing value. Writing it directly, as Init_Constants does, skips the list
        /// bookkeeping in the HashCode setter.
        /// </summary>
        internal uint _HashCode;
        #endregion//ef member

        /// <summary>
        /// Setter-only property. It moves the level between the tree's two child lists only on
        /// transitions to and from zero. Setting the same value, or changing between two non-zero
        /// values, leaves both lists untouched.
        /// </summary>
        internal uint HashCode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (_HashCode != value)
                {
                    // Leaving zero moves the level from ActPlayed_Childs to NotPlayed_Childs. This
                    // check reads the old value, so it must run before the assignment below.
                    if (_HashCode == 0)
                    {
                        myTreeData.ActPlayed_Childs.Remove(this);
                        myTreeData.NotPlayed_Childs.Add(this);
                    }
                    _HashCode = value;
                    // Reaching zero does the reverse move. This check runs after the assignment,
                    // against the new value.
                    if (_HashCode == 0)
                    {
                        myTreeData.ActPlayed_Childs.Add(this);
                        myTreeData.NotPlayed_Childs.Remove(this);
                    }
                }//if (_HashCode != value)    
            }//set
        }//HashCode


        #endregion//INT
        /// <summary>
        /// OldArmies and AllArmies are the two inputs of Calc_Inverse_Influences_Incoming, which
        /// writes their difference into Influences. All three are allocated once in the constructor
        /// and sized in Init_Constants.
        /// </summary>
        internal Belmebex.AI_Shared.Arrays.TerritoryValues OldArmies;
        internal Belmebex.AI_Shared.Arrays.TerritoryValues AllArmies;
        internal Belmebex.AI_Shared.Arrays.TerritoryValues Influences;

        /// <summary>
        /// Moves collected through Add_PlayableMove; CombineArgumentsFrom may pop the last one.
        /// </summary>
        internal System.Collections.Generic.List<Belmebex.Game.MoveBase> localPlayableMoves;
        /// <summary>
        /// Set by CombineArgumentsFrom to whether the move it received was the last entry in
        /// localPlayableMoves.
        /// </summary>
        internal bool localLastStateIsSameAsInThisMove;
        #endregion//--> Fields <--


        //----------------------------------------------------------------------------------------------------------------------------------------------------
        //Calc_HashCodes

        #region --------> Calc_HashCodes <--------

        internal abstract bool Calc_HashCodes();
        #endregion//--> Calc_HashCodes <--
        //----------------------------------------------------------------------------------------------------------------------------------------------------


        #region --------> Constructors <--------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Level
            (
            )
        {
            GlobalOutput.Output.Type_Initialized(typename: true, fullname: true);
            // Created with a null argument here and only sized later by Initialize in
            // Init_Constants, once the tree's player count is known.
            OldArmies = new Belmebex.AI_Shared.Arrays.TerritoryValues(null);
            AllArmies = new Belmebex.AI_Shared.Arrays.TerritoryValues(null);
            Influences = new Belmebex.AI_Shared.Arrays.TerritoryValues(null);
            localPlayableMoves = new List<Belmebex.Game.MoveBase>();
        }//ctor
        #endregion//--> Constructors <--



        //----------------------------------------------------------------------------------------------------------------------------------------------------
        //Init_Constants

        #region --------> Init_Constants <--------
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void Init_Constants
            (
            TreeData.GameTree treeData
            )
        {
            myTreeData = treeData;
            // Resets the backing field directly rather than through HashCode, so the reset does
            // not touch the tree's child lists.
            _HashCode = 0;

            // All three arrays are sized from the tree's LastArgument_Players_Length, the same
            // bound every loop in this class uses.
            OldArmies.Initialize(treeData.LastArgument_Players_Length);
            AllArmies.Initialize(treeData.LastArgument_Players_Length);
            Influences.Initialize(treeData.LastArgument_Players_Length);



            // List.Clear keeps the list's capacity, so a reinitialised level reuses its storage.
            localPlayableMoves.Clear();
        }//void Init_Constants
        #endregion//--> Init_Constants <--
        //----------------------------------------------------------------------------------------------------------------------------------------------------


        //----------------------------------------------------------------------------------------------------------------------------------------------------
        //OtherArrayCopyManipulations

        #region --------> OtherArrayCopyManipulations <--------

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Calc_Inverse_Influences_Incoming
            (
            )
        {
            // Per-entry difference of the current values over the old ones. For example, AllArmies
            // 7 and OldArmies 4 at one index give an influence of 3, and a drop from 5 to 2 gives
            // -3.
            for (int iac = 0; iac < myTreeData.LastArgument_Players_Length; iac++)
            {
                Influences.Values[iac] = AllArmies.Values[iac] - OldArmies.Values[iac];
            }//for(iac)
        }//void Calc_Inverse_Influences_Incoming

        /// <summary>
        /// Copies map into OldArmies and the AllArmies argument into the field of the same name,
        /// then recomputes Influences from the pair. The parameter shadows the field, so "this."
        /// selects the field.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Load_IncomingMoves_Outgoing_Analyzer_AllArmies
            (
            Belmebex.AI_Shared.Arrays.TerritoryValues map,
            Belmebex.AI_Shared.Arrays.TerritoryValues AllArmies
            )
        {
            for (int iac = 0; iac < myTreeData.LastArgument_Players_Length; iac++)
            {
                this.OldArmies.Values[iac] = map.Values[iac];
                this.AllArmies.Values[iac] = AllArmies.Values[iac];
            }//for(iac)
            Calc_Inverse_Influences_Incoming();
        }//void Load_IncomingMoves_Outgoing_Analyzer_AllArmies

        /// <summary>
        /// Overload for when only the old values change. AllArmies keeps whatever was loaded
        /// before, and Influences is recomputed against it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Load_IncomingMoves_Outgoing_Analyzer_AllArmies
            (
            Belmebex.AI_Shared.Arrays.TerritoryValues map
            )
        {
            for (int iac = 0; iac < myTreeData.LastArgument_Players_Length; iac++)
            {
                this.OldArmies.Values[iac] = map.Values[iac];
            }//for(iac)
            Calc_Inverse_Influences_Incoming();
        }//void Load_IncomingMoves_Outgoing_Analyzer_AllArmies

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Add_PlayableMove
            (
                Belmebex.Game.MoveBase move
            )
        {
            localPlayableMoves.Add(move);
        }//void Add_PlayableMove

        /// <summary>
        /// Undoes the last Add_PlayableMove if it added this same move (compared with ==) and
        /// records in localLastStateIsSameAsInThisMove whether that happened. An empty list, or a
        /// different last move, leaves the list alone and sets the flag to false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void CombineArgumentsFrom
            (
                Belmebex.Game.MoveBase move
            )
        {
            // The Count check short-circuits, so an empty list never reads index -1.
            localLastStateIsSameAsInThisMove = (localPlayableMoves.Count > 0 && localPlayableMoves[localPlayableMoves.Count - 1] == move);
            if (localLastStateIsSameAsInThisMove)
            {
                localPlayableMoves.RemoveAt(localPlayableMoves.Count - 1);
            }
        }//void CombineArgumentsFrom
        #endregion//--> OtherArrayCopyManipulations <--
        //----------------------------------------------------------------------------------------------------------------------------------------------------










        #region --------> Data_ChangeTerritoryArmies <--------

        /// <summary>
        /// Does NOT recalculate the Incoming and Outgoing influences Lists and Allarmies
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void Data_ChangeTerritoryArmies
            (
            int territoryNumber,
            int influenceT,
            Belmebex.Game.MoveDirectionType direction
            )
        {

            //HashCode modifications
            {
                // Reads the territory's current state, which must already hold the changed army
                // count, because the old count is rebuilt by subtracting influenceT. For example,
                // 10 armies now and an influenceT of 3 hash as a change from 7 to 10. The owner is
                // passed as both old and new player, since only armies change here.
                var tempPriA = myTreeData.LastArgument_Territories[territoryNumber];
                var tempPriO = tempPriA.Player;
                var tempPriArmies = tempPriA.Armies - influenceT;
                var tempPostArmies = tempPriA.Armies;
                // Assigning through the property rather than _HashCode lets the setter update the
                // tree's child lists when the old or the new hash is zero.
                HashCode = HashCalculator.CalcHashCode_TerritoryChange
                    (
                        oldHash: _HashCode,
                        territoryNumber: territoryNumber,
                        oldArmies: tempPriArmies,
                        oldPlayer: tempPriO,
                        newArmies: tempPostArmies,
                        newPlayer: tempPriO
                    );
            }
        }//void Data_ChangeTerritoryArmies
        #endregion//--> Data_ChangeTerritoryArmies <--
        //----------------------------------------------------------------------------------------------------------------------------------------------------


        #region --------> Data_ChangeTerritoryImpacts <--------

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void Data_ChangeTerritoryImpacts
            (
            int territoryNumber,
            int oldArmies,
            int oldPlayer,
            int newArmies,
            int newPlayer,
            Belmebex.Game.MoveDirectionType direction
            )
        {
            //HashCode modifications
            {
                // Unlike Data_ChangeTerritoryArmies, the caller supplies both the old and new
                // armies and owners, so this path also covers a change of owner.
                HashCode = HashCalculator.CalcHashCode_TerritoryChange
                    (
                        oldHash: _HashCode,
                        territoryNumber: territoryNumber,
                        oldArmies: oldArmies,
                        oldPlayer: oldPlayer,
                        newArmies: newArmies,
                        newPlayer: newPlayer
                    );
            }
        }//Data_ChangeTerritoryImpacts
        #endregion//--> Data_ChangeTerritoryImpacts <--
        //----------------------------------------------------------------------------------------------------------------------------------------------------

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal virtual void Data_ArmiesLost
            (
                int territoryNumber,
                int oldArmies,
                int defenderPlayer,
                int newArmies,
                Belmebex.Game.MoveDirectionType direction
            )
        {
            //HashCode modifications
            {
                // Uses the calculator's dedicated armies-lost method, which takes only the
                // defender as player instead of an old/new owner pair. The result goes through the
                // HashCode setter like the other Data_ methods.
                HashCode = HashCalculator.CalcHashCode_ArmiesLostChange
                    (
                        oldHash: _HashCode,
                        territoryNumber: territoryNumber,
                        oldArmies: oldArmies,
                        defenderPlayer: defenderPlayer,
                        newArmies: newArmies
                    );
            }
        }//void Data_ArmiesLost
        //----------------------------------------------------------------------------------------------------------------------------------------------------



    }//class Level
}//namespace Belmebex

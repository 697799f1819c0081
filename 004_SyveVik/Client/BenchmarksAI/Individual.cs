/*
 * Holds one AI's speed as a running average of nodes per millisecond, starting at 1; Update folds
 * in new timings and Reduce scales the average by a factor.
 */
using System;
using Belmebex.AI_lib;
using Belmebex.GlobalUtil;
using Belmebex.Game;

namespace Belmebex.Client.BenchmarksAI
{
    [Serializable()]
    class Individual
    {
        //Instance Attributes
        int _countCalc;
        float _nodesPerMilliSec;

        //Instance Properties
        internal float NodesPerMilliSec
        {
            get
            {
                return _nodesPerMilliSec;
            }
        }
            
        //Constructor
        internal Individual()
        {
            this._countCalc = 1;
            this._nodesPerMilliSec = 1;
        }

        //Instance Methods
        internal void Update(
            int nodesCalc,
            float milliSecTakenForCalc)
        {
            float X_Nodes = (float)nodesCalc / milliSecTakenForCalc;
            // The old value counts as _countCalc samples against one new one: from count 1 and
            // rate 1, a run of 300 nodes in 100 ms gives 1*1/2 + 3*1/2 = 2.
            _nodesPerMilliSec = _nodesPerMilliSec * ((float)_countCalc / (_countCalc + 1)) + X_Nodes * (1.0f / (_countCalc + 1));
            // Capping the count at 20 keeps every new sample's weight at 1/21 or more, so the
            // average keeps tracking changes in speed.
            if(_countCalc < 20)
                _countCalc++;
        }

        internal void Reduce(float factorReduction)
        {
            _nodesPerMilliSec *= factorReduction;
        }
    }
}

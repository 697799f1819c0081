/*
 * Keeps one saved speed estimate per AI type, in nodes per millisecond, and turns it into a node
 * budget for a given time. The first call to GetInstance loads the shared instance from a binary
 * file under the settings directory, or starts with an empty table if that load does not yield an
 * All. Update, Reduce and CalcNodesToCalculate each look up, or create on first use, the
 * Individual for the calculator's full type name. Serialize writes the whole table back to the
 * same path, which only GetInstance sets, so GetInstance must run first.
 */
using System;
using Belmebex.AI_lib;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using System.Collections;

namespace Belmebex.Client.BenchmarksAI
{
    //English: Has knowledge about all AIs, each AI setting.
    //Deutsch: Besitzt Wissen über alle AIs, jede einzelne Einstellung des AIs
    [Serializable()]
    class All
    {
        //Static Attributes
        private static All _singleInstance;

        //Static serial path
        private static string _serializePath;

        //Instance Attributes
        Hashtable _dataIndividuals;

        //Static Methods
        internal static All GetInstance()
        {
            if(_singleInstance == null)
            {
                _serializePath =
                    UtilConstants.Dir_MyDocuments_Belmebex_Absolute +
                    @"\" + UtilConstants.DirectorySettings +
                    @"\benchmarksaiall.bin";

                object objTmp = 
                    UtilFile.DeSerializeObject(_serializePath, true);

                // Any result that is not an All, null included, gives an empty table, so every AI
                // starts again from the Individual defaults.
                if(objTmp is All)
                {
                    _singleInstance = (All)objTmp;
                }
                else
                {
                    _singleInstance = new All();
                }
            }
            return _singleInstance;
        }

        //Constructor
        private All()
        {
            this._dataIndividuals = new Hashtable();
        }

        //Instance Methods
        private Individual GetIndividualBenchmark(BestMoveCalculatorBase bmcb)
        {
            // The key is the calculator's full type name, so all instances of one AI class share a
            // single benchmark.
            string keyAI = bmcb.GetType().FullName;

            // Adding on the first lookup means callers never get null back.
            if(!_dataIndividuals.ContainsKey(keyAI))
                _dataIndividuals.Add(keyAI, new Individual());
                
            return (Individual)_dataIndividuals[keyAI];
        }

        internal int CalcNodesToCalculate(
            BestMoveCalculatorBase bmcb,
            float milliSecAvailable)
        {
            Individual individual = GetIndividualBenchmark(bmcb);

            // Example: 2.5 nodes per ms with 400 ms available gives 1000 nodes; the cast drops any
            // fraction.
            return (int)(individual.NodesPerMilliSec * milliSecAvailable);
        }

        internal void Update(
            BestMoveCalculatorBase bmcb,
            int nodesCalc,
            float milliSecTakenForCalc)
        {
            Individual individual = GetIndividualBenchmark(bmcb);
            individual.Update(nodesCalc, milliSecTakenForCalc);

        }

        internal void Reduce(
            BestMoveCalculatorBase bmcb,
            float factorReduction)
        {
            Individual individual = GetIndividualBenchmark(bmcb);
            individual.Reduce(factorReduction);
        }
        
        internal void Serialize()
        {
            UtilFile.SerializeObject(this, _serializePath);
        }
    }
}

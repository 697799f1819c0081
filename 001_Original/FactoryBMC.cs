/*
 * Discovers move calculator types in DLLs in the AI folder, keeps one prototype instance per type
 * name, and turns personalities into configured calculators. GetInstance builds the single
 * instance on its first call, and that call runs the whole scan; later calls reuse it, so DLLs
 * added afterwards are not seen. The loaded calculators and their matching personality descriptors
 * are exposed as two pairs of parallel arrays, one pair for time-based and one for
 * evaluation-count-based. GetBestMoveCalculatorBase(PersonalityAI) creates a fresh instance with
 * the personality's budget and aggression, and falls back to default type names when the
 * personality's type is unknown.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;

using Belmebex.Game;
using Belmebex.GlobalUtil;

namespace Belmebex.AI_lib
{
    public class FactoryBMC
    {
        /// <summary>
        /// Fallback type names used when a personality names a type that was not loaded; these
        /// types must themselves be loaded from the AI folder, since their prototype's runtime type
        /// is what gets instantiated.
        /// </summary>
        private const string _bmc_MEB_Default = "Belmebex.AI_Opponents.Barbarian.BestMoveCalculatorMaxEvalBased";
        private const string _bmc_TB_Default = "Belmebex.AI_Opponents.Barbarian.BestMoveCalculatorTimeBased";

        /// <summary>
        /// Maps a type's full name to a prototype created with budget 0 and aggression 0; the
        /// prototype supplies the type, the description and the strength.
        /// </summary>
        private Hashtable _relTypeNameBMCB;

        /// <summary>
        /// Indexes match between _bmc_TB and _persAI_TB, and between _bmc_MEB and _persAI_MEB,
        /// because LoadBMCB fills each pair in the same loop step.
        /// </summary>
        BestMoveCalculatorTimeBased[] _bmc_TB;
        BestMoveCalculatorMaxEvalBased[] _bmc_MEB;

        PersonalityAITimeBased[] _persAI_TB;
        PersonalityAIMaxEvalBased[] _persAI_MEB;

        public BestMoveCalculatorTimeBased[] BMC_TB_Loaded { get { return _bmc_TB; } }
        public BestMoveCalculatorMaxEvalBased[] BMC_MEB_Loaded { get { return _bmc_MEB; } }

        public PersonalityAITimeBased[] PersAI_TB_Loaded { get { return _persAI_TB; } }
        public PersonalityAIMaxEvalBased[] PersAI_MEB_Loaded { get { return _persAI_MEB; } }

        private FactoryBMC() {
            LoadBMCB();
        }

        private static FactoryBMC _singleInstance;
        public static FactoryBMC GetInstance() {
            if (_singleInstance == null) {
                _singleInstance = new FactoryBMC();
            }
            return _singleInstance;
        }

        private void LoadBMCB() {
            _relTypeNameBMCB = new Hashtable();

            string aiFolder = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, UtilConstants.DirectoryAI);
            if (!Directory.Exists(aiFolder)) {
                UtilDirectory.CreateDirectory(aiFolder);
            }
            String[] files = Directory.GetFiles(aiFolder);
            foreach (String file in files)
                LoadBMCB(file);

            // The first pass counts each kind so the arrays can be sized exactly: two time-based
            // types and one evaluation-based type give arrays of length 2 and 1. Registered types
            // that derive from neither kind are left out of both.
            int cpt_TB = 0;
            int cpt_MEB = 0;

            foreach (BestMoveCalculatorBase bmcb in _relTypeNameBMCB.Values) {
                if (bmcb is BestMoveCalculatorTimeBased) {
                    cpt_TB++;
                }
                else if (bmcb is BestMoveCalculatorMaxEvalBased) {
                    cpt_MEB++;
                }
            }
            _bmc_TB = new BestMoveCalculatorTimeBased[cpt_TB];
            _bmc_MEB = new BestMoveCalculatorMaxEvalBased[cpt_MEB];

            _persAI_TB = new PersonalityAITimeBased[cpt_TB];
            _persAI_MEB = new PersonalityAIMaxEvalBased[cpt_MEB];

            int cpt1 = 0;
            int cpt2 = 0;
            // The second pass enumerates the same unchanged table, so it visits values in the same
            // order as the counting pass and the counters end at the array lengths.
            foreach (BestMoveCalculatorBase bmcb in _relTypeNameBMCB.Values) {
                if (bmcb is BestMoveCalculatorTimeBased) {
                    _bmc_TB[cpt1] =  (BestMoveCalculatorTimeBased)bmcb;
                    _persAI_TB[cpt1] = (PersonalityAITimeBased)GetPersonalityAI(bmcb);
                    cpt1++;
                }
                else if (bmcb is BestMoveCalculatorMaxEvalBased) {
                    _bmc_MEB[cpt2] = (BestMoveCalculatorMaxEvalBased)bmcb;
                    _persAI_MEB[cpt2] = (PersonalityAIMaxEvalBased)GetPersonalityAI(bmcb);
                    cpt2++;
                }
            }
        }
        private void LoadBMCB(String file) {
            // Only files whose name ends in dll, in any letter case, are loaded; other files are
            // ignored.
            if (file.ToLower().EndsWith("dll")) {
                Assembly assembly = Assembly.LoadFile(file);
                BestMoveCalculatorBase bmcb;

                foreach (Type type in assembly.GetExportedTypes()) {
                    // When two DLLs export the same full name, the type registered first is kept.
                    // Abstract types and types without a constructor taking two ints fail in
                    // CreateInstance and are skipped by the empty catch.
                    if (type.IsSubclassOf(typeof(BestMoveCalculatorBase)) && !_relTypeNameBMCB.ContainsKey(type.FullName)) {
                        try {
                            bmcb = (BestMoveCalculatorBase)Activator.CreateInstance(type, new object[] { 0, 0 });
                            _relTypeNameBMCB.Add(type.FullName, bmcb);
                        }
                        catch {
                        }
                    }
                }
            }
        }


        public PersonalityAI GetPersonalityAI(BestMoveCalculatorBase bmcb) {
            String typeName = bmcb.GetType().FullName;
            return GetPersonalityAI(typeName);
        }
        /// <summary>
        /// Builds a new descriptor from the registered prototype's description and strength.
        /// Returns null for an unknown name or for a type that is neither time-based nor
        /// evaluation-based.
        /// </summary>
        public PersonalityAI GetPersonalityAI(String typeNameBMC) {
            if (_relTypeNameBMCB.ContainsKey(typeNameBMC)) {
                BestMoveCalculatorBase currBMC = (BestMoveCalculatorBase)_relTypeNameBMCB[typeNameBMC];

                if (currBMC is BestMoveCalculatorTimeBased) {
                    return new PersonalityAITimeBased(typeNameBMC, currBMC.Description, currBMC.AlgorithmStrength);
                }
                else if (currBMC is BestMoveCalculatorMaxEvalBased) {
                    return new PersonalityAIMaxEvalBased(typeNameBMC, currBMC.Description, currBMC.AlgorithmStrength);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the prototype stored in the table rather than a new instance, or null if the
        /// name is unknown.
        /// </summary>
        public BestMoveCalculatorBase GetBestMoveCalculatorBase(String typeNameBMC) {
            if (_relTypeNameBMCB.ContainsKey(typeNameBMC)) {
                return (BestMoveCalculatorBase)_relTypeNameBMCB[typeNameBMC];
            }
            return null;
        }

        public BestMoveCalculatorBase GetBestMoveCalculatorBase(PersonalityAI persAI) {
            BestMoveCalculatorBase bMoveCalc = null;

            // The known type is looked up only for its runtime type; a new instance is then
            // created with the personality's budget and aggression, so callers get a configured
            // calculator rather than the prototype.
            if (_relTypeNameBMCB.ContainsKey(persAI.TypeNameBMC)) {
                bMoveCalc = GetBestMoveCalculatorBase(persAI.TypeNameBMC);

                if (persAI is PersonalityAITimeBased) {
                    bMoveCalc = (BestMoveCalculatorBase)Activator.CreateInstance(bMoveCalc.GetType(),
                      new object[] { ((PersonalityAITimeBased)persAI).MilliSecondsPerMove, persAI.AgressionLevel });
                }
                else if (persAI is PersonalityAIMaxEvalBased) {
                    bMoveCalc = (BestMoveCalculatorBase)Activator.CreateInstance(bMoveCalc.GetType(),
                      new object[] { ((PersonalityAIMaxEvalBased)persAI).MovesEvaluatedPerMove, persAI.AgressionLevel });
                }
            }
            else if (persAI is PersonalityAITimeBased) {
                bMoveCalc = GetBestMoveCalculatorBase(_bmc_TB_Default);
                bMoveCalc = (BestMoveCalculatorBase)Activator.CreateInstance(bMoveCalc.GetType(),
                  new object[] { ((PersonalityAITimeBased)persAI).MilliSecondsPerMove, persAI.AgressionLevel });
            }
            else if (persAI is PersonalityAIMaxEvalBased) {
                bMoveCalc = GetBestMoveCalculatorBase(_bmc_MEB_Default);
                bMoveCalc = (BestMoveCalculatorBase)Activator.CreateInstance(bMoveCalc.GetType(),
                  new object[] { ((PersonalityAIMaxEvalBased)persAI).MovesEvaluatedPerMove, persAI.AgressionLevel });
            }

            return bMoveCalc;
        }
    }
}

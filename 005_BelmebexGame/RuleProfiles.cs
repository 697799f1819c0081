/*
 * Holds every rule profile by name in one shared instance, created on the first GetInstance call.
 * The constructor adds three built-in profiles marked not editable (default, dynamic and
 * traditionalrisk), then loads saved profiles from the ruleprofiles folder under the settings
 * directory, where a file replaces a profile with the same name. Serialize makes that folder match
 * the table: it deletes files whose names are not keys, then writes each editable profile as its
 * name plus ".crp".
 */
using System.Collections;

using Belmebex.GlobalUtil;
using Belmebex.Resources;

namespace Belmebex.Game
{
    public class RuleProfiles
    {
        private static RuleProfiles _instance;

        private Hashtable _profiles;
        //
        private RuleProfiles()
        {
            _profiles = new Hashtable();
            //
            RuleProfile defaultProfile = new RuleProfile(RuleProfile.DefaultName);
            defaultProfile.Editable = false;
            _profiles.Add(RuleProfile.DefaultName, defaultProfile);
            //
            RuleProfile dynamicProfile = new RuleProfile("dynamic");
            dynamicProfile.Editable = false;
            dynamicProfile.CardsMax = 6;
            dynamicProfile.CardsMaxPerTurn = 2;
            _profiles.Add(dynamicProfile.Name, dynamicProfile);
            //
            RuleProfile traditionalRiskProfile = new RuleProfile("traditionalrisk");
            traditionalRiskProfile.Editable = false;
            // Set through the property, so the allowed list drops every collection that does not
            // add armies and the calculator is rebuilt.
            traditionalRiskProfile.AllowedResourceTypes = ResourceType.ArmiesToAdd;
            traditionalRiskProfile.ReinforceTerritoriesPerArmy = 3;
            traditionalRiskProfile.RoadPercArmiesLeftEmphasis = 0.0f;
            _profiles.Add(traditionalRiskProfile.Name, traditionalRiskProfile);
            //
            LoadRulesProfiles();
        }

        public Hashtable Profiles
        {
            get { return _profiles; }
        }

        public static RuleProfiles GetInstance()
        {
            if (_instance == null)
            {
                _instance = new RuleProfiles();
            }//!=null

            return _instance;
        }

        private void LoadRulesProfiles()
        {
            string dirRulesProfiles = System.IO.Path.Combine(UtilConstants.Dir_MyDocuments_Belmebex_Absolute, UtilConstants.DirectorySettings, "ruleprofiles");
            if (!System.IO.Directory.Exists(dirRulesProfiles))
            {
                UtilDirectory.CreateDirectory(dirRulesProfiles);
            }
            string[] filenames = System.IO.Directory.GetFiles(dirRulesProfiles);
            foreach (string filename in filenames)
            {
                string rpName = System.IO.Path.GetFileNameWithoutExtension(filename);
                // Files named like the default profile are skipped, so the built-in default cannot
                // be replaced from disk. Other built-ins can; for example, a saved dynamic file
                // replaces the dynamic profile.
                if (rpName != RuleProfile.DefaultName)
                {
                    object o = UtilFile.DeSerializeObject(filename, true);
                    // Files that do not deserialize to a RuleProfile are ignored.
                    if (o is RuleProfile)
                    {
                        RuleProfile rp = (RuleProfile)o;
                        // The key is the file name without extension, not the Name stored inside
                        // the profile.
                        if (_profiles.ContainsKey(rpName))
                            _profiles[rpName] = rp;
                        else
                            _profiles.Add(rpName, rp);
                    }
                }
            }//foreach(string filename in filenames)
        }

        public void Serialize()
        {
            #region directory aanmaken
            string dirRulesProfiles = System.IO.Path.Combine(UtilConstants.Dir_MyDocuments_Belmebex_Absolute, UtilConstants.DirectorySettings, "ruleprofiles");
            if (!System.IO.Directory.Exists(dirRulesProfiles))
            {
                UtilDirectory.CreateDirectory(dirRulesProfiles);
            }
            #endregion directory aanmaken
            #region verwijderde ruleProfiles ook als bestand verwijderen
            string[] filenames = System.IO.Directory.GetFiles(dirRulesProfiles);
            foreach (string filename in filenames)
            {
                string rpName = System.IO.Path.GetFileNameWithoutExtension(filename);
                // Removing a profile from Profiles and then calling Serialize deletes its file.
                if (!_profiles.ContainsKey(rpName))
                    System.IO.File.Delete(filename);
            }
            #endregion
            #region serialize (alle) bestanden
            //and write them again, unless built in
            foreach (RuleProfile rp in _profiles.Values)
            {
                // Built-in profiles are never written, so only editable profiles get a file.
                if (rp.Editable)
                {
                    UtilFile.SerializeObject(rp, System.IO.Path.Combine(dirRulesProfiles, rp.Name + ".crp"));
                }
            }
            #endregion
        }
    }
}

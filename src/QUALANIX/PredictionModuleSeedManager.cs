/*
 * Writes two seed values into the XML files of four module folders under a work folder built from
 * the install directory. UpdateAllSeeds runs the same per-module step for each module name in a
 * fixed order. Each step ensures a working subfolder exists, lists the module folder's XML files,
 * and rewrites two seed elements in each file through PredictionXmlFileHander.
 */
using System;
using System.IO;

namespace QUALANIX
{
    class PredictionModuleSeedManager
    {

        string _raFolder = String.Empty;

        public PredictionModuleSeedManager(string installDir)
        {
            // This is plain string concatenation, so RA_WORKFOLDER_PATH must supply any separator
            // between installDir and the module name.
            _raFolder = installDir + global.RA_WORKFOLDER_PATH;
        }

        public void UpdateAllSeeds(uint seed1, uint seed2)
        {
            SetSeedsByModule("IQI",seed1, seed2);
            SetSeedsByModule("PSI", seed1, seed2);
            SetSeedsByModule("NDI", seed1, seed2);
            SetSeedsByModule("NQI", seed1, seed2);
        }

        private void SetSeedsByModule(string moduleName, uint seed1, uint seed2)
        {
            // The trailing backslash lets RA_WORKSUBFOLDER_NAME be appended directly.
            string parentFolder = _raFolder + moduleName + "\\";
            string folder = parentFolder + global.RA_WORKSUBFOLDER_NAME;

            FileInfo[] arrFiles = null;
            DirectoryInfo dtInfo = null;
            DirectoryInfo dt = null;

            string firstSeed = seed1.ToString();
            string secondSeed = seed2.ToString(); 

            string nextSeedXpath = "Mcmc/Seed/Seed/Element";

            try
            {
                dt = new DirectoryInfo(folder);
                if (!dt.Exists)
                {
                    dt.Create();
                }
            }
            catch (Exception e)
            {
                throw (new Exception("Error creating Working Folder in PredictionModuleSeedManager.SetSeedsByModule()" + e.Message));
            }

            try
            {
                dtInfo = new DirectoryInfo(parentFolder);
                // Only the top level of the module folder is searched, not the subfolder created
                // above.
                arrFiles = dtInfo.GetFiles("*.xml");
            }
            catch (Exception e)
            {
                throw (new Exception("Error getting Xml file Working Folder information in PredictionModuleSeedManager.SetSeedsByModule()" + e.Message));
            }


            // An exception on one file stops the loop, and files already saved keep their new
            // seeds.
            foreach (FileInfo file in arrFiles)
           {
               try
               {
                   PredictionXmlFileHander fh = new PredictionXmlFileHander(file.FullName);
                   // Indexes 1 and 2 of the vector receive seed1 and seed2 as decimal text, so
                   // seed1 = 42 is written as "42".
                   fh.SetNodeInnerXmlAtVectorIndex(nextSeedXpath, 1, firstSeed);
                   fh.SetNodeInnerXmlAtVectorIndex(nextSeedXpath, 2, secondSeed);
                   fh.SaveDoc();
               }
               catch(Exception e)
               {
                   throw (new Exception("Error processing: " + file.FullName + " in PredictionModuleSeedManager.SetSeedsByModule()", e));
               }
           }
        }
    }
}

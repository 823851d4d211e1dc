/*
 * Points each module's prediction XML definition files at the actual install location, once per
 * install. The constructor decrypts a flag file name and builds the work folder from the install
 * directory. Unless CheckDirectoryReset finds the flag already set, it runs SetLocalXmlDefFiles
 * for four modules and then writes the flag. Any failure is rethrown with the folder or file in
 * its message, and because the flag is written last, an interrupted run is retried on the next
 * start.
 */
using System;
using System.IO;
using QUALANIX;
using CPHRE;
using CPHRE.RijndaelEncryption;

namespace RARates
{
    class SetRiskAdjWorkFolder
    {
        /// <summary>
        /// Prefix that shipped XML paths contain; only values containing it are rewritten.
        /// </summary>
        string _raDefaultFolder = "C:\\AHRQQI";    // as installed from zip file
        string _raFolder = string.Empty;

        public SetRiskAdjWorkFolder(string installDir)
        {
            StreamWriter sw = null;
            string RA_FLAG_INIT_FILE = string.Empty;
            // Note - not the standard RA's init file

            RijndaelEncryptionClass rjdEncryp = new RijndaelEncryptionClass();
            RA_FLAG_INIT_FILE = rjdEncryp.DecryptASCIIString(global.RAFLL).ToString();

            // Paths below are built by plain concatenation, so this value must end with a
            // backslash for module names and the flag file name to form valid paths.
            _raFolder = installDir + QUALANIX.global.RA_WORKFOLDER_PATH;   

            // quick check for the flag to say this has been completed for this install previously
            if (!CheckDirectoryReset(RA_FLAG_INIT_FILE))
            {
                SetLocalXmlDefFiles("IQI", _raFolder);
                SetLocalXmlDefFiles("PSI", _raFolder);
                SetLocalXmlDefFiles("PDI", _raFolder);
                SetLocalXmlDefFiles("NQI", _raFolder);

                // flag this is done now.
                try
                {
                    // Reached only after all four modules succeed; this StreamWriter constructor
                    // overwrites any earlier flag file.
                    sw = new StreamWriter(_raFolder + RA_FLAG_INIT_FILE);
                    sw.WriteLine("RADirectoriesSet=true");
                }
                catch (Exception ex)
                {
                    throw new Exception("Error in SetRiskAdjWorkFolder.SetRiskAdjWorkFolder() " +
                        " with raFolder = " + this._raFolder + "; " + ex.Message);
                }
                finally
                {
                    if (sw != null)
                        sw.Close();
                }
            }
        }

        /// <summary>
        /// For one module, makes sure the working subfolder exists, then loads every .xml file in
        /// the module folder, rewrites three path values and saves each file. Example with module
        /// IQI: an input path "C:\AHRQQI\IQI\data.txt" becomes newWorkDir + "\data.txt".
        /// </summary>
        private void SetLocalXmlDefFiles(string moduleName, string raFolder)
        {
            // global setting of variables
            string inDir = raFolder + moduleName + "\\";   //c:\AHRQQI\IQI\
            string newWorkDir = inDir + QUALANIX.global.RA_WORKSUBFOLDER_NAME;  //c:\AHRQQI\IQI\Working
            FileInfo[] fInfoXml = null;
            DirectoryInfo di = null, diWork = null;

            string oldStr = string.Empty, newStr = string.Empty;
            string oldFullPath = _raDefaultFolder + "\\" + moduleName;

            // create workign folder if not there
            try
            {
                diWork = new DirectoryInfo(newWorkDir);
                if (!diWork.Exists)
                    diWork.Create();
            }
            catch (Exception ex1)
            {
                throw new Exception("Error creating Working Folder in SetRiskAdjWorkFolder.SetLocalXmlDefFiles()" + ex1.Message);
            }

            // get Xml file information - from original files
            try
            {
                di = new DirectoryInfo(inDir);
                // Only the top folder is searched, so XML files inside the working subfolder are
                // not touched.
                fInfoXml = di.GetFiles("*.xml");
            }
            catch (Exception ex2)
            {
                throw new Exception("Error getting Xml file Working Folder information " +
                                    "in SetRiskAdjWorkFolder.SetLocalXmlDefFiles()" + ex2.Message);
            }

            // load each file in turn and update for input data and regession cooeficient nodes.
            foreach (FileInfo fi in fInfoXml)
            {
                try
                {
                    PredictionXmlFileHander xmlFh = new PredictionXmlFileHander(fi.FullName);

                    // InputData
                    oldStr = xmlFh.GetInputDataNodeValue();
                    if (oldStr.Contains(_raDefaultFolder))
                    {
                        newStr = oldStr.Replace(oldFullPath, newWorkDir);
                        xmlFh.SetInputDataNodeValue(newStr);
                    }

                    // regression coefcients
                    oldStr = xmlFh.GetInputRegressionCoefficientsValue();
                    if (oldStr.Contains(_raDefaultFolder))
                    {
                        // Unlike input and output, coefficient paths go to the module folder
                        // itself, not the working subfolder; the trailing backslash is matched so
                        // "C:\AHRQQI\IQI\coef.csv" becomes inDir + "coef.csv" without a doubled
                        // separator.
                        newStr = oldStr.Replace(oldFullPath + "\\", inDir);
                        xmlFh.SetInputRegressionCoefficientsValue(newStr);
                    }

                    // output folder
                    oldStr = xmlFh.GetOutputFolderNodeValue();
                    if (oldStr.Contains(_raDefaultFolder))
                    {
                        newStr = oldStr.Replace(oldFullPath, newWorkDir);
                        xmlFh.SetOutputFolderNodeValue(newStr);
                    }

                    xmlFh.SaveDoc();
                }
                catch (Exception ex)
                {
                    // The first failing file stops this module and, through the constructor, the
                    // flag write.
                    throw new Exception("Error processing: " + fi.FullName +
                        " in SetRiskAdjWorkFolder.SetLocalXmlDefFiles()", ex);
                }
            }
        }

        /// <summary>
        /// Returns true only when the flag file's first line splits on '=' into "RADirectoriesSet"
        /// and "true"; a missing or empty file counts as not done yet. Read errors propagate to the
        /// constructor, as there is no catch.
        /// </summary>
        private bool CheckDirectoryReset(string ctlFilename)
        {
            StreamReader sr = null;
            string lineStr = string.Empty;

            bool directoriesAlreadySet = false;

            FileInfo fInfo = null;

            try
            {
                fInfo = new FileInfo(_raFolder + ctlFilename);

                // if this is the initial install, the file won't exist, so create a line
                // with "RADirectoriesSet=false"
                if (!fInfo.Exists)
                {
                    lineStr = "RADirectoriesSet=false";
                }
                else
                {
                    sr = new StreamReader(_raFolder + ctlFilename);
                    if ((lineStr = sr.ReadLine()) == null)
                    {
                        lineStr = "RADirectoriesSet=false";
                    }
                }

                // tokenize the line - the "=" sign
                string[] sParser = null;

                sParser = lineStr.Split('=');

                if (sParser[0] == "RADirectoriesSet" && sParser[1] == "true")
                {
                    directoriesAlreadySet = true;
                }
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }

            return directoriesAlreadySet;
        }
    }
}

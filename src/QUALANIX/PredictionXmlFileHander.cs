/*
 * Loads one XML settings document from a path into memory at construction. Getter and setter pairs
 * address fixed elements under the root's Input and Output children, and generic methods look up
 * nodes by any XPath. All reads and writes act on the single shared XmlDocument; nothing reaches
 * disk until SaveDoc writes it back to the loaded path or to another file. Values travel as
 * InnerXml, so markup in a value is parsed into child nodes on set and returned as markup on get.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace QUALANIX
{
    class PredictionXmlFileHander
    {
        /// <summary>
        /// Loaded once in the constructor and shared by every accessor; edits accumulate here
        /// between saves.
        /// </summary>
        private System.Xml.XmlDocument _xmlDoc;
        private string _xmlFile = String.Empty;

        public PredictionXmlFileHander(string xmlFile)
        {
            _xmlFile = xmlFile;
            _xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            _xmlDoc.XmlResolver = null;
            // Load throws on a missing file or malformed XML, so a failed construction never
            // yields a half-initialised handler.
            _xmlDoc.Load(this._xmlFile);
        }

        public string GetInputDataNodeValue()
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            // The path is relative to the root element, so it matches an Input element directly
            // under the root with a Data child. The fixed accessors require that element to exist,
            // because the node is used without a null check.
            XmlNode myNode = myRoot.SelectSingleNode("Input/Data");
            return myNode.InnerXml;
        }

        public void SetInputDataNodeValue(string newValue)
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Input/Data");
            // Setting InnerXml parses newValue as an XML fragment. A bare < or & in the value
            // makes it throw XmlException, while a value such as <a/> becomes a child element.
            myNode.InnerXml = newValue;
        }


        public string GetInputNumberOfPoaIndicatorsValue()
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Input/NumberOfPoaIndicators");
            return myNode.InnerXml;
        }

        public void SetInputNumberOfPoaIndicatorsValue(string newValue)
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Input/NumberOfPoaIndicators");
            myNode.InnerXml = newValue;
        }

        public string GetInputRegressionCoefficientsValue()
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Input/RegressionCoefficients");
            return myNode.InnerXml;
        }
        public void SetInputRegressionCoefficientsValue(string newValue)
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Input/RegressionCoefficients");
            myNode.InnerXml = newValue;
        }

        public string GetOutputFolderNodeValue()
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Output/Folder");
            return myNode.InnerXml;
        }

        public void SetOutputFolderNodeValue(string newValue)
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Output/Folder");
            myNode.InnerXml = newValue;
        }

        public string GetOutputIndividualPredictionsNodeValue()
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Output/IndividualPredictions");
            return myNode.InnerXml;
        }

        public void SetOutputIndividualPredictionsNodeValue(string newValue)
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Output/IndividualPredictions");
            myNode.InnerXml = newValue;
        }

        public string GetOutputHospitalPredictionsNodeValue()
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Output/HospitalPredictions");
            return myNode.InnerXml;
        }

        public void SetOutputHospitalPredictionsNodeValue(string newValue)
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Output/HospitalPredictions");
            myNode.InnerXml = newValue;
        }

        public string GetOutputLogFileNodeValue()
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Output/LogFile");
            return myNode.InnerXml;
        }

        public void SetOutputLogFileNodeValue(string newValue)
        {
            XmlElement myRoot = _xmlDoc.DocumentElement;
            XmlNode myNode = myRoot.SelectSingleNode("Output/LogFile");
            myNode.InnerXml = newValue;
        }

        /// <summary>
        /// The index is 1-based: nodeCount starts at 1 and is compared before incrementing. With
        /// three matches, vectorIndex 2 returns the second node; 0 or 4 finds nothing and returns
        /// false.
        /// </summary>
        public bool GetNodeInnerXmlFromVectorIndex(string xPath, int vectorIndex, ref string innerXml)
        {
            bool foundNode = false;
            XmlNodeList nodeList = null;
            // Cleared before the search so a caller that ignores the return value still sees an
            // empty string on a miss, not a stale value.
            innerXml = String.Empty;

            int nodeCount = 1;
            XmlElement myRoot = _xmlDoc.DocumentElement;
            nodeList = myRoot.SelectNodes(xPath);
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlNode anode in nodeList)
                {
                    if (nodeCount++ == vectorIndex)
                    {
                        innerXml = anode.InnerXml;
                        foundNode = true;
                        break;
                    }

                }
            }

            return foundNode;
        }

        /// <summary>
        /// Uses the same 1-based matching as the getter above. On a miss it returns false and
        /// leaves the document unchanged.
        /// </summary>
        public bool SetNodeInnerXmlAtVectorIndex(string xPath, int vectorIndex, string innerXml)
        {
            bool foundNode = false;
            XmlNodeList nodeList = null;
            int nodeCount = 1;
            XmlElement myRoot = _xmlDoc.DocumentElement;
            nodeList = myRoot.SelectNodes(xPath);
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlNode anode in nodeList)
                {
                    if (nodeCount++ == vectorIndex)
                    {
                        anode.InnerXml = innerXml;
                        foundNode = true;
                        break;
                    }

                }
            }

            return foundNode;


        }

        /// <summary>
        /// Unlike the fixed getters, a missing node returns false with an empty string instead of
        /// failing.
        /// </summary>
        public bool GetSingleNodeInnerXml(string xPath, ref string innerXml)
        {
            bool foundNode = false;
            XmlNode node = null;
            innerXml = String.Empty;
            XmlElement myRoot = _xmlDoc.DocumentElement;
            node = myRoot.SelectSingleNode(xPath);
            if (node != null)
            {
                innerXml = node.InnerXml;
                foundNode = true;
            }

            return foundNode;
        }

        /// <summary>
        /// Overwrites the file the document was loaded from.
        /// </summary>
        public void SaveDoc()
        {
            SaveXmlDocument(_xmlFile);

        }

        public void SaveDoc(string saveFile)
        {
            SaveXmlDocument(saveFile);
        }

        private void SaveXmlDocument(string saveFile)
        {
            XmlWriter writer = null;
            XmlWriterSettings xws = new XmlWriterSettings();
            // UTF8Encoding(false) writes UTF-8 without a byte order mark at the start of the file.
            Encoding noBom = new UTF8Encoding(false);
            xws.Indent = true;
            xws.Encoding = noBom;
            writer = XmlWriter.Create(saveFile, xws);
            // Saving through the writer, rather than to the path, applies the indentation and
            // encoding settings above.
            _xmlDoc.Save(writer);
            if (writer != null)
            {
                // Closing flushes the writer and releases the file handle, so the file is complete
                // on disk only after this call.
                writer.Close();
            }
        }
		
    }
}

/*
 * Reads the current state of an XML target file for the executor, loading the file fresh on each
 * call and evaluating XPath built by XmlHelper. It returns the value an action would replace, the
 * first node an XPath matches, or the position of a node to remove.
 */
using System;
using System.Xml;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml
{
    public class XmlFileValueReader : IXmlFileValueReader
    {
        public string GetValueToManipulateFromFile(XchgXmlInputAction action, string targetFile)
        {
            var xpath = XmlHelper.GetXPathToValue(action, true);

            var node = GetNodeFromFile(targetFile, xpath);

            if (node == null)
                return null;

            switch (node.NodeType)
            {
                case XmlNodeType.Element:
                    // Elements give inner text for changes, outer XML for removals and an empty
                    // string for other kinds; attributes give their value.
                    if (action is XchgXmlChangeValueInputAction)
                        return node.InnerText;
                    if (action is XchgXmlRemoveNodeInputAction)
                        return node.OuterXml;
                    return string.Empty;
                case XmlNodeType.Attribute:
                    return node.Value;
                default:
                    return null;
            }
        }

        public XmlNode GetNodeFromFile(string targetFile, string xpath)
        {
            var doc = new XmlDocument();
            doc.Load(targetFile);

            // SelectNodes gives an empty list when nothing matches, and the indexer below then
            // returns null.
            var node = doc.SelectNodes(xpath);

            if (node == null)
                return null;

            return node[0];
        }

        public int GetPositionOfNodeToRemoveFromFile(XchgXmlRemoveNodeInputAction action, string targetFile)
        {
            var xpathToNodeToRemove = XmlHelper.GetXPathToValue(action, true);

            // E.g. a node with two preceding element siblings gives 3.
            var xpathToEval = $"count({xpathToNodeToRemove}/preceding-sibling::*)+1";

            var doc = new XmlDocument();

            doc.Load(targetFile);

            return Convert.ToInt32(doc.CreateNavigator().Evaluate(xpathToEval));
        }
    }
}

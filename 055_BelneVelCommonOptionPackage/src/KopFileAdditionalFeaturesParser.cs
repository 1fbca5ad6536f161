using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Contracts.AdditionalFeatures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    /// Parses additional features of a given kop file into a file entry.
    /// </summary>
    public class KopFileAdditionalFeaturesParser : IKopFileAdditionalFeaturesParser
    {
        private const string ConditionsXmlNodeName = "Conditions";
        private const string WhereXmlNodeName = "Where";
        private const string XmlAttOperator = "Operator";
        private const string XmlAttWhat = "What";
        private const string XmlAttValue = "Value";

        /// <summary>
        /// Gets files specified in the XML element for additional features.
        /// </summary>
        /// <param name="additionalFeaturesXml">XmlElement containing additional features.</param>
        public ICollection<File> GetFilesFromXml(XmlElement additionalFeaturesXml)
        {
            List<File> filesList = new List<File>();
            if (additionalFeaturesXml == null)
            {
                return filesList;
            }

            // Each child element describes one file, and its element name must be a FileTypes
            // member name.
            foreach (var fileXmlNode in additionalFeaturesXml.ChildNodes.OfType<XmlElement>())
            {
                File fileEntry = GetFileEntryFromXmlNode(fileXmlNode);
                var sectionXmlNodes = fileXmlNode.ChildNodes.OfType<XmlElement>().ToList();
                ParseSectionsIntoFileEntry(sectionXmlNodes, fileEntry);
                filesList.Add(fileEntry);
            }

            return filesList;
        }

        /// <summary>
        /// Gets a file entry from a given XML <paramref name="fileNode"/>.
        /// </summary>
        /// <param name="fileNode">Node from which the File instance is read.</param>
        /// <returns>Returns an instance of <see cref="File"/> for given XmlNode.</returns>
        private static File GetFileEntryFromXmlNode(XmlElement fileNode)
        {
            var fileEntry = new File
            {
                FileType = (FileTypes)Enum.Parse(typeof(FileTypes), fileNode.Name)
            };
            return fileEntry;
        }

        /// <summary>
        /// Parses sections from an XML node into a given file.
        /// </summary>
        /// <param name="sectionNodes">Node from which the File's sections are read.</param>
        /// <param name="file">The file into which the parsed values are written.</param>
        private static void ParseSectionsIntoFileEntry(IEnumerable<XmlElement> sectionNodes, File file)
        {
            // Sections are keyed by element name, so repeated elements with one name merge into
            // one section, and each element adds one line to it.
            var sectionDictionary = new Dictionary<string, Section>();
            foreach (var sectionNode in sectionNodes)
            {
                if (!sectionDictionary.ContainsKey(sectionNode.Name))
                {
                    var section = new Section { Name = sectionNode.Name };
                    sectionDictionary.Add(sectionNode.Name, section);
                    // Sections are added to the file in the order their names first appear.
                    file.Sections.Add(section);
                }
                var currentSection = sectionDictionary[sectionNode.Name];

                var lineXmlNodes = sectionNode.ChildNodes.OfType<XmlElement>().ToList();
                var currentLine = GetLineEntryFromXmlNode(lineXmlNodes);
                currentSection.Lines.Add(currentLine);
            }
        }
        /// <summary>
        /// Gets a line entry from a given XML <paramref name="lineNodes"/>.
        /// </summary>
        /// <param name="lineNodes">Node from which the Line instance is read.</param>
        /// <returns>Returns an instance of <see cref="Line"/> for given XmlNode.</returns>
        private static Line GetLineEntryFromXmlNode(List<XmlElement> lineNodes)
        {
            Line line = new Line();
            // Key, value and parameters are taken by position from the first three child elements
            // whatever their names; fewer than three children throws.
            var keyNode = lineNodes.ElementAt(0);
            var valueNode = lineNodes.ElementAt(1);
            var parametersNode = lineNodes.ElementAt(2);

            line.Key = keyNode.InnerText.Trim();
            line.Value = valueNode.InnerText.Trim();
            line.Parameters = parametersNode.InnerText.Trim();

            // SingleOrDefault throws when a line holds more than one Conditions or Where element.
            var conditionNode = lineNodes.SingleOrDefault(x => x.Name.Equals(ConditionsXmlNodeName));
            if (conditionNode != null)
            {
                line.Conditions = GetConditionsStringFromXmlNode(conditionNode);
            }

            var whereNode = lineNodes.SingleOrDefault(x => x.Name.Equals(WhereXmlNodeName));
            if (whereNode != null)
            {
                // Parsed ignoring case, unlike the file types and operators, so "before" and
                // "Before" both match.
                line.Where = (WhereType)Enum.Parse(typeof(WhereType), whereNode.InnerText, true);
            }

            return line;
        }

        /// <summary>
        /// Gets a string containing all <paramref name="conditionsNode"/> from the XML Node <paramref name="conditionsNode"/>.
        /// All conditions are separated by their respective logical operator.
        /// </summary>
        /// <param name="conditionsNode">The XML node containing all conditions.</param>
        /// <returns>The string containing all conditions from the given Xml node.</returns>
        private static string GetConditionsStringFromXmlNode(XmlElement conditionsNode)
        {
            var conditionList = new List<string>();
            var conditionNodes = conditionsNode.ChildNodes.OfType<XmlElement>();
            // The group's Operator attribute joins the single conditions, so the operators And and
            // Or give "a=1 && b>2" or "a=1 || b>2".
            var operatorString = GetOperatorString((ConditionOperators)Enum.Parse(typeof(ConditionOperators), conditionsNode.GetAttribute(XmlAttOperator)));
            foreach (var conditionNode in conditionNodes)
            {
                conditionList.Add(GetConditionString(conditionNode));
            }
            // An empty Conditions element yields an empty string, and a single condition yields
            // that condition without any operator.
            return string.Join(string.Format(" {0} ", operatorString), conditionList.ToArray());
        }

        /// <summary>
        /// Gets a string containing the condition expressed in the XML Node <paramref name="conditionNode"/>.
        /// </summary>
        /// <param name="conditionNode">The XML node containing the condition.</param>
        /// <returns>The condition string.</returns>
        private static string GetConditionString(XmlElement conditionNode)
        {
            var what = conditionNode.GetAttribute(XmlAttWhat);
            var val = conditionNode.GetAttribute(XmlAttValue);
            // Each condition is written with no spaces around its operator, so What "Axis",
            // Operator GreaterOrEqualThan and Value "3" give "Axis>=3".
            var operatorString = GetOperatorString((ConditionOperators)Enum.Parse(typeof(ConditionOperators), conditionNode.GetAttribute(XmlAttOperator)));
            return string.Format("{0}{1}{2}", what, operatorString, val);
        }

        /// <summary>
        /// Gets the corresponding Sting representing the given Operator
        /// </summary>
        /// <param name="operatorEnum">The enum containing the operator.</param>
        /// <returns>The corresponding string</returns>
        private static string GetOperatorString(ConditionOperators operatorEnum)
        {
            // Comparison and logical operators share one enum; a value without a case here yields
            // an empty string.
            switch (operatorEnum)
            {
                case ConditionOperators.LessThan:
                    return "<";
                case ConditionOperators.LessOrEqualThan:
                    return "<=";
                case ConditionOperators.Equal:
                    return "=";
                case ConditionOperators.NotEqual:
                    return "<>";
                case ConditionOperators.GreaterThan:
                    return ">";
                case ConditionOperators.GreaterOrEqualThan:
                    return ">=";
                case ConditionOperators.And:
                    return "&&";
                case ConditionOperators.Or:
                    return "||";
                default:
                    return string.Empty;
            }
        }
    }
}

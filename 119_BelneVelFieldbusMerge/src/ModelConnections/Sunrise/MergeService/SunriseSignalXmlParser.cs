/*
 * Reads and edits Sunrise IO configuration XML that is held as a string. Groups are IOGroup
 * elements inside an IOGroup container under SunriseIOGroupDescription, and each is identified by
 * its DisplayName attribute. Signals are DigitalIOItem elements under a group's IOs element,
 * identified by their Name attribute. Paths are built with XmlPath and evaluated as XPath. Each
 * string overload parses the text again, and AddGroup returns the edited document serialized back
 * to a string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using BelneVel.FieldbusMerge.Utils.XMLMerger;

namespace BelneVel.FieldbusMerge.ModelConnections.Sunrise.MergeService
{
    internal class SunriseSignalXmlParser
    {
        /// <summary>
        /// These element and attribute names are shared by every path built in the class, so
        /// changing one changes all lookups and edits.
        /// </summary>
        internal static string SunriseDigitalIoItemName = "DigitalIOItem";
        internal static string SunriseIoDisplayNameAttributeName = "DisplayName";
        internal static string SunriseIoGroupDescriptionName = "SunriseIOGroupDescription";
        internal static string SunriseIoGroupName = "IOGroup";
        internal static string SunriseIosName = "IOs";
        internal static string SunriseSignalNameName = "Name";

        /// <summary>
        /// Groups are matched by ordinal comparison of DisplayName. If the XML already has a group
        /// named "Drives" and newGroup is also "Drives", the new group's IOs children are appended
        /// to the existing IOs. Otherwise the whole group is appended to the container. Signals are
        /// appended without checking for names already present.
        /// </summary>
        internal static string AddGroup(string xml, XElement newGroup)
        {
            var mainDocument = XDocument.Parse(xml);

            var existingGroup = GetGroups(mainDocument)
                .FirstOrDefault(
                    x => string.Equals(
                        x.Attribute(SunriseIoDisplayNameAttributeName)?.Value,
                        newGroup.Attribute(
                            SunriseIoDisplayNameAttributeName)?.Value));

            if (existingGroup != null)
            {
                var signalsNodes = new XmlPath
                                       {
                                           new XmlNode(SunriseIosName)
                                       };

                var existingGroupsSignals = existingGroup.XPathSelectElement(
                    signalsNodes.GetXPath());

                var newGroupsSignals = newGroup.XPathSelectElement(signalsNodes.GetXPath());

                // A node that already has a parent is copied when it is added to another element,
                // so newGroup keeps its own signals.
                foreach (var signal in newGroupsSignals.Nodes())
                    existingGroupsSignals.Add(signal);
            }
            else
            {
                var groupNodes = new XmlPath
                                     {
                                         new XmlNode(
                                                 SunriseIoGroupDescriptionName),
                                         new XmlNode(SunriseIoGroupName)
                                     };

                var xmlGroup = mainDocument.XPathSelectElement(groupNodes.GetXPath());
                // If the document has no group container, newGroup is dropped and the original
                // content is returned re-serialized.
                if (xmlGroup != null)
                    xmlGroup.Add(newGroup);
            }

            return mainDocument.ToString();
        }

        /// <summary>
        /// Groups without a DisplayName attribute are skipped; the attribute is matched by local
        /// name, so a namespace prefix does not hide it.
        /// </summary>
        internal static IEnumerable<string> GetGroupNames(string xml)
        {
            foreach (var xmlGroupName in GetGroups(xml))
            {
                var groupNameAttribute = xmlGroupName.Attributes().FirstOrDefault(
                    x => x.Name.LocalName.Equals(
                        SunriseIoDisplayNameAttributeName));
                if (groupNameAttribute != null)
                {
                    yield return groupNameAttribute.Value;
                }
            }
        }

        /// <summary>
        /// Only direct element children named IOGroup of the container are yielded, so text and
        /// comment nodes are ignored. A missing container yields an empty sequence.
        /// </summary>
        internal static IEnumerable<XElement> GetGroups(XDocument xmlDoc)
        {
            var groupNodes = new XmlPath
                                 {
                                     new XmlNode(
                                             SunriseIoGroupDescriptionName),
                                     new XmlNode(SunriseIoGroupName)
                                 };

            var countXmlGroups =
                xmlDoc.XPathSelectElement(groupNodes.GetXPath(0));

            if (countXmlGroups != null)
            {
                foreach (var xmlGroupName in countXmlGroups.Nodes())
                {
                    var xmlNodeGroup = xmlGroupName as XElement;
                    if (xmlNodeGroup != null
                        && xmlNodeGroup.Name.LocalName.Equals(
                            SunriseIoGroupName))
                    {
                        yield return (XElement) xmlGroupName;
                    }
                }
            }
        }

        internal static IEnumerable<XElement> GetGroups(string xml)
        {
            return GetGroups(XDocument.Parse(xml));
        }

        /// <summary>
        /// Yields the Name attribute of each DigitalIOItem in the named group; items without a Name
        /// are skipped.
        /// </summary>
        internal static IEnumerable<string> GetGroupSignalNames(string xml,
            string groupName)
        {
            foreach (var signal in GetGroupSignals(xml, groupName))
            {
                var signalNameAttribute = signal.Attributes().FirstOrDefault(
                    x => x.Name.LocalName.Equals(SunriseSignalNameName));
                if (signalNameAttribute != null)
                {
                    yield return signalNameAttribute.Value;
                }
            }
        }

        /// <summary>
        /// Because this is an iterator, the XML is parsed only when enumeration starts. An unknown
        /// group name, or a group without IOs, yields nothing.
        /// </summary>
        internal static IEnumerable<XElement> GetGroupSignals(string xml,
            string groupName)
        {
            var xmlMainDocument = XDocument.Parse(xml);

            // The path has four steps: the description, the group container, the group whose
            // DisplayName equals groupName, and its IOs element.
            var signalNodes = new XmlPath();
            signalNodes.Add(
                new XmlNode(SunriseIoGroupDescriptionName));
            signalNodes.Add(
                new XmlNode(SunriseIoGroupName));
            signalNodes.Add(
                new XmlNode(SunriseIoGroupName,
                    new XmlAttributeValue(
                        SunriseIoDisplayNameAttributeName,
                        groupName)));
            signalNodes.Add(
                new XmlNode(SunriseIosName));

            var pathFindGroup = signalNodes.GetXPath();

            var xmlGroup = xmlMainDocument.XPathSelectElement(pathFindGroup);

            if (xmlGroup != null)
            {
                foreach (var xmlDigitalIoItem in xmlGroup.Nodes())
                {
                    var xmlElementSignal = xmlDigitalIoItem as XElement;
                    if (xmlElementSignal != null &&
                        xmlElementSignal.Name.LocalName.Equals(
                            SunriseDigitalIoItemName))
                    {
                        yield return xmlElementSignal;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the path down to one DigitalIOItem by group DisplayName and signal Name without
        /// evaluating it, so callers can apply it to any document.
        /// </summary>
        internal static XmlPath GetPathNodes(string groupName, string signalName)
        {
            var signalNodes = new XmlPath();
            signalNodes.Add(
                new XmlNode(SunriseIoGroupDescriptionName));
            signalNodes.Add(
                new XmlNode(SunriseIoGroupName));
            signalNodes.Add(
                new XmlNode(SunriseIoGroupName,
                    new XmlAttributeValue(
                        SunriseIoDisplayNameAttributeName,
                        groupName)));
            signalNodes.Add(new XmlNode(SunriseIosName));
            signalNodes.Add(
                new XmlNode(SunriseDigitalIoItemName,
                    new XmlAttributeValue(
                        SunriseSignalNameName,
                        signalName)));

            return signalNodes;
        }
    }
}

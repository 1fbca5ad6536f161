/*
 * Edits XML text at the element addressed by an XmlPath, where GetXPath(i) drops the last i steps,
 * so index 0 is the element and higher indices are its ancestors. Each method parses its input
 * strings and returns serialized text. RemoveNodeContent empties the element, and HasElement tests
 * whether it exists. MergeNodes copies the element from the source into the target and rebuilds
 * any missing ancestors as empty copies taken from the source.
 */
using System;
using System.Xml.Linq;
using System.Xml.XPath;

namespace BelneVel.FieldbusMerge.Utils.XMLMerger
{
    internal static class XmlNodesMerger
    {
        public static string RemoveNodeContent(string xml, XmlPath nodes)
        {
            var xmldoc = XDocument.Parse(xml);
            var xpath = nodes.GetXPath(0);
            var node = xmldoc.XPathSelectElement(xpath);
            if (node == null)
            {
                // When the path matches nothing, the original string is returned without
                // reparsing.
                return xml;
            }

            node.RemoveNodes();
            return xmldoc.ToString();
        }
        
        internal static bool HasElement(string xml, XmlPath nodes)
        {
            var xmldoc = XDocument.Parse(xml);
            var mergeNode = xmldoc.XPathSelectElement(nodes.GetXPath(0));
            return null != mergeNode;
        }

        internal static string MergeNodes(string sourceXml, string targetXml, XmlPath nodes)
        {
            var xmlDocSource = XDocument.Parse(sourceXml);
            var path = nodes.GetXPath(0);
            var mergeNode = xmlDocSource.XPathSelectElement(path);
            if (null == mergeNode)
            {
                return targetXml;
            }

            var xmlDocTarget = XDocument.Parse(targetXml);
            var nodeAtTargetToRemove = xmlDocTarget.XPathSelectElement(path);
            // Removing the target element first means the source copy replaces it rather than
            // being added beside it.
            nodeAtTargetToRemove?.Remove();

            XContainer group = null;
            // Walks upward, with i=1 as the parent and i=2 as the grandparent. The first ancestor
            // found in the target becomes the anchor. If none is found, group stays null and the
            // target is returned without the node.
            for (int i = 1; i < nodes.Count; i++)
            {
                var xpath = nodes.GetXPath(i);
                group = xmlDocTarget.XPathSelectElement(xpath);
                if (group != null)
                {
                    group = AddFailedGroups(xmlDocSource, nodes, i, group, p => xmlDocTarget.XPathSelectElement(p));
                    break;
                }
            }

            group?.Add(mergeNode);
            return xmlDocTarget.ToString();
        }

        private static XContainer AddFailedGroups(XDocument xmlDocSource, XmlPath nodes, int index, XContainer targetGroup,
            Func<string, XContainer> findNewTargetGroup)
        {
            // Rebuilds the path downward from the anchor. For index 3 it adds level 2 and then
            // level 1. After each one it re-queries the target, so the next level nests inside the
            // element just added.
            for (int ci = index-1; ci > 0; ci--)
            {
                var xpath = nodes.GetXPath(ci);
                AddGroup(xmlDocSource, xpath, targetGroup);
                targetGroup = findNewTargetGroup(xpath);
            }

            return targetGroup;
        }

        private static void AddGroup(XDocument source, string xpath, XContainer targetGroup)
        {
            // Copies the source element with its attributes, then strips its child nodes so only
            // the empty element is added.
            var xmlElement = new XElement(source.XPathSelectElement(xpath));
            xmlElement.RemoveNodes();
            targetGroup.Add(xmlElement);
        }
    }
}

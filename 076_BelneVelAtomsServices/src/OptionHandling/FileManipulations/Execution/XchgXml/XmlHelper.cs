/*
 * Builds and rewrites XPath strings and XML fragments for the executor and the file reader.
 * GetXPathToValue joins Path, an optional Identifier and, for change actions, Location;
 * GetXPathToParent strips a trailing predicate and the last step. GetMarkedNodeToInsert wraps a
 * fragment in InsertNodeDummy between Begin and End comments. This marker text must match the
 * executor's identifier format and comment patterns, or undo cannot find inserted nodes.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml
{
    internal static class XmlHelper
    {
        internal const string InsertNodeDummy = "InsertNodeDummy";

        internal const string StartCommentTag = "Begin";
        internal const string EndCommentTag = "End";

        public static string GetXPathToValue(XchgXmlInputAction action, bool includeIdentifier)
        {
            var xpathStringBuilder = new StringBuilder();

            var pathParts = action.Path.Split(new[] {'/'}, System.StringSplitOptions.RemoveEmptyEntries);

            var identifier = string.Empty;

            if (includeIdentifier)
            {
                identifier = action.Identifier == null
                    ? string.Empty
                    : action.Identifier.Trim(new char[] {'/'});
            }

            foreach (var part in pathParts)
            {
                xpathStringBuilder.Append('/');
                xpathStringBuilder.Append(part);
            }

            // An identifier starting with '[' attaches to the last step as a predicate, and any
            // other identifier becomes a new step.
            if (!string.IsNullOrEmpty(identifier) && !identifier.StartsWith("["))
            {
                xpathStringBuilder.Append('/');
            }

            xpathStringBuilder.Append(identifier);

            if (action is XchgXmlChangeValueInputAction changeValueAction &&
                !xpathStringBuilder.ToString().EndsWith(changeValueAction.Location))
            {
                xpathStringBuilder.Append('/');
                xpathStringBuilder.Append(changeValueAction.Location);
            }

            return xpathStringBuilder.ToString();
        }

        public static string GetXPathToParent(string xpathToChild)
        {
            // Removes one trailing predicate that starts with '@' or a call such as 'position('
            // (quoted text inside may hold brackets), then a trailing slash or backslash, then the
            // last step. E.g. "/root/items/item[@id='a']" becomes '/root/items'.
            var parent = Regex.Replace(xpathToChild, @"(\[((@)|(\w*\())(([^\][""])|(""[^""]*""))*])$", string.Empty);

            parent = parent.EndsWith("/") || parent.EndsWith(@"\") ? parent.Remove(parent.Length - 1) : parent;

            var lastSlashPos = parent.LastIndexOf('/');
            parent = lastSlashPos > -1 ? parent.Substring(0, lastSlashPos) : parent;
            var lastBackslashPos = parent.LastIndexOf('\\');
            // A backslash is used as separator only when the text has no forward slash.
            parent = lastSlashPos == -1 && lastBackslashPos > -1
                ? parent.Substring(0, lastBackslashPos)
                : parent;

            return parent;
        }

        /// <summary>
        /// E.g. node '&lt;item/&gt;' and tag 'T' give '&lt;InsertNodeDummy&gt;&lt;!--Begin
        /// T--&gt;&lt;item /&gt;&lt;!--End T--&gt;&lt;/InsertNodeDummy&gt;'; only the parsed
        /// document's first child is wrapped.
        /// </summary>
        public static string GetMarkedNodeToInsert(string node, string comment)
        {
            var nodeDocument = new XmlDocument();
            nodeDocument.LoadXml(node);

            var dummyNode = nodeDocument.CreateElement(InsertNodeDummy);
            var nodeToMark = nodeDocument.FirstChild;
            var startComment = nodeDocument.CreateComment($"{StartCommentTag} {comment}");
            var endComment = nodeDocument.CreateComment($"{EndCommentTag} {comment}");

            dummyNode.AppendChild(startComment);
            dummyNode.AppendChild(nodeToMark);
            dummyNode.AppendChild(endComment);

            // Clears what remains of the parsed document so the dummy becomes its single root.
            nodeDocument.RemoveAll();
            nodeDocument.AppendChild(dummyNode);

            return nodeDocument.OuterXml;
        }

        /// <summary>
        /// Returns the first child's name, e.g. 'item' for '&lt;item a="1"/&gt;'.
        /// </summary>
        public static string GetNodeName(string node)
        {
            var nodeDocument = new XmlDocument();
            nodeDocument.LoadXml(node);

            var name = nodeDocument.FirstChild.Name;
            return name;
        }

        /// <summary>
        /// Takes the nearest non-text sibling before the first InsertNodeDummy and returns it only
        /// if its text starts with 'Begin InsertNode', as the markers from GetMarkedNodeToInsert
        /// do; otherwise it returns null.
        /// </summary>
        public static XmlNode GetCommentNodeBeforeDummyOrDefault(XmlDocument document)
        {
            var commentNodes = document.SelectNodes(@"//InsertNodeDummy/preceding-sibling::node()[not(self::text())][1]");

            if (commentNodes != null && commentNodes.Count > 0)
            {
                var commentNode = commentNodes[0];

                if (commentNode.InnerText.StartsWith("Begin InsertNode"))
                {
                    return commentNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Moves the given node to just after the first InsertNodeDummy, so with a Begin comment
        /// the dummy ends up in front of it; a document without InsertNodeDummy makes this throw.
        /// </summary>
        public static XmlDocument MoveDummyNodeInFrontOfMarkers(XmlDocument document, XmlNode commentNode)
        {
            var dummyNode = document.SelectNodes(@"//InsertNodeDummy")[0];
            dummyNode.ParentNode.InsertAfter(commentNode, dummyNode);

            return document;
        }
    }
}

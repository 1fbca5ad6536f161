/*
 * Turns a merge result tree into an XML protocol and can write it to a file named after the
 * current local time. GenerateProtocol starts AddMergeResultElement at the root. That method
 * builds one MergeResult element per node, holding its flags, message, change type, chosen value
 * source, merged value, original value and object path, and nests the children recursively.
 * SaveProtocol creates the target directory when needed before saving.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Components
{
    using System;

    /// <summary>
    /// Provides write access for the protocol file.
    /// </summary>
    public class MergeProtocolWriter
    {
        /// <summary>
        /// Saves a merge protocol.
        /// </summary>
        /// <param name="rootResult">The root result object.</param>
        /// <param name="protocolDirectory">The protocol directory.</param>
        /// <returns>The saved protocol file.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="rootResult"/> is <c>null</c>.</exception>
        public FileInfo SaveProtocol(MergeResult rootResult, string protocolDirectory)
        {
            if (rootResult == null) { throw new ArgumentNullException("rootResult"); }

            var document = this.GenerateProtocol(rootResult);
            // Creating the directory first lets Save write into a folder that did not exist yet.
            if (!Directory.Exists(protocolDirectory))
            {
                Directory.CreateDirectory(protocolDirectory);
            }

            // The file name has one-second resolution, so two saves to the same directory within
            // one second produce the same path.
            var protocolFile = GetProtocolFilePath(protocolDirectory, DateTime.Now);

            document.Save(protocolFile);

            return new FileInfo(protocolFile);
        }

        /// <summary>
        /// Generates an XML based protocol from the given merge result.
        /// </summary>
        /// <param name="rootResult">The merge result.</param>
        /// <returns>An XML document.</returns>
        public XDocument GenerateProtocol(MergeResult rootResult)
        {
            // The declaration records UTF-8 encoding and standalone=yes.
            var doc = new XDocument(
                new XDeclaration("1.0", Encoding.UTF8.WebName, "yes"));

            // With no parent, the root element is only returned, and adding it here makes it the
            // document root.
            doc.Add(AddMergeResultElement(null, rootResult));

            return doc;
        }

        internal static string GetProtocolFilePath(string protocolDirectory, DateTime timestamp)
        {
            var protocolFileName = string.Format("Merge_Protocol_{0:dd_MM_yyyy__hh_mm_ss}.xml", timestamp);
            return Path.Combine(protocolDirectory, protocolFileName);
        }

        internal static XElement AddMergeResultElement(XElement parent, MergeResult result)
        {
            if (result == null) { throw new ArgumentNullException("result"); }

            var element = new XElement(
                "MergeResult",
                new XAttribute("displayName", result.ComparisonResult.DisplayName),
                new XAttribute("succeeded", result.Succeeded),
                new XAttribute("childrenSucceeded", result.ChildrenSucceeded),
                new XAttribute("message", result.Message),
                new XAttribute("changeType", result.ChangeType),
                new XAttribute("mergeValueSource", GetMergeValueSourceRepresentation(result)),
                new XAttribute("mergeValue", GetMergeValueRepresentation(result)),
                new XAttribute("originalValue", GetMergeOriginalValueRepresentation(result)),
                new XAttribute("path", result.ComparisonResult.ObjectPath));

            // Each element is attached to its parent before recursing, so children are nested
            // depth-first in SubResults order.
            if (parent != null)
            {
                parent.Add(element);
            }

            foreach (var subResult in result.SubResults)
            {
                AddMergeResultElement(element, subResult);
            }

            return element;
        }

        internal static object GetMergeValueRepresentation(MergeResult result)
        {
            // When no side was chosen, there is no merged value to show.
            if (!result.IsActualObjectSelected.HasValue)
            {
                return "none";
            }

            // A node whose comparison has sub-results is a container, so its children describe the
            // values instead.
            if (result.ComparisonResult.SubResults.Any())
            {
                return "none";
            }

            var mergeValue = result.IsActualObjectSelected.Value ? result.ActualObject : result.CompareObject;

            // A chosen null value is written as an empty string.
            if (mergeValue == null)
            {
                mergeValue = string.Empty;
            }

            return mergeValue;
        }

        internal static object GetMergeOriginalValueRepresentation(MergeResult result)
        {
            // This always reports the actual side, whichever side was chosen; null becomes an
            // empty string.
            return result.ActualObject ?? string.Empty;
        }

        internal static string GetMergeValueSourceRepresentation(MergeResult result)
        {
            // A node with merge sub-results summarizes the choice for its subtree: null gives
            // misc, false gives all compare and true gives all actual.
            if (result.SubResults.Any())
            {
                if (result.IsActualObjectSelected == null)
                {
                    return "misc";
                }

                if (!result.IsActualObjectSelected.Value)
                {
                    return "all compare";
                }

                return "all actual";
            }

            // A leaf node reports none, compare or actual directly from its selection.
            if (!result.IsActualObjectSelected.HasValue)
            {
                return "none";
            }

            if (!result.IsActualObjectSelected.Value)
            {
                return "compare";
            }

            return "actual";
        }
    }
}

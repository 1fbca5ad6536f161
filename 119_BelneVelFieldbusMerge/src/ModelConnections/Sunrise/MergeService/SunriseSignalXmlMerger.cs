/*
 * Static helpers that check for, merge and clear Sunrise signal entries inside XML strings. Each
 * helper builds an XmlPath of nodes, through SunriseSignalXmlParser or directly, and hands it to
 * XmlNodesMerger together with the XML.
 */
using BelneVel.FieldbusMerge.Utils.XMLMerger;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Sunrise.MergeService
{
    internal static class SunriseSignalXmlMerger
    {
        internal static bool HasSignal( string xml, string groupName, string signalName )
        {
            return XmlNodesMerger.HasElement( xml, SunriseSignalXmlParser.GetPathNodes(groupName, signalName) );
        }

        internal static string MergeSignal( string sourceXml, string targetXml, string groupName, string signalName )
        {
            var nodeTree = SunriseSignalXmlParser.GetPathNodes(groupName, signalName);

            return XmlNodesMerger.MergeNodes( sourceXml, targetXml, nodeTree );
        }

        internal static string MergeSignal( string sourceXml, string targetXml, ISignal signal )
        {
            // DisplayPath needs at least one backslash: the part before it is the group and the
            // next part the signal. Example: "a\b\c" gives group "a" and signal "b", and a path
            // without a backslash throws IndexOutOfRangeException.
            var signalParts = signal.DisplayPath.Split('\\');
            return MergeSignal( sourceXml, targetXml, signalParts[0], signalParts[1] );
        }

        internal static string RemoveSignals( string xml )
        {
            // The path stops at the IO group node with no signal node beneath it, unlike the paths
            // from GetPathNodes.
            var nodeTree = new XmlPath()
            {
                new XmlNode( SunriseSignalXmlParser.SunriseIoGroupDescriptionName ),
                new XmlNode( SunriseSignalXmlParser.SunriseIoGroupName ),
            };

            return XmlNodesMerger.RemoveNodeContent( xml, nodeTree );
        }
    }
}

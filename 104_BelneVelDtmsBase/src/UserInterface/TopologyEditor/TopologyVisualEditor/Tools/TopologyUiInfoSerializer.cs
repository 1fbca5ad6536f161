using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface.Common;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Tools
{
    /// <summary>
    /// Writes and reads the <see cref="TopologyUiInfo"/> of a communication DTM as one XML file
    /// named after the DTM's system tag; the editor hands the file to the project's store (folder
    /// <see cref="FolderNameForTopology"/>) and reads it back from there.
    /// </summary>
    public static class TopologyUiInfoSerializer
    {
        /// <summary>
        /// The folder of the project store that holds the topology files.
        /// </summary>
        public const string FolderNameForTopology = "Topology";

        private const string RootTag = "TopologyUiInfo";
        private const string LinesTag = "TopologyLines";
        private const string LineTag = "TopologyLine";
        private const string DevicesTag = "AdditionalDeviceInfos";
        private const string VersionTag = "TopologyVersion";

        /// <summary>
        /// The name of the topology file of a communication DTM.
        /// </summary>
        public static string GetFileName(IDtmBase communicationDtm)
        {
            return communicationDtm.SystemTag + ".topology.xml";
        }

        /// <summary>
        /// Writes the info to a temporary file and hands it to <paramref name="store"/> (service
        /// provider of the DTM's container, file path, name in the store). Without a container
        /// there is no store and nothing is written.
        /// </summary>
        public static void SaveTopologyLines(TopologyUiInfo topologyUiInfo, IDtmBase communicationDtm, Action<IServiceProvider, string, string> store)
        {
            var site = GetSite(communicationDtm);
            if (site == null)
            {
                return;
            }
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                Write(topologyUiInfo).Save(path);
                store(site, path, GetFileName(communicationDtm));
            }
            finally
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// Reads the info of the DTM through <paramref name="load"/>; null when the store has no
        /// such file or the DTM has no container.
        /// </summary>
        public static TopologyUiInfo ReadTopologyLines(IDtmBase communicationDtm, Func<IServiceProvider, string, Stream> load)
        {
            var site = GetSite(communicationDtm);
            if (site == null)
            {
                return null;
            }
            using (var stream = load(site, GetFileName(communicationDtm)))
            {
                return stream == null ? null : Read(XDocument.Load(stream));
            }
        }

        /// <summary>
        /// The XML form of the info: its version, the lines (name and route) and the device positions.
        /// </summary>
        public static XDocument Write(TopologyUiInfo topologyUiInfo)
        {
            var lines = new XElement(LinesTag, topologyUiInfo.TopologyLines.Select(line => WriteElement(line, LineTag)));
            var devices = new XElement(DevicesTag, topologyUiInfo.AdditionalDeviceInfos.Select(device => WriteElement(device, null)));
            var version = WriteElement(topologyUiInfo.TopologyVersion, VersionTag);
            return new XDocument(new XElement(RootTag, version, lines, devices));
        }

        /// <summary>
        /// Reads the XML form written by <see cref="Write"/>.
        /// </summary>
        public static TopologyUiInfo Read(XDocument document)
        {
            var root = document.Root;
            if (root == null || root.Name.LocalName != RootTag)
            {
                return null;
            }
            var lines = root.Element(LinesTag)?.Elements(LineTag).Select(e => (ITopologyLine)ReadElement(new TopologyLine(), e)) ?? Enumerable.Empty<ITopologyLine>();
            var devices = root.Element(DevicesTag)?.Elements().Select(e => (IAdditionalDeviceInfo)ReadElement(new AdditionalDeviceInfo(), e)) ?? Enumerable.Empty<IAdditionalDeviceInfo>();
            var versionElement = root.Element(VersionTag);
            var version = versionElement == null ? new TopologyVersion() : ReadElement(new TopologyVersion(), versionElement);
            return new TopologyUiInfo(lines.ToList(), devices.ToList(), version);
        }

        private static IServiceProvider GetSite(IDtmBase dtm)
        {
            return dtm?.DtmProxy?.SyritiaFdtContainer?.Site;
        }

        /// <summary>
        /// Writes one item; an item that writes only its attributes gets the element <paramref name="elementName"/> around them.
        /// </summary>
        private static XElement WriteElement(System.Xml.Serialization.IXmlSerializable item, string elementName)
        {
            var document = new XDocument();
            using (var writer = document.CreateWriter())
            {
                if (elementName != null)
                {
                    writer.WriteStartElement(elementName);
                }
                item.WriteXml(writer);
                if (elementName != null)
                {
                    writer.WriteEndElement();
                }
            }
            return document.Root;
        }

        private static T ReadElement<T>(T item, XElement element) where T : System.Xml.Serialization.IXmlSerializable
        {
            using (var reader = element.CreateReader())
            {
                reader.MoveToContent();
                item.ReadXml(reader);
            }
            return item;
        }
    }
}

/*
 * Wraps the busTopology root element. It exposes a version attribute as text and a CRC attribute
 * as an unsigned integer. It also exposes a collection of kinematics children and a single
 * optional unusedChannels child. BusTopologyDocument builds or wraps this element, and the Create
 * methods add new children through the sequence and reference helpers.
 */
using System.Collections.Generic;
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class BusTopologyElement :
        XElementBase
    {
        private readonly XAttributeValueReference version;
        private readonly XAttributeTypedValueReference<uint> crc;
        private readonly XElementSequence<KinematicsElement> kinematics;
        private readonly XElementReference<UnusedChannelsElement> unusedChannels;

        public BusTopologyElement() :
            this(BusTopologyDocument.DefaultNamespace + "busTopology")
        {
        }

        public BusTopologyElement(XName name) :
            this(new XElement(name))
        {
        }
        public BusTopologyElement(XElement element) :
            base(element)
        {
            version = new XAttributeValueReference(Element, "version");
            crc = new XAttributeTypedValueReference<uint>(Element, "CRC");
            var kinematicsElementName = Namespace + "kinematics";
            // New kinematics children are inserted with AddFirst on this element and wrapped as
            // KinematicsElement by the factory lambda.
            kinematics = new XElementSequence<KinematicsElement>(
                Element,
                kinematicsElementName,
                x => new KinematicsElement(x),
                (p, e) => p.AddFirst(e));
            var unusedChannelsElementName = Namespace + "unusedChannels";
            // The unusedChannels callback is given the kinematics name, tying a newly written
            // unusedChannels element to the kinematics siblings instead of using AddFirst.
            unusedChannels = new XElementReference<UnusedChannelsElement>(
                Element,
                unusedChannelsElementName,
                x => new UnusedChannelsElement(x),
                (p, e) => p.AddAfter(e, kinematicsElementName));
        }

        public string Version
        {
            get => version.Value;
            set => version.Value = value;
        }

        public uint? Crc
        {
            get => crc.Value;
            set => crc.Value = value;
        }

        public ICollection<KinematicsElement> Kinematics => kinematics;

        /// <summary>
        /// This is a single-valued reference rather than a sequence, so it exposes get and set
        /// instead of a collection.
        /// </summary>
        public UnusedChannelsElement UnusedChannels
        {
            get => unusedChannels.Value;
            set => unusedChannels.Value = value;
        }

        public KinematicsElement CreateKinematics() =>
            kinematics.Create();

        public UnusedChannelsElement CreateUnusedChannels() =>
            unusedChannels.Create();

    }
}

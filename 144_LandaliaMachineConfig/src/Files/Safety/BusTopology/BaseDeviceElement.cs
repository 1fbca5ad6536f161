/*
 * Shared base for bus-topology device elements. It holds three child values: jointID and channel,
 * typed as unsigned integers, and GUID, kept as raw text. Each child gets a placement callback
 * that receives the names of the siblings declared before it.
 */
using System;
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class BaseDeviceElement :
        XElementBase
    {
        private readonly XElementTypedValueReference<uint> jointId;
        private readonly XElementTypedValueReference<uint> channel;
        private readonly XElementValueReference guid;

        /// <summary>
        /// There is no parameterless constructor, so each subclass must supply its own element
        /// name.
        /// </summary>
        public BaseDeviceElement(XName name) :
            this(new XElement(name))
        {
        }

        public BaseDeviceElement(XElement element) :
            base(element)
        {
            var jointIdElementName = Namespace + "jointID";
            jointId = new XElementTypedValueReference<uint>(Element, jointIdElementName,
                (p, e) => p.AddFirst(e));
            var channelElementName = Namespace + "channel";
            // The channel callback names jointID so that a newly written channel is tied to the
            // jointID sibling.
            channel = new XElementTypedValueReference<uint>(Element, channelElementName,
                (p, e) => p.AddAfter(e, jointIdElementName));
            var guidElementName = Namespace + "GUID";
            // The GUID callback is given both earlier names, jointID and channel, not just the
            // nearest one.
            guid = new XElementValueReference(Element, guidElementName,
                (p, e) => p.AddAfter(e, jointIdElementName, channelElementName));
        }

        public uint? JointId
        {
            get => jointId.Value;
            set => jointId.Value = value;
        }

        public uint? Channel
        {
            get => channel.Value;
            set => channel.Value = value;
        }

        public string Guid
        {
            get => guid.Value;
            set => guid.Value = value;
        }
    }
}

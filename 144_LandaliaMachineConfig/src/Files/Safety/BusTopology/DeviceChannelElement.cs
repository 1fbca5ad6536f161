/*
 * Wraps a deviceChannel element with two children: channel, read as an unsigned integer, and GUID,
 * kept as raw text. Each child carries a placement callback. Channel uses AddFirst, and GUID is
 * tied to the channel name.
 */
using System;
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

// ReSharper disable once CheckNamespace
namespace Landalia.MachineConfig.Files.Safety.BusTopology
{
    public class DeviceChannelElement :
        XElementBase
    {
        private readonly XElementTypedValueReference<uint> channel;
        private readonly XElementValueReference guid;

        public DeviceChannelElement() :
            this(BusTopologyDocument.DefaultNamespace + "deviceChannel")
        {
        }

        public DeviceChannelElement(XName name) :
            this(new XElement(name))
        {
        }
        public DeviceChannelElement(XElement element) :
            base(element)
        {
            var channelElementName = Namespace + "channel";
            channel = new XElementTypedValueReference<uint>(Element, channelElementName,
                (p, e) => p.AddFirst(e));
            var guidElementName = Namespace + "GUID";
            // The GUID callback names channel as its earlier sibling, mirroring the
            // channel-then-GUID order used in BaseDeviceElement without the jointID child.
            guid = new XElementValueReference(Element, guidElementName,
                (p, e) => p.AddAfter(e, channelElementName));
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

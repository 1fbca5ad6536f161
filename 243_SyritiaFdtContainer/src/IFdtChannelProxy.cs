using System.Collections.ObjectModel;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A channel of a DTM: the parent node that devices on a bus are added to.
    /// </summary>
    public interface IFdtChannelProxy : IProjectNode
    {
        ReadOnlyCollection<IBusCategory> BusCategories { get; }

        /// <summary>
        /// The channel's path in its DTM (the DTM's channel path), else the channel's name.
        /// </summary>
        string ChannelPath { get; }

        void Add(IDtmProxy dtmProxy);

        /// <summary>
        /// Puts a device on the bus of this channel as the last one, telling the container's views when <paramref name="notify"/>.
        /// </summary>
        void Add(IDtmProxy dtmProxy, bool notify);

        /// <summary>
        /// Puts a device on the bus of this channel at <paramref name="index"/> (the end when out of range).
        /// </summary>
        void Add(IDtmProxy dtmProxy, int index, bool notify);

        /// <summary>
        /// Asks the channel for the devices on its bus (its sub-topology scan); false when it cannot scan.
        /// </summary>
        bool ScanChannelTopology();
    }
}

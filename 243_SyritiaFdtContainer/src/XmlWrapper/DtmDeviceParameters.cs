using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The device of a DTM's parameter document with its bus information entries.
    /// </summary>
    public class DtmDeviceParameters
    {
        public DtmDeviceParameters(DtmDevice device)
        {
            this.BusInformations = (device.BusInformation ?? new BusInformation[0]).Select(b => new BusInformationParameters(b)).ToList().AsReadOnly();
            this.ChannelReferences = device.fdt_ChannelReferences == null ? null : new ChannelReferencesParameters(device.fdt_ChannelReferences);
            this.InternalTopology = device.InternalTopology == null ? null : new InternalTopologyParameters(device.InternalTopology);
        }

        public ReadOnlyCollection<BusInformationParameters> BusInformations { get; }

        /// <summary>The channels the device refers to; null when the document names none.</summary>
        public ChannelReferencesParameters ChannelReferences { get; }

        /// <summary>The device's internal topology; null when the document has none.</summary>
        public InternalTopologyParameters InternalTopology { get; }
    }
}

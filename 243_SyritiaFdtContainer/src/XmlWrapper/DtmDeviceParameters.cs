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
        }

        public ReadOnlyCollection<BusInformationParameters> BusInformations { get; }
    }
}

using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A bus information entry of a DTM's parameter document; its user defined bus (if any) is the one entry of
    /// <see cref="UserDefinedBusses"/>.
    /// </summary>
    public class BusInformationParameters
    {
        public BusInformationParameters(BusInformation busInformation)
        {
            this.UserDefinedBusses = (busInformation.UserDefinedBus == null ? new UserDefinedBus[0] : new[] { busInformation.UserDefinedBus })
                .Select(u => new UserDefinedBusParameters(u)).ToList().AsReadOnly();
            this.MasterSlaveBusses = (busInformation.MasterSlaveBus == null ? new MasterSlaveBus[0] : new[] { busInformation.MasterSlaveBus })
                .Select(m => new MasterSlaveBusParameters(m)).ToList().AsReadOnly();
        }

        public ReadOnlyCollection<UserDefinedBusParameters> UserDefinedBusses { get; }

        /// <summary>
        /// The master-slave bus (e.g. PROFIBUS) settings of the device.
        /// </summary>
        public ReadOnlyCollection<MasterSlaveBusParameters> MasterSlaveBusses { get; }
    }
}

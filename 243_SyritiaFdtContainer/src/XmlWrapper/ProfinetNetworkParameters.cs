using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The network settings of a Profinet device.
    /// </summary>
    public class ProfinetNetworkParameters
    {
        public ProfinetNetworkParameters(Network network)
        {
            this.NameOfStation = network.nameOfStation;
        }

        /// <summary>
        /// The Profinet name of station.
        /// </summary>
        public string NameOfStation { get; }
    }
}

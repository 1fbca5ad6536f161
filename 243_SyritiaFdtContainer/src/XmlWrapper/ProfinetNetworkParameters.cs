using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The network settings of a Profinet device; what is set goes into the parameter document.
    /// </summary>
    public class ProfinetNetworkParameters : IProfinetNetwork
    {
        private readonly Network network;

        public ProfinetNetworkParameters(Network network)
        {
            this.network = network;
        }

        /// <summary>
        /// The Profinet name of station.
        /// </summary>
        public string NameOfStation
        {
            get { return this.network.nameOfStation; }
            set { this.network.nameOfStation = value; }
        }

        public string IpAddress
        {
            get { return this.network.ipAddress; }
            set { this.network.ipAddress = value; }
        }

        public string IpSubnetMask
        {
            get { return this.network.ipSubnetMask; }
            set { this.network.ipSubnetMask = value; }
        }

        public string IpDefaultGateway
        {
            get { return this.network.ipDefaultGateway; }
            set { this.network.ipDefaultGateway = value; }
        }
    }
}

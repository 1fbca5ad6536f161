using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The master-slave bus settings of a device; the bus address set goes into the parameter document.
    /// </summary>
    public class MasterSlaveBusParameters
    {
        private readonly MasterSlaveBus bus;

        public MasterSlaveBusParameters(MasterSlaveBus bus)
        {
            this.bus = bus;
        }

        /// <summary>
        /// The address of the device on the bus.
        /// </summary>
        public uint BusAddress
        {
            get { return this.bus.busAddress; }
            set { this.bus.busAddress = value; }
        }
    }
}

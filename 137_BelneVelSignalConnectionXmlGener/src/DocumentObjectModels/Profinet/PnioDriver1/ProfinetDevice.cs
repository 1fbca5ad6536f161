/*
 * Holds a DeviceInfo built from one device DTM proxy; the parameterless constructor leaves
 * DeviceInfo null.
 */
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver1
{
    internal class ProfinetDevice
    {
        public DeviceInfo DeviceInfo { get; set; }

        public ProfinetDevice () { }

        internal ProfinetDevice (IDtmProxy deviceDtm)
        {
            this.DeviceInfo = new DeviceInfo (deviceDtm);
        }
    }
}

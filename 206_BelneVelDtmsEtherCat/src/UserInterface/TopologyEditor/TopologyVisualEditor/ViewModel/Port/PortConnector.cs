/*
 * Gathers what the connection check needs for one port: the port letter from its EtherCAT
 * identification. For a port on a configured EtherCAT device it also takes the device's system
 * tag, the physics character at that port's index and the offline partner. Ports on any other
 * device get physics 'Y' and leave the system tag and partner null.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    using System.Collections.Generic;
    using Base.UserInterface.TopologyEditor.Common.Interfaces;
    using Interfaces;
    using Jigfdt.Fdt100;

    public class PortConnector : IPortConnector
    {
        private readonly string portName;
        public PortConnector(IDevicePortViewModel port)
        {
            // If the identification is null the name stays null; an identification that is not
            // EtherCAT makes the cast throw.
            portName = ((IEtherCatPortIdentification)port.PortIdentification)?.PortData?.Name;
            if (port.OwnerDevice is IEtherCatConfiguredDeviceViewModel device)
            {
                var dtm = device.DeviceDtm;
                this.SystemTag = dtm.SystemTag;
                this.Physic = this.GetPhysicsForPortName(
                    dtm.GetEtherCatParameters()
                       .EtherCATDeviceIdentity.physics);
                this.PartnerPortOffline = port.PartnerPortOffline;
            }
            else
            {
                Physic = 'Y';
            }
        }

        public IPortViewModel PartnerPortOffline { get; }

        public string SystemTag { get; }
        public char? Physic { get; }

        /// <summary>
        /// Only port "A" counts as the uplink.
        /// </summary>
        public bool IsUpLink => portName == "A";

        private char? GetPhysicsForPortName(string physics)
        {
            // Maps the port letter to its index in the physics string. With physics "YY", port "B"
            // gives index 1 and 'Y', while port "C" lies past the end and gives null. A null name
            // or one outside A to D makes this lookup throw.
            int portNumber = new Dictionary<string, int> { { "A", 0 }, { "B", 1 }, { "C", 2 }, { "D", 3 } }[portName];
            if (physics.Length > portNumber)
            {
                return physics[portNumber];
            }

            return null;
        }
    }
}

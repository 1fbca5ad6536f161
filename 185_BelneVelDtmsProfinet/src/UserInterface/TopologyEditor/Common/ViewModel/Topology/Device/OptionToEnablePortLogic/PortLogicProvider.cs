/*
 * Picks the port-enable option logic for a device controller from its firmware version and its
 * option identifiers. CreateOptionLogic reads the options once and checks them in priority order:
 * firmware 8.7.1 or a quad-port option gives QuadPortLogic, then a dual-port option gives
 * DualPortLogic, and anything else gives BasicPortLogic. A null controller ends in BasicPortLogic.
 */
using System;
using System.Linq;

using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms.Device;


namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Topology.Device.OptionToEnablePortLogic
{
    internal class PortLogicProvider
    {
        /// <summary>
        /// Option identifiers are compared to these case-insensitively.
        /// </summary>
        public static readonly string DualPortIdent = "LANDALIA.EthernetSwitch Dual-Port";
        public static readonly string QuadPortIdent = "LANDALIA.EthernetSwitch Quad-Port";

        private readonly IDeviceController controller;

        public PortLogicProvider(IDeviceController controller)
        {
            this.controller = controller;
        }

        public IOptionLogic CreateOptionLogic()
        {
            IDomainObjectList<IOptionDescription> controllerOptions = GetOptions();

            //NOTE: For 8.7.1 and contains quad port option
            if(CheckIsVersion871() || (controllerOptions != null && controllerOptions.Any(x => x.Identifier.Equals(QuadPortIdent, StringComparison.InvariantCultureIgnoreCase))))
            {
                return new QuadPortLogic();
            }

            // Quad is checked first, so firmware 8.7.1 gets quad logic even with no options.
            if (controllerOptions == null || !controllerOptions.Any())
            {
                return new BasicPortLogic();
            }

            if (controllerOptions.Any(x => x.Identifier.Equals(DualPortIdent, StringComparison.InvariantCultureIgnoreCase)))
            {
                return new DualPortLogic();
            }

            return new BasicPortLogic();
        }

        private bool CheckIsVersion871()
        {
            if (controller == null)
            {
                return false;
            }

            return new Version(controller.FirmwareVersion) == new Version(8, 7, 1);
        }

        private IDomainObjectList<IOptionDescription> GetOptions()
        {
            return controller?.Options;
        }
    }
}

/*
 * Gathers what partner-port handling needs about a device: two device-level port flags from the
 * GSDML proxy and, for the device access point's slot, which port-capable subslots are still
 * unoccupied. The constructor resolves the DAP's module item and passes it, together with the
 * configured module list, to CreateSubSlotContextsBySlotNumber.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Infrastructure
{
    internal class PartnerConnectionContext
    {
        internal PartnerConnectionContext(IGsdmlProxy gsdmlProxy, IList<Module> moduleList)
        {
            PortsOnlyInDap = gsdmlProxy.DeviceHasPortsOnlyInDap;
            FixedNumberOfPorts = gsdmlProxy.DeviceHasFixedNumberOfPorts;
            var dapModuleItem = gsdmlProxy.GetModule(gsdmlProxy.DeviceAccessPointItem.ID);
            IsEmptySubSlotBySlotNumber = CreateSubSlotContextsBySlotNumber(dapModuleItem, moduleList);
        }

        internal bool FixedNumberOfPorts { get; }

        /// <summary>
        /// Outer key is a slot number and inner key a subslot number; the value is true when no
        /// submodule sits in that subslot. At most one slot is ever added.
        /// </summary>
        internal Dictionary<ushort, Dictionary<ushort, bool>> IsEmptySubSlotBySlotNumber { get; }

        internal bool PortsOnlyInDap { get; }


        private static Dictionary<ushort, Dictionary<ushort, bool>> CreateSubSlotContextsBySlotNumber(
            IModuleItem dapModuleItem,
            IList<Module> moduleList)
        {
            var portSubslotContextBySlotNumber = new Dictionary<ushort, Dictionary<ushort, bool>>();

            if (dapModuleItem.UseableSubmodules == null || !dapModuleItem.UseableSubmodules.Any())
            {
                return portSubslotContextBySlotNumber;
            }

            // A subslot of the DAP qualifies if any usable submodule lists it in its allowed
            // subslots; subslots no usable submodule allows are left out.
            var portsAllowedInRanges = dapModuleItem.UseableSubmodules.Select(us => us.AllowedInSubslots);
            var subSlotNumbersPortsAllowedIn = dapModuleItem.SubslotList
                .Where(ss => portsAllowedInRanges.Any(r => r.Values.Contains((ushort)ss.SubslotNumber)))
                .Select(ss => ss.SubslotNumber);

            // Only the first configured module is inspected, so moduleList must not be empty, and
            // its first entry is the one matched against the DAP's subslot list.
            var slotProxy = moduleList[0];
            var portSubslotContextBySubSlotNumber = new Dictionary<ushort, bool>();
            foreach (var subSlotNumber in subSlotNumbersPortsAllowedIn)
            {
                var subModule = slotProxy.SubModuleList.FirstOrDefault(sm => sm.subSlotNumber == subSlotNumber);
                // A subslot number appearing twice in SubslotList makes Add throw.
                portSubslotContextBySubSlotNumber.Add((ushort)subSlotNumber, subModule == null);
            }

            portSubslotContextBySlotNumber.Add(slotProxy.slotNumber, portSubslotContextBySubSlotNumber);
            return portSubslotContextBySlotNumber;
        }
    }
}

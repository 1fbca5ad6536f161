/*
 * Picks a mech-type resolver by controller firmware: version 8.3 or later gets a resolver built on
 * the controller's MADA services, and anything older gets the 8.2 resolver.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.ToolBaseManagement.FileHandling.IntermediateModel
{
    public static class MachineTypeResolverFactory
    {
        static readonly Version Version83 = new Version(8, 3);

        public static IMachineTypeResolver GetMachineTypeResolver(IDeviceController controller,
            IMadaServicesFactory madaServicesFactory)
        {
            if (HigherOrEqual83(controller))
            {
                return new MachineTypeResolver(madaServicesFactory.GetMadaServices(controller));
            }

            return new MachineTypeResolver82();
        }

        static bool HigherOrEqual83(IDeviceController controller)
        {
            // Parsing "8.2.5" gives a version below 8.3, so it takes the older path; a string that
            // System.Version cannot parse makes this throw.
            return new Version(controller.FirmwareVersion) >= Version83;
        }
    }
}

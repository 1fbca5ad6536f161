/*
 * Runs the mada import for each device controller in the cell through Krc4MadaBuilder, passing
 * false. Controllers are skipped when they report no firmware version or a version of 8.3 or
 * higher. Without a cell, nothing is imported.
 */
using System;
using BelneVel.AtomsServicesInterfaces;
using static BelneVel.AtomsServices.AtomModelExtensions;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfig.CodeGeneration;

namespace BelneVel.MadaConfig.MadaImport
{
    public class Krc4MadaImporter : IMadaImporter
    {
        private readonly IServiceProvider serviceProvider;
        private IAtomsServices atomsServices;

        public Krc4MadaImporter(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        private IAtomsServices AtomsServices
        {
            // The services are resolved on first use and cached in the field for later calls.
            get { return atomsServices ?? (atomsServices = serviceProvider.GetServiceSafe<IAtomsServices>()); }
        }

        public void ImportMada()
        {
            if (AtomsServices.TheCell == null)
            {
                return;
            }
            foreach (var deviceController in AtomsServices.TheCell.DeviceControllers)
            {
                ImportMada(deviceController);
            }
        }

        public void ImportMada(Atoms.Device.IDeviceController controller)
        {
            // "8.2" gives 8.2 < 8.3, so the import runs, while "8.3.1" is skipped. A string with
            // fewer than two numeric parts makes the Version constructor throw.
            if (controller.FirmwareVersion == null || new Version(controller.FirmwareVersion) >= new Version(8, 3)) return;
            var builder = new Krc4MadaBuilder(controller, serviceProvider);
            builder.ImportMada(false);                        
        }
    }
}

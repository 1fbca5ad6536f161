/*
 * Extracts the DeviceDescriptions part of an option package archive below the destination path,
 * finds the extracted DeviceDescriptions folder, passes every file beneath it to InstallCore, and
 * deletes that folder recursively afterwards, even when InstallCore throws.
 * ImportDeviceDescription runs the device description import wizard silently for one file path and
 * returns the wizard's result dictionary. Uninstall does nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Fdt.Container;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions
{
    internal partial class DeviceDescriptionInstaller : InstallationBase
    {
        private const string devDescriptionPathInKop = @"DeviceDescriptions";
        private const string etherCatCommunicationDtmProgId = "BelneVel.Dtms.EtherCat.EtherCatCommunicationDtm";
        private const string etherCatDevicenetMasterGatewayDtmProgId = "BelneVel.Dtms.Devicenet.EtherCatDevicenetMasterGatewayDtm";
        private const string etherCatDevicenetSlaveGatewayDtmProgId = "BelneVel.Dtms.Devicenet.EtherCatDevicenetSlaveGatewayDtm";
        private const string etherCatProfibusMasterGatewayDtmProgId = "BelneVel.Dtms.Profibus.EtherCatProfibusMasterGatewayDtm";
        private const string etherCatProfibusSlaveGatewayDtmProgId = "BelneVel.Dtms.Profibus.EtherCatProfibusSlaveGatewayDtm";
        private const string ethernetIPCommunicationDtmProgId = "LandaliaEIPMasterDTM.DTMCore.1";
        private const string genericEtherCatDeviceDtmProgId = "BelneVel.Dtms.EtherCat.GenericEtherCatDeviceDtm";
        private const string genericInterbusDeviceDtmProgId = "BelneVel.Dtms.Interbus.GenericInterbusDeviceDtm";
        private const string genericProfibusDeviceDtmProgId = "Landalia_GsdDtm.GsdConfigDTM.1";
        private const string genericProfinetDeviceDtmProgId = "BelneVel.Dtms.Profinet.GenericProfinetDeviceDtm";
        private const string gernericEthernetIPDeviceDtmProgId = "LandaliaGenericEDSDTM.DTMCore.1";
        private const string interbusCommunicationDtmProgId = "BelneVel.Dtms.Interbus.InterbusCommunicationDtm";
        private const string profibusCommunicationDtmProgId = "BelneVel.Dtms.ProfibusCP5614.ProfibusCP5614CommunicationDtm";
        private const string profinetCommunicationDtmProgId = "BelneVel.Dtms.Profinet.ProfinetCommunicationDtm";
        private const string staticDevicenetDeviceDtmProgId = "GenericDeviceNetDTM.DTMCore.1";
        private const string staticProfibusDeviceDtmProgId = "BelneVel.Dtms.ProfibusCP5614.StaticProfibusCP5614DeviceDtm";
        private const string statusMessage = "Installing Device Descriptions";

        /// <summary>
        /// Container handed in at construction; Install and ImportDeviceDescription do not use it.
        /// </summary>
        private readonly ISyritiaFdtContainer syritiaFdtContainer;
        /// <summary>
        /// Runs the import wizard in ImportDeviceDescription.
        /// </summary>
        private readonly IWizardProvider wizardProvider;

        public DeviceDescriptionInstaller(ISyritiaFdtContainer syritiaFdtContainer, IWizardProvider wizardProvider)
        {
            this.syritiaFdtContainer = syritiaFdtContainer;
            this.wizardProvider = wizardProvider;
        }

        public override string StatusMessage
        {
            get { return statusMessage; }
        }

        public override void Uninstall(string kopPath, IKopFileInfo kopFileInfo)
        {
        }

        public override void Install(ZipFile zipFile, string destinationPath, IKopFileInfo kopInfoToInstall)
        {
            // The extracted DeviceDescriptions root is the first returned path, or the nearest
            // folder of that name above it when the archive lists a file first.
            string tmpExtractPath = ExtractFromKop(devDescriptionPathInKop, destinationPath, zipFile).FirstOrDefault();
            // Null means no archive entry name started with DeviceDescriptions,
            // case-insensitively, so there is nothing to install.
            if (tmpExtractPath == null)
            {
                return;
            }

            // When the first returned path is a directory, it is taken as the root as it stands.
            var optionFolder = new DirectoryInfo(tmpExtractPath);
            if (!optionFolder.Exists)
            {
                // For a file path the search starts at the file's folder and climbs parents until
                // a folder named DeviceDescriptions is found, ignoring case:
                // dest\DeviceDescriptions\Vendor\a.xml gives Vendor, then DeviceDescriptions.
                optionFolder = new FileInfo(tmpExtractPath).Directory;
                while (optionFolder != null && !string.Equals(optionFolder.Name, devDescriptionPathInKop, StringComparison.OrdinalIgnoreCase))
                {
                    optionFolder = optionFolder.Parent;
                }
            }

            // Null here means no ancestor carried that name, so nothing is installed and nothing
            // is deleted.
            if (optionFolder == null || !optionFolder.Exists)
            {
                return;
            }

            try
            {
                // Every file at any depth below the root is passed in one call, whatever its
                // extension.
                FileInfo[] descriptions = optionFolder.GetFiles("*.*", SearchOption.AllDirectories);
                this.InstallCore(descriptions);
            }
            finally
            {
                // Recursive removal of the extracted root, so extracted description files do not
                // stay below the destination path once they have been handed on.
                DirectoryExtended.DeleteFailSafe(optionFolder.FullName, true);
            }
        }

        /// <summary>
        /// The wizard component and the DeviceDescription key are fixed strings, so every call goes
        /// to the same wizard.
        /// </summary>
        private IDictionary<object, object> ImportDeviceDescription(string descriptionPath)
        {
            // Each description file is imported through a silent run of the import wizard; descriptionPath is
            // passed as its only argument.
            return this.wizardProvider.RunWizardSilent("BelneVel.SignalConnection.ImportExportWizards.ImportExportWizardsComponent", "DeviceDescription", new object[] { descriptionPath });
        }
    }
}

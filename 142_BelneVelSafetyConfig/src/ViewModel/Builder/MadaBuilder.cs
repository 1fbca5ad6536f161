/*
 * Creates the model parameter data and machine data importer objects for the data model builders,
 * which pass their mada services factory in on each call. Both methods are virtual, so a subclass
 * can substitute other implementations while the builders keep calling through IMadaBuilder.
 */
namespace BelneVel.SafetyConfig.ViewModel.Builder
{
    using System;
    using Atoms.Device;
    using MadaConfiguration.Interfaces;
    using BelneVel.Interfaces.Safety;
    using SafetyConfig.Common;
    using SafetyConfig.Common.Descriptions;
    using SafetyConfig.ViewModel.Interfaces;
    using SafetyConfig.ViewModel.MachineDataModel;
    using SafetyConfig.ViewModel.MachineDataModel.MadaImporter;

    public class MadaBuilder : IMadaBuilder
    {
        public virtual IModelParamData BuildModelParamData(IMadaServicesFactory madaServicesFactory, IDeviceController controller, IBusDescriptionParser busDescriptionParser)
        {
            // No argument is checked here; whatever the caller passes, null included, goes
            // straight to ModelParamData.
            return new ModelParamData(madaServicesFactory, controller, busDescriptionParser);
        }

        public virtual IMachineDataImporter CreateMachineDataImporter(string dataDirectory, string configDirectory, IMadaServicesFactory madaServicesFactory, IKernelSystemProvider kernelSystemProvider, IBusDescriptionParser busDescriptionParser, IDeviceController deviceController, ISafetyMachineData machineData, ISafetyConfigData safetyConfigData)
        {
            // All eight arguments are checked up front, so a null fails here with its parameter
            // name rather than later inside the importer.
            if (dataDirectory == null)
            {
                throw new ArgumentNullException("dataDirectory");
            }

            if (configDirectory == null)
            {
                throw new ArgumentNullException("configDirectory");
            }

            if (madaServicesFactory == null)
            {
                throw new ArgumentNullException("madaServicesFactory");
            }

            if (kernelSystemProvider == null)
            {
                throw new ArgumentNullException("kernelSystemProvider");
            }

            if (busDescriptionParser == null)
            {
                throw new ArgumentNullException("busDescriptionParser");
            }

            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (machineData == null)
            {
                throw new ArgumentNullException("machineData");
            }

            if (safetyConfigData == null)
            {
                throw new ArgumentNullException("safetyConfigData");
            }

            // The builder passes itself as the last argument, so the importer holds this same
            // instance, including any subclass overrides.
            return new MachineDataImporter(machineData, deviceController, madaServicesFactory, busDescriptionParser, dataDirectory, configDirectory, kernelSystemProvider, safetyConfigData, this);
        }
    }
}

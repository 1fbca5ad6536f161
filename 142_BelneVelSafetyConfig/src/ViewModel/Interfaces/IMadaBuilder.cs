/*
 * Builds model parameter data and creates machine data importers, matching IDataModelBuilder's two
 * methods but with a Mada services factory passed explicitly to each call.
 */
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.Safety;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Interfaces;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Defines all public functions of the Mada builder.
    /// </summary>
    public interface IMadaBuilder
    {
        IModelParamData BuildModelParamData(IMadaServicesFactory madaServicesFactory, IDeviceController controller, IBusDescriptionParser busDescriptionParser);

        /// <summary>
        /// Takes the same directories and collaborators as the data model builder's importer
        /// factory, plus the services factory.
        /// </summary>
        IMachineDataImporter CreateMachineDataImporter(
            string dataDirectory,
            string configDirectory,
            IMadaServicesFactory madaServicesFactory,
            IKernelSystemProvider kernelSystemProvider,
            IBusDescriptionParser busDescriptionParser,
            IDeviceController deviceController,
            ISafetyMachineData machineData,
            ISafetyConfigData safetyConfigData);
    }
}

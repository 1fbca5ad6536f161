/*
 * Builds each section of the safety data model, namely axes, restricted-area braking, common,
 * machine, space and tool data, from a view model and mediator, and also builds model parameters
 * and a machine data importer.
 */
using BelneVel.Atoms.Device;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Interfaces;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IDataModelBuilder
    {
        /// <summary>
        /// Only axis and common data also take the device controller; the other section builders
        /// need just the view model and mediator.
        /// </summary>
        ISafetyAxisData BuildAxisData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator, IDeviceController deviceController);
        ISafetyBrakeBeforeRestrictedAreasData BuildBrakeBeforeRestrictedAreasData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator);
        ICommonSafetyData BuildCommonParamData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator, IDeviceController deviceController);
        ISafetyMachineData BuildMachineData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator);
        IModelParamData BuildModelParamData(IDeviceController controller, IBusDescriptionParser busDescriptionParser);
        ISafetySpaceData BuildSpaceData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator);
        ISafetyToolData BuildToolData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator);
        /// <summary>
        /// Creates an importer over the given data and configuration directories that works against
        /// the supplied machine data and configuration data.
        /// </summary>
        IMachineDataImporter CreateMachineDataImporter(
            string dataDirectory, 
            string configDirectory,
            IKernelSystemProvider kernelSystemProvider,
            IBusDescriptionParser busDescriptionParser,
            IDeviceController deviceController, 
            ISafetyMachineData machineData,
            ISafetyConfigData safetyConfigData);
    }
}

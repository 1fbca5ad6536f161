/*
 * Assembles the 82 set of safety configuration data models behind IDataModelBuilder: each Build
 * method creates one model wired to the view model and to the parameter access and metadata that
 * the mediator holds. Model-parameter data and machine data importers are not built here but
 * handed on to the injected madaBuilder together with the stored madaServicesFactory. Machine,
 * axis and space data read earlier results from the view model at call time, so common data, then
 * machine data, then axis data should be built and assigned to the view model before the methods
 * that read them.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Logging;
using BelneVel.Interfaces.Safety;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Common.Descriptions;
using BelneVel.SafetyConfig.Infrastructure;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel;
using BelneVel.SafetyConfig.ViewModel.BrakeBeforeRestrictedAreasDataModel;
using BelneVel.SafetyConfig.ViewModel.CommonDataModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel;
using BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel;
using BelneVel.SafetyConfig.ViewModel.ToolMonitoringModel;

namespace BelneVel.SafetyConfig.ViewModel.Builder
{
    public class DataModelBuilder82 : IDataModelBuilder
    {
        /// <summary>
        /// Receives every model-parameter and importer request, with madaServicesFactory passed
        /// along on each call.
        /// </summary>
        private readonly IMadaBuilder madaBuilder;
        private readonly IMadaServicesFactory madaServicesFactory;
        private readonly ICommunicationInterface communicationInterface;

        public DataModelBuilder82(
            IMadaBuilder madaBuilder, 
            IMadaServicesFactory madaServicesFactory, 
            ICommunicationInterface communicationInterface)
        {
            // The three checks run before any field is assigned, so a constructed builder holds no
            // null dependency and each exception names its parameter.
            if (madaBuilder == null)
            {
                throw new ArgumentNullException(nameof(madaBuilder));
            }

            if (madaServicesFactory == null)
            {
                throw new ArgumentNullException(nameof(madaServicesFactory));
            }

            if (communicationInterface == null)
            {
                throw new ArgumentNullException(nameof(communicationInterface));
            }

            this.madaBuilder = madaBuilder;
            this.madaServicesFactory = madaServicesFactory;
            this.communicationInterface = communicationInterface;
        }

        public IModelParamData BuildModelParamData(IDeviceController controller, IBusDescriptionParser busDescriptionParser)
        {
             return this.madaBuilder.BuildModelParamData(this.madaServicesFactory, controller, busDescriptionParser);
        }

        public IMachineDataImporter CreateMachineDataImporter(string dataDirectory, string configDirectory, IKernelSystemProvider kernelSystemProvider, IBusDescriptionParser busDescriptionParser, IDeviceController deviceController, ISafetyMachineData machineData, ISafetyConfigData safetyConfigData)
        {
            return this.madaBuilder.CreateMachineDataImporter(dataDirectory, configDirectory, this.madaServicesFactory, kernelSystemProvider, busDescriptionParser, deviceController, machineData, safetyConfigData);
        }

        public ISafetyAxisData BuildAxisData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator, IDeviceController deviceController)
        {
            // Machine data comes from the view model, so BuildMachineData's result should already
            // be assigned there.
            return new AxisMonitoring82(viewModel, viewModel.MachineData, mediator.ParameterAccess, mediator.Data);
        }

        public ISafetyBrakeBeforeRestrictedAreasData BuildBrakeBeforeRestrictedAreasData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            return new BrakeBeforeRestrictedAreasData852(viewModel);
        }

        /// <summary>
        /// The only virtual member here, so a derived builder can replace the common-data model.
        /// </summary>
        public virtual ICommonSafetyData BuildCommonParamData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator, IDeviceController deviceController)
        {
            // Each call gives its model new enum and double repositories.
            EnumParameterRepository enumParamProvider = new EnumParameterRepository();
            DoubleParameterRepository doubleParamProvider = new DoubleParameterRepository();
            CommonParamData82 commonParamData = new CommonParamData82(viewModel, enumParamProvider, doubleParamProvider, deviceController, this.communicationInterface);
            // The model is filled from the mediator's parameter access and data before it is
            // returned, with both flags passed as true.
            commonParamData.UpdateParameterObject(mediator.ParameterAccess, mediator.Data, true, true);
            return commonParamData;
        }

        public ISafetyMachineData BuildMachineData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            MachineData82 machineData = new MachineData82(viewModel);
            // The value returned is InitializeFromParameter's result, not necessarily the new
            // instance; it reads viewModel.CommonData, which BuildCommonParamData supplies.
            return machineData.InitializeFromParameter(viewModel.CommonData, mediator.ParameterAccess, mediator.Data);
        }

        public ISafetySpaceData BuildSpaceData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            // AxisData is dereferenced directly, so reading Axes throws NullReferenceException
            // until axis data is assigned; every call makes a new ConvexHull.
            return new SpaceData82(viewModel, viewModel.AxisData.Axes, mediator.ParameterAccess, mediator.Data, viewModel.MachineData, new ConvexHull());
        }

        public ISafetyToolData BuildToolData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            return new ToolMonitoring83(viewModel, mediator.ParameterAccess, mediator.Data);
        }
    }
}

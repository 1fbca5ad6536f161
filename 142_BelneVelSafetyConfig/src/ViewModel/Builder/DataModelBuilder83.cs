/*
 * Builds the same set of safety configuration data models as DataModelBuilder, but uses the
 * 83-suffixed common, machine and tool types. Its brake-before-restricted-areas model is created
 * from the view model alone. The mada services factory is required at construction and cannot be
 * replaced, so every method that uses it has one. Machine data reads viewModel.CommonData, axis
 * data reads viewModel.MachineData and space data reads viewModel.AxisData.Axes, so those models
 * must be built in that order.
 */
namespace BelneVel.SafetyConfig.ViewModel.Builder
{
    using System;
    using Atoms;
    using Atoms.Device;
    using Syritia.Components;
    using Common.BusConfiguration;
    using Parameters;
    using MadaConfiguration.Interfaces;
    using SafetyConfig.Common.Descriptions;
    using SafetyConfig.Infrastructure;
    using SafetyConfig.Interfaces;
    using SafetyConfig.ViewModel.AxisMonitoringModel;
    using SafetyConfig.ViewModel.BrakeBeforeRestrictedAreasDataModel;
    using SafetyConfig.ViewModel.CommonDataModel;
    using SafetyConfig.ViewModel.Interfaces;
    using SafetyConfig.ViewModel.MachineDataModel;
    using SafetyConfig.ViewModel.SpaceMonitoringModel;
    using SafetyConfig.ViewModel.ToolMonitoringModel;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;

    public class DataModelBuilder83 : IDataModelBuilder
    {
        private readonly IAxisListViewProvider axisListViewProvider;

        private readonly ICommunicationInterface communicationInterface;

        private readonly IMadaBuilder madaBuilder;

        private readonly IMadaServicesFactory madaServicesFactory;
        /// <summary>
        /// Every argument except axisListViewProvider is null-checked; the provider is passed
        /// unchecked to AxisMonitoring and SpaceData.
        /// </summary>
        public DataModelBuilder83(IMadaBuilder madaDataBuilder, IAxisListViewProvider axisListViewProvider, IMadaServicesFactory madaServicesFactory, ICommunicationInterface communicationInterface)
        {
            if (madaDataBuilder == null)
            {
                throw new ArgumentNullException("madaDataBuilder");
            }

            if (madaServicesFactory == null)
            {
                throw new ArgumentNullException("madaServicesFactory");
            }

            if (communicationInterface == null)
            {
                throw new ArgumentNullException("communicationInterface");
            }

            this.madaBuilder = madaDataBuilder;
            this.axisListViewProvider = axisListViewProvider;
            this.madaServicesFactory = madaServicesFactory;
            this.communicationInterface = communicationInterface;
        }

        public ISafetyAxisData BuildAxisData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator, IDeviceController deviceController)
        {
            // No regulator is created without a project in the object store, and the axis factory
            // then gets null.
            ValueDataDefaultValueRegulator defaultValueRegulator = mediator.ExistsProjectInObjectStore ? new ValueDataDefaultValueRegulator(mediator.ParameterAccess) : null;
            SafetyAxisFactory safetyAxisFactory = new SafetyAxisFactory(viewModel, viewModel.MachineData, defaultValueRegulator);

            SafetyDrivesToAxesMapper safetyDrivesToAxesMapper = new SafetyDrivesToAxesMapper();
            // The throw expression turns a null result from the factory into a missing
            // IMadaServices error before the element access is built. Unlike
            // DataModelBuilder.BuildAxisData, no import call is made on the services here.
            AtomsElementAccess dataAccess = new AtomsElementAccess(this.madaServicesFactory.GetMadaServices(deviceController) ?? throw new ServiceNotFoundException("IMadaServices"), deviceController);

            return new AxisMonitoring(viewModel, safetyAxisFactory, safetyDrivesToAxesMapper, dataAccess, mediator.ParameterAccess, mediator.Data, this.axisListViewProvider);
        }

        public ISafetyBrakeBeforeRestrictedAreasData BuildBrakeBeforeRestrictedAreasData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            // The mediator argument is not used; this model is created from the view model only.
            return new BrakeBeforeRestrictedAreasData852(viewModel);
        }

        public virtual ICommonSafetyData BuildCommonParamData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator, IDeviceController deviceController)
        {
            EnumParameterRepository enumerationRepository = new EnumParameterRepository();
            DoubleParameterRepository doubleParameterRepository = new DoubleParameterRepository();
            CommonParamData83 commonParamData = new CommonParamData83(viewModel, enumerationRepository, doubleParameterRepository, deviceController, this.communicationInterface);

            // The common data is filled from the mediator's parameter access and data before it is
            // returned.
            commonParamData.UpdateParameterObject(mediator.ParameterAccess, mediator.Data, true, true);

            return commonParamData;
        }

        public ISafetyMachineData BuildMachineData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            MachineData83 machineData = new MachineData83(viewModel, this.madaServicesFactory);
            // Returns the result of InitializeFromParameter, which reads viewModel.CommonData, so
            // common data must exist first.
            return machineData.InitializeFromParameter(viewModel.CommonData, mediator.ParameterAccess, mediator.Data);
        }

        public ISafetySpaceData BuildSpaceData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            // Reads viewModel.AxisData.Axes, so BuildAxisData must have run and its result must be
            // set on the view model.
            return new SpaceData(viewModel, viewModel.AxisData.Axes, mediator.ParameterAccess, mediator.Data, new ConvexHull(), this.axisListViewProvider);
        }

        public ISafetyToolData BuildToolData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            return new ToolMonitoring83(viewModel, mediator.ParameterAccess, mediator.Data);
        }

        public IModelParamData BuildModelParamData(IDeviceController controller, IBusDescriptionParser busDescriptionParser)
        {
            // The builder's own factory is passed on, so model parameter data and importers use
            // the same factory as axis and machine data.
            return this.madaBuilder.BuildModelParamData(this.madaServicesFactory, controller, busDescriptionParser);
        }

        public IMachineDataImporter CreateMachineDataImporter(string dataDirectory, string configDirectory, IKernelSystemProvider kernelSystemProvider, IBusDescriptionParser busDescriptionParser, IDeviceController deviceController, ISafetyMachineData machineData, ISafetyConfigData safetyConfigData)
        {
            return this.madaBuilder.CreateMachineDataImporter(dataDirectory, configDirectory, this.madaServicesFactory, kernelSystemProvider, busDescriptionParser, deviceController, machineData, safetyConfigData);
        }
    }
}

/*
 * Assembles the 852 set of safety configuration data models behind IDataModelBuilder, mostly as
 * the 82 builder does but with its own model classes and a composed axis model. BuildAxisData
 * combines a safety axis factory, a drives-to-axes mapper and element access over the controller's
 * mada services into an AxisMonitoring. The axis list view provider reaches both the axis and the
 * space model, and madaServicesFactory also reaches the machine data model. Machine, axis and
 * space data read earlier results off the view model, so common, machine and axis data should be
 * assigned in that order first.
 */
using System;
using Syritia.Components;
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
using BelneVel.SafetyConfig.Parameters;
using BelneVel.SafetyConfig.ViewModel.AxisMonitoringModel;
using BelneVel.SafetyConfig.ViewModel.BrakeBeforeRestrictedAreasDataModel;
using BelneVel.SafetyConfig.ViewModel.CommonDataModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.MachineDataModel;
using BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel;
using BelneVel.SafetyConfig.ViewModel.ToolMonitoringModel;

namespace BelneVel.SafetyConfig.ViewModel.Builder
{
    public class DataModelBuilder852 : IDataModelBuilder
    {
        private readonly IMadaBuilder madaBuilder;
        /// <summary>
        /// Given to both the axis and the space model, so they work with the same provider.
        /// </summary>
        private readonly IAxisListViewProvider axisListViewProvider;
        /// <summary>
        /// Used three ways: looked up per controller for axis data, handed to the machine data
        /// model, and forwarded to madaBuilder.
        /// </summary>
        private readonly IMadaServicesFactory madaServicesFactory;
        private readonly ICommunicationInterface communicationInterface;

        public DataModelBuilder852(
            IMadaBuilder madaDataBuilder, 
            IAxisListViewProvider axisListViewProvider,
            IMadaServicesFactory madaServicesFactory,
            ICommunicationInterface communicationInterface)
        {
            // madaDataBuilder, madaServicesFactory and communicationInterface are checked before
            // any field is set; each ArgumentNullException names its parameter.
            if (madaDataBuilder == null)
            {
                throw new ArgumentNullException(nameof(madaDataBuilder));
            }

            if (madaServicesFactory == null)
            {
                throw new ArgumentNullException(nameof(madaServicesFactory));
            }

            if (communicationInterface == null)
            {
                throw new ArgumentNullException(nameof(communicationInterface));
            }

            // The argument named madaDataBuilder becomes the madaBuilder field that the two
            // delegating methods use.
            this.madaBuilder = madaDataBuilder;
            this.axisListViewProvider = axisListViewProvider;
            this.madaServicesFactory = madaServicesFactory;
            this.communicationInterface = communicationInterface;
        }

        /// <summary>
        /// Builds the axis model from a SafetyAxisFactory over the view model's current machine
        /// data, a new drives-to-axes mapper and an AtomsElementAccess over the controller's mada
        /// services; if GetMadaServices returns null, ServiceNotFoundException is thrown and no
        /// model is created.
        /// </summary>
        public ISafetyAxisData BuildAxisData(
            ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator, IDeviceController deviceController)
        {
            // create an instance of SafetyAxisFaxtory
            SafetyAxisFactory safetyAxisFactory = new SafetyAxisFactory(viewModel, viewModel.MachineData, null);

            // create an instance of mapping drives to axes
            SafetyDrivesToAxesMapper safetyDrivesToAxesMapper = new SafetyDrivesToAxesMapper();

            // create an instance of axis parameter view
            AtomsElementAccess atomsElementAccess = new AtomsElementAccess(
                this.madaServicesFactory.GetMadaServices(deviceController) ?? throw new ServiceNotFoundException("IMadaServices"), deviceController);

            //create an instance of axis monitoring
            return new AxisMonitoring(
                viewModel, 
                safetyAxisFactory, 
                safetyDrivesToAxesMapper,
                atomsElementAccess, 
                mediator.ParameterAccess, 
                mediator.Data, this.axisListViewProvider);
        }

        public ISafetyBrakeBeforeRestrictedAreasData BuildBrakeBeforeRestrictedAreasData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            return new BrakeBeforeRestrictedAreasData852(viewModel);
        }

        /// <summary>
        /// Unlike the 82 builder this is not virtual and builds CommonParamData; it too gets new
        /// repositories and is filled with both flags true before returning.
        /// </summary>
        public ICommonSafetyData BuildCommonParamData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator, IDeviceController deviceController)
        {
            EnumParameterRepository enumParamProvider = new EnumParameterRepository();
            DoubleParameterRepository doubleParamProvider = new DoubleParameterRepository();
            CommonParamData commonParamData = new CommonParamData(viewModel, enumParamProvider, doubleParamProvider, deviceController, this.communicationInterface);
            commonParamData.UpdateParameterObject(mediator.ParameterAccess, mediator.Data, true, true);
            return commonParamData;
        }

        public ISafetyMachineData BuildMachineData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            MachineDataModel.MachineData machineData = new MachineDataModel.MachineData(viewModel, this.madaServicesFactory);
            // Returns InitializeFromParameter's result, which draws on viewModel.CommonData, so
            // common data should be assigned first.
            return machineData.InitializeFromParameter(viewModel.CommonData, mediator.ParameterAccess, mediator.Data);
        }

        public ISafetySpaceData BuildSpaceData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            // Gets the axis list view provider rather than machine data, unlike SpaceData82;
            // reading Axes throws NullReferenceException while AxisData is null.
            return new SpaceData(viewModel, viewModel.AxisData.Axes, mediator.ParameterAccess, mediator.Data, new ConvexHull(), this.axisListViewProvider);
        }

        public ISafetyToolData BuildToolData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            return new ToolMonitoring(viewModel, mediator.ParameterAccess, mediator.Data);
        }

        /// <summary>
        /// Same delegation as the 82 builder: madaBuilder does the work with the stored factory.
        /// </summary>
        public IModelParamData BuildModelParamData(IDeviceController controller, IBusDescriptionParser busDescriptionParser)
        {
            return this.madaBuilder.BuildModelParamData(this.madaServicesFactory, controller, busDescriptionParser);
        }

        public IMachineDataImporter CreateMachineDataImporter(string dataDirectory, string configDirectory, IKernelSystemProvider kernelSystemProvider, IBusDescriptionParser busDescriptionParser, IDeviceController deviceController, ISafetyMachineData machineData, ISafetyConfigData safetyConfigData)
        {
            return this.madaBuilder.CreateMachineDataImporter(dataDirectory, configDirectory, this.madaServicesFactory, kernelSystemProvider, busDescriptionParser, deviceController, machineData, safetyConfigData);
        }
    }
}

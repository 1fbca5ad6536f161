/*
 * Assembles the safety configuration data models (axis, common, machine, space, tool and
 * brake-before-restricted-area data) from a view model and the mediator's parameter access and
 * data. Model parameter data and machine data importers are delegated to an IMadaBuilder. Several
 * builders read what an earlier one left on the view model: machine data reads
 * viewModel.CommonData, axis data reads viewModel.MachineData, and space data reads
 * viewModel.AxisData.Axes. Common, machine, axis and space data must therefore be built in that
 * order. The mada services factory is needed by the axis, machine, model-parameter and importer
 * methods, but it may be set after construction.
 */
namespace BelneVel.SafetyConfig.ViewModel.Builder
{
    using System;
    using CoreUtil.Attributes;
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

    public class DataModelBuilder : IDataModelBuilder
    {
        private readonly IAxisListViewProvider axisListViewProvider;

        private readonly ICommunicationInterface communicationInterface;

        private readonly IMadaBuilder madaBuilder;
        /// <summary>
        /// Not readonly, and null after the three-argument constructor. The four-argument
        /// constructor or SetMadaServicesFactory must supply it before any method that uses it
        /// runs.
        /// </summary>
        private IMadaServicesFactory madaServicesFactory;
        /// <summary>
        /// The axis list view provider may be null; it is only passed on to AxisMonitoring and
        /// SpaceData.
        /// </summary>
        public DataModelBuilder(IMadaBuilder madaDataBuilder, [CanBeNull] IAxisListViewProvider axisListViewProvider, ICommunicationInterface communicationInterface)
        {
            if (madaDataBuilder == null)
            {
                throw new ArgumentNullException("madaDataBuilder");
            }

            if (communicationInterface == null)
            {
                throw new ArgumentNullException("communicationInterface");
            }

            this.madaBuilder = madaDataBuilder;
            this.axisListViewProvider = axisListViewProvider;
            this.communicationInterface = communicationInterface;
        }

        /// <summary>
        /// Chains to the three-argument constructor, so those null checks run first; only then is
        /// the factory checked and stored.
        /// </summary>
        public DataModelBuilder(IMadaBuilder madaDataBuilder, [CanBeNull] IAxisListViewProvider axisListViewProvider, IMadaServicesFactory madaServicesFactory, ICommunicationInterface communicationInterface) : this(madaDataBuilder, axisListViewProvider, communicationInterface)
        {
            if (madaServicesFactory == null)
            {
                throw new ArgumentNullException("madaServicesFactory");
            }

            this.madaServicesFactory = madaServicesFactory;
        }
        public ISafetyAxisData BuildAxisData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator, IDeviceController deviceController)
        {
            // A regulator is only created when the mediator has a project in the object store;
            // otherwise the axis factory receives null.
            ValueDataDefaultValueRegulator defaultValueRegulator = mediator.ExistsProjectInObjectStore ? new ValueDataDefaultValueRegulator(mediator.ParameterAccess) : null;
            SafetyAxisFactory safetyAxisFactory = new SafetyAxisFactory(viewModel, viewModel.MachineData, defaultValueRegulator);

            SafetyDrivesToAxesMapper safetyDrivesToAxesMapper = new SafetyDrivesToAxesMapper();

            // A null result from the factory is reported as a missing IMadaServices service rather
            // than passed on.
            IMadaServices madaServices = this.madaServicesFactory.GetMadaServices(deviceController);
            if (madaServices == null)
            {
                throw new ServiceNotFoundException("IMadaServices");
            }

            AtomsElementAccess dataAccess = new AtomsElementAccess(madaServices, deviceController);
            // Called on the services after the element access wraps them and before AxisMonitoring
            // is constructed with that access.
            madaServices.ImportDollarMachineDatMames();
            return new AxisMonitoring(viewModel, safetyAxisFactory, safetyDrivesToAxesMapper, dataAccess, mediator.ParameterAccess, mediator.Data, this.axisListViewProvider);
        }

        public ISafetyBrakeBeforeRestrictedAreasData BuildBrakeBeforeRestrictedAreasData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            return new BrakeBeforeRestrictedAreasData(viewModel, new BrakeBeforeRestrictedAreasUpdater(), mediator.ParameterAccess, mediator.Data);
        }

        public virtual ICommonSafetyData BuildCommonParamData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator, IDeviceController deviceController)
        {
            EnumParameterRepository enumerationRepository = new EnumParameterRepository();
            DoubleParameterRepository doubleParameterRepository = new DoubleParameterRepository();
            CommonParamData commonParamData = new CommonParamData(viewModel, enumerationRepository, doubleParameterRepository, deviceController, this.communicationInterface);

            // The common data is filled from the mediator's parameter access and data before it is
            // returned.
            commonParamData.UpdateParameterObject(mediator.ParameterAccess, mediator.Data, true, true);

            return commonParamData;
        }

        public ISafetyMachineData BuildMachineData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            MachineData machineData = new MachineData(viewModel, this.madaServicesFactory);
            // Returns the result of InitializeFromParameter rather than machineData itself; it
            // reads viewModel.CommonData, which must already be built.
            return machineData.InitializeFromParameter(viewModel.CommonData, mediator.ParameterAccess, mediator.Data);
        }

        public ISafetySpaceData BuildSpaceData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            // Reads viewModel.AxisData.Axes, so axis data must already be set on the view model.
            return new SpaceData(viewModel, viewModel.AxisData.Axes, mediator.ParameterAccess, mediator.Data, new ConvexHull(), this.axisListViewProvider);
        }

        public ISafetyToolData BuildToolData(ISafetyConfigBaseVM viewModel, ISafetyConfigMediator mediator)
        {
            return new ToolMonitoring(viewModel, mediator.ParameterAccess, mediator.Data);
        }

        public IModelParamData BuildModelParamData(IDeviceController controller, IBusDescriptionParser busDescriptionParser)
        {
            return this.madaBuilder.BuildModelParamData(this.madaServicesFactory, controller, busDescriptionParser);
        }

        public IMachineDataImporter CreateMachineDataImporter(string dataDirectory, string configDirectory, IKernelSystemProvider kernelSystemProvider, IBusDescriptionParser busDescriptionParser, IDeviceController deviceController, ISafetyMachineData machineData, ISafetyConfigData safetyConfigData)
        {
            return this.madaBuilder.CreateMachineDataImporter(dataDirectory, configDirectory, this.madaServicesFactory, kernelSystemProvider, busDescriptionParser, deviceController, machineData, safetyConfigData);
        }

        /// <summary>
        /// Replaces the factory at any time, including with null; later calls use whichever factory
        /// is set at that point.
        /// </summary>
        public void SetMadaServicesFactory(IMadaServicesFactory theMadaServicesFactory)
        {
            this.madaServicesFactory = theMadaServicesFactory;
        }
    }
}

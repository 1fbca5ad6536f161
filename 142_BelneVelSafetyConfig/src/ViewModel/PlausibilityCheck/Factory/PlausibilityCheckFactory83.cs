/*
 * Builds the plausibility checks from the same dependencies as the first factory, minus the data
 * and config directories. The constructor validates and stores them and creates one
 * RangeMonitoringParameter and one SoftwareOptionsParameter83, which the getters share. Each
 * property read creates a fresh check and parameters object and reads the view model's CommonData
 * and AxisData at that time. CustomerInterface, MasteringTestInputAtCabinet, RescueSystemEnabled
 * and SecondBrakeEnabled return an EvaluatesAlwaysToTruePlausibility built with no arguments, and
 * the Cartesian check gets empty strings in place of directories.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Factory
{
	/// <summary>
	/// It differs from the first factory only in the four EvaluatesAlwaysToTruePlausibility
	/// properties and in the empty directory arguments.
	/// </summary>
	public class PlausibilityCheckFactory83 : IPlausibilityCheckFactory
	{
		/// <summary>
		/// Every argument except landaliaEnvironment must be non-null, or ArgumentNullException is
		/// thrown with that parameter's name. landaliaEnvironment is stored as given and reaches
		/// only the adjustment reference and Cartesian monitoring parameters.
		/// </summary>
		public PlausibilityCheckFactory83(ISafetyConfigBaseVM viewModel, IDeviceController deviceController,
										  ISafetyMachineDataService safetyMachineDataService,
										  ISafetyProductService safetyProductService, LandaliaEnvironment landaliaEnvironment,
										  ICommunicationInterface communicationInterface, IKernelSystemProvider kernelSystemProvider)
		{
			// The null checks follow the parameter list, so the exception names the first null
			// argument in that order.
			if (viewModel == null)
				throw new ArgumentNullException("viewModel");
			if (deviceController == null)
				throw new ArgumentNullException("deviceController");
			if (safetyMachineDataService == null)
				throw new ArgumentNullException("safetyMachineDataService");
			if (safetyProductService == null)
				throw new ArgumentNullException("safetyProductService");
			if (communicationInterface == null)
				throw new ArgumentNullException("communicationInterface");
			if (kernelSystemProvider == null)
				throw new ArgumentNullException("kernelSystemProvider");

			// Fields are set only after every null check has passed.
			ViewModel = viewModel;
			this.deviceController = deviceController;
			this.safetyMachineDataService = safetyMachineDataService;
			this.safetyProductService = safetyProductService;
			this.landaliaEnvironment = landaliaEnvironment;
			this.communicationInterface = communicationInterface;
			this.kernelSystemProvider = kernelSystemProvider;
			// The range parameter goes to AxisMonitoring, AxisSpace, SafetyOption and the four
			// MonitoringSpaces checks. The options object goes to
			// MonitoringSpacesActivationByInput and PeripheralContactor.
			rangeMonitoringParameter = new RangeMonitoringParameter();
			softwareOptionsParameter83 = new SoftwareOptionsParameter83();
		}

		/// <summary>
		/// Every read creates a new check, so callers must keep a returned check if they need the
		/// same instance again.
		/// </summary>
		public IPlausibilityCheck AdjustmentReferencePlausibility
		{
			get
			{
				return
					new AdjustmentReferencePlausibility(new AdjustmentReferencePlausibilityParameters(ViewModel,
																					 				 landaliaEnvironment));
			}
		}

		public IPlausibilityCheck AxisMonitoringPlausibility
		{
			get
			{
				return
					new AxisMonitoringPlausibility(new AxisMonitoringPlausibilityParameters(ViewModel,
																					 		 rangeMonitoringParameter,
																					 		 communicationInterface));
			}
		}

		public IPlausibilityCheck AxisSpacePlausibility
		{
			get
			{
				return
					new AxisSpacePlausibility(new AxisSpacePlausibilityParameters(ViewModel, rangeMonitoringParameter));
			}
		}

		public IPlausibilityCheck BrakeBeforeRestrictedAreasPlausibility
		{
			get
			{
				return
					new BrakeBeforeRestrictedAreasPlausibility(new BrakeBeforeRestrictedAreasPlausibilityParameters(
					                                           	ViewModel));
			}
		}

		public IPlausibilityCheck CartesianMonitoringEnabledPlausibility
		{
			get
			{
				// This factory takes no directories, so both directory arguments are string.Empty.
				// The other arguments match those of the first factory.
				return
					new CartesianMonitoringEnabledPlausibility(
						new CartesianMonitoringEnabledPlausibilityParameters(deviceController,
																			 ViewModel.CommonData, ViewModel.AxisData,
																			 landaliaEnvironment, kernelSystemProvider,
																			 safetyMachineDataService,
																			 string.Empty,
																			 string.Empty));
			}
		}

		public IPlausibilityCheck CellSpacePlausibility
		{
			get
			{
				// A new ConvexHull is made for each read, so every cell space check has its own
				// hull.
				return
					new CellSpacePlausibility(new CellSpacePlausibilityParameters(ViewModel, new ConvexHull()));
			}
		}

		public IPlausibilityCheck CommonParametersPlausibility
		{
			get
			{
				// Built from the device controller, the communication interface and the product
				// service, with nothing from the view model.
				return
					new CommonParametersPlausibility(new CommonParametersPlausibilityParameters(deviceController,
					                                                                            communicationInterface,
					                                                                            safetyProductService));
			}
		}

		public IPlausibilityCheck CustomerInterfacePlausibility
		{
			// Unlike in the first factory, this property gets no options object or device data.
			// Nothing stored by the constructor reaches this object.
			get { return new EvaluatesAlwaysToTruePlausibility(); }
		}

		public IPlausibilityCheck CustomerKinematicPlausibility
		{
			get
			{
				// One of the two getters that use the machine data service, the other being the
				// Cartesian check.
				return
					new CustomerKinematicPlausibility(new CustomerKinematicPlausibilityParameters(deviceController,
																					 			 safetyMachineDataService,
																					 			 safetyProductService));
			}
		}

		public IPlausibilityCheck DuplicateNamesPlausibility
		{
			get { return new DuplicateNamesPlausibility(new DuplicateNamesPlausibilityParameters(ViewModel)); }
		}

		public IPlausibilityCheck InvalidDataValuesPlausibility
		{
			get
			{
				return
					new InvalidDataValuesPlausibility(new InvalidDataValuesPlausibilityParameters(ViewModel));
			}
		}

		public IPlausibilityCheck MasteringTestInputAtCabinetPlausibility
		{
			// Returns an argument-free object here, where the first factory builds a real check
			// with a new SopGlobalParameter.
			get { return new EvaluatesAlwaysToTruePlausibility(); }
		}

		public IPlausibilityCheck MonitoringSpacesActivationByInputPlausibility
		{
			get
			{
				return
					new MonitoringSpacesActivationByInputPlausibility(
						new MonitoringSpacesActivationByInputPlausibilityParameters(ViewModel, softwareOptionsParameter83,
						                                                            rangeMonitoringParameter,
						                                                            communicationInterface));
			}
		}

		public IPlausibilityCheck MonitoringSpacesPlausibility
		{
			get
			{
				return
					new MonitoringSpacesPlausibility(new MonitoringSpacesPlausibilityParameters(ViewModel,
					                                                                            rangeMonitoringParameter));
			}
		}

		public IPlausibilityCheck MonitoringSpacesPlausibilitySphereAndVelocityRelated
		{
			get
			{
				return
					new MonitoringSpacesPlausibilitySphereAndVelocityRelated(
						new MonitoringSpacesPlausibilitySphereAndVelocityRelatedParameters(ViewModel,
						                                                                   rangeMonitoringParameter));
			}
		}

		public IPlausibilityCheck MonitoringSpacesSpeedRobotStopsPlausibility
		{
			get
			{
				return
					new MonitoringSpacesSpeedRobotStopsPlausibility(
						new MonitoringSpacesSpeedRobotStopsPlausibilityParameters(ViewModel, rangeMonitoringParameter));
			}
		}

		public IPlausibilityCheck MultipleOptionsPlausibility
		{
			get
			{
				return
					new MultipleOptionsPlausibility(new MultipleOptionsPlausibilityParameters(safetyProductService));
			}
		}

		public IPlausibilityCheck PeripheralContactorPlausibility
		{
			get
			{
				return
					new PeripheralContactorPlausibility(new PeripheralContactorPlausibilityParameters(deviceController,
																									  		ViewModel.CommonData,
																									  		softwareOptionsParameter83,
																									  		communicationInterface));
			}
		}

		public IPlausibilityCheck RescueSystemEnabledPlausibility
		{
			// Returns an argument-free object here, where the first factory passes the device
			// controller, CommonData, the communication interface and the product service.
			get { return new EvaluatesAlwaysToTruePlausibility(); }
		}

		public IPlausibilityCheck SafetyOptionPlausibility
		{
			get
			{
				return
					new SafetyOptionPlausibility(new SafetyOptionPlausibilityParameters(ViewModel,
					                                                                    rangeMonitoringParameter));
			}
		}

		public IPlausibilityCheck SecondBrakeEnabledPlausibility
		{
			get { return new EvaluatesAlwaysToTruePlausibility(); }
		}

		public IPlausibilityCheck ToolsPlausibility
		{
			get
			{
				return new ToolsPlausibility(new ToolsPlausibilityParameters(ViewModel, communicationInterface));
			}
		}

		public IPlausibilityCheck ToolsPlausibilityVelocityRelated
		{
			get
			{
				return
					new ToolsPlausibilityVelocityRelated(new ToolsPlausibilityVelocityRelatedParameters(ViewModel));
			}
		}

		/// <summary>
		/// Set once in the constructor. CommonParameters, CustomerKinematic and MultipleOptions are
		/// the only getters that never read it.
		/// </summary>
		public ISafetyConfigBaseVM ViewModel { get; }

		#region Fields

		/// <summary>
		/// Reaches AxisMonitoring, CommonParameters, MonitoringSpacesActivationByInput,
		/// PeripheralContactor and Tools.
		/// </summary>
		private readonly ICommunicationInterface communicationInterface;
		/// <summary>
		/// Read by the Cartesian monitoring, common parameters, customer kinematic and peripheral
		/// contactor getters.
		/// </summary>
		private readonly IDeviceController deviceController;
		/// <summary>
		/// Read only by the Cartesian monitoring getter.
		/// </summary>
		private readonly IKernelSystemProvider kernelSystemProvider;
		private readonly LandaliaEnvironment landaliaEnvironment;
		private readonly IRangeMonitoringParameter rangeMonitoringParameter;
		private readonly ISafetyMachineDataService safetyMachineDataService;
		/// <summary>
		/// Passed to CommonParameters, CustomerKinematic and MultipleOptions.
		/// </summary>
		private readonly ISafetyProductService safetyProductService;
		/// <summary>
		/// Always holds a SoftwareOptionsParameter83 created by the constructor.
		/// </summary>
		private readonly ISoftwareOptionsParameter softwareOptionsParameter83;

		#endregion
	}
}

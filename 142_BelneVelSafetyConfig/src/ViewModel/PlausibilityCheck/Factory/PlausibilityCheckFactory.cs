/*
 * Builds the plausibility checks of a configuration on demand. Each check property creates a new
 * check object around a new parameters object, filled from the dependencies the constructor
 * stored. The constructor also creates one RangeMonitoringParameter and one
 * SoftwareOptionsParameter83. Every getter that needs them passes these same two instances, so all
 * checks from one factory share them. ViewModel.CommonData and ViewModel.AxisData are read when a
 * getter runs, not when the factory is built. Once the constructor has returned, the properties
 * can be read in any order and any number of times.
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
	/// Every one of its check properties returns a real check class, and it is the only factory
	/// here that stores data and config directories.
	/// </summary>
	public class PlausibilityCheckFactory : IPlausibilityCheckFactory
	{
		/// <summary>
		/// dataDirectory is required. configDirectory and landaliaEnvironment are stored as given,
		/// without a null check. A null in any other argument throws ArgumentNullException naming
		/// it. Both directories go only to the Cartesian monitoring parameters.
		/// </summary>
		public PlausibilityCheckFactory(ISafetyConfigBaseVM viewModel, IDeviceController deviceController,
										ISafetyMachineDataService safetyMachineDataService,
										ISafetyProductService safetyProductService, LandaliaEnvironment landaliaEnvironment,
										string dataDirectory, string configDirectory, ICommunicationInterface communicationInterface, IKernelSystemProvider kernelSystemProvider)
		{
			// The checks follow the parameter list in order, so when several arguments are null
			// the exception names the earliest one.
			if (viewModel == null)
				throw new ArgumentNullException("viewModel");
			if (deviceController == null)
				throw new ArgumentNullException("deviceController");
			if (safetyMachineDataService == null)
				throw new ArgumentNullException("safetyMachineDataService");
			if (safetyProductService == null)
				throw new ArgumentNullException("safetyProductService");
			if (dataDirectory == null)
				throw new ArgumentNullException("dataDirectory");
			if (communicationInterface == null)
				throw new ArgumentNullException("communicationInterface");
			if (kernelSystemProvider == null)
				throw new ArgumentNullException("kernelSystemProvider");

			// Fields are assigned only after every null check has passed.
			this.safetyMachineDataService = safetyMachineDataService;
			this.safetyProductService = safetyProductService;
			this.landaliaEnvironment = landaliaEnvironment;
			this.dataDirectory = dataDirectory;
			this.configDirectory = configDirectory;
			this.deviceController = deviceController;
			ViewModel = viewModel;
			this.communicationInterface = communicationInterface;
			this.kernelSystemProvider = kernelSystemProvider;
			// These two objects are created once per factory and are never replaced by any getter.
			// Any state they hold therefore carries over between all checks built from this
			// factory.
			rangeMonitoringParameter = new RangeMonitoringParameter();
			softwareOptionsParameter83 = new SoftwareOptionsParameter83();
		}

		/// <summary>
		/// Each read builds a new check and a new parameters object, as do the other check
		/// properties. Two reads never return the same instance, so a caller that needs one check
		/// must keep the result it got.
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
				// The range parameter passed here is the shared constructor instance, not a new
				// one.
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
				// CommonData and AxisData are taken from the view model at the moment of this
				// read. This is the only getter that uses kernelSystemProvider, dataDirectory and
				// configDirectory.
				return
					new CartesianMonitoringEnabledPlausibility(
						new CartesianMonitoringEnabledPlausibilityParameters(deviceController,
																			 ViewModel.CommonData, ViewModel.AxisData,
																			 landaliaEnvironment, kernelSystemProvider,
																			 safetyMachineDataService,
																			 dataDirectory,
																			 configDirectory));
			}
		}

		public IPlausibilityCheck CellSpacePlausibility
		{
			get
			{
				// A new ConvexHull is created on every read, so each cell space check gets its own
				// hull rather than a shared one.
				return
					new CellSpacePlausibility(new CellSpacePlausibilityParameters(ViewModel, new ConvexHull()));
			}
		}

		public IPlausibilityCheck CommonParametersPlausibility
		{
			get
			{
				// Takes nothing from the view model, only the device controller, the communication
				// interface and the product service.
				return
					new CommonParametersPlausibility(new CommonParametersPlausibilityParameters(deviceController,
					                                                                            communicationInterface,
					                                                                            safetyProductService));
			}
		}

		public IPlausibilityCheck CustomerInterfacePlausibility
		{
			get
			{
				// Gets the shared options object, the same one PeripheralContactor and
				// MonitoringSpacesActivationByInput receive.
				return
					new CustomerInterfacePlausibility(new CustomerInterfacePlausibilityParameters(deviceController,
					                                                                              ViewModel.CommonData,
					                                                                              softwareOptionsParameter83,
					                                                                              communicationInterface));
			}
		}

		public IPlausibilityCheck CustomerKinematicPlausibility
		{
			get
			{
				return
					new CustomerKinematicPlausibility(new CustomerKinematicPlausibilityParameters(deviceController,
																					 			 safetyMachineDataService,
																					 			 safetyProductService));
			}
		}

		public IPlausibilityCheck DuplicateNamesPlausibility
		{
			// Gets only the view model, so it is built from the view model's data alone.
			get { return new DuplicateNamesPlausibility(new DuplicateNamesPlausibilityParameters(ViewModel)); }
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
			get
			{
				// Passes the device controller, CommonData, the communication interface and the
				// product service, in that order.
				return
					new RescueSystemEnabledPlausibility(new RescueSystemEnabledPlausibilityParameters(deviceController
						                                                                                  , ViewModel.
						                                                                                  	CommonData,
					                                                                                  communicationInterface,
					                                                                                  safetyProductService));
			}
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
			get
			{
				// A new SopGlobalParameter is made on each read instead of being kept in a field
				// like the range and options parameters.
				return
					new MasteringTestInputAtCabinetPlausibility(
						new MasteringTestInputAtCabinetPlausibilityParameters(deviceController, ViewModel.CommonData,
						                                                      new SopGlobalParameter(),
						                                                      communicationInterface, safetyProductService));
			}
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
				// Receives only the product service from this factory.
				return
					new MultipleOptionsPlausibility(new MultipleOptionsPlausibilityParameters(safetyProductService));
			}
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
			get
			{
				// Gets the same four arguments, in the same order, as the rescue system check
				// above.
				return
					new SecondBrakeEnabledPlausibility(new SecondBrakeEnabledPlausibilityParameters(deviceController, ViewModel.CommonData, communicationInterface, safetyProductService));
			}
		}

		public IPlausibilityCheck ToolsPlausibility
		{
			get
			{
				// Gets the view model and the communication interface. The velocity related tools
				// check below gets only the view model.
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
		/// Set once in the constructor and read by most getters. CommonParameters,
		/// CustomerKinematic and MultipleOptions do not use it.
		/// </summary>
		public ISafetyConfigBaseVM ViewModel { get; }

		#region Fields

		/// <summary>
		/// Passed to AxisMonitoring, CommonParameters, CustomerInterface, PeripheralContactor,
		/// RescueSystem, MasteringTest, MonitoringSpacesActivationByInput, SecondBrake and Tools.
		/// </summary>
		private readonly ICommunicationInterface communicationInterface;
		private readonly string dataDirectory;
		/// <summary>
		/// Used by the Cartesian monitoring, common parameters, customer interface, customer
		/// kinematic, peripheral contactor, rescue system, mastering test and second brake checks.
		/// </summary>
		private readonly IDeviceController deviceController;
		/// <summary>
		/// Read only by the Cartesian monitoring getter.
		/// </summary>
		private readonly IKernelSystemProvider kernelSystemProvider;
		/// <summary>
		/// Reaches only the adjustment reference and Cartesian monitoring parameters.
		/// </summary>
		private readonly LandaliaEnvironment landaliaEnvironment;
		/// <summary>
		/// Shared by AxisMonitoring, AxisSpace, SafetyOption and the four MonitoringSpaces checks.
		/// </summary>
		private readonly IRangeMonitoringParameter rangeMonitoringParameter;
		/// <summary>
		/// Read only by the Cartesian monitoring and customer kinematic getters.
		/// </summary>
		private readonly ISafetyMachineDataService safetyMachineDataService;
		private readonly ISafetyProductService safetyProductService;
		/// <summary>
		/// Always holds a SoftwareOptionsParameter83, whatever the device or view model holds.
		/// </summary>
		private readonly ISoftwareOptionsParameter softwareOptionsParameter83;
		private readonly string configDirectory;

		#endregion
	}
}

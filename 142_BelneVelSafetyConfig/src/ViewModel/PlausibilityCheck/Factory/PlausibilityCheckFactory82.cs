/*
 * Builds the checks that IPlausibilityCheckFactory asks for from a smaller set of dependencies,
 * with no machine data service, kernel provider or directories. Seven properties return an
 * EvaluatesAlwaysToTruePlausibility built with no arguments. Four others use check classes with an
 * 82 suffix, and the remaining properties use the same check classes as the other factories. The
 * constructor creates one RangeMonitoringParameter and one SoftwareOptionsParameter82, which every
 * getter that needs them shares. Each read builds a new check object.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Factory
{
	/// <summary>
	/// Although it implements the same interface as the other two factories, several of its
	/// properties return objects that ignore every stored dependency.
	/// </summary>
	public class PlausibilityCheckFactory82 : IPlausibilityCheckFactory
	{
		/// <summary>
		/// Every argument except landaliaEnvironment must be non-null, or ArgumentNullException is
		/// thrown with that parameter's name.
		/// </summary>
		public PlausibilityCheckFactory82(ISafetyConfigBaseVM viewModel, IDeviceController deviceController,
										  ISafetyProductService safetyProductService, LandaliaEnvironment landaliaEnvironment,
										  ICommunicationInterface communicationInterface)
		{
			// The checks run in the order of the parameter list, with landaliaEnvironment left
			// out, so the exception names the first null argument.
			if (viewModel == null)
				throw new ArgumentNullException("viewModel");
			if (deviceController == null)
				throw new ArgumentNullException("deviceController");
			if (safetyProductService == null)
				throw new ArgumentNullException("safetyProductService");
			if (communicationInterface == null)
				throw new ArgumentNullException("communicationInterface");

			this.deviceController = deviceController;
			this.safetyProductService = safetyProductService;
			this.landaliaEnvironment = landaliaEnvironment;
			ViewModel = viewModel;
			this.communicationInterface = communicationInterface;
			// Shared by AxisSpace, SafetyOption and the four MonitoringSpaces checks. Unlike in
			// the other factories, AxisMonitoring does not receive it here.
			rangeMonitoringParameter = new RangeMonitoringParameter();
			// Given to AxisMonitoring, MonitoringSpacesActivationByInput and PeripheralContactor,
			// so all three work with this one object.
			softwareOptionsParameter82 = new SoftwareOptionsParameter82();
		}

		public IPlausibilityCheck AdjustmentReferencePlausibility
		{
			get
			{
				// Both the check and its parameters use the 82 types, but they take the same view
				// model and environment inputs as in the other factories.
				return
					new AdjustmentReferencePlausibility82(new AdjustmentReferencePlausibilityParameters82(ViewModel,
																					landaliaEnvironment));
			}
		}

		public IPlausibilityCheck AxisMonitoringPlausibility
		{
			get
			{
				// Receives the options object instead of the range parameter and communication
				// interface that the other factories pass.
				return
					new AxisMonitoringPlausibility82(new AxisMonitoringPlausibilityParameters82(ViewModel, softwareOptionsParameter82));
			}
		}

		public IPlausibilityCheck AxisSpacePlausibility
		{
			get
			{
				// The 82 check class wraps the same AxisSpacePlausibilityParameters type that the
				// other factories use.
				return
					new AxisSpacePlausibility82(new AxisSpacePlausibilityParameters(ViewModel, rangeMonitoringParameter));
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
			// Created with no arguments, so nothing stored by the constructor reaches this object.
			// The same holds for every EvaluatesAlwaysToTruePlausibility property below.
			get { return new EvaluatesAlwaysToTruePlausibility(); }
		}

		public IPlausibilityCheck CellSpacePlausibility
		{
			get
			{
				// A new ConvexHull is made per read, so no hull is shared between checks.
				return
					new CellSpacePlausibility(new CellSpacePlausibilityParameters(ViewModel, new ConvexHull()));
			}
		}

		public IPlausibilityCheck CommonParametersPlausibility
		{
			get { return new EvaluatesAlwaysToTruePlausibility(); }
		}

		public IPlausibilityCheck CustomerInterfacePlausibility
		{
			get { return new EvaluatesAlwaysToTruePlausibility(); }
		}

		public IPlausibilityCheck CustomerKinematicPlausibility
		{
			get { return new EvaluatesAlwaysToTruePlausibility(); }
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
			get { return new EvaluatesAlwaysToTruePlausibility(); }
		}

		public IPlausibilityCheck MonitoringSpacesActivationByInputPlausibility
		{
			get
			{
				// Uses the 82 check class but the common parameters type, filled with the 82
				// options object and the shared range parameter.
				return
					new MonitoringSpacesActivationByInputPlausibility82(
						new MonitoringSpacesActivationByInputPlausibilityParameters(ViewModel, softwareOptionsParameter82,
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
				// Same check and parameters types as in the other factories, but the options
				// object is the 82 one.
				return
					new PeripheralContactorPlausibility(new PeripheralContactorPlausibilityParameters(deviceController,
																									   ViewModel.
																									   CommonData,
																									   softwareOptionsParameter82,
																									   communicationInterface));
			}
		}

		public IPlausibilityCheck RescueSystemEnabledPlausibility
		{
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
				// The communication interface reaches this check,
				// MonitoringSpacesActivationByInput and PeripheralContactor, and no other check
				// here.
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
		/// Set once in the constructor and read by every getter that builds a real check, except
		/// MultipleOptions.
		/// </summary>
		public ISafetyConfigBaseVM ViewModel { get; }

		#region Fields

		private readonly ICommunicationInterface communicationInterface;
		/// <summary>
		/// Although the constructor requires it, only the PeripheralContactor getter reads it.
		/// </summary>
		private readonly IDeviceController deviceController;
		/// <summary>
		/// Passed on only to the adjustment reference parameters, and never checked for null.
		/// </summary>
		private readonly LandaliaEnvironment landaliaEnvironment;
		private readonly IRangeMonitoringParameter rangeMonitoringParameter;
		/// <summary>
		/// Read only by the MultipleOptions getter.
		/// </summary>
		private readonly ISafetyProductService safetyProductService;
		private readonly ISoftwareOptionsParameter softwareOptionsParameter82;

		#endregion
	}
}

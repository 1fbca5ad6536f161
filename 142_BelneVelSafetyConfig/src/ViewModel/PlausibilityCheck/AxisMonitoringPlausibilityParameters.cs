using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides parameters which are used for plausibility checks of axis monitoring (for A1-A6).
    /// </summary>
    public class AxisMonitoringPlausibilityParameters : IAxisMonitoringPlausibilityParameters
    {
        #region Private Members
        /// <summary>
        /// Unlike AxisMonitoringPlausibilityParameters82, interface questions go through the
        /// communication interface with the view model's device controller. This class also
        /// supplies stop groups, monitoring spaces and the activation value.
        /// </summary>
        private readonly ICommunicationInterface communicationInterface;
        private readonly IRangeMonitoringParameter rangeMonitoringParameter;
        private readonly ISafetyConfigBaseVM viewModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisMonitoringPlausibilityParameters"/> class.
        /// </summary>
        /// <param name="viewModel">View model, must not be null.</param>
        /// <param name="rangeMonitoringParameter">Instance for accessing live parameters, must not be null.</param>
        /// <param name="communicationInterface">The communication interface evaluator, must not be null.</param>
        /// <exception cref="ArgumentNullException">The passed values are null.</exception>
        public AxisMonitoringPlausibilityParameters(
            ISafetyConfigBaseVM viewModel,
            IRangeMonitoringParameter rangeMonitoringParameter,
            ICommunicationInterface communicationInterface)
        {
            // All three dependencies are rejected before any assignment. The getters dereference
            // them without further checks.
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }
            if (rangeMonitoringParameter == null)
            {
                throw new ArgumentNullException("rangeMonitoringParameter");
            }
            if (communicationInterface == null)
            {
                throw new ArgumentNullException("communicationInterface");
            }
            this.viewModel = viewModel;
            this.rangeMonitoringParameter = rangeMonitoringParameter;
            this.communicationInterface = communicationInterface;
        }
        #endregion
        #region IAxisMonitoringPlausibilityParameters Members

        /// <summary>
        /// Gets a value indicating whether the axis 4 is mechanically fixed.
        /// </summary>
        public bool A4Fix
        {
            // The machine data value is read on each access, so the result reflects the value
            // current at that moment.
            get { return this.viewModel.MachineData.A4Fix.CurrentBoolValue; }
        }

        /// <summary>
        /// Gets all the axes.
        /// </summary>
        public IList<ISafetyAxis> Axes
        {
            get { return this.viewModel.AxisData.Axes; }
        }

        /// <summary>
        /// Gets a value indicating whether the axis 5 is mechanically linked to axis 6.
        /// </summary>
        public bool A5Link
        {
            get { return this.viewModel.MachineData.A5Link.CurrentBoolValue; }
        }

        /// <summary>
        /// Gets a value indicating whether a safety stop is enabled.
        /// </summary>
        public bool SafetyStopEnabled
        {
            get { return this.viewModel.AxisData.SafetyStopEnabled.CurrentBoolValue; }
        }

        /// <summary>
        /// Gets a value indicating whether the interface is the full safety communication interface.
        /// </summary>
        public bool IsFullSafetyCommunicationInterface
        {
            // The device controller is taken from the view model on each read, so the answer
            // depends on the devices current at that time. Nothing about them is stored here.
            get { return this.communicationInterface.IsFullSafetyCommunicationInterface(this.viewModel.DeviceController); }
        }

        /// <summary>
        /// Gets a value indicating whether single brakes are installed.
        /// </summary>
        public bool SafeSingleBrakeInstalled
        {
            get
            {
                // This is a plain bool taken straight from the view model, not a value object with
                // CurrentBoolValue.
                return this.viewModel.SafeSingleBrakeInstalled;
            }
        }

        /// <summary>
        /// Gets the safety stop groups.
        /// </summary>
        public IList<ISafetyStopAxisGroup> StopGroups
        {
            get { return this.viewModel.AxisData.StopGroups; }
        }

        /// <summary>
        /// Gets the monitoring space activation by input value.
        /// </summary>
        public uint ActivationByInputValue
        {
            // This code comes from the range monitoring parameters rather than the view model. It
            // is a raw uint, not a named setting.
            get { return this.rangeMonitoringParameter.ActivationByInputValue; }
        }

        /// <summary>
        /// Gets the monitoring spaces.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces
        {
            // The whole space collection is returned. Filtering by activation is left to the
            // caller.
            get { return this.viewModel.SpaceData.MonitoringSpaces; }
        }

        /// <summary>
        /// Gets a value indicating whether space monitoring is available.
        /// </summary>
        public bool SafeOperationOption
        {
            get
            {
                return this.viewModel.SafeOperationOption;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a device for safety stop groups exists outside the safety controller,
        /// like SPMC or SLB.
        /// </summary>
        public bool ExistsDeviceForSafetyStopGrops
        {
            // The communication interface is asked again on each read, the same way as for
            // IsFullSafetyCommunicationInterface.
            get { return this.communicationInterface.ExistsDeviceForSafetyStopGroups(this.viewModel.DeviceController); }
        }
        #endregion
    }
}

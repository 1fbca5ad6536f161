/*
 * Gathers the values the activation-by-input check needs from the view model, software options,
 * range monitoring parameters and communication interface. The constructor rejects any null
 * dependency so that every property can dereference them. Each property re-reads its source on
 * access, so results follow later changes to the configuration.
 */
using System;
using System.Collections.ObjectModel;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class MonitoringSpacesActivationByInputPlausibilityParameters : IMonitoringSpacesActivationByInputPlausibilityParameters
    {
        private readonly ICommunicationInterface communicationInterface;
        private readonly IRangeMonitoringParameter rangeMonitoringParameter;
        private readonly ISoftwareOptionsParameter softwareOptionsParameter;
        private readonly ISafetyConfigBaseVM viewModel;

        public MonitoringSpacesActivationByInputPlausibilityParameters(ISafetyConfigBaseVM viewModel, ISoftwareOptionsParameter softwareOptionsParameter, IRangeMonitoringParameter rangeMonitoringParameter,
            ICommunicationInterface communicationInterface)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            if (softwareOptionsParameter == null)
            {
                throw new ArgumentNullException("softwareOptionsParameter");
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
            this.softwareOptionsParameter = softwareOptionsParameter;
            this.rangeMonitoringParameter = rangeMonitoringParameter;
            this.communicationInterface = communicationInterface;
        }

        /// <summary>
        /// ActivationByInputValue and DisabledSpaceValue are the codes the check compares against
        /// each space's Activation value.
        /// </summary>
        public uint ActivationByInputValue { get { return rangeMonitoringParameter.ActivationByInputValue; } }
        public uint DisabledSpaceValue { get { return rangeMonitoringParameter.DisabledSpaceValue; } }
        /// <summary>
        /// Evaluated against the view model's current DeviceController every time it is read, so
        /// repeated reads call into the communication interface repeatedly.
        /// </summary>
        public bool IsFullSafetyCommunicationInterface { get { return communicationInterface.IsFullSafetyCommunicationInterface(viewModel.DeviceController); } }
        /// <summary>
        /// The order of this collection defines the 1-based space numbers used by the
        /// activation-by-input check.
        /// </summary>
        public ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get { return viewModel.SpaceData.MonitoringSpaces; } }
        public bool SafeOperationOption { get { return viewModel.SafeOperationOption; } }
        public uint VMaxValidIfSpaceNotViolated { get { return rangeMonitoringParameter.VMaxValidIfSpaceNotViolated; } }

        /// <summary>
        /// Also queried against the current DeviceController on each read.
        /// </summary>
        public bool ExistsDeviceForMontoringByInputOfSpace12To16 { get { return communicationInterface.ExistsDeviceForMontoringByInputOfSpace12To16(viewModel.DeviceController); } }
        public IEnumValueData CustomerInterface { get { return viewModel.CommonData.CustomerInterface; } }
        /// <summary>
        /// Nullable, unlike the retrofit value; a null here never equals the customer interface
        /// value in the check's lifted comparison.
        /// </summary>
        public uint? SibCustomerInterface { get { return softwareOptionsParameter.SibCustomerInterface; } }
        public uint SibRetrofitCustomerInterface { get { return softwareOptionsParameter.SibRetrofitCustomerInterface; } }
    }
}

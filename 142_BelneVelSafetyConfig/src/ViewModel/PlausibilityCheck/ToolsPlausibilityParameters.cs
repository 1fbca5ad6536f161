/*
 * Supplies the tools plausibility check with the view model's tool list and installed-option
 * flags, and with whether the communication interface counts the view model's device controller as
 * full safety. Each getter reads the view model or queries the communication interface again on
 * every access, so nothing is cached. ToolsPlausibility runs its active-tool checks (any tool
 * active, first tool active) only when its parameters are this concrete class, so any other
 * IToolsPlausibilityParameters implementation skips them.
 */
using System;
using System.Collections.Generic;

using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Class encapsulating all parameters needed for the tools plausibility checks.
    /// </summary>
    internal class ToolsPlausibilityParameters : IToolsPlausibilityParameters
    {
        /// <summary>
        /// Decides full-safety status for whichever device controller the view model holds at the
        /// time of the read.
        /// </summary>
        private readonly ICommunicationInterface communicationInterface;
        private readonly ISafetyConfigBaseVM viewModel;

        /// <summary>
        /// Constructor for IToolsPlausibilityParameters.
        /// </summary>
        /// <param name="viewModel">The ViewModel on which the plausibility checks are performed.</param>
        /// <param name="communicationInterface">The communication interface.</param>
        public ToolsPlausibilityParameters(ISafetyConfigBaseVM viewModel, ICommunicationInterface communicationInterface)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            if (communicationInterface == null)
            {
                throw new ArgumentNullException("communicationInterface");
            }

            this.viewModel = viewModel;
            this.communicationInterface = communicationInterface;
        }

        /// <inheritdoc />
        public bool IsFullSafetyCommunicationInterface
        {
            // Recomputed on each read; ToolsPlausibility reads it once for each active tool that
            // is not the default tool.
            get { return communicationInterface.IsFullSafetyCommunicationInterface(viewModel.DeviceController); }
        }

        /// <inheritdoc />
        public IList<ISafetyTool> Tools
        {
            get { return viewModel.ToolData.Tools; }
        }

        /// <inheritdoc />
        public bool SafeVelocityMonitoringInstalled
        {
            get
            {
                return viewModel.SafeVelocityMonitoringInstalled;
            }
        }

        /// <inheritdoc />
        public bool SafeOperationInstalled
        {
            get
            {
                return viewModel.SafeOperationInstalled;
            }
        }
    }
}

/*
 * Produces a plausibility engine backed by PlausibilityCheckFactory82, which is given the view
 * model, device controller, product service, stored LandaliaEnvironment and communication
 * interface.
 */
using BelneVel.Atoms.Device;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Logging;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Factory;

namespace BelneVel.SafetyConfig.ViewModel.Builder
{
    /// <summary>
    /// Internal, so only this assembly can construct it, unlike the public builders beside it.
    /// </summary>
    internal class PlausibilityEngineBuilder82 : ISafetyPlausibilityEngineBuilder
    {
        private readonly LandaliaEnvironment landaliaEnvironment;

        /// <summary>
        /// The environment is kept unchanged for every engine built later.
        /// </summary>
        public PlausibilityEngineBuilder82(LandaliaEnvironment landaliaEnvironment)
        {
            this.landaliaEnvironment = landaliaEnvironment;
        }

        public ISafetyPlausibilityEngine Build(
            ISafetyConfigBaseVM viewModel,
            IDeviceController deviceController,
            ISafetyMachineDataService safetyMachineDataService,
            ISafetyProductService safetyProductService,
            ICommunicationInterface communicationInterface,
            string dataDirectory, 
            string configDirectory,
            IKernelSystemProvider kernelSystemProvider)
        {
            // A new factory and engine are created on each call.
            return new SafetyPlausibilityEngine(
                new PlausibilityCheckFactory82(viewModel, deviceController, safetyProductService, landaliaEnvironment, communicationInterface));
        }
    }
}

/*
 * Builds a plausibility engine around PlausibilityCheckFactory83, which gets the machine data
 * service and kernel system provider on top of the arguments the 82 factory takes, but no
 * directories.
 */
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.SafetyProducts;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Factory;

namespace BelneVel.SafetyConfig.ViewModel.Builder
{
    public class PlausibilityEngineBuilder83 : ISafetyPlausibilityEngineBuilder
    {
        /// <summary>
        /// Shared by every engine this builder creates.
        /// </summary>
        private readonly LandaliaEnvironment landaliaEnvironment;

        public PlausibilityEngineBuilder83(LandaliaEnvironment landaliaEnvironment)
        {
            this.landaliaEnvironment = landaliaEnvironment;
        }
        public ISafetyPlausibilityEngine Build(ISafetyConfigBaseVM viewModel, IDeviceController deviceController,
            ISafetyMachineDataService safetyMachineDataService,
            ISafetyProductService safetyProductService, ICommunicationInterface communicationInterface,
            string dataDirectory, string configDirectory, IKernelSystemProvider kernelSystemProvider)
        {
            // A new factory and engine are created on each call.
            return new SafetyPlausibilityEngine(
                new PlausibilityCheckFactory83(viewModel, deviceController, safetyMachineDataService, safetyProductService, landaliaEnvironment, communicationInterface, kernelSystemProvider));
        }
    }
}

/*
 * Creates a plausibility engine by wrapping a PlausibilityCheckFactory in a
 * SafetyPlausibilityEngine; the factory receives every Build argument plus the LandaliaEnvironment
 * stored at construction.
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
    public class PlausibilityEngineBuilder : ISafetyPlausibilityEngineBuilder
    {
        /// <summary>
        /// Stored unchanged and handed to each check factory that Build creates.
        /// </summary>
        private readonly LandaliaEnvironment landaliaEnvironment;

        public PlausibilityEngineBuilder(LandaliaEnvironment landaliaEnvironment)
        {
            this.landaliaEnvironment = landaliaEnvironment;
        }
        /// <summary>
        /// Each call builds a new factory and engine; nothing from an earlier call is reused apart
        /// from the stored environment.
        /// </summary>
        public ISafetyPlausibilityEngine Build(ISafetyConfigBaseVM viewModel, IDeviceController deviceController,
            ISafetyMachineDataService safetyMachineDataService,
            ISafetyProductService safetyProductService, ICommunicationInterface communicationInterface,
            string dataDirectory, string configDirectory, IKernelSystemProvider kernelSystemProvider)
        {
            return new SafetyPlausibilityEngine(
                new PlausibilityCheckFactory(viewModel, deviceController, safetyMachineDataService, safetyProductService, landaliaEnvironment, dataDirectory,configDirectory, communicationInterface, kernelSystemProvider));
        }
    }
}

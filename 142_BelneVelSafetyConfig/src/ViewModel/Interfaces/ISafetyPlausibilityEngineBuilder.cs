/*
 * Assembles a plausibility engine from the view model, device controller, machine data and product
 * services, communication interface and kernel system provider, plus a data and config directory
 * pair. Results then come from the engine's Check and Errors members, or from
 * IPlausibilityErrorService.CheckAndTryResolve.
 */
using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.MachineData;
using BelneVel.SafetyConfig.SafetyProducts;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafetyPlausibilityEngineBuilder
    {
        ISafetyPlausibilityEngine Build(
            ISafetyConfigBaseVM viewModel,
            IDeviceController deviceController,
            ISafetyMachineDataService safetyMachineDataService,
            ISafetyProductService safetyProductService,
            ICommunicationInterface communicationInterface,
            string dataDirectory,
            string configDirectory,
            IKernelSystemProvider kernelSystemProvider);
    }
}

/*
 * Bundles the three hardware option wrappers, each created once over the shared view model and
 * exposed read-only. Every wrapper maps its default in its constructor, so an unrecognized default
 * raw code makes this constructor throw.
 */
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.HardwareOptions
{
    public class HardwareOptions : IHardwareOptions
    {
        public HardwareOptions(ISafetyConfigWorkVisualVM viewModel)
        {
            CustomerInterface = new CustomerInterface(viewModel);
            InputSignal = new InputSignal(viewModel);
            OperatorSafetyAck = new OperatorSafetyAck(viewModel);
        }

        public CustomerInterface CustomerInterface { get; }
        public InputSignal InputSignal { get; }
        public OperatorSafetyAck OperatorSafetyAck { get; }
    }
}

/*
 * Contract exposing hardware option settings: customer interface, input signal and operator safety
 * acknowledgement.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.HardwareOptions
{
    public interface IHardwareOptions
    {
        CustomerInterface CustomerInterface { get; }
        InputSignal InputSignal { get; }
        OperatorSafetyAck OperatorSafetyAck { get; }
    }
}

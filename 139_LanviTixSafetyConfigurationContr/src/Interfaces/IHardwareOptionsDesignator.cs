/*
 * Identifies hardware options by the id of their controller.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IHardwareOptionsDesignator
    {
        string ControllerId { get; }
    }
}

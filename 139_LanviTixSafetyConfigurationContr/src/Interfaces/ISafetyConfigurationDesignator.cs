/*
 * Identifies a safety configuration by the id of its controller.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ISafetyConfigurationDesignator
    {
        string ControllerId { get; }
    }
}

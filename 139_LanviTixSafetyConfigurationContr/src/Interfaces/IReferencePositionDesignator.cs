/*
 * Identifies reference position settings by the id of their controller.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IReferencePositionDesignator
    {
        string ControllerId { get; }
    }
}

/*
 * Identifies the cell space by the id of its controller.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ISafetyCellSpaceDesignator
    {
        string ControllerId { get; }
    }
}

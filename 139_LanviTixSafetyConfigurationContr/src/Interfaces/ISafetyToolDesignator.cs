/*
 * Identifies one tool by its controller id and uint tool number.
 */
namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface ISafetyToolDesignator
    {
        string ControllerId { get; }
        
        uint ToolNumber { get; }
    }
}

// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ISimulation
    {
        /// <summary>Whether a simulation run is going on (running or paused, not reset).</summary>
        bool IsActive { get; }
    }
}

// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The host's simulation runner.</summary>
    public interface ISimulationService
    {
        /// <summary>Starts or pauses the simulation with the given run and warm-up times.</summary>
        void SwitchRunState(double runTime, double warmUpTime);
    }
}

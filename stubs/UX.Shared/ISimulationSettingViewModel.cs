// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The host's simulation settings: run time and warm-up time (seconds).</summary>
    public interface ISimulationSettingViewModel
    {
        double SimulationRunTime { get; }

        double SimulationWarmUpTime { get; }
    }
}

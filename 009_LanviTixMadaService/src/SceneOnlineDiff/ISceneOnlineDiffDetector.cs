using System;
using System.Threading.Tasks;
using TelveVo.Create3D;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;

namespace LanviTix.MadaService.SceneOnlineDiff
{
    /// <summary>
    /// Ordered by severity, from no difference to an error.
    /// </summary>
    public enum SceneOnlineDiffType
    {
        None,
        Warning,
        Error,
        // Names of the other version (011): no difference, and the stopping (highest) severity.
        NoDifferences = None,
        NoChanges = None,
        Stop = Error
    }
    /// <summary>
    /// This interface is for getting the differences in Scene / Model and online model in robot.
    /// </summary>
    public interface ISceneOnlineDiffDetector
    {
        /// <summary>
        /// Raised when the configuration of a monitored controller changes.
        /// </summary>
        event EventHandler<ControllerChangedEventArgs> ControllerConfigurationChanged;

        void AddMonitoringAddress(string onlineAddress);

        void RemoveMonitoringAddress(string onlineAddress);

        SceneOnlineDiffResult GetDifferences(ISimComponent robot, string ipAddress);

        /// <summary>
        /// Same comparison as GetDifferences, but it can be awaited and cancelled.
        /// </summary>
        Task<SceneOnlineDiffResult> GetDifferencesAsync(ISimComponent robot, string ipAddress, System.Threading.CancellationToken cancellationToken);
    }
}

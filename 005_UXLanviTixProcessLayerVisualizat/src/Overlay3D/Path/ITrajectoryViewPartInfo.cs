/*
 * Describes one trajectory part with a description, a simulation run status used as error status,
 * messages and a statement scope.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using System.Collections.Generic;
    using global::LanviTix.MotionSimulationInterface;
    using TelveVo.Create3D;

    public interface ITrajectoryViewPartInfo
    {
        string Description { get; }

        SimulationRunStatus ErrorStatus { get; }

        IEnumerable<string> Messages { get; }

        IStatementScope StatementScope { get; }
    }
}

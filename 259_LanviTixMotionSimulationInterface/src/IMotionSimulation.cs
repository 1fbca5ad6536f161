using System;
using System.Threading;
using System.Threading.Tasks;
using LanviTix.MotionSimulationInterface.RrsMotion;
using TelveVo.Create3D;

namespace LanviTix.MotionSimulationInterface
{
    /// <summary>
    /// Simulates the robot path of a program part on the virtual controller and returns the
    /// interpolated positions.
    /// </summary>
    public interface IMotionSimulation
    {
        /// <summary>Raised for each position statement the simulated motion reaches.</summary>
        event EventHandler<StatementExecutedEventArgs> PositionStatementReached;

        /// <summary>The interpolated path from one statement to another (either may be null).</summary>
        IRrsInterpolationDataCollection GetSimulationPositions(IStatement fromStatement, IStatement toStatement);

        /// <summary>The interpolated path from one statement to another (either may be null).</summary>
        Task<IRrsInterpolationDataCollection> GetSimulationPositionsTask(IStatement fromStatement, IStatement toStatement, CancellationToken cancellationToken);
    }
}

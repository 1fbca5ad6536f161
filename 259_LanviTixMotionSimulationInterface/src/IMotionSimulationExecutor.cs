using System.Threading;
using System.Threading.Tasks;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;

namespace LanviTix.MotionSimulationInterface
{
    /// <summary>
    /// Runs a program on the robot's virtual controller, one run at a time, and hands the run to a
    /// handler.
    /// </summary>
    public interface IMotionSimulationExecutor
    {
        /// <summary>Runs the program; the handler receives the run and its result.</summary>
        Task RunAsync(IProgram program, IMotionSimulationRunHandler handler, CancellationToken cancellationToken);

        /// <summary>Runs the managed program; the handler receives the run and its result.</summary>
        Task RunAsync(IManagedProgram program, IMotionSimulationRunHandler handler, CancellationToken cancellationToken);
    }
}

using BelneVel.KrlInterpreter.MotionExecution;

namespace LanviTix.ProgrammingCore.Execution
{
    /// <summary>
    /// Shorter forms of <see cref="ILanviTixMotionExecution"/> calls.
    /// </summary>
    public static class LanviTixMotionExecutionExtensions
    {
        /// <summary>
        /// The name of the simulation tool for a tool frame without load data.
        /// </summary>
        public static string GetToolFromFrame(this ILanviTixMotionExecution motionExecution, IFrame toolFrame)
        {
            return motionExecution.GetToolFromFrame(toolFrame, null);
        }
    }
}

using System;
using LanviTix.ProgrammingCore.Online;

namespace LanviTix.ProgrammingCore.Execution
{
    /// <summary>
    /// Contains extension methods for the KRL robot executor.
    /// </summary>
    public static class KrlExecutorExtensions
    {
        /// <summary>
        /// Checks if the simulation should be executed as an online simulation.
        /// </summary>
        public static bool IsOnlineSimulation(this IKrlRobotExecutor krlExecutor)
        {
            if (krlExecutor == null)
            {
                throw new ArgumentNullException(nameof(krlExecutor));
            }

            // Online only when online execution is on and the mode is not Rcs.
            return krlExecutor.OnlineExecution &&
                   krlExecutor.OnlineSimulationMode != SimulationMode.Rcs;
        }

        /// <summary>
        /// Checks if the simulation should be executed as an offline simulation.
        /// </summary>
        public static bool IsOfflineSimulation(this IKrlRobotExecutor krlExecutor)
        {
            if (krlExecutor == null)
            {
                throw new ArgumentNullException(nameof(krlExecutor));
            }

            // Exactly the negation of IsOnlineSimulation: online execution in Rcs mode counts as
            // offline.
            return !krlExecutor.OnlineExecution ||
                (krlExecutor.OnlineExecution && krlExecutor.OnlineSimulationMode == SimulationMode.Rcs);
        }
    }
}

/*
 * Reports progress as info lines on a logger named after the task id, so a task "Run" logs to "Run
 * Progress"; it never requests cancellation.
 */
namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    using global::Syritia.Components;

    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;

    public class ConsoleProgressReporter : IProgress
    {
        private readonly string taskId;

        int maxSteps;

        string name = string.Empty;

        private readonly ILogger logger;

        public ConsoleProgressReporter(string taskId)
        {
            this.taskId = taskId;

            this.logger = new Logger("{0} Progress".FormatInvariant(taskId));
        }

        public void Begin(string name, int maxSteps)
        {
            this.name = name;
            this.maxSteps = maxSteps;

            this.logger.WriteInfo("Begin {0} 0 / {1} completed".FormatInvariant(name, maxSteps));
        }

        public void Progress(float stepsCompleted)
        {
            // Convert.ToInt32 rounds the float to the nearest integer with ties to even, so 2.5
            // prints as 2.
            this.logger.WriteInfo("{0} {1} / {2} completed".FormatInvariant(this.name, System.Convert.ToInt32(stepsCompleted), this.maxSteps));
        }

        public void Progress(float stepsCompleted, string message)
        {
            this.logger.WriteInfo("{0} {1} / {2} completed, {3}".FormatInvariant(this.name, System.Convert.ToInt32(stepsCompleted), this.maxSteps, message));
        }

        public IProgress CreateSubProgress()
        {
            // The sub-reporter shares only the task id; its name and step count start fresh.
            return new ConsoleProgressReporter(this.taskId);
        }

        public bool CancelRequested()
        {
            // Always false, so BatchExecutor.Execute never cancels a run reported through this
            // class.
            return false;
        }

        /// <summary>
        /// Ignored, so cancellation can't be switched on.
        /// </summary>
        public void EnableCancellation(bool enable)
        {
        }

        public void End()
        {
            this.logger.WriteInfo(" End {0}".FormatInvariant(this.name));
        }
    }
}

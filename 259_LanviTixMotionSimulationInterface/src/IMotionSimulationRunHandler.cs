namespace LanviTix.MotionSimulationInterface
{
    /// <summary>
    /// Receives one motion simulation run: it is initialized with the prepared run before the
    /// interpreter starts and gets the result when the run has ended (also on cancel or failure).
    /// </summary>
    public interface IMotionSimulationRunHandler
    {
        /// <summary>Called with the prepared run before the program is executed.</summary>
        void Initialize(IMotionSimulationRun run);

        /// <summary>Called once when the run has ended.</summary>
        void OnComplete(IMotionSimulationRunResult result);
    }
}

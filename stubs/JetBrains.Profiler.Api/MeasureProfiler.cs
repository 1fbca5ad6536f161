// Stand-in for the profiler's control API (JetBrains.Profiler.Api is not served here and no profiler is attached): only the members this code calls.
namespace JetBrains.Profiler.Api
{
    /// <summary>
    /// Control of a performance profiler attached to the process. No profiler is attached here, so
    /// the calls have nothing to start or save, just as the real API does without a profiler.
    /// </summary>
    public static class MeasureProfiler
    {
        /// <summary>Starts collecting performance data (nothing to collect without a profiler).</summary>
        public static void StartCollectingData()
        {
        }

        /// <summary>Saves the collected data as a snapshot (nothing was collected without a profiler).</summary>
        public static void SaveData()
        {
        }
    }
}

using System;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// interface for classes that are able to report how many nodes/signals should be / are loaded into a node or region even if they are lazy load
    /// </summary>
    public interface IProgressableLoading
    {
        /// <summary>
        /// Gets invoked every time LoadedCounter has ben changed
        /// </summary>
        event EventHandler LoadedCounterChanged;

        /// <summary>
        /// Gets the number of signals which should be loaded into an node (including childrens).
        /// </summary>
        int CountToLoad { get; }

        /// <summary>
        /// Gets the number of signals that are loaded into an node (including childrens).
        /// </summary>
        int CountLoaded { get; }
    }
}

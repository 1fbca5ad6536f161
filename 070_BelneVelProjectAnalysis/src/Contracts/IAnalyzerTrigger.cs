using System;

namespace BelneVel.ProjectAnalysis.Contracts
{
    /// <summary>
    /// The IAnalyzerTrigger interface defines the API for the triggers.
    /// A trigger generates notifications which force the project analysis to 
    /// be execute.
    /// </summary>
    public interface IAnalyzerTrigger
    {
        /// <summary>
        /// The event will be fired when the trigger decides that the project analyzer must be invoked.
        /// </summary>
        event EventHandler<TriggerEventArgs> Changed;

        /// <summary>
        /// Gets the name of the trigger.
        /// </summary>
        string Name { get; }
    }
}

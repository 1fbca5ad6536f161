using BelneVel.ProjectAnalysis.Ioc;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.ProjectAnalysis.Contracts
{
    /// <summary>
    /// The ITriggerComponent interface is the top level interface for the exporting
    /// of triggers.
    /// A trigger component is the entry point for each DLL which provides
    /// triggers for the project analyzer.
    /// </summary>
    public interface ITriggerComponent
    {
        /// <summary>
        /// Gets all triggers which are provided by the trigger component(DLL).
        /// </summary>
        /// <param name="container">The container from which the different needed objects of trigger can be resolved.</param>
        /// <returns>A container of all triggers.</returns>
        [NotNull, ItemNotNull]
        IEnumerable<IAnalyzerTrigger> GetTriggers(IContainer container);
    }
}

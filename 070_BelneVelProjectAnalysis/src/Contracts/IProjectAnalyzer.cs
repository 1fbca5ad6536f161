using JetBrains.Annotations;
using BelneVel.Atoms;
using System.Collections.Generic;

namespace BelneVel.ProjectAnalysis.Contracts
{
    /// <summary>
    /// The ProjectAnalyzer interface defines the top level
    /// interface for all analyzs which will be use in the project analysis process.
    /// </summary>
    public interface IProjectAnalyzer
    {
        /// <summary>
        /// Gets the name of the analyzer.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the triggers for the analyzer.
        /// </summary>
        string Triggers { get; set; }
    }

    /// <summary>
    /// The ProjectAnalyzer interface defines the top level
    /// interface for all analyzs which will be use in the project analysis process.
    /// </summary>
    public interface IProjectAnalyzer<in T> : IProjectAnalyzer
        where T : INamedDomainObject
    {
       /// <summary>
       /// Returns the findings for one object, or an empty sequence when it has none. Because T is
       /// contravariant, an analyzer for a base type can be used where an analyzer for a derived
       /// type is expected.
       /// </summary>
       IEnumerable<AnalyzerResult> Analyze(T objectToAnalyse);
    }
}

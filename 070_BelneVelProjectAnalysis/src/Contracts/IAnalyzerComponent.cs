using BelneVel.ProjectAnalysis.Ioc;

namespace BelneVel.ProjectAnalysis.Contracts
{
    /// <summary>
    /// The IAnalyzerComponent interface is the top level interface for the exporting
    /// of analyzers.
    /// An analyzer component is the entry point for each DLL which provides
    /// analyzer for the project analyzer.
    /// </summary>
    public interface IAnalyzerComponent
    {
        /// <summary>
        /// Gets a specific analyzer of the analyzer component.
        /// </summary>
        /// <param name="container">The container from which the different needed objects of analyzer can be resolved.</param>
        /// <param name="name">The name of the specific analyzer.</param>
        /// <returns>The requested analyzer object.</returns>
        IProjectAnalyzer GetAnalyzer(IContainer container, string name);
    }
}

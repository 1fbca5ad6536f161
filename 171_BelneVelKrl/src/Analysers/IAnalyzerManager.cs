using System;
using BelneVel.Krl.Analysers;


namespace BelneVel.Krl.Analysers
{
    /// <summary>
    /// Interface for the manager that is responsible for the analyzers.
    /// </summary>
    public interface IAnalyzerManager
    {
        /// <summary>
        /// AnalyzerCompleted is raised when the analyzers have finished.
        /// </summary>
        void RunAnalyzers(Module module,string filePath);

        event EventHandler AnalyzerCompleted;
    }
}

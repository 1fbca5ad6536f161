namespace BelneVel.Krl2.Analysers
{
    using System;
    using System.Collections.Generic;

    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// The IAnalyzerManager provides all functionalities to manage Analyzers.
    /// </summary>
    public interface IAnalyzerManager : IResultIdProvider
    {
        /// <summary>
        /// Raised when an Analyzer has finished its run.
        /// </summary>
        event EventHandler AnalyzerCompleted;

        /// <summary>
        /// Gets a collection of all configured analysers.
        /// </summary>
        IList<BackgroundAnalyser> Analysers { get; }

        /// <summary>
        /// Executes all available packaged Analyzers.
        /// </summary>
        /// <param name="module">
        /// The module that should be used for the analysis.
        /// </param>
        /// <param name="filePath">
        /// The path of the current processed KRL file
        /// </param>
        void RunAnalyzers(IKrlModule module, string filePath);
    }
}

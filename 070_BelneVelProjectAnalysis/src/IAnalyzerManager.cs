using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.ProjectAnalysis.Contracts;
using System;
using System.Collections.Generic;

namespace BelneVel.ProjectAnalysis
{
    /// <summary>
    /// The IAnalyzerManager interface defines the API for 
    /// the managing of the analyzers.
    /// </summary>
    public interface IAnalyzerManager
    {
        /// <summary>
        /// Appear when a run of the analysis is finished.
        /// </summary>
        event EventHandler RunFinished;

        /// <summary>
        /// Appear when a run of the analysis is started.
        /// </summary>
        event EventHandler RunStarted;
        
        /// <summary>
        /// Adds an analyzer to the manager.
        /// </summary>
        /// <param name="analyzer">The analyzer which will be added.</param>
        void AddAnalyzer(IProjectAnalyzer analyzer);

        /// <summary>
        /// Adds a trigger to the manager.
        /// </summary>
        /// <param name="trigger">The trigger which will be added.</param>
        void AddTrigger(IAnalyzerTrigger trigger);

        /// <summary>
        /// Method for the starting of the checks.
        /// </summary>
        /// <param name="catalog">The catalog which contains the cells which will be analyzed.</param>
        ///  <param name="analyzersToRun">The analyzers which will be executed.</param>
        void RunAnalyzers(IFolder catalog, IList<IProjectAnalyzer> analyzersToRun);

        /// <summary>
        /// Method for the starting of the checks.
        /// </summary>
        /// <param name="theCell">The cell which will be analyzed.</param>
        /// <param name="analyzersToRun">The analyzers which will be executed.</param>
        void RunAnalyzers(ICell theCell, IList<IProjectAnalyzer> analyzersToRun);
    }
}

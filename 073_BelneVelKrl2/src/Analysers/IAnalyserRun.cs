namespace BelneVel.Krl2.Analysers
{
    using System;
    using System.Collections.Generic;

    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// One analysis pass over a module. Disposing it ends the run.
    /// </summary>
    public interface IAnalyserRun : IDisposable
    {
        /// <summary>
        /// Gets the analyzers of the AnalyserRun.
        /// </summary>
        IReadOnlyCollection<BackgroundAnalyser> Analyzers { get; }

        /// <summary>
        /// Gets a value representing the file path of the file that is currently being analyzed.
        /// </summary>
        string FilePath { get; }

        /// <summary>
        /// Gets the module that is currently being analyzed.
        /// </summary>
        IKrlModule Module { get; }
    }
}

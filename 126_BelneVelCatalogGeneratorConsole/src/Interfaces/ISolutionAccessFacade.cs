using System;
using Syritia.ObjectStore.Model;

namespace BelneVel.CatalogGeneratorConsole.Interfaces
{
    /// <summary>
    ///     The solution access facade.
    /// </summary>
    public interface ISolutionAccessFacade : IDisposable
    {
        /// <summary>
        ///     Gets the solution.
        /// </summary>
        /// <value>
        ///     The solution.
        /// </value>
        ISolution Solution { get; }

        /// <summary>
        ///     The close solution.
        /// </summary>
        void CloseSolution();

        /// <summary>
        ///     The open solution.
        /// </summary>
        /// <param name="path">
        ///     The path.
        /// </param>
        void OpenSolution(string path);
    }
}

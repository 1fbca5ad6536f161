using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Opens an existing Syritia <see cref="ISolution"/>.
    /// </summary>
    public interface IOpenSolutionCommand : ICommand
    {
        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>
        /// The path of the solution file (.cts or krc_program)
        /// </value>
        string Path { get; set; }

        /// <summary>
        /// Gets the solution.
        /// </summary>
        /// <value>
        /// The opened solution.
        /// </value>
        ISolution Solution { get; }

        /// <summary>
        /// Executes the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        void Execute(string path);
    }
}

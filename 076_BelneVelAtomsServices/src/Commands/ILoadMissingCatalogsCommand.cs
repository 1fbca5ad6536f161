using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Loads all catalog projects related to the given project.
    /// </summary>
    public interface ILoadMissingCatalogsCommand : ICommand
    {
        /// <summary>
        /// Gets or sets the solution.
        /// </summary>
        /// <value>
        /// The solution.
        /// </value>
        ISolution Solution { get; set; }

        /// <summary>
        /// Executes the specified solution.
        /// </summary>
        /// <param name="solution">The solution.</param>
        void Execute(ISolution solution);
    }
}

using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Creates a new Syritia <see cref="ISolution"/>.
    /// </summary>
    public interface ICreateNewSolutionCommand : ICommand
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The solution description.
        /// </value>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the path. If this is null the default location is used.
        /// </summary>
        /// <value>
        /// Path of the solution file.
        /// </value>
        string Path { get; set; }

        /// <summary>
        /// Gets the created solution.
        /// </summary>
        /// <value>
        /// The solution CTS or KrcProgram.
        /// </value>
        ISolution Solution { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [existing file should be overwritten]. If false an uniqe path is generated..
        /// </summary>       
        bool DeleteExistingSolution { get; set; }
    }
}

using JetBrains.Annotations;
namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Provides the ability to open, close and save a solution
    /// </summary>
    public interface ISolutionManager
    {
        /// <summary>
        /// Opens the solution with a given connection string
        /// </summary>
        /// <param name="connectionString">The connection string to the solution</param>
        void OpenSolution([NotNull] string connectionString);

        /// <summary>
        /// Saves the solution
        /// </summary>
        void SaveSolution();

        /// <summary>
        /// Closes the solution
        /// </summary>
        void CloseSolution();

        /// <summary>
        /// Reopens the solution
        /// </summary>
        void ReopenSolution();
    }
}

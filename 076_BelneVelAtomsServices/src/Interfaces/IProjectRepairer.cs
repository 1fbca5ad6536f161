namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// Repairs project archives.
    /// </summary>
    public interface IProjectRepairer
    {
        #region methods

        /// <summary>
        /// Repairs the specified project and writes the result to the given target file.
        /// </summary>
        /// <param name="projectPath"></param>
        ///  <param name="repairedProjectPath"></param>
        /// <returns>True if project needed repair; false otherwise.</returns>
        bool Repair(string projectPath, string repairedProjectPath);

        /// <summary>
        /// Determines if the project database on the specified file system location
        /// needs a repair.
        /// </summary>
        /// <param name="projectPath">The project path.</param>
        /// <returns>True if project needs repair; false otherwise.</returns>
        bool ProjectNeedsRepair(string projectPath);

        #endregion
    }
}

namespace BelneVel.AtomsServices.Interfaces
{
    using JetBrains.Annotations;

    using Syritia.ObjectStore;

    /// <summary>
    /// Specifies the ability to remove file histories of a transferred controller.
    /// </summary>
    public interface IOrphanedFileHistoryRemover
    {
        #region methods

        /// <summary>
        /// Removes file histories from a transferred controller.
        /// </summary>
        /// <param name="projectObjectStore">
        /// Specifies the <see cref="IObjectStore"/> contained by the project.
        /// </param>
        void RemoveHistories([NotNull] IObjectStore projectObjectStore);
        #endregion
    }
}

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation
{
    /// <summary>
    /// Encapsulates the setup and lifetime of a resource manager,
    /// for localization use.
    /// </summary>
    public interface IResourceManagerWrapper
    {
        #region Methods

        /// <summary>
        /// Returns an untyped resource; callers cast the result and must handle a key that is not
        /// found.
        /// </summary>
        object GetObject(string resourceKey);

        #endregion Methods
    }
}

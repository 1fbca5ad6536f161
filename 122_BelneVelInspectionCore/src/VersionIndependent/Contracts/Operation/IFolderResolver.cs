using JetBrains.Annotations;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation
{
    /// <summary>
    /// Resolves the root folder that inspection functions are loaded from; a registered external
    /// path can replace the default root.
    /// </summary>
    public interface IFolderResolver
    {
        #region Methods

        /// <summary>
        /// Register an external path where inspection functions are located.
        /// I.e. from a third party.
        /// </summary>
        /// <param name="inspectionFunctionsRootPath">The new path.</param>
        void RegisterInspectionFunctionsRootPath([NotNull] string inspectionFunctionsRootPath);

        /// <summary>
        /// Return the path to the root of all inspection functions.
        /// </summary>
        /// <returns>The root where the inspection functions are located.</returns>
        string ResolveInspectionFunctionsRootPath();

        #endregion Methods
    }
}

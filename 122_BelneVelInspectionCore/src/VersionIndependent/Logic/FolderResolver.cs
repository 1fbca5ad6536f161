namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    using System;
    using JetBrains.Annotations;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;

    /// <summary>
    /// Resolves the location of inspection plans.
    /// </summary>
    /// <seealso cref="BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.IFolderResolver"/>
    public class FolderResolver : IFolderResolver
    {
        /// <summary>
        /// Stays null until a root path is registered; a later registration replaces the earlier
        /// one.
        /// </summary>
        private string resolvedInspectionFunctionsRootPath;

        /// <summary>
        /// Registers the inspection functions root path of current project.
        /// </summary>
        /// <param name="inspectionFunctionsRootPath">The inspection functions root path.</param>
        public void RegisterInspectionFunctionsRootPath([NotNull] string inspectionFunctionsRootPath)
        {
            if (string.IsNullOrEmpty(inspectionFunctionsRootPath))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(inspectionFunctionsRootPath));
            }

            this.resolvedInspectionFunctionsRootPath = inspectionFunctionsRootPath;
        }

        /// <summary>
        /// Resolves the inspection functions root path of the current project.
        /// </summary>
        /// <returns>Path to inspection functions root</returns>
        public string ResolveInspectionFunctionsRootPath()
        {
            // Returns null if nothing has been registered yet; callers have to handle that case.
            return this.resolvedInspectionFunctionsRootPath;
        }
    }
}

using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Lets callers get a profile manager for any file system target without knowing how that
    /// manager is built for each target.
    /// </summary>
    public interface IOptionProfileManagerFactory
    {
        /// <summary>
        /// Creates an <see cref="IOptionProfileManager"/> for the provided file system access.
        /// </summary>
        /// <param name="fileSystemAccess">An object that can be used to access the file system where to save the option profiles.</param>
        /// <returns>An <see cref="IOptionProfileManager"/>.</returns>
        /// <remarks>By abstracting the creation of <see cref="IOptionProfileManager"/> we can use the appropriate method for every task (e.g. simulator, controller or tooltip)
        /// without affecting the client code.</remarks>
        [NotNull]
        IOptionProfileManager Create([NotNull] IFileSystemAccess fileSystemAccess);
    }
}

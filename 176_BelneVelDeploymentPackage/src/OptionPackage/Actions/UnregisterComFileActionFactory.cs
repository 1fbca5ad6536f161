/*
 * Chooses the unregistration action for a COM file from its extension: executables are run with
 * server switches, while DLL and OCX libraries go through Regsvr32.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    [ExcludeFromCodeCoverage]
    internal class UnregisterComFileActionFactory
    {
        #region Public Methods and Operators

        public UnregisterComFileAction CreateAction(IProcessStarter processStarter, string comFilePath)
        {
            if (processStarter == null)
            {
                throw new System.ArgumentNullException(nameof(processStarter));
            }

            // An empty path is reported with ArgumentNullException as well, the same as null.
            if (string.IsNullOrEmpty(comFilePath))
            {
                throw new System.ArgumentNullException(nameof(comFilePath));
            }

            // A path without an extension yields an empty string and falls to the default branch,
            // which throws InvalidExtensionForExternalFile with the full path.
            var extension = Path.GetExtension(comFilePath);
            switch (extension.ToLowerInvariant())
            {
                case ".exe":
                    // Extensions are matched without regard to case; ".EXE" or ".Dll" are
                    // accepted as well.
                    return new UnregisterComExeAction(processStarter, comFilePath);
                case ".dll":
                case ".ocx":
                    return new UnregisterComLibraryAction(processStarter, comFilePath);
                default:
                    throw ErrorHelper.CreateException(
                        BelneVel.CoreUtil.ExceptionHandling.ExceptionSource.Backend,
                        ErrorCode.InvalidExtensionForExternalFile,
                        null,
                        comFilePath);
            }
        }

        #endregion
    }
}

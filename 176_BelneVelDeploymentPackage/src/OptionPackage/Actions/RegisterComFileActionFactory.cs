/*
 * Chooses the COM registration action for a file by its extension: .exe files register themselves,
 * while .dll and .ocx files go through Regsvr32. Any other extension, including none, raises an
 * InvalidExtensionForExternalFile error that carries the path.
 */
using System;
using System.IO;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal class RegisterComFileActionFactory
    {
        public RegisterComFileAction CreateAction(IProcessStarter processStarter, string comFilePath)
        {
            if (processStarter == null)
            {
                throw new ArgumentNullException("processStarter");
            }

            if (string.IsNullOrEmpty(comFilePath))
            {
                // An empty path is reported as ArgumentNullException as well.
                throw new ArgumentNullException("comFilePath");
            }

            // Only the last dot counts, so "a.tar.DLL" gives ".DLL" and takes the library branch;
            // a name without a dot gives an empty string and falls to default.
            var extension = Path.GetExtension(comFilePath);

            // Extension comparison ignores case, so ".DLL" or ".EXE" are accepted as well.
            switch (extension.ToLowerInvariant())
            {
                case ".exe":
                {
                    return new RegisterComExeAction(processStarter, comFilePath);
                }
                case ".dll":
                case ".ocx":
                {
                    return new RegisterComLibraryAction(processStarter, comFilePath);
                }
                default:
                {
                    throw ErrorHelper.CreateException(CoreUtil.ExceptionHandling.ExceptionSource.OptionPackageManager,
                        ErrorCode.InvalidExtensionForExternalFile, null, comFilePath);
                }
            }
        }
    }
}

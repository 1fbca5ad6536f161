/*
 * Builds an option profile manager around the caller's file system access, combining it with
 * OptionProfileSelector.GetInstance() and OptionPackageAccess.Instance. A null file system access
 * throws ArgumentNullException before anything is created.
 */
using System;
using BelneVel.AFApplicationCore.OptionHandling;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    public class OptionProfileManagerFactory : IOptionProfileManagerFactory
    {
        public IOptionProfileManager Create(IFileSystemAccess fileSystemAccess)
        {
            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException(nameof(fileSystemAccess));
            }

            var optionProfileManager = new OptionProfileManager(
                OptionProfileSelector.GetInstance(),
                fileSystemAccess,
                OptionPackageAccess.Instance);
            return optionProfileManager;
        }
    }
}

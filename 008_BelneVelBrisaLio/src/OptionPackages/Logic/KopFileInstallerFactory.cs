/*
 * Creates KopFileInstaller instances, each given the service provider supplied when the factory
 * was built. The two overloads differ only in whether an option package access is passed along.
 */
using System;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.Common.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    public class KopFileInstallerFactory : IKopFileInstallerFactory
    {
        private readonly IServiceProvider serviceProvider;

        public KopFileInstallerFactory(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public IKopFileInstaller GetKopFileInstaller(
            IOptionPackageAccess optionPackageAccess,
            IKopFileInfoBuilder kopFileInfoBuilder,
            bool finishInstallationAfterRestart = false)
        {
            return new KopFileInstaller(
                this.serviceProvider,
                optionPackageAccess,
                kopFileInfoBuilder,
                finishInstallationAfterRestart);
        }

        public IKopFileInstaller GetKopFileInstaller(
            IKopFileInfoBuilder kopFileInfoBuilder,
            bool finishInstallationAfterRestart = false)
        {
            return new KopFileInstaller(this.serviceProvider, kopFileInfoBuilder, finishInstallationAfterRestart);
        }
    }
}

/*
 * Computes where an option package file is expected in temporary storage. The path is the
 * on-demand temp folder, then a folder named after the package version, then the package name plus
 * the package file extension.
 */
using System;
using System.IO;
using Syritia.ObjectStore;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    [UsedImplicitly]
    public class ExternalPackagePathManager : IExternalPackagePathManager
    {
        private readonly RepositoryManagement.IOnDemandTempPathProvider onDemandTempPathProvider;

        public ExternalPackagePathManager([NotNull]RepositoryManagement.IOnDemandTempPathProvider onDemandTempPathProvider)
        {
            this.onDemandTempPathProvider = onDemandTempPathProvider ?? throw new ArgumentNullException(nameof(onDemandTempPathProvider));
        }

        /// <inheritdoc />
        public string GetTemporaryPathOfPackage(OptionPackageInfo optionPackageInfo)
        {
            if (optionPackageInfo == null)
                throw new ArgumentNullException(nameof(optionPackageInfo));
            
            var fileName = $"{optionPackageInfo.Name}{OptionPackageAccess.KopExtension}";

            // Version 2.1.0 gives a "2.1.0" subfolder, so different versions of one package get
            // separate files under the same temp root.
            return Path.Combine(onDemandTempPathProvider.GetTempPath(), optionPackageInfo.Version.ToString(), fileName);
        }
    }
}

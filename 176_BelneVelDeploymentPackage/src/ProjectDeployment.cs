/*
 * Builds, backs up and restores the single not-activated package kept under the root of an
 * IProjectAccess. DeployProjectToNotActivatedPackage packs the project file into a new package in
 * the project's own directory, then moves the finished file onto NotActivatedPackagePath.
 * BackupNotActivatedPackage renames that package to a file with the backup extension in RootPath.
 * RestoreNotActivatedPackageBackup deletes the current package and moves the first backup found
 * back into its place.
 */
using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.DeploymentPackage
{
    public class ProjectDeployment : IProjectDeployment
    {
        /// <summary>
        /// Suffix that BackupNotActivatedPackage appends and that RestoreNotActivatedPackageBackup
        /// searches RootPath for.
        /// </summary>
        private const string BackupExtension = ".backuppkg";

        [NotNull]
        private readonly IProjectAccess projectAccess;

        public ProjectDeployment([NotNull] IProjectAccess projectAccess)
        {
            if (projectAccess == null)
                throw new ArgumentNullException("projectAccess");

            this.projectAccess = projectAccess;
        }

        public void DeployProjectToNotActivatedPackage(ProjectInfo projectInfo, DeviceInfo deviceInfo)
        {
            var factory = new ProjectPackageBuilderFactory();

            string resultPackageFilePath;
            // The move below has to come after this using block, because disposing the builder
            // closes the PackageFile, and that close is when the pending package headers are
            // written.
            using (var builder = factory.GetProjectPackageBuilder(projectInfo, deviceInfo, Path.GetDirectoryName(projectInfo.Path)))
            {
                var manifest = KrcTargetHelper.GetElementManifest(KrcElementType.Solution, Path.GetFileName(projectInfo.Path), Action.Copy);
                builder.AddItem(projectInfo.Path, manifest);

                resultPackageFilePath = builder.FullName;
            }

            // File.Move throws an IOException if a file already exists at NotActivatedPackagePath,
            // so any old package must be moved away first, as BackupNotActivatedPackage does.
            File.Move(resultPackageFilePath, projectAccess.NotActivatedPackagePath);
        }

        public void RestoreNotActivatedPackageBackup()
        {
            if (!Directory.Exists(projectAccess.RootPath))
                return;

            // With the constant above, this gives the pattern "*.backuppkg".
            string backupFileSearchPattern = string.Format("*{0}", BackupExtension);

            // at first, remove NotActivated package
            FileExtended.DeleteIfExisting(projectAccess.NotActivatedPackagePath);

            // find backup file/files
            var files = Directory.GetFiles(projectAccess.RootPath, backupFileSearchPattern,
                SearchOption.TopDirectoryOnly);
            // With no backup, the method returns after the delete above, so no not-activated
            // package is left at all.
            if (!files.Any())
                return;

            // files containing one item
            File.Move(files[0], projectAccess.NotActivatedPackagePath);
        }

        public void BackupNotActivatedPackage()
        {
            // find and backup files
            var backupFile = string.Format("{0}{1}",
                                           Path.GetFileNameWithoutExtension(projectAccess.NotActivatedPackagePath),
                                           BackupExtension);

            // The backup keeps the package's base name, for example "pkg.zz" becomes
            // "pkg.backuppkg" in RootPath, whatever directory the package itself is in.
            var backupFullName = Path.Combine(projectAccess.RootPath, backupFile);

            // Any older backup is removed first so that the move below has a free target; this
            // happens even when there is no package to back up.
            FileExtended.DeleteIfExisting(backupFullName);

            if (File.Exists(projectAccess.NotActivatedPackagePath))
                File.Move(projectAccess.NotActivatedPackagePath, backupFullName);
        }
    }
}

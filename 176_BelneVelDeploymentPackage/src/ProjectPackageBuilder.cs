/*
 * Creates one package file for a project and a target device, then adds files to it, each with its
 * own serialized manifest. The factory only forwards to the static Create methods, which pass on a
 * new DeviceInfo built from the one given. The constructor builds a PackageInfo around a fresh
 * Guid and derives the package path from it. It serializes that PackageInfo as the package's main
 * manifest and opens the file with Frame compression in FileMode.Create, which replaces an
 * existing file. AddItem may be called any number of times, and ClosePackage or Dispose closes the
 * PackageFile, which writes its headers.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.Implementation;

namespace BelneVel.DeploymentPackage
{
    public class ProjectPackageBuilderFactory : IProjectPackageBuilderFactory
    {
        public IProjectPackageBuilder GetProjectPackageBuilder([NotNull] ProjectInfo project, [NotNull] DeviceInfo targetDevice)
        {
            return ProjectPackageBuilder.Create(project, targetDevice);
        }

        public IProjectPackageBuilder GetProjectPackageBuilder([NotNull] ProjectInfo project, [NotNull] DeviceInfo targetDevice, [NotNull] string packageDirectory)
        {
            return ProjectPackageBuilder.Create(project, targetDevice, packageDirectory);
        }
    }

    /// <summary>
    /// Use it in ProjectPackageBuilderFactory
    /// </summary>
    public class ProjectPackageBuilder : IProjectPackageBuilder
    {
        private bool disposed;
        private PackageFile package;

        /// <summary>
        /// Without an explicit directory, packages are created under
        /// ProjectAccess.Instance.RootPath.
        /// </summary>
        private ProjectPackageBuilder([NotNull] ProjectInfo project, [NotNull] DeviceInfo targetDevice)
            : this(project, targetDevice, ProjectAccess.Instance.RootPath)
        {
        }

        private ProjectPackageBuilder([NotNull] ProjectInfo project, [NotNull] DeviceInfo targetDevice, [NotNull] string packageDirectory)
        {
            if (project == null)
                throw new ArgumentNullException("project");

            if (targetDevice == null)
                throw new ArgumentNullException("targetDevice");

            if (packageDirectory == null)
                throw new ArgumentNullException("packageDirectory");

            // The same Guid goes into the manifest and into the package header, so the package's
            // Id and its serialized manifest agree.
            Guid packageId = Guid.NewGuid();
            this.Manifest = new PackageInfo(packageId, project, targetDevice);

            // The path is taken from the manifest, so it can only be computed after the
            // PackageInfo exists.
            this.FullName = ProjectAccess.Instance.GetPackagePath(Manifest, packageDirectory);

            string projectView = DataContractSerializerHelper.SerializeToString(Manifest);

            // FileStream does not create missing folders, so the directory is created first;
            // CreateDirectory does nothing if it already exists.
            Directory.CreateDirectory(packageDirectory);
            this.package = new PackageFile(
                                FullName,
                                PackageCompressionMethod.Frame,
                                FileMode.Create,
                                projectView,
                                packageId);
        }

        ~ProjectPackageBuilder()
        {
            Dispose(false);
        }

        public string FullName
        {
            get;
            private set;
        }

        public PackageInfo Manifest
        {
            get;
            private set;
        }

        public static ProjectPackageBuilder Create([NotNull]ProjectInfo project, [NotNull]DeviceInfo targetDevice)
        {
            return new ProjectPackageBuilder(project, new DeviceInfo(targetDevice));
        }

        public static ProjectPackageBuilder Create([NotNull]ProjectInfo project, [NotNull]DeviceInfo targetDevice, [NotNull]string packageDirectory)
        {
            return new ProjectPackageBuilder(project, new DeviceInfo(targetDevice), packageDirectory);
        }

        /// <summary>
        /// The ExternalFileManifest is wrapped in a PackageElementManifest and serialized to a
        /// string, which the PackageFile stores with the entry.
        /// </summary>
        public void AddItem(string fileName, ExternalFileManifest manifest)
        {
            package.Add(fileName, DataContractSerializerHelper.SerializeToString(new PackageElementManifest(manifest)));
        }

        public void ClosePackage()
        {
            Dispose();
        }

        #region IDisposable implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The package reference is cleared in finally, so a failing Close still drops it. On the
        /// finalizer path only the reference is dropped, because the PackageFile may already have
        /// been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                try
                {
                    if (disposing && package != null)
                    {
                        package.Close();
                    }
                }
                finally
                {
                    package = null;
                }
            }

            disposed = true;
        }
        #endregion
    }
}

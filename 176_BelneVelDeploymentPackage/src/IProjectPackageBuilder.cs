using System;

using BelneVel.Contracts;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Atoms.Device;

namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Builds a project package file. Add all items before ClosePackage, because the manifest is
    /// fixed once the package is closed. Dispose releases the builder.
    /// </summary>
    public interface IProjectPackageBuilder : IDisposable
    {

        /// <summary>
        /// Gets the full path to the created package.
        /// </summary>
        /// <value>The path to package.</value>
        string FullName { get; }

        /// <summary>
        /// Gets the manifest of the package at build time.
        /// </summary>
        /// <remarks>
        /// After the package has been closed the manifest could not be changed.
        /// </remarks>
        PackageInfo Manifest { get; }

        /// <summary>
        /// Adds a file together with the manifest that describes how it is installed.
        /// </summary>
        void AddItem(string fileName, ExternalFileManifest manifest);

        void ClosePackage();

    }
}

using System;
using System.Collections.Generic;
using System.IO;

using BelneVel.Contracts;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;


namespace BelneVel.DeploymentPackage.Installer
{

    /// <summary>
    /// Wraps an installable project or option file set. Dispose releases the underlying files.
    /// </summary>
    public interface IFileContainer : IDisposable
    {

        /// <summary>
        /// Gets or sets the display name of the container.
        /// </summary>
        /// <value>The display name.</value>
        [Obsolete("ProjectInfo for information.")]
        string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the name of the container.
        /// </summary>
        /// <value>The name.</value>
        [Obsolete("ProjectInfo for information.")]
        string Name { get; set; }

        /// <summary>
        /// Use this instead of the obsolete DisplayName and Name.
        /// </summary>
        ProjectInfo ProjectInfo { get; set; }

        /// <summary>
        /// Checks whether the current devices is at least firmware revision and that the base project owns the same options as in list.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        void CheckCompatibility(FullDeviceInfo deviceInfo);

        /// <summary>
        /// The factorySetup flag changes how compatibility is checked during an initial factory
        /// setup.
        /// </summary>
        void CheckCompatibility(FullDeviceInfo deviceInfo, bool factorySetup);

        /// <summary>
        /// Gets the file of the given index with the given root.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="rootPath">The root path.</param>
        /// <returns>The <see cref="FileInfo"/> of the requested file.</returns>
        FileInfo GetFile(int index, string rootPath);

        /// <summary>
        /// Gets the list of files contained by this <see cref="SolutionContainer"/>.
        /// </summary>
        /// <returns>The list of files.</returns>
        IEnumerable<PackageElementInfo> GetFileList(bool withSolution);

        IEnumerable<IOptionDescription> GetOptions();

        /// <summary>
        /// True when all files the container needs are present.
        /// </summary>
        bool IsComplete();

        /// <summary>
        /// Records the activation date and returns the date that was stored.
        /// </summary>
        DateTime SetActivationDate();

        bool ValidateContainer(ProjectInfo projectInfo);
    }
}

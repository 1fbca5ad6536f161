using System;

using Syritia.ObjectStore;

using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Atoms.Device;


namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// Represents the wrapper around a solution file.
    /// </summary>
    public interface ISolutionContainer : IFileContainer, IDisposable
    {

        /// <summary>
        /// Gets the object store of the container.
        /// </summary>
        /// <value>The object store.</value>
        IObjectStore ObjectStore { get; }

        /// <summary>
        /// Gets the device controller of this <see cref="SolutionContainer"/>.
        /// </summary>
        IDeviceController DeviceController { get; }

    }
}

using System.IO;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore;

namespace BelneVel.WorkVisualCommonUI.OnlineAccess
{
    /// <summary>
    /// Provides basic management of a <see cref="IProject"/>.
    /// </summary>
    public interface IProjectHandling
    {
        /// <summary>
        /// ObjectStore of the project
        /// </summary>
        IObjectStore ObjectStore { get; }

        /// <summary>
        /// Closes the currently open project but does not delete it.
        /// </summary>
        /// <remarks>
        /// Allows the client to open a new project afterwards.
        /// </remarks>
        void Close();

        /// <summary>
        /// Creates a copy of the given <see cref="IDeviceController"/> in the catalog folder of the project.
        /// </summary>
        /// <param name="deviceController">The device controller to copy to the catalog.
        /// <para>For example, the method can be used to copy an online device controller to the project's catalog.</para>
        /// </param>
        /// <returns>The copied <see cref="IDeviceController"/>.</returns>
        IDeviceController CreateCatalogCopy(IDeviceController deviceController);

        /// <summary>
        /// Closes the currently open project and deletes it.
        /// </summary>
        void Delete();

        /// <summary>
        /// Gets a <see cref="IDeviceController"/> contained in the Project
        /// </summary>
        /// <param name="projectFile">The project file to open.</param>
        /// <returns>The <see cref="IDeviceController"/> contained in the Project</returns>
        IDeviceController GetLocalDeviceController(FileInfo projectFile);

        /// <summary>
        /// Opens the given project.
        /// </summary>
        /// <param name="projectFile">The project file to open.</param>
        void Open(FileInfo projectFile);
    }
}

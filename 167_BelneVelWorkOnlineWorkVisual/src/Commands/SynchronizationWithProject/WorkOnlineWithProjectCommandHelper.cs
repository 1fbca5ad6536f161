using System;
using System.ComponentModel.Design;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands.Parameters;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.EditorsAdapter.Common.KrlIo;
using BelneVel.Krl2.Io;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnlineWorkVisual.Commands.SynchronizationWithProject
{
    /// <summary>
    /// Helpers shared by the synchronization commands to locate the controller in play and to build
    /// its online file repository.
    /// </summary>
    internal static class WorkOnlineWithProjectCommandHelper
    {
        /// <summary>
        ///     Returns the current <see cref="IDeviceController"/> and <see cref="DeviceControllerKrlFileSystem"/>.
        /// </summary>
        /// <param name="serviceProvider">Service provider.</param>
        /// <param name="parameters">Command parameters.</param>
        /// <returns>
        ///     The current <see cref="IDeviceController"/> and <see cref="DeviceControllerKrlFileSystem"/>.
        ///     If there are no active controllers, (<see langword="null"/>, <see langword="null"/>, <see langword="false"/>) is returned.
        /// </returns>
        public static (IDeviceController? Controller, DeviceControllerKrlFileSystem? FileSystem, bool IsNewFileSystem)
            GetControllerAndFileSystem(
                IServiceProvider serviceProvider,
                SyncCommandParameters parameters)
        {
            // A file system passed in the parameters wins and is reported as not new, so the
            // caller leaves its lifetime to whoever created it.
            if (parameters.DeviceControllerFileSystem is DeviceControllerKrlFileSystem fileSystem)
            {
                return (fileSystem.DeviceController, fileSystem, false);
            }

            var controller = GetInvolvedDeviceController(serviceProvider, parameters.DeviceController);
            if (controller is not null)
            {
                // Only this branch creates a file system, and the third value tells the caller
                // that it now owns this new instance.
                return (controller, new DeviceControllerKrlFileSystem(controller), true);
            }

            return (null, null, false);
        }

        /// <summary>
        ///     Adds and initializes repositories. Can be used to refresh online repository tree in case of file system change events.
        /// </summary>
        /// <param name="deviceController">Device controller.</param>
        /// <param name="krlFileSystem">KRL file system of the controller.</param>
        /// <param name="workOnlineWorkVisualComponent">Work online work telvevo.</param>
        /// <param name="selectedObjects">Selected objects for synchronization.</param>
        /// <returns>File system repository.</returns>
        public static FileSystemRepository InitializeRepository(
            IDeviceController deviceController,
            IKrlFileSystem krlFileSystem,
            WorkOnlineWorkVisualComponent workOnlineWorkVisualComponent,
            string[] selectedObjects)
        {
            // Passes no ignore list, so nothing is excluded from synchronization.
            return InitializeRepository(deviceController, krlFileSystem, workOnlineWorkVisualComponent, selectedObjects, null);
        }

        /// <summary>
        ///     Adds and initializes repositories. Can be used to refresh online repository tree in case of file system change events.
        /// </summary>
        /// <param name="deviceController">Device controller.</param>
        /// <param name="krlFileSystem">KRL file system of the controller.</param>
        /// <param name="workOnlineWorkVisualComponent">Work online work telvevo.</param>
        /// <param name="selectedObjects">Selected objects for synchronization.</param>
        /// <param name="ignoreObjects">Ignored objects in synchronization.</param>
        /// <returns>File system repository.</returns>
        public static FileSystemRepository InitializeRepository(
            IDeviceController deviceController,
            IKrlFileSystem krlFileSystem,
            WorkOnlineWorkVisualComponent workOnlineWorkVisualComponent,
            string[] selectedObjects,
            string[]? ignoreObjects)
        {
            // The repository root is a path under X: named after the controller, so a controller
            // named R1 gets the root X:\R1, and the same name is used for the file operations
            // below.
            var globalRoot = $@"X:\{deviceController.Name}";

            var fileSystemOperations = new KrlFileSystemOperations(krlFileSystem, globalRoot);
            var currentOnlineRepository = new FileSystemRepository(
                globalRoot,
                true,
                fileSystemOperations);

            // One connection manager instance is shared by the repository service and the
            // modification persistence, so both act on the same connection.
            var connectionManager = new DeviceControllerConnectionManager(
                deviceController,
                workOnlineWorkVisualComponent.GetService<IOnlineDevices>(),
                workOnlineWorkVisualComponent.GetService<ICredentialProvider>());

            var syritiaComponentFramework = workOnlineWorkVisualComponent.GetService<ISyritiaComponentFramework>();

            currentOnlineRepository.AddService(
                typeof(ISynchronizableKrlFileSystem),
                krlFileSystem);

            currentOnlineRepository.AddService(
                typeof(IConnectionManager),
                connectionManager);
            // The persistence receives the repository itself and the same connection manager, so
            // those services must be created before this call.
            currentOnlineRepository.AddService(
                typeof(IModificationPersistence),
                new DeviceControllerModificationPersistence(
                    syritiaComponentFramework,
                    currentOnlineRepository,
                    connectionManager,
                    selectedObjects,
                    ignoreObjects));

            // The modification tree and sync manager are created after the services above are
            // registered and before the watcher is added.
            workOnlineWorkVisualComponent.WorkOnlineFactory.CreateModificationTree(currentOnlineRepository);
            workOnlineWorkVisualComponent.WorkOnlineFactory.CreateSyncManager(currentOnlineRepository);
            currentOnlineRepository.AddService(
                typeof(ICustomizedFileSystemWatcher),
                fileSystemOperations);

            // Initialization runs last, once every service the tree may resolve from the
            // repository has been added.
            currentOnlineRepository.GetServiceSafe<IModificationTree>().Initialize(true, false);

            return currentOnlineRepository;
        }

        /// <summary>
        /// Resolution order: the explicit controller, then the UI selection (a controller or a
        /// file's parent), then the cell's first controller; null if none is found.
        /// </summary>
        private static IDeviceController? GetInvolvedDeviceController(
            IServiceProvider serviceProvider,
            [CanBeNull] IDeviceController? deviceController)
        {
            if (deviceController is not null)
            {
                return deviceController;
            }

            // The service provider may be null here, so the selection lookup uses null-conditional
            // access and falls through to null.
            var uiframework = serviceProvider?.GetService<IUIFramework2>();

            var selectedObject = (uiframework?.SelectedObject as ISelectedObject)?.SelectedObject;

            if (selectedObject is IDeviceController selectedController)
            {
                return selectedController;
            }

            if (selectedObject is IExternalFile file)
            {
                // A selected file whose parent is not a controller yields null at once, without
                // falling back to the cell.
                return file.Parent as IDeviceController;
            }

            if (serviceProvider is null)
            {
                return default;
            }

            var cell = serviceProvider.GetService<IAtomsServices>().TheCell;
            if (cell is null)
            {
                return default;
            }

            // With several controllers in the cell, the first one is picked; an empty cell gives
            // null.
            return cell.DeviceControllers.FirstOrDefault();
        }
    }
}

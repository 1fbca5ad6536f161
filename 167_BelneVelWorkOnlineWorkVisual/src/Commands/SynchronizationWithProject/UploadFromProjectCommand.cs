/*
 * Mirrors the download command but runs the inherited UploadCommand: it resolves a controller and
 * file system, builds a scoped FileSystemRepository, and executes only if it is not silent or
 * there are modifications. It then detaches an unshared file system service and disposes the
 * repository. Unlike the download command, it keeps the controller and repository in fields. The
 * diff and merge command factories read those fields, so they depend on OnExecute having assigned
 * them first.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands.Parameters;
using BelneVel.EditorsAdapter.Common.KrlIo;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Repository;
using BelneVel.WorkOnline.ViewModel;
using Syritia.UIFramework;
using System.Windows.Input;
using BelneVel.Krl2.Io;

namespace BelneVel.WorkOnlineWorkVisual.Commands.SynchronizationWithProject
{
    public class UploadFromProjectCommand : UploadCommand
    {
        #region Fields

        /// <summary>
        /// Assigned in OnExecute and passed to the diff and merge tool commands as their second
        /// parameter.
        /// </summary>
        private IDeviceController deviceController;
        /// <summary>
        /// Holds the repository from the most recent execution; it keeps referring to it after
        /// OnExecute has disposed it.
        /// </summary>
        private FileSystemRepository fileSystemRepository;
        private Syritia.ObjectStore.IObjectStore objectStore;
        private IUIFramework2 uIFramework2;

        #endregion

        #region Constructors

        public UploadFromProjectCommand(WorkOnlineWorkVisualComponent component) : base(component)
        {
            OriginalName = "BelneVel.UploadFromProjectCommand";
        }

        #endregion

        #region Properties

        private Syritia.ObjectStore.IObjectStore ObjectStore
        {
            get { return objectStore ?? (objectStore = Component.GetService<Syritia.ObjectStore.IObjectStore>()); }
        }

        private IUIFramework2 UiFramework2
        {
            get { return uIFramework2 ?? (uIFramework2 = Component.GetService<IUIFramework2>()); }
        }

        #endregion

        #region ICommand

        public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Enabled only while a solution is open, as in the download command.
            if (!ObjectStore.Solution.IsOpen)
            {
                return Syritia.Components.CommandStates.Disabled;
            }
            return Syritia.Components.CommandStates.Enabled;
        }

        #endregion

        #region Protected Methods

        protected override ICommand CreateDiffCommand(SyncJobViewModel model, string path)
        {
            // Requires fileSystemRepository to have been set by OnExecute; before the first
            // execution it is null and this call fails.
            IConnectionManager connectionManager = fileSystemRepository.GetService<IConnectionManager>();
            // The diff tool is wrapped in a WpfCommand whose window context is the job view model.
            // Its parameters are ordered path, controller, connection manager.
            WpfCommand diffToolCommand = new WpfCommand(new ExternalFileOnlineDiffToolCommand(Component));
            diffToolCommand.WindowContext = model;
            diffToolCommand.CommandParameters = new object[] { path, deviceController, connectionManager };
            return diffToolCommand;
        }

        protected override ICommand CreateMergeConflictCommand(SyncJobViewModel model, string path)
        {
            // Same parameter order as the diff command, but backed by the external merge tool.
            IConnectionManager connectionManager = fileSystemRepository.GetService<IConnectionManager>();
            WpfCommand mergeToolCommand = new WpfCommand(new ExternalFileOnlineMergeToolCommand(Component));
            mergeToolCommand.WindowContext = model;
            mergeToolCommand.CommandParameters = new object[] { path, deviceController, connectionManager };
            return mergeToolCommand;
        }

        #endregion

        protected override void OnExecute(object context, params object[] parameters)
        {
            // The command fails with ArgumentException when no SyncCommandParameters is among the
            // parameters.
            var commandParameters = parameters.OfType<SyncCommandParameters>().FirstOrDefault()
                                    ?? throw new ArgumentException("Command parameters not found", nameof(parameters));

            using (UiFramework2.DisplayWaitCursor())
            {
                // These locals are declared separately because the deconstruction below writes its
                // first element into the deviceController field rather than a new variable.
                DeviceControllerKrlFileSystem fileSystem;
                bool isFileSystemShared;
                (deviceController, fileSystem, isFileSystemShared) 
                    = WorkOnlineWithProjectCommandHelper.GetControllerAndFileSystem(Component, commandParameters);

                // Without a controller the command ends quietly, leaving any earlier
                // fileSystemRepository value in place.
                if (deviceController is null)
                {
                    return;
                }

                fileSystemRepository = WorkOnlineWithProjectCommandHelper.InitializeRepository(deviceController, fileSystem, Component, commandParameters.SelectedObjects, commandParameters.IgnoreObjects);

                var modificationTree = fileSystemRepository.GetServiceSafe<IModificationTree>();
                // A silent run with an empty modification tree skips the upload and its diff and
                // merge prompts.
                if (!commandParameters.Silent || modificationTree.RootModification.Descendants.Any())
                {
                    base.OnExecute(fileSystemRepository, parameters);
                }

                // As in the download command, only a file system that is not shared is detached
                // before the repository is disposed.
                if (!isFileSystemShared)
                {
                    fileSystemRepository.RemoveService(typeof(ISynchronizableKrlFileSystem));
                }
                fileSystemRepository.Dispose();
            }
        }
    }
}

/*
 * Enabled only while a solution is open, the command asks WorkOnlineWithProjectCommandHelper for a
 * device controller and its KRL file system, then builds a FileSystemRepository limited to the
 * selected and ignored objects. That repository, not the incoming context, is what the inherited
 * DownloadCommand execution receives. In silent mode the inherited execution runs only if the
 * repository's modification tree has at least one descendant. Afterwards the file system service
 * is detached from the repository unless the helper reported it as shared, and the repository is
 * disposed.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands.Parameters;
using BelneVel.EditorsAdapter.Common.KrlIo;
using BelneVel.Krl2.Io;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Repository;
using Syritia.UIFramework;

namespace BelneVel.WorkOnlineWorkVisual.Commands.SynchronizationWithProject
{
    public class DownloadToProjectCommand : DownloadCommand
    {
        #region Fields

        /// <summary>
        /// Both fields are filled lazily by the properties below on first use and then reused for
        /// the lifetime of the command.
        /// </summary>
        private Syritia.ObjectStore.IObjectStore objectStore;
        private IUIFramework2 uIFramework2;

        #endregion

        #region Constructors

        public DownloadToProjectCommand(WorkOnlineWorkVisualComponent component) : base(component)
        {
            OriginalName = "BelneVel.DownloadToProjectCommand";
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
            // Without an open solution there is no project to synchronize with, so the command
            // stays disabled.
            if (!ObjectStore.Solution.IsOpen)
            {
                return Syritia.Components.CommandStates.Disabled;
            }
            return Syritia.Components.CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Only the first SyncCommandParameters instance among the parameters is used; if none
            // is present the call fails before any UI or device work starts.
            var commandParameters = parameters.OfType<SyncCommandParameters>().FirstOrDefault()
                                    ?? throw new ArgumentException("Command parameters not found", nameof(parameters));

            // The wait cursor stays up for the whole operation and is released by the using block
            // on every exit, including the early return.
            using (UiFramework2.DisplayWaitCursor())
            {
                (IDeviceController controller, DeviceControllerKrlFileSystem fileSystem, bool isFileSystemShared) = WorkOnlineWithProjectCommandHelper.GetControllerAndFileSystem(
                    Component,
                    commandParameters);

                // A null controller ends the command quietly, with no repository created and
                // nothing to clean up.
                if (controller is null)
                {
                    return;
                }

                FileSystemRepository repository = WorkOnlineWithProjectCommandHelper.InitializeRepository(controller, fileSystem, Component, commandParameters.SelectedObjects, commandParameters.IgnoreObjects);

                var modificationTree = repository.GetServiceSafe<IModificationTree>();
                // A non-silent run always reaches the inherited execution; a silent run with an
                // empty modification tree skips it entirely.
                if (!commandParameters.Silent || modificationTree.RootModification.Descendants.Any())
                {
                    base.OnExecute(repository, parameters);
                }

                // The file system service is removed before Dispose only when the helper reported
                // it as not shared; a shared one stays registered.
                if (!isFileSystemShared)
                {
                    repository.RemoveService(typeof(ISynchronizableKrlFileSystem));
                }
                repository.Dispose();
            }
        }
        #endregion
    }
}

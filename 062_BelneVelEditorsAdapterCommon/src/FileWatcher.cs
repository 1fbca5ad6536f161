/*
 * Turns changes in the file lists of the open solution's device controllers into FileChanged
 * events for added, deleted and renamed files. Opening a solution subscribes to the cell's
 * controller list and to each controller's file list and change notice, keeping per-controller
 * ControllerData with a copy of the files. Closing a solution detaches these again. Added files
 * are inserted into the copy, deleted ones are taken from it by index, and renames are reported in
 * two steps through the shared oldName field. Subscribers are invoked one by one, so each runs
 * even when another throws.
 */
namespace BelneVel.EditorsAdapter.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.CoreUtil.Logging;

    public class FileWatcher
    {
        /// <summary>
        /// Null until a solution opens and again after it closes. It is keyed by controller, so
        /// list handlers can find the matching copy through the list's Context.
        /// </summary>
        Dictionary<IDeviceController, ControllerData> controllerCache;

        private IDomainObjectList<IDeviceController> deviceControllers;

        private IOutputWindow logger;

        /// <summary>
        /// Display name captured when an ArchiveFolderPath change is announced and read when the
        /// file's ObjectChanged follows. One field serves all files, so it holds the most recent
        /// announcement.
        /// </summary>
        private string oldName;

        #region Public Events

        /// <summary>
        ///     The <see cref="FileChanged"/>
        ///     event handler.
        /// </summary>
        public event EventHandler<FileChangedEventArgs> FileChanged;

        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="FileWatcher"/> class.
        /// </summary>
        /// <param name="atomsServices">
        /// The atoms services.
        /// </param>
        public FileWatcher(IAtomsServices atomsServices)
        {
            this.AtomsServices = atomsServices;
            this.ObjectStore = atomsServices.ObjectStore;
            // Only solution open and close are hooked here; controller watching starts when a
            // solution opens.
            RegisterEvents(true);
        }

        #region Public Properties

        /// <summary>
        ///     Gets the text editor trace logger.
        /// </summary>
        public IOutputWindow TraceLogger
        {
            get
            {
                // Created on first use and reused afterwards.
                return this.logger ?? (this.logger = OutputWindow.GetInstance(@"BelneVel.Editors"));
            }
        }

        #endregion

        #region Properties

        private IAtomsServices AtomsServices { get; set; }

        private IObjectStore ObjectStore { get; set; }

        #endregion
        
        #region Private Methods and Operators

        /// <summary>
        /// Wires both notifications of one controller and stores its data; Dictionary.Add throws if
        /// the controller is already cached.
        /// </summary>
        private void AddwatchedController(IDeviceController controller)
        {
            ControllerData data = new ControllerData(controller);
            data.Controller.ObjectChanged += OnControllerChanged;
            data.ExternalFilesList.ListChanged += OnExternalFilesChanged;
            controllerCache.Add(controller, data);
        }

        private void FileReallyChanged(object sender, ObjectChangedEventArgs objectChangedEventArgs)
        {
            IExternalFile file = sender as IExternalFile;
            if (file != null)
            {
                // Detaching first makes each announcement produce at most one Renamed event. The
                // new name is read from the path after the change, the old one from oldName.
                file.ObjectChanged -= FileReallyChanged;
                var newName = System.IO.Path.GetFileName(file.ArchiveFolderPath);
                FileChangedEventArgs args = new FileChangedEventArgs(file, FileChangeType.Renamed, oldName, newName);
                Raise(FileChanged, args);
            }
        }

        /// <summary>
        /// Emits diagnostic log information.
        /// </summary>
        /// <param name="messsage">
        /// The messsage.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        [Conditional("DEBUG")]
        private void Log(string messsage, params object[] args)
        {
            // Because of the Conditional attribute, calls to Log, including the evaluation of
            // their arguments, are dropped from builds without the DEBUG symbol.
            TraceLogger.Info(messsage, args);
        }

        private void OnControllerChanged(object sender, ObjectChangedEventArgs e)
        {
            IDeviceController controller = (IDeviceController)sender;
            // Only deletion matters: the controller's handlers are detached and its entry dropped.
            // The indexer throws if the controller was never cached.
            if (e.AlterationType == AlterationType.Delete)
            {
                controller.ObjectChanged -= OnControllerChanged;
                controllerCache[controller].ExternalFilesList.ListChanged -= OnExternalFilesChanged;
                controllerCache.Remove(controller);
            }
        }

        private void OnDeviceControllersChanged(object sender, ListChangedEventArgs e)
        {
            var list = (IDomainObjectList<IDeviceController>)sender;
            // New controllers are watched as they are added; removals are handled by each
            // controller's own Delete notice instead.
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                IDeviceController controller = list[e.NewIndex];
                AddwatchedController(controller);
            }
        }

        private void OnExternalFilesChanged(object sender, ListChangedEventArgs e)
        {
            var list = (IDomainObjectList<IExternalFile>)sender;

            // we want to get the controller in any case because it's necessary to update its ExternalFileList
            IDeviceController controller = ((IDomainObjectList<IExternalFile>)sender).Context as IDeviceController;
            // File lists whose Context is not a device controller are ignored.
            if (controller == null)
            {
                return;
            }

            // rename
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                IExternalFile changedFile = list[e.NewIndex];

                // Only a path change counts as a rename. The display name is recorded here, and
                // the Renamed event is raised when the file's next ObjectChanged arrives.
                if (e.PropertyDescriptor.Name == "ArchiveFolderPath")
                {
                    oldName = changedFile.DisplayName;
                    changedFile.ObjectChanged += FileReallyChanged;
                }
            }

            // add file
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                IExternalFile newFile = list[e.NewIndex];
                // Inserting at the reported index keeps the copy aligned with the live list. For
                // example, a file added at index 2 of five becomes the third of six in both.
                controllerCache[controller].CachedFiles.Insert(e.NewIndex, newFile);
                Log("{0} {1} added on index {2}", controller.DisplayName, newFile.DisplayName, e.NewIndex);
                // Added and deleted events carry the display name as both old and new name.
                FileChangedEventArgs eventArgs = new FileChangedEventArgs(newFile, FileChangeType.Added, newFile.DisplayName, newFile.DisplayName);
                Raise(FileChanged,  eventArgs);
            }

            // remove file
            if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                // The copy is needed because the live list no longer holds the removed item. An
                // index at or beyond the copy's count yields null, and no event is raised.
                var changedFile = controllerCache[controller].RemoveFile(e.NewIndex);
                if (changedFile == null)
                {
                    return;
                }

                Log("{0} file {1} deleted on index {2}", controller.DisplayName, changedFile.DisplayName, e.NewIndex);
                FileChangedEventArgs eventArgs = new FileChangedEventArgs(
                    changedFile, 
                    FileChangeType.Deleted,
                    changedFile.DisplayName, 
                    changedFile.DisplayName);
                Raise(FileChanged, eventArgs);
            }

            // if something changes list then our cache is out of sync
            if ((e.ListChangedType == ListChangedType.Reset) ||
                (e.ListChangedType == ListChangedType.ItemMoved))
            {
                // Reset and move carry no per-item detail, so the copy is rebuilt from the live
                // list without raising events.
                controllerCache[controller].Refresh();
            }
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            if (deviceControllers != null)
            {
                // Stops new controllers from being watched after the solution is gone.
                deviceControllers.ListChanged -= OnDeviceControllersChanged;
                deviceControllers = null;
            }

            if (controllerCache != null)
            {
                // Each call removes one entry, so the loop ends; each call also detaches the
                // controller's ObjectChanged handler.
                while (controllerCache.Count > 0)
                {
                    ControllerData lastData = controllerCache.Values.Last();
                    RemoveController(lastData);
                }

                controllerCache = null;
            }
        }

        #region Event Handling
        /// <summary>
        /// The on solution opened.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnSolutionOpened(object sender, EventArgs e)
        {
            // The cache is created before the cell check, so a solution without a cell still
            // leaves an empty, non-null cache for the close handler to clear.
            controllerCache = new Dictionary<IDeviceController, ControllerData>();

            if (this.AtomsServices.TheCell == null)
            {
                return;
            }

            this.deviceControllers = this.AtomsServices.TheCell.DeviceControllers;
            deviceControllers.ListChanged += OnDeviceControllersChanged;

            foreach (var controller in deviceControllers)
            {
                AddwatchedController(controller);
            }
        }

        private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler == null)
            {
                return;
            }

            Exception exception = null;

            // Each subscriber is called separately; any exception is logged, only the first is
            // kept, and it is rethrown after all have run. DynamicInvoke wraps a handler's
            // exception in TargetInvocationException, so that wrapper is what reaches the caller.
            foreach (Delegate subscriber in handler.GetInvocationList())
            {
                try
                {
                    subscriber.DynamicInvoke(this, e);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    if (exception == null)
                    {
                        exception = ex;
                    }
                }
            }

            if (exception != null)
            {
                throw exception;
            }
        }

        #endregion
        /// <summary>
        /// The register events.
        /// </summary>
        /// <param name="register">
        /// The register.
        /// </param>
        private void RegisterEvents(bool register)
        {
            if (register)
            {
                this.ObjectStore.Solution.SolutionOpened += this.OnSolutionOpened;
                this.ObjectStore.Solution.SolutionClosed += this.OnSolutionClosed;
            }
            else
            {
                this.ObjectStore.Solution.SolutionOpened -= this.OnSolutionOpened;
                this.ObjectStore.Solution.SolutionClosed -= this.OnSolutionClosed;
            }
        }
        /// <summary>
        /// Called from OnSolutionClosed for each cached entry; it detaches and removes the same way
        /// as the Delete branch of OnControllerChanged.
        /// </summary>
        private void RemoveController(ControllerData data)
        {
            if (data == null)
            {
                return;
            }
            
            data.Controller.ObjectChanged -= OnControllerChanged;
            data.ExternalFilesList.ListChanged -= OnExternalFilesChanged;
            controllerCache.Remove(data.Controller);
        }

        #endregion

        /// <summary>
        /// Holds a controller, its live file list and a copy taken at creation; the copy lets a
        /// deletion be resolved to the removed file by index.
        /// </summary>
        private class ControllerData
        {
            public ControllerData(IDeviceController controller)
            {
                Controller = controller;
                ExternalFilesList = controller.ExternalFiles;
                // ToList makes an independent list, so later changes reach it only through Insert,
                // RemoveFile or Refresh.
                CachedFiles = ExternalFilesList.ToList();
            }

            public IList<IExternalFile> CachedFiles
            {
                get;
                private set;
            }

            /// <summary>
            /// Gets the device controller.
            /// </summary>
            public IDeviceController Controller
            {
                get;
                private set;
            }

            public IDomainObjectList<IExternalFile> ExternalFilesList
            {
                get;
                private set;
            }

            /// <summary>
            /// Refreshes this instance.
            /// </summary>
            internal void Refresh()
            {
                CachedFiles = ExternalFilesList.ToList();
            }


            /// <summary>
            /// Removes the file.
            /// </summary>
            /// <param name="index">
            /// The index.
            /// </param>
            /// <returns>
            /// external file removed
            /// </returns>
            internal IExternalFile RemoveFile(int index)
            {
                // Example: with three cached files, index 3 returns null and leaves the cache
                // unchanged.
                if (CachedFiles.Count <= index)
                {
                    return null;
                }

                IExternalFile removedFile = CachedFiles[index];                
                CachedFiles.RemoveAt(index);
                return removedFile;
            }
        }
    }
}

/*
 * Initialize takes a SourceData and opens its file on a background task in an object store owned
 * by this step. Opening the same file again while it is still open does nothing. Any other file
 * first closes the previous project and clears the list and the selection. After opening, every
 * controller of the cell is wrapped for the view, and the source's strategy may preselect one,
 * which makes interaction unnecessary. Finish returns the selected controller. Discard closes the
 * project but keeps the store for reuse, and Dispose also disposes the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.Merge.Workflow;
using BelneVel.MergeComponent.Implementations;
using BelneVel.MergeComponent.Properties;
using BelneVel.MergeComponent.View;
using BelneVel.MergeComponent.Workflow;

namespace BelneVel.MergeComponent.ViewModel
{
    /// <summary>
    /// Wizard step that opens the source project handed on by the source selection (a
    /// <see cref="SourceData"/>) in an object store of its own and picks its controller through the
    /// source's selection strategy. When the strategy finds one, the step needs no interaction; else
    /// the user picks the source controller from the list. Its result is the source controller.
    /// </summary>
    [View(typeof(ControllerPreparationView))]
    [UsedImplicitly(ImplicitUseTargetFlags.WithInheritors)]
    internal class ControllerPreparationStep : NotifyPropertyChanged, IMergeStep, IMergeDialogHeaderOverride, IDisposable
    {
        private readonly IObjectStoreManager objectStoreManager;
        private readonly IMergeProgress progress;
        private readonly IDeviceController targetController;
        /// <summary>
        /// Starts as an empty list, so the view has something to bind to before any project is
        /// opened.
        /// </summary>
        private IList<ControllerViewModel> controllers = new List<ControllerViewModel>();
        private bool disposed;
        /// <summary>
        /// The full path of the project that is currently open, or null after a close. It is
        /// compared in OpenSourceProject to skip reopening.
        /// </summary>
        private string openedFile;
        /// <summary>
        /// Created on the first open and then reused by later opens. Only Dispose releases it.
        /// </summary>
        private IObjectStore sourceObjectStore;
        private ControllerViewModel selectedController;
        /// <summary>
        /// Set only by OpenSourceProject, from whether the strategy's choice matched a listed
        /// controller.
        /// </summary>
        private bool preselected;

        public ControllerPreparationStep([NotNull] IObjectStoreManager objectStoreManager, [NotNull] IDeviceController target, [NotNull] IMergeProgress progress)
        {
            if (objectStoreManager == null)
                throw new ArgumentNullException("objectStoreManager");
            if (target == null)
                throw new ArgumentNullException("target");
            if (progress == null)
                throw new ArgumentNullException("progress");
            this.objectStoreManager = objectStoreManager;
            this.targetController = target;
            this.progress = progress;
        }

        /// <summary>
        /// Gets the controllers of the source project.
        /// </summary>
        public IList<ControllerViewModel> Controllers
        {
            get { return controllers; }
            private set
            {
                controllers = value;
                FirePropertyChanged("Controllers");
            }
        }

        /// <summary>
        /// Gets or sets the chosen source controller.
        /// </summary>
        public ControllerViewModel SelectedController
        {
            get { return selectedController; }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (ReferenceEquals(selectedController, value))
                    return;
                selectedController = value;
                FirePropertyChanged("SelectedController");
            }
        }

        /// <summary>
        /// Gets the object store holding the opened source project.
        /// </summary>
        public IObjectStore SourceObjectStore
        {
            get { return sourceObjectStore; }
        }

        /// <inheritdoc />
        public string Title
        {
            get { return Resources.SelectSourceController; }
        }

        /// <inheritdoc />
        public string SubTitle
        {
            get { return string.Format(Resources.MergeControllerDisplayName, targetController.Name); }
        }

        /// <inheritdoc />
        public Task Activate()
        {
            // There is no work on activation; the returned task only completes.
            return Task.Run(() => { });
        }

        /// <inheritdoc />
        public bool CanFinish()
        {
            return SelectedController != null;
        }

        /// <inheritdoc />
        public Task Discard()
        {
            // Runs on a worker thread. The store stays alive, so a later Initialize can open a
            // project in it again.
            return Task.Run(() => CloseSourceProject());
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public Task<object> Finish()
        {
            // With nothing selected, Finish fails with a localized message. Otherwise the result
            // is the wrapped IDeviceController, returned as an object.
            if (SelectedController == null)
                throw new MergeContextException(Resources.SourceControllerNotAvailable);
            return Task.FromResult<object>(SelectedController.Controller);
        }

        /// <inheritdoc />
        public Task Initialize(object parameter)
        {
            // A missing or wrong parameter throws here, synchronously, before any task is started.
            var sourceData = parameter as SourceData;
            if (sourceData == null)
                throw new MergeWorkflowException("Could not find the source project");
            return Task.Run(() => OpenSourceProject(sourceData));
        }

        /// <inheritdoc />
        public bool IsInteractionRequired()
        {
            // A controller found by the selection strategy is taken without asking.
            return !preselected;
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposed is also set when disposing is false, so a later Dispose(true) skips the
            // close and the store disposal.
            if (!disposed && disposing)
            {
                CloseSourceProject();
                (sourceObjectStore as IDisposable)?.Dispose();
                sourceObjectStore = null;
            }
            disposed = true;
        }

        private void CloseSourceProject()
        {
            // A close is only attempted on an open solution. A failure there is logged and
            // swallowed, so Discard and Dispose still complete and the reset below always runs.
            if (sourceObjectStore != null && sourceObjectStore.Solution.IsOpen)
            {
                try
                {
                    sourceObjectStore.Solution.Close();
                }
                catch (Exception e)
                {
                    DebugLogger.WriteError(e);
                }
            }
            // The state is reset even when the close failed or no project was open.
            openedFile = null;
            SelectedController = null;
            Controllers = new List<ControllerViewModel>();
        }

        private void OpenSourceProject(SourceData sourceData)
        {
            var fileName = sourceData.FileInfo.FullName;
            // The path is compared without regard to case, so "C:\P\a.proj" and "c:\p\A.PROJ"
            // count as the same file. In that case the list and the current selection are kept.
            if (string.Equals(openedFile, fileName, StringComparison.OrdinalIgnoreCase) && sourceObjectStore != null && sourceObjectStore.Solution.IsOpen)
                return;
            // Clears the previous project's controllers and selection before the new file is
            // opened.
            CloseSourceProject();
            progress.Update(Resources.OpeningProject);
            try
            {
                if (sourceObjectStore == null)
                    sourceObjectStore = objectStoreManager.Create();
                sourceObjectStore.Solution.Open(fileName);
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
                // openedFile is only set after a successful open, so after this failure it stays
                // null and the next Initialize tries again.
                throw new MergeContextException(Resources.OpeningTheProjectFailed, e);
            }
            openedFile = fileName;
            // Without a cell there are no controllers to offer, so the step fails instead of
            // showing an empty list.
            var cell = new AtomsServicesComponent(sourceObjectStore).TheCell;
            if (cell == null)
                throw new MergeContextException(Resources.SourceControllerNotAvailable);
            var list = cell.DeviceControllers.Select(c => new ControllerViewModel(c)).ToList();
            var chosen = sourceData.SelectionStrategy.SelectController(cell);
            // The list is published before the selection, so the selected item is already in
            // Controllers when SelectedController is announced.
            Controllers = list;
            // The strategy's result is matched by reference against the wrapped controllers. A
            // null result or a controller not in the cell leaves nothing selected, and the user
            // must choose.
            SelectedController = list.FirstOrDefault(c => ReferenceEquals(c.Controller, chosen));
            preselected = SelectedController != null;
        }
    }
}

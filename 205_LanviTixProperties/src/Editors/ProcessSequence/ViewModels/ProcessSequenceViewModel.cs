namespace LanviTix.Properties.Editors.ProcessSequence.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using Data;
    using Models;
    using Models.Wrappers;
    using Utils.Disposables;
    using Utils.Selections;
    using Utils.Collections;

    /// <summary>
    /// Keeps Processes in sync with the model's processes and keeps SelectedProcess in step with
    /// the shared selection manager in both directions.
    /// </summary>
    internal class ProcessSequenceViewModel : DisposableNotifyPropertyChanged
    {
        #region Constants and Fields

        private ProcessViewModel selectedProcess;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessSequenceViewModel"/> class.
        /// </summary>
        /// <param name="processSequenceData">The process sequence data.</param>
        [ImportingConstructor]
        public ProcessSequenceViewModel(IProcessSequenceData processSequenceData)
        {
            if (processSequenceData == null)
            {
                throw new ArgumentNullException(nameof(processSequenceData));
            }

            // The null check is required because the process list below is built from the
            // ProcessSequence.
            if (processSequenceData.ProcessSequence == null)
            {
                throw new ArgumentNullException("processSequenceData.ProcessSequence");
            }

            this.SelectionManager = processSequenceData.SelectionManager;
            this.Processes = new SynchronizingObservableCollection<ProcessViewModel, IProcess>(processSequenceData.ProcessSequence?.Processes, this.CreateProcessViewModel,
                                                 true);

            // Applying the current external selection before subscribing means the first change
            // event only reports later selections.
            this.UpdateSelectedViewModel(this.SelectionManager?.SelectedObject);

            this.RegisterOnChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the collection of process view models.
        /// </summary>
        public ObservableCollection<ProcessViewModel> Processes { get; private set; }

        /// <summary>
        /// Gets or sets the selected process.
        /// </summary>
        public ProcessViewModel SelectedProcess
        {
            get
            {
                return this.selectedProcess;
            }

            set
            {
                // The equality check stops a needless write to the selection manager. That write
                // would raise SelectionChanged and call back into UpdateSelectedViewModel.
                if (this.selectedProcess == value)
                {
                    return;
                }

                this.selectedProcess = value;
                this.UpdateSelectionManager(this.selectedProcess);

                this.FirePropertyChanged(() => this.SelectedProcess);
            }
        }

        /// <summary>
        /// Gets the selection manager.
        /// </summary>
        public ISelectionManager SelectionManager { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called when on dispose the managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (this.Processes != null)
            {
                foreach (var vcProcess in this.Processes)
                {
                    vcProcess.Dispose();
                }

                this.Processes = null;
            }

            // Processes is already null at this point, so setting SelectedProcess to null also
            // clears the external selection through UpdateSelectionManager.
            this.SelectedProcess = null;

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Called when on dispose the unmanaged resources.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
            this.UnregisterFromChanges();
            this.SelectionManager = null;

            base.DisposeUnmanagedResources();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the process view model.
        /// </summary>
        /// <param name="process">The process.</param>
        private ProcessViewModel CreateProcessViewModel(IProcess process)
        {
            return new ProcessViewModel(process, this);
        }

        /// <summary>
        /// Handles on selection changed events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            this.UpdateSelectedViewModel(this.SelectionManager?.SelectedObject);
        }

        /// <summary>
        /// Registers for selection.
        /// </summary>
        private void RegisterOnChanges()
        {
            if (this.SelectionManager != null)
            {
                this.SelectionManager.SelectionChanged += this.OnSelectionChanged;
            }
        }
        /// <summary>
        /// Unregisters from the changes.
        /// </summary>
        private void UnregisterFromChanges()
        {
            if (this.SelectionManager != null)
            {
                this.SelectionManager.SelectionChanged -= this.OnSelectionChanged;
            }
        }

        /// <summary>
        /// Updates the selected process view model.
        /// </summary>
        /// <param name="selectedObject">The selected object.</param>
        private void UpdateSelectedViewModel(object selectedObject)
        {
            var selectedProcess = selectedObject as IProcess;
            if (selectedProcess == null)
            {
                // An external selection may arrive either as a raw IProcess or as the
                // ProcessWrapper this class writes itself, so both forms are accepted.
                selectedProcess = (selectedObject as ProcessWrapper)?.Model;
            }


            // The backing field is set directly so the selection manager is not written back to,
            // which would loop. Matching is by Id, because the selected object may be a different
            // instance from the model held here.
            this.selectedProcess = selectedProcess != null ? this.Processes.FirstOrDefault(x => x.ProcessModel.Id == selectedProcess.Id) : null;

            this.FirePropertyChanged(() => this.SelectedProcess);
        }

        /// <summary>
        /// Updates the selection.
        /// </summary>
        private void UpdateSelectionManager(ProcessViewModel viewModel)
        {                    
            if (this.SelectionManager == null)
            {
                return;
            }

            // A null view model or model clears the external selection. Otherwise the process is
            // published wrapped in a ProcessWrapper, which UpdateSelectedViewModel unwraps.
            this.SelectionManager.SelectedObject = viewModel?.ProcessModel != null
                                                       ? new ProcessWrapper(viewModel.ProcessModel)
                                                       : null;
        }
        #endregion
    }
}

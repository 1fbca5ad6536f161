/*
 * Top-level view model of the comparison dialog. It holds the selection, diff and merge child view
 * models together with the dialog state, the progress flag and the selected kinematic machine. It
 * starts in the selection state, with a merge command built from the protocol directory, compare
 * service and object store. The comparison result is not stored here but read through the diff
 * control view model. Disposing releases that result along with the merge and selection view
 * models.
 */
namespace BelneVel.Diff.ViewModels
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Syritia.ObjectStore;

    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.Diff.Contracts;
    using BelneVel.Diff.DataContracts;
    using BelneVel.Diff.ViewModels.Commands;

    /// <summary>
    /// Main view model of the diff dialog
    /// </summary>
    public class DiffDialogViewModel : NotifyPropertyChanged, IDisposable
    {
        private bool disposed;
        private DialogState dialogState;
        private DiffControlViewModel diffControlViewModel;
        private MergeControlViewModel mergeControlViewModel;
        private IKinematicMachine selectedKinematicMachine;
        private SelectionControlViewModel selectionControlViewModel;

        private bool progressIsRunning;

        public DiffDialogViewModel(string mergeProtocolDirectory, ICompareService compareService, IObjectStore objectStore)
        {
            this.ShowMergeControlCommand = new ShowMergeControlCommand(this, mergeProtocolDirectory, compareService, objectStore);
            // Every instance starts in the selection state. The compare-result command is not
            // created here and stays null until assigned.
            this.DialogState = DialogState.Selection;
        }

        /// <summary>
        /// Gets or sets the show compare result control command.
        /// </summary>
        /// <value>
        /// The show compare result control command.
        /// </value>
        public ShowCompareResultControlCommand ShowCompareResultControlCommand
        {
            get; set;
        }

        public DialogState DialogState
        {
            get
            {
                return this.dialogState;
            }

            set
            {
                this.dialogState = value;
                this.FirePropertyChanged(() => this.DialogState);
            }
        }

        public DiffControlViewModel DiffControlViewModel
        {
            get
            {
                return this.diffControlViewModel;
            }

            set
            {
                this.diffControlViewModel = value;
                this.FirePropertyChanged(() => this.DiffControlViewModel);
            }
        }


        public MergeControlViewModel MergeControlViewModel
        {
            get
            {
                return this.mergeControlViewModel;
            }

            set
            {
                this.mergeControlViewModel = value;
                this.FirePropertyChanged(() => this.MergeControlViewModel);
            }
        }

        public IKinematicMachine SelectedKinematicMachine
        {
            get
            {
                return this.selectedKinematicMachine;
            }

            set
            {
                this.selectedKinematicMachine = value;
                this.FirePropertyChanged(() => this.SelectedKinematicMachine);
            }
        }

        public SelectionControlViewModel SelectionControlViewModel
        {
            get
            {
                return this.selectionControlViewModel;
            }

            set
            {
                this.selectionControlViewModel = value;
                this.FirePropertyChanged(() => this.SelectionControlViewModel);
            }
        }

        /// <summary>
        /// Gets or sets the show merge control command.
        /// </summary>
        public ShowMergeControlCommand ShowMergeControlCommand
        {
            get; set;
        }

        /// <summary>
        /// Gets the comparison result.
        /// </summary>
        public IComparisonResult ComparisonResult
        {
            // Adapter first, then tree: expert view yields the result from
            // ComparisonResultAdapter, and simple view yields it from RootViewModel. With no diff
            // view model, or neither source set, the result is null.
            get
            {
                if (this.diffControlViewModel != null)
                {
                    if (this.diffControlViewModel.ComparisonResultAdapter != null)
                    {
                        return this.diffControlViewModel.ComparisonResultAdapter.ComparisonResult;
                    }

                    if (this.diffControlViewModel.RootViewModel != null)
                    {
                        return this.diffControlViewModel.RootViewModel.ComparisonResult;
                    }
                }

                return null;
            }
        }

        public bool ProgressIsRunning
        {
            get
            {
                return this.progressIsRunning;
            }

            set
            {
                this.progressIsRunning = value;
                this.FirePropertyChanged(() => this.ProgressIsRunning);
            }
        }

        /// <summary>
        /// Plain flag with no change notification, so bound views do not see later changes to it.
        /// </summary>
        public bool Cancel
        {
            get; set;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Any later call returns at once, so the result and the child view models are disposed
            // no more than once.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the reference is dropped; the machine object itself is not disposed here.
                this.selectedKinematicMachine = null;

                // The result is reached through the diff control view model. It is disposed there,
                // but the diff control view model and its reference stay in place.
                if (this.ComparisonResult != null)
                {
                    this.ComparisonResult.Dispose();
                }

                if (this.mergeControlViewModel != null)
                {
                    // Each child is disposed and then cleared, so the properties read null
                    // afterwards.
                    this.mergeControlViewModel.Dispose();
                    this.mergeControlViewModel = null;
                }

                if (this.selectionControlViewModel != null)
                {
                    this.selectionControlViewModel.Dispose();
                    this.selectionControlViewModel = null;
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }
    }
}

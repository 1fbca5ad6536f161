namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.Logging;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.EditorsAdapter.Common.Properties;
    using BelneVel.Krl2.Compare;

    /// <summary>
    /// Main view model for the merge editor.
    /// </summary>
    internal class MergeEditorViewModel : NotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The dat file merger.
        /// </summary>
        private readonly IDatFileMerger merger;

        /// <summary>
        /// Defines if the user is permitted to show only changes.
        /// </summary>
        private bool canShowOnlyChanges;

        /// <summary>
        /// Indicates if the error control is visible.
        /// </summary>
        private Visibility errorControlVisibility = Visibility.Collapsed;
        
        /// <summary>
        /// Backing field for <see cref="MergeControlVisibility" />.
        /// </summary>
        private Visibility mergeControlVisibility;

        /// <summary>
        /// Provides the entire merge run.
        /// </summary>
        private IMergeRun mergeRun;

        /// <summary>
        /// Backing field for <see cref="MergeViewModel" />.
        /// </summary>
        private MergeViewModel mergeViewModel;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MergeEditorViewModel" /> class.
        /// </summary>
        /// <param name="merger">
        /// A dat file merger.
        /// </param>
        /// <param name="mergeData">
        /// The merge relevant data.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// merger
        /// or
        /// mergeData
        /// </exception>
        public MergeEditorViewModel([NotNull] IDatFileMerger merger, [NotNull] IMergeData mergeData)
        {
            if (merger == null)
            {
                throw new System.ArgumentNullException(nameof(merger));
            }

            this.merger = merger;

            if (mergeData == null)
            {
                throw new System.ArgumentNullException(nameof(mergeData));
            }

            this.MergeData = mergeData;

            // Refresh re-reads both files from disk and rebuilds the merge view model.
            this.RefreshCommand = new RelayCommand(o =>
            {
                this.Refresh();
            });

            // The merge runs at construction, so MergeError fires before any caller has subscribed
            // and is lost; callers need to invoke Refresh again after subscribing.
            this.Refresh();
        }

        #endregion

        #region Public Events

        /// <summary>
        ///     Raised when an import has completed.
        /// </summary>
        public event EventHandler<ImportEventArgs> ImportCompleted;

        /// <summary>
        /// Occurs when a merge error occurs.
        /// </summary>
        public event EventHandler<MergeEditorErrorEventArgs> MergeError;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the user is permitted to show only changes.
        /// </summary>
        /// <value><c>true</c> if the user can show only changes; otherwise, <c>false</c>.</value>
        public bool CanShowOnlyChanges
        {
            get
            {
                return this.canShowOnlyChanges;
            }
            
            set
            {
                if (this.canShowOnlyChanges == value)
                {
                    return;
                }

                this.canShowOnlyChanges = value;
                this.FirePropertyChanged(() => this.CanShowOnlyChanges);
            }
        }

        /// <summary>
        /// The error messages to display if an error occurs.
        /// </summary>
        public ObservableCollection<string> ErrorMessages { get; } = new ObservableCollection<string>();

        /// <summary>
        /// Gets or sets a value indicating whether the error control is visible.
        /// </summary>
        /// <value>The error control visibility.</value>
        public Visibility ErrorControlVisibility
        {
            get
            {
                return this.errorControlVisibility;
            }

            set
            {
                if (value == this.errorControlVisibility)
                {
                    return;
                }

                this.errorControlVisibility = value;
                this.FirePropertyChanged(() => this.ErrorControlVisibility);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the merge produced errors.
        /// </summary>
        public bool HasErrors => this.mergeRun.HasErrors;

        /// <summary>
        /// Gets or sets a value indicating whether the merge control is visible.
        /// </summary>
        /// <value>The merge control visibility.</value>
        public Visibility MergeControlVisibility
        {
            get
            {
                return this.mergeControlVisibility;
            }

            set
            {
                if (value == this.mergeControlVisibility)
                {
                    return;
                }

                this.mergeControlVisibility = value;
                this.FirePropertyChanged(() => this.MergeControlVisibility);
            }
        }

        /// <summary>
        /// Gets the merge relevant data.
        /// </summary>
        [NotNull]
        public IMergeData MergeData { get; }

        /// <summary>
        /// Gets a view model providing the actual merge run.
        /// </summary>
        /// <value><see cref="IMergeRun" /></value>
        public IMergeRun MergeRun => this.mergeRun;

        /// <summary>
        ///     Gets or sets the merge view model.
        /// </summary>
        public MergeViewModel MergeViewModel
        {
            get
            {
                return this.mergeViewModel;
            }

            set
            {
                // The handler is detached from the old model and attached to the new one, so
                // imports from a replaced model are no longer forwarded.
                if (Equals(value, this.mergeViewModel))
                {
                    return;
                }

                if (this.mergeViewModel != null)
                {
                    this.mergeViewModel.ImportCompleted -= this.OnImportCompleted;
                }

                this.mergeViewModel = value;

                if (this.mergeViewModel != null)
                {
                    this.mergeViewModel.ImportCompleted += this.OnImportCompleted;
                }

                this.FirePropertyChanged(() => this.MergeViewModel);
            }
        }

        /// <summary>
        /// Gets the command that refreshes the merge.
        /// </summary>
        public ICommand RefreshCommand { get; }
        
        #endregion

        /// <summary>
        ///     Updates the merge and the selection state.
        /// </summary>
        public void Refresh()
        {
            try
            {
                // Evaluate merge
                this.mergeRun = this.merger.Merge(this.MergeData.DestinationContent, this.MergeData.SourceContent);
                if (this.mergeRun.HasErrors)
                {
                    // Only the first error's text is reported, flagged as a syntax error, and the
                    // previous MergeViewModel is kept.
                    this.MergeError?.Invoke(this, new MergeEditorErrorEventArgs(this.mergeRun.Errors.FirstOrDefault()?.Text, true));
                    return;
                }

                // Create MergeViewModel and select Tab item
                this.MergeViewModel = new MergeViewModel(this, this.mergeRun, this.MergeData);
            }
            catch (FileNotFoundException ex)
            {
                // A missing file is reported with its own message and not as a syntax error.
                this.MergeError?.Invoke(this, new MergeEditorErrorEventArgs(ex.Message, false));
            }
            catch (Exception ex)
            {
                // Any other failure is logged and shown as a generic message, and it is not
                // rethrown.
                DebugLogger.WriteError(ex);
                this.MergeError?.Invoke(this, new MergeEditorErrorEventArgs(Resources.UnknownMergeError, false));
            }
        }

        /// <summary>
        ///     Called when import is completed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnImportCompleted(object sender, ImportEventArgs e)
        {
            // Events are re-raised with this view model as the sender, so subscribers do not see
            // the inner MergeViewModel.
            this.ImportCompleted?.Invoke(this, e);
        }
    }
}

/*
 * Presents an IMergeWorkflow as a dialog. The workflow's current step becomes view content through
 * IViewManager. Header texts and button captions come from optional interfaces on that step, and
 * two relay commands move the workflow forwards and backwards. The workflow's StepChanging event
 * shows the progress overlay with a loading message. StepChanged rebuilds the header, content and
 * option bindings, then hides the overlay. While ShowProgress is true both commands report that
 * they cannot execute, so no second move can start until the current step change has been handled.
 */
namespace BelneVel.MergeComponent.ViewModel
{
    using System;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Input;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Merge;
    using BelneVel.Merge.UI;
    using BelneVel.Merge.Workflow;
    using BelneVel.MergeComponent.Contracts;

    internal class MergeViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Receives the loading message when a step change begins; the same object is also exposed
        /// through ProgressContent so the overlay can display it.
        /// </summary>
        [NotNull]
        private readonly IMergeProgress progress;

        [NotNull]
        private readonly IViewManager viewManager;

        [NotNull]
        private readonly IMergeWorkflow workflow;

        private ICommand continueCommand;

        private object dialogContent;

        private ICommand previousStepCommand;

        private object progressContent;

        /// <summary>
        /// True from the workflow's StepChanging event until UpdateUserInterface runs; both
        /// commands refuse to execute while it is set.
        /// </summary>
        private bool showProgress;

        /// <summary>
        /// Starts empty, but UpdateHeader can later set it to null when no header override is
        /// present.
        /// </summary>
        private String subTitle = String.Empty;

        private String title;

        /// <summary>
        /// The workflow events are subscribed here, so the first page only appears if this view
        /// model exists before the workflow raises its first StepChanged.
        /// </summary>
        public MergeViewModel([NotNull] IMergeWorkflow workflow, [NotNull] IViewManager viewManager, IMergeProgress progress)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }

            if (viewManager == null)
            {
                throw new ArgumentNullException("viewManager");
            }

            ProgressContent = progress;
            this.progress = progress;

            this.workflow = workflow;
            this.workflow.StepChanged += OnStepChanged;
            this.workflow.StepChanging += OnStepChanging;

            this.viewManager = viewManager;

            // Both constructor arguments are null here; the options and filters are assigned from
            // the current view on every step change in UpdateUserInterface.
            MergeOptionsViewModel = new MergeOptionsViewModel(null, null);
        }

        /// <summary>
        /// Gets or sets the content of the dialog.
        /// </summary>
        /// <value>The content of the dialog.</value>
        public Object DialogContent
        {
            get
            {
                return dialogContent;
            }

            set
            {
                // This is a reference comparison, so assigning the same view object again raises
                // no change notification.
                if (dialogContent == value)
                {
                    return;
                }

                dialogContent = value;
                FirePropertyChanged(() => DialogContent);
            }
        }

        public MergeOptionsViewModel MergeOptionsViewModel { get; }

        /// <summary>
        /// Gets the command to continue.
        /// </summary>
        /// <value>The continue command.</value>
        public ICommand NextStepCommand
        {
            get
            {
                // The command is created on first access and then cached, so every binding gets
                // the same instance. Its CanExecute is re-evaluated when WPF requeries commands,
                // which the move methods and UpdateUserInterface force.
                return continueCommand ??
                       (continueCommand = new RelayCommand(
                                              o => MoveToNextStep(),
                                              o => CanMoveToNextStep()));
            }
        }

        public String NextText
        {
            get
            {
                if (workflow != null)
                {
                    // A step can replace the caption by implementing
                    // IMergeDialogButtonTextOverride. A null, empty or whitespace-only text falls
                    // back to the localized default.
                    var stepWithTextOverride = workflow.CurrentStep as IMergeDialogButtonTextOverride;

                    if (stepWithTextOverride != null)
                    {
                        var text = stepWithTextOverride.NextButtonText;

                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            return text;
                        }
                    }
                }

                return Properties.Resources.Next;
            }
        }

        /// <summary>
        /// Gets the command to go to the previous step in the workflow.
        /// </summary>
        /// <value>The command to go to the previous step in the workflow.</value>
        public ICommand PreviousStepCommand
        {
            get
            {
                return previousStepCommand ??
                       (previousStepCommand = new RelayCommand(
                                                  o => MoveToPreviousStep(),
                                                  o => CanMoveToPreviousStep()));
            }
        }

        public String PreviousText
        {
            get
            {
                if (workflow != null)
                {
                    // Same fallback rule as NextText, but using PreviousButtonText.
                    var stepWithTextOverride = workflow.CurrentStep as IMergeDialogButtonTextOverride;

                    if (stepWithTextOverride != null)
                    {
                        var text = stepWithTextOverride.PreviousButtonText;

                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            return text;
                        }
                    }
                }

                return Properties.Resources.Previous;
            }
        }

        public Object ProgressContent
        {
            get
            {
                return progressContent;
            }

            set
            {
                if (progressContent == value)
                {
                    return;
                }

                progressContent = value;
                FirePropertyChanged(() => ProgressContent);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the whole merge content should be overlayed by a progress view.
        /// </summary>
        /// <value><c>true</c> if progress should be shown; otherwise, <c>false</c>.</value>
        public Boolean ShowProgress
        {
            get
            {
                return showProgress;
            }

            set
            {
                if (showProgress == value)
                {
                    return;
                }

                showProgress = value;
                FirePropertyChanged(() => ShowProgress);
            }
        }

        /// <summary>
        /// Gets or sets the sub title.
        /// </summary>
        /// <value>The sub title.</value>
        public String SubTitle
        {
            get
            {
                return subTitle;
            }

            set
            {
                if (subTitle == value)
                {
                    return;
                }

                subTitle = value;
                this.FirePropertyChanged("SubTitle");
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public String Title
        {
            get
            {
                return title;
            }

            set
            {
                if (title == value)
                {
                    return;
                }

                title = value;
                this.FirePropertyChanged("Title");
            }
        }

        private Boolean CanMoveToNextStep()
        {
            // Navigation is blocked while the overlay is visible, that is, between StepChanging
            // and StepChanged.
            if (ShowProgress)
            {
                return false;
            }

            return workflow.CanMoveNext();
        }

        private Boolean CanMoveToPreviousStep()
        {
            if (ShowProgress)
            {
                return false;
            }

            return workflow.CanMovePrevious();
        }

        /// <summary>
        /// Returns null when there is no workflow or when the current step does not implement
        /// IMergeDialogHeaderOverride.
        /// </summary>
        [CanBeNull]
        private IMergeDialogHeaderOverride GetMergeDilogHeader()
        {
            return workflow?.CurrentStep as IMergeDialogHeaderOverride;
        }

        private IMergeOptions GetMergeOptions()
        {
            // Looks at the view produced for the current step. It returns the element itself if it
            // implements IMergeOptions, otherwise its DataContext. It returns null when the
            // content is not a FrameworkElement at all.
            var element = this.DialogContent as FrameworkElement;

            if (element == null)
            {
                return null;
            }

            var mergeOptions = element as IMergeOptions;

            if (mergeOptions != null)
            {
                return mergeOptions;
            }

            return element.DataContext as IMergeOptions;
        }

        private IMergeFilters GetMergeFilters()
        {
            // Same lookup as GetMergeOptions, but for IMergeFilters.
            var element = this.DialogContent as FrameworkElement;

            if (element == null)
            {
                return null;
            }

            var mergeFilters = element as IMergeFilters;

            if (mergeFilters != null)
            {
                return mergeFilters;
            }

            return element.DataContext as IMergeFilters;
        }

        /// <summary>
        /// Moves the to next step.
        /// </summary>
        private async void MoveToNextStep()
        {
            try
            {
                // The workflow raises StepChanging and StepChanged itself, so the overlay and the
                // new content are handled by the event handlers rather than here.
                await workflow.MoveNextAsync();
            }
            finally
            {
                // Runs even if the move throws, so WPF re-evaluates both commands' CanExecute
                // against the workflow's new state.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Moves to previous step.
        /// </summary>
        private async void MoveToPreviousStep()
        {
            try
            {
                await workflow.MovePreviousAsync();
            }
            finally
            {
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Called when [step changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="StepChangedEventArgs"/> instance containing the event data.</param>
        private void OnStepChanged(Object sender, EventArgs e)
        {
            this.UpdateUserInterface();
        }

        private void OnStepChanging(object sender, EventArgs e)
        {
            // The loading text is set before the overlay appears; setting ShowProgress to true
            // also disables both commands.
            this.progress.Update(Properties.Resources.Loading);
            this.ShowProgress = true;
        }

        /// <summary>
        /// Updates the header.
        /// </summary>
        private void UpdateHeader()
        {
            // Title falls back to the default merge title when there is no header or its Title is
            // null. SubTitle is copied as given, so it can become null.
            var header = GetMergeDilogHeader();

            if (header != null)
            {
                this.Title = header.Title ?? Properties.Resources.MergeControllersTitle;
                this.SubTitle = header.SubTitle;
            }
            else
            {
                this.Title = Properties.Resources.MergeControllersTitle;
                this.SubTitle = null;
            }
        }

        /// <summary>
        /// Updates the user interface.
        /// </summary>
        private void UpdateUserInterface()
        {
            this.UpdateHeader();

            // The view must be resolved before the lookups below, because GetMergeOptions and
            // GetMergeFilters read DialogContent.
            this.DialogContent = this.viewManager.GetView(this.workflow.CurrentStep);
            // NextText is a computed property, so its change for the new step has to be announced
            // explicitly.
            this.FirePropertyChanged(() => this.NextText);
            // The overlay is removed only after the new header and content are in place.
            this.ShowProgress = false;

            this.MergeOptionsViewModel.MergeOptions = GetMergeOptions();
            this.MergeOptionsViewModel.MergeFilters = GetMergeFilters();

            CommandManager.InvalidateRequerySuggested();
        }
    }
}

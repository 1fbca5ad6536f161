/*
 * View model behind the lower comparison area. It exposes headers, the change count and either an
 * adapter-based expert view or a simple tree view to WPF bindings. Which view shows depends only
 * on whether RootViewModel is set: null means expert view. Setting
 * SystemDataComparisonResultAdapter runs the merge-warning command on the new adapter at once.
 * GlobalUpdateCommand runs the merge-warning and tree-update commands with one parameter and then
 * asks WPF to requery command states. Most setters raise a change notification even when the value
 * is unchanged.
 */
namespace BelneVel.Diff.ViewModels
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Input;

    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Diff.Components;
    using BelneVel.Diff.Contracts;
    using BelneVel.Diff.DataContracts;
    using BelneVel.Diff.Properties;
    using BelneVel.Diff.ViewModels.Adapter;
    using BelneVel.Diff.ViewModels.Commands;

    /// <summary>
    /// The view model for the bottom area of the diff control.
    /// </summary>
    public class DiffControlViewModel : NotifyPropertyChanged, IDiffViewModel
    {
        /// <summary>
        /// Starts true, so a new instance shows only changes. Every other flag here starts false.
        /// </summary>
        private bool showOnlyChanges = true;
        private string actualObjectHeader;

        private string compareObjectHeader;

        private string compareResultText;

        /// <summary>
        /// Main adapter for expert view. DiffDialogViewModel reads the comparison result from it
        /// first and falls back to RootViewModel only when it is null.
        /// </summary>
        private ComparisonResultAdapterBase comparisonResultAdapter;

        private ICommand globalUpdateCommand;

        private bool hasMergeErrors;

        private bool isResultOutdated;

        private string mergeToolTip;

        private int numberOfChanges;

        private bool showCheckBoxes;

        private bool showExpertView;

        private bool showIcon;

        /// <summary>
        /// Backing field for RootViewModel. While it is null, ShowExpertView is true.
        /// </summary>
        private RootViewModel simpleComparisonViewModel;

        /// <summary>
        /// Extra adapter for system data. The factory also registers it in the main adapter's
        /// additional list.
        /// </summary>
        private SystemDataComparisonResultAdapter systemDataComparisonResultAdapter;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiffControlViewModel"/> class.
        /// </summary>
        public DiffControlViewModel()
        {
            // Both navigation commands are built on one shared navigator instance and differ only
            // in direction.
            var changeNavigator = new DefaultChangeNavigator();
            this.NavigateToNextChangeCommand = new NavigateToChangeCommand(NavigateChangeDirection.Next, changeNavigator);
            this.NavigateToPreviousChangeCommand = new NavigateToChangeCommand(NavigateChangeDirection.Previous, changeNavigator);
            // The merge-warning command is handed this view model, so its later executions act on
            // this instance.
            this.UpdateMergeWarningCommand = new UpdateMergeWarningCommand(this, true);
            this.UpdateTreeCommand = new UpdateTreeCommand();
        }

        /// <summary>
        /// Gets or sets the merge tooltip.
        /// </summary>
        /// <value>
        /// The merge tooltip.
        /// </value>
        public string MergeToolTip
        {
            get
            {
                return this.mergeToolTip;
            }

            set
            {
                this.mergeToolTip = value;
                this.FirePropertyChanged(() => this.MergeToolTip);
            }
        }

        public bool ShowIcon
        {
            get
            {
                return this.showIcon;
            }

            set
            {
                this.showIcon = value;
                this.FirePropertyChanged(() => this.ShowIcon);
            }
        }

        public bool HasMergeErrors
        {
            get
            {
                return this.hasMergeErrors;
            }

            set
            {
                // An unchanged value returns early. A real change also notifies IconPath, because
                // that path is computed from this flag.
                if (this.hasMergeErrors == value)
                {
                    return;
                }

                this.hasMergeErrors = value;
                this.FirePropertyChanged(() => this.HasMergeErrors);
                this.FirePropertyChanged(() => this.IconPath);
            }
        }

        public string ActualObjectHeader
        {
            get
            {
                return this.actualObjectHeader;
            }

            set
            {
                this.actualObjectHeader = value;
                this.FirePropertyChanged(() => this.ActualObjectHeader);
            }
        }

        public string CompareObjectHeader
        {
            get
            {
                return this.compareObjectHeader;
            }

            set
            {
                this.compareObjectHeader = value;
                this.FirePropertyChanged(() => this.CompareObjectHeader);
            }
        }

        public string CompareResultText
        {
            get
            {
                return this.compareResultText;
            }

            set
            {
                this.compareResultText = value;
                this.FirePropertyChanged(() => this.CompareResultText);
            }
        }

        public ComparisonResultAdapterBase ComparisonResultAdapter
        {
            get
            {
                return this.comparisonResultAdapter;
            }

            set
            {
                this.comparisonResultAdapter = value;
                this.FirePropertyChanged(() => this.ComparisonResultAdapter);
            }
        }

        /// <summary>
        /// Gets a command that allows ancestors to globally execute commands when the global ViewModel changes.
        /// </summary>
        public ICommand GlobalUpdateCommand
        {
            get
            {
#pragma warning disable SA1005,SA1027,SA1508
                // Created on first read and cached, so every binding gets the same RelayCommand
                // instance, which forwards to ExecuteCommands.
                return this.globalUpdateCommand ?? (this.globalUpdateCommand = new RelayCommand(this.ExecuteCommands));
#pragma warning restore SA1005,SA1027,SA1508
            }
        }

        public string IconPath
        {
            get
            {
                // Merge errors select the error icon. Otherwise the warning icon path is returned,
                // whatever else the state is.
                if (this.HasMergeErrors)
                {
                    return "/BelneVel.Diff;component/Resources/Error.ico";
                }

                return "/BelneVel.Diff;component/Resources/Warning.ico";
            }
        }

        public bool IsResultOutdated
        {
            get
            {
                return this.isResultOutdated;
            }

            set
            {
                // Setting the same value again raises nothing, unlike most properties here.
                if (this.isResultOutdated == value)
                {
                    return;
                }

                this.isResultOutdated = value;

                this.FirePropertyChanged(() => this.IsResultOutdated);
            }
        }

        public NavigateToChangeCommand NavigateToNextChangeCommand { get; private set; }

        public NavigateToChangeCommand NavigateToPreviousChangeCommand { get; private set; }

        public int NumberOfChanges
        {
            get
            {
                return this.numberOfChanges;
            }

            set
            {
                this.numberOfChanges = value;
                this.FirePropertyChanged(() => this.NumberOfChanges);
            }
        }

        public RootViewModel RootViewModel
        {
            get
            {
                return this.simpleComparisonViewModel;
            }

            set
            {
                // ShowExpertView and ShowSimpleView are computed from this value. Their
                // notifications must be raised here, or views bound to them would keep stale
                // visibility.
                this.simpleComparisonViewModel = value;
                this.FirePropertyChanged(() => this.RootViewModel);
                this.FirePropertyChanged(() => this.ShowExpertView);
                this.FirePropertyChanged(() => this.ShowSimpleView);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show check boxes].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show check boxes]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowCheckBoxes
        {
            get
            {
                return this.showCheckBoxes;
            }

            set
            {
                this.showCheckBoxes = value;
                this.FirePropertyChanged(() => this.ShowCheckBoxes);
            }
        }

        public bool ShowExpertView
        {
            get
            {
                // Derived only: expert view means no simple tree is set. Setting RootViewModel
                // raises the change event for this and ShowSimpleView.
                return this.RootViewModel == null;
            }
        }

        public bool ShowOnlyChanges
        {
            get 
            { 
                return showOnlyChanges; 
            }
            set
            {
                this.showOnlyChanges = value; 
                this.FirePropertyChanged(() => this.ShowOnlyChanges);
            }
        }

        public bool ShowSimpleView
        {
            get
            {
                // Always the opposite of ShowExpertView, so exactly one of the two views is shown.
                return !this.ShowExpertView;
            }
        }

        /// <summary>
        /// Gets or sets the system data comparison result adapter.
        /// </summary>
        /// <value>
        /// The system data comparison result adapter.
        /// </value>
        public SystemDataComparisonResultAdapter SystemDataComparisonResultAdapter
        {
            get
            {
                return this.systemDataComparisonResultAdapter;
            }

            set
            {
                this.systemDataComparisonResultAdapter = value;
                // Runs the merge-warning command on the new adapter, null included, before raising
                // this property's change notification.
                this.UpdateMergeWarningCommand.Execute(this.systemDataComparisonResultAdapter);
                this.FirePropertyChanged(() => this.SystemDataComparisonResultAdapter);
            }
        }

        /// <summary>
        /// Gets the update merge warning command.
        /// </summary>
        /// <value>
        /// The update merge warning command.
        /// </value>
        public UpdateMergeWarningCommand UpdateMergeWarningCommand { get; private set; }

        /// <summary>
        /// Gets the update tree command.
        /// </summary>
        /// <value>
        /// The update tree command.
        /// </value>
        public UpdateTreeCommand UpdateTreeCommand { get; private set; }

        public void Merge()
        {
            // Only the simple tree view merges through this method. In expert view, where
            // RootViewModel is null, the call does nothing.
            if (this.RootViewModel != null)
            {
                this.RootViewModel.Merge();
            }
        }

        private void ExecuteCommands(object parameter)
        {
            // The merge warning is updated first, then the tree. The requery at the end makes WPF
            // re-evaluate CanExecute of all commands for the new state.
            this.UpdateMergeWarningCommand.Execute(parameter);

            this.UpdateTreeCommand.Execute(parameter);

            CommandManager.InvalidateRequerySuggested();
        }
    }
}

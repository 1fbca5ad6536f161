namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Input;
    using JetBrains.Annotations;
    using BelneVel.Controls.Wizard.Contracts;
    using BelneVel.Inspection.Properties;
    using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data;
    using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
    using WizardCommon.ViewModels;

    /// <summary>
    /// ViewModel-Implementation for the <see cref="IBatchExecutionConfigurationViewModel"/>.
    /// </summary>
    [ViewType(typeof(Views.BatchExecutionConfigurationPage))]
    public class BatchExecutionConfigurationViewModel: PageViewModelBase, IBatchExecutionConfigurationViewModel
    {
        /// <summary>
        /// The create robot information used for run a batch execution of inspection plans.
        /// </summary>
        private Contracts.Data.Enums.CreateRobotInfo createRobotInfo;

        /// <summary>
        /// The selected inspection plan file name used for execution.
        /// </summary>
        private InspectionPlanInformation inspectionPlanFileNameToRun;

        /// <summary>
        /// Maximum seconds which are allowed per step.
        /// </summary>
        private uint maxDurationPerStep;

        /// <summary>
        /// The path to the project folder
        /// </summary>
        private string projectFolder;

        /// <summary>
        /// The path to the report folder
        /// </summary>
        private string reportFolder;

        /// <summary>
        /// The selected search mode used to search for all inspection plans in the selected project folder.
        /// </summary>
        private SearchModeInformation selectedSearchModeInformation;

        /// <summary>
        /// The user-selected search pattern.
        /// </summary>
        private SearchPattern selectedSearchPattern;

        /// <summary>
        /// The user-entered search parameter.
        /// </summary>
        private string searchParameter;

        /// <summary>
        /// The type of the batch execution.
        /// </summary>
        private BatchExecutionType batchExecutionType;

        /// <summary> Example for default mode </summary>
        private readonly ObservableCollection<string> defaultExample = new ObservableCollection<string> { Resources.BatchExecutionWizardSearchModeInfoDefault };

        /// <summary>
        /// Example for projectOnlyRootFolder mode.
        /// </summary>
        private readonly ObservableCollection<string> projectOnlyRootFolderExample = new ObservableCollection<string> { Resources.BatchExecutionWizardSearchModeInfoProjects };

        /// <summary> Examples for the normal search pattern. </summary>
        private readonly ObservableCollection<string> normalModeExamples = new ObservableCollection<string>
        {
            Resources.BatchExecutionWizardSearchModeExampleEmptyWildcard,
            "*", // All plans in project root path
            "**", // Also look in sub folders
            "SubFolder1", // Only folders 'SubFolder1' or 'SubFolder2' in the root path would be found
            @"SubFolder2\*", // All plans in folder 'SubFolder2'
            @"SubFolder2\**", // All plans in folder 'SubFolder2' and its sub folder
        };

        /// <summary>
        /// Examples for the regular expression search pattern.
        /// </summary>
        private readonly ObservableCollection<string> regularExpressionModeExamples = new ObservableCollection<string>
        {
            Resources.BatchExecutionWizardSearchModeExampleEmptyRegEx,
            "SubFolder", // All plans in folder 'SubFolder1' or 'SubFolder2' in the project root path
            "SubFolder$", // Only plans in folder 'SubFolder1' in the project root path
            "SubSub|Folder1", // All plans in folder 'SubFolder1' or 'SubFolderSubFolder1'
        };

        /// <summary>
        /// Indicates whether the project folder text box is enabled.
        /// </summary>
        private bool isProjectFolderTextBoxEnabled = true;

        /// <summary>
        /// Indicates whether the search mode combobox is enabled.
        /// </summary>
        private bool isInspectionPlanSearchModeComboBoxEnabled = true;

        /// <summary>
        /// Indicates whether the search pattern text box is enabled.
        /// </summary>
        private bool isSearchPatternTextBoxEnabled = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchExecutionConfigurationViewModel"/> class.
        /// </summary>
        /// <param name="wizard">The wizard.</param>
        /// <param name="loadInspectionPlanInformationCommand">Command to load selected inspection plans to run batch-execution .</param>
        /// <param name="runBatchExecutionCommand">Command to run batch-execution.</param>
        /// <param name="selectPathCommand">Command to select a path.</param>
        public BatchExecutionConfigurationViewModel(
                [NotNull] IWizard wizard,
                [NotNull] ICommand loadInspectionPlanInformationCommand,
                [NotNull] ICommand runBatchExecutionCommand,
                [NotNull] ICommand selectPathCommand)
            : base(wizard)
        {
            // The base constructor has already received the wizard at this point, so this check
            // guards only this class's own use of it.
            if (wizard == null)
            {
                throw new ArgumentNullException("wizard");
            }

            this.LoadBatchExecutionInspectionPlansCommand = loadInspectionPlanInformationCommand
                                                                ?? throw new ArgumentNullException(
                                                                    "loadInspectionPlanInformationCommand");

            this.RunBatchExecutionCommand = runBatchExecutionCommand
                                                ?? throw new ArgumentNullException("runBatchExecutionCommand");

            this.SelectPathCommand =
                selectPathCommand ?? throw new ArgumentNullException("selectPathCommand");

            // These defaults mean a fresh page starts with no robot creation, an empty plan list
            // and a 30 second limit per step.
            this.CreateRobotInfo = Contracts.Data.Enums.CreateRobotInfo.No;
            this.InspectionPlanInformation = new List<InspectionPlanInformation>();
            // Going through the property runs the validation, so the page is valid from the start.
            this.MaxDurationPerStep = 30;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the project folder text box is enabled.
        /// </summary>
        /// <value>
        /// True, the if project folder text box is enabled; otherwise, false.
        /// </value>
        public bool IsProjectFolderTextBoxEnabled
        {
            get
            {
                return this.isProjectFolderTextBoxEnabled;
            }

            set
            {
                // The event is raised only when the value actually changes, which keeps bound
                // controls from refreshing for nothing.
                if (value != this.isProjectFolderTextBoxEnabled)
                {
                    this.isProjectFolderTextBoxEnabled = value;
                    this.FirePropertyChanged(() => this.IsProjectFolderTextBoxEnabled);
                }
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the search mode combobox is enabled.
        /// </summary>
        /// <value>
        /// True, the if search mode combobox is enabled; otherwise, false.
        /// </value>
        public bool IsInspectionPlanSearchModeComboBoxEnabled
        {
            get
            {
                return this.isInspectionPlanSearchModeComboBoxEnabled;
            }

            set
            {
                if (value != this.isInspectionPlanSearchModeComboBoxEnabled)
                {
                    this.isInspectionPlanSearchModeComboBoxEnabled = value;
                    this.FirePropertyChanged(() => this.IsInspectionPlanSearchModeComboBoxEnabled);
                }
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the search pattern text box is enabled.
        /// </summary>
        /// <value>
        /// True, the if search pattern text box is enabled; otherwise, false.
        /// </value>
        public bool IsSearchPatternTextBoxEnabled
        {
            get
            {
                return this.isSearchPatternTextBoxEnabled;
            }

            set
            {
                if (value != this.isSearchPatternTextBoxEnabled)
                {
                    this.isSearchPatternTextBoxEnabled = value;
                    this.FirePropertyChanged(() => this.IsSearchPatternTextBoxEnabled);
                }
            }
        }


        /// <summary>
        /// Gets the inspection plan information.
        /// </summary>
        public IList<InspectionPlanInformation> InspectionPlanInformation
        {
            get;
        }

        /// <summary>
        /// Gets the load-list of InspectionPlans for a batch execution command.
        /// </summary>
        public ICommand LoadBatchExecutionInspectionPlansCommand
        {
            get;
        }

        /// <summary>
        /// Gets or sets the project folder.
        /// </summary>
        public string ProjectFolder
        {
            get
            {
                return this.projectFolder;
            }

            set
            {
                // Returning early on an unchanged path skips validation and the change event.
                if (this.projectFolder == value)
                {
                    return;
                }

                this.projectFolder = value;

                // The check reads the property after the field has been set, so it judges the new
                // value.
                this.Validate(() => IsPathRootedValidation(this.ProjectFolder), Resources.ValidatePathMessage, "ProjectFolder");

                this.FirePropertyChanged(() => this.ProjectFolder);
            }
        }

        /// <summary>
        /// Gets or sets the report folder. This folder will contain inspection results of the executed inspection plans.
        /// </summary>
        public string ReportFolder
        {
            get
            {
                return this.reportFolder;
            }

            set
            {
                if (this.reportFolder == value)
                {
                    return;
                }

                this.reportFolder = value;

                // An empty report folder passes this check; any further handling of empty paths
                // happens outside this check.
                this.Validate(() => IsPathRootedValidation(this.ReportFolder), Resources.ValidatePathMessage, "ReportFolder");

                this.FirePropertyChanged(() => this.ReportFolder);
            }
        }

        /// <summary>
        /// Gets the run batch execution command.
        /// </summary>
        public ICommand RunBatchExecutionCommand
        {
            get;
        }

        /// <summary>
        /// Gets the select project path command.
        /// </summary>
        public ICommand SelectPathCommand
        {
            get;
        }

        /// <summary>
        /// Gets or sets the create robot information.
        /// </summary>
        public Contracts.Data.Enums.CreateRobotInfo CreateRobotInfo
        {
            get
            {
                return this.createRobotInfo;
            }

            set
            {
                this.createRobotInfo = value;
                this.FirePropertyChanged(() => this.CreateRobotInfo);
            }
        }

        /// <summary>
        /// Indicates whether only project plans are to be found.
        /// </summary>
        public bool OnlyProjectPlans { get; set; }

        /// <summary>
        /// Gets the search mode information.
        /// </summary>
        public IEnumerable<SearchModeInformation> SearchModeInformation
        {
            get
            {
                // The order given here is the order shown in the search mode combobox.
                yield return Enums.SearchModeInformation.Default;
                yield return Enums.SearchModeInformation.Projects;
                yield return Enums.SearchModeInformation.Expert;
            }
        }

        /// <summary>
        /// Gets or sets the selected search mode.
        /// </summary>
        public SearchModeInformation SelectedSearchModeInformation
        {
            get
            {
                return this.selectedSearchModeInformation;
            }

            set
            {
                // ExpertSelected and Examples both depend on the mode, so the events for all three
                // are raised together.
                this.selectedSearchModeInformation = value;

                if (this.selectedSearchModeInformation == Enums.SearchModeInformation.Expert)
                {
                    this.ExpertSelected = true;
                }
                else
                {
                    this.ExpertSelected = false;
                }

                this.FirePropertyChanged(() => this.SelectedSearchModeInformation);
                this.FirePropertyChanged(() => this.ExpertSelected);
                // Examples is computed from the mode and the pattern, so it has to be raised again
                // whenever either one changes.
                this.FirePropertyChanged(() => this.Examples);
            }
        }

        /// <summary>
        /// Gets or sets the selected search patten.
        /// </summary>
        public SearchPattern SelectedSearchPattern
        {
            get
            {
                return this.selectedSearchPattern;
            }

            set
            {
                this.selectedSearchPattern = value;
                this.FirePropertyChanged(() => this.SelectedSearchPattern);
                // The pattern only changes which examples are shown while the expert mode is
                // selected.
                this.FirePropertyChanged(() => this.Examples);
            }
        }

        /// <summary>
        /// Gets or sets the search parameter to search for custom inspections plans.
        /// </summary>
        public string SearchParameter
        {
            get
            {
                return this.searchParameter;
            }

            set
            {
                this.searchParameter = value;
                this.FirePropertyChanged(() => this.SearchParameter);
                // The run command's CanExecute may depend on the parameter, so WPF is asked to
                // query command states again.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether expert mode is selected.
        /// </summary>
        /// <value>
        /// True, if expert mode selected; otherwise false.
        /// </value>
        public bool ExpertSelected
        {
            // This is a plain auto-property with no change event; SelectedSearchModeInformation
            // raises the event for it.
            get;
            set;
        }

        /// <summary>
        /// Gets the examples for the selected search mode and search pattern.
        /// </summary>
        public ObservableCollection<string> Examples
        {
            get
            {
                // Any mode other than Default or Projects is treated as the expert mode here.
                switch (this.selectedSearchModeInformation)
                {
                    case Enums.SearchModeInformation.Default:
                        return this.defaultExample;
                    case Enums.SearchModeInformation.Projects:
                        return this.projectOnlyRootFolderExample;
                    default:

                    {
                        // Every pattern other than Normal falls through to the regular expression
                        // examples.
                        switch (this.SelectedSearchPattern)
                        {
                            case Enums.SearchPattern.Normal:
                                return this.normalModeExamples;
                            default:
                                return this.regularExpressionModeExamples;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected inspection plan selected path to run the batch execution.
        /// </summary>
        public InspectionPlanInformation SelectedInspectionPlanInformation
        {
            get
            {
                return this.inspectionPlanFileNameToRun;
            }

            set
            {
                if (this.inspectionPlanFileNameToRun == value)
                {
                    return;
                }

                this.inspectionPlanFileNameToRun = value;
                this.FirePropertyChanged(() => this.SelectedInspectionPlanInformation);
            }
        }

        /// <summary>
        /// Gets or sets the maximum duration per step in seconds.
        /// </summary>
        public uint MaxDurationPerStep
        {
            get
            {
                return this.maxDurationPerStep;
            }

            set
            {
                if (this.maxDurationPerStep != value)
                {
                    this.maxDurationPerStep = value;
                    // Zero is the only value of a uint below 1, so only zero fails this check. The
                    // message is formatted with uint.MaxValue, which is 4294967295, as the upper
                    // bound.
                    this.Validate(() => this.MaxDurationPerStep >= 1, string.Format(Resources.ValidUintValueNeeded, uint.MaxValue), "MaxDurationPerStep");
                    this.FirePropertyChanged(() => this.MaxDurationPerStep);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the batch execution.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The specified <see cref="BatchExecutionType"/> was not implemented.
        /// </exception>
        public BatchExecutionType BatchExecutionType
        {
            get
            {
                return this.batchExecutionType;
            }

            set
            {
                // The enabled flags are set before the search mode, so the controls are already
                // locked when the mode's change events arrive.
                switch (value)
                {
                    case BatchExecutionType.Default:
                        this.IsProjectFolderTextBoxEnabled = true;
                        this.IsSearchPatternTextBoxEnabled = true;
                        this.IsInspectionPlanSearchModeComboBoxEnabled = true;
                        this.SelectedSearchModeInformation = Enums.SearchModeInformation.Default;
                        break;
                    case BatchExecutionType.FromCellTree:
                        this.IsProjectFolderTextBoxEnabled = false;
                        this.IsInspectionPlanSearchModeComboBoxEnabled = false;
                        this.SelectedSearchModeInformation = Enums.SearchModeInformation.Expert;
                        // The backing field is written directly, so no change event is raised and
                        // commands are not queried again. The text box shows "**" only after
                        // something else refreshes it.
                        this.searchParameter = "**";
                        this.IsSearchPatternTextBoxEnabled = false;
                        break;
                    default:
                        // Any undefined enum value throws here and leaves the stored type
                        // unchanged.
                        throw new ArgumentOutOfRangeException("value", value, "The specified value is not implemented.");
                }

                // The type is stored only after the switch has succeeded. No change event is
                // raised for it.
                this.batchExecutionType = value;
            }
        }

        /// <summary>
        /// Validate the supportet path system as KRC. Rooted and contains "\"
        /// </summary>
        /// <param name="path">The path to validate.</param>
        /// <returns>True, if path is fulfill the check; Otherwise, false.</returns>
        private static bool IsPathRootedValidation([CanBeNull] string path)
        {
            // No Validation, is handled in an other way
            if (string.IsNullOrEmpty(path))
            {
                // An empty or null path counts as valid here, so the Validate calls never report
                // it.
                return true;
            }

            // A path without a backslash fails, so for example "C:" or a path written with forward
            // slashes is rejected.
            if (path.Contains("\\") == false)
            {
                return false;
            }

            if (Path.IsPathRooted(path) == false)
            {
                return false;
            }

            try
            {
                // The result is thrown away; the call only checks that the path can be resolved.
                // For example, invalid characters make it throw.
                Path.GetFullPath(path);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}

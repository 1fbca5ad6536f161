/*
 * Holds the view model behind the external tools option pages as a single lazily created instance.
 * ToolConfigurations contains the adapted tools of every type. ExternalToolType selects which type
 * the current page shows, and ChangeOptionPage switches both the type and the selection. The
 * command objects all receive this instance and act on its collection and selection. Initialize
 * rebuilds the collection from stored ExternalTool data and marks each entry's validation state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.OptionPages;
using BelneVel.Diff.Properties;
using BelneVel.Diff.MergeTools.ViewModels.Commands;

namespace BelneVel.Diff.MergeTools.ViewModels
{
    public class ExternalToolsOptionViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Created on first access to Instance and shared after that, so every option page works on
        /// the same collection.
        /// </summary>
        private static ExternalToolsOptionViewModel instance;

        private ExternalToolType externalToolType;

        private ExternalToolConfigurationAdapter selectedTool;

        private ExternalToolsOptionViewModel()
        {
            this.ToolConfigurations = new ObservableCollection<ExternalToolConfigurationAdapter>();

            this.InitializeCommands();
        }

        public AddToolCommand AddToolCommand { get; set; }

        public ExternalToolType ExternalToolType
        {
            get
            {
                return this.externalToolType;
            }

            set
            {
                this.externalToolType = value;
                this.FirePropertyChanged(() => this.ExternalToolType);
            }
        }

        public ObservableCollection<FileArgumentsEnum> FileArguments { get; set; }

        public MoveToolDownCommand MoveToolDownCommand { get; set; }

        public MoveToolUpCommand MoveToolUpCommand { get; set; }

        public OpenFileDialogCommand OpenFileDialogCommand { get; set; }

        public RemoveToolCommand RemoveToolCommand { get; set; }

        /// <summary>
        /// This property can only be set. Each assignment appends a placeholder for the chosen file
        /// argument to the selected tool's Arguments.
        /// </summary>
        public FileArgumentsEnum SelectedFileArgument
        {
            set
            {
                this.AddToArgument(value);
            }
        }

        public ExternalToolConfigurationAdapter SelectedTool
        {
            get
            {
                return this.selectedTool;
            }

            set
            {
                this.selectedTool = value;
                this.FirePropertyChanged(() => this.SelectedTool);

                // Selecting a tool makes it re-announce its Command value so that bound fields
                // refresh. Setting the selection to null skips this.
                if (this.selectedTool != null)
                {
                    this.selectedTool.CommandChanged();
                }
            }
        }

        public ObservableCollection<ExternalToolConfigurationAdapter> ToolConfigurations { get; set; }

        public System.Windows.Data.CollectionView ToolConfigurationsViewSource { get; set; }

        public static ExternalToolsOptionViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ExternalToolsOptionViewModel();
                }

                return instance;
            }
        }

        public void ChangeOptionPage(ExternalToolType toolType)
        {
            this.ExternalToolType = toolType;

            // Selects the first tool of the new type, or null when that type has no tools yet.
            SelectedTool = this.ToolConfigurations.FirstOrDefault(x => x.ExternalToolType == this.ExternalToolType);
        }

        public string GetNewExternalToolName()
        {
            int count = 1;

            var externalToolName = EnumHelper.GetEnumDescription(this.ExternalToolType);

            // Counts up from 1 until the formatted name differs from the display name of every
            // tool of any type. For example, if counts 1 and 2 are taken, count 3 is returned.
            while (true)
            {
                var newDisplayName =
                    string.Format("{0} {1} {2} {3}", Resources.MergeToolsOptionDialogNew,
                        externalToolName,
                        Resources.MergeToolsOptionDialogTool, count);

                if (ToolConfigurations.Count(config => config.DisplayName == newDisplayName) == 0)
                {
                    return newDisplayName;
                }

                count++;
            }
        }

        public void Initialize(IList<ExternalTool> externalToolConfigurations)
        {
            this.InitializeToolsConfiguration(externalToolConfigurations);
        }

        public void InitializeToolsConfiguration(IList<ExternalTool> externalToolConfigurations)
        {
            if (externalToolConfigurations == null)
            {
                throw new ArgumentNullException("externalToolConfigurations");
            }

            // The collection is cleared first, so an empty input list leaves no tools. A null list
            // throws before anything is cleared.
            this.ToolConfigurations.Clear();

            if (!externalToolConfigurations.Any())
            {
                return;
            }

            foreach (var configuration in externalToolConfigurations)
            {
                var adaptedConfiguration = new ExternalToolConfigurationAdapter(configuration);

                // A tool is flagged when its command or its name fails validation. The name is
                // checked against the tools added so far, so the result can depend on the input
                // order.
                adaptedConfiguration.HasValidationErrors =
                    !ExternalToolValidation.Command(adaptedConfiguration.Command) ||
                    !ExternalToolValidation.Name(adaptedConfiguration.DisplayName, this.ToolConfigurations);

                this.ToolConfigurations.Add(adaptedConfiguration);
            }
        }

        private void AddToArgument(object value)
        {
            // Appends a space, a percent sign and the enum's numeric value. For example, a value
            // of 2 adds " %2". This needs a selected tool, otherwise it throws
            // NullReferenceException.
            this.SelectedTool.Arguments += string.Format(" %{0}", (int)value);
        }

        private void InitializeCommands()
        {
            this.AddToolCommand = new AddToolCommand(this);
            this.RemoveToolCommand = new RemoveToolCommand(this);
            this.OpenFileDialogCommand = new OpenFileDialogCommand(this);
            this.MoveToolUpCommand = new MoveToolUpCommand(this);
            this.MoveToolDownCommand = new MoveToolDownCommand(this);
        }
    }
}

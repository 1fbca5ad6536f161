/*
 * Backs the WorkOnline options page, holding the repositories root path and repository name
 * pattern as change-notifying properties bound by the WPF control from ProvideControl. Initialize
 * must run first: it reads the "BelneVel.WorkOnline.General" configuration, or a new default one,
 * copies its values into the properties, remembers the starting root path and builds the name
 * provider and alias list. Apply creates the root directory before calling the base Apply.
 * SaveConfiguration writes the properties back into the same configuration object.
 */
using Syritia.Components;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkVisualCommonUI.OptionsPage;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using BelneVel.Controls.CodeCompletion;

namespace BelneVel.WorkOnlineWorkVisual.OptionPage
{
    using System.Diagnostics.CodeAnalysis;

    public partial class WorkOnlineOptionsPage : OptionsPage
    {
        /// <summary>
        /// Captured only in Initialize; the failure message box quotes it as the path still in use.
        /// </summary>
        private string previousRepositoryRootPath;
        private string repositoriesRootPath;
        private string repositoryNamePattern;
        /// <summary>
        /// Read in Initialize and reused by SaveConfiguration, so the object read is the one
        /// written back.
        /// </summary>
        private WorkOnlineConfiguration workOnlineConfiguration;
        private RepositoryNameProvider nameProvider;

        public WorkOnlineOptionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Repository root path.
        /// </summary>
        /// <value>The repositories root path.</value>
        public string RepositoriesRootPath
        {
            get => this.repositoriesRootPath;
            set
            {
                // Equal values return early, so no PropertyChanged is raised when a binding sets
                // the same path again.
                if (this.repositoriesRootPath == value)
                {
                    return;
                }

                this.repositoriesRootPath = value;
                this.FirePropertyChanged(nameof(this.RepositoriesRootPath));
            }
        }

        /// <summary>
        /// Directory naming pattern.
        /// </summary>
        /// <value>The repository name pattern.</value>
        public string RepositoryNamePattern
        {
            get => this.repositoryNamePattern;
            set
            {
                if (repositoryNamePattern == value)
                {
                    return;
                }

                repositoryNamePattern = value;
                FirePropertyChanged(nameof(RepositoryNamePattern));
            }
        }

        /// <summary>
        /// Gets or sets a list of valid aliases.
        /// </summary>
        /// <value>
        /// A list of valid aliases
        /// </value>
        public ObservableCollection<ICompletionItem> SupportedAliases { get; set; }

        /// <inheritdoc />
        public override void Apply()
        {
            // Directory.CreateDirectory does nothing for an existing directory. If it throws,
            // base.Apply is skipped and a message box explains why. IOException also covers
            // PathTooLongException and DirectoryNotFoundException, and ArgumentException also
            // covers a null path.
            try
            {
                // Save the Path. If path doesn't exists we will create it
                Directory.CreateDirectory(this.RepositoriesRootPath);

                base.Apply();
            }
            catch (IOException exception)
            {
                this.ShowInvalidRepositoryDirMessageBox(
                    string.Format(Properties.Resources.WorkOnlineOptionsPage_RepositoryPathApplyFailed_DirectoryNotCreated, this.RepositoriesRootPath), exception.Message);
            }
            catch (ArgumentException exception)
            {
                this.ShowInvalidRepositoryDirMessageBox(
                    string.Format(Properties.Resources.WorkOnlineOptionsPage_RepositoryPathApplyFailed_InvalidFormat, this.RepositoriesRootPath), exception.Message);
            }
            catch (UnauthorizedAccessException exception)
            {
                this.ShowInvalidRepositoryDirMessageBox(
                    string.Format(Properties.Resources.WorkOnlineOptionsPage_RepositoryPathApplyFailed_UnauthorizedAccess, this.RepositoriesRootPath), exception.Message);
            }
            catch (NotSupportedException exception)
            {
                this.ShowInvalidRepositoryDirMessageBox(
                    string.Format(Properties.Resources.WorkOnlineOptionsPage_RepositoryPathApplyFailed_DirectoryNotCreated, this.RepositoriesRootPath), exception.Message);
            }
        }

        /// <inheritdoc />
        public override void Initialize()
        {
            base.Initialize();

            // A missing configuration becomes a fresh WorkOnlineConfiguration, so later reads and
            // SaveConfiguration never see a null object.
            this.workOnlineConfiguration = (WorkOnlineConfiguration)this.ConfigurationService.ReadConfiguration("BelneVel.WorkOnline.General") ?? new WorkOnlineConfiguration();
            this.RepositoriesRootPath = this.workOnlineConfiguration.RepositoriesRootPath;
            this.RepositoryNamePattern = this.workOnlineConfiguration.RepositoryNamePattern;
            this.previousRepositoryRootPath = this.RepositoriesRootPath;

            this.nameProvider = new RepositoryNameProvider();

            // One completion item is built for each alias value of the name provider, in the order
            // of its Values.
            var tmp = this.nameProvider.SupportedAliases.Values.Select(x => new AliasCompletionItem(x)).ToList();
            this.SupportedAliases = new ObservableCollection<ICompletionItem>(tmp);
        }

        /// <summary>
        /// Check if the patter is valid otherwise get the message.
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns>Null if valid otherwise error message</returns>
        public string ValidateNamePattern(string pattern)
        {
            // Needs Initialize to have created nameProvider. A valid pattern returns null;
            // otherwise the provider's message is passed on to the caller.
            if (this.nameProvider.IsValidPattern(pattern, out var message))
            {
                return null;
            }

            return message;
        }

        /// <inheritdoc />
        protected override FrameworkElement ProvideControl()
        {
            return new WorkOnlineOptionsPageControl(this);
        }

        /// <inheritdoc />
        protected override void SaveConfiguration()
        {
            // Copies the current property values into the configuration loaded by Initialize
            // before it is written under the same key.
            this.workOnlineConfiguration.RepositoriesRootPath = this.RepositoriesRootPath;
            this.workOnlineConfiguration.RepositoryNamePattern = this.RepositoryNamePattern;
            this.ConfigurationService.WriteConfiguration("BelneVel.WorkOnline.General", this.workOnlineConfiguration);
        }

        [SuppressMessage("ReSharper", "CognitiveComplexity")]
        private void ShowInvalidRepositoryDirMessageBox(string message, string exceptionMsg)
        {
            // If the service is not available, the failure is dropped without any message.
            var messageBoxFactory = (IWorkOnlineFactory)this.GetService(typeof(IWorkOnlineFactory));
            if (messageBoxFactory is null)
            {
                return;
            }

            var instructionText =
                string.Format(
                    Properties.Resources.WorkOnlineOptionsPage_OldRepositoryPathIsTaken,
                    this.previousRepositoryRootPath);

            // Text layout: the failure message, a "Reason" line with the exception message, a
            // blank line, then the note naming the previous root path.
            var messageBoxText = $"{message}\r\n{Properties.Resources.Reason}: {exceptionMsg}" +
                                 $"\r\n\r\n{instructionText}";
            messageBoxFactory.CreateMessageBox().Show(
                messageBoxText,
                Properties.Resources.WorkOnlineOptionsPage_RepositoryPathApplyFailed_MessageBoxTitle,
                MessageType.OkCancel);
        }
    }
}

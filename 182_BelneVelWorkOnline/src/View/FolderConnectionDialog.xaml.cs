/*
 * Dialog that collects a repository name and a root folder and, when confirmed, builds a
 * ConnectionDescription for a folder-backed repository. A private view model holds the inputs and
 * the OK command, whose delegates call back into the dialog's Apply and CanApply. The last folder
 * picked through Browse is saved in the application settings and prefills both fields when the
 * dialog opens again. Callers read Connection and RepositoryName after a true result.
 */
namespace BelneVel.WorkOnline.View
{
    using System;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;

    using BelneVel.CoreUtil.Logging;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkOnline.Connections;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Properties;

    /// <summary>
    /// Interaction logic for FolderConnectionDialog.xaml
    /// </summary>
    public partial class FolderConnectionDialog 
    {
        private readonly IMessageBox messageBox;

        private readonly IRepositoryManager repositoryManager;

        public FolderConnectionDialog(IRepositoryManager repositoryManager, IMessageBox messageBox)
        {
            this.repositoryManager = repositoryManager;
            this.messageBox = messageBox;
            this.InitializeComponent();
            this.DataContext = new FolderConnectionViewModel(this);
        }

        /// <summary>
        /// Stays null until Apply passes all checks.
        /// </summary>
        public ConnectionDescription Connection { get; private set; }

        public string RepositoryName => this.Model.RepositoryName;

        private FolderConnectionViewModel Model => (FolderConnectionViewModel)this.DataContext;

        /// <summary>
        /// Checks run in order, and the first failure shows an error and keeps the dialog open: the
        /// root folder must exist, then the name must not belong to an existing repository. An
        /// exception while checking the folder is logged and reported as a missing folder.
        /// </summary>
        private void Apply()
        {
            try
            {
                if (!System.IO.Directory.Exists(this.Model.RootPath))
                {
                    this.messageBox.Show(string.Format(Properties.Resources.DirectoryNotExists, this.Model.RootPath), MessageType.Error);
                    return;
                }
            }
            catch (Exception exp)
            {
                DebugLogger.WriteError(exp);
                this.messageBox.Show(string.Format(Properties.Resources.DirectoryNotExists, this.Model.RootPath), MessageType.Error);
                return;
            }

            if (this.repositoryManager.RepositoryExists(this.Model.RepositoryName))
            {
                this.messageBox.Show(string.Format(Properties.Resources.RepositoryAllreadyExists, this.Model.RepositoryName), MessageType.Error);
                return;
            }

            // The connection names its target by the full type name of FolderConnectionTarget and
            // carries the root path.
            this.Connection = new ConnectionDescription(typeof(FolderConnectionTarget).FullName, this.Model.RootPath);
            this.DialogResult = true;
            this.Close();
        }

        private bool CanApply()
        {
            // If either field is null or empty, the OK command is disabled.
            return !string.IsNullOrEmpty(this.Model.RootPath) && !string.IsNullOrEmpty(this.Model.RepositoryName);
        }

        private void OnBrowseButtonClick(object sender, RoutedEventArgs e)
        {
            this.Model.Browse();
        }

        private class FolderConnectionViewModel : NotifyPropertyChanged
        {
            private readonly RelayCommand applyCommand;

            private readonly FolderBrowserDialog browseDialog;

            private string repositoryName;

            private string rootPath;

            public FolderConnectionViewModel(FolderConnectionDialog parent)
            {
                this.applyCommand = new RelayCommand(o => parent.Apply(), o => parent.CanApply());

                this.browseDialog = new FolderBrowserDialog();

                // Reload reads the settings again so that a LastTargetPath saved by an earlier
                // Browse is seen; a stored path that no longer exists leaves both fields empty.
                Settings.Default.Reload();
                if (!string.IsNullOrEmpty(Settings.Default.LastTargetPath) && System.IO.Directory.Exists(Settings.Default.LastTargetPath))
                {
                    // The repository name defaults to the last segment of the path; for example,
                    // C:\Work\Cell1 gives Cell1.
                    this.RepositoryName = System.IO.Path.GetFileName(Settings.Default.LastTargetPath);
                    this.RootPath = Settings.Default.LastTargetPath;
                }
            }

            public System.Windows.Input.ICommand OkCommand => this.applyCommand;

            public string RepositoryName
            {
                get
                {
                    return this.repositoryName;
                }

                set
                {
                    this.repositoryName = value;
                    this.FirePropertyChanged(() => this.RepositoryName);
                    // Re-evaluates CanApply so the OK button enables or disables as soon as either
                    // field changes.
                    this.applyCommand.RaiseCanExecuteChanged();
                }
            }

            public string RootPath
            {
                get
                {
                    return this.rootPath;
                }

                set
                {
                    this.rootPath = value;
                    this.FirePropertyChanged(() => this.RootPath);
                    this.applyCommand.RaiseCanExecuteChanged();
                }
            }

            public void Browse()
            {
                // Cancelling the folder browser leaves both fields and the saved setting
                // unchanged.
                if (this.browseDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                this.RepositoryName = System.IO.Path.GetFileName(this.browseDialog.SelectedPath);
                this.RootPath = this.browseDialog.SelectedPath;

                // Only a folder picked here is remembered; paths typed by hand are not saved.
                Settings.Default.LastTargetPath = this.browseDialog.SelectedPath;
                Settings.Default.Save();
            }
        }

    }
}

/*
 * Code-behind for the options control, bound to the WorkOnlineOptionsPage it receives.
 * Browse_Click lets the user pick the repositories root folder and writes the choice back through
 * the page's property.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.WorkOnlineWorkVisual.OptionPage
{
    using DialogResult = System.Windows.Forms.DialogResult;
    using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

    /// <summary>
    /// Interaction logic for WorkOnlineOptionsPageControl.xaml
    /// </summary>
    public partial class WorkOnlineOptionsPageControl : UserControl
    {
        private WorkOnlineOptionsPage viewModel;

        public WorkOnlineOptionsPage ViewModel
        {
            get => this.viewModel;
            set => this.viewModel = value;
        }

        public WorkOnlineOptionsPageControl(WorkOnlineOptionsPage workOnlineOptionsPage)
        {
            InitializeComponent();
            // The page serves both as the binding source and as ViewModel, so bindings and
            // code-behind use the same object.
            this.DataContext = workOnlineOptionsPage;
            this.ViewModel = workOnlineOptionsPage;
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog
            {
                SelectedPath = this.ViewModel.RepositoriesRootPath,
                ShowNewFolderButton = true,
                Description = Properties.Resources.FolderBrowseDialogDescription,
            };

            // Only OK changes the path; the setter then raises PropertyChanged for the bindings.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                this.ViewModel.RepositoriesRootPath = folderBrowserDialog.SelectedPath;
            }

            folderBrowserDialog.Dispose();
        }
    }
}

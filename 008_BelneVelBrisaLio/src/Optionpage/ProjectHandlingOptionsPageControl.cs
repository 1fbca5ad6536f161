/*
 * WPF view for ProjectHandlingOptionsPage, which must be its DataContext because the handlers cast
 * it and change folder settings through its properties.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.Optionpage
{
    public partial class ProjectHandlingOptionsPageControl : UserControl
    {
        public ProjectHandlingOptionsPageControl()
        {
            this.InitializeComponent();
        }

        private void HandlePreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Up, Down, Escape and Tab pass; every other key is marked handled, so the
            // element with this handler gets no typed input.
            var propAllowedKeys = new[]
                                  {
                                      Key.Up, Key.Down, Key.Escape, Key.Tab
                                  };
            if (propAllowedKeys.Contains(e.Key))
            {
                return;
            }

            e.Handled = true;
        }

        private void OnBrowseButtonClick(object sender, RoutedEventArgs e)
        {
            // The cast throws if the DataContext is another type.
            var commonOptionsPage = (ProjectHandlingOptionsPage)this.DataContext;

            var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog { Description = BelneVel.BrisaLio.Properties.Resources.FolderBrowserDialogDescription };
            // Any result other than OK leaves both folders unchanged.
            var dialogResult = folderBrowserDialog.ShowDialog();

            if (dialogResult != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // sender tells which browse button was clicked, so the folder goes to the matching
            // property.
            if (Equals(sender, this.solutionDirectorySelection))
            {
                commonOptionsPage.SolutionDirectory = folderBrowserDialog.SelectedPath;
            }

            if (Equals(sender, this.catalogDirectorySelection))
            {
                commonOptionsPage.CatalogDirectory = folderBrowserDialog.SelectedPath;
            }
        }

        private void OnMouseDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            var commonOptionsPage = (ProjectHandlingOptionsPage)this.DataContext;
            // Restores the solution directory read at Initialize; the catalog directory is not
            // reset.
            commonOptionsPage.ResetDefaultSolutionDirectory();
        }
    }
}

/*
 * Code-behind for the import/export page. Its move-files checkbox handler copies the checkbox
 * state into the ImportExportFilterBase that is bound as the page's DataContext.
 */
namespace BelneVel.PartialProjectHandler.ImportWizard
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class ImportExportPage : UserControl
    {
        public ImportExportPage()
        {
            InitializeComponent();
        }

        private void OnMoveFilesCheckedChanged(object sender, RoutedEventArgs e)
        {
            var check = sender as CheckBox;
            if (check == null)
            {
                return;
            }

            var item = check.DataContext as ImportExportFilterBase;
            if (item != null)
            {
                // An indeterminate (null) check state counts as false.
                item.ShouldMoveFiles = check.IsChecked != null && check.IsChecked.Value;
            }
        }
    }
}

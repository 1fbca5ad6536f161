/*
 * When a list item is selected, passes its data to the page's SafetyConfigHandlingComponent as the
 * selected controller.
 */
using System.Windows.Controls;
using BelneVel.SafetyConfig.WorkVisualImpl;
using System.Windows;
using BelneVel.Atoms.Device;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    /// <summary>
    /// Interaction logic for ControllerSelectorForImportExportPage.xaml
    /// </summary>
    public partial class ControllerSelectorForImportExportPage : UserControl
    {
        public ControllerSelectorForImportExportPage()
        {
            InitializeComponent();
        }

        private void ItemSelected(object sender, RoutedEventArgs e)
        {
            // Items whose data is not an IDeviceController are ignored, leaving SelectedController
            // unchanged.
            if ((sender as ListBoxItem).DataContext is IDeviceController)
            {
                (DataContext as SafetyConfigHandlingComponent).SelectedController = (sender as ListBoxItem).DataContext as IDeviceController;
            }
        }
    }
}

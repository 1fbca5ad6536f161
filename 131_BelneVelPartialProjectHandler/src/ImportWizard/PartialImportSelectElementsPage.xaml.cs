/*
 * Code-behind for the element-selection page; the filter sets itself as DataContext when it shows
 * this page.
 */
using System.Windows.Controls;

namespace BelneVel.PartialProjectHandler.ImportWizard
{
    /// <summary>
    /// Interaction logic for PartialImportSelectElementsPage.xaml
    /// </summary>
    public partial class PartialImportSelectElementsPage : UserControl
    {
        public PartialImportSelectElementsPage()
        {
            InitializeComponent();
        }
    }
}

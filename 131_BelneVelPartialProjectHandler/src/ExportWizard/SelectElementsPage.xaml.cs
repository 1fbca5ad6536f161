/*
 * Code-behind of the export wizard page SelectElementsPage; its constructor only loads the XAML
 * layout.
 */
using System.Windows.Controls;

namespace BelneVel.PartialProjectHandler.ExportWizard
{
    public partial class SelectElementsPage : UserControl
    {
        public SelectElementsPage()
        {
            InitializeComponent();
        }
    }
}

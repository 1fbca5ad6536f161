/*
 * Code-behind of the import wizard page PartialImportSelectFilePage; its constructor only loads
 * the XAML layout.
 */
using System.Windows.Controls;

namespace BelneVel.PartialProjectHandler.ImportWizard
{
    public partial class PartialImportSelectFilePage : UserControl
    {
        public PartialImportSelectFilePage()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a user control that only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace BelneVel.UpdateManager.MainWindow.View.Controls
{
    /// <summary>
    /// Interaction logic for RolloutJobControl.xaml
    /// </summary>
    public partial class UpdateJobControl : UserControl
    {
        public UpdateJobControl()
        {
            InitializeComponent();
        }
    }
}

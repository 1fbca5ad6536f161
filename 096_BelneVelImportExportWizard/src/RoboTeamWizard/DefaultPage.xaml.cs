/*
 * Code-behind for a WPF page that only loads its markup. The wizard reuses one instance for
 * several page models by swapping its DataContext.
 */
using System.Windows.Controls;
using System.Windows;

namespace BelneVel.ImportExportWizard.RoboTeamWizard
{
    /// <summary>
    /// Interaction logic for DefaultPage.xaml
    /// </summary>
    public partial class DefaultPage : UserControl
    {
        public DefaultPage()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}

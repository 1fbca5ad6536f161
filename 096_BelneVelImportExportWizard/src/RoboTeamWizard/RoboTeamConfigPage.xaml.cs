/*
 * Code-behind for a WPF control whose logic lives in an externally assigned Model. The Add Robot
 * button asks the model to add a robot and then scrolls the scroll viewer to its end. Each loaded
 * Border stretches its templated ContentPresenter horizontally.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BelneVel.ImportExportWizard.RoboTeamWizard.Model;

namespace BelneVel.ImportExportWizard.RoboTeamWizard
{
    /// <summary>
    ///     Interaction logic for RoboTeamConfigPage.xaml.
    /// </summary>
    public partial class RoboTeamConfigPage : UserControl
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="RoboTeamConfigPage" /> class.
        /// </summary>
        public RoboTeamConfigPage()
        {
            InitializeComponent();
        }

        public RoboTeamConfigPageModel Model { get; set; }

        /// <exclude />
        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            ((sender as Border).TemplatedParent as ContentPresenter).HorizontalAlignment =
                HorizontalAlignment.Stretch;
        }

        private void AddRobotButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Model is not assigned in this class, so the owner must set it before the button can
            // be clicked.
            Model.AddRobot();
            scrollViewer1.ScrollToEnd();
        }
    }
}

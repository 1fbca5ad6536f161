using System.Windows.Controls;

namespace BelneVel.KrcOnline.Deployment.View
{
    /// <summary>
    /// Interaction logic for DeploymentInfoView.xaml
    /// </summary>
    public partial class DeploymentInfoView : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in DeploymentInfoView.xaml.
        /// </summary>
        public DeploymentInfoView()
        {
            InitializeComponent();
        }
    }
}

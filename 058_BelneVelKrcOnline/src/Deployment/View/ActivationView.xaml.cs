namespace BelneVel.KrcOnline.Deployment.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ActivationView.xaml
    /// </summary>
    public partial class ActivationView : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in ActivationView.xaml.
        /// </summary>
        public ActivationView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace BelneVel.KrcOnline.Deployment.View
{
    /// <summary>
    /// Interaction logic for CodegenerationView.xaml
    /// </summary>
    public partial class CodegenerationView : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in CodegenerationView.xaml.
        /// </summary>
        public CodegenerationView()
        {
            InitializeComponent();
        }
    }
}

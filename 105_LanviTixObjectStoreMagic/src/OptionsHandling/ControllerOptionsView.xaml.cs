using System.Windows.Controls;

namespace LanviTix.ObjectStoreMagic.OptionsHandling
{
    /// <summary>
    /// Interaction logic for ControllerOptionsView.xaml
    /// </summary>
    public partial class ControllerOptionsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerOptionsView"/> class.
        /// </summary>
        public ControllerOptionsView()
        {
            // The view has no content of its own; this only loads the XAML.
            InitializeComponent();
        }
    }
}

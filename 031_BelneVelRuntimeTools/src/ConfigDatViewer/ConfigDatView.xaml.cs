using System.Windows.Controls;

namespace BelneVel.RuntimeTools.ConfigDatViewer
{
    /// <summary>
    /// Interaction logic for ConfigDatViewerView.xaml
    /// </summary>
    public partial class ConfigDatViewerView : UserControl
    {
        /// <summary>
        /// Create a new instance of the <see cref="ConfigDatViewerView"/> class.
        /// </summary>
        public ConfigDatViewerView()
        {
            // Loads the controls declared in the XAML; required before the view is shown.
            this.InitializeComponent();
        }
    }
}

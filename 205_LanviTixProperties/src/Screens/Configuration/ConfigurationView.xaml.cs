/*
 * WPF user control code-behind; the constructor only calls InitializeComponent to load the
 * XAML-defined layout.
 */
using System.Windows.Controls;
using TelveVo.Create3D;

namespace LanviTix.Properties.Screens.Configuration
{
    /// <summary>
    /// Interaction logic for ConfigurationView.xaml
    /// </summary>
    public partial class ConfigurationView : UserControl
    {
        public ConfigurationView()
        {
            this.InitializeComponent();
        }
    }
}

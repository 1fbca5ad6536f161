/*
 * Code-behind for the safety configuration user control; it only builds the component tree defined
 * in XAML.
 */
using System.Windows.Controls;

namespace LanviTix.SafetyConfiguration.UI
{
    /// <summary>
    /// Interaction logic for SafetyConfigurationView.xaml
    /// </summary>
    public partial class SafetyConfigurationView : UserControl
    {
        public SafetyConfigurationView()
        {
            this.InitializeComponent();
        }
    }
}

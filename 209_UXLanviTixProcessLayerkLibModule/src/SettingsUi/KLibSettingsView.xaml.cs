/*
 * Code-behind for the settings view; the constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace UX.LanviTix.ProcessLayer.kLibModules.SettingsUi
{
    /// <summary>
    ///     Interaktionslogik für KLibSettingsView.xaml
    /// </summary>
    public partial class KLibSettingsView : UserControl
    {

        public KLibSettingsView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a user control whose behaviour lives in its markup, and the constructor only
 * loads that markup.
 */
using System.Windows.Controls;

namespace LanviTix.WoVIntegration.MergeToolConfiguration.Views
{
    /// <summary>
    /// Interaction logic for ExternalToolsConfigurationPage.xaml
    /// </summary>
    public partial class ExternalToolsConfigurationPage : UserControl
    {
        public ExternalToolsConfigurationPage()
        {
            this.InitializeComponent();
        }
    }
}

/*
 * Code-behind for the configurator control; it only loads the control's markup-defined content.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace LanviTix.Trace.View
{
    public partial class ConfiguratorView : UserControl
    {
        public ConfiguratorView()
        {
            InitializeComponent();
        }
    }
}

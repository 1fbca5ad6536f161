/*
 * WPF code-behind for the generic command panel view; the constructor only loads the XAML-defined
 * content through InitializeComponent.
 */
using System.Windows.Controls;
namespace LanviTix.Programming.Ui
{
    /// <summary>
    /// Interaction logic for GenericCommandPanelView.xaml
    /// </summary>
    public partial class GenericCommandPanelView : UserControl
    {
        public GenericCommandPanelView()
        {
            this.InitializeComponent();
        }
    }
}

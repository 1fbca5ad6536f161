/*
 * Code-behind for the machine selection view; it only loads the XAML-defined content.
 */
namespace LanviTix.MadaService.Behaviors.Ui
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für MadaSelectView.xaml
    /// </summary>
    public partial class MadaSelectView : UserControl
    {
        public MadaSelectView()
        {
            InitializeComponent();
        }
    }
}

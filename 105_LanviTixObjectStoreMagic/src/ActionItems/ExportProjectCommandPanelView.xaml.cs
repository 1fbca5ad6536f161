/*
 * Code-behind for the export panel view; the constructor only loads the markup-defined content
 * through InitializeComponent.
 */
namespace LanviTix.ObjectStoreMagic.ActionItems
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ExportProjectCommandPanelView.xaml
    /// </summary>
    public partial class ExportProjectCommandPanelView : UserControl
    {
        public ExportProjectCommandPanelView()
        {
            this.InitializeComponent();
        }
    }
}

/*
 * Code-behind for the edit view, whose constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.UI
{
    /// <summary>
    /// Interaction logic for KLibCollisionDetectionEditView.xaml
    /// </summary>
    public partial class KLibCollisionDetectionEditView : UserControl
    {
        public KLibCollisionDetectionEditView() => InitializeComponent();
    }
}

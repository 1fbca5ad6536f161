/*
 * Code-behind for the bundle view control, which only loads its markup component.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BelneVel.UpdateManager.BundleManagement.View
{
    [ExcludeFromCodeCoverage]
    public partial class BundleView : UserControl
    {
        public BundleView()
        {
            InitializeComponent();
        }
    }
}

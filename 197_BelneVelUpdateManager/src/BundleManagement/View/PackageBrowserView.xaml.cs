/*
 * Code-behind for the package browser control, which only loads its markup component.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.UpdateManager.BundleManagement.ViewModel;

namespace BelneVel.UpdateManager.BundleManagement.View
{
    /// <summary>
    ///     Interaction logic for PackageBrowserView.xaml
    /// </summary>
    public partial class PackageBrowserView : UserControl
    {
        public PackageBrowserView()
        {
            InitializeComponent();
        }
    }
}

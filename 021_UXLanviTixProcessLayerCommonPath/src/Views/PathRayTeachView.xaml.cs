/*
 * Code-behind for the path ray teach view; the constructor only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace UX.LanviTix.ProcessLayer.Common.Path.Views
{
    /// <summary>
    /// Interaction logic for PathRayTeachView.xaml
    /// </summary>
    public partial class PathRayTeachView : UserControl
    {
        public PathRayTeachView()
        {
            InitializeComponent();
        }
    }
}

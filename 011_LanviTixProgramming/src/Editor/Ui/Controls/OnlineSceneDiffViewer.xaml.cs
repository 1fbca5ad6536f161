/*
 * Hosts the online scene diff view as a user control; its change callback copies each new property
 * value into DataContext, so bindings in the XAML follow it.
 */
using System.Windows;
using System.Windows.Controls;
using LanviTix.Programming.Editor.Ui.Models;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    /// <summary>
    /// Interaction logic for OnlineSceneDiffViewer.xaml
    /// </summary>
    public partial class OnlineSceneDiffViewer : UserControl
    {
        public OnlineSceneDiffViewer()
        {
            this.InitializeComponent();
        }

        private static void OnOnlineSceneDiffContextChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ((OnlineSceneDiffViewer) d).DataContext = e.NewValue;
        }
    }
}

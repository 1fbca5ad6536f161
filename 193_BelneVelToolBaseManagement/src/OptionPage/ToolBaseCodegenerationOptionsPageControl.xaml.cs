/*
 * WPF user control shown by the options page; its constructor loads the XAML content, then
 * subscribes OnLoaded to Loaded.
 */
namespace BelneVel.ToolBaseManagement.OptionPage
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class ToolBaseCodegenerationOptionsPageControl : UserControl
    {
        public ToolBaseCodegenerationOptionsPageControl()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
        }
    }
}

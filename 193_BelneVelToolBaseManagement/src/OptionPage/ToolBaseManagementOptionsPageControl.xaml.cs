using System.Windows;
using System.Windows.Controls;

namespace BelneVel.ToolBaseManagement.OptionPage
{
    /// <summary>
    /// Interaction logic for ToolBaseManagementOptionsPageControl.xaml
    /// </summary>
    public partial class ToolBaseManagementOptionsPageControl : UserControl
    {
        /// <summary>
        /// Declares no content or bindings itself; the options page sets its DataContext to the
        /// page.
        /// </summary>
        public ToolBaseManagementOptionsPageControl()
        {
            InitializeComponent();
            this.Loaded += OnLoaded;
        }

        /// <summary>
        /// Called after page is loaded.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
        }
    }
}

/*
 * Code-behind of the user control that holds the device tree and its filter bar. It takes the
 * theme border brush from the application when one is defined. On load it gives the search box a
 * shared SearchTextCache, and on unload it disposes its data context.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BelneVel.Controls.ComboBox;

namespace BelneVel.KrcOnline.OnlineSelection.View
{
    /// <summary>
    /// Shows the list of <see cref="DeviceInfo"/>s from the <see cref="OnlineDevices"/>
    /// </summary>
    public partial class OnlineSelectionView : UserControl
    {
        public OnlineSelectionView()
        {
            InitializeComponent();
            Unloaded += OnControlUnloaded;
            Loaded += OnLoaded;

            // Add border brush from application for an even background-layout
            Brush border = System.Windows.Application.Current?.TryFindResource("ThemeFgM2Brush") as Brush;
            // If the resource is missing, the brushes set in XAML stay in place.
            if (border != null)
            {
                outerBorder.BorderBrush = border;
                innerBorder.BorderBrush = border;
                splitter.Background = border;
            }
        }

        /// <summary>
        /// The field is static and created on first access, so every instance of this view in the
        /// process shares one cache.
        /// </summary>
        private static SearchTextCache onlineSearchCache;
        private static SearchTextCache OnlineSearchCache
        {
            get
            {
                return onlineSearchCache ?? (onlineSearchCache = new SearchTextCache());
            }
        }

        private void OnControlUnloaded(object sender, RoutedEventArgs e)
        {
            var disposableSender = DataContext as System.IDisposable;

            if (disposableSender != null)
            {
                disposableSender.Dispose();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // The cache is assigned again on each Loaded event, but it is always the same shared
            // instance.
            controllerFilterBar.SearchComboBox.Cache = OnlineSearchCache;
        }
    }
}

/*
 * Code-behind of the control that draws one device entry in the tree. It offers a HighlightingText
 * dependency property for bindings. It hides the cell and controller images when the
 * SuppressWorkVisualStyle app setting is on, and it disposes its data context when it is unloaded.
 */
using System.Windows;
using BelneVel.CoreUtil;

namespace BelneVel.KrcOnline.OnlineSelection.View
{
    /// <summary>
    /// The device info shown as control in the tree view
    /// </summary>
    public partial class DeviceInfoView
    {
        public DeviceInfoView()
        {
            InitializeComponent();
            Unloaded += OnControlUnloaded;

            // The setting is read once in the constructor, so a change to it later does not affect
            // controls that already exist.
            if(SuppressWovStyle)
            {
                cellImage.Visibility = Visibility.Collapsed;
                controllerImage.Visibility = Visibility.Collapsed;
            }
        }

        public string HighlightingText
        {
            get { return (string)GetValue(HighlightingTextProperty); }
            set { SetValue(HighlightingTextProperty, value); }
        }
        /// <summary>
        /// The default is string.Empty and not null.
        /// </summary>
        public static readonly DependencyProperty HighlightingTextProperty = DependencyProperty.Register("HighlightingText",
                                                                                                           typeof(string), typeof(DeviceInfoView),
                                                                                                           new UIPropertyMetadata(string.Empty));

        private bool SuppressWovStyle
        {
            get { return CoreUtil.Configuration.AppSettings.Flag("SuppressWorkVisualStyle"); }
        }

        private void OnControlUnloaded(object sender, RoutedEventArgs e)
        {
            // A data context is disposed only if it implements IDisposable; any other data context
            // is left as it is.
            var disposableSender = DataContext as System.IDisposable;

            if (disposableSender != null)
            {
                disposableSender.Dispose();
            }
        }
    }
}

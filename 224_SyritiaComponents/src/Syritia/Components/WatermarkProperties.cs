using System.Windows;

namespace Syritia.Components
{
    /// <summary>
    /// Attached watermark texts that the styles of the components show in empty input boxes.
    /// </summary>
    public static class WatermarkProperties
    {
        /// <summary>
        /// Text the search box style shows while the box is empty.
        /// </summary>
        public static readonly DependencyProperty SearchBoxWatermarkProperty =
            DependencyProperty.RegisterAttached("SearchBoxWatermark", typeof(string), typeof(WatermarkProperties), new PropertyMetadata(string.Empty));

        public static string GetSearchBoxWatermark(DependencyObject element) => (string)element.GetValue(SearchBoxWatermarkProperty);

        public static void SetSearchBoxWatermark(DependencyObject element, string value) => element.SetValue(SearchBoxWatermarkProperty, value);
    }
}
